/*
 * Data contract pairing a resource identity and a process identity with two 64-bit counts. The
 * constructor and the deserialization hook share one Initialize, so a fresh object and a
 * deserialized one both start with zero counts and non-null identities.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessChecking
    {
        public ProcessChecking()
        {
            Initialize();
        }

        #region Properties
        [DataMember]
        public Int64 NumberAssessed { get; set; }
        [DataMember]
        public Int64 NumberSelected { get; set; }
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }
        #endregion

        /// <summary>
        /// Sets the defaults both creation paths rely on; any member the payload omits keeps these
        /// values.
        /// </summary>
        private void Initialize()
        {
            NumberAssessed = 0;
            NumberSelected = 0;
            ResourceIdentity = new ResourceIdentity();
            ProcessIdentity = new ProcessIdentity();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
