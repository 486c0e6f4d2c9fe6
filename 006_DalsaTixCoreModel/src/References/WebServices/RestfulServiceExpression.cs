namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    ///     A expression (see: https://github.com/Reduceio/json-rql) used in a
    ///     <see cref="RestWebServiceNode" />.
    /// </summary>
    [DataContract]
    public class RestfulServiceExpression
    {
        #region Member Variables

        private string path;
        /// <summary>
        /// Value is serialized as object, so any runtime type other than a primitive must be known
        /// to the serializer, or serialization fails.
        /// </summary>
        private object expressionValue;

        #endregion

        #region Construction

        /// <summary>
        ///     Initializes a new instance of the <see cref="RestfulServiceExpression" /> class.
        /// </summary>
        public RestfulServiceExpression()
        {
            // DataContractSerializer does not run constructors, so setup placed in Initialize must
            // also be reached from OnDeserializing to hold for received instances.
            this.Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the path.
        /// </summary>
        /// <value>
        ///     A <see cref="T:System.String" />.
        /// </value>
        [DataMember]
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        /// <summary>
        ///     Gets or sets the expression value.
        /// </summary>
        /// <value>
        ///     The value of the <see cref="T:System.Object" />.
        /// </value>
        [DataMember]
        public object Value
        {
            get { return this.expressionValue; }
            set { this.expressionValue = value; }
        }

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
            // Runs before members are read, so values from the payload overwrite whatever
            // Initialize sets.
            this.Initialize();
        }

        #endregion
    }
}
