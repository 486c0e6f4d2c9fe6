using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents the summary of a business rule
    /// </summary>
    [DataContract(Name = "BusinessRuleSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleSummary>
    {
        /// <summary>
        /// Data member order here starts at 0 and runs to 6; this sequence and the Name strings
        /// define the wire contract.
        /// </summary>
        private ProcessIdentity processsIdentity;
        private short ruleType;
        private BusinessRuleIdentity ruleIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessRuleSummary"/> class.
        /// </summary>
        public BusinessRuleSummary()
        {
            // Both conversion methods dereference ProcessIdentity and RuleIdentity without a null
            // check, so they are created up front. DataContractSerializer skips this constructor,
            // so on deserialization they stay null unless sent.
            this.ProcessIdentity = new ProcessIdentity();
            this.RuleIdentity = new BusinessRuleIdentity();
            this.LockedBy = new ResourceIdentity();
            this.LastModifiedBy = new ResourceIdentity();

            // Intializing LastModifiedDate to current date because we need this when transferring rule from RS to CS, since we perform rule calculation for the rule.
            this.LastModifiedDate = DateTime.Now;
        }

        /// <summary>
        /// Gets or sets the ProcessIdentity.
        /// </summary>
        /// <value>The ProcessIdentity.</value>
        [DataMember(Name = "ProcessIdentity", Order = 0, IsRequired = false)]
        public ProcessIdentity ProcessIdentity
        {
            get { return this.processsIdentity; }
            set { this.processsIdentity = value; }
        }

        /// <summary>
        /// Gets or sets the Rule Type.
        /// </summary>
        /// <value>The rule type.</value>
        [DataMember(Name = "RuleType", Order = 1, IsRequired = false)]
        public short RuleType
        {
            get { return this.ruleType; }
            set { this.ruleType = value; }
        }

        /// <summary>
        /// Gets or sets the Rule identity (Id and name).
        /// </summary>
        /// <value>The rule identity.</value>
        [DataMember(Name = "RuleIdentity", Order = 2, IsRequired = false)]
        public BusinessRuleIdentity RuleIdentity
        {
            get { return this.ruleIdentity; }
            set { this.ruleIdentity = value; }
        }

        /// <summary>
        /// Gets or sets the lock details.
        /// </summary>
        /// <value>The lock details.</value>
        [DataMember(Name = "LockedBy", Order = 3, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets last modified by detail.
        /// </summary>
        /// <value>The last modified by.</value>
        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets last modified date.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the bussinessrule source control status
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 6, IsRequired = false)]
        public short SourceControlStatus { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleSummary ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.BusinessRules.BusinessRuleSummary();
            // ProcessIdentity and RuleIdentity must be non-null. LockedBy and LastModifiedBy are
            // optional, and when they are null the core object keeps whatever it was created with.
            result.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            result.RuleType = this.RuleType;
            result.RuleIdentity = this.RuleIdentity.ConvertToCoreModel();
            result.SourceControlStatus = (DalsaTix.Core.Model.Enumerations.SourceControlItemStatus)this.SourceControlStatus;
            if (this.LockedBy != null)
            {
                result.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            if (this.LastModifiedBy != null)
            {
                result.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }

            return result;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identities are filled in place, so the existing instances must exist. LastModifiedBy
            // is recreated if null; LockedBy is not, so it must already exist whenever the core
            // object carries one.
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            this.RuleType = coreModelObject.RuleType;
            this.RuleIdentity.ConvertFromCoreModel(coreModelObject.RuleIdentity);
            this.SourceControlStatus = (short)coreModelObject.SourceControlStatus;
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                if (this.LastModifiedBy == null)
                {
                    this.LastModifiedBy = new ResourceIdentity();
                }

                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            // DateTime.MinValue is the default of an unset DateTime and is treated as no date.
            // DateTime.Now is local time, so the replacement value has Kind Local.
            if (coreModelObject.LastModifiedDate == DateTime.MinValue)
            {
                // Intializing LastModifiedDate to current date because we need this when transferring rule from RS to CS, since we perform rule calculation for the rule.
                this.LastModifiedDate = DateTime.Now;
            }
            else
            {
                this.LastModifiedDate = coreModelObject.LastModifiedDate;
            }
        }
    }
}
