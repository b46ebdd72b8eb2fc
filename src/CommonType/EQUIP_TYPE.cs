/*
 * Equipment slots, HEAD through WEAPON, with NONE meaning no slot.
 */
namespace CommonType
{
    public enum EQUIP_TYPE
    {
        NONE,
        HEAD,
        UPPER_BODY,
        LOWER_BODY,
        ARMS,
        BOOTS,
        HAIR,
        WEAPON
    }
}
