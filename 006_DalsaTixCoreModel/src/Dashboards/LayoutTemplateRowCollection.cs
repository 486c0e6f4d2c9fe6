/*
 * Serializable list of LayoutTemplateRow items as a collection data contract.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    [System.Runtime.Serialization.CollectionDataContract]
    public class LayoutTemplateRowCollection : BaseCollection<LayoutTemplateRow>
    {
        public LayoutTemplateRowCollection()
        {
        }
    }
}
