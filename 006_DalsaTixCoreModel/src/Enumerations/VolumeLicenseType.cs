namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The volume licenses whose use the audit log records; each value is the audit entry type
    /// under which the used volume is logged (AuditEntryType).
    /// </summary>
    public enum VolumeLicenseType
    {
        /// <summary>Pages indexed into the knowledge base (KBIndexLicenseVolumeUsed).</summary>
        IndexingPageCount = 256,

        /// <summary>Pages imaged (ImagingLicenseVolumeUsed).</summary>
        LTFXTransformationPageCount = 257,

        /// <summary>Pages transformed (TransformationLicenseVolumeUsed).</summary>
        TransformationPageCount = 258,
    }
}
