/*
 * Serves as the document-level validator type and registers BusinessRuleDocumentValidator as a
 * known derived type for both serializers. It adds no members of its own: each conversion hands
 * the work to the Validator base, and conversion to the core model starts from a new core
 * DocumentValidator.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Capture.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    [ XmlInclude(typeof(BusinessRuleDocumentValidator)) ]
    [ KnownType(typeof(BusinessRuleDocumentValidator)) ]
    [ DataContractAttribute( Name="DocumentValidator" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class DocumentValidator : Validator , Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        public override global::DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.Capture.Validation.DocumentValidator coreDocumentValidator = new global::DalsaTix.Core.Model.Capture.Validation.DocumentValidator() ;
            // The base overload's result is cast back to the document type, so the method returns
            // a core DocumentValidator typed as Validator.
            coreDocumentValidator = ( global::DalsaTix.Core.Model.Capture.Validation.DocumentValidator ) base.ConvertToCoreModel( coreDocumentValidator ) ;
            return coreDocumentValidator ;
        }

        /// <summary>
        /// Lets a caller supply its own core instance, possibly of a more derived type; the base
        /// class is given that object, and the same reference is returned.
        /// </summary>
        public global::DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel( global::DalsaTix.Core.Model.Capture.Validation.Validator coreDocumentValidator )
        {
            ArgumentValidator.ValidateForNotNull( "coreFieldValidator" , coreDocumentValidator ) ;
            base.ConvertToCoreModel( coreDocumentValidator ) ;
            return coreDocumentValidator ;
        }

        public override void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject )
        {
            ArgumentValidator.ValidateForNotNull( "coreModelObject" , coreModelObject ) ;
            // A core Validator that is not a DocumentValidator makes this cast throw
            // InvalidCastException.
            global::DalsaTix.Core.Model.Capture.Validation.DocumentValidator coreDocumentValidator = ( global::DalsaTix.Core.Model.Capture.Validation.DocumentValidator ) coreModelObject ;
            base.ConvertFromCoreModel( coreDocumentValidator ) ;
        }
    }
}
