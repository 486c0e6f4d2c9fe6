using System;
using System.Text;
using AgilityValidator = Agility.Common.Validation.ArgumentValidator;

namespace DalsaTix.Common.CodeGenerators
{
    /// <summary>
    /// This File Generator generates the Localized 
    /// Resource file.
    /// </summary>
    public class LocalizedFileGenerator
    {
        #region Private Members

        private StringBuilder localizedValues;

        private string language;

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new localized file generator.
        /// </summary>
        public LocalizedFileGenerator()
        {
            localizedValues = new StringBuilder();
        }

        /// <summary>
        /// Gets language values
        /// </summary>
        public string LocalizedValues
        {
            get
            {
                return localizedValues.ToString();
            }
        }

        /// <summary>
        /// Gets or sets language
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Replace the place holder with new value
        /// </summary>
        /// <param name="placeholder">Place holder to update</param>
        /// <param name="value">Value to update</param>
        public void ReplacePlaceholder(string placeholder, string value)
        {
            localizedValues.Replace(placeholder, value);
        }

         /// <summary>
        /// Starts a localized resource
        /// </summary>
        /// <param name="locale">locale to begin.</param>
        /// <param name="formId">Form unique identifier</param>
        /// <param name="formName">Form Name</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This is needed here")]
        public void BeginLocalizedResource(string locale, string formId, string formName)
        {
            AgilityValidator.ValidateStringForNotNullOrEmpty("locale", locale);

            // The form id names the resource variable when given; otherwise the form name is used,
            // so it must be a valid JavaScript identifier.
            if (!string.IsNullOrEmpty(formId))
            {
                // Creates the global resources array only once, so several locales of the same
                // form can be added one after another.
                localizedValues.Append("if (typeof resources_" + formId + " == \"undefined\") {");
                localizedValues.Append("resources_" + formId + " = new Array();}");

                // The locale key is lowercased so lookups don't depend on case, e.g. "en-US" is
                // stored as 'en-us'.
                localizedValues.Append("resources_" + formId + "['" + locale.ToLowerInvariant() + "'] = {");

            }
            else
            {
                localizedValues.Append("if (typeof resources_" + formName + " == \"undefined\") {");
                localizedValues.Append("resources_" + formName + " = new Array();}");

                localizedValues.Append("resources_" + formName + "['" + locale.ToLowerInvariant() + "'] = {");
            }

        }

        /// <summary>
        /// Start document localized resources
        /// </summary>
        /// <param name="locale">Document locale</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This is rquired to be in lowercase")]
        public void BeginDocumentLocalizedResource(string locale)
        {
            AgilityValidator.ValidateStringForNotNullOrEmpty("locale", locale);           
            // documentResources must already exist in the page; it is not created here.
            localizedValues.Append("documentResources['" + locale.ToLowerInvariant() + "'] = {");
        }

        /// <summary>
        /// Start folder localized resource
        /// </summary>
        /// <param name="locale">folder locale</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is rquired to be in lowercase")]
        public void BeginFolderLocalizedResource(string locale)
        {
            AgilityValidator.ValidateStringForNotNullOrEmpty("locale", locale);
            // folderResources must already exist in the page; it is not created here.
            localizedValues.Append("folderResources['" + locale.ToLowerInvariant() + "'] = {");
        }

        /// <summary>
        /// Ends a localized resource
        /// </summary>
        /// <param name="locale">locale to begin.</param>
        public void EndLocalizedResource(string locale)
        {
            AgilityValidator.ValidateStringForNotNullOrEmpty("locale", locale);

            // Removes the trailing comma left by the last AddLocalizedKeyValuePair, so the object
            // literal has no dangling comma.
            if (localizedValues.Length > 0 && localizedValues[localizedValues.Length - 1] == ',')
            {
                localizedValues = localizedValues.Remove(localizedValues.Length - 1, 1);
            }
            localizedValues.AppendLine("};");
            localizedValues.AppendLine();
        }

        /// <summary>
        /// Adding new key value localization to the stream.
        /// </summary>
        /// <param name="localeKey">Key for the localize value.</param>
        /// <param name="localeValue">Localize value.</param>
        public void AddLocalizedKeyValuePair(string localeKey, string localeValue)
        {
            AgilityValidator.ValidateStringForNotNullOrEmpty("localizedStringName", localeKey);
            // Appending an empty string turns null into an empty string.
            localeValue += string.Empty; // this is for handling to convert null to string.empty
            // Empty values are left out so lookups can fall back to other text, except in the
            // "base" language, where every key is written.
            if (language == "base" || !string.IsNullOrEmpty(localeValue))
            {
                localizedValues.AppendLine();
                // Backslashes are escaped first so that the escapes added afterwards are kept;
                // Environment.NewLine and CR LF pairs and lone line feeds or carriage returns all
                // become \n.
                localizedValues.Append("'" + localeKey + "': " +
                                       "'" + localeValue.Replace("\\", "\\\\").Replace(Environment.NewLine, "\\n").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n").Replace("'", "\\'") + "',");
            }
        }

        #endregion
    }
}
