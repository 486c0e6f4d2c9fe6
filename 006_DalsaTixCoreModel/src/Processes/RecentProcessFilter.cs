/*
 * Data contract carrying a single process count, backed by a private field that is reset to 0 by
 * the constructor and again before deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class RecentProcessFilter
    {
        #region Fields
        private int processCount;
        #endregion
        public RecentProcessFilter()
        {
            Initialize();
        }

        [DataMember]
        public int ProcessCount { get { return this.processCount; } set { this.processCount = value; } }

        private void Initialize()
        {
            this.processCount = 0;
        }

        /// <summary>
        /// Deserialization skips the constructor, so this keeps a missing ProcessCount at 0.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
