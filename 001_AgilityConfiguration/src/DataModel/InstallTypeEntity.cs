/*
 * Pairs a product ID with its installed KTAType, set either afterwards through the properties or
 * together through the two-argument constructor.
 */
namespace Agility.Configuration.DataModel
{
    public class InstallTypeEntity
    {
        public string ProductID { get; set; }
        public InstalledKTAType KTAType { get; set; }
        /// <summary>
        /// Leaves ProductID null and KTAType at the enum's zero value.
        /// </summary>
        public InstallTypeEntity() { }
        public InstallTypeEntity(string productID, InstalledKTAType installedType)
        {
            ProductID = productID;
            KTAType = installedType;
        }
    }
}
