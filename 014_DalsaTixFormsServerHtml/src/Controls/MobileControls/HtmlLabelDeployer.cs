namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.FormsServer.Html.Constants;

    /// <summary>
    /// Class HtmlLabelDeployer.
    /// </summary>
    public class HtmlLabelDeployer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the HtmlLabelDeployer class.
        /// </summary>
        /// <param name="formControl">
        /// The form control.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        public HtmlLabelDeployer(LabelControl formControl, Form form)
        {
            // Form is not validated and may be null. Only the control is required.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            this.FormControl = formControl;
            this.Form = form;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets FormControl.
        /// </summary>
        protected LabelControl FormControl { get; set; }

        /// <summary>
        /// Gets or sets Form.
        /// </summary>
        protected Form Form { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the style settings.
        /// </summary>
        /// <param name="formControl">
        /// The form Control.
        /// </param>
        /// <param name="fontInfo">
        /// The font Info.
        /// </param>
        /// <param name="alignment">
        /// The text Alignment.
        /// </param>
        /// <param name="additionalStyleSettings">
        /// Additional font settings
        /// </param>
        /// <returns>
        /// The get style settings.
        /// </returns>
        public string GetStyleSettings(
            FormControl formControl, FontInfo fontInfo, TextAlignment alignment, string additionalStyleSettings)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            string styleSettings = string.Empty;

            // Library styling applies only to the "Default" style. A library source with a null
            // font yields an empty string.
            if (formControl.Style == "Default" && formControl.StyleSource == StyleSource.Library)
            {
                if (fontInfo != null)
                {
                    styleSettings = this.GetStyle(
                        fontInfo.Name, 
                        fontInfo.Size, 
                        GeneralConstants.ConvertColor(fontInfo.Color), 
                        fontInfo.Bold, 
                        fontInfo.Italic, 
                        fontInfo.Underline, 
                        fontInfo.Strikeout, 
                        fontInfo.Overline, 
                        alignment, 
                        additionalStyleSettings);
                }
            }
            else if (formControl.Style == "Default" && formControl.StyleSource == StyleSource.Css && fontInfo != null && !string.IsNullOrEmpty(fontInfo.CssClass))
            {
                // This yields the attribute text "class = name", without quotes around the class
                // name.
                styleSettings = string.Format(CultureInfo.InvariantCulture, "class = {0}", fontInfo.CssClass);
            }

            return styleSettings;
        }

        /// <summary>
        /// Gets the style settings.
        /// </summary>
        /// <param name="formControl">
        /// The form Control.
        /// </param>
        /// <param name="fontInfo">
        /// The font Info.
        /// </param>
        /// <param name="alignment">
        /// The text Alignment.
        /// </param>
        /// <param name="additionalStyleSettings">
        /// Additional font settings.
        /// </param>
        /// <returns>
        /// The get inline style.
        /// </returns>
        public string GetInlineStyle(FormControl formControl, FontInfo fontInfo, TextAlignment alignment, string additionalStyleSettings)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            string styleSettings = string.Empty;

            // Unlike GetStyleSettings, this ignores the Style name. Any library source with a font
            // yields inline CSS, and a CSS source always yields an empty string.
            if (formControl.StyleSource == StyleSource.Library && fontInfo != null)
            {
                styleSettings = this.GetStyle(
                    fontInfo.Name, 
                    fontInfo.Size, 
                    GeneralConstants.ConvertColor(fontInfo.Color), 
                    fontInfo.Bold, 
                    fontInfo.Italic, 
                    fontInfo.Underline, 
                    fontInfo.Strikeout, 
                    fontInfo.Overline, 
                    alignment, 
                    additionalStyleSettings);
            }

            return styleSettings;
        }

        /// <summary>
        /// Gets the style class
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <param name="fontInfo">The font Info.</param>
        /// <returns>The style class</returns>
        public string GetStyleClass(FormControl formControl, FontInfo fontInfo)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            string styleClass = string.Empty;

            // Returns the bare class name, or an empty string when the source is not CSS or no
            // class is set.
            if (formControl.StyleSource == StyleSource.Css && fontInfo != null && !string.IsNullOrEmpty(fontInfo.CssClass))
            {
                styleClass = string.Format(CultureInfo.InvariantCulture, "{0}", fontInfo.CssClass);
            }

            return styleClass;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the styles.
        /// </summary>
        /// <param name="fontName">
        /// Name of the font.
        /// </param>
        /// <param name="fontSize">
        /// Size of the font.
        /// </param>
        /// <param name="color">
        /// The color.
        /// </param>
        /// <param name="bold">
        /// if set to <c>true</c> [bold].
        /// </param>
        /// <param name="italic">
        /// if set to <c>true</c> [italic].
        /// </param>
        /// <param name="underline">
        /// if set to <c>true</c> [underline].
        /// </param>
        /// <param name="strikethrough">
        /// if set to <c>true</c> [strikethrough].
        /// </param>
        /// <param name="overLine">
        /// if set to <c>true</c> [over line].
        /// </param>
        /// <param name="alignment">
        /// The alignment.
        /// </param>
        /// <param name="additionalSettings">
        /// Additional font settings.
        /// </param>
        /// <returns>
        /// The get style.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Globalization", 
            "CA1308:NormalizeStringsToUppercase", 
            Justification = "Lower case is required!")]
        private string GetStyle(
            string fontName, 
            double fontSize, 
            string color, 
            bool bold, 
            bool italic, 
            bool underline, 
            bool strikethrough, 
            bool overLine, 
            TextAlignment alignment, 
            string additionalSettings)
        {
            string cssFilters = string.Empty;
            string fontStyle = string.Empty;
            string decorationStyle = string.Empty;

            // Neither bold nor italic gives "normal ". Both give "bold italic ". Each word keeps
            // its trailing space so the size follows directly.
            if (bold == false && italic == false)
            {
                fontStyle = "normal ";
            }
            else
            {
                if (bold)
                {
                    fontStyle = "bold ";
                }

                if (italic)
                {
                    fontStyle += "italic ";
                }
            }

            // Decorations combine in the same way. For example, underline with overline gives
            // "underline overline ", and none at all gives "none".
            if (underline == false && strikethrough == false && overLine == false)
            {
                decorationStyle = "none";
            }
            else
            {
                if (underline)
                {
                    decorationStyle = "underline ";
                }

                if (strikethrough)
                {
                    decorationStyle += "line-through ";
                }

                if (overLine)
                {
                    decorationStyle += "overline ";
                }
            }

            // The enum name is lower-cased to match the CSS keywords. For example, Center becomes
            // "center".
            string align = alignment.ToString().ToLowerInvariant();
            // For example, bold, size 12, font Arial and colour #000 give "font:bold 12px Arial
            // !important; color:#000 !important; ...". additionalSettings is appended raw at the
            // end.
            cssFilters =
                string.Format(CultureInfo.InvariantCulture,
                "font:{0}{1}px {2}  !important; color:{3} !important; text-decoration:{4} !important; text-align:{5} !important; {6}",
                fontStyle,
                fontSize,
                fontName,
                color,
                decorationStyle,
                align,
                additionalSettings);
            return cssFilters;
        }

        #endregion
    }
}
