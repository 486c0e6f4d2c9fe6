/*
 * Describes tabular dashboard data as data contracts: a table holds a data type, header columns
 * and rows, and each row holds its own column collection. Every class creates its collections in
 * Initialize, called from both the constructor and the deserializing hook, so a payload missing a
 * collection yields an empty one instead of null.
 */
#region using

using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

#endregion

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardTableData
    {
        public DashboardTableData()
        {
            this.Initialize();
        }

        [DataMember]
        public DataType DataTypeEnum { get; set; }

        [DataMember]
        public DashboardTableDataColumnCollection HeaderEnums { get; set; }

        [DataMember]
        public DashboardTableDataRowCollection Rows { get; set; }

        private void Initialize()
        {
            HeaderEnums = new DashboardTableDataColumnCollection();
            Rows        = new DashboardTableDataRowCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class DashboardTableDataRow
    {
        public DashboardTableDataRow()
        {
            this.Initialize();
        }

        [DataMember]
        public DashboardColumnCollection Columns { get; set; }

        private void Initialize()
        {
            Columns = new DashboardColumnCollection();
        }

        /// <summary>
        /// Runs before members are read, since constructors are skipped on deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
