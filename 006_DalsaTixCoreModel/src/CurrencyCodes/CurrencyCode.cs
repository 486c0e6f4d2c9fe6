using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CurrencyCodes
{
    [DataContract]
    public class CurrencyCode
    {
        public CurrencyCode()
        {
            Initialize();
        }

        /// <summary>
        /// Gets / sets last modified date
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets / sets last modified user
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets / sets code
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// Gets / sets name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets / sets symbol
        /// </summary>
        [DataMember]
        public string Symbol { get; set; }

        /// <summary>
        /// Sets nothing, so absent members stay null and LastModifiedDate stays DateTime.MinValue.
        /// </summary>
        private void Initialize()
        { }

        /// <summary>
        /// Runs before members are read. DataContractSerializer calls no constructor, so defaults
        /// added to Initialize reach deserialized copies only through here.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
