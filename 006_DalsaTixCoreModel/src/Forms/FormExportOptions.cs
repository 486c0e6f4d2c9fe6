/*
 * Holds the choices for a form export as a data contract: eight boolean flags pick which related
 * items go along, and three nested objects carry SPA package, process and protected-item settings.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class FormExportOptions
    {
        /// <summary>
        /// No constructor sets any value, so every flag starts out false.
        /// </summary>
        [DataMember]
        public bool ExportHeader { get; set; }

        [DataMember]
        public bool ExportNavigation { get; set; }

        [DataMember]
        public bool ExportGlobalVariables { get; set; }

        [DataMember]
        public bool ExportWebServices { get; set; }

        [DataMember]
        public bool ExportBusinessRules { get; set; }

        [DataMember]
        public bool ExportSecurityTokens { get; set; }

        [DataMember]
        public bool ExportSecurityRoles { get; set; }

        [DataMember]
        public bool ExportRoleMembers { get; set; }

        [DataMember]
        public bool IsSpaExport { get; set; }

        /// <summary>
        /// Like ProcessExportOptions and ProtectedItems, this stays null until a caller assigns it.
        /// </summary>
        [DataMember]
        public SpaPackageExportHelper SpaPackageExportHelper { get; set; }

        [DataMember]
        public ProcessExportOptions ProcessExportOptions { get; set; }

        [DataMember]
        public ProtectedItemCollection ProtectedItems { get; set; }
    }
}
