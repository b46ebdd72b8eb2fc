/*
 * Character job classes: six kinds after the NONE default.
 */
namespace CommonType
{
    public enum JOB_TYPE
    {
        NONE,
        KNIGHT,
        ASSASSIN,
        ARCHER,
        DARK_MAGICIAN,
        WHITE_MAGICIAN,
        MONK
    }
}
