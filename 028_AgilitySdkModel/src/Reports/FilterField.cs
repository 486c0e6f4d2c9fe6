namespace Agility.Sdk.Model.Reports
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.FilterField"/>: a report field with the condition
    /// that filters the report on it.
    /// </summary>
    [DataContract(Name = "FilterField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FilterField : ReportField, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.FilterField>
    {
        /// <summary>
        /// Gets or sets the field position.
        /// </summary>
        [DataMember(Name = "FieldPosition", Order = 1, IsRequired = false)]
        public int FieldPosition { get; set; }

        /// <summary>
        /// Gets or sets the logical operator that joins this condition to the one before.
        /// </summary>
        [DataMember(Name = "LogicalOperator", Order = 2, IsRequired = false)]
        public string LogicalOperator { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        [DataMember(Name = "Operator", Order = 3, IsRequired = false)]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public new DalsaTix.Core.Model.Server.FilterField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.FilterField();
            var reportField = base.ConvertToCoreModel();
            coreModelObject.ControlTypeToDisplay = reportField.ControlTypeToDisplay;
            coreModelObject.MaxLength = reportField.MaxLength;
            coreModelObject.FieldType = reportField.FieldType;
            coreModelObject.Name = reportField.Name;
            coreModelObject.TableName = reportField.TableName;
            coreModelObject.DataType = reportField.DataType;
            coreModelObject.DisplayName = reportField.DisplayName;
            coreModelObject.Lookup = reportField.Lookup;
            coreModelObject.ID = reportField.ID;
            coreModelObject.Source = reportField.Source;
            coreModelObject.arrItemsToDisplay = reportField.arrItemsToDisplay;
            coreModelObject.FieldPosition = this.FieldPosition;
            coreModelObject.LogicalOperator = this.LogicalOperator;
            coreModelObject.Operator = this.Operator;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.FilterField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            this.FieldPosition = coreModelObject.FieldPosition;
            this.LogicalOperator = coreModelObject.LogicalOperator;
            this.Operator = coreModelObject.Operator;
            this.Value = coreModelObject.Value;
        }
    }

    /// <summary>
    /// A collection of <see cref="FilterField"/>.
    /// </summary>
    [CollectionDataContract(Name = "FilterFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FilterFieldCollection : BaseCollection<FilterField, DalsaTix.Core.Model.Server.FilterField>
    {
    }
}
