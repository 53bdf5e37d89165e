namespace VALSANO
{
    /// <summary>
    /// Kind of enemy; None is the zero value, so an unset type is neither kind.
    /// </summary>
    public enum Type
    {
        None,
        Commando,
        Terrorist
    }
}
