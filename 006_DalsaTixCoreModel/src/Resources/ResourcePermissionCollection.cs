namespace DalsaTix.Core.Model.Resources
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of <see cref="ResourcePermission"/>
    /// </summary>
    [CollectionDataContract]
    public class ResourcePermissionCollection : BaseCollection<ResourcePermission>
    {
        /// <summary>
        /// Check for already existence and add if not yet exists
        /// </summary>
        /// <param name="resourceIdentity">A <see cref="ResourceIdentity"/> instance</param>
        public void AddUnique(ResourceIdentity resourceIdentity)
        {
            // Uniqueness is by identity id only, so an entry already present keeps its own
            // permission type even if it is weaker than full control.
            var existing = this.Find(x => x.ResourceIdentity.Id == resourceIdentity.Id);
            // in case doesn't exists yet, add it
            if (existing == null)
            {
                // A new entry always gets full control; there is no parameter for choosing another
                // permission type.
                var resPerm = new ResourcePermission
                {
                    ResourceIdentity = resourceIdentity,
                    PermissionType = PermissionType.FullControl
                };

                this.Add(resPerm);
            }
        }
    }
}
