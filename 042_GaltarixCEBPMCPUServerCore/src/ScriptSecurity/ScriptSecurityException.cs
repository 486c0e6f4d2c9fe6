using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.CPUServer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// Raised when the script sandbox or a tenant's Windows user cannot be set up or used.
    /// </summary>
    [Serializable]
    public class ScriptSecurityException : CPUServerException
    {
        public ScriptSecurityException()
        {
        }

        public ScriptSecurityException(string message) : base(message)
        {
        }

        public ScriptSecurityException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ScriptSecurityException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
