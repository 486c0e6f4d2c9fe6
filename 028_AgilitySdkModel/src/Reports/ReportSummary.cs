/*
 * Pairs a report identity with a description as a data contract and converts it to and from a core
 * ReportSummary. The collection type declared first holds a list of such summaries.
 */
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Reports;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;


namespace Agility.Sdk.Model.Reports
{
    /// <summary>
    /// The explicit contract name keeps the serialized name fixed even if the class is renamed.
    /// </summary>
    [CollectionDataContract(Name = "ReportSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportSummaryCollection : BaseCollection<ReportSummary, CoreModel::ReportSummary>
    {
        public ReportSummaryCollection()
        {
        }
    }

    [DataContract(Name = "ReportSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportSummary : IExtensibleDataObject, ICoreModelConvertible<CoreModel::ReportSummary>
    {
        public ReportSummary()
        {
        }

        [DataMember(Name = "Identity", Order = 1, IsRequired = true)]
        public ReportIdentity Identity { get; set; }

        [DataMember(Name = "Description", Order = 2, IsRequired = true)]
        public string Description { get; set; }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public CoreModel::ReportSummary ConvertToCoreModel()
        {
            CoreModel::ReportSummary summary = new CoreModel::ReportSummary();
            // The identity is converted only when present, but the description is copied either
            // way, so a summary without an identity still carries its text.
            if (this.Identity != null)
            {
                summary.Identity = new DalsaTix.Core.Model.Server.ReportIdentity();
                summary.Identity = this.Identity.ConvertToCoreModel();
            }
            summary.Description = this.Description;
            return summary;
        }

        public void ConvertFromCoreModel(CoreModel::ReportSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // With no core identity, this instance keeps its current Identity; otherwise a new
            // ReportIdentity is created and filled.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new ReportIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
        }
    }
}
