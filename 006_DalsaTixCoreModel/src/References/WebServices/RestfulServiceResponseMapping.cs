using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// Summary description for RestfulServiceResponseMapping
    /// </summary>
    [DataContract]
    public class RestfulServiceResponseMapping
    {
        public RestfulServiceResponseMapping()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the response status-from.
        /// </summary>
        /// <value>The response status from.</value>
        [DataMember]
        public Int16 StatusFrom { get; set; }

        /// <summary>
        /// Gets or sets the response status-to.
        /// </summary>
        /// <value>The response status to.</value>
        [DataMember]
        public Int16 StatusTo { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// Gets or sets the response mapping-type.
        /// </summary>
        /// <value>The response mapping-type.</value>
        [DataMember]
        public ResponseMappingType ResponseMappingType { get; set; }

        /// <summary>
        /// Gets or sets the response variable.
        /// </summary>
        /// <value>The response variable.</value>
        [DataMember]
        public String ResponseVariable { get; set; }

        /// <summary>
        /// Expressions to read value of response variable from Xml data or json.
        /// </summary>
        [DataMember]
        public RestfulServiceExpressionCollection ResponseExpressions { get; set; }

        /// <summary>
        /// Gets or sets the response variable mapping type.
        /// </summary>
        /// <value>The response variable mapping type.</value>
        [DataMember]
        public DocumentMappingType ResponseVariableMappingType { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Only ResponseExpressions gets a default. StatusFrom and StatusTo start at 0, the string
        /// members at null and the enum members at their zero value.
        /// </summary>
        void Initialize()
        {
            ResponseExpressions = new RestfulServiceExpressionCollection();
        }

        /// <summary>
        /// Runs before members are read because constructors are skipped on deserialization. A
        /// payload without ResponseExpressions therefore still yields an empty collection, not
        /// null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
