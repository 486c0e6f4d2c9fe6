namespace DalsaTix.Common
{
    /// <summary>
    /// Where an event (or other named object) is visible: the whole package, or one instance.
    /// </summary>
    public enum ObjectScope
    {
        Package = 0,

        Instance = 1
    }
}
