/*
 * Carries one named function result for a report column, with Value typed as object, and converts
 * it to and from a core FunctionData. A collection type is declared alongside.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Reports
{
    [DataContract(Name = "FunctionData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FunctionData : IExtensibleDataObject, ICoreModelConvertible<CoreModel::FunctionData>
    {
        public FunctionData()
        {
        }

        [DataMember(Name = "Value", Order = 1, IsRequired = true)]
        public System.Object Value { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public String Name { get; set; }

        [DataMember(Name = "Column", Order = 3, IsRequired = true)]
        public Int32 Column { get; set; }
        
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convert.ToString uses the current culture, so the double 1.5 becomes "1,5" under a
        /// culture with a comma decimal separator. The CA1305 suppression accepts this behaviour.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Object)", Justification = "This is Valid")]
        public CoreModel::FunctionData ConvertToCoreModel()
        {
            CoreModel::FunctionData data = new CoreModel::FunctionData();

            // A null Value is not converted, so the core Value stays at its default.
            if (this.Value != null)
                data.Value = System.Convert.ToString(this.Value);

            data.Name = this.Name;
            data.Column = this.Column;

            return data;
        }

        public void ConvertFromCoreModel(CoreModel::FunctionData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The core Value is assigned back without conversion. A number sent through
            // ConvertToCoreModel therefore returns here as its text form.
            this.Value = coreModelObject.Value;
            this.Name = coreModelObject.Name;
            this.Column = coreModelObject.Column;
        }
    }

    [CollectionDataContract(Name = "FunctionDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FunctionDataCollection : BaseCollection<FunctionData, CoreModel::FunctionData>
    {
        public FunctionDataCollection()
        {
        }

    }
}
