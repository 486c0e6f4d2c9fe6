/*
 * Carries report result data as a jagged object array plus a collection of function results, and
 * converts both to and from a core ReportObjectArrayData.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Reports
{
    [DataContract(Name = "ReportRuntimeData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportRuntimeData : IExtensibleDataObject, ICoreModelConvertible<CoreModel::ReportObjectArrayData>
    {
        public ReportRuntimeData()
        {
        }

        [DataMember(Name = "Data", Order = 1, IsRequired = true)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Predefined Names or values")]
        public Object[][] Data { get; set; }

        [DataMember(Name = "FunctionData", Order = 2, IsRequired = true)]
        public FunctionDataCollection FunctionData { get; set; }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public CoreModel::ReportObjectArrayData ConvertToCoreModel()
        {
            CoreModel::ReportObjectArrayData data = new CoreModel::ReportObjectArrayData();

            // Only the array reference is copied, not its contents. This object and the core
            // object therefore share the same arrays, and a change made through either is visible
            // through both.
            data.Data = this.Data;

            // Function results, unlike Data, are converted into a new core collection, and only
            // when present.
            if (this.FunctionData != null)
            {
                data.FunctionData = new CoreModel::FunctionDataCollection();

                this.FunctionData.ConvertCollectionToCoreModel(data.FunctionData);
            }

            return data;
        }

        public void ConvertFromCoreModel(CoreModel::ReportObjectArrayData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The same sharing applies in this direction: the core array itself becomes this
            // object's Data.
            this.Data = coreModelObject.Data;

            // A null core FunctionData leaves this instance's current FunctionData in place.
            if (coreModelObject.FunctionData != null)
            {
                this.FunctionData = new FunctionDataCollection();

                this.FunctionData.ConvertFromCoreModel(coreModelObject.FunctionData);
            }
        }
    }
}
