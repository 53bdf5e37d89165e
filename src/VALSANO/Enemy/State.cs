namespace VALSANO.Enemy
{
    /// <summary>
    /// States of the soldier FSM; NONE keeps the FSM from running.
    /// </summary>
    public enum State
    {
        NONE,
        IDLE,
        CHASE,
        FIRE,
        AIMING,
        RELOAD,
        PETROLING
    }
}
