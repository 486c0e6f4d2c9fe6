/*
 * Groups an Id with a DashboardControlEntity and a DashboardViewEntity. [Serializable] also
 * exposes the backing fields to binary formatters, which then need both referenced types to be
 * serializable too.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class DashboardChartConfigEntity
    {
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public DashboardControlEntity ControlEntity
        {
            get;
            set;
        }

        [DataMember]
        public DashboardViewEntity ViewEntity
        {
            get;
            set;
        }
    }
}
