/*
 * Generates the client-side JavaScript for a job action button on a deployed HTML form, on top of
 * whatever the base form-control deployer already emits. Deploy runs the base deployment first,
 * then DeployClientSideCode appends a script that creates the control and sets its text or icon,
 * style and CSS class. It then adds a function that sets the session and job ids, and one setter
 * call per action option. Icon buttons without text may be measured by reading the image from
 * disk, from the web, or from an SVG's root attributes. The measured size is written back onto the
 * control before the sizing and markup statements are emitted.
 */
namespace DalsaTix.FormsServer.Html.Controls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Web;
    using System.Xml;
    using System.Xml.Linq;

    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Events;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
    using DalsaTix.Common;

    /// <summary>
    /// Implements the <see cref="FormControlDeployer"/> class for the 
    /// <see cref="JobActionButtonControl"/> control.
    /// </summary>
    public class JobActionButtonControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// JS statement to deploy a Button control.
        /// </summary>
        private readonly string ButtonJS = "\t\t\t var @ControlVarName@ = this.controlManager.createJobActionButtonControl('@Name@', '@Id@'); " + Environment.NewLine;
        /// <summary>
        /// Format for a runtime data lookup: {0} is the name of a form field and {1} is the name of
        /// a member of Forms.Constants.TYPE. Together they form a JS expression that is passed as
        /// the argument of setSessionId or setJobId.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        /// <summary>
        /// JS statement to set the height width of the button with icon
        /// </summary>
        private readonly string ButtonIconWithHeightWidthJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\" height=\"{3}\" width=\"{4}\"/></div>'";

        /// <summary>
        /// JS statement to set the icon of the button
        /// </summary>
        private readonly string ButtonIconJS = "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\"/></div>'";

        /// <summary>
        /// JS for setting JobId
        /// </summary>
        private readonly string setJobIdJS = "{0}.setJobId({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting SessionId
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowAddNote
        /// </summary>
        private readonly string setShowAddNoteJS = "{0}.setShowAddNote({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowSuspend
        /// </summary>
        private readonly string setShowSuspendJS = "{0}.setShowSuspend({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowTerminate
        /// </summary>
        private readonly string setShowTerminateJS = "{0}.setShowTerminate({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowReactivate
        /// </summary>
        private readonly string setShowReactivateJS = "{0}.setShowReactivate({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowChangeOwner
        /// </summary>
        private readonly string setShowChangeOwnerJS = "{0}.setShowChangeOwner({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowChangeState
        /// </summary>
        private readonly string setShowChangeStateJS = "{0}.setShowChangeState({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowPlaceOnHold
        /// </summary>
        private readonly string setShowPlaceOnHoldJS = "{0}.setShowPlaceOnHold({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowRecover
        /// </summary>
        private readonly string setShowRecoverJS = "{0}.setShowRecover({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowReEvaluateSkin
        /// </summary>
        private readonly string setShowReEvaluateSkinJS = "{0}.setShowReEvaluateSkin({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowReEvaluateScore
        /// </summary>
        private readonly string setShowReEvaluateScoreJS = "{0}.setShowReEvaluateScore({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowReEvaluatePreConditions
        /// </summary>
        private readonly string setShowReEvaluatePreConditionsJS = "{0}.setShowReEvaluatePreConditions({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowInitiateProcess
        /// </summary>
        private readonly string setShowInitiateProcessJS = "{0}.setShowInitiateProcess({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowAddTask
        /// </summary>
        private readonly string setShowAddTaskJS = "{0}.setShowAddTask({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowSuggestRedesign
        /// </summary>
        private readonly string setShowSuggestRedesignJS = "{0}.setShowSuggestRedesign({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowViewJob
        /// </summary>
        private readonly string setShowViewJobJS = "{0}.setShowViewJob({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowRaisePriority
        /// </summary>
        private readonly string setShowRaisePriorityJS = "{0}.setShowRaisePriority({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowEngageSupervisor
        /// </summary>
        private readonly string setShowEngageSupervisorJS = "{0}.setShowEngageSupervisor({1}); " + Environment.NewLine;

        /// <summary>
        /// JS for setting ShowManageDocuments
        /// </summary>
        private readonly string setShowManageDocumentsJS = "{0}.setShowManageDocuments({1}); " + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActionButtonControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The container cell orientation.</param>
        /// <param name="formControl">The <see cref="JobActionButtonControl"/> control to be deployed.</param>
        /// <param name="form">The <see cref="Form"/> that contains the <see cref="JobActionButtonControl"/> control to be deployed.</param>
        /// <param name="theme">The theme to apply on this control deployer.</param>
        /// <param name="formTargetDevice">The device where this control will be deployed to.</param>
        public JobActionButtonControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploys a <see cref="JobActionButtonControl"/> control, including label, html, client-side scripts.
        /// </summary>
        /// <param name="formTargetDevice">The device the form is going to be deployed to.</param>
        /// <param name="isDefaultSite">Flag that indicates if the deployment is for the default site or site under default site</param>
        /// <returns>A <see cref="FormControlDeployerOutput"/> that contains the deployed form control stuff.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as cast yields null when the deployed control is of another type.
            // DeployClientSideCode then fails its not-null check on "control" instead of failing
            // with a cast error.
            JobActionButtonControl control = this.FormControl as JobActionButtonControl;

            // The base output is created first, so everything that follows is appended to it. The
            // control's own script therefore comes after the base deployer's code, and server-side
            // events are added last.
            FormControlDeployerOutput deployerOutput = base.Deploy(formTargetDevice, isDefaultSite);

            this.DeployClientSideCode(deployerOutput, control, formTargetDevice, isDefaultSite);
            this.DeployServerSideEvents(deployerOutput, control);

            return deployerOutput;
        }

        /// <summary>
        /// Deploys the visible state of the control adding the visible and hidden states based on the hidden flag.
        /// </summary>
        /// <param name="formOutput">The deployer output.</param>
        /// <param name="control">The form control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Delegates to the variant that emits both a visible state and a hidden state based on
            // the control's hidden flag.
            this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the client side OnClick event.
        /// </summary>
        /// <param name="formOutput">The output.</param>
        /// <param name="eventsToCall">The event to be deployed</param>
        /// <param name="eventName">Name of the event being deployed (ex: OnClick, OnChange, etc.)</param>
        /// <param name="formTargetDevice">The target device.</param>
        /// <param name="eventParameters">Event parameters</param>
        /// <param name="setupCode">setup code which should be executed to set event handler on server control</param>
        /// <param name="eventDeployer">Event deployer</param>
        protected override void DeployClientSideEventCalls(
            DeployerOutput formOutput,
            FormActionSummaryCollection eventsToCall,
            string eventName,
            FormTargetDevice formTargetDevice,
            string eventParameters,
            string setupCode,
            EventDeployer eventDeployer)
        {
            // Checks that the output, the event collection and the event name are present before
            // passing the call through, unchanged, to the base implementation.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);
            base.DeployClientSideEventCalls(
                formOutput,
                eventsToCall,
                eventName,
                formTargetDevice,
                eventParameters,
                setupCode,
                eventDeployer);
        }

        /// <summary>
        /// Adds client side code for control margins.
        /// </summary>
        /// <param name="formOutput">
        /// <see cref="DeployerOutput"/> that will receive the deployed code.
        /// </param>
        /// <param name="control">
        /// A <see cref="FormControl"/> that will have its <see cref="FormControl.Margin"/> used as input for
        /// a client side margin control.
        /// </param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Only defers to the base margin handling; this control adds no margin code of its
            // own.
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deploys the client side code for the control.
        /// </summary>
        /// <param name="formOutput">The deployer output.</param>
        /// <param name="control">The form control.</param>
        /// <param name="formTargetDevice">The device the form is going to be deployed to.</param>
        /// <param name="isDefaultSite">Flag that indicates if the deployment is for the default site or site under default site</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", Justification = "this is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, JobActionButtonControl control, FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Both arguments are checked up front because every later statement writes to
            // formOutput.ClientSideCode and reads from control.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // The template must be loaded before the placeholder replacements below, because they
            // act on the loaded text. The result is a var declaration that creates the control
            // from its name and id.
            formOutput.ClientSideCode.LoadFromTemplate(this.ButtonJS);
            // The id is prefixed with an underscore in the script. For example, an Id of 42
            // becomes '_42' as the second argument.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);

            // The name is trimmed so that leading or trailing spaces from the designer do not end
            // up inside the quoted JS string.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name.Trim());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            string style = string.Empty;
            string clsName = string.Empty;

            if (control.Style == "Default" && control.StyleSource == StyleSource.Designer && control.Font != null)
            {
                // An inline style string is built only for the "Default" style when it comes from
                // the designer and a font is set. When style is non-empty, later branches emit the
                // full label-style call; otherwise they may fall back to a cascaded CSS class.
                style = GeneralConstants.GetStyle(control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold, control.Font.Italic, control.Font.Underline, control.Font.Strikeout, control.Font.Overline);
            }

            // Converts the control's alignment to the TextAlignment enum by its integer value. Its
            // name, lower-cased, is passed as the last argument of the label-style call.
            TextAlignment textAlignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment), (int)control.TextAlignment);
            // Three layouts are chosen here: text only when there is no image path, and otherwise
            // an image that is either stretched, sized to the image, or paired with text.
            if (string.IsNullOrEmpty(control.ImagePath))
            {
                // The button text is not written as a literal. Instead a JS call to
                // GetLocaleString is emitted with the string-mapping key for this control's "text"
                // entry, so the text is resolved in the browser.
                string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text"));

                formOutput.ClientSideCode.AddCommentStatement("// Set Button text", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, new object[] { this.ControlVariableName, text }), IndentLevel.Level3);

                if (!string.IsNullOrEmpty(style))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Level3);
                    // bool.ToString() gives "True" or "False", and ToLowerInvariant turns these
                    // into the JS literals true and false. The same is done for each font flag and
                    // for the alignment name.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), textAlignment.ToString().ToLowerInvariant()), IndentLevel.Level3);
                }
                else if (control.StyleSource == StyleSource.Cascaded && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    // With no designer style, a cascaded style source that carries a CSS class on
                    // its font sets that class through SetFieldClsJS instead of through inline
                    // styling.
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Level3);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Level3);
                }
            }
            else
            {
                // The image URL depends on whether the image comes from the store and on whether
                // the path already looks like a full location.
                string filePath = string.Empty;
                // For store images, a path holding "://" is taken as a full URL and used as given.
                if (control.LoadFromStore)
                {
                    if (!control.ImagePath.Contains("://"))
                    {
                        // A bare store file name such as "logo.png" is turned into a
                        // deployed-images path, and that path depends on whether this deployment
                        // targets the default site.
                        filePath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, control.ImagePath);
                    }
                    else
                    {
                        filePath = control.ImagePath;
                    }
                }
                else
                {
                    // For non-store images, any "/" in the path means it is taken as already
                    // usable. For example, "img/a.png" stays as written, while "a.png" is resolved
                    // against the base image URL.
                    if (control.ImagePath.IndexOf("/", System.StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        filePath = control.ImagePath;
                    }
                    else
                    {
                        filePath = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, control.ImagePath);
                    }
                }

                // A stretched image is used only when ResizeToFit is set and the text is blank.
                // With text present, the image-with-text branch below is chosen even if
                // ResizeToFit is set.
                if (control.ResizeToFit && string.IsNullOrWhiteSpace(control.Text))
                {
                    clsName = "ta-imagebutton";
                    // In multi-column layouts the image is 12 narrower than the control, and in a
                    // single-column layout it fills the width. For example, Width 112 and Height
                    // 40 give width "100" and height "34" (Height - 6).
                    string imageWidth = Form.FormLayout != FormLayout.SingleColumn ? (control.Width - 12).ToString(CultureInfo.InvariantCulture) : "100%";
                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.Level3);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, clsName, style, filePath, (control.Height - 6).ToString(CultureInfo.InvariantCulture), imageWidth)), IndentLevel.Level3);
                }
                else if (string.IsNullOrWhiteSpace(control.Text))
                {
                    // fileLoaded only turns false when both ways of measuring fail. If the mapped
                    // file simply does not exist, no exception is raised, the designer size is
                    // kept, and fileLoaded stays true.
                    bool fileLoaded = true;
                    try
                    {
                        // MapPath needs a current HTTP request and a virtual path. Anything it
                        // cannot handle, including an error while reading the image itself, drops
                        // to the web-request attempt below.
                        string mappedPath = HttpContext.Current.Server.MapPath(filePath);
                        SetHeightAndWidthUsingImage(control, mappedPath);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            // WebRequest.Create needs an absolute URI. A relative path makes it
                            // throw, and that is caught below, leaving the control without a
                            // measured size.
                            WebRequest req = WebRequest.Create(filePath);
                            using (WebResponse response = req.GetResponse())
                            using (Stream responseStream = response.GetResponseStream())
                            using (Image image = Image.FromStream(responseStream))
                            {
                                // The image is decoded from the response stream, and its pixel
                                // size overwrites the control's width and height before they are
                                // used for layout below.
                                control.Width = image.Size.Width;
                                control.Height = image.Size.Height;
                            }
                        }
                        catch (Exception)
                        {
                            // With no size known, the markup further down omits height and width,
                            // and the browser shows the image at its natural size.
                            fileLoaded = false;
                        }
                    }

                    // The size is applied after the measuring attempts, so SetHeightAndWidth
                    // receives the image's dimensions whenever one of them succeeded.
                    clsName = "ta-imagebutton";
                    this.SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.Level3);
                    // The img tag carries the control's height and width, which are either
                    // measured or left from the designer. Otherwise the unsized icon template is
                    // used.
                    if (fileLoaded)
                    {
                        string controlWidth = control.Width.ToString(CultureInfo.InvariantCulture);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, clsName, style, filePath, control.Height.ToString(CultureInfo.InvariantCulture), controlWidth)), IndentLevel.Level3);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconJS, clsName, style, filePath)), IndentLevel.Level3);
                    }
                }
                else
                {
                    // An image with text gets its own CSS class, its text is set the same way as a
                    // text-only button, and the icon is set separately.
                    clsName = "ta-imagetextbutton";
                    string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text"));

                    formOutput.ClientSideCode.AddCommentStatement("// Set Button icon with text", IndentLevel.Level3);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDataJS, this.ControlVariableName, text), IndentLevel.Level3);
                    if (control.LoadFromStore)
                    {
                        // Store images pass a JS fragment as the template's third argument, which
                        // concatenates a GUID generated in the browser. Non-store images pass an
                        // empty string there.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName, filePath, "+Forms.Common.Common.GenerateGUID()"), IndentLevel.Level3);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetIconJS, this.ControlVariableName, filePath, string.Empty), IndentLevel.Level3);
                    }

                    // The style choice repeats the text-only branch: inline label style first,
                    // then a cascaded CSS class.
                    if (!string.IsNullOrEmpty(style))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Level3);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelStyleJS, this.ControlVariableName, control.Font.Name, control.Font.Size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), textAlignment.ToString().ToLowerInvariant()), IndentLevel.Level3);
                    }
                    else if (control.StyleSource == StyleSource.Cascaded && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Level3);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Level3);
                    }
                }
            }

            // clsName is set only in the three image branches, so a text-only button gets no class
            // call.
            if (!string.IsNullOrEmpty(clsName))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Button CSS class", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetClassJS, this.ControlVariableName, clsName), IndentLevel.Level3);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set session Id ", IndentLevel.Level3);
            // The id setters are wrapped in a named function so they can run both immediately and
            // again when the form raises OnInitialiseForm. This lets ids read from form fields be
            // read again once the form is initialised.
            formOutput.ClientSideCode.AddCodeStatement("var setJobActionButtonProperties_" + this.ControlVariableName + " = function() {", IndentLevel.Level3);

            if (control.SessionId != null)
            {
                // A non-global session id is read from the form's data at runtime, with its type
                // found by DetermineControlType. A global one is emitted as its name in single
                // quotes, for example setSessionId('abc').
                if (control.SessionId.Source != ParameterSource.Global)
                {
                    string dataType = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.setSessionIdJS,
                        this.ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, dataType)),
                        IndentLevel.Level4);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.setSessionIdJS,
                        this.ControlVariableName,
                        "'" + control.SessionId.Name + "'"),
                        IndentLevel.Level4);
                }
            }

            // The job id follows the same rule as the session id, except that DetermineControlType
            // is called with false instead of true. A null JobId or SessionId emits no setter at
            // all.
            formOutput.ClientSideCode.AddCommentStatement("// set Job Id ", IndentLevel.Level4);
            if (control.JobId != null)
            {
                if (control.JobId.Source != ParameterSource.Global)
                {
                    string dataType = GeneralConstants.DetermineControlType(control.JobId.Name, this.Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.setJobIdJS,
                        this.ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.JobId.Name, dataType)),
                        IndentLevel.Level4);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                        CultureInfo.InvariantCulture,
                        this.setJobIdJS,
                        this.ControlVariableName,
                        "'" + control.JobId.Name + "'"),
                        IndentLevel.Level4);
                }
            }

            // This closes the function opened above. The call right after it and the event handler
            // both rely on this name, setJobActionButtonProperties_ and the control variable name.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);
            // The function is called once right away, and then registered so it runs again on
            // OnInitialiseForm with thisForm as the scope.
            formOutput.ClientSideCode.AddCodeStatement("setJobActionButtonProperties_" + this.ControlVariableName + "();", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setJobActionButtonProperties_" + this.ControlVariableName + "();}, thisForm);", IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("// set the jobAction options", IndentLevel.Level3);
            // Each option emits one setter with a JS boolean. For example, ShowAddNote false
            // produces setShowAddNote(false) on the control variable. These calls sit outside the
            // wrapper function, so they run only once.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowAddNoteJS, this.ControlVariableName, control.JobActionButtonOptions.ShowAddNote.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowSuspendJS, this.ControlVariableName, control.JobActionButtonOptions.ShowSuspend.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowTerminateJS, this.ControlVariableName, control.JobActionButtonOptions.ShowTerminate.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowReactivateJS, this.ControlVariableName, control.JobActionButtonOptions.ShowReactivate.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowChangeOwnerJS, this.ControlVariableName, control.JobActionButtonOptions.ShowChangeOwner.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowChangeStateJS, this.ControlVariableName, control.JobActionButtonOptions.ShowChangeState.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowPlaceOnHoldJS, this.ControlVariableName, control.JobActionButtonOptions.ShowPlaceOnHold.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowRecoverJS, this.ControlVariableName, control.JobActionButtonOptions.ShowRecover.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowReEvaluateSkinJS, this.ControlVariableName, control.JobActionButtonOptions.ShowReEvaluateSkin.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowReEvaluateScoreJS, this.ControlVariableName, control.JobActionButtonOptions.ShowReEvaluateScore.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowReEvaluatePreConditionsJS, this.ControlVariableName, control.JobActionButtonOptions.ShowReEvaluatePreConditions.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowInitiateProcessJS, this.ControlVariableName, control.JobActionButtonOptions.ShowInitiateProcess.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowAddTaskJS, this.ControlVariableName, control.JobActionButtonOptions.ShowAddTask.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowSuggestRedesignJS, this.ControlVariableName, control.JobActionButtonOptions.ShowSuggestRedesign.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowViewJobJS, this.ControlVariableName, control.JobActionButtonOptions.ShowViewJob.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowRaisePriorityJS, this.ControlVariableName, control.JobActionButtonOptions.ShowRaisePriority.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowEngageSupervisorJS, this.ControlVariableName, control.JobActionButtonOptions.ShowEngageSupervisor.ToString().ToLowerInvariant()), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowManageDocumentsJS, this.ControlVariableName, control.JobActionButtonOptions.ShowManageDocuments.ToString().ToLowerInvariant()), IndentLevel.Level3);

            // The control's variable name is passed to AppendToItem once all of its statements
            // have been emitted.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Reads an image's size onto the control. Raster files are decoded, while SVG files are
        /// read from their root width and height attributes. Nothing changes when no file exists at
        /// the path.
        /// </summary>
        private static void SetHeightAndWidthUsingImage(JobActionButtonControl control, string path)
        {
            if (File.Exists(path) && !path.EndsWith(".svg", System.StringComparison.OrdinalIgnoreCase))
            {
                // The Image is disposed right after its size is read, so the file is not held
                // open.
                using (Image image = Image.FromFile(path))
                {
                    control.Width = image.Size.Width;
                    control.Height = image.Size.Height;
                }
            }
            else if (File.Exists(path) && path.EndsWith(".svg", System.StringComparison.OrdinalIgnoreCase))
            {
                // DTDs are ignored and no XmlResolver is set, so no external resources are fetched
                // while the SVG is loaded.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XDocument document;
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    document = XDocument.Load(reader);
                }

                XElement root = document.Root;
                double width = 0;
                double height = 0;

                if (root.Attribute("width") != null)
                {
                    // Only "px" and "pt" are stripped before parsing, so "24px" gives 24. A value
                    // float.Parse cannot read, such as "100%", throws, and the exception reaches
                    // the caller's catch, which then tries the web request.
                    width = float.Parse(
                        root.Attribute("width").Value.Replace("px", string.Empty).Replace("pt", string.Empty),
                        CultureInfo.InvariantCulture);
                }

                if (root.Attribute("height") != null)
                {
                    height = float.Parse(
                        root.Attribute("height").Value.Replace("px", string.Empty).Replace("pt", string.Empty),
                        CultureInfo.InvariantCulture);
                }

                // The size is applied only when both dimensions are positive. An SVG that sets
                // only one of them, or neither, keeps the designer size.
                if (width > 0 && height > 0)
                {
                    control.Width = width;
                    control.Height = height;
                }
            }
        }
    }
}
