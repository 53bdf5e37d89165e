namespace VALSANO
{
    /// <summary>
    /// The store's weapon kinds; the stores index their entries by these values (0, 1, 2...).
    /// </summary>
    public enum WeaponType
    {
        Pistol,
        Rifle,
        Shotgun,
        Sniper
    }
}
