/*
 * Names an RPA project. The Name property is stored in a backing field. Initialize sets that field
 * to an empty string from both the constructor and the pre-deserialization hook. ToString yields
 * "Name:" followed by the value.
 */
namespace DalsaTix.Core.Model.QuickRPA
{
    #region namespaces

    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;

    #endregion

    [DataContract]
    public class RPAProjectIdentity
    {
        private string name;

        public RPAProjectIdentity()
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Json.NET reads and writes this property under the key "project-name", while the
        /// data-contract serializer keeps the member name Name. The JSON and data-contract forms
        /// therefore use different keys.
        /// </summary>
        [DataMember]
        [JsonProperty("project-name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return String.Format(
                CultureInfo.InvariantCulture,
                "Name:{0}",
                this.Name);
        }

        #endregion

        #region Private Methods 

        private void Initialize()
        {
            this.name = string.Empty;    
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
