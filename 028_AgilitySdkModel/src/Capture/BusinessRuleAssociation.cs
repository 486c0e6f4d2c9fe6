/*
 * Links a process to a business rule, with a free-text info string, for the SDK service, and
 * converts that link to and from the core model. Both identity members are created in the
 * constructor and again before deserialization. Both conversion methods call into these identities
 * without null checks and so rely on that setup. ConvertFromCoreModel fills the existing identity
 * objects in place rather than replacing them.
 */
namespace Agility.Sdk.Model.Capture
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using System.Runtime.Serialization;

    [DataContract(Name="BusinessRuleAssociation", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BusinessRuleAssociation>
    {
        public BusinessRuleAssociation()
        {
            this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
            this.RuleIdentity = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so this is what keeps both
        /// identities non-null when a payload omits them; otherwise ConvertToCoreModel would throw.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
            this.RuleIdentity = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
        }

        [DataMember(Name="ProcessIdentity", Order=0, IsRequired=false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity { get; set; }

        [DataMember(Name="RuleIdentity", Order=1, IsRequired=false)]
        public Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity RuleIdentity { get; set; }

        [DataMember(Name="AssociationInfo", Order=2, IsRequired=false)]
        public string AssociationInfo { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Capture.BusinessRuleAssociation ConvertToCoreModel()
        {
            // Throws if a caller has set either identity to null; AssociationInfo is passed
            // through as is, null included.
            return new DalsaTix.Core.Model.Capture.BusinessRuleAssociation { ProcessIdentity=this.ProcessIdentity.ConvertToCoreModel(), RuleIdentity=this.RuleIdentity.ConvertToCoreModel(), AssociationInfo=this.AssociationInfo };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BusinessRuleAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Hands the core identities to the existing objects as they are, so a null core
            // identity is left to the identity type's own conversion.
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            this.RuleIdentity.ConvertFromCoreModel(coreModelObject.RuleIdentity);
            this.AssociationInfo = coreModelObject.AssociationInfo;
        }
    }
}
