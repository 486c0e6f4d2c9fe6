/*
 * Builds a message key wrapped in "||" delimiters, followed by the arguments, and stores the
 * DSErrorCode alongside it. When no message is given, the key comes from DSErrorMessage.Messages.
 */
using System;
using System.Text;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	/// <summary>
	/// Exceptions processed by the DocumentServices layer
	/// </summary>
	public class DocumentServicesException : ApplicationException
	{
      private static readonly string TCBundleArgDelimiter = "||";

		/// <summary>
		/// Error code of the exception
		/// </summary>
		public DSErrorCode ErrorCode { get; set; }

		/// <summary>
		/// DocumentServicesException constructor
		/// </summary>
      /// <param name="msgArgs">arguments of a message</param>
      public DocumentServicesException(DSErrorCode errorCode = DSErrorCode.UNKNOWN_ERROR, string message = "",
         Exception innerException = null, params object[] msgArgs)
         : base(string.IsNullOrEmpty(message) ? AppendArgsToTCBundleKey(errorCode, msgArgs) : WrapMessageAndArgsAsTCBundleKey(message, msgArgs), innerException)
		{
			ErrorCode = errorCode;
		}

      public DocumentServicesException(DSErrorCode errorCode, Exception innerException)
         : this(errorCode, message: null, innerException: innerException)
      {
      }

      public DocumentServicesException(DSErrorCode errorCode, object[] msgArgs)
         : this(errorCode, message: null, innerException: null, msgArgs: msgArgs)
      {
      }

      private static string WrapMessageAndArgsAsTCBundleKey(string message, object[] msgArgs)
		{
			string messageKey = "";

			// A null or empty message returns "", and any arguments are dropped.
			if (message != null && message.Length > 0)
			{
				// Example: message "A" with args ("x", null) gives "||A||" then "||A||x||" then
				// "||A||x||||". A null argument still gets its delimiter, so argument positions
				// stay countable.
				messageKey = TCBundleArgDelimiter + message + TCBundleArgDelimiter;

            if (msgArgs != null && msgArgs.Length > 0)
				{
					StringBuilder stBuilder = new StringBuilder(messageKey);
                foreach (object msgArg in msgArgs)
					{
						if (msgArg != null)
							stBuilder.Append(msgArg);
						stBuilder.Append(TCBundleArgDelimiter);
					}
					messageKey = stBuilder.ToString();
				}
			}

			return messageKey;
		}

      private static string AppendArgsToTCBundleKey(DSErrorCode errorCode, object[] msgArgs)
		{
         return WrapMessageAndArgsAsTCBundleKey(DSErrorMessage.Messages[errorCode], msgArgs);
		}
	}
}
