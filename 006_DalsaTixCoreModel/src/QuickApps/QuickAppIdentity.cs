using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.QuickApps
{

    /// <summary>
    /// This class holds the identity of a Quick app.
    /// </summary>
    [DataContract]
    public class QuickAppIdentity
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuickAppIdentity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Id of Quick app.
        /// </summary>
        [DataMember()]
        public string Id { get; set; }

        /// <summary>
        /// Name of Quick app.
        /// </summary>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Version of Quick app.
        /// </summary>
        [DataMember()]
        public double Version { get; set; }

        /// <summary>
        /// Quick App type
        /// </summary>
        [DataMember()]
        public QuickAppType AppType { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            this.Id = String.Empty;
            this.Name = String.Empty;
            // AppType is not set here, so it keeps the enum's zero value, unlike QuickApp,
            // QuickAppSummary and QuickAppFilter, which set QuickWorkflow.
            this.Version = 0.0;
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Id and Name come back empty rather than null when omitted, because the constructor
            // does not run on deserialization.
            this.Initialize();
        }
    }

}
