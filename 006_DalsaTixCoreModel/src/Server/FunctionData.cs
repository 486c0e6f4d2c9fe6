/*
 * Holds one named string value tied to a column number as a data contract. FunctionDataCollection
 * groups such values on top of BaseCollection, and ReportData carries such a collection alongside
 * its DataSet.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [DataContract()]
    public class FunctionData
    {
        /// <summary>
        /// Column starts at 0 and Name and Value start null. Initialize sets nothing, so this is
        /// also the state after deserialization for members the payload omits.
        /// </summary>
        private int _Column;
        private string _Name;
        private string _Value;
        
        public FunctionData()
        {
            this.Initialize();
        }

        [DataMember()]
        public int Column
        {
            get
            {
                return this._Column;
            }
            set
            {
                this._Column = value;
            }
        }

        [DataMember()]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        [DataMember()]
        public string Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }
        
        /// <summary>
        /// Empty virtual method with nothing to release; a subclass can override it. The class
        /// declares no IDisposable, so callers must invoke it directly.
        /// </summary>
        public virtual void Dispose()
        {
        }
        
        private void Initialize()
        {
        }
        
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
    
    [CollectionDataContract()]
    public class FunctionDataCollection : BaseCollection<FunctionData>
    {
        
        public FunctionDataCollection() : 
                base()
        {
        }
    }
}
