/*
 * Serializable data contract that gathers the errors and warnings from importing a package, with
 * one member for each kind of imported item.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;

namespace DalsaTix.Core.Model.Package
{
    [DataContract]
    public class ImportPackageResult
    {
        /// <summary>
        /// Creates every collection-typed member empty, so errors can be added without null checks;
        /// DataContractSerializer skips constructors, so deserialized instances hold only what the
        /// payload carried.
        /// </summary>
        public ImportPackageResult()
        {
            this.ProcessImportErrors = new ProcessImportErrorCollection();
            this.FormImportErrors = new FormImportErrorCollection();
            this.DashboardImportErrors = new StringCollection();
            this.WorkAllocationRuleImportErrors = new WorkAllocationRuleImportErrorCollection();
            this.ReportImportErrors = new ReportImportErrorCollection();
            this.LocalisationStringsImportErrors = new LocalisationStringsImportErrorCollection();
        }

        [DataMember]
        public ProcessImportErrorCollection ProcessImportErrors { get; set; }

        [DataMember]
        public FormImportErrorCollection FormImportErrors { get; set; }

        [DataMember]
        public StringCollection DashboardImportErrors { get; set; }

        /// <summary>
        /// The constructor leaves this null, unlike the collection members, so readers must check
        /// it and the next two members for null.
        /// </summary>
        [DataMember]
        public ImportErrorsInfo BusinessAlertImportErrors { get; set; }

        [DataMember]
        public ImportErrorsInfo BusinessEventImportErrors { get; set; }

        [DataMember]
        public ImportErrorsInfo BusinessTargetImportErrors { get; set; }

        [DataMember]
        public WorkAllocationRuleImportErrorCollection WorkAllocationRuleImportErrors { get; set; }

        [DataMember]
        public ReportImportErrorCollection ReportImportErrors { get; set; }

        [DataMember]
        public LocalisationStringsImportErrorCollection LocalisationStringsImportErrors { get; set; }

        /// <summary>
        /// Holds warnings rather than errors, and also stays null until assigned.
        /// </summary>
        [DataMember]
        public ImportWarningsInfo PageRenditionsImportWarnings { get; set; }
    }
}
