namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    ///  ActiveDirectoryContainerCollection object holding OrganizationalUnits, Groups, or Users.
    /// </summary>
    [CollectionDataContract]
    public class ActiveDirectoryContainerCollection : BaseCollection<ActiveDirectoryContainer>
    {
        /// <summary>
        /// Finds the active directory object.
        /// </summary>
        /// <param name="id">ActiveDirectoryContainer identity.</param>
        /// <returns>Returns true if found, false otherwise.</returns>
        public bool FindObject(string id)
        {
            // The name found by the lookup is thrown away. Only whether a match exists is
            // returned.
            var name = string.Empty;
            return this.FindObject(id, out name);
        }

        /// <summary>
        /// Finds the object.
        /// </summary>
        /// <param name="id">The identity of the container.</param>
        /// <param name="name">The name that got returned.</param>
        /// <returns>True if container is found, false otherwise.</returns>
        public bool FindObject(string id, out string name)
        {
            // Name is always set, so callers get an empty string rather than null when nothing
            // matches or id is null or empty.
            name = string.Empty;
            if (!string.IsNullOrEmpty(id))
            {
                foreach (ActiveDirectoryContainer container in this)
                {
                    // Ids are compared without regard to case, using the current culture. Ids that
                    // differ only in casing count as the same container.
                    if (container.Id != null && container.Id.ToLower(CultureInfo.CurrentCulture) == id.ToLower(CultureInfo.CurrentCulture))
                    {
                        name = container.Name;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the object using distinguished name.
        /// </summary>
        /// <param name="path">The object path.</param>
        /// <returns>ActiveDirectoryContainer if found.</returns>
        public ActiveDirectoryContainer FindObjectUsingPath(string path)
        {
            // A null or empty path returns null without scanning the list.
            if (!string.IsNullOrEmpty(path))
            {
                foreach (ActiveDirectoryContainer container in this)
                {
                    // This is an ordinal, case-sensitive substring test, not an equality test. The
                    // first container whose Path contains the given text wins, so a short path can
                    // match a longer path that includes it.
                    if (container.Path.IndexOf(path, StringComparison.Ordinal) >= 0)
                    {
                        return container;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the new container if it does not already exist.
        /// </summary>
        /// <param name="newContainer">The new container to add.</param>
        public void AddObject(ActiveDirectoryContainer newContainer)
        {
            if (newContainer != null)
            {
                // Duplicates are rejected by id using the same case-insensitive rule as
                // FindObject. A second container with an id differing only in case is silently
                // dropped, and a null container is ignored.
                if (!this.FindObject(newContainer.Id))
                {
                    this.Add(newContainer);
                }
            }
        }

        /// <summary>
        /// Corrects the org unit entries for resource.
        /// </summary>
        /// <param name="syncUsingResourceName">Synchronize using the resource name or root.</param>
        /// <param name="organizationUnits">The current organization unit tree.</param>
        public void CorrectOrgUnitEntriesForResource(bool syncUsingResourceName, ActiveDirectoryContainerCollection organizationUnits)
        {
            // Count is read on every pass because entries may be removed inside the loop.
            for (var entryCount = 0; entryCount < this.Count; entryCount++)
            {
                ActiveDirectoryContainer adObject = this[entryCount];
                // Entries with no organizational unit are either pointed at the fixed unit id used
                // throughout this class, or removed.
                if (string.IsNullOrEmpty(adObject.OrganizationalUnitId))
                {
                    if (syncUsingResourceName)
                    {
                        adObject.OrganizationalUnitId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                    else
                    {
                        // If the sync started from the root of the domain (no resourceName) and we have an entry
                        // without an organization unit, we can't add it to the system.  So, remove it from the list.
                        this.RemoveAt(entryCount);
                        // After RemoveAt the next entry shifts into the current index. Stepping
                        // back keeps it from being skipped.
                        entryCount--;
                    }
                }
                else
                {
                    // A null organizationUnits collection counts as "not found" for every entry.
                    // All unit ids and parent ids are then reset.
                    if (organizationUnits == null || !organizationUnits.FindObject(adObject.OrganizationalUnitId))
                    {
                        // occurs if the organizational unit doesn't exist in TaldeRo
                        adObject.OrganizationalUnitId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }

                    if (organizationUnits == null || !organizationUnits.FindObject(adObject.ParentOrganizationalUnitId))
                    {
                        // Occurs if the resourceName is in a branch of the AD tree where our TA organization units are not. 
                        // Occurs if a resourceName that was synchronized in before is removed using the resourceName attribute.
                        // An example will be HRAdmin, all the other categories in HR will be at the same level but not
                        // imported into the system.  HRAdmin, in this case, will be placed at the root org unit, its true
                        // position according to Microsoft, but cannot access other groups in HR because it thinks it is at 
                        // the root.
                        adObject.ParentOrganizationalUnitId = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// This function removes items that have the org. unit id set because
        /// OrganizationalUnits don't have parent OrganizationUnits
        /// </summary>
        public void CorrectParentOrgUnitEntriesForOrgUnit()
        {
            // Count is re-read each pass since entries are removed as the loop runs.
            for (var entryCount = 0; entryCount < this.Count; entryCount++)
            {
                ActiveDirectoryContainer adObject = this[entryCount];
                // Every entry with a non-empty OrganizationalUnitId is removed, leaving only
                // entries whose unit id is null or empty.
                if (!string.IsNullOrEmpty(adObject.OrganizationalUnitId))
                {
                    this.RemoveAt(entryCount);
                    // Stepping back after removal keeps the entry that shifted into this index
                    // from being skipped.
                    entryCount--;
                }
            }
        }

        /// <summary>
        /// Corrects the invalid parent categories for resource.
        /// One example case is:
        /// HRMGR -> BizControlUsers
        /// BizControlUsers -> PromoSalary
        /// HRMGR should be <b>BizControlUsers</b> parent and <b>PromoSalary</b> is the child.
        /// During synchronization we get PromoSalary first.  PromoSalary makes a WorkGroup record in DB but its parent
        /// resource (BizControlUsers) doesn't exist at that point.
        /// 
        /// I will run the routine to correct the Invalid parent categories.  This is a special nesting case we
        /// have to consider.  When we get AD parents ordered correctly then we can use the reorder and parent
        /// synchronize by workgroup.  But, when we find a case like the group before we won't be able to use the 
        /// reorderResource call.
        /// </summary>
        /// <param name="invalidParentOrganizationalUnit">List of all the resource ids that have an invalid parent organizational unit.</param>
        public void CorrectInvalidParentCategoriesForResource(StringCollection invalidParentOrganizationalUnit)
        {
            // A null or empty list leaves the collection unchanged.
            if (invalidParentOrganizationalUnit != null && invalidParentOrganizationalUnit.Count > 0)
            {
                for (var entryCount = 0; entryCount < this.Count; entryCount++)
                {
                    ActiveDirectoryContainer adObject = this[entryCount];
                    // Only OrganizationalUnitId is rewritten here. ParentOrganizationalUnitId and
                    // list membership are left as they are.
                    if (invalidParentOrganizationalUnit.Contains(adObject.OrganizationalUnitId))
                    {
                        // this is a case where the resource is nested deep in AD and the parent resources don't exist.  
                        adObject.OrganizationalUnitId = "201F370CA5164F76ADDD8EEEFF666AF7";
                    }
                }
            }
        }

        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="errorText">The error text.</param>
        /// <param name="adsPath">The ADS path.</param>
        public void AddError(string errorText, string adsPath)
        {
            // A new container is built from the path alone, carrying only the error text.
            var error = new ActiveDirectoryContainer(adsPath);
            error.SyncError = errorText;
            this.Add(error);
        }

        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="errorText">The error text.</param>
        /// <param name="adsPath">The ADS path.</param>
        /// <param name="error">The error.</param>
        public void AddError(string errorText, string adsPath, ActiveDirectoryContainer error)
        {
            // The supplied container is reused and its SyncError is overwritten. It falls back to
            // a path-only entry only when no container is given.
            if (error != null)
            {
                error.SyncError = errorText;
                this.Add(error);
            }
            else
            {
                this.AddError(errorText, adsPath);
            }
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <param name="id">The identity of the container.</param>
        /// <returns>ActiveDirectoryContainer object, null otherwise.</returns>
        public ActiveDirectoryContainer GetObject(string id)
        {
            // Lookup uses the same case-insensitive id match as FindObject, but returns the
            // container itself. It returns null for a null or empty id or when there is no match.
            if (!string.IsNullOrEmpty(id))
            {
                foreach (ActiveDirectoryContainer container in this)
                {
                    if (container.Id != null && container.Id.ToLower(CultureInfo.CurrentCulture) == id.ToLower(CultureInfo.CurrentCulture))
                    {
                        return container;
                    }
                }
            }

            return null;
        }
    }
}
