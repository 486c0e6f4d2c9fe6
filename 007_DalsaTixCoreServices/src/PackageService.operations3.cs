namespace DalsaTix.Core.Services
{
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;

    /// <summary>
    /// Helpers of the package service that its partial files share.
    /// </summary>
    public partial class PackageService
    {
        /// <summary>
        /// The error codes that the package association walk reads from the exceptions of the readers.
        /// </summary>
        private enum MessageCode
        {
            ClassificationGroupUnavailable = (int)ErrorCode.ClassificationGroupDoesNotExist,
            ClassificationGroupsUnavailable = (int)ErrorCode.ClassificationGroupsDoesNotExist,
            DocumentTypeUnavailable = (int)ErrorCode.DocumentTypeDoesNotExist,
            DocumentTypesAreUnavailable = (int)ErrorCode.DocumentTypesDoesNotExist,
            FormUnavailable = (int)ErrorCode.FormNotFound,
            StandardFoldersNotSupported = (int)ErrorCode.StandardFoldersNotSupported,
            StandardFoldersNotSupportedDetailed = (int)ErrorCode.StandardFoldersNotSupportedDetailed,
            TenantPackageMessage = (int)ErrorCode.TenantPackageMessage,
        }

        /// <summary>
        /// The error numbers the older package operations check, as the error codes thrown for them.
        /// </summary>
        private static class ErrorInfo
        {
            internal const int ErrorCodeUnauthorizedAccessException = (int)ErrorCode.AccessDenied;
            internal const int ErrorCodeUnauthorizedAccessExceptionWriteDelete = (int)ErrorCode.PermissionDenied;
            internal const int ErrorCodeSpaPackageCannotFindSpecifiedPackage = (int)ErrorCode.PackageNotFoundByName;
            internal const int ErrorCodePkgSvceNotAllowedMultiTenant = (int)ErrorCode.ApiExecutionNotAllowedMultitenantDeployment;
        }

        /// <summary>
        /// Creates an import result row whose message is a headline followed by the detail text.
        /// </summary>
        private DalsaTix.Core.Model.SpaPackages.ImportItemResult CreateImportResult(string id, string name, double version, DalsaTix.Core.Model.Enumerations.SpaPackageArtifactType artifactType, string message, string details)
        {
            return new DalsaTix.Core.Model.SpaPackages.ImportItemResult() { Id = id, Name = name, Version = version, ItemType = artifactType, Message = string.IsNullOrEmpty(details) ? message : message + " " + details };
        }

        /// <summary>
        /// Message texts of the package import results.
        /// </summary>
        private static class Resources
        {
            internal const string MESSAGE_AN_OBJECT_HAS_FAILED_TO_IMPORT_BECAUSE_OF_ERROR = "{0} has failed to import because of an error: {1}";
            internal const string MESSAGE_AN_OBJECT_GOT_IMPORTED_WITH_ERRORS = "{0} got imported with errors.";
        }

        /// <summary>
        /// Compares two packages' manifests: every kind of item of the left package is matched with the
        /// right package's items of that kind (see <see cref="PackageComparisonSummary{TIdentityClass}"/>),
        /// so each left item comes out New, Same or Old against the right package.
        /// </summary>
        /// <param name="leftImportData">The left package's manifest.</param>
        /// <param name="rightImportData">The right package's manifest.</param>
        /// <returns>The comparison of the two packages.</returns>
        private DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary BuildPackagecomparisonSummary(DalsaTix.Core.Model.SpaPackages.SpaPackageImportExportData leftImportData, DalsaTix.Core.Model.SpaPackages.SpaPackageImportExportData rightImportData)
        {
            var summary = new DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary();
            foreach (System.Reflection.PropertyInfo summaryProperty in typeof(DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary).GetProperties())
            {
                System.Type summaryType = summaryProperty.PropertyType;
                if (!summaryType.IsGenericType || summaryType.GetGenericTypeDefinition() != typeof(DalsaTix.Core.Model.SpaPackages.PackageComparisonSummaryCollection<>) || !summaryProperty.CanRead)
                {
                    continue;
                }

                System.Type itemType = summaryType.GetGenericArguments()[0];
                System.Type packageCollectionType = typeof(DalsaTix.Core.Model.SpaPackages.ImportExportPackageSummaryCollection<>).MakeGenericType(itemType);
                System.Reflection.PropertyInfo dataProperty = typeof(DalsaTix.Core.Model.SpaPackages.SpaPackageImportExportData).GetProperty(summaryProperty.Name);
                if (dataProperty == null || dataProperty.PropertyType != packageCollectionType)
                {
                    continue;
                }

                var leftItems = dataProperty.GetValue(leftImportData, null) as System.Collections.IEnumerable;
                object rightItems = rightImportData == null ? null : dataProperty.GetValue(rightImportData, null);
                var target = summaryProperty.GetValue(summary, null) as System.Collections.IList;
                if (target == null && summaryProperty.CanWrite)
                {
                    target = (System.Collections.IList)System.Activator.CreateInstance(summaryType);
                    summaryProperty.SetValue(summary, target, null);
                }

                if (leftItems == null || target == null)
                {
                    continue;
                }

                System.Type comparisonType = typeof(DalsaTix.Core.Model.SpaPackages.PackageComparisonSummary<>).MakeGenericType(itemType);
                foreach (object leftItem in leftItems)
                {
                    target.Add(System.Activator.CreateInstance(comparisonType, leftItem, rightItems));
                }
            }

            summary.LeftPackageSummary = leftImportData.PackageSummary;
            summary.Deployment = leftImportData.Deployment;
            summary.PackageItemAssociations = leftImportData.PackageItemAssociations;
            summary.CaptureSolution = leftImportData.CaptureSolution;
            return summary;
        }

        /// <summary>
        /// Decrypts a device setting's password value, encrypted when the device settings were read
        /// into the package (see the device settings export).
        /// </summary>
        /// <param name="value">The encrypted value.</param>
        /// <returns>The plain value.</returns>
        private string DecryptDeviceSettingsValue(string value)
        {
            return PasswordEncryption.Decrypt(value, "<default-security-password>", DalsaTix.Core.Model.GlobalSettings.SecurityKey);
        }
    }
}
