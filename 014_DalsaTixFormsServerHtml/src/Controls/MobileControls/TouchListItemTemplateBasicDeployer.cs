/*
 * Builds the client-side item template for a touch list whose template is the basic kind: an image
 * on the left, a top and a bottom label in the middle, and a label on the right, laid out as one
 * table row inside a fixed-height div. Deploy takes the empty output from the base deployer and
 * appends three JavaScript statements that declare an array holding one single-quoted HTML string.
 * Each of the four parts is filled only when both its control and its mapped store item are set.
 * The base class helpers supply store item names, styles and the unmapped marker that decides
 * widths and paths.
 */
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    public class TouchListItemTemplateBasicDeployer : TouchListItemTemplateDeployer
    {
        /// <summary>
        /// Pixels of left padding put on the right label cell when its store item is mapped; it is
        /// a string because it is only ever formatted into CSS.
        /// </summary>
        private const string RightLabelPadding = "10";
        /// <summary>
        /// Pixels of right padding between a mapped image cell and the label column.
        /// </summary>
        private const string ImagePadding = "10";
        // template in Columns
        private string templateCodePlaceholder = "'<div style=\"height: {0}px; overflow-y:hidden;\"><table style=\"width:100%;\"><tbody><tr><td style=\"vertical-align:top;{5}\">{1}</td><td><div>{2}</div><div>{3}</div></td><td style=\"vertical-align:top;text-align:right;{6}\">{4}</td></tr></tbody></table></div>'";

        // IMPORTANT: Since the template is distributed in another directory, it is not affected by the virtual path of the application.
        // E.g:
        // A form located in "FAKEMULTI_FORMSUBMITTED_2009_12_29_13_56_27_104356/DataCaptureFormsAndImagesClientSide" will produce the following template.
        //      '<div style="height: 50px; overflow-y:hidden;"><table style="width:100%;"><tbody><tr><td style="vertical-align:top;"><img src="' + encodeURIComponent("\"") + '..\DeployedImages' + encodeURIComponent("\"") +'\{ImageRef}_ResourceId" width="50" height="50" /></td><td><div> <Label style="font:normal 12px Arial  !important; color:#04516f !important; text-decoration:none !important; text-align:left !important; ">{ImageCaptionValue}</Label></div><div> <Label style="font:normal 18px Arial !important; color:#FF5050 !important; font-weight:bold !important; text-decoration:none !important; text-align:left !important; ">{ImageDescriptionValue}</Label></div></td><td style="vertical-align:top;text-align:right;"> <Label style="font:normal 12px Arial !important; color:#0F3D85 !important; text-decoration:none !important; text-align:center !important; ">{ImageBirthDateValue}</Label></td></tr></tbody></table></div>'
        private string deployedImagesPath = "..' + encodeURIComponent(\"\\\\\")+ 'DeployedImages' + encodeURIComponent(\"\\\\\")+ '";
        /// <summary>
        /// The tripled braces format to literal braces around the store item name, so a field named
        /// Photo with an empty path and no size gives &lt;img src="{Photo}"  /&gt;, a field
        /// reference filled per item on the client.
        /// </summary>
        private string imagePlaceholder = "<img src=\"{0}{{{1}}}\" {2} />"; //path, ImageReference
        /// <summary>
        /// Height comes first, then width; this is used only when the image control is set to
        /// resize to fit.
        /// </summary>
        private string imageDimensionPlaceholder = "height=\"{0}\" width=\"{1}\"";
        /// <summary>
        /// This has the same shape as labelPlaceholder but a capitalised tag name, and the store
        /// item name again lands inside literal braces.
        /// </summary>
        private string rightLabelPlaceholder = "<Label {0}>{{{1}}}</Label>"; //style, StoreItemValue
        private string labelPlaceholder = "<label {0}>{{{1}}}</label>";//style, StoreItemValue



        /// <summary>
        /// Adds nothing to the base constructor; the template passed in is expected to be a
        /// TouchListItemTemplateBasic, which is the only case where the factory builds this
        /// deployer.
        /// </summary>
        public TouchListItemTemplateBasicDeployer(TouchListControl formControl, TouchListItemTemplate touchListItemTemplate, Form form) : 
            base(formControl, touchListItemTemplate, form)
        {
            
        }

        /// <summary>
        /// Overrides TouchListItemTemplateDeployer.Deploy to produce client side code for basic item template
        /// </summary>
        /// <returns></returns>
        public override DeployerOutput Deploy()
        {

            // The as cast yields null for any other template type.
            TouchListItemTemplateBasic touchListItemTemplateBasic = TouchListItemTemplate as TouchListItemTemplateBasic;
            // The base output starts empty, so everything it holds after this method comes from
            // DeployClientSideCode.
            DeployerOutput controlOutput = base.Deploy();

            DeployClientSideCode(controlOutput, touchListItemTemplateBasic);

            return controlOutput;
        }

        private void DeployClientSideCode(DeployerOutput controlOutput, TouchListItemTemplateBasic touchListItemTemplateBasic)
        {
            // For a control named Orders this opens the statement var OrdersItemTpl = [ at indent
            // three; the template string and the closing bracket follow as separate statements.
            string varTemplateStatement = string.Format(CultureInfo.InvariantCulture, "var {0} = [", GetItemTemplateName());
            controlOutput.ClientSideCode.AddCodeStatement(varTemplateStatement, IndentLevel.Three);

            // Each part starts empty, so a missing control or store item formats to an empty table
            // cell or an empty div.
            string storeItemImageName = string.Empty;
            string storeItemRightLabelName = string.Empty;
            string storeItemTopLabelName = string.Empty;
            string storeItemBottomLabelName = string.Empty;

            // Extra CSS for the image cell and the right label cell, inserted as placeholders 5
            // and 6.
            string imageStyle = string.Empty;
            string rightLabelPadding = string.Empty;
            //process the TouchListItemTemplateBasic.LeftImageControl
            if (touchListItemTemplateBasic.LeftImageControl != null && touchListItemTemplateBasic.LeftImageStoreItem != null)
            {
                // Gives the field name, a date expression for DateTime fields, or UnmappedItem
                // when the store item cannot be resolved.
                string storeItemLeftImageName = GetStoreItemName(touchListItemTemplateBasic.LeftImageStoreItem);
                string imageDimension = string.Empty;

                // Without resize to fit, no height or width attributes are written and the image
                // keeps its natural size.
                if (touchListItemTemplateBasic.LeftImageControl.ResizeToFit)
                {
                    //ResizeToFit
                    imageDimension = string.Format(CultureInfo.InvariantCulture, imageDimensionPlaceholder,
                                                                                    touchListItemTemplateBasic.LeftImageControl.Height,
                                                                                    touchListItemTemplateBasic.LeftImageControl.Width);
                }

                // Only a mapped image gets the deployed images path prefix, which closes and
                // reopens the single-quoted JavaScript string around encodeURIComponent calls that
                // place backslash separators around DeployedImages.
                if (storeItemLeftImageName != UnmappedItem)
                {
                    storeItemImageName = string.Format(CultureInfo.InvariantCulture, imagePlaceholder,
                                                                                    deployedImagesPath,
                                                                                    storeItemLeftImageName,
                                                                                    imageDimension);
                }
                else
                {
                    // An unmapped image gets no path, so its src is just the braced UnmappedItem
                    // marker.
                    storeItemImageName = string.Format(CultureInfo.InvariantCulture, imagePlaceholder,
                                                                                    string.Empty,
                                                                                    storeItemLeftImageName,
                                                                                    imageDimension);
                
                }
                
               

                // An unmapped image shrinks its cell to 1px; a mapped one reserves the image width
                // plus the image padding, so a width of 50 gives width:50px;padding-right:10px;.
                imageStyle = storeItemLeftImageName == UnmappedItem ?  "width:1px;" : string.Format(CultureInfo.InvariantCulture, "width:{0}px;padding-right:{1}px;",
                                                                                touchListItemTemplateBasic.LeftImageControl.Width,
                                                                                ImagePadding);

            }

            //process the TouchListItemTemplateBasic.RightLabelControl
            if (touchListItemTemplateBasic.RightLabelControl != null && touchListItemTemplateBasic.RightLabelStoreItem != null)
            {
                // The right label name is resolved once and used both in the label markup and to
                // choose its cell padding.
                string storeItemValue = GetStoreItemName(touchListItemTemplateBasic.RightLabelStoreItem);
                // Every label passes no additional style settings, so only font, colour,
                // decoration and alignment, or a CSS class, are emitted.
                string style = GetStyleSettings(touchListItemTemplateBasic.RightLabelControl, touchListItemTemplateBasic.RightLabelControl.Font,
                                                touchListItemTemplateBasic.RightLabelControl.TextAlignment,
                                                string.Empty);
                storeItemRightLabelName = string.Format(CultureInfo.InvariantCulture, rightLabelPlaceholder, style, storeItemValue);

                // With RightLabelPadding 10 and a top margin of 5, this yields
                // padding-left:10px;padding-top:5px;.
                if (storeItemValue != UnmappedItem)
                {
                    //Used to adjust the fixed width for padding the image: that height is 50 and we are padding as 10. 
                    //this will be consumed by the template to adust the width to the full picture size.
                    rightLabelPadding = string.Format(CultureInfo.InvariantCulture, "padding-left:{0}px;padding-top:{1}px;", RightLabelPadding, touchListItemTemplateBasic.RightLabelControl.Margin.Top);
                }
                else
                {
                    //this will be consumed by the template to adust the width to the rest of the template
                    rightLabelPadding = "width:1px;";
                }
            }

            //process the TouchListItemTemplateBasic.TopLabelControl
            if (touchListItemTemplateBasic.TopLabelControl != null && touchListItemTemplateBasic.TopLabelStoreItem != null)
            {
                string storeItemTopLabelValueName = GetStoreItemName(touchListItemTemplateBasic.TopLabelStoreItem);
                string style = GetStyleSettings(touchListItemTemplateBasic.TopLabelControl, touchListItemTemplateBasic.TopLabelControl.Font,
                                                touchListItemTemplateBasic.TopLabelControl.TextAlignment,
                                                string.Empty);
                // The top label fills placeholder 2, the first div of the middle cell.
                storeItemTopLabelName = string.Format(CultureInfo.InvariantCulture, labelPlaceholder, style, storeItemTopLabelValueName);
            }

            //process the TouchListItemTemplateBasic.BottomLabelControl
            if (touchListItemTemplateBasic.BottomLabelControl != null && touchListItemTemplateBasic.BottomLabelStoreItem != null)
            {
                string storeItemValue = GetStoreItemName(touchListItemTemplateBasic.BottomLabelStoreItem);
                string style = GetStyleSettings(touchListItemTemplateBasic.BottomLabelControl, touchListItemTemplateBasic.BottomLabelControl.Font,
                                                touchListItemTemplateBasic.BottomLabelControl.TextAlignment,
                                                string.Empty);
                // The bottom label fills placeholder 3, the second div of the middle cell.
                storeItemBottomLabelName = string.Format(CultureInfo.InvariantCulture, labelPlaceholder, style, storeItemValue);

            }
            // fill the codeplaceholder
            //0 is height
            //1 is image
            //2 is top label
            //3 is bottom label
            //4 is right label
            //5 is image style
            //6 is right label padding
            string itemTemplate = string.Format(CultureInfo.InvariantCulture, templateCodePlaceholder, Control.RowHeight, 
                                                                                                    storeItemImageName, 
                                                                                                    storeItemTopLabelName, 
                                                                                                    storeItemBottomLabelName, 
                                                                                                    storeItemRightLabelName,
                                                                                                    imageStyle,
                                                                                                    rightLabelPadding);

            // The finished template string is the array's only element, indented one level deeper
            // than the var line.
            controlOutput.ClientSideCode.AddCodeStatement(itemTemplate, IndentLevel.Four);


            // Closes the array literal opened by varTemplateStatement; the three statements must
            // stay in this order to form valid JavaScript.
            controlOutput.ClientSideCode.AddCodeStatement("];", IndentLevel.Three);
        }                                            
                                                
    }
}
