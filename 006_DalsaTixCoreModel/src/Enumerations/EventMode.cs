namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Mode of a node's business event, as the int values of BusinessEvent.Mode: the node raises
    /// the event or listens for it.
    /// </summary>
    public static class EventMode
    {
        public const int Raise = 0;
        public const int Listen = 1;
    }
}
