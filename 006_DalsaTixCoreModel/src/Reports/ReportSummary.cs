/*
 * Describes a report by its identity and a free-text description as a data contract.
 * ReportSummaryCollection groups such summaries on top of BaseCollection. Initialize is empty, so
 * after construction or deserialization both members are null until assigned.
 */
namespace DalsaTix.Core.Model.Reports
{
    using DalsaTix.Integration.Model;
    using DalsaTix.Core.Model.Server;
    using Agility.Common.Validation;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [DataContract()]
    public class ReportSummary
    {
        private ReportIdentity _Identity;
        private string _Description;

        public ReportSummary()
        {
            this.Initialize();
        }

        [DataMember()]
        public ReportIdentity Identity
        {
            get
            {
                return this._Identity;
            }
            set
            {
                this._Identity = value;
            }
        }

        [DataMember()]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }
        
        private void Initialize()
        {
        }
        
        /// <summary>
        /// Runs before any member is read, since the data contract serializer skips the
        /// constructor. This gives deserialized summaries the same starting state as new ones.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
    
    [CollectionDataContract()]
    public class ReportSummaryCollection : BaseCollection<ReportSummary>
    {
        
        public ReportSummaryCollection()
        {
        }
    }
}
