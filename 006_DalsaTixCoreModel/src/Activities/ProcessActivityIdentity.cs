/*
 * Identifies an activity within a process by process id and name, held in a ProcessIdentity,
 * together with version and node id, plus optional activity name and skin id. Reading NodeId while
 * it is still 0, with both activity name and process id set, asks the core activity service for
 * the identity and caches the node id it returns. Serialising turns that lookup off for the
 * instance being written. Deserialising resets all fields through Initialize, and since
 * AutomaticallyPopulate is not a data member, a deserialised instance has the lookup turned on
 * again.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// ProcessActivityIdentity
    /// </summary>
    [DataContract]
    public class ProcessActivityIdentity
    {
        /// <summary>
        /// The ProcessIdentity field is serialised itself, in addition to the ProcessId and
        /// ProcessName properties that forward to it.
        /// </summary>
        [DataMemberAttribute]
        private ProcessIdentity processId = new ProcessIdentity();

        /// <summary>
        /// Version is kept here, separately from the ProcessIdentity.
        /// </summary>
        private double version;
        private short nodeId = 0;
        private bool automaticallyPopulate = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProcessActivityIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        public ProcessActivityIdentity(ProcessIdentity processIdentity, short nodeId)
        {
            Initialize();
            // The given ProcessIdentity is stored by reference, so setting ProcessId or
            // ProcessName afterwards changes the caller's instance too.
            this.processId = processIdentity;
            this.nodeId = nodeId;
        }

        /// <summary>
        /// ProcessId
        /// </summary>
        [DataMember]
        public string ProcessId
        {
            // ProcessId and ProcessName have no null guard of their own; processId is non-null
            // after Initialize, but it is null if the two-argument constructor is given null.
            set
            {
                this.processId.Id = value;
            }
            get
            {
                return this.processId.Id;
            }
        }

        /// <summary>
        /// ProcessName
        /// </summary>
        [DataMember]
        public string ProcessName
        {
            set
            {
                this.processId.Name = value;
            }
            get
            {
                return this.processId.Name;
            }
        }

        /// <summary>
        /// Version
        /// </summary>
        [DataMember]
        public double Version
        {
            set
            {
                this.version = value;
            }
            get
            {
                return this.version;
            }
        }

        /// <summary>
        /// NodeId
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "NodeId", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ProcessActivityIdentity", Justification = "This is required for logging")]
        public short NodeId
        {
            get
            {
                // All four conditions must hold. Example: ActivityName "Scan", ProcessId "P1" and
                // nodeId 0 lead to one service call; if it returns node id 5, later reads return 5
                // without calling again. A null result or a returned node id of 0 leaves nodeId at
                // 0, so the next read calls the service again.
                if (this.automaticallyPopulate && this.nodeId == 0 && !string.IsNullOrEmpty(ActivityName) && !string.IsNullOrEmpty(this.ProcessId))
                {
                    Logger.LogMessage("ProcessActivityIdentity.NodeId - get NodeId via automaticallyPopulate");

                    // The channel factory is disposed when the using block ends; the request
                    // carries this whole object and the system session id from GlobalSettings.
                    using (CoreServiceChannelFactory<IActivityService> activityService = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                    {
                        ProcessActivityIdentity result = activityService.CreateChannel().GetProcessActivityIdentity(GlobalSettings.SystemSessionId, this);
                        if(result != null)
                        {
                            // Only the node id is taken from the result; the returned object's
                            // other fields are ignored.
                            this.nodeId = result.nodeId;
                        }
                    }
                }
                return this.nodeId;
            }
            set
            {
                this.nodeId = value;
            }
        }

        /// <summary>
        /// AutomaticallyPopulate
        /// </summary>
        public bool AutomaticallyPopulate
        {
            get
            {
                return this.automaticallyPopulate;
            }
            set
            {
                this.automaticallyPopulate = value;
            }
        }

        /// <summary>
        /// ActivityName
        /// </summary>
        [DataMember]
        public string ActivityName
        {
            get;
            set;
        }

        /// <summary>
        /// SkinId
        /// </summary>
        [DataMember]
        public string SkinId
        {
            get;
            set;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Formats the nodeId field rather than the NodeId property, so calling ToString does
            // not trigger the service lookup.
            return string.Format(CultureInfo.InvariantCulture, "ProcessId:{0}, Version:{1}, NodeId:{2}, ProcessName:{3}, AutomaticallyPopulate:{4}, SkinId:{5}, ActivityName:{6}", this.ProcessId, this.Version, this.nodeId, this.ProcessName, this.AutomaticallyPopulate, this.SkinId, this.ActivityName);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // Replaces processId with a new ProcessIdentity, which is why the two-argument
            // constructor calls Initialize before storing its argument.
            this.processId = new ProcessIdentity();
            this.version = 0;
            this.nodeId = 0;
            this.automaticallyPopulate = true;
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        /// <param name="context">The <see cref="StreamingContext"/> for the deserialization.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        /// <param name="context">The <see cref="StreamingContext"/> for the Serialization.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            //Don't automatically populate the ProcessActivityIdentity after serializing
            //This is because these objects get passed back and forth between processdefn
            //servers and roundtrip backing and forth, which means that we unnecessarily call
            //the CoreService
            this.automaticallyPopulate = false;
        }
    }
}
