namespace DalsaTix.Core.Localization
{
    /// <summary>
    /// Ids under which the authored translations of an owner are stored. An item that occurs more
    /// than once in an owner (a node, a milestone, a state, a category) is keyed by the id followed
    /// by "_" and the item's name or number, e.g. Node.NodeName + "_7".
    /// </summary>
    public static class LocalisationIdentityIds
    {
        /// <summary>
        /// Ids of the strings of a process (or skin) owner.
        /// </summary>
        public static class Process
        {
            public const string ProcessName = "ProcessName";

            public const string Description = "Description";

            public const string Milestone = "Milestone";
        }

        /// <summary>
        /// Ids of the strings of a node of a process.
        /// </summary>
        public static class Node
        {
            public const string NodeName = "NodeName";

            public const string NodeDescription = "NodeDescription";

            public const string ActionName = "ActionName";

            public const string ActionDescription = "ActionDescription";
        }

        /// <summary>
        /// Ids of the state names of a process.
        /// </summary>
        public static class State
        {
            public const string StateName = "StateName";
        }

        /// <summary>
        /// Ids of the strings stored under the capture constants owner.
        /// </summary>
        public static class CaptureConstants
        {
            public const string CategoryName = "CategoryName";

            public const string PageRendition = "PageRendition";

            public const string SLAStatus = "SLAStatus";
        }

        /// <summary>
        /// Ids of the strings of a work queue definition.
        /// </summary>
        public static class WorkQueueDefinition
        {
            public const string FieldName = "FieldName";
        }
    }
}
