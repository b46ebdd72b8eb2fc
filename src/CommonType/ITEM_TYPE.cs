/*
 * Top-level item category separating equipment from consumables, with NONE as the zero default.
 */
namespace CommonType
{
    public enum ITEM_TYPE
    {
        NONE,
        EQUIP,
        CONSUMABLE
    }
}
