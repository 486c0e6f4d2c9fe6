using System;
using System.Globalization;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Gives the message text of an error code: the ErrorStringResources entry named as the code,
    /// filled with the message parameters.
    /// </summary>
    public static class ErrorStrings
    {
        public static string GetErrorString(ErrorCode errorCode, params object[] messageParameters)
        {
            string name = errorCode.ToString();
            string text = ErrorStringResources.ResourceManager.GetString(name, ErrorStringResources.Culture);

            if (messageParameters == null || messageParameters.Length == 0)
            {
                return text ?? name;
            }

            // A code without a resource entry is reported by its name, followed by the values given.
            if (text == null)
            {
                return name + ": " + string.Join(", ", messageParameters);
            }

            try
            {
                return string.Format(CultureInfo.CurrentCulture, text, messageParameters);
            }
            catch (FormatException)
            {
                // A text whose placeholders do not match the parameters is returned unfilled,
                // rather than hiding the error being reported.
                return text;
            }
        }
    }
}
