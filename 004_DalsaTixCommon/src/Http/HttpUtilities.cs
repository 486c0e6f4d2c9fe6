namespace DalsaTix.Common.Http
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Web;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Integration.Common.Utilities;

    #endregion

    /// <summary>
    /// Reads the Url into custom URI parts.
    /// </summary>
    public static class HttpUtilities
    {
        /// <summary>
        /// Method to check for custom Js File Availability for the form.
        /// </summary>
        /// <param name="customJSFilesPath">Path for the custom folder</param>
        /// <param name="formName">The name of the form</param>
        /// <returns>Returns bool value</returns>
        public static bool IsCustomJavaScriptFileExists(string customJSFilesPath, string formName)
        {
            // The path is joined with Windows backslashes, and formName is used as given, with no
            // validation.
            return File.Exists(customJSFilesPath + @"\Forms\Custom\" + formName + ".js");
        }

        /// <summary>
        /// The method to validate whether the request user agents are null or not.
        /// </summary>
        /// <returns>return true if it's null.</returns>
        public static bool IsValidUrlForRequestTokens()
        {
            // This returns true only when both the User-Agent and Referer headers are missing or
            // empty, not when they are valid.
            return (string.IsNullOrEmpty(HttpContext.Current.Request.Headers.Get("User-Agent"))) && (string.IsNullOrEmpty(HttpContext.Current.Request.Headers.Get("Referer")));
        }

        /// <summary>
        /// Extract Workspace Name from the given URL.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <param name="urlHasExplicitTarget">flag to define whether URL has explicit target</param>
        /// <param name="isCustomFormFromSite">flag to define custom form from site</param>
        /// <returns>extracted Workspace Name</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is agreed with arch team")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static string GetSiteNameFromUrl(Uri uri, bool urlHasExplicitTarget, bool isCustomFormFromSite = false)
        {
            if (uri != null)
            {
                // The path is lowered and has the forms root removed before splitting, so the
                // returned workspace name is always lower case.
                string temp = RemoveFormsRootFolderPath(uri);
                if (temp.Contains("?"))
                {
                    temp = temp.Substring(0, temp.IndexOf("?", StringComparison.Ordinal));
                }

                if (!string.IsNullOrEmpty(temp))
                {
                    if (urlHasExplicitTarget)
                    {
                        string[] parts = HttpUtility.UrlDecode(temp).Split(new[] { "/" }, StringSplitOptions.None);
                        if (parts.Length > 1)
                        {
                            // With an explicit target the last segment is the file (for example
                            // "ws/order.form"), so the segment just before it, "ws", is the
                            // workspace.
                            return parts[parts.Length - 2].ToLowerInvariant();
                        }
                    }
                    else
                    {
                        if (!temp.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                        {
                            // The trailing slash makes the last split element empty, so
                            // parts[Length - 2] is the final real segment: "ws" becomes "ws/",
                            // which splits to ["ws", ""], giving "ws".
                            temp += "/";
                        }

                        string[] parts = HttpUtility.UrlDecode(temp).Split(new[] { "/" }, StringSplitOptions.None);

                        if (isCustomFormFromSite)
                        {
                            int index = Array.FindIndex(parts, a => a.Equals("Custom", StringComparison.OrdinalIgnoreCase));
                            if (index != -1)
                            {
                                // The workspace is taken as the segment right before the first
                                // "Custom" segment. If "Custom" is the very first segment, index -
                                // 1 is -1 and this throws.
                                return parts[index - 1].ToLowerInvariant();
                            }
                        }
                        else
                        {
                            return parts[parts.Length - 2].ToLowerInvariant();
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// GetIsEmbeddedControlForm method.
        /// </summary>
        /// <param name="context">context value</param>
        /// <returns>true or false</returns>
        public static bool GetIsEmbeddedControlForm(HttpContext context)
        {
            bool isEmbeddedControlForm = false;
            if (context != null && context.Request != null && !string.IsNullOrEmpty(context.Request.QueryString["isEmbeddedControlForm"]))
            {
                // A value that does not parse as a boolean counts as false.
                isEmbeddedControlForm = bool.TryParse(context.Request.QueryString["isEmbeddedControlForm"], out isEmbeddedControlForm) ? isEmbeddedControlForm : false;
                return isEmbeddedControlForm;
            }

            return isEmbeddedControlForm;
        }

        /// <summary>
        /// Checks whether a URL is a tenant management URL
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL is tenant management URL; false: Not a management URL</returns>
        public static bool IsTenantManagementURL(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            if (ApplicationSettings.IsInCloudOCRMode)
            {
                return false;
            }

            // This is a substring match on the upper-cased original URL, so the management path
            // can appear anywhere, including inside the query.
            string str = uri.OriginalString.ToUpperInvariant();
            StringBuilder managementUrlBuilder = new StringBuilder();
            managementUrlBuilder.Append(uri.Scheme).Append("://").Append(uri.Host);
            // A port of -1 is omitted from the prefix; default ports such as 443 are still
            // appended explicitly.
            if (uri.Port != -1)
            {
                managementUrlBuilder.Append(":").Append(uri.Port);
            }

            managementUrlBuilder.Append(string.IsNullOrEmpty(ApplicationSettings.WebsiteBaseName) ? string.Empty : "/" + ApplicationSettings.WebsiteBaseName);

            // For .js requests only the host and base name are required, so any script under the
            // site counts as a management URL.
            if (!uri.AbsolutePath.EndsWith(".js", StringComparison.OrdinalIgnoreCase))
            {
                if (ApplicationSettings.TenantManagementUrl.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    managementUrlBuilder.Append(ApplicationSettings.TenantManagementUrl);
                }
                else
                {
                    managementUrlBuilder.Append("/").Append(ApplicationSettings.TenantManagementUrl);
                }
            }

            return str.Contains(managementUrlBuilder.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Extract site name from the form Custom JS URL.
        /// </summary>
        /// <param name="uri">given URI</param>
        /// <param name="isDefaultSite">the site or not</param>
        /// <returns>the site name</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static string GetSiteNameFromFormJSUrl(Uri uri, ref bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string siteName = string.Empty;
            string temp = uri.AbsolutePath.ToLowerInvariant();
            if (temp.Contains("?"))
            {
                temp = temp.Substring(0, temp.IndexOf("?", StringComparison.Ordinal));
            }

            if (!string.IsNullOrEmpty(temp))
            {
                string[] parts = HttpUtility.UrlDecode(temp).Split(new[] { "/" }, StringSplitOptions.None);
                // A "loc" folder means the workspace is one level higher. The underscore test can
                // never be true here, because the segment already equals "loc".
                if (parts[parts.Length - 2].ToLowerInvariant() == @"Loc".ToLowerInvariant() && !parts[parts.Length - 2].ToLowerInvariant().Contains(@"_"))
                {
                    var index = parts[parts.Length - 3].LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
                    // The suffix after the last underscore is removed. An index of 0 (a leading
                    // underscore) keeps the whole segment so the result is never empty.
                    if (index > 0)
                    {
                        siteName = parts[parts.Length - 3].ToLowerInvariant().Substring(0, index);
                    }
                    else
                    {
                        siteName = parts[parts.Length - 3].ToLowerInvariant();
                    }
                }
                else
                {
                    var index = parts[parts.Length - 2].LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
                    if (index > 0)
                    {
                        // Get datetime and remove it along with underscore
                        string dt = parts[parts.Length - 2].ToLowerInvariant().Substring(index + 1);
                        DateTime t = DateTime.Now;
                        if (DateTime.TryParseExact(dt.ToUpperInvariant(), "yyyyMMddTHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
                        {
                            siteName = parts[parts.Length - 2].ToLowerInvariant().Substring(0, index);
                        }
                        else
                        {
                            siteName = parts[parts.Length - 2].ToLowerInvariant();
                        }
                    }
                    else
                    {
                        siteName = parts[parts.Length - 2].ToLowerInvariant();
                    }
                }

                // The comparison works because siteName has already been lowered, so it matches
                // against the lowered default workspace name.
                if (siteName == @"TaldeRoWorkspace".ToLowerInvariant())
                {
                    isDefaultSite = true;
                }
                else
                {
                    isDefaultSite = false;
                }
            }

            return siteName;
        }

        /// <summary>
        /// Checks if the workspace is default or not.
        /// </summary>
        /// <param name="siteName">name of site</param>
        /// <returns>true if default.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        public static bool IsSiteNameDefault(string siteName)
        {
            ArgumentValidator.ValidateForNotNull("siteName", siteName);

            // This is a case-sensitive comparison with the lowered name, so callers must pass a
            // lower-case site name. "TaldeRoWorkspace" as given returns false.
            if (siteName == @"TaldeRoWorkspace".ToLowerInvariant())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Extracts form version number from given URI.
        /// </summary>
        /// <param name="uri">given URI</param>
        /// <param name="version">Pass by ref form version</param>  
        /// <returns>the extracted form name</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static string ExtractFormNameVersionFromUrl(Uri uri, ref double version)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            // The version stays 0 when no version parameter is present or when its value does not
            // parse.
            version = 0;
            string path = uri.AbsolutePath;
            if (path.Contains("?"))
            {
                path = path.Substring(0, path.IndexOf("?", StringComparison.Ordinal));
            }

            string query = uri.Query.ToLowerInvariant();
            if (query.Contains("?"))
            {
                query = query.Substring(query.IndexOf("?", StringComparison.Ordinal) + 1);
            }

            if (query.Contains("&"))
            {
                string[] parameters = query.Split(new[] { "&" }, StringSplitOptions.None);
                foreach (string parameter in parameters)
                {
                    // The Contains test is only a pre-filter; the key must equal "version" or
                    // "formversion" exactly, so a key like "myversion" is ignored. With several
                    // matches the last one wins.
                    if (parameter.Contains("version") || parameter.Contains("formversion"))
                    {
                        string[] parts = parameter.Split(new[] { "=" }, StringSplitOptions.None);
                        if (parts[0] == "version" || parts[0] == "formversion")
                        {
                            try
                            {
                                // The value after the last "=" is parsed with the invariant
                                // culture, so "1.5" is read as 1.5 whatever the server culture. A
                                // value too large for a double gives 0.
                                version = double.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
                            }
                            catch (FormatException)
                            {
                                version = 0;
                            }
                            catch (OverflowException)
                            {
                                version = 0;
                            }
                        }
                    }
                }
            }
            else if (query.Contains("="))
            {
                // With no "&" the whole query is a single pair, for example "version=2" gives 2.
                if (query.Contains("version") || query.Contains("formversion"))
                {
                    string[] parts = query.Split(new[] { "=" }, StringSplitOptions.None);
                    if (parts[0] == "version" || parts[0] == "formversion")
                    {
                        try
                        {
                            version = double.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
                        }
                        catch (FormatException)
                        {
                            version = 0;
                        }
                        catch (OverflowException)
                        {
                            version = 0;
                        }
                    }
                }
            }

            if (path.Contains("/"))
            {
                string[] paramsArr = HttpUtility.UrlDecode(path).Split(new[] { "/" }, StringSplitOptions.None);
                // The form name is the last path segment, lowered and with the form-type
                // extensions stripped, so "/ws/Order.TestForm" gives "order".
                return paramsArr[paramsArr.Length - 1].ToLowerInvariant().Replace(".form", string.Empty).Replace(".debugform", string.Empty).Replace(".testform", string.Empty);
            }

            return string.Empty;
        }

        /// <summary>
        /// Extracts form name from the form Custom JS url.
        /// </summary>
        /// <param name="uri">The URI</param>   
        /// <returns>the extracted form name</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static string ExtractFormNameVersionFromFormJSUrl(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            // The query is decoded before splitting, so an encoded "&" or "=" inside a value is
            // treated as a separator.
            var query = HttpUtility.UrlDecode(uri.Query);
            string formName = string.Empty;

            if (query.Contains("?"))
            {
                query = query.Substring(query.IndexOf("?", StringComparison.Ordinal) + 1);
            }

            if (query.Contains("&"))
            {
                string[] parameters = query.Split(new[] { "&" }, StringSplitOptions.None);
                foreach (string parameter in parameters)
                {
                    // The match is case-sensitive and only checks that "FormName" appears anywhere
                    // in the pair, so the first pair containing it wins. The value is
                    // HTML-attribute encoded before it is returned.
                    if (parameter.Contains("FormName"))
                    {
                        int equalIndex = parameter.IndexOf("=", StringComparison.Ordinal);
                        formName = HttpUtility.HtmlAttributeEncode(parameter.Substring(equalIndex + 1).ToLowerInvariant());
                        return formName;
                    }
                }
            }
            else if (query.Contains("=") && query.Contains("FormName"))
            {
                string[] parts = query.Split(new[] { "=" }, StringSplitOptions.None);
                formName = HttpUtility.HtmlAttributeEncode(parts[parts.Length - 1].ToLowerInvariant());
                return formName;
            }

            return formName;
        }

        /// <summary>
        /// Extracts the query string parameters from the URL
        /// </summary>
        /// <param name="uri">given URI</param>
        /// <param name="queryStringParameterName">name of the query string</param>
        /// <returns>returns the query string parameter</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower Case required.")]
        public static string ExtractQueryStringFromUrl(Uri uri, string queryStringParameterName)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            var query = HttpUtility.UrlDecode(uri.Query);

            if (query.Contains("?"))
            {
                query = query.Substring(query.IndexOf("?", StringComparison.Ordinal) + 1);
            }

            if (query.Contains("&"))
            {
                string[] parameters = query.Split(new[] { "&" }, StringSplitOptions.None);
                foreach (string parameter in parameters)
                {
                    // The first pair whose key equals the name is returned. The value is lowered,
                    // and null means not found.
                    string[] parts = parameter.Split(new[] { "=" }, StringSplitOptions.None);
                    if (parts[0] == queryStringParameterName)
                    {
                        return parts[parts.Length - 1].ToLowerInvariant();
                    }
                }
            }
            else if (query.Contains("=") && query.Contains(queryStringParameterName))
            {
                // With a single pair, the text after the last "=" is returned.
                string[] parts = query.Split(new[] { "=" }, StringSplitOptions.None);
                return parts[parts.Length - 1].ToLowerInvariant();
            }

            return null;
        }

        /// <summary>
        /// Checks whether the URL has ".Form" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".form" in the target; false: Not a form URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveFormTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".form", StringComparison.OrdinalIgnoreCase) || parts[parts.Length - 1].ToLowerInvariant().EndsWith(".debugform", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".TestForm" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".TestForm" in the target; false: Not a TestForm URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveTestFormTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".testform", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".FormJS" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".FormJS" in the target; false: Not a Form JS URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveFormJSTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".formjs", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".FormCSS" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".FormCSS" in the target; false: Not a FormCSS URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveFormCssTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".formcss", StringComparison.OrdinalIgnoreCase) || parts[parts.Length - 1].ToLowerInvariant().EndsWith(".css", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".Upload" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".Upload" in the target; false: Not an Upload URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveUploadTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".upload", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".ataladoc" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".ataladoc" in the target; false: Not a WebDocument URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveWebDocumentTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".ataladoc", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".Document" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".Document" in the target; false: Not a Document URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveTrimDocumentTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".document", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has ".Form" or ".TestForm" in the URL.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".form" or "testform" in the target; false: Not a form URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveExplicitTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            // Any dot left in the path after the forms root is removed counts as an explicit
            // target. This includes dots in folder names.
            if (RemoveFormsRootFolderPath(uri).Contains("."))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL targets forms.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has Forms in the target; false: forms URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlTargetForms(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath.ToLowerInvariant();

            if (path.Contains("/"))
            {
                // The path is lowered before this check, but the comparison ignores case anyway,
                // so the configured root's casing does not matter.
                if (path.StartsWith(FormConstants.FormsRootFolderFullPath, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL has .xap in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has .xap; false: not a xap URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xap", Justification = "this is ok")]
        public static bool DoesUrlTargetXapFile(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;
            if (path.ToLowerInvariant().EndsWith(".xap", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL targets process documents.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ProcessDocument in the target; false: ProcessDocument URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlTargetProcessDocuments(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath.ToLowerInvariant();

            if (path.Contains("/"))
            {
                if (path.StartsWith(ApplicationSettings.ProcessDocumentsRootFolder, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL target has default images.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URI target has default images; false: not a default image URI.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHasDefaultImages(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            bool isDefaultImage = false;
            string path = uri.AbsolutePath.ToLowerInvariant();
            // Only process document paths qualify; then any segment starting with "images" or
            // "img" marks the image as a default image.
            if (path.Contains("/") && path.Contains(".processdocument"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);
                foreach (string part in parts)
                {
                    if (part.StartsWith("images", StringComparison.OrdinalIgnoreCase) || part.StartsWith("img", StringComparison.OrdinalIgnoreCase))
                    {
                        isDefaultImage = true;
                        break;
                    }
                }
            }

            return isDefaultImage;
        }

        /// <summary>
        /// Checks whether the URL target has deployed images.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URI target has deployed images; false: not deployed image URI.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHasDeployedImages(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath.ToLowerInvariant();
            if (path.Contains("/"))
            {
                if (path.Contains("DeployedImages".ToLowerInvariant()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL target has ExtJS plugins path.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URI target Extjs plugins path; false: not Extjs plugins path URI.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveExtJSPluginsPath(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath.ToLowerInvariant();
            if (path.Contains("/"))
            {
                // The pattern uses forward slashes, as a URL path does.
                if (path.Contains(@"Plugins/Extjs".ToLowerInvariant()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the URL target is an image.
        /// </summary>
        /// <param name="uri">the url that we need to check validation.</param>
        /// <returns>true: Given URI target is an image; false: incorrect image URI.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static bool DoesUrlHaveImageExtensions(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath.ToLowerInvariant();
            // Path.GetExtension returns an empty string when there is no extension, which is not
            // in the list, so such paths give false.
            if (new List<string>() { ".JPG", ".GIF", ".PNG", ".JPEG", ".SVG", ".TIF", ".TIFF", ".ICO" }.Contains(Path.GetExtension(path).ToUpperInvariant()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses and Extracts the image name from the URI.
        /// </summary>
        /// <param name="uri">given URI</param>
        /// <returns>extracted image name, string.empty in case of any impropper info extracted.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public static string ExtractImageNameFromUrl(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;
            if (path.Contains("/"))
            {
                string[] splittedString = path.Split(new[] { "/" }, StringSplitOptions.None);
                return splittedString[splittedString.Length - 1];
            }

            return string.Empty;
        }

        /// <summary>
        /// Parses and Extracts the Custom Page name from the URI.
        /// </summary>
        /// <param name="uri">given URI</param>
        /// <returns>extracted page name, string.empty in case of any impropper info extracted.</returns>
        public static string ExtractCustomPageNameFromUrl(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;
            if (path.Contains("/"))
            {
                string[] splittedString = path.Split(new[] { "/" }, StringSplitOptions.None);
                return HttpUtility.UrlDecode(splittedString[splittedString.Length - 1]);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the image content type form the file extension.
        /// </summary>
        /// <param name="imagePath">image file name</param>
        /// <returns>returns the image content type form imageName file extension</returns>
        public static string GetImageContentType(string imagePath)
        {
            ArgumentValidator.ValidateForNotNull("imageName", imagePath);

            string imageContentType = "Image/jpeg";
            // The extension is lowered before matching, so ".JPG" or ".PNG" match as well.
            switch (Path.GetExtension(imagePath).ToLowerInvariant())
            {
                case ".bmp":
                    imageContentType = @"Image/bmp";
                    break;
                case ".jpg":
                case ".jpeg":
                    imageContentType = @"Image/jpeg";
                    break;
                case ".gif":
                    imageContentType = @"Image/gif";
                    break;
                case ".png":
                    imageContentType = @"Image/png";
                    break;
                case ".tif":
                case ".tiff":
                    imageContentType = @"Image/tiff";
                    break;
                case ".svg":
                    imageContentType = @"Image/svg+xml";
                    break;
                case ".ico":
                    imageContentType = @"Image/x-icon";
                    break;
            }

            return imageContentType;
        }

        /// <summary>
        /// Gets the image format form the file extension.
        /// </summary>
        /// <param name="imagePath">image file name</param>
        /// <returns>returns the image format form imageName file extension</returns>
        public static ImageFormat GetImageFormat(string imagePath)
        {
            ArgumentValidator.ValidateForNotNull("imageName", imagePath);

            ImageFormat imageType = ImageFormat.Jpeg;

            // This switch is case-sensitive, and unknown extensions fall back to Jpeg.
            switch (Path.GetExtension(imagePath))
            {
                case ".bmp":
                    imageType = ImageFormat.Bmp;
                    break;
                case ".jpg":
                case ".jPeg":
                    imageType = ImageFormat.Jpeg;
                    break;
                case ".gif":
                    imageType = ImageFormat.Gif;
                    break;
                case ".png":
                    imageType = ImageFormat.Png;
                    break;
                case ".tif":
                case ".tiff":
                    imageType = ImageFormat.Tiff;
                    break;
            }

            return imageType;
        }

        /// <summary>
        /// Given a user agent, checks whether it is a mobile browser
        /// </summary>
        /// <param name="userAgent">given user agent</param>
        /// <returns>true: Given user agent is a mobile browser; false - Not a mobile browser</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public static bool IsMobileBrowser(string userAgent)
        {
            ArgumentValidator.ValidateForNotNull("userAgent", userAgent);

            string ua = userAgent.ToLowerInvariant();

            // iPad is checked first so that iPad agents containing "mobile" are reported as not
            // mobile here and can fall through to the tablet check.
            if (ua.Contains("ipad"))
            {
                return false;
            }
            else if (ua.Contains("iphone") || ua.Contains("ipod") || (ua.Contains("android") && ua.Contains("mobile")) || ua.Contains("blackberry") || ua.Contains("mobile") || ua.Contains("iemobile") || ua.Contains("windows ce") || ua.Contains("opera mini") || ua.Contains("palm"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Extracts the platform of the client
        /// </summary>
        /// <param name="userAgent">user agent</param>
        /// <returns>the platform value</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower Case required.")]
        public static string ExtractPlatform(string userAgent)
        {
            ArgumentValidator.ValidateForNotNull("userAgent", userAgent);

            string ua = userAgent.ToLowerInvariant();
            string platform = null;

            if (ua.Contains("iphone") || ua.Contains("ipad") || ua.Contains("ipod"))
            {
                platform = "ios";
            }

            // This check runs after the iOS one, so an agent naming both an Apple device and
            // "android" ends up as "android". The result is null when neither matches.
            if (ua.Contains("android"))
            {
                platform = "android";
            }

            return platform;
        }

        /// <summary>
        /// Check whether given URI is custom form localization file.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL is custom form localization file; false: Not a custom form localization file url.</returns>
        public static bool IsCustomFormLocalizationFile(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            // This is an ordinal, case-sensitive match on the raw path, so a lower-case
            // "forms/custom/localization/" is not detected.
            if (uri.AbsolutePath.Contains("Forms/Custom/Localization/"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method checks if an url is a form variant file.
        /// </summary>
        /// <param name="uri">the actual url that we are checking the conditions.</param>
        /// <returns>if it's a form variant file</returns>
        public static bool IsFormVariantFile(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            if (uri.AbsolutePath.Contains("/_Variants_"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Given a user agent, checks whether it is a tablet browser
        /// </summary>
        /// <param name="userAgent">given user agent</param>
        /// <returns>true: Given user agent is tablet browser; false: Not a tablet browser</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public static bool IsTabletBrowser(string userAgent)
        {
            ArgumentValidator.ValidateForNotNull("userAgent", userAgent);

            string ua = userAgent.ToLowerInvariant();
            // Android without "mobile" counts as a tablet; IsMobileBrowser treats Android with
            // "mobile" as a phone, so the two checks split Android agents between them.
            if (ua.Contains("ipad") || ua.Contains("tablet") || (ua.Contains("android") && !ua.Contains("mobile")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Given a HTTP context, returns the targeted device
        /// </summary>
        /// <param name="context">given HTTP context</param>
        /// <returns>Given context's targeted device - Phone, Tablet or Desktop</returns>
        public static FormTargetDevice GetTargetDevice(HttpContext context)
        {
            string requestUserAgent = null;

            if (context != null && context.Request != null)
            {
                if (!string.IsNullOrEmpty(context.Request.QueryString["FormTargetDevice"]))
                {
                    FormTargetDevice requestTarget;

                    if (Enum.TryParse<FormTargetDevice>(context.Request.QueryString["FormTargetDevice"], true, out requestTarget))
                    {
                        return requestTarget;
                    }
                    else
                    {
                        // An unrecognised FormTargetDevice value is rejected rather than ignored,
                        // and the error lists the accepted names joined with ", ".
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFormTargetDevice, null, string.Join<string>(", ", Enum.GetNames(typeof(FormTargetDevice))));
                    }
                }

                requestUserAgent = context.Request.UserAgent;
            }

            return GetTargetDevice(requestUserAgent);
        }

        /// <summary>
        /// Given a user agent, returns the targeted device,
        /// unless the device configuration cookie overrides it.
        /// </summary>
        /// <param name="userAgent">given user agent</param>
        /// <returns>Given context's targeted device - Phone, Tablet or Desktop</returns>
        public static FormTargetDevice GetTargetDevice(string userAgent)
        {
            FormTargetDevice deviceType = FormTargetDevice.Desktop;

            if (userAgent != null)
            {
                // The phone check runs before the tablet check, so an agent matching both, such as
                // an Android agent with "tablet" and "mobile", is treated as a phone.
                if (IsMobileBrowser(userAgent))
                {
                    deviceType = FormTargetDevice.Phone;
                }
                else if (IsTabletBrowser(userAgent))
                {
                    deviceType = FormTargetDevice.Tablet;
                }
            }

            HttpCookie cookie = CookieHelper.GetCookie("deviceConfigurationCookie");
            short cookieDevice;
            if (cookie != null && !string.IsNullOrEmpty(cookie.Value) && Int16.TryParse(cookie.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out cookieDevice) && Enum.IsDefined(typeof(FormTargetDevice), (FormTargetDevice)cookieDevice))
            {
                // A device configuration cookie holding a defined device number always overrides
                // the user-agent result, even one forced by the query string in the HttpContext
                // overload. The number is cast to the enum, so "1" maps to whichever member has
                // value 1; other values are ignored.
                deviceType = (FormTargetDevice)cookieDevice;
            }

            return deviceType;
        }

        /// <summary>
        /// Checks whether the URL has ".Download" in the target.
        /// </summary>
        /// <param name="uri">given URL</param>
        /// <returns>true: Given URL has ".Download" in the target; false: Not a Download URL.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is Okay")]
        public static bool DoesUrlHaveAssetDownloadTarget(Uri uri)
        {
            ArgumentValidator.ValidateForNotNull("uri", uri);

            string path = uri.AbsolutePath;

            if (path.Contains("/"))
            {
                string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.None);

                if (parts[parts.Length - 1].ToLowerInvariant().EndsWith(".download", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method to add querystring parameters to URL
        /// </summary>
        /// <param name="url">given url</param>
        /// <param name="name">name of the querystring</param>
        /// <param name="value">value of the querystring</param>
        /// <returns>url with the parameters in querystring</returns>
        public static string AppendQueryString(this string url, string name, string value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("url", url);

            // An existing "?" means parameters are already present, so "&" is used. Otherwise this
            // starts the query, for example "a.aspx" becomes "a.aspx?n=v".
            url += url.Contains("?") ? "&" : "?";
            name = HttpUtility.UrlEncode(name);
            value = HttpUtility.UrlEncode(value);
            url = url + name + "=" + value;
            return url;
        }

        /// <summary>
        /// Method that will decide whether the exception is a connection exception or not
        /// </summary>        
        /// <param name="ex">exception to be checked</param>
        /// <returns>true if the exception is connection error, otherwise false</returns>
        public static bool IsConnectionException(Exception ex)
        {
            WebException webEx = ex as WebException;
            if (webEx == null)
            {
                return false;
            }

            WebExceptionStatus status = ((WebException)ex).Status;
            if (status == WebExceptionStatus.ConnectFailure || status == WebExceptionStatus.NameResolutionFailure
                || status == WebExceptionStatus.ConnectionClosed || status == WebExceptionStatus.Timeout)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Encodes a byte array to a url acceptable string.
        /// </summary>
        /// <param name="input">The byte array to be encoded</param>
        /// <returns>Encoded string</returns>
        public static string EncodeToBase64Url(byte[] input)
        {
            // This gives a URL-safe Base64 form with padding removed: a 1-byte input gives 2
            // characters instead of "xx==".
            return Convert.ToBase64String(input).Replace("=", string.Empty).Replace("+", "-").Replace("/", "_");
        }

        /// <summary>
        /// Set max connection limit.
        /// </summary>
        /// <param name="request">previous value of connection limit</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "This is Okay")]
        public static void SetHttpRequestLimit(ref HttpWebRequest request)
        {
            // This applies to the request's ServicePoint, which .NET shares per host, so the limit
            // affects every request to that host.
            request.ServicePoint.ConnectionLimit = ApplicationSettings.OutgoingHttpConnectionLimit;
        }

        /// <summary>
        /// Removes the FormsRootFolderPath from the URL. First covers differnet case scenarios, as its lowered already for reoving the path.
        /// That means that the uri.AbsolutePath might not contain the path at all. This caters such scenarios.
        /// </summary>
        /// <param name="uri">URI</param>
        /// <returns>URI or URI path after removing the FormsRootPathFolder.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Its required")]
        private static string RemoveFormsRootFolderPath(Uri uri)
        {
            string displayFormNameWithWorkspaceName = string.Empty;
            // An empty root would make Replace throw, so the lowered path is used unchanged.
            if (string.IsNullOrEmpty(FormConstants.FormsRootFolderFullPath))
            {
                displayFormNameWithWorkspaceName = uri.AbsolutePath.ToLowerInvariant();
            }
            else
            {
                // Both sides are lowered so the root is removed whatever the request's casing.
                // Every occurrence is removed, not only the leading one.
                displayFormNameWithWorkspaceName = uri.AbsolutePath.ToLowerInvariant().Replace(FormConstants.FormsRootFolderFullPath.ToLowerInvariant(), string.Empty);
            }

            return displayFormNameWithWorkspaceName;
        }
    }
}
