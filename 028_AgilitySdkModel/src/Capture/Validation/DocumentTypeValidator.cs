/*
 * Groups the validation set up for a document type: one standard validator for page count and
 * failure message, plus a collection of further document validators, both created by the
 * constructor. ConvertToCoreModel builds a core object and converts the standard validator. Only
 * when the collection has items does it fill a new core collection with the converted validators.
 * ConvertFromCoreModel always replaces the standard validator with a new one read from the core
 * object. It then copies the core validators into a collection of the element type the SDK
 * converter takes and hands them to this object's collection.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary> DocumentTypeValidator is a validator for validating a document type and associated fields. </summary>
    [ DataContractAttribute( Name="DocumentTypeValidator" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class DocumentTypeValidator : INotifyPropertyChanged, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<global::DalsaTix.Core.Model.Capture.Validation.DocumentTypeValidator>
    {   
        private global::Agility.Sdk.Model.Capture.Validation.DocumentStandardValidator documentStandardValidator ;
        private global::Agility.Sdk.Model.Capture.Validation.DocumentValidatorCollection documentValidators ;

        public event PropertyChangedEventHandler PropertyChanged ;

        /// <summary> Document Standard Validator validates a document type for coverage of all the required fields and
        /// number of pages, if applicable.</summary>
        [ DataMember( Name="DocumentStandardValidator" , Order=1 , IsRequired=false ) ]
        public global::Agility.Sdk.Model.Capture.Validation.DocumentStandardValidator DocumentStandardValidator
        {
            get { return documentStandardValidator ; }
            set { documentStandardValidator = value ; OnPropertyChanged( "DocumentStandardValidator" ) ; }
        }

        /// <summary> List containing instance of all Field Validators specificed for a DocumentType </summary>
        [ DataMember( Name="DocumentValidators" , Order=2 , IsRequired=false ) ]
        public global::Agility.Sdk.Model.Capture.Validation.DocumentValidatorCollection DocumentValidators
        {
            get { return documentValidators ; }
            set { documentValidators = value ; OnPropertyChanged( "DocumentValidators" ) ; }
        }

		public DocumentTypeValidator()
		{
			// Both members start non-null, so a fresh object converts with an empty collection and
			// a standard validator that expects one page.
			this.DocumentStandardValidator = new global::Agility.Sdk.Model.Capture.Validation.DocumentStandardValidator();
			DocumentValidators = new global::Agility.Sdk.Model.Capture.Validation.DocumentValidatorCollection();
		}

		public global::DalsaTix.Core.Model.Capture.Validation.DocumentTypeValidator ConvertToCoreModel()
		{
			global::DalsaTix.Core.Model.Capture.Validation.DocumentTypeValidator coreDocumentTypeValidator = 
			    new global::DalsaTix.Core.Model.Capture.Validation.DocumentTypeValidator();
			if (DocumentStandardValidator != null)
			{
				coreDocumentTypeValidator.DocumentStandardValidator = DocumentStandardValidator.ConvertToCoreModel();
			}
			// A null or empty collection leaves the core DocumentValidators as the core
			// constructor set it, instead of assigning an empty collection.
			if (DocumentValidators != null && DocumentValidators.Count > 0)
			{
				var list = DocumentValidators.ConvertToCoreModel();
				coreDocumentTypeValidator.DocumentValidators = new global::DalsaTix.Core.Model.Capture.Validation.DocumentValidatorCollection();
				foreach (global::DalsaTix.Core.Model.Capture.Validation.DocumentValidator validator in list)
				{
					coreDocumentTypeValidator.DocumentValidators.Add(validator);
				}
			}

			return coreDocumentTypeValidator;
		}
		#pragma warning disable 1591

		public void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.DocumentTypeValidator coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// A new standard validator replaces any existing one on every call. The core standard
			// validator is passed on without a check, so a null one reaches the not-null check in
			// DocumentStandardValidator.ConvertFromCoreModel.
			DocumentStandardValidator = new global::Agility.Sdk.Model.Capture.Validation.DocumentStandardValidator();
			DocumentStandardValidator.ConvertFromCoreModel( coreModelObject.DocumentStandardValidator );
			if(coreModelObject.DocumentValidators != null)
			{
			    // The collection is created only if it was set to null; otherwise the existing
			    // instance is reused.
			    if(DocumentValidators == null)
			    {
			        DocumentValidators = new global::Agility.Sdk.Model.Capture.Validation.DocumentValidatorCollection();
			    }
			    // Copying the core validators one by one into a collection of the base Validator
			    // type gives DocumentValidators.ConvertFromCoreModel the argument type it takes;
			    // the items keep their runtime types.
			    global::DalsaTix.Core.Model.BaseCollection<global::DalsaTix.Core.Model.Capture.Validation.Validator> coreDocumentValidators = new global::DalsaTix.Core.Model.BaseCollection<global::DalsaTix.Core.Model.Capture.Validation.Validator>();
			    foreach (global::DalsaTix.Core.Model.Capture.Validation.Validator validator in coreModelObject.DocumentValidators)
			    {
			        coreDocumentValidators.Add(validator);
			    }
				DocumentValidators.ConvertFromCoreModel(coreDocumentValidators);
			}
		}

#pragma warning restore 1591

		protected void OnPropertyChanged( string propertyName )
		{
			// The local copy keeps a handler removed on another thread, between the check and the
			// call, from causing a NullReferenceException.
			PropertyChangedEventHandler handler = PropertyChanged ;
			if ( handler != null )
			{
				handler( this , new global::System.ComponentModel.PropertyChangedEventArgs( propertyName ) ) ;
			}
		}
	}
}
