/*
 * Places one dashboard control by pairing a rectangle with the id of the control it shows.
 * Initialize, run at construction and before deserialization, creates an empty LayoutRect and a
 * new generated DashboardControlId, and values in serialized data then replace them.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class LayoutControl
    {
        public LayoutControl()
        {
            Initialize();  
        }

        [DataMember]
        public LayoutRect LayoutRect
        {
            get;
            set;
        }
           

        [DataMember]
        public string DashboardControlId
        {
            get;
            set;
        }

        private void Initialize()
        {
            // DO NOT USE PROPERTIES UNLESS ALL PROPERTIES INSIDE HAVE BEEN INITIALIZED
            this.LayoutRect = new LayoutRect();
            DashboardControlId = BinaryConverter.GenerateGuid();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
