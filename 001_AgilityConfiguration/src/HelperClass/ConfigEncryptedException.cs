/*
 * Serializable exception that carries a message, and optionally a causing exception, both passed
 * unchanged to System.Exception.
 */
using System;

namespace Agility.Configuration.HelperClass
{
    [Serializable()]
    public class ConfigEncryptedException : System.Exception
    {
        public ConfigEncryptedException(string message) : base(message)
        {
        }
        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public ConfigEncryptedException(string message, System.Exception ex) : base(message, ex)
        {
        }
    }
}
