////begin using
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

////end using

namespace DalsaTix.Core.Model.BusinessRules
{
    // NOTE: If you rename this class, be sure to rename the default parameter
    // value for BusinessRuleFilter in the business rule service interface (BusinessRuleService.svc.cs)
    // or cast operations will fail.
    /// <summary>
    /// A set of criteria used to search for business rules.
    /// </summary>
    [DataContract]
    public class BusinessRuleFilter
    {
        #region Constructor

        /// <summary>
        /// A new filter has an empty CategoryIdentity and every flag false, so by default
        /// maintenance access and ACL checks are not ignored.
        /// </summary>
        public BusinessRuleFilter()
        {
            Initialize();
        }

        #endregion

        #region Properties
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get { return this.categoryIdentity; }
            set { this.categoryIdentity = value; }
        }
       
        /// <summary>
        /// SearchText and ResourceIdentity get no default here and stay null unless set.
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public ProcessStatusType Status { get; set; }

        [DataMember]
        public bool UseStatus { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether to ignore maintenance access (i.e., configurator administrator check and/or business rule ACL).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if ignore maintenance access; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IgnoreMaintenanceAccess { get; set; }

        /// <summary>
        /// If specified, filter on this particular type of rule.
        /// </summary>
        [DataMember]
        public RuleTypeFilter RuleType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to "use business data access".
        /// </summary>
        /// <value>
        /// <c>true</c> if use business data access; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseBusinessDataAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to search only for rules with business data.
        /// </summary>
        /// <value>
        /// <c>true</c> if only rules with business data are searched; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool RulesWithBusinessDataOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore (i.e., don't check) the document group's ACL while performing the search.
        /// </summary>
        [DataMember]
        public bool IgnoreACL { get; set; }
        #endregion

        #region Methods

        private void Initialize()
        {
            this.CategoryIdentity = new CategoryIdentity();
            // This matches the zeroed default of bool, so an absent member in a payload also reads
            // as false.
            IgnoreMaintenanceAccess = false;
        }
        #endregion Methods

        #region Serialization

        /// <summary>
        /// This runs before members are read, since the constructor is skipped. A payload without
        /// CategoryIdentity still yields a non-null one.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion Serialization

        private CategoryIdentity categoryIdentity;
    }
}
