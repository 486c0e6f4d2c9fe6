namespace DalsaTix.Core.Model.References.WebServices
{
    using System;
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    ///     Restful web service output.
    /// </summary>
    [DataContract]
    public class RestfulWebServiceOutput
    {
        #region Construction

        /// <summary>
        ///     Initializes a new instance of the <see cref="RestfulWebServiceOutput" /> class.
        /// </summary>
        public RestfulWebServiceOutput()
        {
            this.Initialize();
        }

        #endregion

        #region Properties    

        /// <summary>
        ///     Gets or sets the response.
        /// </summary>
        /// <value>
        ///     The response.
        /// </value>
        [DataMember]
        public string Response { get; set; }

        /// <summary>
        ///     Gets or sets the error code.
        /// </summary>
        /// <value>
        ///     The error code.
        /// </value>
        [DataMember]
        public short ErrorCode { get; set; }

        /// <summary>
        ///     Gets or sets the rest expressions.
        /// </summary>
        /// <value>
        ///     The rest expressions.
        /// </value>
        [DataMember]
        public RestfulServiceExpressionCollection RestExpressions { get; set; }

        /// <summary>
        /// Debug info is a data member, so it is sent with every output.
        /// </summary>
        [DataMember]
        public RestfulServiceDebugInfo RestfulServiceDebugInfo { get; set; }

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
            // Only the debug info is created here. RestExpressions stays null until assigned, so
            // readers must allow for null.
            this.RestfulServiceDebugInfo = new RestfulServiceDebugInfo();
        }

        /// <summary>
        ///     Method invoked during the deserialization process.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Ensures a debug info instance exists after deserialization when the payload omits
            // the member, because the constructor is not run then.
            this.Initialize();
        }

        #endregion

    }
}
