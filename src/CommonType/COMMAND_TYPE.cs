/*
 * Command kinds NONE through END_TURN; COUNT sits last, so its value 7 equals the number of
 * entries before it.
 */
namespace CommonType
{
    public enum COMMAND_TYPE
    {
        NONE,
        MOVE,
        ACTION,
        SKILL,
        ITEM,
        CUSTOM,
        END_TURN,
        COUNT
    }
}
