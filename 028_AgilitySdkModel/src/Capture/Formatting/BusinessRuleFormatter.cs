namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Runtime.Serialization;
    using Sdk.Model.BusinessRules;
    using Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents a formatter which is a business rule.
    /// 
    /// <para>
    /// Agility UI Designer: Resource tree: Formatter -> New Formatter -> Formatter Dropdown-> Business Rule Formatter.
    /// </para>
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleFormatter : Formatter, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.Formatter>
    {
        /// <summary>
        /// The business rule instance variable (backing store).
        /// </summary>
        private BusinessRuleIdentity businessRule;

        /// <summary>
        /// Gets or sets the business rule.
        /// </summary>
        /// <value>The business rule.</value>
        [DataMember(Name = "BusinessRules", Order = 1, IsRequired = false)]
        public BusinessRuleIdentity BusinessRule
        {
            // The wire name is "BusinessRules" although the property is singular. Renaming it
            // changes the contract seen by every peer.
            get 
            {
                return this.businessRule;
            }

            set
            {
                this.businessRule = value; 
                this.OnPropertyChanged("BusinessRule");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object</returns>
        public override DalsaTix.Core.Model.Capture.Formatting.Formatter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Formatting.BusinessRuleFormatter formatter =
                new DalsaTix.Core.Model.Capture.Formatting.BusinessRuleFormatter();
            // The base overload returns the same core instance it was handed, so this cast holds.
            formatter = (DalsaTix.Core.Model.Capture.Formatting.BusinessRuleFormatter)this.ConvertToCoreModel(formatter);

            // A null rule leaves the core object's BusinessRule unassigned.
            if (this.BusinessRule != null)
            {
                formatter.BusinessRule = this.BusinessRule.ConvertToCoreModel();
            }

            return formatter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.Formatter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            var formatter = (DalsaTix.Core.Model.Capture.Formatting.BusinessRuleFormatter)coreModelObject;
            base.ConvertFromCoreModel(formatter);

            // A null core rule leaves the current BusinessRule untouched, so an instance reused
            // for several conversions keeps its earlier rule.
            if (formatter.BusinessRule != null)
            {
                // A new identity is built instead of filling the existing one, so code holding the
                // old reference does not see the new values.
                this.BusinessRule = new BusinessRuleIdentity();
                this.BusinessRule.ConvertFromCoreModel(formatter.BusinessRule);
            }
        }
    }
}
