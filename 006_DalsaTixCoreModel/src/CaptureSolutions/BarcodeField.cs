using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Represents document barcode field model.</summary>
    [DataContract]
    public class BarcodeField
    {
        /// <summary>Constructor.</summary>
        public BarcodeField()
        {
            Initialize();
        }

        #region public

        /// <summary>Field name.</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>Barcode type Id.</summary>
        [DataMember]
        public string BarcodeTypeId { get; set; }

        /// <summary>Barcode value.</summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>Barcode location left edge.</summary>
        [DataMember(IsRequired = false)]
        public int Left { get; set; }

        /// <summary>Barcode location top edge.</summary>
        [DataMember(IsRequired = false)]
        public int Top { get; set; }

        /// <summary>Barcode location height.</summary>
        [DataMember(IsRequired = false)]
        public int Height { get; set; }

        /// <summary>Barcode location width.</summary>
        [DataMember(IsRequired = false)]
        public int Width { get; set; }

        /// <summary>Multipage file page index</summary>
        [DataMember(IsRequired = false)]
        public int PageIndex { get; set; }

        #endregion

        #region private

        /// <summary>
        /// Nothing is set here. Name, BarcodeTypeId and Value stay null, and the location and
        /// PageIndex stay zero unless present in the payload.
        /// </summary>
        private void Initialize()
        {

        }

        /// <summary>
        /// The location and page members are optional in the contract, so a payload without them
        /// still loads, with zeros.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
