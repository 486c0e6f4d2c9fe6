/*
 * Helpers in the partial Form class that flatten parts of a form for variant generation and data
 * mapping. GetTabElements walks a tab depth-first through its pages and then their columns, rows,
 * cells and controls. For each item it appends a FormElement2 holding name, type and id. It hands
 * table controls to GetTableColumns, which adds one entry per column. ReadCaptureControls gathers
 * the controls in a capture control's variables view and expands tabs and toolbars into their
 * contents. GenerateFormIdentityMember builds a Member tree for a FormIdentity through
 * GenerateMember. ConvertFormControlsToPlaceholders turns ¬-delimited markers into numbered
 * placeholders.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel;
    using System.Text.RegularExpressions;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Controls.MobileControls;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Forms.FormVariants;

    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        #region "FormVariant Generation"

        /// <summary>
        /// Appends one Edit element per column of a Table or TouchTable control, named after the
        /// control and the column title. For example, control "Orders" with column "Qty" gives
        /// "Orders.Qty", carrying the column identity's id. Other control types add nothing.
        /// </summary>
        private void GetTableColumns(FormControl formControl, FormElement2Collection formElements, string controlName)
        {
            if (formControl.ControlType == FormControlType.Table)
            {
                TableControl tab = formControl as TableControl;
                
                // The as cast yields null when the object is not a TableControl despite its
                // ControlType, and then no columns are added.
                if (null != tab)
                {
                    foreach (TableControlColumn col in tab.Columns)
                    {
                        formElements.Add(new FormElement2
                                                    {
                                                        Name = controlName + "." + col.Title,
                                                        ControlType = FormControlType.Edit,
                                                        Id = col.Identity.Id
                                                    });
                    }
                }
            }

            if (formControl.ControlType == FormControlType.TouchTable)
            {
                TouchTableControl tab = formControl as TouchTableControl;

                if (null != tab)
                {
                    foreach (TableControlColumn col in tab.Columns)
                    {
                        formElements.Add(new FormElement2
                        {
                            Name = controlName + "." + col.Title,
                            ControlType = FormControlType.Edit,
                            Id = col.Identity.Id
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Appends elements in depth-first order: first the tab under the given name, then for each
        /// page an element named by the name plus the page text. Each page's cells and controls
        /// follow before the next page starts. For example, tab "Main" with page "General" yields
        /// "Main", then "Main.General", then that page's cell names. Cells and non-tab controls
        /// keep their own names without a prefix.
        /// </summary>
        private void GetTabElements(TabControl tab, string name, FormElement2Collection formElements)
        {
            string strElementName = string.Empty;
            string nestedTabElementName = string.Empty;

            //Add tab itself
            formElements.Add(new FormElement2
            {
                Name = name,
                ControlType = tab.ControlType,
                Id = tab.Id
            });

            foreach (TabControlItem item in tab.Tabs)
            {

                formElements.Add(new FormElement2
                                             {
                                                 Name = name + "." + item.Text,
                                                 ControlType = FormControlType.TabControlItem,
                                                 Id = item.Id
                                             });

                foreach (FormColumn column in item.Columns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            strElementName = cell.Name;

                            // Each cell is added before its controls, so a cell precedes its
                            // contents in the list.
                            formElements.Add(new FormElement2
                                                         {
                                                             Name = strElementName,
                                                             ControlType = FormControlType.Cell,
                                                             Id = cell.Id
                                                         });
                            foreach (FormControl control in cell.CellControls)
                            {
                                if (control.ControlType == FormControlType.Tab || control.ControlType == FormControlType.TouchTab)
                                {
                                    TabControl nestedTab = control as TabControl;
                                    // A nested tab is passed its own name, so its pages are
                                    // prefixed with that name. The nested tab itself is added
                                    // by the recursive call, not here.
                                    GetTabElements(nestedTab, control.Name, formElements);
                                }
                                else
                                {
                                    nestedTabElementName = control.Name;

                                    formElements.Add(new FormElement2
                                                                 {
                                                                     Name = nestedTabElementName,
                                                                     ControlType = control.ControlType,
                                                                     Id = control.Id
                                                                 });

                                    // Table-like controls are added themselves first and then
                                    // handed to GetTableColumns, so any column entries follow
                                    // directly after the table entry.
                                    if ((control.ControlType == FormControlType.Table || control.ControlType == FormControlType.CaptureTable || (control.ControlType == FormControlType.TouchTable)))
                                    {
                                        GetTableColumns(control, formElements, nestedTabElementName);
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        #endregion "Variant Management"

        /// <summary>
        /// Appends to controls each control in the variables view of one of five capture control
        /// types. The view is chosen by exact runtime type, so a subclass of these types matches
        /// none of the checks and controls is left unchanged.
        /// </summary>
        private void ReadCaptureControls(FormControlCollection controls, FormControl captureControl)
        {
            //Validate the method arguments
            ArgumentValidator.ValidateForNotNull("controls", controls);
            // Both arguments must be non-null, and they are checked before any type test.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

            FormColumnCollection columns = null;

            if (captureControl.GetType() == typeof(CreateNewActivityScanCaptureControl))
            {
                columns = ((CreateNewActivityScanCaptureControl)captureControl).VariablesView.Columns;
            }
            else if (captureControl.GetType() == typeof(DocumentReviewCaptureControl))
            {
                columns = ((DocumentReviewCaptureControl)captureControl).VariablesView.Columns;
            }
            else if (captureControl.GetType() == typeof(ValidationCaptureControl))
            {
                columns = ((ValidationCaptureControl)captureControl).VariablesView.Columns;
            }
            else if (captureControl.GetType() == typeof(VerificationCaptureControl))
            {
                columns = ((VerificationCaptureControl)captureControl).VariablesView.Columns;
            }
            else if (captureControl.GetType() == typeof(CreateNewJobScanCaptureControl))
            {
                columns = ((CreateNewJobScanCaptureControl)captureControl).VariablesView.Columns;
            }

            if (columns != null)
            {
                // Walks columns, rows, cells and then their controls, so controls are added in
                // layout order.
                var allControls = from column in columns
                                  from row in column.Rows
                                  from cell in row.Cells
                                  from control in cell.CellControls
                                  select control;
                foreach (var control in allControls)
                {
                    controls.Add(control);
                    // A control of type Tab is followed directly by all controls inside it, and a
                    // ToolBar by its items; other types are added alone.
                    if (control.ControlType == FormControlType.Tab)
                    {
                        TabControl tabControl = control as TabControl;
                        controls.AddRange(GetAllControlsInTab(tabControl));
                    }
                    if (control.ControlType == FormControlType.ToolBar)
                    {
                        ToolBarControl toolBarControl = control as ToolBarControl;
                        controls.AddRange(toolBarControl.GetAllToolBarControlItems());
                    }
                }
            }
        }

        #region

        /// <summary>
        /// Builds a parent member typed as the SDK FormIdentity, with three inline child members
        /// for Id, Name and Version. Reading formIdentity.Id here can start FormIdentity's service
        /// lookup when its id is empty, a Name is set and automatic population is on.
        /// </summary>
        private Member GenerateFormIdentityMember(FormIdentity formIdentity)
        {
            Member member = GenerateMember("Agility.Sdk.Model.Forms.FormIdentity", "FormIdentity", string.Empty, string.Empty, string.Empty, false, 0);
            Member idMember = GenerateMember("System.String", "Id", "inline", formIdentity.Id, null, false, 0);
            Member nameMember = GenerateMember("System.String", "Name", "inline", formIdentity.Name, null, false, 0);
            // Uses the invariant culture, so a version of 2.5 becomes "2.5" on every machine
            // rather than "2,5" under a culture that uses a decimal comma.
            Member versionMember = GenerateMember("System.Double", "Version", "inline", formIdentity.Version.ToString(CultureInfo.InvariantCulture), null, false, 0);

            member.SubMember.Add(idMember);
            member.SubMember.Add(nameMember);
            member.SubMember.Add(versionMember);

            return member;
        }

        /// <summary>
        /// Creates a Member from the given values. Every member also gets the same fixed
        /// DocumentMappingType and DocumentFileType, whatever the arguments are.
        /// </summary>
        private Member GenerateMember(string type, string name, string source, string value, string field, bool selection, short index)
        {
            Member instance = new Member
                                  {
                                      MemberType = type,
                                      Name = name,
                                      Source = source,
                                      Value = value,
                                      Field = field,
                                      Selection = selection,
                                      Index = index,
                                      DocumentMappingType = 0,
                                      DocumentFileType = -1
                                  };

            return instance;
        }

		/// <summary>
		/// Replaces each text span between a pair of ¬ markers with a numbered placeholder.
		/// Distinct spans are numbered from 0 in order of first appearance, and repeats reuse their
		/// number. For example, "¬A¬ + ¬B¬ - ¬A¬" becomes "{0} + {1} - {0}".
		/// </summary>
		private string ConvertFormControlsToPlaceholders(string input)
		{
			// Keyed by the whole match, markers included. The map is local to the call, so
			// numbering restarts at 0 for each input.
			Dictionary<string, int> patternMap = new Dictionary<string, int>();
			int counter = 0;

			// The lazy .*? stops at the nearest closing marker, so "¬A¬¬B¬" gives two matches.
			// Because . does not match a newline, a span that crosses a line break is not
			// replaced, and an unpaired ¬ stays in the text.
			return Regex.Replace(input, @"¬(.*?)¬", match =>
			{
				var pattern = match.Value;
				if (!patternMap.ContainsKey(pattern))
				{
					patternMap[pattern] = counter++;
				}
				// The tripled braces produce literal braces around the number, giving e.g. "{2}".
				return $"{{{patternMap[pattern]}}}";
			});
		}

		#endregion Private Methods
	}
}
