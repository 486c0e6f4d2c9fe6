namespace DalsaTix.Common.ErrorHandling
{
    #region using directives

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The shell for transmitting errors
    /// </summary>
    public class ApplicationError
    {
        /// <summary>
        /// The connection to a remote service was lost.
        /// </summary>
        public const DalsaTix.Common.ErrorHandling.ErrorCode ConnectionLost = DalsaTix.Common.ErrorHandling.ErrorCode.ConnectionLost;

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
