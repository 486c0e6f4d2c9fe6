using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.FormsServer.Html.Constants
{
    /// <summary>
    /// Placeholders and helpers the form, control and event deployers share.
    /// </summary>
    public static class GeneralConstants
    {
        #region Placeholders

        /// <summary>
        /// Where the call of the next batch of an event goes.
        /// </summary>
        public const string NextBatchMethodCallPlaceholder = "@NextBatchMethodCall@";

        /// <summary>
        /// Where the callback name of the next batch of an event goes.
        /// </summary>
        public const string NextBatchMethodCallBackPlaceholder = "@NEXT_BATCH_REF@";

        /// <summary>
        /// Where the name of the batch method goes.
        /// </summary>
        public const string BatchMethodNamePlaceholder = "@BATCH_NAME@";

        /// <summary>
        /// Where the call of the batch that runs when condition {0} is false goes.
        /// </summary>
        public const string BeginConditionIdeaholder = "@ALTERNATE_BATCH_NAME_{0}@";

        /// <summary>
        /// Where the call of the Else branch of condition {0} goes.
        /// </summary>
        public const string ElseConditionIdeaHolder = "@ElseCondition{0}@";

        /// <summary>
        /// Where the callback of the Else branch of condition {0} goes.
        /// </summary>
        public const string ElseConditionIdeaHolderForCallBacks = "@ElseConditionCallBack{0}@";

        /// <summary>
        /// Where the layouts of condition {0} are resumed.
        /// </summary>
        public const string ResumeLayouIdeaholder = "@BATCH_RESUME_LAYOUT_{0}@";

        /// <summary>
        /// The language of the strings that have no translation.
        /// </summary>
        public const string DefaultLanguage = "Default";

        #endregion

        /// <summary>
        /// The height a label takes at least.
        /// </summary>
        private const double MinimumLabelHeight = 20;

        private static readonly DateTime JavaScriptEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Makes a name usable in a script identifier: every character that is not a letter, a
        /// digit or an underscore becomes an underscore ("Save data" gives "Save_data").
        /// </summary>
        public static string ReplaceCharacters(this string name)
        {
            return string.IsNullOrEmpty(name) ? name : Regex.Replace(name, "[^A-Za-z0-9_]", "_");
        }

        /// <summary>
        /// Makes an id (a GUID) usable as a script identifier: the hyphens go and an underscore
        /// leads, as an id can start with a digit.
        /// </summary>
        public static string ReplaceGuid(string id)
        {
            return "_" + (id ?? string.Empty).Replace("-", string.Empty);
        }

        /// <summary>
        /// Gives the name of the key constant (Ext.event.Event) of a key: digits are spelled out,
        /// other keys keep their name.
        /// </summary>
        public static string ReplaceKey(string key)
        {
            string[] digits = { "ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };
            return key != null && key.Length == 1 && char.IsDigit(key[0]) ? digits[key[0] - '0'] : key;
        }

        /// <summary>
        /// Gives the id of the localised string of a form-level property (e.g. "formtitle"), or an
        /// empty string when the form has none.
        /// </summary>
        public static string GetStringMapping(StringMappingEntityCollection stringMappings, string property)
        {
            StringMappingEntity mapping = stringMappings == null ? null : stringMappings.FirstOrDefault(item => string.Equals(item.Property, property, StringComparison.OrdinalIgnoreCase));
            return mapping == null ? string.Empty : mapping.StringId;
        }

        /// <summary>
        /// Gives the id of the localised string of a property of a control (e.g. "text"), or an
        /// empty string when the control has none.
        /// </summary>
        public static string GetStringMapping(StringMappingEntityCollection stringMappings, string controlId, string property)
        {
            StringMappingEntity mapping = stringMappings == null ? null : stringMappings.FirstOrDefault(item => item.ControlID == controlId && string.Equals(item.Property, property, StringComparison.OrdinalIgnoreCase));
            return mapping == null ? string.Empty : mapping.StringId;
        }

        /// <summary>
        /// Converts a colour of the form definition ("#AARRGGBB", "#RRGGBB" or a name such as
        /// "Transparent") into a CSS colour: opaque colours as "#RRGGBB", others as rgba().
        /// </summary>
        public static string ConvertColor(string color)
        {
            if (string.IsNullOrEmpty(color))
            {
                return string.Empty;
            }

            if (color.StartsWith("#", StringComparison.Ordinal) && color.Length == 9)
            {
                int alpha = int.Parse(color.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (alpha == 255)
                {
                    return "#" + color.Substring(3);
                }

                return string.Format(
                    CultureInfo.InvariantCulture,
                    "rgba({0}, {1}, {2}, {3})",
                    int.Parse(color.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                    int.Parse(color.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                    int.Parse(color.Substring(7, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                    Math.Round(alpha / 255.0, 2).ToString(CultureInfo.InvariantCulture));
            }

            return color.StartsWith("#", StringComparison.Ordinal) ? color : color.ToLowerInvariant();
        }

        /// <summary>
        /// Gives the CSS text of a font.
        /// </summary>
        public static string GetStyle(string fontName, string fontSize, string color, bool bold, bool italic, bool underline, bool strikeout, bool overline)
        {
            var style = new StringBuilder();
            style.AppendFormat(CultureInfo.InvariantCulture, "font-family:{0}; font-size:{1}px; ", fontName, fontSize);
            if (!string.IsNullOrEmpty(color))
            {
                style.AppendFormat(CultureInfo.InvariantCulture, "color:{0}; ", color);
            }

            style.Append(bold ? "font-weight:bold; " : "font-weight:normal; ");
            style.Append(italic ? "font-style:italic; " : "font-style:normal; ");

            string decoration = (underline ? " underline" : string.Empty) + (strikeout ? " line-through" : string.Empty) + (overline ? " overline" : string.Empty);
            style.Append("text-decoration:" + (decoration.Length > 0 ? decoration.Trim() : "none") + ";");
            return style.ToString();
        }

        /// <summary>
        /// Gives the data type (Forms.Constants.TYPE) that a value of the given source is read as.
        /// </summary>
        public static string DetermineControlType(ParameterSource source)
        {
            switch (source)
            {
                case ParameterSource.Form:
                    return "CONTROL";
                case ParameterSource.FormVariable:
                    return "FORM_VARIABLE";
                case ParameterSource.Session:
                case ParameterSource.CustomSession:
                    return "SERVER_VARIABLE";
                case ParameterSource.SecureSession:
                    return "SECURE_SESSION";
                default:
                    return "INLINE";
            }
        }

        /// <summary>
        /// Gives the data type (Forms.Constants.TYPE) that a named value is read as: a control or
        /// a form variable of the form, else a session variable when isSessionVariable, else
        /// inline text.
        /// </summary>
        public static string DetermineControlType(string name, Form form, bool isSessionVariable = false)
        {
            if (!string.IsNullOrEmpty(name) && form != null)
            {
                if (form.GetFormControl(name) != null)
                {
                    return "CONTROL";
                }

                if (form.FormVariables != null && form.FormVariables.Exists(variable => variable.Identity != null && variable.Identity.Name == name))
                {
                    return "FORM_VARIABLE";
                }
            }

            return isSessionVariable ? "SERVER_VARIABLE" : "INLINE";
        }

        /// <summary>
        /// Gives the data type (Forms.Constants.TYPE) of a value of the given source.
        /// </summary>
        public static string GetParameterSourceIndicator(this ParameterSource source)
        {
            return DetermineControlType(source);
        }

        /// <summary>
        /// Makes text safe inside a quoted script string.
        /// </summary>
        public static string FormatText(this string text)
        {
            string escaped = JavaScriptCodeGenerator.EscapeJSSpecialCharacters(text);
            return escaped == null ? string.Empty : escaped.Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Gives the script that shows an error message; message is a script expression.
        /// </summary>
        public static string GetErrorMessage(string message)
        {
            return "Forms.MessageHelper.DisplayAlert(Forms.Constants.PRODUCT_NAME, " + message + ");";
        }

        /// <summary>
        /// Gives the height a label takes: its own, but at least the minimum label height.
        /// </summary>
        public static double SetLabelHeight(this double height)
        {
            return Math.Max(height, MinimumLabelHeight);
        }

        /// <summary>
        /// Gives the URL of the site root seen from a deployed form: the form folder of the
        /// default site is the root, those of other sites are one level below it.
        /// </summary>
        public static string GetRelativeRootUrl(bool isDefaultSite)
        {
            return isDefaultSite ? string.Empty : "../";
        }

        /// <summary>
        /// Gives the URL of an image of the asset store (served from DeployedImages).
        /// </summary>
        public static string GetDeployedImagesPath(bool isDefaultSite, string imageName)
        {
            return GetRelativeRootUrl(isDefaultSite) + "DeployedImages/" + UrlEncode(imageName);
        }

        /// <summary>
        /// Gives the URL of an image shipped with the forms (the Images folder).
        /// </summary>
        public static string GetFullImagePathFromBaseImageUrl(bool isDefaultSite, string imageName)
        {
            return GetRelativeRootUrl(isDefaultSite) + "Images/" + imageName;
        }

        /// <summary>
        /// Encodes a name for a URL path (spaces as %20).
        /// </summary>
        public static string UrlEncode(string text)
        {
            return HttpUtility.UrlPathEncode(text);
        }

        /// <summary>
        /// Gives a date as the milliseconds since 1970-01-01 (UTC) that a script Date takes.
        /// </summary>
        public static string ConvertToJavaScriptMilliseconds(DateTime dateTime)
        {
            return Math.Round((dateTime.ToUniversalTime() - JavaScriptEpoch).TotalMilliseconds).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gives a date in ISO form (yyyy-MM-ddTHH:mm:ss).
        /// </summary>
        public static string ConvertDateTimeToIsoDateString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The properties of a control that have localised strings.
    /// </summary>
    public static class StringMappingValueElements
    {
        public const string Text = "text";
    }

    /// <summary>
    /// The layouts of a cell (Cell.CellLayout).
    /// </summary>
    public static class CellLayout
    {
        public const short Std = 0;
    }

    /// <summary>
    /// The orientations of a cell (Cell.Orientation).
    /// </summary>
    public static class CellOrientation
    {
        public const short Vertical = (short)FormCellOrientation.Vertical;
        public const short Horizontal = (short)FormCellOrientation.Horizontal;
    }

    /// <summary>
    /// What a same page parameter carries.
    /// </summary>
    public enum ItemType
    {
        Display
    }
}
