namespace VALSANO
{
    /// <summary>
    /// What the store keeper hands over: the gun itself or its ammo.
    /// </summary>
    public enum Weapon
    {
        Gun,
        Ammo
    }
}
