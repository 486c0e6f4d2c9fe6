using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents a filter for a GetBusinessRuleSummaries request
    /// </summary>
    [DataContract(Name = "BusinessRuleFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleFilter>
    {
        /// <summary>
        /// The Order values fix the element sequence on the wire; changing them or the Name strings
        /// breaks existing clients.
        /// </summary>
        private CategoryIdentity categoryIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessRuleFilter"/> class.
        /// </summary>
        public BusinessRuleFilter()
        {
            // DataContractSerializer does not run constructors, so these defaults apply only to
            // filters built in code. A deserialized filter without IgnoreMaintenanceAccess gets
            // false, and one without CategoryIdentity gets null.
            this.CategoryIdentity = new CategoryIdentity();
            this.IgnoreMaintenanceAccess = true;
        }

        /// <summary>
        /// Gets or sets the CategoryIdentity.
        /// </summary>
        /// <value>The CategoryIdentity.</value>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }

            set
            {
                this.categoryIdentity = value;
            }
        }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the status of the rules.
        /// </summary>
        /// <value>The status of the rules.</value>
        [DataMember(Name = "Status", Order = 3, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use given status to filter rules or not.
        /// </summary>
        /// <value>True to use the status when filtering rules.</value>
        [DataMember(Name = "UseStatus", Order = 4, IsRequired = false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the maintenance access of rules needs to be considered or not. Default is true.
        /// </summary>
        /// <value>True to ignore maintenance access of rules.</value>
        [DataMember(Name = "IgnoreMaintenanceAccess", Order = 5, IsRequired = false)]
        public bool IgnoreMaintenanceAccess { get; set; }

        /// <summary>
        /// Gets or sets the rule type.
        /// </summary>
        /// <value>The rule type.</value>
        [DataMember(Name = "RuleType", Order = 6, IsRequired = false)]
        public short RuleType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use business data access.
        /// </summary>
        /// <value>True if business data is to be used.</value>
        [DataMember(Name = "UseBusinessDataAccess", Order = 7, IsRequired = false)]
        public bool UseBusinessDataAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to select rules that have business data.
        /// </summary>
        /// <value>
        /// <c>true</c> to use rules that has business data; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "RulesWithBusinessDataOnly", Order = 8, IsRequired = false)]
        public bool RulesWithBusinessDataOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore ACL for the given request.
        /// </summary>
        /// <value>True if need to ignore ACL.</value>
        [DataMember(Name = "IgnoreACL", Order = 9, IsRequired = false)]
        public bool IgnoreACL { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleFilter ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.BusinessRules.BusinessRuleFilter();
            // A null CategoryIdentity is converted as the empty one the constructor sets.
            result.CategoryIdentity = (this.CategoryIdentity ?? new CategoryIdentity()).ConvertToCoreModel();
            result.SearchText = this.SearchText;
            // Status and RuleType travel as shorts and are cast unchecked to ProcessStatusType and
            // RuleTypeFilter, so out-of-range numbers pass through as they are.
            result.Status = (DalsaTix.Core.Model.Enumerations.ProcessStatusType)this.Status;
            result.UseStatus = this.UseStatus;
            result.IgnoreMaintenanceAccess = this.IgnoreMaintenanceAccess;
            result.RuleType = (DalsaTix.Core.Model.Enumerations.RuleTypeFilter)this.RuleType;
            result.UseBusinessDataAccess = this.UseBusinessDataAccess;
            result.RulesWithBusinessDataOnly = this.RulesWithBusinessDataOnly;
            result.IgnoreACL = this.IgnoreACL;
            return result;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The existing CategoryIdentity is filled in place rather than replaced, so it must be
            // non-null, and anyone holding a reference to it sees the new values.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.SearchText = coreModelObject.SearchText;
            this.UseStatus = coreModelObject.UseStatus;
            this.Status = (short)coreModelObject.Status;
            this.IgnoreMaintenanceAccess = coreModelObject.IgnoreMaintenanceAccess;
            this.RuleType = (short)coreModelObject.RuleType;
            this.UseBusinessDataAccess = coreModelObject.UseBusinessDataAccess;
            this.RulesWithBusinessDataOnly = coreModelObject.RulesWithBusinessDataOnly;
            this.IgnoreACL = coreModelObject.IgnoreACL;
        }
    }
}
