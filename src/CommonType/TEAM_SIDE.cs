/*
 * The side a unit belongs to, FRIEND or ENEMY, with NONE as the zero default.
 */
namespace CommonType
{
    public enum TEAM_SIDE
    {
        NONE,
        FRIEND,
        ENEMY
    }
}
