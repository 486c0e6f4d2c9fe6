using System;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Job Restart Output Info
    /// </summary>
    [DataContract]
    public class JobRestartOutputInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobRestartOutputInfo()
        {
            this.Initialize();
        }

        /// <summary>
        /// Process identity
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        ///  Embedded process count
        /// </summary>
        [DataMember]
        public Int16 EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Flag to restart Job from beginning
        /// </summary>
        [DataMember]
        public bool RestartJobFromBeginning { get; set; }

        /// <summary>
        /// Collection of JobActivitySummary
        /// </summary>
        [DataMember]
        public JobActivitySummaryCollection Activities { get; set; }

        /// <summary>
        ///  Sub Job Embedded Process Count
        /// </summary>
        [DataMember]
        public Int16 SubJobEmbeddedProcessCount { get; set; }

        /// <summary>
        ///  Current Embedded Process Count
        /// </summary>
        [DataMember]
        public Int16 CurrentEmbeddedProcessCount { get; set; }

        /// <summary>
        /// Case Id
        /// </summary>
        [DataMember]
        public string CaseId { get; set; }

        /// <summary>
        /// Primary Process Id
        /// </summary>
        [DataMember]
        public string PrimaryProcessId { get; set; }

        /// <summary>
        /// Initializes the embedded collections.
        /// </summary>
        private void Initialize()
        {
            // Only ProcessIdentity is created, so Activities is null on a new instance. After
            // deserialization it is also null when the message omits it.
            this.ProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// Initialize any non-serialized fields before deserialization begins.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not call the constructor. This hook runs before members
            // are read, so values in the message replace these defaults, and ProcessIdentity is
            // not left null just because it was omitted.
            this.Initialize();
        }
    }

    /// <summary>
    ///   Job Restart
    /// </summary>
    [DataContract]
    public class JobRestart
    {
        /// <summary>
        ///   Constructor
        /// </summary>
        public JobRestart()
        {
            this.Initialize();
        }

        /// <summary>
        /// Process identity
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Embedded process count
        /// </summary>
        [DataMember]
        public Int16 EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Flag to restart Job from beginning
        /// </summary>
        [DataMember]
        public bool RestartJobFromBeginning { get; set; }

        /// <summary>
        /// Live Activity collection
        /// </summary>
        [DataMember]
        public LiveActivityCollection Activities { get; set; }

        /// <summary>
        /// Initializes the embedded collections.
        /// </summary>
        private void Initialize()
        {
            this.ProcessIdentity = new ProcessIdentity();
            // Unlike JobRestartOutputInfo, Activities is created here, so a new or deserialized
            // instance has an empty collection when none is sent.
            this.Activities = new LiveActivityCollection();            
        }

        /// <summary>
        /// Initialize any non-serialized fields before deserialization begins.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This hook runs before members are populated, so payload values overwrite these
            // defaults.
            this.Initialize();
        }
    }
}
