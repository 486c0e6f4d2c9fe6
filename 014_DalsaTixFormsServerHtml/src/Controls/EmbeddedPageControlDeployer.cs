/*
 * Generates the browser-side JavaScript for an embedded web page control, added to the output the
 * base deployer builds. Deploy lets the base class build that output first, then
 * DeployClientSideCode appends a script that creates the control, sets its source URL and applies
 * its border. BuildRedirectString builds the URL expression: it splits the configured URL at '?'
 * into a page part (BuildPage) and query pairs (ProcessParamStr, ProcessParamPair), turning data
 * names into runtime retrieveData calls. Dynamic URLs are re-applied when their source value
 * changes, and insight URLs wait until the insight server URL is known.
 */
using System;
using System.Text;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{

    public class EmbeddedPageControlDeployer : FormControlDeployer
    {
        private readonly string EmbeddedPageJS = "			 var @ControlVarName@ = this.controlManager.createEmbeddedWebpageControl('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// Border templates take the control's script variable as {0}; DeployClientSideCode picks
        /// one from the control's BorderStyle.
        /// </summary>
        private readonly string setBorderJS = "{0}.setBorder(1); " + Environment.NewLine;
        private readonly string setNoBorderJS = "{0}.setBorder(0); " + Environment.NewLine;
        private readonly string setRoundedCornerWithNoBorderJS = "{0}.setRoundedCornerBorder(); " + Environment.NewLine;

        private readonly string setControlData = "thisForm.controlManager.getControlByName('{0}').on('ValueUpdated', function () {{@EmbeddedSetData@}});";
        private readonly string setFormVariableData = "thisForm.formVariables.getFormVariableByName('{0}').on('ValueUpdated', function () {{@EmbeddedSetData@}});";
        /// <summary>
        /// Session variables share one ValueUpdated event that passes the variable name, so the
        /// handler compares that name before re-applying the URL.
        /// </summary>
        private readonly string setSesssionVariableData = "Forms.SessionVariables.on('ValueUpdated', function (name) {{if(name=='{0}'){{@EmbeddedSetData@}}}});";
        /// <summary>
        /// {0} is the trimmed control name, which keeps the callback name distinct per control, and
        /// {1} is the set-data call; the next template hands the callback to
        /// CallOnInsightServerUrlPopulated.
        /// </summary>
        private readonly string callBackForSetData = "var callBackForSetData_{0} = function () {{ {1} }};";
        private readonly string callGetFormInitializationDataSucceeded = "Forms.Common.Common.CallOnInsightServerUrlPopulated(callBackForSetData_{0});";
        
        /// <summary>
        /// Closes the quoted URL literal, splices in a runtime retrieveData call for data item {1}
        /// of type {2} under parameter name {0}, then reopens the literal with a trailing '&amp;';
        /// BuildRedirectString supplies the outer quotes.
        /// </summary>
        private const string QueryStringParameter = "{0}=' + thisForm.dataHelper.retrieveData('{1}', Forms.Constants.TYPE.{2}) + '&";
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        public EmbeddedPageControlDeployer(short cellOrientation,
           FormControl formControl,
           Form form,
           Theme theme,
           FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as-cast gives null for any other control type, and DeployClientSideCode reads
            // the control's members unchecked, so this deployer needs an EmbeddedPageControl.
            EmbeddedPageControl embeddedPage = this.FormControl as EmbeddedPageControl;
            FormControlDeployerOutput viewPanel = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(viewPanel, embeddedPage);

            return viewPanel;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput, DalsaTix.Core.Model.Forms.Controls.FormControl control)
        {
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, DalsaTix.Core.Model.Forms.Controls.FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        void DeployClientSideCode(FormControlDeployerOutput formOutput, EmbeddedPageControl control)
        {

            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(EmbeddedPageJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);//'_' is added, as element id can't start with a number.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage src", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
            // Only a marker here; a ReplaceCodePlaceholder call further down swaps it for the call
            // that sets the URL, either directly or wrapped in an insight callback.
            formOutput.ClientSideCode.AddCodeStatement("@EmbeddedSetData@", DalsaTix.Common.CodeGenerators.IndentLevel.None);

            // For a dynamic URL, the text before '?' names a control, form variable or session
            // variable whose value is the page address.
            if (control.UrlType == "Dynamic")
            {
                //This means there is queryString along with url   
                const char SplitCharacter = '?';
                string[] splitControlNameWithParameters = control.Url.Split(SplitCharacter);
                // dd is the kind of that name; a listener is added only for the three kinds tested
                // below, and any other result adds none.
                var dd = GeneralConstants.DetermineControlType(splitControlNameWithParameters[0], Form, false);
                if (dd == "CONTROL")
                {
                    formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, setControlData, splitControlNameWithParameters[0]), DalsaTix.Common.CodeGenerators.IndentLevel.None);
                }
                if (dd == "FORM_VARIABLE")
                {
                    formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, setFormVariableData, splitControlNameWithParameters[0]), DalsaTix.Common.CodeGenerators.IndentLevel.None);
                }
                if (dd == "SERVER_VARIABLE")
                {
                    formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, setSesssionVariableData, splitControlNameWithParameters[0]), DalsaTix.Common.CodeGenerators.IndentLevel.None);
                }                
                // The same set-URL body is also wrapped in a function run on OnInitialiseForm, so
                // the URL is applied when the form starts and not only after a change.
                formOutput.ClientSideCode.AddCodeStatement("var applyUrlUpdate_" + ControlVariableName + " = function() { @EmbeddedSetData@ };", DalsaTix.Common.CodeGenerators.IndentLevel.None);
                formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){applyUrlUpdate_" + ControlVariableName + "();}, thisForm);", DalsaTix.Common.CodeGenerators.IndentLevel.None);
            }

            // Enum.Parse ignores case but throws if UrlType names no RedirectEventType member, and
            // this line runs for every URL type, Dynamic included.
            if ((RedirectEventType)Enum.Parse(typeof(RedirectEventType), control.UrlType, true) == RedirectEventType.Insight)
            {
                // Wraps the set-data call in a named callback; for control name 'Page1 ' the
                // callback is callBackForSetData_Page1, which is then passed to
                // CallOnInsightServerUrlPopulated.
                var embeddedPageContent = string.Format(
                    CultureInfo.InvariantCulture,
                    callBackForSetData,
                    control.Name.Trim(),
                    string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, BuildRedirectString(control))
                    );

                formOutput.ClientSideCode.AddCommentStatement("// if target type is insight, then the embeddedwebpage.setControlData() should be called after the GetFormInitializationDataSucceeds(which populates the insightserverurl)", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
                formOutput.ClientSideCode.AddCommentStatement("// the correct insightserverurl is needed by the embeddedwebpage.setControlData() for insight targets", DalsaTix.Common.CodeGenerators.IndentLevel.Indent); ;
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@EmbeddedSetData@", embeddedPageContent);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, callGetFormInitializationDataSucceeded, control.Name.Trim()) + System.Environment.NewLine, DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
            }
            else
            {
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@EmbeddedSetData@", string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, BuildRedirectString(control)));
            }

            // A border style other than these three emits no border statement.
            if (control.Border == BorderStyle.Single)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage border", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, setBorderJS, ControlVariableName), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
            }
            else if (control.Border == BorderStyle.None)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage border to zero", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, setNoBorderJS, ControlVariableName), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
            }
            else if (control.Border == BorderStyle.RoundedCorner)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage Rounded Corner Without Border", DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, setRoundedCornerWithNoBorderJS, ControlVariableName), DalsaTix.Common.CodeGenerators.IndentLevel.Indent);
            }

          
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        /// <summary>
        /// Returns a JavaScript expression for the URL. An empty Url gives the literal ''. Insight
        /// URLs come back from InsightHelper unquoted, skipping the wrapping at the end. Otherwise,
        /// e.g. Internal URL Orders?id=txtId gives 'Orders.form?id=' +
        /// thisForm.dataHelper.retrieveData('txtId', Forms.Constants.TYPE.&lt;kind&gt;) + '&amp;'.
        /// </summary>
        string BuildRedirectString(EmbeddedPageControl control)
        {
            string url = string.Empty;
            StringBuilder builder = new StringBuilder();

            if (!string.IsNullOrEmpty(control.Url))
            {
                if (control.UrlType == "Insight")
                {
                    var shouldTargetViewerForm = false;
                    url = InsightHelper.GetInsightUrl(control.Url,shouldTargetViewerForm);
                    return url;
                }

                var parameterPairs = string.Empty;
                var formPartIndex = control.Url.IndexOf('?');
                //build page part
                string page = BuildPage(control, formPartIndex);

                // A '?' at the very end leaves no parameters, so ProcessParamStr gets an empty
                // string and adds no '?'.
                if (formPartIndex != -1 && formPartIndex + 1 < control.Url.Length)
                {
                    parameterPairs = control.Url.Substring(formPartIndex + 1);
                }

                builder.Append(ProcessParamStr(parameterPairs));
                // Only Internal pages get the .form suffix, placed between the page and the query
                // string.
                if (control.UrlType != "Internal")
                {
                    url = page + builder;
                }
                else
                {
                    string internalPage = page + ".form";
                    url = internalPage + builder;
                }
            }
            // The quotes make the text a JavaScript string literal; for dynamic pages they pair
            // with the quote fragments BuildPage added, giving '' + ProcessUrl(...) + '' followed
            // by any query part.
            url = "'" + url + "'";
            return url;

        }

        /// <summary>
        /// Takes the part of Url before '?', all of it when there is no '?', or empty when Url is
        /// empty, then rewrites it by UrlType.
        /// </summary>
        string BuildPage(EmbeddedPageControl control, int formPartIndex)
        {
            string page = string.Empty;

            if (string.IsNullOrEmpty(control.Url))
            {
                page = string.Empty;
            }
            else
            {
                if (formPartIndex == -1)
                {
                    page = control.Url;
                }
                else
                {
                    page = control.Url.Substring(0, formPartIndex);
                }
            }


            // A dynamic page part is a data name, so it becomes a runtime ProcessUrl call on its
            // value, framed by quote fragments that close and reopen the literal
            // BuildRedirectString wraps around it.
            if (control.UrlType == "Dynamic")
            {
                var controlType = GeneralConstants.DetermineControlType(page, Form, false);
                page = "' + ProcessUrl(" + string.Format(CultureInfo.InvariantCulture, GetControlValue, page, controlType) + ") + '";
            }
            else if (page.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0 &&
                    page.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0 &&
                    page.IndexOf("www.", StringComparison.OrdinalIgnoreCase) > -1 &&
                   control.UrlType != "Internal")
            {
                page = "http://" + page;
            }

            return page;
        }

        /// <summary>
        /// Emits a leading '?' whenever parameterPairs is non-empty, then one fragment per
        /// '&amp;'-separated pair. Pairs without '=' give empty fragments and are dropped, so input
        /// made only of such pairs yields just '?'.
        /// </summary>
        string ProcessParamStr(string parameterPairs)
        {
            StringBuilder sbParam = new StringBuilder();

            if (!string.IsNullOrEmpty(parameterPairs))
            {
                sbParam.Append("?");
                char[] tokens = { '&' };
                var paramPairArr = parameterPairs.Split(tokens);
                StringBuilder ret;
                foreach (var paramPair in paramPairArr)
                {
                    ret = ProcessParamPair(paramPair);
                    if (!string.IsNullOrEmpty(ret.ToString()))
                    {
                        sbParam.Append(ret);
                    }
                }
            }

            return sbParam.ToString();
        }

        /// <summary>
        /// Splits on '=' and uses only the first two parts, the parameter name and the data item
        /// read at run time; for a=b=c, c is ignored. A pair with no '=' returns an empty builder.
        /// </summary>
        StringBuilder ProcessParamPair(string paramPair)
        {
            char[] paramPairToken = { '=' };
            var paramArr = paramPair.Split(paramPairToken);

            StringBuilder sbParamPair = new StringBuilder();

            if (paramArr.Length > 1)
            {
                // The value side names form data, so its kind is looked up to choose the TYPE
                // constant passed to retrieveData.
                var controlType = GeneralConstants.DetermineControlType(paramArr[1], Form, false);
                sbParamPair.Append(string.Format(CultureInfo.InvariantCulture, QueryStringParameter, paramArr[0], paramArr[1], controlType));
            }

            return sbParamPair;
        }

    }
}
