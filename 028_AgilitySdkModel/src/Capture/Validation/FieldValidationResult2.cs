/*
 * Reports the validation outcome for one field: its id, name, formatted value, error message, a
 * valid flag and, for table fields, per-cell results. ConvertToCoreModel copies the plain members
 * into a new core result and converts each cell result into a new core cell collection.
 * ConvertFromCoreModel copies the members back and rebuilds the cell collection through that
 * collection's own converter. The plain members are always copied; the cell collection is
 * converted only when the source side has one.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using Agility.Sdk.Model.Capture;
using System.Collections.Generic;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary> FieldValidationResult2 is used to report field errors to the end user.</summary>
    [ DataContractAttribute( Name="FieldValidationResult2" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class FieldValidationResult2 : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<global::DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2>
    {
        /// <summary> Field Id of the field containing the cell.</summary>
        [ DataMember( Name="FieldId" , Order=0 , IsRequired=false ) ]
        public string FieldId
        {
            get ;
            set ;
        }

        /// <summary> Column name of the field containing the cell.</summary>
        [ DataMember( Name="FieldName" , Order=1 , IsRequired=false ) ]
        public string FieldName
        {
            get ;
            set ;
        }

        /// <summary> Formatted value of the field.</summary>
        [ DataMember( Name="FormattedValue" , Order=2 , IsRequired=false ) ]
        public string FormattedValue
        {
            get ;
            set ;
        }

        /// <summary> Error message returned by the validator for message display to the end user.</summary>
        [ DataMember( Name="ErrorMessage" , Order=3 , IsRequired=false ) ]
        public string ErrorMessage
        {
            get ;
            set ;
        }

        /// <summary> Specifies whether the field validation is successful or not.</summary>
        [ DataMember( Name="IsValid" , Order=4 , IsRequired=false ) ]
        public bool IsValid
        {
            get ;
            set ;
        }

        /// <summary> List of errors for each table cell if field is a table field.</summary>
        [ DataMember( Name="TableCellValidationResults" , Order=5 , IsRequired=false ) ]
        public global::Agility.Sdk.Model.Capture.Validation.TableCellValidationResultCollection TableCellValidationResults
        {
            get ;
            set ;
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public virtual global::DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2 ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2 coreModelObject = new global::DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2() ;
            coreModelObject.FieldId = FieldId ;
            coreModelObject.FieldName = FieldName ;
            coreModelObject.FormattedValue = FormattedValue ;
            coreModelObject.IsValid = IsValid ;
            coreModelObject.ErrorMessage = ErrorMessage ;

            // A null cell list leaves the core TableCellValidationResults as the core constructor
            // set it, while an empty one yields a new, empty core collection.
            if ( TableCellValidationResults != null )
            {
                coreModelObject.TableCellValidationResults = new global::DalsaTix.Core.Model.Capture.Validation.TableCellValidationResultCollection();
                // Each cell result is converted on its own and added in list order, so two SDK
                // cells become two core cells in the same order.
                TableCellValidationResults.ForEach
                (
                    x => coreModelObject.TableCellValidationResults.Add(x.ConvertToCoreModel())
                );
            }
            return coreModelObject;
        }

        public virtual void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.FieldValidationResult2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            FieldId = coreModelObject.FieldId;
            FieldName = coreModelObject.FieldName;
            FormattedValue = coreModelObject.FormattedValue;
            ErrorMessage = coreModelObject.ErrorMessage;
            IsValid = coreModelObject.IsValid;
            // When the core cell list is null, the current TableCellValidationResults is kept
            // rather than cleared; otherwise a new collection replaces it before being filled.
            if(coreModelObject.TableCellValidationResults != null)
            {
                TableCellValidationResults = new TableCellValidationResultCollection();
                TableCellValidationResults.ConvertFromCoreModel(coreModelObject.TableCellValidationResults);
            }
        }
    }
}
