namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    ///     An input used in a <see cref="RestWebServiceNode" />.
    /// </summary>
    [DataContract]
    public class RestfulWebServiceInput
    {
        #region Member Variables

        private string name;
        /// <summary>
        /// Exposed as WebServiceType. The data member takes the property name, so renaming that
        /// property changes the wire contract and breaks exchange with peers using the current
        /// name.
        /// </summary>
        private short type;
        private object inputValue;

        #endregion

        #region Construction

        /// <summary>
        ///     Initializes a new instance of the <see cref="RestfulWebServiceInput" /> class.
        /// </summary>
        public RestfulWebServiceInput()
        {
            // DataContractSerializer skips constructors, so Initialize is also called from
            // OnDeserializing to give both creation paths the same setup.
            this.Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>
        ///     The name.
        /// </value>
        [DataMember]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        ///     Gets or sets the type.
        /// </summary>
        /// <value>
        ///     The type.
        /// </value>
        [DataMember]
        public short WebServiceType
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        /// <value>
        ///     The value.
        /// </value>
        [DataMember]
        public object Value
        {
            // Value is typed object, so non-primitive runtime types must be known types of the
            // serializer. If the payload omits it, it stays null.
            get { return this.inputValue; }
            set { this.inputValue = value; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="RestfulWebServiceInput" /> is header.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is header; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsHeader { get; set; }

        /// <summary>
        ///     Gets or sets the json web signature.
        /// </summary>
        /// <value>
        ///     The json web signature.
        /// </value>
        [DataMember]
        public JsonWebSignature JsonWebSignature { get; set; }

        /// <summary>
        ///     Gets or sets the type of the custom header.
        /// </summary>
        /// <value>
        ///     The type of the custom header.
        /// </value>
        [DataMember]
        public CustomHeaderType CustomHeaderType { get; set; }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///     Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion

        #region Deserialization

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        ///     Method invoked during the deserialization process.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Called before the payload is read. Members missing from the payload, including
            // IsHeader and CustomHeaderType, keep their defaults: false and the enum's zero value.
            this.Initialize();
        }

        #endregion
    }
}
