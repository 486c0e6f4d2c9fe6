using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents information about a form ready for import.
    /// </summary>
    [DataContract]
    public class ImportFormData
    {
        /// <summary>
        /// Initializes a new instance of the ImportFormData class.
        /// </summary>
        public ImportFormData()
        {
            // Forms starts empty so import code can enumerate it without a null check; the Has
            // flags all default to false until the payload sets them.
            this.Forms = new FormIdentityCollection();
        }

        /// <summary>
        /// Gets or sets the list of forms to be imported.
        /// </summary>
        /// <value>An collection of FormIdentities</value>
        [DataMember]
        public FormIdentityCollection Forms { get; set; }

        /// <summary>
        /// Gets or sets a indicating whether the forms contains header forms.
        /// </summary>
        [DataMember]
        public Boolean HasHeaderForms { get; set; }

        /// <summary>
        /// Gets or sets a indicating whether the forms contains navigation elements.
        /// </summary>
        [DataMember]
        public Boolean HasNavigations { get; set; }

        /// <summary>
        /// Gets or sets a indicating whether the forms contains global variables.
        /// </summary>
        [DataMember]
        public Boolean HasGlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets a indicating whether the forms contains web services.
        /// </summary>
        [DataMember]
        public Boolean HasWebServices { get; set; }

        /// <summary>
        /// Gets or sets whether the forms contains business rules.
        /// </summary>
        [DataMember]
        public Boolean HasBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets a indicating whether the forms contains security tokens.
        /// </summary>
        [DataMember]
        public Boolean HasSecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets a indicating whether the forms contains security roles.
        /// </summary>
        [DataMember]
        public Boolean HasSecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets whether the forms contains role members.
        /// </summary>
        [DataMember]
        public Boolean HasRoleMembers { get; set; }

        /// <summary>
        /// Gets or sets whether the forms contain Entities.
        /// </summary>
        [DataMember]
        public Boolean HasEntities { get; set; }

        /// <summary>
        /// Gets or sets whether the forms contain StaticDataLists.
        /// </summary>
        [DataMember]
        public Boolean HasStaticDataLists { get; set; }

        /// <summary>
        /// Gets or sets whether the forms contain Languages.
        /// </summary>
        [DataMember]
        public Boolean HasLanguages { get; set; }

        /// <summary>
        /// Gets or sets whether the forms contains ScanProfile.
        /// </summary>
        [DataMember]
        public Boolean HasScanProfiles { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        [DataMember]
        public String SolutionName { get; set; }
    }
}
