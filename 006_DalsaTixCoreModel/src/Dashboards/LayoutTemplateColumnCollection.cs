/*
 * Serializable list of LayoutTemplateColumn items, which each LayoutTemplateRow holds as Columns.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    [System.Runtime.Serialization.CollectionDataContract]
    public class LayoutTemplateColumnCollection : BaseCollection<LayoutTemplateColumn>
    {
        public LayoutTemplateColumnCollection()
        {
        }
    }
}
