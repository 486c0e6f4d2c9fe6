using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.SpaPackages
{
    [DataContractAttribute]
    public class SpaExportedItem
    {

        public SpaExportedItem()
        {
            Initialize();
        }

        [DataMemberAttribute]
        public string Xml { get; set; }

        [DataMemberAttribute]
        public string FileName { get; set; }

        private void Initialize()
        {
            this.Xml = string.Empty;
            this.FileName = string.Empty;
        }

        /// <summary>
        /// Data contract deserialization skips the constructor, so this reset keeps members missing
        /// from the payload empty rather than null.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

    }
}
