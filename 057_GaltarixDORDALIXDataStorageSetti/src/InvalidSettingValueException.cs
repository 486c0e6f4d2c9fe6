/*
 * Represents a rejected global setting value. The main constructor builds the message from the
 * key, the offending value and a formatted reason. The other constructors follow the standard
 * exception pattern, including serialization.
 */
namespace Galtarix.DORDALIX.DataStorage.Settings
{
    using Galtarix.DORDALIX.DataModel.Common.Setup;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class InvalidSettingValueException : Exception
    {
        /// <summary>
        /// The reason goes through string.Format, so a format whose placeholders outnumber the
        /// arguments throws FormatException instead. For example, value "-1" with "must be at least
        /// {0}" and "0" gives "Invalid setting value for &lt;key&gt; (-1): must be at least 0".
        /// </summary>
        public InvalidSettingValueException(GlobalSettingsKey key, string invalidValue, string reasonFormat, params string[] reasonArguments) : this($"Invalid setting value for {key} ({invalidValue}): {string.Format(reasonFormat, reasonArguments)}")
        {
        }

        public InvalidSettingValueException()
        {
        }

        public InvalidSettingValueException(string message) : base(message)
        {
        }

        public InvalidSettingValueException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the exception during deserialization.
        /// </summary>
        protected InvalidSettingValueException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
