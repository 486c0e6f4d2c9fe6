/*
 * Carries capture initialization data together with the document and folder being worked on, and
 * can be built from an existing CaptureInitializationData instance.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.PdfGeneration;

namespace DalsaTix.Core.Model.Capture
{
    [System.Runtime.Serialization.DataContract]
    public class CaptureActivityInitializationData : CaptureInitializationData
    {
        public CaptureActivityInitializationData()
        {
        }

        /// <summary>
        /// Only the eleven members assigned below are taken from baseClass, so a new member of the
        /// base type has to be added here to carry over. A null baseClass gives the same empty
        /// object as the parameterless constructor.
        /// </summary>
        public CaptureActivityInitializationData(CaptureInitializationData baseClass)
        {
            if (baseClass != null)
            {
                UsedDocumentTypes = baseClass.UsedDocumentTypes;
                DocumentTypes = baseClass.DocumentTypes;
                DocumentType = baseClass.DocumentType;
                FolderTypes = baseClass.FolderTypes;
                ScanVrsProfiles = baseClass.ScanVrsProfiles;
                SeparationProfiles = baseClass.SeparationProfiles;
                BarcodePatchcodeProfile = baseClass.BarcodePatchcodeProfile;
                CapturePermissions = baseClass.CapturePermissions;
                SessionInitResult = baseClass.SessionInitResult;
                BatchId = baseClass.BatchId;
                SingleDocumentFlag = baseClass.SingleDocumentFlag;
            }
        }

        /// <summary>
        /// Typed as object, so any document representation can be attached. Neither constructor
        /// sets Document or Folder.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public object Document { get; set; }

        [System.Runtime.Serialization.DataMember]
        public object Folder { get; set; }
    }
}
