using System;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions
{
    /// <summary>
    /// A capture object to be stored, exported or synchronised breaks a rule of its validator;
    /// <see cref="ValidatorErrorCode"/> names the rule (None where only the message tells).
    /// </summary>
    [Serializable]
    public class InvalidObjectException : Exception
    {
        public InvalidObjectException(string message)
            : base(message)
        {
        }

        public InvalidObjectException(ValidatorError validatorErrorCode, string message)
            : base(message)
        {
            ValidatorErrorCode = validatorErrorCode;
        }

        public ValidatorError ValidatorErrorCode { get; }

        /// <summary>
        /// Details for the client, handed on as the custom data of the user exception.
        /// </summary>
        public object CustomData { get; set; }
    }
}
