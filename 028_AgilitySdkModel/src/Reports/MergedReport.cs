/*
 * Bundles work queue definitions, report fields and a report into one data contract and converts
 * the bundle to and from a core ReportMerged. Each of the three parts is handled on its own and
 * converted only when non-null. Collections are converted by creating an empty target collection
 * and passing it to the collection conversion; the report uses its own conversion method. Null
 * parts are never passed on, so either side may carry any subset of the three.
 */
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Reports
{
    [DataContract(Name = "MergedReport", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MergedReport : IExtensibleDataObject, ICoreModelConvertible<CoreModel::ReportMerged>
    {
        /// <summary>
        /// Setting the properties to null matches their defaults, and the data contract serializer
        /// does not run this constructor when deserializing.
        /// </summary>
        public MergedReport()
        {
            this.WorkQueueDefinitions =  null;
            this.ReportFields = null;
            this.Report =  null;
        }


        [DataMember(Name = "WorkQueueDefinitions", Order = 1, IsRequired = true)]
        public WorkQueueDefinitionCollection WorkQueueDefinitions { get; set; }


        [DataMember(Name = "ReportFields", Order = 2, IsRequired = true)]
        public ReportFieldCollection ReportFields { get; set; }
        

        [DataMember(Name = "Report", Order = 3, IsRequired = true)]
        public Report Report { get; set; }


        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public CoreModel::ReportMerged ConvertToCoreModel()
        {
            CoreModel::ReportMerged mergedReport = new CoreModel::ReportMerged();

            if (this.WorkQueueDefinitions != null)
            {
                mergedReport.WorkQueueDefinitions = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionCollection();

                this.WorkQueueDefinitions.ConvertCollectionToCoreModel(mergedReport.WorkQueueDefinitions);
            }

            if (this.ReportFields != null)
            {
                mergedReport.ReportFields = new CoreModel::ReportFieldCollection();

                this.ReportFields.ConvertCollectionToCoreModel(mergedReport.ReportFields);
            }

            if (this.Report != null)
                mergedReport.Report = this.Report.ConvertToCoreModel();

            return mergedReport;
        }

        /// <summary>
        /// Parts absent from the core object leave this instance's current values untouched, so
        /// calling this on a reused instance can mix old and new data.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel::ReportMerged coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.WorkQueueDefinitions != null)
            {
                this.WorkQueueDefinitions = new WorkQueueDefinitionCollection();

                this.WorkQueueDefinitions.ConvertFromCoreModel(coreModelObject.WorkQueueDefinitions);
            }

            if (coreModelObject.ReportFields != null)
            {
                this.ReportFields = new ReportFieldCollection();

                this.ReportFields.ConvertFromCoreModel(coreModelObject.ReportFields);
            }

            if (coreModelObject.Report != null)
            {
                // A new Report is always created and filled here; any existing Report on this
                // instance is replaced, not updated.
                this.Report = new Report();

                this.Report.ConvertFromCoreModel(coreModelObject.Report);
            }
        }
    }
}
