namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for the work queue definition
    /// </summary>
    public static class WorkQueueDefinitionConstants
    {
        #region Constants

        /// <summary>
        /// Count of PreWork Queue fields
        /// </summary>
        public const short PreWorkQueueDefinitionFieldCount = 10;
        /// <summary>
        /// Max Field count of WOrk queue
        /// </summary>
        public const short MaxWorkQueueDefinitionFieldCount = 30;

        /// <summary>
        /// Max Field length of Work queue
        /// </summary>
        public const short MaxWorkQueueDefinitionFieldLength = 100;

        /// <summary>
        /// Work queue name length
        /// </summary>
        public const short WorkQueueDefinitionNameLength = 40;

        /// <summary>
        /// Owener Id of Work Queue Definition
        /// </summary>
        public const string WorkQueueDefinitionOwnerId = "31A40F4CC82E49258C96C8A9106C465C";

        #endregion
    }      
}
