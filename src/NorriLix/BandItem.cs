namespace NorriLix
{
    /// <summary>
    /// One entry of Evrafen.Settings.BandList. Nothing reads its members yet, so it has none.
    /// </summary>
    public class BandItem
    {
    }
}
