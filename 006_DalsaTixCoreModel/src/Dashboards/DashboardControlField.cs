/*
 * Identifies one field by a short StandardField, a MetaDataField string and a short
 * MetaDataFieldType; the shorts accept any value, and nothing here checks them.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardControlField
    {
        [DataMember]
        public short StandardField
        {
            get;
            set;
        }

        /// <summary>
        /// The data member name is MetaDataField with a capital D, so it does not match
        /// DashboardTableDataColumn's MetadataField on the wire.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MetaData", Justification = "This is a valid term for us")]
        public string MetaDataField
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MetaData", Justification = "This is a valid term for us")]
        public short MetaDataFieldType
        {
            get;
            set;
        }
    }
}
