/*
 * Wraps one object-typed Column value, which needs a known runtime type to serialize.
 */
namespace DalsaTix.Core.Model.Dashboards
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DashboardColumn
    {
        [DataMember]
        public object Column
        {
            get;
            set;
        }
    }
}
