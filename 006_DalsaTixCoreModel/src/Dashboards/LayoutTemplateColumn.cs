/*
 * Gives a template column its width percent and an optional nested LayoutTemplate. Neither
 * constructor creates the nested template, so it stays null until set.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LayoutTemplateColumn
    {
        public LayoutTemplateColumn()
        {

        }

        public LayoutTemplateColumn(double widthPercent)
        {
            this.WidthPercent = widthPercent;
        }

        [DataMember]
        public double WidthPercent { get; set; }

        [DataMember]
        public LayoutTemplate ColumnTemplateLayout { get; set; }
    }
}
