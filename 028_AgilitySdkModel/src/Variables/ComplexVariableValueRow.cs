namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.ComplexVariableValueRow"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ComplexVariableValueRow", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ComplexVariableValueRow : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.ComplexVariableValueRow>
    {
        /// <summary>
        /// Gets or sets the column1 value.
        /// </summary>
        [DataMember(Name = "Column1Value", Order = 1, IsRequired = false)]
        public object Column1Value { get; set; }

        /// <summary>
        /// Gets or sets the column2 value.
        /// </summary>
        [DataMember(Name = "Column2Value", Order = 2, IsRequired = false)]
        public object Column2Value { get; set; }

        /// <summary>
        /// Gets or sets the column3 value.
        /// </summary>
        [DataMember(Name = "Column3Value", Order = 3, IsRequired = false)]
        public object Column3Value { get; set; }

        /// <summary>
        /// Gets or sets the column4 value.
        /// </summary>
        [DataMember(Name = "Column4Value", Order = 4, IsRequired = false)]
        public object Column4Value { get; set; }

        /// <summary>
        /// Gets or sets the column5 value.
        /// </summary>
        [DataMember(Name = "Column5Value", Order = 5, IsRequired = false)]
        public object Column5Value { get; set; }

        /// <summary>
        /// Gets or sets the column6 value.
        /// </summary>
        [DataMember(Name = "Column6Value", Order = 6, IsRequired = false)]
        public object Column6Value { get; set; }

        /// <summary>
        /// Gets or sets the column7 value.
        /// </summary>
        [DataMember(Name = "Column7Value", Order = 7, IsRequired = false)]
        public object Column7Value { get; set; }

        /// <summary>
        /// Gets or sets the column8 value.
        /// </summary>
        [DataMember(Name = "Column8Value", Order = 8, IsRequired = false)]
        public object Column8Value { get; set; }

        /// <summary>
        /// Gets or sets the column9 value.
        /// </summary>
        [DataMember(Name = "Column9Value", Order = 9, IsRequired = false)]
        public object Column9Value { get; set; }

        /// <summary>
        /// Gets or sets the column10 value.
        /// </summary>
        [DataMember(Name = "Column10Value", Order = 10, IsRequired = false)]
        public object Column10Value { get; set; }

        /// <summary>
        /// Gets or sets the column11 value.
        /// </summary>
        [DataMember(Name = "Column11Value", Order = 11, IsRequired = false)]
        public object Column11Value { get; set; }

        /// <summary>
        /// Gets or sets the column12 value.
        /// </summary>
        [DataMember(Name = "Column12Value", Order = 12, IsRequired = false)]
        public object Column12Value { get; set; }

        /// <summary>
        /// Gets or sets the column13 value.
        /// </summary>
        [DataMember(Name = "Column13Value", Order = 13, IsRequired = false)]
        public object Column13Value { get; set; }

        /// <summary>
        /// Gets or sets the column14 value.
        /// </summary>
        [DataMember(Name = "Column14Value", Order = 14, IsRequired = false)]
        public object Column14Value { get; set; }

        /// <summary>
        /// Gets or sets the column15 value.
        /// </summary>
        [DataMember(Name = "Column15Value", Order = 15, IsRequired = false)]
        public object Column15Value { get; set; }

        /// <summary>
        /// Gets or sets the column16 value.
        /// </summary>
        [DataMember(Name = "Column16Value", Order = 16, IsRequired = false)]
        public object Column16Value { get; set; }

        /// <summary>
        /// Gets or sets the column17 value.
        /// </summary>
        [DataMember(Name = "Column17Value", Order = 17, IsRequired = false)]
        public object Column17Value { get; set; }

        /// <summary>
        /// Gets or sets the column18 value.
        /// </summary>
        [DataMember(Name = "Column18Value", Order = 18, IsRequired = false)]
        public object Column18Value { get; set; }

        /// <summary>
        /// Gets or sets the column19 value.
        /// </summary>
        [DataMember(Name = "Column19Value", Order = 19, IsRequired = false)]
        public object Column19Value { get; set; }

        /// <summary>
        /// Gets or sets the column20 value.
        /// </summary>
        [DataMember(Name = "Column20Value", Order = 20, IsRequired = false)]
        public object Column20Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.ComplexVariableValueRow ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.ComplexVariableValueRow();
            coreModelObject.Column1Value = this.Column1Value;
            coreModelObject.Column2Value = this.Column2Value;
            coreModelObject.Column3Value = this.Column3Value;
            coreModelObject.Column4Value = this.Column4Value;
            coreModelObject.Column5Value = this.Column5Value;
            coreModelObject.Column6Value = this.Column6Value;
            coreModelObject.Column7Value = this.Column7Value;
            coreModelObject.Column8Value = this.Column8Value;
            coreModelObject.Column9Value = this.Column9Value;
            coreModelObject.Column10Value = this.Column10Value;
            coreModelObject.Column11Value = this.Column11Value;
            coreModelObject.Column12Value = this.Column12Value;
            coreModelObject.Column13Value = this.Column13Value;
            coreModelObject.Column14Value = this.Column14Value;
            coreModelObject.Column15Value = this.Column15Value;
            coreModelObject.Column16Value = this.Column16Value;
            coreModelObject.Column17Value = this.Column17Value;
            coreModelObject.Column18Value = this.Column18Value;
            coreModelObject.Column19Value = this.Column19Value;
            coreModelObject.Column20Value = this.Column20Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.ComplexVariableValueRow coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Column1Value = coreModelObject.Column1Value;
            this.Column2Value = coreModelObject.Column2Value;
            this.Column3Value = coreModelObject.Column3Value;
            this.Column4Value = coreModelObject.Column4Value;
            this.Column5Value = coreModelObject.Column5Value;
            this.Column6Value = coreModelObject.Column6Value;
            this.Column7Value = coreModelObject.Column7Value;
            this.Column8Value = coreModelObject.Column8Value;
            this.Column9Value = coreModelObject.Column9Value;
            this.Column10Value = coreModelObject.Column10Value;
            this.Column11Value = coreModelObject.Column11Value;
            this.Column12Value = coreModelObject.Column12Value;
            this.Column13Value = coreModelObject.Column13Value;
            this.Column14Value = coreModelObject.Column14Value;
            this.Column15Value = coreModelObject.Column15Value;
            this.Column16Value = coreModelObject.Column16Value;
            this.Column17Value = coreModelObject.Column17Value;
            this.Column18Value = coreModelObject.Column18Value;
            this.Column19Value = coreModelObject.Column19Value;
            this.Column20Value = coreModelObject.Column20Value;
        }
    }
}
