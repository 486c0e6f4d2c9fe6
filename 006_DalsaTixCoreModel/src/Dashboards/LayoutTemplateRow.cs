/*
 * Gives a template row its height percent and its columns. Only the height constructor creates the
 * empty Columns list; the parameterless constructor leaves Columns null until it is set.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LayoutTemplateRow
    {
        public LayoutTemplateRow()
        {
        }

        public LayoutTemplateRow(double heightPercent)
        {
            this.HeightPercent = heightPercent;

            this.Columns = new LayoutTemplateColumnCollection();
        }

        [DataMember]
        public double HeightPercent { get; set; }

        [DataMember]
        public LayoutTemplateColumnCollection Columns { get; set; }
    }
}
