/*
 * Gathers the search criteria that classification group, document group and folder type filters
 * share into one object, copying category, resource, search text, status, date range and access
 * flags from whichever filter is passed. Static factories instead build filters with one criterion
 * set and the rest left at default values. Name is set only by CreateFilterForNameSearch, and
 * QuickClassificationEnabledOnly only by the ClassificationGroupFilter constructor.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    internal class GeneralFilter
    {
        /// <summary>
        /// StartDate and EndDate become LastModifiedMinimum and LastModifiedMaximum. filter is read
        /// without a null check.
        /// </summary>
        public GeneralFilter(ClassificationGroupFilter filter)
        {
            this.Category = filter.Category;
            this.Resource = filter.Resource;
            this.SearchText = filter.SearchText;
            this.Status = filter.Status;
            this.UseStatus = filter.UseStatus;
            this.LastModifiedMinimum = filter.StartDate;
            this.LastModifiedMaximum = filter.EndDate;
            this.IgnoreMaintenanceAccess = filter.IgnoreMaintenanceAccess;
            this.ProtectedOnly = filter.ProtectedOnly;
            this.QuickClassificationEnabledOnly = filter.QuickClassificationEnabledOnly;
        }

        /// <summary>
        /// Unlike the classification group constructor, this one leaves
        /// QuickClassificationEnabledOnly at false.
        /// </summary>
        public GeneralFilter(DocumentGroupFilter filter)
        {
            this.Category = filter.Category;
            this.Resource = filter.Resource;
            this.SearchText = filter.SearchText;
            this.Status = filter.Status;
            this.UseStatus = filter.UseStatus;
            this.LastModifiedMinimum = filter.StartDate;
            this.LastModifiedMaximum = filter.EndDate;
            this.IgnoreMaintenanceAccess = filter.IgnoreMaintenanceAccess;
            this.ProtectedOnly = filter.ProtectedOnly;
        }

        /// <summary>
        /// Copies the same members as the DocumentGroupFilter constructor, with StartDate and
        /// EndDate mapped the same way.
        /// </summary>
        public GeneralFilter(FolderTypeFilter filter)
        {
            this.Category = filter.Category;
            this.Resource = filter.Resource;
            this.SearchText = filter.SearchText;
            this.Status = filter.Status;
            this.UseStatus = filter.UseStatus;
            this.LastModifiedMinimum = filter.StartDate;
            this.LastModifiedMaximum = filter.EndDate;
            this.IgnoreMaintenanceAccess = filter.IgnoreMaintenanceAccess;
            this.ProtectedOnly = filter.ProtectedOnly;
        }

        /// <summary>
        /// Private, so only the factory methods below create an otherwise empty filter with one
        /// property set.
        /// </summary>
        private GeneralFilter()
        {
        }

        public CategoryIdentity Category { get; private set; }

        /// <summary>
        /// Get-only properties like this one can be set only in a constructor, so factory-built
        /// filters always leave them at their default values.
        /// </summary>
        public ResourceIdentity Resource { get; }

        public string SearchText { get; }

        /// <summary>
        /// Status and UseStatus have internal setters, so code in this assembly can change them
        /// after construction.
        /// </summary>
        public CaptureItemStatus Status { get; internal set; }

        public Boolean UseStatus { get; internal set; }

        public String Name { get; private set; }

        public DateTime? LastModifiedMinimum { get; private set; }

        public DateTime? LastModifiedMaximum { get; private set; }

        public Boolean IgnoreMaintenanceAccess { get; }

        public Boolean ProtectedOnly { get; }

        public Boolean QuickClassificationEnabledOnly { get; }

        /// <summary>
        /// There is no null check here; a null name gives a filter with every property at its
        /// default.
        /// </summary>
        public static GeneralFilter CreateFilterForNameSearch(string name)
        {
            return new GeneralFilter { Name = name };
        }

        public static GeneralFilter CreateFilterForCategorySearch(CategoryIdentity categoryIdentity)
        {
            return new GeneralFilter { Category = categoryIdentity };
        }

        public static GeneralFilter CreateFilterForDatesAfter(DateTime lastModifiedMinimum)
        {
            return new GeneralFilter
            {
                LastModifiedMinimum = lastModifiedMinimum
            };
        }

        public static GeneralFilter CreateFilterForDatesBefore(DateTime lastModifiedMaximum)
        {
            return new GeneralFilter
            {
                LastModifiedMaximum = lastModifiedMaximum
            };
        }

        /// <summary>
        /// The bounds are put in order whatever order the arguments come in. Passing t+2h and then
        /// t gives a minimum of t and a maximum of t+2h.
        /// </summary>
        public static GeneralFilter CreateFilterForDatesWithin(DateTime earliestTime, DateTime latestTime)
        {
            if (earliestTime < latestTime)
            {
                return new GeneralFilter
                {
                    LastModifiedMinimum = earliestTime,
                    LastModifiedMaximum = latestTime
                };
            }
            else
            {
                // Equal times also take this branch, so the minimum and maximum are set to the
                // same value.
                return new GeneralFilter
                {
                    LastModifiedMinimum = latestTime,
                    LastModifiedMaximum = earliestTime
                };
            }
        }
    }
}
