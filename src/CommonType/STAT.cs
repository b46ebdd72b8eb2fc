/*
 * Unit stat identifiers MOVEMENT through ACTION_POINT; COUNT comes last, so its value 12 equals
 * the number of entries before it, NONE included.
 */
namespace CommonType
{
    public enum STAT
    {
        NONE,
        MOVEMENT,
        JUMP,
        HP,
        STRENGTH,
        ACCURACY,
        EVADE,
        PARRY,
        CRITICAL_FREQUENCY,
        CRITICAL_POWER,
        TURN_SPEED,
        ACTION_POINT,
        COUNT
    }
}
