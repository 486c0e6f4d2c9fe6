/*
 * Identifies a case by reference, id, name and version, and can fetch a missing id from the core
 * case service. Reading CaseId makes a remote call when three things hold: the
 * AutomaticallyPopulate flag is on, the id is empty and a reference is present. Setting a
 * non-empty id turns that flag off. Before serialization the flag is cleared, so reading the data
 * members does not call the service. Before deserialization the defaults are restored, which turns
 * the flag back on.
 */
using System;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.Model.CaseProcesses
{
    [DataContract]
    public class CaseIdentity
    {
        private string caseId = String.Empty;
        private string caseReference = String.Empty;
        /// <summary>
        /// Not a data member, so it is never sent. It is reset by Initialize instead.
        /// </summary>
        private bool automaticallyPopulate = true;

        public CaseIdentity()
        {
            Initialize();
        }

        public bool AutomaticallyPopulate
        {
            get
            {
                return automaticallyPopulate;
            }
            set
            {
                automaticallyPopulate = value;
            }
        }

        [DataMember]
        public string CaseReference
        {
            get
            {
                return caseReference;
            }
            set
            {
                caseReference = value;
            }
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CaseId", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CaseIdentity", Justification = "This is required for logging")]
        public string CaseId
        {
            get
            {
                // A lazy fetch. With caseReference "ABC" and caseId empty, the first read asks the
                // service for the id and caches it. If the service returns null, the id stays
                // empty and the next read calls the service again.
                if (automaticallyPopulate && string.IsNullOrEmpty(caseId) && !string.IsNullOrEmpty(CaseReference))
                {
                    Logger.LogMessage("CaseIdentity.CaseId - get CaseId via automaticallyPopulate");
                    using (var channel = CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                    {
                        // Sends this instance to the service, which looks up the case's identity.
                        var caseIdentity = channel.CreateChannel().GetCaseIdentity(GlobalSettings.SystemSessionId, this);
                        if (caseIdentity != null)
                        {
                            caseId = caseIdentity.caseId;
                        }
                    }
                }
                return caseId;
            }
            set
            {
                caseId = value;
                // Assigning an empty or null id leaves the flag unchanged. It never turns lookup
                // back on.
                if (!String.IsNullOrEmpty(caseId))
                {
                    AutomaticallyPopulate = false;
                }
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string BusinessProcessSettingsXmlString { get; set; }

        /// <summary>
        /// Reads the CaseId property rather than the field, so converting may trigger the remote
        /// lookup.
        /// </summary>
        public ProcessIdentity ConvertToProcessIdentity()
        {
            return new ProcessIdentity
            {
                Id = CaseId,
                Version = Version,
                Name = Name
            };
        }

        /// <summary>
        /// Uses the caseId field, not the property, so formatting for logs never calls the service.
        /// </summary>
        public override string ToString()
        {
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                 " CaseId:{0}, CaseReference:{1}, Version:{2}, Name:{3}, AutomaticallyPopulate:{4}",
                                 caseId, CaseReference, Version, Name, AutomaticallyPopulate);
        }

        [OnSerializing]
        void OnSerializing(StreamingContext context)
        {
            // Runs before members are read. The CaseId getter therefore returns the stored value
            // without a service call. It also leaves this instance with lookup disabled
            // afterwards.
            automaticallyPopulate = false;
        }

        void Initialize()
        {
            CaseReference = string.Empty;
            // Goes through the setter. An empty value does not change the flag, which is then set
            // explicitly on the next line.
            CaseId = String.Empty;
            automaticallyPopulate = true;
            BusinessProcessSettingsXmlString = string.Empty;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so defaults such as the populate
            // flag and the empty strings are set here before members are read.
            Initialize();
        }
    }
}
