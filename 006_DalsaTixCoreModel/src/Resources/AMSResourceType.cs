namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Kinds of worker-group members of the allocation (AMS) resources, as the short values of
    /// WorkerGroupResourceMember.ResourceType and of resource summaries.
    /// </summary>
    public static class AMSResourceType
    {
        public const short GenericResource = 0;
        public const short MobileWorkerResource = 1;
    }
}
