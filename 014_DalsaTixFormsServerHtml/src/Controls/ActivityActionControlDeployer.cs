/*
 * Generates the client-side JavaScript that creates and configures an activity action button on a
 * rendered form. Deploy lets the base deployer build the output, then appends this button's client
 * script and its server-side events to that same output. The client script fills the ButtonJS
 * template and then picks one of four layouts: text only, an icon resized to the control, an icon
 * sized from the image file itself, or an icon with text. After the optional style and CSS class
 * statements it emits a function that sets the session, job, node and EPC values, followed by nine
 * allow-flags. Measuring an icon reads the image from disk or over HTTP and writes its pixel size
 * back into the control's Width and Height.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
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
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using System.IO;
using System.Web;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// ActivityActionControlDeployer
    /// </summary>
    public class ActivityActionControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// Runtime lookup used when a session, job, node or EPC parameter is not a constant: {0} is
        /// the parameter name and {1} is the type name from GeneralConstants.DetermineControlType.
        /// For a name of txtJob this yields thisForm.dataHelper.retrieveData('txtJob',
        /// Forms.Constants.TYPE.) with the type name appended, so the client reads the field's
        /// value at the moment the call runs.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        /// <summary>
        /// Creation statement loaded as the start of the control's script. DeployClientSideCode
        /// replaces the three @...@ placeholders in it with the client variable name, the trimmed
        /// control name and the underscore-prefixed id.
        /// </summary>
        private readonly string ButtonJS = @"			 var @ControlVarName@ = this.controlManager.createActivityActionControl('@Name@', '@Id@'); " + Environment.NewLine;
        /// <summary>
        /// Markup for an icon with explicit size: {0} CSS class, {1} inline style, {2} image
        /// source, {3} height, {4} width. The outer single quotes make the formatted result a
        /// JavaScript string literal, which is then passed through SetDataJS.
        /// </summary>
        private readonly string ButtonIconWithHeightWidthJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\" height=\"{3}\" width=\"{4}\"/></div>'";
        /// <summary>
        /// Same markup as the sized variant but without height and width attributes. It is used
        /// when the image's natural size could not be read.
        /// </summary>
        private readonly string ButtonIconJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\"/></div>'";
        /// <summary>
        /// set session Id
        /// </summary>
        private readonly string setSessionIdJS = @"{0}.setSessionId({1}); " + Environment.NewLine;
        /// <summary>
        /// set job Id
        /// </summary>
        private readonly string setJobIdJS = @"{0}.setJobId({1}); " + Environment.NewLine;
        /// <summary>
        /// set node Id
        /// </summary>
        private readonly string setNodeIdJS = @"{0}.setNodeId({1}); " + Environment.NewLine;
        /// <summary>
        /// set EPC
        /// </summary>
        private readonly string setEPCJS = @"{0}.setEmbeddedProcessCount({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow Take Activity
        /// </summary>
        private readonly string setAllowTakeActivityJS = @"{0}.setAllowTakeActivity({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow Auto Complete
        /// </summary>
        private readonly string setAllowAutoCompleteJS = @"{0}.setAllowAutoComplete({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow Reassign Activity
        /// </summary>
        private readonly string setAllowReassignJS = @"{0}.setAllowReassign({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow add note Activity
        /// </summary>
        private readonly string setAllowAddNoteJS = @"{0}.setAllowAddNote({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow View job
        /// </summary>
        private readonly string setAllowViewJobJS = @"{0}.setAllowViewJob({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow change due date
        /// </summary>
        private readonly string setAllowChangeDueDateJS = @"{0}.setAllowChangeDueDate({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow raise priority
        /// </summary>
        private readonly string setAllowRaisePriorityJS = @"{0}.setAllowRaisePriority({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow engage supervisor
        /// </summary>
        private readonly string setAllowEngageSupervisorJS = @"{0}.setAllowEngageSupervisor({1}); " + Environment.NewLine;
        /// <summary>
        /// set Allow manage documents
        /// </summary>
        private readonly string setAllowManageDocumentsJS = @"{0}.setAllowManageDocuments({1}); " + Environment.NewLine;
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityActionControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        public ActivityActionControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploy
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">The is default site.</param>
        /// <returns>form control deployer output</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as cast gives null when the form control is some other type.
            // DeployClientSideCode then rejects that null through its argument validator before
            // any script is written.
            var activityActionButtonControl = FormControl as ActivityActionButtonControl;
            // Base deployment runs first and creates the output object. Both calls below append to
            // it, so the client script ends up after whatever the base produced.
            FormControlDeployerOutput deployerOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // Deploy controls client side code
            this.DeployClientSideCode(deployerOutput, activityActionButtonControl, formTargetDevice, isDefaultSite);

            // Deploy controls server side code
            this.DeployServerSideEvents(deployerOutput, activityActionButtonControl);

            // The same output object now holds the base, client-side and server-side
            // contributions.
            return deployerOutput;
        }

        /// <summary>
        /// Deploys the visible state for a control when it is not hidden and the OverrideHiddenFlag flag is set
        /// </summary>
        /// <param name="formOutput">Deployer output</param>
        /// <param name="control">Control being deployed</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Replaces the inherited behaviour by delegating to
            // DeployVisibleAndHiddenStateWithHiddenFlag with the same output and control.
            this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploy Client Side Event
        /// </summary>
        /// <param name="formOutput">form Output</param>
        /// <param name="eventsToCall">events to call</param>
        /// <param name="eventName">event name</param>
        /// <param name="formTargetDevice">form target device</param>
        /// <param name="eventParameters">event parameters</param>
        /// <param name="setupCode">setup code</param>
        /// <param name="eventDeployer">event Deployer</param>
        protected override void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, string eventParameters, string setupCode, EventDeployer eventDeployer)
        {
            // Only the output, the action list and the event name are checked. The parameters,
            // setup code and event deployer are passed to the base exactly as received, including
            // when they are null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            // Once the three checks pass, deployment is left entirely to the base implementation.
            base.DeployClientSideEventCalls(formOutput, eventsToCall, eventName, formTargetDevice, eventParameters, setupCode, eventDeployer);
        }

        /// <summary>
        /// Deploy Margin Client Side Code
        /// </summary>
        /// <param name="formOutput">form output</param>
        /// <param name="control">form control</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Pure pass-through, so margin handling is identical to the base deployer.
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deploy the client side code
        /// </summary>
        /// <param name="formOutput">form output</param>
        /// <param name="control">The control</param>
        /// <param name="formTargetDevice">form target device</param>
        /// <param name="isDefaultSite">The is default site.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", Justification = "this is fine")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, ActivityActionButtonControl control, FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Only the output and the control are validated. control.Name is trimmed below without
            // a check, so a null name fails at that point.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Load the control template
            formOutput.ClientSideCode.LoadFromTemplate(this.ButtonJS);

            // Parse values in the template
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            // Example: an id of abc and a name of " Approve " produce
            // createActivityActionControl('Approve', '_abc').
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name.Trim());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // css stays empty unless the font-style condition below holds. classJS is set only by
            // the image branches, which is what later decides whether a class statement is
            // emitted.
            string css = string.Empty;
            string classJS = string.Empty;

            // initialize control css style
            if (control.Style == "Default" && control.StyleSource == StyleSource.Custom && control.Font != null)
            {
                // Inline font CSS is built only when Style is exactly "Default" (a case-sensitive
                // comparison), StyleSource is Custom and a font exists. A non-empty css therefore
                // guarantees that control.Font is non-null.
                css = GeneralConstants.GetStyle(
                control.Font.Name,
                control.Font.Size.ToString(CultureInfo.InvariantCulture),
                GeneralConstants.ConvertColor(control.Font.Color),
                control.Font.Bold,
                control.Font.Italic,
                control.Font.Underline,
                control.Font.Strikeout,
                control.Font.Overline);
            }

            // convert the align
            var halign = (TextAlignment)Enum.ToObject(typeof(TextAlignment), (int)control.TextAlignment);

            // Check if there any Icon opted
            if (!string.IsNullOrEmpty(control.ImagePath))
            {
                // with BODS-3573 if the control has load resource from store then set the image path
                string imagepath = string.Empty;
                // A store image whose path already contains "://" is used as it is.
                if (control.LoadFromStore)
                {
                    if (!control.ImagePath.Contains("://"))
                    {
                        // A bare store name such as logo.png is turned into a deployed-images
                        // path, which differs depending on whether this is the default site.
                        imagepath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, control.ImagePath);
                    }
                    else
                    {
                        imagepath = control.ImagePath;
                    }
                }
                else
                {
                    // VAL-10213, trying to determine whether the image path contains full url and do not overwrite it if it does
                    if (control.ImagePath.IndexOf("/", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        // Any slash counts as an existing path here, so img/a.png is kept
                        // unchanged just like a full URL. Only a slash-free name is expanded in
                        // the next branch.
                        imagepath = control.ImagePath;
                    }
                    else
                    {
                        // A slash-free name such as logo.png is combined with the base image URL
                        // for the current site.
                        imagepath = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, control.ImagePath);
                    }
                }

                // initailize class for application
                classJS = "ta-imagebutton";

                // Check the icon needs to be resize to fit with height and width
                if (control.ResizeToFit && string.IsNullOrWhiteSpace(control.Text))
                {
                    // get control width
                    string width = Form.FormLayout != FormLayout.Static ? (control.Width - 12).ToString(CultureInfo.InvariantCulture) : "100%";

                    // generate the code to get Add the button icon
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon");
                    // Resize-to-fit, icon only: the height is Height minus 6 and the width is
                    // Width minus 12 unless the layout is static, in which case the width is
                    // "100%". For a 120 by 40 control in a non-static layout this yields height
                    // "34" and width "108".
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.SetDataJS,
                        this.ControlVariableName.Trim(),
                        string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, classJS, css, imagepath, (control.Height - 6).ToString(CultureInfo.InvariantCulture), width)));
                }
                else if (string.IsNullOrWhiteSpace(control.Text))
                {
                    // Records whether a natural size was obtained. When it is false the icon is
                    // emitted without height and width attributes.
                    bool displayImgesize = true;
                    string imageAndPath;
                    try
                    {
                        // try to get image height and width.
                        imageAndPath = HttpContext.Current.Server.MapPath(imagepath);
                        // MapPath throws when there is no current HTTP context or when the path is
                        // an absolute URL, which sends control to the HTTP attempt below. A
                        // missing local file throws nothing: the helper simply leaves Width and
                        // Height unchanged, and displayImgesize stays true.
                        SetHeightAndWidthUsingImage(control, imageAndPath);
                    }
                    catch (Exception)
                    {
                        // if no file is found in image path try to get it from http request.
                        try
                        {
                            // WebRequest.Create throws on a relative path with no scheme. The
                            // failure is caught below and only clears displayImgesize.
                            var request = WebRequest.Create(imagepath);
                            using (var response = request.GetResponse())
                            using (var stream = response.GetResponseStream())
                            using (var image = System.Drawing.Image.FromStream(stream))
                            {
                                // The downloaded image's pixel size overwrites the control's Width
                                // and Height. Both the size statement and the icon markup below
                                // use these new values.
                                control.Width = image.Size.Width;
                                control.Height = image.Size.Height;
                            }
                        }
                        catch (Exception)
                        {
                            // image path file not found
                            displayImgesize = false;
                        }
                    }

                    // initailize class for application
                    classJS = "ta-imagebutton";

                    // get height and width
                    SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                    // generate the code to get Add the button icon
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon");
                    // SetHeightAndWidth, just above, already used the possibly measured Height and
                    // Width, so the statement and the img attributes agree.
                    if (displayImgesize)
                    {
                        // Example: a 32 by 24 image gives an img tag with height="24" and
                        // width="32".
                        string buttonImage = string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, classJS, css, imagepath, control.Height.ToString(CultureInfo.InvariantCulture), control.Width.ToString(CultureInfo.InvariantCulture));
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName.Trim(), buttonImage));
                    }
                    else
                    {
                        string buttonImage = string.Format(CultureInfo.InvariantCulture, this.ButtonIconJS, classJS, css, imagepath);
                        // Fallback when neither the file nor the URL yielded a size, so the
                        // browser lays the image out at its own natural size.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName.Trim(), buttonImage), IndentLevel.Three);
                    }
                }
                else
                {
                    // initailize class for application
                    classJS = "ta-imagetextbutton";

                    // generate the code to get Add the button label
                    string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text"));

                    // code to load the icon in with text
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon with text");
                    // For icon-with-text buttons the data is a JavaScript call that fetches the
                    // text's localized string at runtime. Its key comes from the form's string
                    // mappings for this control's "text" entry.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName.Trim(), text));
                    if (control.LoadFromStore)
                    {
                        // Store images pass an extra JavaScript fragment as the third format
                        // argument of SetIconJS. Non-store images pass an empty string in that
                        // position.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName.Trim(), imagepath, "+Forms.Common.Common.GenerateGUID()"));
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName.Trim(), imagepath, string.Empty));
                    }

                    // Because css is non-empty only when Font was present, the Font members read
                    // below cannot be null. The boolean flags are lowercased so that True becomes
                    // the JavaScript literal true.
                    if (!string.IsNullOrEmpty(css))
                    {
                        // Adding the control's font css properties using inline styles
                        formOutput.ClientSideCode.AddCommentStatement("// Set style");
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                this.SetLabelStyleJS,
                                this.ControlVariableName.Trim(),
                                control.Font.Name,
                                control.Font.Size.ToString(CultureInfo.InvariantCulture),
                                GeneralConstants.ConvertColor(control.Font.Color),
                                control.Font.Bold.ToString().ToLowerInvariant(),
                                control.Font.Italic.ToString().ToLowerInvariant(),
                                control.Font.Underline.ToString().ToLowerInvariant(),
                                control.Font.Strikeout.ToString().ToLowerInvariant(),
                                control.Font.Overline.ToString().ToLowerInvariant(),
                                halign.ToString().ToLowerInvariant()));
                    }
                    else if (control.StyleSource == StyleSource.CssClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style");
                        // When the style comes from a CSS class, the font's class name replaces
                        // the inline style. If neither condition holds, no style statement is
                        // written at all.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName.Trim(), control.Font.CssClass));
                    }
                }
            }
            else if (string.IsNullOrEmpty(control.ImagePath))
            {
                // Generate the code to get and set the Text into the Button
                string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text"));

                // Text alone to the button
                formOutput.ClientSideCode.AddCommentStatement("// Set Button text");
                // Text-only button, reached when there is no image path. It uses the same
                // localized-string lookup as the icon-with-text case, and classJS stays empty on
                // this path.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName.Trim(), text), IndentLevel.Three);

                if (!string.IsNullOrEmpty(css))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style");
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                                CultureInfo.InvariantCulture,
                                this.SetLabelStyleJS,
                                this.ControlVariableName.Trim(),
                                control.Font.Name,
                                control.Font.Size.ToString(CultureInfo.InvariantCulture),
                                GeneralConstants.ConvertColor(control.Font.Color),
                                control.Font.Bold.ToString().ToLowerInvariant(),
                                control.Font.Italic.ToString().ToLowerInvariant(),
                                control.Font.Underline.ToString().ToLowerInvariant(),
                                control.Font.Strikeout.ToString().ToLowerInvariant(),
                                control.Font.Overline.ToString().ToLowerInvariant(),
                                halign.ToString().ToLowerInvariant()));
                }
                else if (control.StyleSource == StyleSource.CssClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style");
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName.Trim(), control.Font.CssClass));
                }
            }

            // Empty only on the text-only path, so a button without an image gets no class
            // statement.
            if (!string.IsNullOrEmpty(classJS))
            {
                // set class
                formOutput.ClientSideCode.AddCommentStatement("// Set Button CSS class");
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    this.SetClassJS,
                    this.ControlVariableName.Trim(),
                    classJS));
            }

            // deploy activity properties to app
            formOutput.ClientSideCode.AddCommentStatement("// set session Id ");
            // Opens a client-side function whose body is written at IndentLevel.Four and closed
            // further down. Wrapping the assignments lets them run twice: once immediately and
            // again after form initialisation, so values read from form fields reflect the
            // initialised form.
            formOutput.ClientSideCode.AddCodeStatement("var setActivityActionButtonProperties = function() {");
            // A null parameter emits no setter, so the client object keeps whatever value it
            // already has.
            if (control.SessionId != null)
            {
                // Any source other than Constant reads the named field at runtime. Only the
                // session lookup passes true to DetermineControlType; the job, node and EPC
                // lookups pass false.
                if (control.SessionId.Source != ParameterSource.Constant)
                {
                    string controlType = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                    formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        this.setSessionIdJS,
                        this.ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, controlType)),
                    IndentLevel.Four);
                }
                else
                {
                    // A constant session id is emitted as a quoted string, so a name of abc
                    // produces setSessionId('abc').
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setSessionIdJS,
                            this.ControlVariableName,
                            "'" + control.SessionId.Name + "'"),
                        IndentLevel.Four);
                }
            }

            // The job id follows the same rules as the session id. A constant value is written as
            // a quoted string literal.
            formOutput.ClientSideCode.AddCommentStatement("// set Job Id ", IndentLevel.Four);
            if (control.JobId != null)
            {
                // Non-constant job ids become a runtime retrieveData lookup of the named field.
                if (control.JobId.Source != ParameterSource.Constant)
                {
                    string controlType = GeneralConstants.DetermineControlType(control.JobId.Name, this.Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setJobIdJS,
                            this.ControlVariableName,
                            string.Format(CultureInfo.InvariantCulture, GetControlValue, control.JobId.Name, controlType)),
                            IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setJobIdJS,
                            this.ControlVariableName,
                            "'" + control.JobId.Name + "'"),
                        IndentLevel.Four);
                }
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Node Id ", IndentLevel.Four);
            if (control.NodeId != null)
            {
                if (control.NodeId.Source != ParameterSource.Constant)
                {
                    string controlType = GeneralConstants.DetermineControlType(control.NodeId.Name, this.Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setNodeIdJS,
                            this.ControlVariableName,
                            string.Format(CultureInfo.InvariantCulture, GetControlValue, control.NodeId.Name, controlType)),
                            IndentLevel.Four);
                }
                else
                {
                    // A constant node id must parse as a short, in the range -32768 to 32767,
                    // because it is written as a bare number. "12" gives setNodeId(12), while
                    // "abc" or "40000" give setNodeId(0).
                    short nodeIdNumeric = 0;
                    bool isnumericNodeID = short.TryParse(control.NodeId.Name, out nodeIdNumeric);
                    if (!isnumericNodeID)
                    {
                        // The fallback is written back into the control's model, so later readers
                        // of NodeId.Name also see "0".
                        control.NodeId.Name = "0";
                    }

                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setNodeIdJS,
                            this.ControlVariableName,
                            control.NodeId.Name),
                        IndentLevel.Four);
                }
            }

            formOutput.ClientSideCode.AddCommentStatement("// set EPC ", IndentLevel.Four);
            if (control.Epc != null)
            {
                if (control.Epc.Source != ParameterSource.Constant)
                {
                    string controlType = GeneralConstants.DetermineControlType(control.Epc.Name, this.Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setEPCJS,
                            this.ControlVariableName,
                            string.Format(CultureInfo.InvariantCulture, GetControlValue, control.Epc.Name, controlType)),
                            IndentLevel.Four);
                }
                else
                {
                    // EPC follows the node-id rule: a constant that does not parse as a short is
                    // replaced by "0" in the model and emitted as an unquoted number.
                    short epcNumeric = 0;
                    bool isnumericEPC = short.TryParse(control.Epc.Name, out epcNumeric);
                    if (!isnumericEPC)
                    {
                        control.Epc.Name = "0";
                    }

                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            this.setEPCJS,
                            this.ControlVariableName,
                            control.Epc.Name),
                        IndentLevel.Four);
                }
            }

            // Closes the properties function at the outer level. The call that follows it and the
            // OnInitialiseForm subscription are also written at that level.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);

            // call the activity properties setter
            formOutput.ClientSideCode.AddCodeStatement("setActivityActionButtonProperties();", IndentLevel.Three);

            // subscribe to initialised event and call set properties
            formOutput.ClientSideCode.AddCodeStatement(
                "thisForm.on('OnInitialiseForm', function(){setActivityActionButtonProperties();}, thisForm);",
                IndentLevel.Three);

            // set the take action option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow take activity ");
            // The nine allow-flags are written outside the function, so they are set only once.
            // Each flag becomes a lowercase true/false literal. ActivityActionButtonOptions is
            // read without a null check, so the control must have it set.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowTakeActivityJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowTakeActivity.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set the Auto Complete option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow complete activity ");
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowAutoCompleteJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowCompleteActivity.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set the Add note option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow Add note ");
            // Each flag maps directly to the same-named Show option with no further conditions. A
            // false flag is still emitted explicitly rather than being left out.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowAddNoteJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowAddNote.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set the raise priority option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow Raise Priority");
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowRaisePriorityJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowRaisePriority.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set reassign option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow Reassign ");
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowReassignJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowReassign.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set change due date option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow Change due date ");
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowChangeDueDateJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowChangeDueDate.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set view job option
            formOutput.ClientSideCode.AddCommentStatement("// set Allow view job");
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowViewJobJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowViewJob.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set engage supervisor option
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowEngageSupervisorJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowEngageSupervisor.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // set manage documents option
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    this.setAllowManageDocumentsJS,
                    this.ControlVariableName,
                    control.ActivityActionButtonOptions.ShowManageDocuments.ToString().ToLowerInvariant()),
                IndentLevel.Three);

            // Called last, after every statement for this control has been added to
            // ClientSideCode.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Set Height And Width Using Image
        /// </summary>
        /// <param name="control">The control</param>
        /// <param name="path">Image path</param>
        private static void SetHeightAndWidthUsingImage(ActivityActionButtonControl control, string path)
        {
            // Raster branch: the file must exist and must not end in .svg, with the extension
            // compared case-insensitively. A missing file matches neither branch, and the
            // control's size is left unchanged.
            if (File.Exists(path) && !path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                // The image is loaded only to read its pixel size and is disposed straight after.
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
                {
                    control.Width = image.Size.Width;
                    control.Height = image.Size.Height;
                }
            }
            else if (File.Exists(path) && path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                XDocument d;
                // DTDs are parsed, but with no resolver any external DTD or entity the file
                // references is not fetched.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    d = XDocument.Load(reader);
                }

                // The root element is read directly because XDocument.Load has already thrown on a
                // document that has no root.
                XElement root = d.Root;

                double width = 0;
                double height = 0;

                if (root.Attribute("width") != null)
                {
                    // Strips "px" and "pt" and parses the rest with the invariant culture, so
                    // "120px" gives 120 and "10.5pt" gives 10.5, with points taken as pixels. A
                    // value such as "100%" throws FormatException, which the caller catches and
                    // answers with the HTTP attempt.
                    width = float.Parse(root.Attribute("width").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                if (root.Attribute("height") != null)
                {
                    height = float.Parse(root.Attribute("height").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                // Both dimensions must be positive before either one is applied. An SVG that has
                // only a viewBox, or only one of the two attributes, leaves the control's size as
                // it was.
                if (width > 0 && height > 0)
                {
                    control.Width = width;
                    control.Height = height;
                }
            }
        }
    }
}
