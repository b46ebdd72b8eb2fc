/*
 * Consumable kinds: LOW_POTION is the only real one, after the NONE default.
 */
namespace CommonType
{
    public enum CONSUMABLE_TYPE
    {
        NONE,
        LOW_POTION
    }
}
