/*
 * Builds the client-side JavaScript for a button on a generated HTML form. Deploy runs the base
 * deployment first and then DeployClientSideCode, which fills a createButton template and appends
 * statements in a fixed order: cause-validation, then either localized text or image content with
 * its style, then the CSS class, then the client event code. Server-side events are deployed last.
 * For image buttons the image URL is resolved from the store, a full URL or the base image URL.
 * When the button has no text and is not resized to fit, the image's own size is read and written
 * back onto the control before height and width are emitted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using EventDeployer = DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment.EventDeployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Deploys a button control. 
    /// </summary>
    public class ButtonControlDeployer : FormControlDeployer
    {
        #region Client Side Constants

        private readonly string ButtonJS = "\t\t\t var @ControlVarName@ = this.controlManager.createButton('@Name@', '@Id@'); " + Environment.NewLine;
        /// <summary>
        /// The whole format is wrapped in single quotes, so the result is a JavaScript string
        /// literal passed as the data argument of SetDataJS. The arguments are {0} CSS class, {1}
        /// inline style, {2} image source, {3} height and {4} width.
        /// </summary>
        private readonly string ButtonIconWithHeightWidthJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\" height=\"{3}\" width=\"{4}\"/></div>'";
        /// <summary>
        /// This is the same markup without height and width, used when the image size could not be
        /// read from disk or over the web.
        /// </summary>
        private readonly string ButtonIconJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\"/></div>'";
        /// <summary>
        /// {1} gets the lower-cased boolean, so the client receives the string 'true' or 'false'
        /// rather than a boolean literal.
        /// </summary>
        private readonly string SetCauseValidationJS = "{0}.setCauseValidation('{1}'); " + Environment.NewLine;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that initializes the deployer with appropriate form control.
        /// </summary>     
        /// <param name="cellOrientation"></param>
        /// <param name="formControl">Form control instance.</param>
        /// <param name="events">The events for the field to deploy.</param>
        /// <param name="form">Form instance to which the form control belongs.</param>
        /// /// <param name="theme">The theme associated with the form.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when formControl or formControl.Type are null.</exception>
        /// /// <exception cref="System.ArgumentOutOfRangeException">Thrown when formControl.Type is not equal to FormControlType.Button.</exception>
        public ButtonControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form,
          Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #endregion

        #region Publicly Callable API Methods

        /// <summary>
        /// Deploys a form control.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite"></param>
        /// <returns>Deployed form control.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite = false)
        {
            // The as cast yields null for any control that is not a ButtonControl, and
            // DeployClientSideCode then rejects the null through its argument check.
            var control = FormControl as ButtonControl;
            // The base deployment creates the output object, so it must run before any
            // button-specific code is added to it.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            this.DeployClientSideCode(formOutput, control, formTargetDevice, isDefaultSite);

            this.DeployServerSideEvents(formOutput, control);

            return formOutput;
        }

        #endregion

        #region Protected API Methods

        /// <summary>
        /// Deploys the visible and hidden state of the control using the hidden flag.
        /// </summary>
        /// <param name="formOutput">The form output for the page to return.</param>
        /// <param name="control">The associated control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(Deployer.DeployerOutput formOutput, FormControl control)
        {
            // Buttons use the variant that deploys both the visible and the hidden state, instead
            // of the base class's handling of the hidden flag.
            this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the client side event calls.
        /// </summary>
        /// <param name="formOutput">The form output for the page to return.</param> 
        /// <param name="eventsToCall">The events to call.</param>        
        /// <param name="formTargetDevice">the target device type.</param>
        /// <param name="eventName">The event name.</param>
        /// <param name="eventParameters">The parameters which are hooked up to the HTML element.</param>
        /// <param name="setupCode">The setup code to call prior to the calling of the events</param>
        /// <param name="eventDeployer">The event deployment engine used to make the calls.</param>        
        protected override void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, string eventParameters,
            string setupCode, EventDeployer eventDeployer)
        {
            // The arguments are checked here so that null or empty input fails with the argument's
            // name before any work is passed to the base class.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            base.DeployClientSideEventCalls(formOutput, eventsToCall, eventName, formTargetDevice, eventParameters, setupCode, eventDeployer);
        }

        /// <summary>
        /// Deploys the client side code related specifically to margins.
        /// </summary>
        /// <param name="formOutput">The output which will hold the deployment results.</param>
        /// <param name="control">The assoicated control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }

        #endregion # Protected Methods

        #region Private Methods

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The output which is being used to hold the results of the deployment.</param>
        /// <param name="control">The deployed form control object.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">Default Site or not</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", Justification = "this is fine")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, ButtonControl control, FormTargetDevice formTargetDevice, bool isDefaultSite = false)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Loading the template must come before the placeholder replacements, which act on the
            // loaded text. The Id gets a leading underscore, so Id 42 becomes '_42', and the Name
            // is trimmed.
            formOutput.ClientSideCode.LoadFromTemplate(this.ButtonJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name.Trim());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // style stays empty unless the inline-default case below applies. cssClass is set only
            // in the image branches, so a text-only button emits no class statement.
            string style = string.Empty;
            string cssClass = string.Empty;

            // The style string is built only when Style is exactly "Default" (an ordinal,
            // case-sensitive match), the style source is inline and a font exists.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Inline && control.Font != null)
            {
                style = GeneralConstants.GetStyle(control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold, control.Font.Italic, control.Font.Underline, control.Font.Strikeout, control.Font.Overline);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set causeValidation", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetCauseValidationJS, this.ControlVariableName, control.CausesValidation.ToString().ToLowerInvariant()), IndentLevel.Three);
            // The control's alignment value is converted through int into TextAlignment, and its
            // lower-cased name becomes the last SetLabelStyleJS argument.
            var textAlignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment), (int)control.TextAlignment);
            if (string.IsNullOrEmpty(control.ImagePath))
            {
                // The literal text is not embedded. The control's string-mapping key for "text" is
                // looked up, and the client resolves it at run time through GetLocaleString.
                string loc = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "text"));
                formOutput.ClientSideCode.AddCommentStatement("// Set Button text", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, loc), IndentLevel.Three);

                // A non-empty style can only come from the check above, which required Font to be
                // non-null, so the Font accesses below are reached only with a font.
                if (!string.IsNullOrEmpty(style))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), textAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                }
                else
                {
                    // Font is checked here too, because an empty style does not imply a font
                    // exists.
                    if (control.StyleSource == StyleSource.Class && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Three);
                    }
                }
            }
            else
            {
                // A non-empty ImagePath makes this an image button, with or without text.
                string physicalPath = string.Empty;

                // Store images without "://" are mapped under the deployed images path for the
                // current site kind.
                if (control.LoadFromStore)
                {
                    // Store images with a full URL (one containing "://") are used as given.
                    if (!control.ImagePath.Contains("://"))
                    {
                        physicalPath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, control.ImagePath);
                    }
                    else
                    {
                        physicalPath = control.ImagePath;
                    }
                }
                else
                {
                    // For images not taken from the store, any "/" means the path is used as
                    // given. A bare file name is resolved against the base image URL.
                    if (control.ImagePath.IndexOf("/", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        physicalPath = control.ImagePath;
                    }
                    else
                    {
                        physicalPath = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, control.ImagePath);
                    }
                }

                // When resized to fit, the size comes from the control, shrunk by 6 in height and
                // 12 in width. For example, Width 100 and Height 40 give height 34 and width 88 in
                // a free layout. Other layouts use width "100%".
                if (control.ResizeToFit && string.IsNullOrWhiteSpace(control.Text))
                {
                    cssClass = "ta-imagebutton";
                    var width = this.Form.FormLayout == FormLayout.Free ? (control.Width - 12).ToString(CultureInfo.InvariantCulture) : "100%";
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, cssClass, style, physicalPath, (control.Height - 6).ToString(CultureInfo.InvariantCulture), width)), IndentLevel.Three);
                }
                else if (string.IsNullOrWhiteSpace(control.Text))
                {
                    // The image counts as found unless both the local lookup and the web request
                    // fail.
                    var doesImageExists = true;
                    try
                    {
                        // This first tries the path as a server virtual path read from disk. Any
                        // exception from mapping, parsing or loading falls through to fetching the
                        // same path as a URL.
                        var imagePath = HttpContext.Current.Server.MapPath(physicalPath);
                        SetHeightAndWidthUsingImage(control, imagePath);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            // The response and the decoded image are disposed after their width
                            // and height are copied onto the control.
                            var req = WebRequest.Create(physicalPath);
                            using (var response = req.GetResponse())
                            using (Image img = Image.FromStream(response.GetResponseStream()))
                            {
                                control.Width = img.Size.Width;
                                control.Height = img.Size.Height;
                            }
                        }
                        catch (Exception)
                        {
                            // Neither lookup produced a size, so the icon is emitted without
                            // height and width and the control keeps its designed size.
                            doesImageExists = false;
                        }
                    }

                    cssClass = "ta-imagebutton";
                    // SetHeightAndWidth receives the control's size, which the lookup above may
                    // have just replaced with the image's own dimensions.
                    this.SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.Three);
                    if (doesImageExists)
                    {
                        double width = control.Width;
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, cssClass, style, physicalPath, control.Height.ToString(CultureInfo.InvariantCulture), width.ToString(CultureInfo.InvariantCulture))), IndentLevel.Three);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconJS, cssClass, style, physicalPath)), IndentLevel.Three);
                    }
                }
                else
                {
                    // This is the text-plus-image case. The text goes through SetDataJS as a
                    // locale lookup, and the image goes through SetIconJS.
                    cssClass = "ta-imagetextbutton";
                    string loc = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "text"));
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon with text", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, loc), IndentLevel.Three);
                    if (control.LoadFromStore)
                    {
                        // For store images the third argument is a JavaScript fragment
                        // concatenating a client-generated GUID. Other images pass an empty
                        // string.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName, physicalPath, "+Forms.Common.Common.GenerateGUID()"), IndentLevel.Three);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName, physicalPath, string.Empty), IndentLevel.Three);
                    }

                    if (!string.IsNullOrEmpty(style))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), textAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                    }
                    else
                    {
                        // Font is checked again because an empty style does not imply that a font
                        // exists.
                        if (control.StyleSource == StyleSource.Class && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                        {
                            formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Three);
                        }
                    }
                }
            }

            // Only the image branches set cssClass, to "ta-imagebutton" or "ta-imagetextbutton".
            if (!string.IsNullOrEmpty(cssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Button CSS class", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, cssClass), IndentLevel.Three);
            }

            // Event code is emitted after every property statement, so handlers are attached to a
            // fully configured button.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // This runs last, once all of this control's statements have been added under its
            // variable name.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);

        }

        /// <summary>
        /// Overwrites the control's Width and Height with the image's size. For an existing .svg
        /// file it reads the root width and height attributes, removing "px" and "pt", so "120px"
        /// becomes 120. It replaces the size only when both values are positive; otherwise the
        /// control is left unchanged. Any other path, including a missing .svg, goes to
        /// Image.FromFile, whose exceptions reach the caller's fallback to a web request.
        /// </summary>
        private static void SetHeightAndWidthUsingImage(ButtonControl control, string path)
        {
            if (File.Exists(path) && path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                // DTDs are parsed, but with no XmlResolver external resources are not fetched, and
                // entity expansion is capped at 1,048,576 characters.
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Parse,
                    XmlResolver = null,
                    MaxCharactersFromEntities = 1024 * 1024
                };

                XDocument doc;
                using (var reader = XmlReader.Create(path, settings))
                {
                    doc = XDocument.Load(reader);
                }

                XElement root = doc.Root;

                double width = 0;
                double height = 0;
                if (root.Attribute("width") != null)
                {
                    // Units other than px and pt, such as "50%" or "10em", stay in the string.
                    // float.Parse then throws, which sends the caller to the web-request fallback.
                    width = float.Parse(root.Attribute("width").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                if (root.Attribute("height") != null)
                {
                    height = float.Parse(root.Attribute("height").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                if (width > 0 && height > 0)
                {
                    control.Width = width;
                    control.Height = height;
                }
            }
            else
            {
                // A missing file or a format that GDI+ cannot decode throws here and is handled by
                // the caller.
                using (Image img = Image.FromFile(path))
                {
                    control.Width = img.Size.Width;
                    control.Height = img.Size.Height;
                }
            }
        }

        #endregion
    }
}
