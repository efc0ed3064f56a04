namespace CydaVan
{
    /// <summary>
    /// The platform a firmware's keys belong to.
    /// </summary>
    public enum PlatformId : uint
    {
        General = 1,
    }
}
