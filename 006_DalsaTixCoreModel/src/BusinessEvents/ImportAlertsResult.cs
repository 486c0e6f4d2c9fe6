/*
 * Carries the outcome of an alert import, with error details for the alerts and for their
 * processes.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{
    using DalsaTix.Core.Model.Processes;
    using System.Runtime.Serialization;

    [DataContract]
    public class ImportAlertsResult
    {

        /// <summary>
        /// Both error holders start non-null, so callers can record errors without creating them
        /// first.
        /// </summary>
        public ImportAlertsResult() 
        { 
            this.AlertImportErrors = new ImportErrorsInfo();
            this.ProcessImportErrors = new ProcessImportErrorCollection();
        }

        [DataMember]
        public ImportErrorsInfo AlertImportErrors { get; set; }

        [DataMember]
        public ProcessImportErrorCollection ProcessImportErrors { get; set; }
    }
}
