/*
 * Carries a caller's choices for a form import as a serializable contract. Each Import flag picks
 * one kind of related content to bring in with the form. Two flags cover overwriting, and nested
 * options cover processes. No constructor sets anything, so every flag starts false and
 * ProcessImportOptions starts null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class FormImportOptions
    {
        [DataMember]
        public bool ImportHeader { get; set; }

        [DataMember]
        public bool ImportNavigation { get; set; }

        [DataMember]
        public bool ImportGlobalVariables { get; set; }

        [DataMember]
        public bool ImportWebServices { get; set; }

        [DataMember]
        public bool ImportBusinessRules { get; set; }

        [DataMember]
        public bool ImportSecurityTokens { get; set; }

        [DataMember]
        public bool ImportSecurityRoles { get; set; }

        [DataMember]
        public bool ImportRoleMembers { get; set; }

        [DataMember]
        public ProcessImportOptions ProcessImportOptions { get; set; }

        /// <summary>
        /// Separate from Overwrite; this flag covers only global variables that already exist.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingGlobalVariables { get; set; }

        [DataMember]
        public bool Overwrite { get; set; }

        [DataMember]
        public bool IsSpaPackage { get; set; }

        [DataMember]
        public bool ImportScanProfiles { get; set; }
    }
}
