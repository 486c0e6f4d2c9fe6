/*
 * Reads the capture profile lists kept in the server settings and turns them into identity or
 * summary collections for callers. Each list method calls GetServerSettings and walks the matching
 * CaptureProfiles list, so a missing list gives an empty collection instead of null. The
 * permission lookup goes to the server repository instead, inside a suppressed transaction scope.
 */
namespace DalsaTix.Core.Server
{
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;

    /// <summary>
    /// The capture profile lists of the server settings. Like GetSeparationProfile, each reads the
    /// profiles from the server settings.
    /// </summary>
    public partial class ServerReader
    {
        public SeparationProfileCollection GetSeparationProfileCollection()
        {
            // A null separation list is replaced with an empty collection, so
            // GetSeparationProfiles and GetSeparationProfileSummaries can enumerate the result
            // without their own null check.
            return GetServerSettings().ServerEntity.CaptureProfiles.SeparationProfiles ?? new SeparationProfileCollection();
        }

        public SeparationProfileIdentityCollection GetSeparationProfiles()
        {
            SeparationProfileIdentityCollection identities = new SeparationProfileIdentityCollection();
            // One identity is added per stored profile, in the stored order, with no filtering of
            // repeats.
            foreach (SeparationProfile profile in GetSeparationProfileCollection())
            {
                identities.Add(profile.Identity);
            }

            return identities;
        }

        public SeparationProfileSummaryCollection GetSeparationProfileSummaries()
        {
            SeparationProfileSummaryCollection summaries = new SeparationProfileSummaryCollection();
            // The full profile collection is handed to AddUniqueRange, which builds the summaries
            // from it.
            summaries.AddUniqueRange(GetSeparationProfileCollection());
            return summaries;
        }

        public ScanVrsProfileIdentityCollection GetScanVrsProfiles()
        {
            ScanVrsProfileIdentityCollection identities = new ScanVrsProfileIdentityCollection();
            ScanVrsProfileCollection profiles = GetServerSettings().ServerEntity.CaptureProfiles.ScanVrsProfiles;
            // The other profile lists get no fallback collection, so this guard keeps a null list
            // from throwing. With no list, the empty identity collection is returned.
            if (profiles != null)
            {
                foreach (ScanVrsProfile profile in profiles)
                {
                    identities.Add(profile.Identity);
                }
            }

            return identities;
        }

        public PdfGenerationProfileIdentityCollection GetPdfGenerationProfileIdentities()
        {
            PdfGenerationProfileIdentityCollection identities = new PdfGenerationProfileIdentityCollection();
            PdfGenerationProfileCollection profiles = GetServerSettings().ServerEntity.CaptureProfiles.PdfGenerationProfiles;
            if (profiles != null)
            {
                foreach (PdfGenerationProfile profile in profiles)
                {
                    identities.Add(profile.Identity);
                }
            }

            return identities;
        }

        public DocConversionProfileIdentityCollection GetDocConversionProfiles()
        {
            DocConversionProfileIdentityCollection identities = new DocConversionProfileIdentityCollection();
            DocConversionProfileCollection profiles = GetServerSettings().ServerEntity.CaptureProfiles.DocConversionProfiles;
            if (profiles != null)
            {
                foreach (DocumentConversionProfile profile in profiles)
                {
                    identities.Add(profile.Identity);
                }
            }

            return identities;
        }

        /// <summary>
        /// Returns the permission the resource has on the capture profile for the access type,
        /// read outside any ambient transaction.
        /// </summary>
        public DalsaTix.Core.Model.Enumerations.PermissionType GetAccessPermissionForCaptureProfile(string profileId, string resourceId, DalsaTix.Core.Model.Enumerations.AccessType accessType)
        {
            short permission;
            // Suppress runs the read outside any ambient transaction, so it neither joins nor
            // blocks the caller's transaction, and completing it has no effect on the caller.
            using (System.Transactions.TransactionScope tx = DalsaTix.Common.Database.TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
            {
                permission = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateServerRepository().GetAccessPermissionForCaptureProfile(profileId, resourceId, (short)accessType);
                tx.Complete();
            }

            // The repository's short is cast straight to PermissionType with no range check, so a
            // code with no named member still comes back as an enum value.
            return (DalsaTix.Core.Model.Enumerations.PermissionType)permission;
        }
    }
}
