namespace DalsaTix.Core.TransformationServer
{
    /// <summary>
    /// The kind of call made to a transformation server; it picks the error code a failure maps to.
    /// </summary>
    public enum TransformationServerAction
    {
        Any,
        Quick,
        PushActivity,
        FuzzySearch
    }

    /// <summary>
    /// Where a transformation server call failed: on this side (connection, timeout) or on the node.
    /// </summary>
    public enum FailureReason
    {
        Local,
        Remote
    }
}
