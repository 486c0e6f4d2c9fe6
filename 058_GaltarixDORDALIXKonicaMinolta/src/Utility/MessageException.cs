using System;

namespace Galtarix.DORDALIX.KonicaMinolta.Utility
{
	/// <summary>
    /// Exception thrown when a validation error occurs.
	/// </summary>
    public class MessageException : Exception
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageException" /> class.
        /// </summary>
        /// <param name="msg">Exception.</param>
        public MessageException(string msg)
            : base(msg)
		{
		}
	}
}
