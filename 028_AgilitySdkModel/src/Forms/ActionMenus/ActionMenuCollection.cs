namespace Agility.Sdk.Model.Forms.ActionMenus
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines a strongly typed list of ActionMenu.
    /// </summary>
    [CollectionDataContract(Name = "ActionMenuCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ActionMenuCollection : BaseCollection<ActionMenu, DalsaTix.Core.Model.Forms.ActionMenus.ActionMenu>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ActionMenuCollection()
        {
        }
    }
}
