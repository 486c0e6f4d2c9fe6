/*
 * Builds warnings for forms and form templates that a package cannot resolve, and fills in the
 * modified-date range of an artifact filter. The two warning methods search a caught
 * UserException's message for the Id of each known identity, take the first match, and record its
 * Name as a missing association of the matching item type on the SpaPackageData. The date method
 * reads ModifiedDateFilterType and sets StartLastModifiedDate from the current local date, leaving
 * EndLastModifiedDate null so the range has no upper bound.
 */
using System;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Services
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;

    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.SpaPackages;

    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        private void AddPackageAssociationWarningsForForms(SpaPackageData spaPackageData, FormIdentityCollection formIdentityCollection, UserException exception)
        {
            var missingFormItem = new SpaPackageItem();
            // The first identity whose Id occurs anywhere in the message wins, so with ids "12"
            // and "123" listed in that order and a message naming "123", the "12" form is picked.
            var missingForm = formIdentityCollection.Where(f => exception.Message.Contains(f.Id)).FirstOrDefault();
            missingFormItem.ItemIds = new StringCollection();
            // With no match, or a match without a name, nothing is added and the new item is
            // simply dropped.
            if(missingForm != null && !string.IsNullOrEmpty(missingForm.Name))
            {
                missingFormItem.ItemIds.Add(missingForm.Name);
                missingFormItem.ItemType = SpaPackageItemType.Form;
                spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(missingFormItem);
            }
        }

        private void AddPackageAssociationWarningsForFormTemplates(SpaPackageData spaPackageData, FormTemplateIdentityCollection formTemplateIdentityCollection, UserException exception)
        {
            var missingTemplateItem = new SpaPackageItem();
            // Same substring lookup as for forms, here over template identities.
            var missingTemplate = formTemplateIdentityCollection.Where(f => exception.Message.Contains(f.Id)).FirstOrDefault();
            missingTemplateItem.ItemIds = new StringCollection();
            if (missingTemplate != null && !string.IsNullOrEmpty(missingTemplate.Name))
            {
                missingTemplateItem.ItemIds.Add(missingTemplate.Name);
                missingTemplateItem.ItemType = SpaPackageItemType.FormTemplate;
                spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(missingTemplateItem);
            }
        }

        private void UpdatePackageArtifcatFilterModifiedDates(PackageArtifactFilter packageArtifactFilter)
        {
            switch (packageArtifactFilter.ModifiedDateFilterType)
            {
                case DueDateFilter.Today:
                    packageArtifactFilter.StartLastModifiedDate = DateTime.Today;
                    packageArtifactFilter.EndLastModifiedDate = null;
                    break;
                case DueDateFilter.Last7Days:
                    // DateTime.Today is midnight, so on day 15 of a month the start is midnight of
                    // day 8.
                    packageArtifactFilter.StartLastModifiedDate = DateTime.Today.AddDays(-7);
                    packageArtifactFilter.EndLastModifiedDate = null;
                    break;
                case DueDateFilter.MonthToDate:
                    // The year and month are read from a single DateTime.Now call.
                    var now = DateTime.Now;
                    packageArtifactFilter.StartLastModifiedDate = new DateTime(now.Year, now.Month, 1);
                    packageArtifactFilter.EndLastModifiedDate = null;
                    break;
                case DueDateFilter.YearToDate:
                    packageArtifactFilter.StartLastModifiedDate = new DateTime(DateTime.Now.Year, 1, 1);
                    packageArtifactFilter.EndLastModifiedDate = null;
                    break;
                // This is the only case that also sets UseModifiedDateFilter; the fixed early
                // start lets almost any modified date through.
                case DueDateFilter.None:
                    packageArtifactFilter.StartLastModifiedDate = new DateTime(1900, 1, 1);
                    packageArtifactFilter.EndLastModifiedDate = null;
                    packageArtifactFilter.UseModifiedDateFilter = true;
                    break;
                // These values and any unlisted ones leave every filter field as it was.
                case DueDateFilter.Past:
                case DueDateFilter.Future:
                default:
                    break;
            }
        }
    }
}
