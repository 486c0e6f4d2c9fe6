namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Urgency of an automatic activity thread pool; a freed pool serves waiting pools of higher urgency first.
    /// </summary>
    public enum ThreadPoolUrgency
    {
        Default = 0
    }
}
