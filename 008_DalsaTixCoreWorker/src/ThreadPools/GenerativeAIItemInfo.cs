using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.WorkerThreads;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Data transfer object used as parameter in MevDex ServiceRequest dynamic parameters to GenerativeAI worker thread.
    /// </summary>
    [DataContract]
    public class GenerativeAIItemInfo
    {
        #region Public Properties

        /// <summary>
        /// Item that we need generated value.
        /// </summary>
        [DataMember]
        public ItemToGenerate ItemToGenerate { get; set; }

        /// <summary>
        /// Details of currently executing WorkerTask.
        /// </summary>
        [DataMember]
        public WorkerTask WorkerTask { get; set; }
        /// <summary>
        /// Details of the AI provider.
        /// </summary>
        [DataMember]
        public AIProvider ProviderDetails { get; set; }

        #endregion
    }
}
