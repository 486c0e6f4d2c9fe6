/*
 * Pairs a System.Data DataSet holding report results with a FunctionDataCollection of column-tied
 * named values, as one data contract. Both members start null, since Initialize sets nothing.
 * Because the DataSet is itself a data member, it is serialized as part of this contract.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Data;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [DataContract()]
    public class ReportData
    {
        private DataSet _Data;
        private FunctionDataCollection _FunctionData;

        public ReportData()
        {
            this.Initialize();
        }

        [DataMember()]
        public DataSet Data
        {
            get
            {
                return this._Data;
            }
            set
            {
                this._Data = value;
            }
        }

        [DataMember()]
        public FunctionDataCollection FunctionData
        {
            get
            {
                return this._FunctionData;
            }
            set
            {
                this._FunctionData = value;
            }
        }
        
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
}
