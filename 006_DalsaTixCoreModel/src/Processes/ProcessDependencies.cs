/*
 * Data contract grouping four collections: two process association collections (UsedBy and
 * UsesMaps), data model identities and test suite identities. Construction and deserialization
 * both run the same Initialize.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessDependencies
    {
        public ProcessDependencies()
        {
            Initialize();
        }
        #region Properties
        [DataMember]
        public ProcessAssociationCollection UsedBy { get; set; }
        [DataMember]
        public ProcessAssociationCollection UsesMaps { get; set; }
        [DataMember]
        public DataModelIdentityCollection AssociatedDataModels { get; set; }

        #endregion

        [DataMember]
        public TestSuiteIdentityCollection AssociatedTestSuites { get; set; }

        /// <summary>
        /// Creates no collections, so all four properties start null on construction and remain
        /// null after deserialization for any member the payload leaves out; iterate only after a
        /// null check.
        /// </summary>
        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
