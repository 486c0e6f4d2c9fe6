using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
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
            // Members that share a value are one code, and Mono prints any of their names: the text is looked up under each.
            string text = ErrorStringResources.ResourceManager.GetString(name, ErrorStringResources.Culture)
                ?? typeof(ErrorCode).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => errorCode.Equals(f.GetValue(null)))
                    .Select(f => ErrorStringResources.ResourceManager.GetString(f.Name, ErrorStringResources.Culture)).FirstOrDefault(t => t != null);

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
