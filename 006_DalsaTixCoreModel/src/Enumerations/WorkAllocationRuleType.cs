namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The kinds of work allocation rule (WorkAllocationRuleData.Type, a short column): what a
    /// rule picks work by when it allocates activities to a resource.
    /// </summary>
    public static class WorkAllocationRuleType
    {
        public const short DefaultPriority = 0;
        public const short ByActivity = 1;
        public const short ByActivityRAGStatus = 2;
        public const short Old = 3;
        public const short ByJobRAGStatus = 4;
        public const short ByPriority = 5;
        public const short ByProcessId = 6;
        public const short ByState = 7;
        public const short ByName = 8;
        public const short ByQuery = 9;
    }
}
