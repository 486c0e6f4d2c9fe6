using System.Runtime.Serialization;
using DalsaTix.Core.Model.SwimLanes;

namespace DalsaTix.Core.Model.Pools
{
    [DataContract]
    public class Pool
    {
        public Pool()
        {
            this.Identity = new PoolIdentity();
            this.SwimLanes = new SwimLaneCollection();
        }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double PoolXPosition { get; set; }

        [DataMember]
        public double PoolYPosition { get; set; }

        [DataMember]
        public PoolIdentity Identity { get; set; }

        [DataMember]
        public SwimLaneCollection SwimLanes { get; set; }
    }
}
