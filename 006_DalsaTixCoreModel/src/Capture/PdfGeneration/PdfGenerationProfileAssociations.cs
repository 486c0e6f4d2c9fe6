/*
 * Holds the processes associated with a PDF generation profile as one serialized data member, a
 * ProcessIdentityCollection that nothing here sets or checks.
 */
namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    #region using...

    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Processes;

    #endregion

    [DataContract]
    public class PdfGenerationProfileAssociations
    {
        #region Public Properties...

        [DataMember]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        #endregion
    }
}
