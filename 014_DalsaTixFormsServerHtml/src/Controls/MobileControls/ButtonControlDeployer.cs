/*
 * Generates the client-side JavaScript for a button on a mobile form: the creation call, the
 * validation flag, text or image icon, and styling. DeployClientSideCode builds this script in a
 * fixed order and finishes with the event code. DeployClientSideEventCalls writes each event's
 * wrapper function. For tap events it can nest the body inside a validation guard and a
 * confirmation dialog, then closes those blocks in reverse order and appends the batched
 * server-call output after the wrapper. For image-only buttons the control's Width and Height are
 * overwritten with the measured image size. The size comes from a local file, from the asset store
 * when that file is missing, or, if either throws, from downloading the image URL.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;

#endregion

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    /// The Mobile Button Control Deployer.
    /// </summary>
    public class ButtonControlDeployer : Html.Controls.ButtonControlDeployer
    {
        #region Constants
        /// <summary>
        /// Format for reading a confirmation message from form data. {0} is the message value and
        /// {1} the type name returned by GeneralConstants.DetermineControlType, e.g. message m1
        /// with type X yields this.dataHelper.retrieveData('m1', Forms.Constants.TYPE.X).
        /// </summary>
        private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// Client-side name of the form object, passed as the second argument to ValidMobileForm in
        /// the validation guard.
        /// </summary>
        private const string ThisForm = "thisForm";
        #endregion

        #region Fields
        /// <summary>
        /// Icon markup with explicit size: {0} CSS class, {1} inline style, {2} image URL, {3}
        /// height, {4} width. The outer single quotes make the result a JavaScript string literal
        /// used as the button data.
        /// </summary>
        private readonly string ButtonIconWithHeightWidthJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\" height=\"{3}\" width=\"{4}\"/></div>'";
        /// <summary>
        /// Creation template whose @-delimited placeholders are replaced in DeployClientSideCode;
        /// the variable it declares is the name every later statement calls methods on.
        /// </summary>
        private readonly string ButtonJS = "\t\t\t var @ControlVarName@ = this.controlManager.createButton('@Name@', '@Id@'); " + Environment.NewLine;
        /// <summary>
        /// Same icon markup as ButtonIconWithHeightWidthJS but without size attributes, used when
        /// the image could not be measured.
        /// </summary>
        private readonly string ButtonIconJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\"/></div>'";
        /// <summary>
        /// The flag is emitted inside quotes, so the script receives the string 'true' or 'false'
        /// rather than a boolean.
        /// </summary>
        private readonly string SetCauseValidationJS = "{0}.setCauseValidation('{1}'); " + Environment.NewLine;
        /// <summary>
        /// The trailing space keeps this base label class separate from the appended per-control
        /// class, e.g. x-button-label button1Css.
        /// </summary>
        private readonly string buttonLabelCls = "x-button-label ";

        // Event Variables
        private readonly string EventVariableDeclaration = "var {0} = function ({1})";
        /// <summary>
        /// Doubled braces are format escapes. With variable button1 this produces
        /// if(ValidMobileForm(button1, thisForm)) { and the block stays open until
        /// DeployClientSideEventCalls closes it after the event body.
        /// </summary>
        private readonly string MobileCausesValidationDeclaration = "if(ValidMobileForm({0}, {1})) {{";
        /// <summary>
        /// Opens a confirmation callback and an if on the 'yes' answer, leaving two braces and the
        /// Confirm call's parenthesis open. The closing }}); statement in
        /// DeployClientSideEventCalls must be emitted under exactly the same conditions, or the
        /// generated script is unbalanced.
        /// </summary>
        private readonly string ConfirmBoxDeclaration = "Forms.MessageHelper.Confirm(Forms.Constants.PRODUCT_NAME, @ConfirmMessage@,function(confirm_result){" +
                                                                       Environment.NewLine + "if(confirm_result=='yes'){" + Environment.NewLine;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">
        /// The formCellInfo.
        /// </param>
        /// <param name="formControl">
        /// The formControl.
        /// </param>
        /// <param name="events">
        /// The events of the form.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        /// <param name="theme">
        /// The theme.
        /// </param>
        /// <param name="formTargetDevice">
        /// The form target device.
        /// </param>
        public ButtonControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Checked before ControlType is read below.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);

            if (formControl.ControlType == FormControlType.Button)
            {
                // For plain buttons the percentage width is copied from the absolute Width, e.g.
                // Width 50 gives PercentageWidth 50, and this value is later passed to
                // SetHeightAndWidth for image-only buttons.
                this.FormControl.PercentageWidth = this.FormControl.Width;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Deploys the client side code for a control's event bindings.
        /// </summary>
        /// <param name="formOutput">
        /// The container for the resulting output.
        /// </param>
        /// <param name="eventsToCall">
        /// The events to call.
        /// </param>
        /// <param name="eventName">
        /// The name of the event to deploy, server side actions are added as callbacks to this.
        /// </param>
        /// <param name="formTargetDevice">
        /// The form Target Device.
        /// </param>
        /// <param name="eventParameters">
        /// The event parameters.
        /// </param>
        /// <param name="setupCode">
        /// The setup Code.
        /// </param>
        /// <param name="eventDeployer">
        /// The event Deployer.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown if <paramref name="eventName"/> is null or empty.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="formOutput" /> or <paramref name="eventsToCall" /> is null.
        /// </exception>
        protected override void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, string eventParameters, string setupCode, EventDeployer eventDeployer)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            // An empty eventsToCall is allowed; it is handled below by the success-callback and
            // ActionsCompleted paths.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            // Validation guards, confirmation dialogs and the manual ActionsCompleted event are
            // emitted only for tap events; other events get just the wrapper function and any
            // batch calls.
            var isTapEvent = eventDeployer is TapEventDeployer;

            // Declare wrapping function
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, this.EventVariableDeclaration, eventName, eventParameters));

            // Opens the guard at four tabs. Its closing brace is added near the end under the same
            // CausesValidation and tap checks, so both sides must change together.
            if (this.FormControl is ButtonControl && ((ButtonControl)this.FormControl).CausesValidation)
            {
                if (isTapEvent)
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.MobileCausesValidationDeclaration, this.ControlVariableName, ThisForm), IndentLevel.FourTabs);
                }
            }

            if (this.FormControl is ButtonControl)
            {
                var control = (ButtonControl)this.FormControl;
                // A dialog needs Show, a tap event and a non-empty Message; an empty message skips
                // the dialog without notice.
                if (control.Confirmation.Show)
                {
                    if (isTapEvent)
                    {
                        if (!string.IsNullOrEmpty(control.Confirmation.Message))
                        {
                            // The literal result INLINE selects a localized string; any other
                            // result is used as the TYPE name for reading the message value from
                            // form data.
                            var confirmMessage = GeneralConstants.DetermineControlType(control.Confirmation.Message, Form, false);

                            var enumMessage = string.Empty;
                            if (confirmMessage == "INLINE")
                            {
                                // Inline messages are looked up in the form's string mappings by
                                // this control's Id and the key confirmationmessage, then resolved
                                // at runtime by GetLocaleString.
                                enumMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, FormControl.Id, "confirmationmessage"));
                            }
                            else
                            {
                                enumMessage = string.Format(CultureInfo.InvariantCulture, GetControlValue, control.Confirmation.Message, confirmMessage);
                            }

                            // ReplaceCodePlaceholder works on code already emitted, so the
                            // statement must be added before the placeholder is replaced.
                            formOutput.ClientSideCode.AddCodeStatement(ConfirmBoxDeclaration, IndentLevel.FourTabs);
                            formOutput.ClientSideCode.ReplaceCodePlaceholder("@ConfirmMessage@", enumMessage);
                        }
                    }
                }
            }

            // Batch call output is collected separately and appended only after the wrapper
            // function is closed, so it lands after the generated event function rather than
            // inside it.
            var eventsAndFormJS = new DeployerOutput();
            // If no server side actions were provided still need to the call the success method.
            if (eventsToCall != null)
            {
                if (eventsToCall.Count > 0)
                {
                    // With at least one action, the batch deployer generates the calls; it
                    // receives formOutput as well as returning its own output.
                    eventsAndFormJS = EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName, this.FormControl, this.Form, this.ControlEvents, formTargetDevice, setupCode, eventDeployer);
                }
                else if (eventDeployer != null && eventDeployer.AlwaysDeployOnSuccessCallback())
                {
                    // With no actions, deployers that ask for it still get their success callback,
                    // inlined directly inside the wrapper.
                    formOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetClientBatchOnSuccessCallbackCode(), IndentLevel.FourTabs);
                }

                // If no events are enabled should fire event manually, eg like no events or if no enabled events are set 
                // which means that there is no server side action to wait for 
                if (this.FormControl is ButtonControl)
                {
                    // Nothing server-side is awaited when the collection is empty or has no
                    // enabled events, so a tap raises ActionsCompleted itself. The statement sits
                    // inside any open confirmation and validation blocks and refers to userData,
                    // which the wrapper's parameters must supply.
                    if (eventsToCall.Count == 0 || !HasEnabledEvents(eventsToCall))
                    {
                        if (isTapEvent)
                        {
                            formOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('ActionsCompleted', userData);", IndentLevel.FiveTabs);
                        }
                    }
                }
            }

            // End confirmation message if statement
            if (this.FormControl is ButtonControl)
            {
                var control = (ButtonControl)FormControl;
                if (control.Confirmation.Show)
                {
                    if (isTapEvent)
                    {
                        if (!string.IsNullOrEmpty(control.Confirmation.Message))
                        {
                            // Closes the if and callback opened by ConfirmBoxDeclaration plus the
                            // Confirm call's parenthesis. This string is not passed through
                            // string.Format, so its braces are emitted literally.
                            formOutput.ClientSideCode.AddCodeStatement("}}); // closing confirm Message", IndentLevel.FourTabs);
                        }
                    }
                }
            }

            // End causes validation if statement
            if (this.FormControl is ButtonControl && ((ButtonControl)this.FormControl).CausesValidation)
            {
                if (isTapEvent)
                {
                    // Closes the ValidMobileForm guard; the confirmation block is closed first
                    // because it was opened inside the guard.
                    formOutput.ClientSideCode.AddCodeStatement("} // Causes Validation", IndentLevel.FourTabs);
                }
            }

            // The wrapper is closed before the batch output is appended on the next line.
            formOutput.ClientSideCode.EndMethod(eventName);

            formOutput.ClientSideCode.AppendToCode(eventsAndFormJS.ClientSideCode.Code.ToString());
        }

        /// <summary>
        /// Deploys the margin information for the control client side.
        /// </summary>
        /// <param name="formOutput">
        /// Object containing deployment information being output.
        /// </param>
        /// <param name="control">
        /// The control being deployed.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="formOutput" /> or <paramref name="control" /> are null.
        /// </exception>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Margins are written in top, right, bottom, left order with invariant formatting, so
            // a margin like 2.5 is emitted with a period on any server culture.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.ThreeTabs);
        }

        /// <summary>
        /// Deploys the client side code to create a control.
        /// </summary>
        /// <param name="formOutput">
        /// The container for the resulting output.
        /// </param>
        /// <param name="control">
        /// The control to deploy the code for.
        /// </param>
        /// <param name="formTargetDevice">
        /// The target device type being deployed to.
        /// </param>
        /// <param name="isDefaultSite">
        /// Whether or not the site being deployed to is the default site.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", Justification = "This is fine")]
        protected override void DeployClientSideCode(FormControlDeployerOutput formOutput, ButtonControl control, FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            formOutput.ClientSideCode.LoadFromTemplate(this.ButtonJS);
            // The Id gets an underscore prefix, e.g. Id 42 becomes _42, and the name is trimmed of
            // surrounding whitespace.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name.Trim());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            // collectiveStyle holds inline CSS built from the font and classStyle a class for
            // image buttons; each stays empty unless a branch fills it, and an empty value skips
            // the related output.
            string collectiveStyle = string.Empty;
            string classStyle = string.Empty;
            // Inline font styling applies only when the style is exactly Default, the source is
            // Font and a font exists; CssClass sources are handled separately further down.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Font && control.Font != null)
            {
                collectiveStyle = GeneralConstants.GetStyle(control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold, control.Font.Italic, control.Font.Underline, control.Font.Strikeout, control.Font.Overline);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set causeValidation", IndentLevel.ThreeTabs);
            // bool.ToString gives True or False, lowered here to the JavaScript spelling.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetCauseValidationJS, this.ControlVariableName, control.CausesValidation.ToString().ToLowerInvariant()), IndentLevel.ThreeTabs);

            // Converts the alignment through its integer value into TextAlignment; its lowered
            // name is used by the icon-with-text style class.
            var enumAlignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment), (int)control.TextAlignment);

            // Without an image path the button is text only; otherwise it becomes an image sized
            // to fit, an image only, or an image with text.
            if (string.IsNullOrEmpty(control.ImagePath))
            {
                // Button text is not emitted directly. The string mapping for this control's text
                // key is looked up and resolved at runtime with GetLocaleString.
                var enumTextMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, FormControl.Id, "text"));

                formOutput.ClientSideCode.AddCommentStatement("// Set Button text", IndentLevel.ThreeTabs);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, enumTextMessage), IndentLevel.ThreeTabs);

                if (!string.IsNullOrEmpty(collectiveStyle))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.ThreeTabs);
                    // Creates a per-control class named after the variable plus Css, e.g.
                    // button1Css, from the font settings and alignment. It then sets that class on
                    // the button and on its label.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.CreateStyleClassJS,
                            this.ControlVariableName + "Css",
                            control.Font.Name,
                            control.Font.Size,
                            GeneralConstants.ConvertColor(control.Font.Color),
                            control.Font.Bold.ToString().ToLowerInvariant(),
                            control.Font.Italic.ToString().ToLowerInvariant(),
                            control.Font.Underline.ToString().ToLowerInvariant(),
                            control.Font.Strikeout.ToString().ToLowerInvariant(),
                            control.Font.Overline.ToString().ToLowerInvariant(),
                            control.TextAlignment.ToString().ToLowerInvariant()),
                        IndentLevel.ThreeTabs);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, this.ControlVariableName + "Css"), IndentLevel.ThreeTabs);

                    // Update button label psuedo-element to use color set above
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, this.SetLabelClsJS, this.ControlVariableName, this.buttonLabelCls + this.ControlVariableName + "Css"),
                        IndentLevel.ThreeTabs);
                }
                else if (control.StyleSource == StyleSource.CssClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    // Without inline font styling, a named CSS class from the font is created and
                    // applied instead; with neither, no style statements are emitted.
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.ThreeTabs);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.CreateCssClassJS, control.Font.CssClass), IndentLevel.ThreeTabs);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.ThreeTabs);
                }
            }
            else
            {
                var imageUrl = string.Empty;

                // Store images without a full URL go through the deployed images path. Other
                // images are kept as given when they contain a slash and built from the base image
                // URL otherwise, e.g. logo.png is expanded while img/logo.png is kept.
                if (control.LoadFromStore)
                {
                    // Store images that already hold a full URL ("://") are used as given.
                    if (!control.ImagePath.Contains("://"))
                    {
                        imageUrl = GeneralConstants.GetDeployedImagesPath(isDefaultSite, control.ImagePath);
                    }
                    else
                    {
                        imageUrl = control.ImagePath;
                    }
                }
                else
                {
                    if (control.ImagePath.IndexOf("/", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        imageUrl = control.ImagePath;
                    }
                    else
                    {
                        imageUrl = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, control.ImagePath);
                    }
                }

                // Resize-to-fit applies only when the button has no visible text; whitespace-only
                // text counts as none.
                if (control.ResizeToFit && string.IsNullOrWhiteSpace(control.Text))
                {
                    classStyle = "ta-imagebutton";

                    // The icon is sized inside the control: width minus 12 and height minus 6,
                    // e.g. a 112 by 40 button gives 100 and 34. Vertically scrolling layouts use
                    // 100% width instead.
                    var width = this.Form.FormLayout != FormLayout.ScrollVertically ? (control.Width - 12).ToString(CultureInfo.InvariantCulture) : "100%";

                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.ThreeTabs);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetDataJS,
                        this.ControlVariableName,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.ButtonIconWithHeightWidthJS,
                            classStyle,
                            collectiveStyle,
                            imageUrl,
                            (control.Height - 6).ToString(CultureInfo.InvariantCulture),
                            width)),
                        IndentLevel.ThreeTabs);
                }
                else if (string.IsNullOrWhiteSpace(control.Text))
                {
                    // Measuring overwrites the control's Width and Height, first from the images
                    // output folder, then from the asset store for store images without a local
                    // file. Any exception falls back to downloading imageUrl.
                    var isImageLoaded = true;
                    try
                    {
                        var imagePath = FileAccessor.GetImagesOutputFolder + control.ImagePath;
                        // A missing local file leaves the size unchanged, so the store lookup
                        // below may still set it.
                        SetHeightAndWidthUsingImage(control, imagePath);
                        if (control.LoadFromStore && !File.Exists(imagePath))
                        {
                            // The store lookup runs after the local attempt and only for store
                            // images whose local file is missing.
                            this.LoadImageFromStore(control.ImagePath, control);
                        }
                    }
                    catch (Exception)
                    {
                        try
                        {
                            // Downloads the resolved URL to read its pixel size; the response,
                            // stream and image are each disposed when the using blocks end.
                            var webRequest = WebRequest.Create(imageUrl);
                            using (var webResponse = webRequest.GetResponse())
                            using (var stream = webResponse.GetResponseStream())
                            using (var image = Image.FromStream(stream))
                            {
                                control.Width = image.Size.Width;
                                control.Height = image.Size.Height;
                            }
                        }
                        catch (Exception)
                        {
                            // Failure of both attempts only drops the size attributes from the
                            // icon markup; the control keeps whatever Width and Height it had.
                            isImageLoaded = false;
                        }
                    }

                    classStyle = "ta-imagebutton";
                    // Receives the control's dimensions after any measurement above, so the
                    // emitted size follows the image's pixel size when one was found.
                    this.SetHeightAndWidth(
                        formOutput,
                        control.Height,
                        control.Width,
                        control.PercentageWidth);

                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.ThreeTabs);
                    // A measured image gets explicit height and width attributes; otherwise the
                    // plain icon markup carries no size.
                    if (isImageLoaded)
                    {
                        var imageWidth = control.Width;
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetDataJS,
                        this.ControlVariableName,
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.ButtonIconWithHeightWidthJS,
                        classStyle,
                        collectiveStyle,
                        imageUrl,
                        control.Height.ToString(CultureInfo.InvariantCulture),
                        imageWidth.ToString(CultureInfo.InvariantCulture))),
                        IndentLevel.ThreeTabs);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetDataJS,
                        this.ControlVariableName,
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.ButtonIconJS,
                        classStyle,
                        collectiveStyle,
                        imageUrl)),
                        IndentLevel.ThreeTabs);
                    }
                }
                else
                {
                    // Image with text: the localized text is set as the button data and the image
                    // is set as its icon.
                    var enumTextMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, FormControl.Id, "text"));

                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon with text", IndentLevel.ThreeTabs);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName.Trim(), enumTextMessage), IndentLevel.ThreeTabs);

                    if (control.LoadFromStore)
                    {
                        // Store images pass a JavaScript concatenation of
                        // Forms.Common.Common.GenerateGUID() as the third SetIconJS argument;
                        // other images pass an empty string.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName.Trim(), imageUrl, "+" + "Forms.Common.Common.GenerateGUID()"), IndentLevel.ThreeTabs);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName.Trim(), imageUrl, string.Empty), IndentLevel.ThreeTabs);
                    }

                    // Mirrors the text-only styling, except the style class uses the converted
                    // alignment, only the label class is set, and the CSS class path applies
                    // SetClsJS.
                    if (!string.IsNullOrEmpty(collectiveStyle))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.ThreeTabs);
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(
                            CultureInfo.InvariantCulture,
                            this.CreateStyleClassJS,
                            this.ControlVariableName + "Css",
                            control.Font.Name,
                            control.Font.Size,
                            GeneralConstants.ConvertColor(control.Font.Color),
                            control.Font.Bold.ToString().ToLowerInvariant(),
                            control.Font.Italic.ToString().ToLowerInvariant(),
                            control.Font.Underline.ToString().ToLowerInvariant(),
                            control.Font.Strikeout.ToString().ToLowerInvariant(),
                            control.Font.Overline.ToString().ToLowerInvariant(),
                            enumAlignment.ToString().ToLowerInvariant()),
                            IndentLevel.ThreeTabs);
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(CultureInfo.InvariantCulture, this.SetLabelClsJS, this.ControlVariableName, this.buttonLabelCls + this.ControlVariableName + "Css"),
                            IndentLevel.ThreeTabs);
                    }
                    else if (control.StyleSource == StyleSource.CssClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.ThreeTabs);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.CreateCssClassJS, control.Font.CssClass), IndentLevel.ThreeTabs);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.ThreeTabs);
                    }
                }
            }

            // Only the image branches without text set classStyle, so text and image-with-text
            // buttons get no ta-imagebutton class.
            if (!string.IsNullOrEmpty(classStyle))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Button CSS class", IndentLevel.ThreeTabs);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, classStyle), IndentLevel.ThreeTabs);
            }

            // Event code is generated after the button is fully configured, and AppendToItem with
            // the variable name comes last.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Raster files are measured through System.Drawing; .svg files are measured from the root
        /// width and height attributes with px and pt stripped, e.g. width="24px" gives 24. A value
        /// with another unit, such as 50%, makes float.Parse throw to the caller. A missing file
        /// changes nothing.
        /// </summary>
        private static void SetHeightAndWidthUsingImage(ButtonControl control, string path)
        {
            if (File.Exists(path) && !path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                using (var image = Image.FromFile(path))
                {
                    control.Width = image.Size.Width;
                    control.Height = image.Size.Height;
                }
            }
            else if (File.Exists(path) && path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                XDocument xml;
                // DTD processing is ignored and no resolver is set, so the SVG is parsed without
                // fetching external entities or documents.
                using (var reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    xml = XDocument.Load(reader);
                }

                var root = xml.Root;
                double wi = 0, hi = 0;

                if (root.Attribute("width") != null)
                {
                    wi = float.Parse(root.Attribute("width").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                if (root.Attribute("height") != null)
                {
                    hi = float.Parse(root.Attribute("height").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                // An SVG with only one dimension, or none, leaves the control's size unchanged.
                if (wi > 0 && hi > 0)
                {
                    control.Width = wi;
                    control.Height = hi;
                }
            }
        }

        /// <summary>
        /// Fetches the image asset by name and Image type over a core asset service channel using
        /// the system session, then copies its pixel size onto the control; a null asset leaves the
        /// size unchanged.
        /// </summary>
        private void LoadImageFromStore(string imageName, ButtonControl control)
        {
            // load image to check width and height
            using (var assetService = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                // Proxy connection is establish.
                var service = assetService.CreateChannel();
                var identity = new AssetIdentity() { Name = imageName, AssetType = AssetType.Image };
                var asset = service.GetAsset(GlobalSettings.SystemSessionId, identity);

                Image image = null;
                if (asset != null)
                {
                    using (var ms = new MemoryStream(asset.AssetData))
                    {
                        image = Image.FromStream(ms);
                    }
                }

                if (image != null)
                {
                    control.Width = image.Size.Width;
                    control.Height = image.Size.Height;
                    // The image is disposed explicitly after its size is read, since it was
                    // created outside a using block.
                    image.Dispose();
                }
            }
        }
        #endregion
    }
}
