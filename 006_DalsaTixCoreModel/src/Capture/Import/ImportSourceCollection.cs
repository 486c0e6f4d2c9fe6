namespace DalsaTix.Core.Model.Capture.Import
{
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// This represents the ImportSourceCollection extension 
    /// class of the ImportConnection Data Contract definition.
    /// </summary>
    [CollectionDataContract]
    public class ImportSourceCollection : BaseCollection<ImportSource>
    {
        /// <summary>
        /// Adds import sources data but ignore those 
        /// already in the existing collection
        /// </summary>
        /// <param name="importSources">List of import sources to be added in collection</param>
        public void AddUniqueData(ImportSourceCollection importSources)
        {
            // Sources are matched by Identity.Id, so a source whose Id is already present is not
            // added.
            ArgumentValidator.ValidateForNotNull("importSources", importSources);

            foreach (var importSource in importSources)
            {
                if (!this.Any(item => item.Identity.Id == importSource.Identity.Id))
                {
                    this.Add(importSource);
                }
            }
        }

        /// <summary>
        /// Find the newly added ImportSource.
        /// </summary>
        /// <param name="importSources">List of import sources to be compared for extracting new ones</param>
        /// <returns>List of new import sources</returns>
        public ImportSourceCollection GetNewlyAddedImportSources(ImportSourceCollection importSources)
        {
            var newSources = new ImportSourceCollection();
            // Contains uses ImportSource equality, which is reference equality unless ImportSource
            // overrides Equals, not a match by Id. A null argument gives an empty result rather
            // than treating every source as new.
            if (importSources != null)
            {
                foreach (var importSource in this)
                {
                    if (!importSources.Contains(importSource))
                    {
                        newSources.Add(importSource);
                    }
                }
            }

            return newSources;
        }

        /// <summary>
        /// Find the deleted ImportSources.
        /// </summary>
        /// <param name="importSources">List of import sources to be compared for extracting removed ones</param>
        /// <returns>List of deleted import sources</returns>
        public ImportSourceCollection GetDeletedImportSources(ImportSourceCollection importSources)
        {
            var deletedSources = new ImportSourceCollection();
            if (importSources != null)
            {
                // This is the reverse of GetNewlyAddedImportSources: it collects the items in the
                // argument that are missing from this collection.
                foreach (var importSource in importSources)
                {
                    if (!this.Contains(importSource))
                    {
                        deletedSources.Add(importSource);
                    }
                }
            }

            return deletedSources;
        }

        /// <summary>
        /// Find the updated ImportSources.
        /// It does not check any new objects but select objects which are modified.
        /// </summary>
        /// <remarks>
        /// Also sets missing CreateJobProcess process identities to empty in the
        /// matching argument objects so when comparing complex objects process
        /// as null values would be considered equal on both the objects.
        /// </remarks>
        /// <param name="importSources">List of import sources to be compared for extracting modified ones</param>
        /// <returns>List of modified import sources</returns>
        public ImportSourceCollection GetUpdatedImportSources(ImportSourceCollection importSources)
        {
            // The argument must not be null; unlike the two methods above, null is not checked
            // here.
            var updatedSources = new ImportSourceCollection();

            foreach (var importSource in this)
            {
                // A source with no match by Id in the argument counts as new, not as updated, so
                // it is left out here.
                ImportSource sourceOJSON = importSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id);
                if (sourceOJSON != null)
                {
                    // Set process values to empty objects rather than null
                    // this is because JsonConverter.CompareComplexValues()
                    // only sees an empty objet as equal to another empty object
                    // whereas a null != null and the string representation
                    // of both argument and local JSON values differ
                    if (sourceOJSON.DestinationMapping.CreateJobProcess == null)
                    {
                        // This changes the caller's object, not a copy, and it assumes
                        // DestinationMapping and both associated actions are not null.
                        sourceOJSON.DestinationMapping.CreateJobProcess = new ProcessIdentity();
                    }
                    if (sourceOJSON.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess == null)
                    {
                        sourceOJSON.DestinationMapping.FailedImportAssociatedAction.CreateJobProcess = new ProcessIdentity();
                    }
                    if (sourceOJSON.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess == null)
                    {
                        sourceOJSON.DestinationMapping.PartialImportAssociatedAction.CreateJobProcess = new ProcessIdentity();
                    }
                }
                // A source is counted as updated when any serialized value differs.
                if (sourceOJSON != null && !JsonConverter.CompareComplexValues(importSource, sourceOJSON))
                {
                    updatedSources.Add(importSource);
                }
            }

            return updatedSources;
        }
    }
}
