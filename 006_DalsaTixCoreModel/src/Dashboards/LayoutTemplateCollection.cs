/*
 * Serializable list of LayoutTemplate items, marked as a collection data contract.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using Agility.Common.Validation;

    [System.Runtime.Serialization.CollectionDataContract]
    public class LayoutTemplateCollection : BaseCollection<LayoutTemplate>
    {
        public LayoutTemplateCollection()
        {
        }
    }
}
