using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary> TableCellValidationResult is used to report table cell errors to the end user.</summary>
    [ DataContractAttribute( Name="TableCellValidationResult" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class TableCellValidationResult : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<global::DalsaTix.Core.Model.Capture.Validation.TableCellValidationResult>
    {
        /// <summary> Row number in the table where the cell exists.</summary>
        [ DataMember( Name="Row" , Order=0 , IsRequired=false ) ]
        public int Row
        {
            get ;
            set ;
        }

        /// <summary> Column Id of the table containing the cell.</summary>
        [ DataMember( Name="ColumnId" , Order=1 , IsRequired=false ) ]
        public string ColumnId
        {
            get ;
            set ;
        }

        /// <summary> Column name of the table containing the cell.</summary>
        [ DataMember( Name="ColumnName" , Order=2 , IsRequired=false ) ]
        public string ColumnName
        {
            get ;
            set ;
        }

        /// <summary> Formatted value of the cell.</summary>
        [ DataMember( Name="FormattedValue" , Order=3 , IsRequired=false ) ]
        public string FormattedValue
        {
            get ;
            set ;
        }

        /// <summary> Error message that needs to be shown in case of cell is invalid.
        /// It is formatted as per the end user message.</summary>
        [ DataMember( Name="ErrorMessage" , Order=4 , IsRequired=false ) ]
        public string ErrorMessage
        {
            get ;
            set ;
        }

        /// <summary> Specifies whether the table cell validation is successful or not.</summary>
        [ DataMember( Name="IsValid" , Order=5 , IsRequired=false ) ]
        public bool IsValid
        {
            get ;
            set ;
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// All six members are copied as they are. Row gets no range check, so zero or negative
        /// values pass through.
        /// </summary>
        public virtual global::DalsaTix.Core.Model.Capture.Validation.TableCellValidationResult ConvertToCoreModel()
        {
            return new global::DalsaTix.Core.Model.Capture.Validation.TableCellValidationResult()
                       {
                           ColumnId = ColumnId,
                           ColumnName = ColumnName,
                           Row = Row,
                           IsValid = IsValid,
                           ErrorMessage = ErrorMessage,
                           FormattedValue = FormattedValue
                       } ;
        }

        /// <summary>
        /// Every member is overwritten, with nulls included, so no earlier value survives.
        /// </summary>
        public virtual void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.TableCellValidationResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ColumnId = coreModelObject.ColumnId;
            ColumnName = coreModelObject.ColumnName;
            Row = coreModelObject.Row;
            IsValid = coreModelObject.IsValid;
            ErrorMessage = coreModelObject.ErrorMessage;
            FormattedValue = coreModelObject.FormattedValue;
        }
    }
}
