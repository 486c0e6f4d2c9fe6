/*
 * Describes a resource as a data-contract record: identity and contact text, account and
 * impersonation settings, port and session counts, web service settings, cache timeouts,
 * capabilities and subordinate relationships. The constructor and the OnDeserializing hook both
 * run Initialize, so a new instance and one being rebuilt by a data-contract serializer start from
 * the same defaults before incoming members overwrite them. Serialize and Deserialize give a
 * second path through XmlSerializer, which ignores the DataContract attributes and works on the
 * public read/write properties. Deserialize builds a temporary instance and copies its properties
 * onto this one, so it changes the receiver in place instead of returning a new object.
 */
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace DalsaTix.Core.Model.Resources
{
    [DataContract]
    public class ResourceInfo_v4
    {
        /// <summary>
        /// XmlSerializer also creates instances through this public parameterless constructor, so
        /// any element missing from the XML keeps the value Initialize gave it.
        /// </summary>
        public ResourceInfo_v4()
        {
            Initialize();
        }

        [DataMember]
        public string ResourceName { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public System.DateTime CreationDate { get; set; }

        [DataMember]
        public short MaxExecutionJob { get; set; }

        [DataMember]
        public string Role { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public short ResType { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserPassword { get; set; }

        [DataMember]
        public string ComputerName { get; set; }

        [DataMember]
        public string PhysicalAddress { get; set; }

        [DataMember]
        public short ImpersonationOption { get; set; }

        [DataMember]
        public string ImpersonationUserName { get; set; }

        [DataMember]
        public string ImpersonationUserPassword { get; set; }

        [DataMember]
        public int LesCount { get; set; }

        [DataMember]
        public int MaxLesCount { get; set; }
        [DataMember]
        public int PortRange { get; set; }

        [DataMember]
        public ResourceRelationshipCollection SubordinateCollection { get; set; }
        [DataMember]
        public CapabilityCollection Capabilities { get; set; }

        [DataMember]
        public int StartPortNumber { get; set; }

        [DataMember]
        public int ServerSessionCount { get; set; }

        [DataMember]
        public string ServerProgramFilePath { get; set; }

        [DataMember]
        public int ServerStartPortNumber { get; set; }

        [DataMember]
        public int ServerPortRange { get; set; }

        [DataMember]
        public int WebServicePortNumber { get; set; }

        [DataMember]
        public string WebServiceWorkingDirectory { get; set; }

        [DataMember]
        public int WebServiceSessionCount { get; set; }

        [DataMember]
        public string WebServiceUrl { get; set; }

        [DataMember]
        public Server.ServerIdentity ServerIdentity { get; set; }

        [DataMember]
        public short NumberOfRetries { get; set; }

        [DataMember]
        public string GetTransactionFromPendingJob { get; set; }

        [DataMember]
        public short CacheMaxItems { get; set; }

        [DataMember]
        public short CacheIdleTimeout { get; set; }

        [DataMember]
        public short CacheLoadBalancingTimeout { get; set; }

        [DataMember]
        public StackSize StackSize { get; set; }

        [DataMember]
        public int GaltarixApprovalRequestTimeoutSeconds { get; set; }

        [DataMember]
        public int WebReferencePortNumber { get; set; }
        [DataMember]
        public string CallsWebReferenceLink { get; set; }
        [DataMember]
        public bool HasDCSubscription { get; set; }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so this hook applies the
        /// defaults before member values are read; members absent from the payload then keep the
        /// Initialize values instead of null or zero.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }


        /// <summary>
        /// Gives every property a value. Strings become empty rather than null, and the collections
        /// and nested objects are fresh instances, so all reference-typed properties are non-null
        /// after construction.
        /// </summary>
        private void Initialize()
        {
            ResourceName = string.Empty;
            DisplayName = string.Empty;
            Description = string.Empty;
            // Local time taken when the instance is built, so an instance read from data lacking
            // this member reports its own construction time.
            CreationDate = System.DateTime.Now;
            // MaxExecutionJob starts at 5, and WebServiceSessionCount and NumberOfRetries below
            // also get non-zero defaults (5 and 2), while the port, session and cache counters
            // start at 0.
            MaxExecutionJob = 5;
            Role = string.Empty;
            EmailAddress = string.Empty;
            PhoneNumber = string.Empty;
            // ResType and ImpersonationOption are shorts, so they hold the numeric values of
            // ResourceType.User and ImpersonationType.DefaultAccount, and serialized output
            // carries the number, not the enum name.
            ResType = (short)ResourceType.User;
            UserName = string.Empty;
            UserPassword = string.Empty;
            ComputerName = string.Empty;
            PhysicalAddress = string.Empty;
            ImpersonationOption = (short)ImpersonationType.DefaultAccount;
            ImpersonationUserName = string.Empty;
            ImpersonationUserPassword = string.Empty;
            LesCount = 0;
            MaxLesCount = 0;
            PortRange = 0;
            StartPortNumber = 0;
            ServerSessionCount = 0;
            ServerProgramFilePath = string.Empty;

            Capabilities = new CapabilityCollection();
            SubordinateCollection = new ResourceRelationshipCollection();

            ServerStartPortNumber = 0;
            ServerPortRange = 0;
            WebServicePortNumber = 0;
            WebServiceWorkingDirectory = string.Empty;
            WebServiceSessionCount = 5;
            WebServiceUrl = string.Empty;
            ServerIdentity = new Server.ServerIdentity();

            NumberOfRetries = 2;
            // Plain text rather than an enum, and the setter does no checking, so any value
            // assigned is stored as given.
            GetTransactionFromPendingJob = "ByQueryFile";

            CacheMaxItems = 0;
            CacheIdleTimeout = 0;
            CacheLoadBalancingTimeout = 0;

            StackSize = new StackSize();

            GaltarixApprovalRequestTimeoutSeconds = -1;
            WebReferencePortNumber = 0;
            CallsWebReferenceLink = string.Empty;
            HasDCSubscription = false;
        }

        #region Serialization Methods

        /// <summary>
        /// Returns this instance as XML text in the form Deserialize reads back.
        /// </summary>
        public string Serialize()
        {
            string xmlString = string.Empty;

            // InvariantCulture keeps the writer's formatting independent of the thread culture;
            // because StringWriter reports UTF-16, the XML declaration names utf-16.
            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(new StringBuilder(), System.Globalization.CultureInfo.InvariantCulture))
            {
                // The framework caches serializers built with the type-only constructor, so
                // repeated calls reuse the generated serializer instead of generating a new one.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ResourceInfo_v4));
                serializer.Serialize(stringWriter, this);
                // Convert.ToString falls back to the writer's ToString, which returns the
                // accumulated XML.
                xmlString = Convert.ToString(stringWriter, System.Globalization.CultureInfo.InvariantCulture);
            }

            return xmlString;
        }

        /// <summary>
        /// Null or empty input leaves the object unchanged. Malformed XML makes XmlSerializer throw
        /// an InvalidOperationException before any property is copied, so a failed call also leaves
        /// it unchanged.
        /// </summary>
        public void Deserialize(string xmlData)
        {
            if (!string.IsNullOrEmpty(xmlData))
            {
                using (System.IO.StringReader stringReader = new System.IO.StringReader(xmlData))
                {
                    System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(stringReader);
                    // Whitespace is kept as read, a document containing a DTD throws instead of
                    // being parsed, and with no resolver no external entity is fetched.
                    xmlTextReader.WhitespaceHandling = System.Xml.WhitespaceHandling.All;
                    xmlTextReader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    xmlTextReader.XmlResolver = null;

                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ResourceInfo_v4));
                    // The temporary instance is built through the constructor. Properties missing
                    // from the XML therefore carry Initialize defaults and overwrite this object's
                    // current values during the copy below.
                    ResourceInfo_v4 workerTaskData = (ResourceInfo_v4)serializer.Deserialize(xmlTextReader);

                    if (workerTaskData != null)
                    {
                        // Reflection copies each public property, so a newly added property is
                        // included without editing this loop; a property without a public setter
                        // would make SetValue throw. Reference values such as the collections are
                        // assigned, not cloned.
                        foreach (System.Reflection.PropertyInfo pi in typeof(ResourceInfo_v4).GetProperties())
                        {
                            pi.SetValue(this, pi.GetValue(workerTaskData, null), null);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
