namespace DalsaTix.Core.Model.Capture.Import
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// This represents the ImportConnectionIdentityCollection extension class.
    /// </summary>
    [CollectionDataContract]
    public class ImportConnectionIdentityCollection : BaseCollection<ImportConnectionIdentity>
    {
        #region Public Methods

        /// <summary>
        /// Adds the identities of the given collection that are not yet in this collection.
        /// </summary>
        /// <param name="importConnectionIdentityCollection">ImportConnectionIdentity Collection Contract</param>
        public void AddUniqueData(ImportConnectionIdentityCollection importConnectionIdentityCollection)
        {
            // A null argument is rejected, while a null element would throw on identity.Id.
            ArgumentValidator.ValidateForNotNull("ImportConnectionIdentityCollection", importConnectionIdentityCollection);

            foreach (ImportConnectionIdentity identity in importConnectionIdentityCollection)
            {
                // Identities are matched only on Id; a different Name with the same Id is not
                // added.
                if (this.Find(ep => ep.Id == identity.Id) == null)
                {
                    this.Add(identity);
                }
            }
        }

        /// <summary>
        /// Adds the import connection identity if it is not null and not yet in the collection
        /// </summary>
        /// <param name="importConnectionIdentity">ImportConnectionIdentity Contract</param>
        public void AddUniqueImportConnection(ImportConnectionIdentity importConnectionIdentity)
        {
            // A null identity is ignored silently, unlike AddUniqueData, which rejects a null
            // argument.
            if (importConnectionIdentity != null)
            {
                if (this.Find(x => x.Id == importConnectionIdentity.Id) == null)
                {
                    this.Add(importConnectionIdentity);
                }
            }
        }
        #endregion
    }
}
