using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Controls;
using DalsaTix.FormsServer.Html.Controls.MobileControls;
using DalsaTix.FormsServer.Html.Deployer.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Web.UI;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// Class with logic for deploying a Touch Cell control
    /// </summary>
    public class TouchFormCellDeployer : FormCellDeployer
    {
        /// <summary>
        /// Variable to hold Cell Javascript code
        /// </summary>	
        private readonly string MobileCellJS =
            "\t\t\t var @ControlVarName@ =Ext.create('Ext.Panel', { " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t id: '@Id@', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t name: '@Name@', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t @Title@ " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t border: true, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t collapsible: @Collapsible@, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t collapsed: @Collapsed@, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t @Styles@ " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t @Width@, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t minHeight: @Height@, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t layout: @Layout@, " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t padding: '@Padding@', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t margin: '@Margin@', " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t items: [ " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t\t @Items@ " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t ] " + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t });" + Environment.NewLine +
            "\t\t\t thisForm.controlManager.controlArray.push(@ControlVarName@) ;" + Environment.NewLine +
            "\t\t\t @ControlVarName@.on('painted', function () {" + Environment.NewLine +
            "\t\t\t\t\t  if(@Visible@){@ControlVarName@.setHidden(false);}else{@ControlVarName@.setHidden(true);}" + Environment.NewLine +
            "\t\t\t }, this, {single: true});" + Environment.NewLine;

        /// <summary>
        /// Variable to hold the Cell border for JavaScript file
        /// </summary>
        private readonly string CellBorderJS = "border-width: {0}px; ";

        /// <summary>
        /// Variable to hold the Cell border color for JavaScript file
        /// </summary>
        private readonly string CellBorderColorJS = "border-style: solid; border-color: {0}; ";

        /// <summary>
        /// Variable to hold the Cell style for JavaScript file
        /// </summary>
        private readonly string CellStyleJS = "\t\t\t\t\t\t\t\t\t style:'{0} {1}', ";

        /// <summary>
        /// Variable to hold the Cell cls for JavaScript file
        /// </summary>
        private readonly string CellClsJS = "\t\t\t\t\t\t\t\t\t cls: '{0}', " + Environment.NewLine;

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="cell">Cell Model.</param>
        /// <param name="events">List of events for the form.</param>
        /// <param name="form">Form Model of the form cell is part of.</param>
        /// <param name="theme">Theme Model used on the form.</param>
        /// <param name="formTargetDevice">The device that the form is being deployed for.</param>
        /// 
        public TouchFormCellDeployer(Cell cell, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice): base(cell,events,form,theme,formTargetDevice)
        {
            // Both arguments are read below or kept for later steps, so a null fails here rather
            // than midway through building the controls.
            ArgumentValidator.ValidateForNotNull("cell", cell);
            ArgumentValidator.ValidateForNotNull("form", form);
			Controls = new FormControlDeployerCollection();
			// A cell with no control list still gets an empty collection, so later code can
			// iterate Controls without a null check.
			if (cell.CellControls != null)
			{
				foreach (FormControl cellControl in cell.CellControls)
				{
					FormControlDeployer formControlDeployer = null;
					// The factory is chosen by the cell's orientation as well as the control type,
					// so the same control can get a different deployer in a horizontal and a
					// vertical cell.
					formControlDeployer = FormTouchControlDeployerFactory.CreateFormControlDeployer(cell.Orientation, cellControl.ControlType, cellControl, events, form, theme, formTargetDevice);
					// A null from the factory means no touch deployer exists for that control
					// type, and the control is left out of the cell's output without an error.
					if (formControlDeployer != null)
					{
						this.Controls.Add(formControlDeployer);
					}
				}
			}
        }

        /// <summary>
        /// Loads the HTML template into the HtmlMarkup object from the correct cell type
        /// </summary>
        /// <param name="formCellDeployerOutput">The HTML Markup being deployed.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is Required")]
		protected override void LoadTemplate(FormCellDeployerOutput formCellDeployerOutput)
        {
		   // The template is appended whole, and later steps fill its @...@ placeholders, so each
		   // placeholder must stay in the template for its replacement to have an effect.
		   formCellDeployerOutput.ClientSideCode.AppendToCode(MobileCellJS);
        }

        /// <summary>
        /// Method to add orientation vertical or horizontal to the output.
        /// </summary>
        /// <param name="formCellDeployerOutput">The Cell being deployed.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is Required")]
		protected override void SetHorizontalOrientation(FormCellDeployerOutput formCellDeployerOutput)
        {
			// The value keeps its quotes because it is written straight into the script as a
			// string literal after "layout:".
			formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Layout@", "'auto'");
        }

        /// <summary>
        /// Method to set Cell Style
        /// </summary>
        /// <param name="formCellDeployerOutput">Html Markup being deployed.</param>
        protected override void SetStyle(FormCellDeployerOutput formCellDeployerOutput, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formCellDeployerOutput", formCellDeployerOutput);
			string cellStyleMarkup = string.Empty;
			if (Cell.CellStyleSource == StyleSource.ThemeStyle)
			{
				string cellStyleVariable = string.Empty;
				// The border color is written only when there is a visible border and a color to
				// convert; otherwise "border-color: ;" is emitted with an empty value.
				if (Cell.Border > 0 && Cell.BorderColor != null)
				{
					cellStyleVariable += string.Format(CultureInfo.InvariantCulture, this.CellBorderColorJS, GeneralConstants.ConvertColor(Cell.BorderColor));
				}
				else
				{
					cellStyleVariable += string.Format(CultureInfo.InvariantCulture, this.CellBorderColorJS,string.Empty);
				}

				// The width is always written, so a zero border produces "border-width: 0px;". For
				// Border 2 and a converted color c, the style part reads "border-style: solid;
				// border-color: c; border-width: 2px;".
				cellStyleVariable += string.Format(CultureInfo.InvariantCulture, this.CellBorderJS, Cell.Border.ToString(CultureInfo.InvariantCulture));
				var backgroundCell=SetCellBackground(isDefaultSite);
				// The background comes first in the style string, then the border rules, inside
				// one quoted style attribute.
				cellStyleMarkup += string.Format(CultureInfo.InvariantCulture, this.CellStyleJS,backgroundCell, cellStyleVariable);
			}
			else if (Cell.CellStyleSource == StyleSource.CssClass)
			{
				// A CSS class name goes into single quotes as it is, so a quote in the name would
				// break the generated script.
				cellStyleMarkup = string.Format(CultureInfo.InvariantCulture, this.CellClsJS, Cell.CssClass);
			}
			else
			{
				// Any other style source falls back to the shared theme class.
				cellStyleMarkup = string.Format(CultureInfo.InvariantCulture, this.CellClsJS, "theme-cell-style");
			}
            // Only this step fills @Styles@. Each branch above leaves its own trailing comma or
            // line break, so the template puts nothing after the placeholder.
            formCellDeployerOutput.ClientSideCode.ReplaceCodePlaceholder("@Styles@", cellStyleMarkup);
        }

    }
}
