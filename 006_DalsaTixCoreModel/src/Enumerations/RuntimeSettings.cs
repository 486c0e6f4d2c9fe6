namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The runtime setting of an activity node as a whole value (ActivityNode.RuntimeSettings):
    /// a Manageable node sends no notification e-mail when its activity is processed.
    /// </summary>
    public enum RuntimeSettings : short
    {
        None = 0,
        Manageable = 1
    }
}
