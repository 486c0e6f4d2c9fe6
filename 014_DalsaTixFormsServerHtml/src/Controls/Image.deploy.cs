/*
 * Generates client-side JavaScript for an image control, either as one image or as a
 * multiple-images control fed from an array of url and alternate-text entries. The constructors
 * turn DeployHeightAndWidth off, and Deploy turns it back on for multiple images before
 * base.Deploy runs. DeployClientSideCode then adds the creation script and the image statements.
 * GetImageSourcePath resolves each relative path against the deployed store or the base image URL
 * and leaves paths containing "://" unchanged. The single-image branch may write a default
 * BaseImageUrl into the shared global server settings.
 */
using System;
using System.Globalization;
using System.Text;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    public class ImageControlDeployer : FormControlDeployer
    {
        private readonly string ImageJS = @"			 var @ControlVarName@ = this.controlManager.createImageControl('@Name@','@Id@'); " + Environment.NewLine;
        private readonly string SetAltTextJS = @"{0}.setAltText({1}); " + Environment.NewLine;
        private readonly string SetResizeToFitJS = @"{0}.setResizeToFit(); " + Environment.NewLine;
        /// <summary>
        /// {1} is the image path and {2} is appended after the closing quote, so store images get
        /// 'path?'+Forms.Common.Common.GenerateGUID() and other images get just 'path?'.
        /// </summary>
        private readonly string SetDataJS = @"{0}.setControlData('{1}?'{2}); " + Environment.NewLine;
        /// <summary>
        /// Arguments in order are the control variable, the image path, the height, the width, the
        /// percentage width and the form's FormLayout.
        /// </summary>
        private readonly string SetDimensionsJS = @"{0}.setDimensions('{1}', {2}, {3}, '{4}', '{5}'); " + Environment.NewLine;
        private readonly string MultipleImagesJS = @"var @ControlVarName@ = this.controlManager.createMultipleImagesControl('@Name@','@Id@');
                                                     var @ControlVarName@_ImageCollection = [@Items@];
                                                     @ControlVarName@.setMultipleImagesArray(@ControlVarName@_ImageCollection);" + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation"> </param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form"> </param>
        /// <param name="theme"> </param>
        /// <param name="formTargetDevice"> </param>
        public ImageControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
            // Height and width deployment starts off for images; Deploy switches it on only for
            // multiple images.
            DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation"> </param>
        /// <param name="formControl">The form control.</param>
        /// <param name="events">The events.</param>
        /// <param name="form"> </param>
        /// <param name="theme"> </param>
        /// <param name="formTargetDevice"> </param>
        public ImageControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            DeployHeightAndWidth = false;
        }

        #region FormControlDeployer Overrides

        /// <summary>
        /// Deploys this instance.
        /// </summary>
        /// <returns>
        /// A form control deployer output
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            var control = FormControl as ImageControl;
            // Set before base.Deploy so the flag is already true while the base deployment runs;
            // single images keep it false and are sized in DeployClientSideCode instead.
            if (control.MultipleImages)
            {
                DeployHeightAndWidth = true;
            }
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(formOutput, control, isDefaultSite);

            return formOutput;
        }

        /// <summary>
        /// Deploys the margin client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Keeps the base margin output; the mobile subclass overrides it with a mobile margin
            // statement.
            base.DeployMarginClientSideCode(formOutput, control);
        }


        /// <summary>
        /// Deploys the visible state with hidden flag.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput, FormControl control)
        {
            // Routes the visible-state step to DeployVisibleAndHiddenStateWithHiddenFlag instead
            // of the base implementation.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        #endregion FormControlDeployer Overrides

        #region Private Methods


        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, ImageControl control, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            if (control.MultipleImages)
            {
                formOutput.ClientSideCode.LoadFromTemplate(MultipleImagesJS);
                // The id is a new 32-digit GUID in "N" format on every deploy, without the
                // underscore prefix that the single-image branch adds.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture));

                int cnt = 0;
                var multipleImages = new StringBuilder();
                foreach (var setting in control.ImageSettings)
                {
                    // Entries with an empty ImageSource are skipped entirely, so they add neither
                    // an object nor a separator.
                    if (!String.IsNullOrEmpty(setting.ImageSource))
                    {
                        multipleImages.Append("{url:'");
                        multipleImages.Append(GetImageSourcePath(isDefaultSite, setting.LoadFromStore, setting.ImageSource)).Append("',");
                        // The alternate text is escaped for use inside single quotes and is not
                        // localized.
                        multipleImages.Append("alternateText:'").Append((setting.AlternateText ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n")).Append("'}");
                        // The separator test uses the total count rather than the number kept, so
                        // a trailing comma left by a skipped final entry is trimmed after the loop.
                        if (cnt < control.ImageSettings.Count - 1)
                        {
                            multipleImages.Append(",");
                        }
                        cnt++;
                    }
                }

                // Example: with three settings where the last is empty, cnt 0 and 1 are both below
                // 2, so both kept entries get a comma; the third is skipped and the trailing comma
                // is removed here. With no kept entries the array becomes [].
                if (multipleImages.Length > 0 && multipleImages[multipleImages.Length - 1] == ',')
                {
                    multipleImages.Length--;
                }

                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Items@", multipleImages.ToString());
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            }
            else
            {
                formOutput.ClientSideCode.LoadFromTemplate(ImageJS);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", '_' + Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture));

                //add in the JavaScript creation statement
                formOutput.ClientSideCode.AddCommentStatement("// Set Image url", IndentLevel.Three);

                // A blank BaseImageUrl is replaced with "/Images/" in the global server settings,
                // so the change remains after this control is deployed.
                if (String.IsNullOrWhiteSpace(DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl))
                {
                    DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl = "/Images/";
                }

                string imgSource = control.ImageSource;
                // With an empty source no setControlData statement is written, and the unchanged
                // empty or null value still reaches setDimensions below.
                if (!string.IsNullOrEmpty(imgSource))
                {
                    imgSource = GetImageSourcePath(isDefaultSite, control.LoadFromStore, imgSource);

                    // Store images get the GenerateGUID result appended after the '?' at run time;
                    // other images end with a bare '?'.
                    if (control.LoadFromStore)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, imgSource,
                                          "+Forms.Common.Common.GenerateGUID()"), IndentLevel.Three);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, imgSource,
                                          string.Empty), IndentLevel.Three);
                    }
                }
                // Without ResizeToFit, the browser script receives the dimensions. With it,
                // SetHeightAndWidth is used instead, and setResizeToFit is added only on
                // touch-enabled forms.
                if (!control.ResizeToFit)
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, SetDimensionsJS, ControlVariableName, imgSource, control.Height, control.Width, control.PercentageWidth, Form.FormLayout), IndentLevel.Three);
                }
                else
                {
                    SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);

                    if (Form.TouchEnabled)
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set control resize to fit", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(
                            string.Format(CultureInfo.InvariantCulture, SetResizeToFitJS, ControlVariableName), IndentLevel.Three);
                    }
                }
                // The alternate text goes out as a GetLocaleString call on the "alternatetext"
                // mapping key, so it is localized, unlike the text of the multiple-images entries.
                if (!String.IsNullOrEmpty(control.AlternateText))
                {
                    var alt = String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", Constants.GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "alternatetext"));

                    formOutput.ClientSideCode.AddCommentStatement("// Set control alternate text", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetAltTextJS, ControlVariableName, alt), IndentLevel.Three);
                }
            }
            // Reached by both branches, after every statement for the control has been added.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        /// <summary>
        /// Paths containing "://" are returned unchanged. Otherwise store images go through
        /// GetDeployedImagesPath and other images through GetFullImagePathFromBaseImageUrl, both
        /// given isDefaultSite. imagePath must not be null, because Contains is called on it; both
        /// callers check for an empty value first.
        /// </summary>
        private string GetImageSourcePath(bool isDefaultSite, bool loadFromStore, string imagePath)
        {
            if (loadFromStore)
            {
                if (!imagePath.Contains(@"://"))
                {
                    imagePath = Constants.GeneralConstants.GetDeployedImagesPath(isDefaultSite, imagePath);
                }
            }
            else
            {
                if (!imagePath.Contains(@"://"))
                {
                    imagePath = Constants.GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, imagePath);
                }
                return imagePath;
            }

            return imagePath;
        }
        #endregion
    }

}
