/*
 * Base deployer for touch list item templates, plus the shared helpers that turn template settings
 * into client-side markup fragments. Its own Deploy returns an empty DeployerOutput, so a template
 * type without a subclass contributes no code. Subclasses resolve mapped store items against the
 * list control's store through GetStoreItemName and GetStoreItem. They build either an inline
 * style attribute or a class attribute through GetStyleSettings and GetStyle. The template
 * variable name is derived from the control name, so every caller of GetItemTemplateName refers to
 * the same JavaScript variable.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
	public class TouchListItemTemplateDeployer
	{
        /// <summary>
        /// Returned by GetStoreItemName when a mapped item has no name or is not found in the
        /// control's store; subclasses compare against it to choose widths and paths.
        /// </summary>
        protected const string UnmappedItem = "_Item_Not_Mapped_";
        /// <summary>
        /// Only the list control is validated; the template and the form may be null and are stored
        /// as given.
        /// </summary>
        public TouchListItemTemplateDeployer(TouchListControl listControl, TouchListItemTemplate touchListItemTemplate, Form form)
		{
            ArgumentValidator.ValidateForNotNull("listControl", listControl);

            Control = listControl;
            TouchListItemTemplate = touchListItemTemplate;
            Form = form;
		}

        #region Properties

        protected TouchListControl Control { get; set; }
        protected TouchListItemTemplate TouchListItemTemplate { get; set; }
        protected Form Form { get; set; }
        #endregion

        /// <summary>
        /// Returns a fresh, empty output; overrides call this first and append their own
        /// client-side code to it.
        /// </summary>
        public virtual DeployerOutput Deploy()
        {
            var controlOutput = new DeployerOutput();

            // Empty for the base class. Nothing is required to be implemented here.

            return controlOutput;
        }
        #region Public Help Methods
        /// <summary>
        /// Returns the item template variable name
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property.")]
        public string GetItemTemplateName()
        {
            // A control named Orders gives OrdersItemTpl.
            string itemTemplateName = string.Format(CultureInfo.InvariantCulture, "{0}ItemTpl", Control.Name);
            return itemTemplateName;
        }
        #endregion
        #region Private Help Methods
        protected string GetStoreItemName(StoreItem mappedStoreItem)
        {
            ArgumentValidator.ValidateForNotNull("mappedStoreItem", mappedStoreItem);
            // Defaults to the marker, so both an empty name and a failed lookup fall through to
            // it.
            string storeItemName = UnmappedItem;
            if (!string.IsNullOrEmpty(mappedStoreItem.Name))
            {
                // The lookup uses the mapped item's Id, so the returned name is the one held by
                // the control's own store item, not the mapped item's Name.
                StoreItem storeItem = GetStoreItem(mappedStoreItem.Identity.Id);
                if (storeItem != null)
                {
                    if (storeItem.DataType == TableColumnDataType.DateTime.ToString()) 
                    {
                        // For a DateTime field named Born the result is Born:date("' +
                        // Forms.Common.Common.GetItemTemplateDateFormat() + '"), which breaks out
                        // of the surrounding single-quoted JavaScript string so the date format is
                        // taken on the client at run time.
                        storeItemName = string.Format(CultureInfo.InvariantCulture, "{0}:date(\"' + Forms.Common.Common.GetItemTemplateDateFormat() + '\")",
                                                        storeItem.Name);
                    }
                    else
                    {
                        storeItemName = storeItem.Name;
                    }
                }
            }
            return storeItemName;
        }

        protected string GetStyleSettings(FormControl formControl, FontInfo fontInfo, TextAlignment alignment, string additionalStyleSettings)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);

            string styleSettings = string.Empty;

            // Form-styled controls get an inline style attribute and referenced-class controls get
            // a class attribute; any other style source, or a missing font, yields an empty
            // string, so the tag has no styling attribute.
            if (formControl.StyleSource == StyleSource.FormStyle)
            {
                // style needs to be set on the control.
                if (fontInfo != null)
                {
                    styleSettings = GetStyle(fontInfo.Name, fontInfo.Size, GeneralConstants.ConvertColor(fontInfo.Color), fontInfo.Bold, fontInfo.Italic, fontInfo.Underline, fontInfo.Strikeout, fontInfo.Overline, alignment, additionalStyleSettings);
                }
            }
            else if (formControl.StyleSource == StyleSource.ReferencedClass)
            {
                if (fontInfo != null && !string.IsNullOrEmpty(fontInfo.CssClass))
                {
                    // A CssClass of listLabel gives class="listLabel".
                    styleSettings = string.Format(CultureInfo.InvariantCulture, "class=\"{0}\"", fontInfo.CssClass);
                    
                }
                
            }
            return styleSettings;
        }
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required!")]
        protected string GetStyle(string fontName, double fontSize,  string  color, bool bold, bool italic, bool underline, bool strikethrough, bool overLine, TextAlignment alignment, string additionalSettings)
        {
            string style = string.Empty;
            string fontStyle = string.Empty;
            string textDecoration = string.Empty;
            // The trailing space after each keyword separates it from the size that follows; bold
            // and italic together give bold italic 12px.
            if (!bold && !italic)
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
            // Decorations accumulate like the font style, so underline with overline gives
            // underline overline, and none set gives none.
            if (!underline && !strikethrough && !overLine)
            {
                textDecoration = "none";
            }
            else
            {
                if (underline)
                {
                    textDecoration = "underline ";
                }
                if (strikethrough)
                {
                    textDecoration += "line-through ";
                }
                if (overLine)
                {
                    textDecoration += "overline ";
                }
            }
            // Alignment is for lower case.
            string alignmentString = ((TextAlignment)alignment).ToString().ToLowerInvariant();

            // The size is formatted invariantly, so 12.5 stays 12.5px whatever the server culture;
            // additionalSettings is appended last inside the same attribute.
            style = string.Format(CultureInfo.InvariantCulture, "style=\"font:{0}{1}px {2}  !important; color:{3} !important; text-decoration:{4} !important; text-align:{5} !important; {6}\"", 
                                                                fontStyle,
                                                                fontSize,
                                                                fontName,
                                                                color,
                                                                textDecoration,
                                                                alignmentString,
                                                                additionalSettings);
            return style;

        }

        protected StoreItem GetStoreItem(string storeItemId)
        {
            // A linear search of the control's store: the first item whose Id matches by ordinal
            // string equality wins, and null is returned when none matches.
            foreach (StoreItem storeItem in Control.Store)
            {
                if (storeItemId == storeItem.Identity.Id)
                {
                    return storeItem;
                }
            }

            return null;
        }
        #endregion
	}
}
