/*
 * Holds the same three values as DashboardControlField, but spelled MetadataField and
 * MetadataFieldType, so the two contracts produce different element names.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardTableDataColumn
    {
        [DataMember]
        public short StandardField
        {
            get;
            set;
        }

        [DataMember]
        public string MetadataField
        {
            get;
            set;
        }

        [DataMember]
        public short MetadataFieldType
        {
            get;
            set;
        }
    }
}
