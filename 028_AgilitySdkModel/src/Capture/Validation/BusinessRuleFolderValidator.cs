/*
 * Holds a folder-level validator that names one business rule, an error message and a list of
 * named rule inputs, and converts it to and from its core-model counterpart. ConvertToCoreModel
 * builds a new core object and hands it to the inherited one-argument overload. It then adds the
 * converted rule identity and each converted input. ConvertFromCoreModel goes the other way: it
 * casts the core Validator to the folder-rule type, lets the base class read its part, then reads
 * the rule and inputs into the objects this instance already holds. Both directions skip a member
 * that is null on the source side.
 */
using DalsaTix.Core.Model.Capture.Validation;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.BusinessRules;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    [ DataContractAttribute( Name="BusinessRuleFolderValidator" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class BusinessRuleFolderValidator : FolderValidator , Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        #pragma warning disable 0169, 0414

        private global::Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity businessRule ;
        private string errorMessage ;
        private global::Agility.Sdk.Model.Capture.Validation.BusinessRuleValidatorInputCollection businessRuleValidatorInputs ;

        /// <summary>
        /// Serialized under the wire name BusinessRules although the property is singular; changing
        /// the Name or Order here changes the contract that serialized data must match.
        /// </summary>
        [ DataMember( Name="BusinessRules" , Order=0 , IsRequired=false ) ]
        public global::Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity BusinessRule
        {
            get { return businessRule ; }
            set { businessRule = value ; OnPropertyChanged( "BusinessRule" ) ; }
        }

        [ DataMember( Name="ErrorMessage" , Order=1 , IsRequired=false ) ]
        public string ErrorMessage
        {
            get { return errorMessage ; }
            set { errorMessage = value ; OnPropertyChanged( "ErrorMessage" ) ; }
        }

        /// <summary>
        /// The wire name is BusinessRuleInputs; the setter raises its change notification under the
        /// property name.
        /// </summary>
        [ DataMember( Name="BusinessRuleInputs" , Order=2 , IsRequired=false ) ]
        public global::Agility.Sdk.Model.Capture.Validation.BusinessRuleValidatorInputCollection BusinessRuleValidatorInputs
        {
            get { return businessRuleValidatorInputs ; }
            set { businessRuleValidatorInputs = value ; OnPropertyChanged( "BusinessRuleValidatorInputs" ) ; }
        }

        /// <summary>
        /// Starts with an empty rule identity, input collection and validator identity, so
        /// ConvertFromCoreModel can read into BusinessRule and BusinessRuleValidatorInputs without
        /// creating them first.
        /// </summary>
        public BusinessRuleFolderValidator()
        {
            BusinessRule = new global::Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity() ;
            BusinessRuleValidatorInputs = new global::Agility.Sdk.Model.Capture.Validation.BusinessRuleValidatorInputCollection() ;
            Identity = new global::Agility.Sdk.Model.Capture.Validation.ValidatorIdentity() ;
        }

        public override global::DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleFolderValidator coreBusinessRuleFolderValidator = new global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleFolderValidator() ;
            // The inherited overload receives the new core object and returns a Validator; the
            // cast restores the folder-rule type that the assignments below need.
            coreBusinessRuleFolderValidator = ( global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleFolderValidator ) ConvertToCoreModel( coreBusinessRuleFolderValidator );

            if ( BusinessRule != null )
            {
                // When BusinessRule is null, the core rule is left as the core constructor set it.
                coreBusinessRuleFolderValidator.BusinessRule = BusinessRule.ConvertToCoreModel();
            }
            // Like BusinessRule, BusinessRuleValidatorInputs is only converted when non-null.
            if ( BusinessRuleValidatorInputs != null )
            {
                // Each converted input is appended, in the order the SDK collection yields it, to
                // the collection the core object already holds; that collection is not replaced.
                foreach ( global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput tmpBusinessRuleValidatorInput in BusinessRuleValidatorInputs.ConvertToCoreModel() )
                {
                	coreBusinessRuleFolderValidator.BusinessRuleValidatorInputs.Add(tmpBusinessRuleValidatorInput);
                }
            }

            return coreBusinessRuleFolderValidator ;
        }

        public override void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject )
        {
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull( "coreModelObject" , coreModelObject ) ;
            // A core Validator of any other runtime type makes this cast throw
            // InvalidCastException before any member of this object changes.
            global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleFolderValidator coreBusinessRuleFolderValidator = ( global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleFolderValidator ) coreModelObject ;
            base.ConvertFromCoreModel( coreBusinessRuleFolderValidator ) ;

            // A null core rule leaves the current BusinessRule untouched rather than clearing it;
            // a non-null one is read into the existing instance instead of a new one.
            if ( coreBusinessRuleFolderValidator.BusinessRule != null )
            {
                // conversion
                BusinessRule.ConvertFromCoreModel( coreBusinessRuleFolderValidator.BusinessRule );
            }
            // Core inputs are read into the collection this object already holds, which the
            // constructor created.
            if ( coreBusinessRuleFolderValidator.BusinessRuleValidatorInputs != null )
            {
                // conversion
                BusinessRuleValidatorInputs.ConvertFromCoreModel( coreBusinessRuleFolderValidator.BusinessRuleValidatorInputs );
            }
        }

#pragma warning restore 0169, 0414

    }
}
