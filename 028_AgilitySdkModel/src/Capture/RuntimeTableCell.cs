using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Every member is optional on the wire. An absent element leaves the CLR default: 0 for
    /// indices, coordinates and PageIndex, false for the flags, and null for the nullable and
    /// reference members. The serializer does not run the constructor.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeTableCell : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeTableCell>
    {
        public RuntimeTableCell()
        {
        }

        /// <summary>
        /// Zero based column index of the cell
        /// </summary>
        [DataMember(Name = "Column", IsRequired = false, Order = 1)]
        public int Column { get; set; }

        /// <summary>
        /// Zero based row index of the cell
        /// </summary>
        [DataMember(Name = "Row", IsRequired = false, Order = 2)]
        public int Row { get; set; }

        /// <summary>
        /// Value of the cell as .NET Date object
        /// </summary>
        [DataMember(Name = "DateValue", IsRequired = false, Order = 3)]
        public DateTime? DateValue { get; set; }

        /// <summary>
        /// Value of the cell as decimal number
        /// </summary>
        [DataMember(Name = "DoubleValue", IsRequired = false, Order = 4)]
        public double? DoubleValue { get; set; }

        /// <summary>
        /// Value of the cell
        /// </summary>
        [DataMember(Name = "Value", IsRequired = false, Order = 5)]
        public object Value { get; set; }

        /// <summary>
        /// Valid flag of the cell. When True, field value has not been checked. When False, at least one validation rule for the cell and row or column has failed.
        /// </summary>
        [DataMember(Name = "Valid", IsRequired = false, Order = 6)]
        public bool Valid { get; set; }

        /// <summary>
        /// ExtractionConfident flag of the cell. When True, field value is considered to be correctly extracted.
        /// </summary>
        [DataMember(Name = "ExtractionConfident", IsRequired = false, Order = 7)]
        public bool ExtractionConfident { get; set; }

        /// <summary>
        /// This flag is kept apart from Valid. Both pass through conversion unchanged, and neither
        /// is derived from the other here.
        /// </summary>
        [DataMember(Name = "ForcedValid", IsRequired = false, Order = 8)]
        public bool ForcedValid { get; set; }

        /// <summary>
        /// Description of validation error in the cell value
        /// </summary>
        [DataMember(Name = "ErrorDescription", IsRequired = false, Order = 9)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Top coordinate of the cell on the page.
        /// </summary>
        [DataMember(Name = "Top", IsRequired = false, Order = 10)]
        public int Top { get; set; }

        /// <summary>
        /// Left coordinate of the cell on the page.
        /// </summary>
        [DataMember(Name = "Left", IsRequired = false, Order = 11)]
        public int Left { get; set; }

        /// <summary>
        /// Width of the cell.
        /// </summary>
        [DataMember(Name = "Width", IsRequired = false, Order = 12)]
        public int Width { get; set; }

        /// <summary>
        /// Height of the cell.
        /// </summary>
        [DataMember(Name = "Height", IsRequired = false, Order = 13)]
        public int Height { get; set; }

        /// <summary>
        /// The zero based index of the page that the input field is found on.
        /// </summary>
        [DataMember(Name = "PageIndex", IsRequired = false, Order = 14)]
        public int PageIndex { get; set; }


        /// <summary>
        /// Additional data that is stored on the data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This copies every data member except ExtensionData. A member added to the contract must
        /// also be added here and in ConvertFromCoreModel, or it is lost in one direction.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RuntimeTableCell ConvertToCoreModel()
        {
            // Value is typed object, so the serializer must know its runtime type for the message
            // to serialize. The reference is handed over as is, not cloned.
            return new DalsaTix.Core.Model.Capture.RuntimeTableCell
            {
                Column = Column,
                Row = Row,
                DateValue = DateValue,
                DoubleValue = DoubleValue,
                Value = Value,
                Valid = Valid,
                ExtractionConfident = ExtractionConfident,
                ForcedValid = ForcedValid,
                ErrorDescription = ErrorDescription,
                Top = Top,
                Left = Left,
                Width = Width,
                Height = Height,
                PageIndex = this.PageIndex
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeTableCell coreModelObject)
        {
            // A null argument throws before any assignment, so the cell keeps its previous state.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            Column = coreModelObject.Column;
            Row = coreModelObject.Row;
            DateValue = coreModelObject.DateValue;
            DoubleValue = coreModelObject.DoubleValue;
            Value = coreModelObject.Value;
            Valid = coreModelObject.Valid;
            ExtractionConfident = coreModelObject.ExtractionConfident;
            ForcedValid = coreModelObject.ForcedValid;
            ErrorDescription = coreModelObject.ErrorDescription;
            Top = coreModelObject.Top;
            Left = coreModelObject.Left;
            Width = coreModelObject.Width;
            Height = coreModelObject.Height;
            PageIndex = coreModelObject.PageIndex;
        }
    }

    /// <summary>
    /// This uses the same namespace as the item contract, so a list of cells serializes alongside
    /// RuntimeTableCell elements in one XML namespace.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeTableCellCollection : BaseCollection<RuntimeTableCell, DalsaTix.Core.Model.Capture.RuntimeTableCell>
    {
    }
}
