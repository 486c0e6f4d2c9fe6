/*
 * Wraps an exported report as a single required Xml string and converts it to and from the core
 * ExportedReport by copying that string. A matching collection type is declared alongside.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Reports;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Reports
{
    [DataContract(Name = "ExportedReport", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedReport : IExtensibleDataObject, ICoreModelConvertible<CoreModel::ExportedReport>
    {
        /// <summary>
        /// Backing store for ExtensionData, which holds elements this contract does not recognize
        /// so they are written back out. The conversions do not carry it to the core object.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        public ExportedReport()
        {
            // This ctor is needed for the serialization
        }
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Required, so data lacking the Xml element fails deserialization.
        /// </summary>
        [DataMember(Name = "Xml", Order = 1, IsRequired = true)]
        public String Xml { get; set; }

        /// <summary>
        /// Creates a new instance of Core Model object.
        /// </summary>
        /// <returns></returns>
        public CoreModel::ExportedReport ConvertToCoreModel()
        {
            CoreModel::ExportedReport report = new CoreModel::ExportedReport();
            // The string is assigned as is, with no parsing or check, so null or malformed XML
            // passes straight through.
            report.Xml = this.Xml;

            return report;
        }

        /// <summary>
        /// Initializes this instance from core model object.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(CoreModel::ExportedReport coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Xml = coreModelObject.Xml;
        }
    }

    [CollectionDataContract(Name = "ExportedReportCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedReportCollection : BaseCollection<ExportedReport, CoreModel::ExportedReport>
    {
        public ExportedReportCollection()
        {            
        }
    }
}
