/*
 * Holds how simulated work is allocated: an algorithm code, a resource productivity mode from
 * SimProductivityUse, and a productivity value. Update sets all three from shorts, casting the
 * mode code to the enum.
 */
namespace DalsaTix.Core.Model.Simulation
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [DataContract()]
    public class SimWorkAllocation
    {
        private SimProductivityUse _ResourceProductivityUse;
        private short _AllocationActivityAlg;
        private short _ResourceProductivityValue;
        
        /// <summary>
        /// A fresh allocation uses algorithm 0, productivity 100 and the Default mode. There is no
        /// deserialization callback, so these defaults are not reapplied to members a payload
        /// omits; those get zero or the enum's zero value instead.
        /// </summary>
        public SimWorkAllocation()
        {
            this.AllocationActivityAlg = 0;
            this.ResourceProductivityValue = 100;
            this.ResourceProductivityUse = SimProductivityUse.Default;
        }
        
        [DataMember()]
        public SimProductivityUse ResourceProductivityUse
        {
            get
            {
                return this._ResourceProductivityUse;
            }
            set
            {
                this._ResourceProductivityUse = value;
            }
        }
        
        [DataMember()]
        public short AllocationActivityAlg
        {
            get
            {
                return this._AllocationActivityAlg;
            }
            set
            {
                this._AllocationActivityAlg = value;
            }
        }
        
        [DataMember()]
        public short ResourceProductivityValue
        {
            get
            {
                return this._ResourceProductivityValue;
            }
            set
            {
                this._ResourceProductivityValue = value;
            }
        }
        
        /// <summary>
        /// The cast accepts any short, including one that matches no named SimProductivityUse
        /// member. Callers pass the enum's numeric code, and the parameters arrive in a different
        /// order from the one in which the properties are set.
        /// </summary>
        public void Update(short allocationActivityAlg, short resourceProductivityUse, short resourceProductivityValue)
        {
            this.AllocationActivityAlg = allocationActivityAlg;
            this.ResourceProductivityValue = resourceProductivityValue;
            this.ResourceProductivityUse = ((SimProductivityUse)(resourceProductivityUse));
        }
    }
}
