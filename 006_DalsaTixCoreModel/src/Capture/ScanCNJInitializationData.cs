/*
 * Carries capture initialization data for the scan CNJ flow as a data contract type. It can be
 * built from any CaptureInitializationData by copying the document, folder, profile, permission
 * and session settings across, so that a general setup can be handed on as this specific type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Name is correct")]
    public class ScanCNJInitializationData : CaptureInitializationData
    {
        public ScanCNJInitializationData()
        { }

        public ScanCNJInitializationData(CaptureInitializationData baseClass)
        {
            // With a null source, every property keeps whatever the base constructor set, which
            // matches the parameterless constructor.
            if (baseClass != null)
            {
                // Plain property assignments: any value that is a reference is shared with the
                // source object, not duplicated.
                UsedDocumentTypes = baseClass.UsedDocumentTypes;
                DocumentTypes = baseClass.DocumentTypes;
                DocumentType = baseClass.DocumentType;
                FolderTypes = baseClass.FolderTypes;
                ScanVrsProfiles = baseClass.ScanVrsProfiles;
                SeparationProfiles = baseClass.SeparationProfiles;
                BarcodePatchcodeProfile = baseClass.BarcodePatchcodeProfile;
                CapturePermissions = baseClass.CapturePermissions;
                SessionInitResult = baseClass.SessionInitResult;
                SingleDocumentFlag = baseClass.SingleDocumentFlag;
            }
        }
    }
}
