using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// collection defining multiple drawer objects
    /// </summary>
    [CollectionDataContract]
    public class DrawerCollection : BaseCollection<Drawer>
    {
        #region Constructors

        /// <summary>
        /// Initializes DrawerCollection class
        /// </summary>
        public DrawerCollection() : base()
        {

        }

        #endregion
    }
}
