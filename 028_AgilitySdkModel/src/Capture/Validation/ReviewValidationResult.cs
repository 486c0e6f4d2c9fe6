using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>This object will capture if the validator review is valid or not and in case of invalid review
    /// the type of hold that needs to be placed.</summary>
    [ DataContractAttribute( Name="ReviewValidationResult" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class ReviewValidationResult : System.Runtime.Serialization.IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<global::DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult>
    {
        /// <summary> Error message that provides an error Description for why the validation review failed.</summary>
        [ DataMember( Name="ErrorDescription" , Order=1 , IsRequired=false ) ]
        public string ErrorDescription
        {
            get ;
            set ;
        }

        /// <summary> specifies whether the Review is valid or not.</summary>
        [ DataMember( Name="ReviewValid" , Order=2 , IsRequired=false ) ]
        public bool ReviewValid
        {
            get ;
            set ;
        }

        /// <summary>
        /// Holds members the contract does not know so they survive a round trip. The core
        /// conversions never copy it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// A new result reads as passed, with an empty description. The data contract serializer
        /// does not run constructors, so a message without ReviewValid deserializes as false.
        /// </summary>
        public ReviewValidationResult()
        {
            ErrorDescription = string.Empty ;
            ReviewValid = true ;
        }

        public virtual global::DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult ConvertToCoreModel()
        {
            return new global::DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult()
                       {
                           ReviewValid = ReviewValid,
                           ErrorDescription = ErrorDescription
                       } ;
        }

        public virtual void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.ReviewValidationResult coreModelObject )
        {
            ArgumentValidator.ValidateForNotNull( "coreModelObject" , coreModelObject ) ;
            ErrorDescription = coreModelObject.ErrorDescription ;
            ReviewValid = coreModelObject.ReviewValid ;
        }
    }
}
