/*
 * Converts a legacy form definition, passed in as XML, into a new Form object for the server
 * upgrade. Upgrade55Form deserializes the XML, copies form-level properties, variables, navigation
 * menus, string mappings and events, then builds one default column, row and cell and puts the
 * converted data-element controls into that single cell. Controls that fail to convert are not
 * added; a message naming the field and the events that use it is built by
 * GetUnsupportedControlErrorString and added to the FormsImportOutput warnings. The private layout
 * helpers share the form's Width and Height, so these must be set before AddColumn runs.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;



using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Server;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.DAS;
using sfdlentity = DalsaTix.Core.Model.DAS.SfdlEntity;

namespace DalsaTix.Core.Upgrade.Forms
{
    public  class UpgradeForm
    {
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sfdl", Justification = "this is valid")]
		public static string GetUnsupportedControlErrorString(sfdlentity sfdl, string fieldId)
        {
			// The base message comes from the RLE391 resource with the field id put into it; when
			// any events use the field, the RLE408 text and the event names are added after it.
			string errorString = string.Empty;
            // Null or an empty list means no event uses the field, and the message stays as the
            // base text alone.
            ArrayList events = EventConverter.PopulateEventsUsingTheControl(sfdl, fieldId);
			errorString = String.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.RLE391), fieldId);

            if (events != null && events.Count > 0)
            {
                errorString += Strings.GetString(StringName.RLE408);
                // The counter lets a comma go between names but not after the last one, so events
                // a, b and c give "a,b,c".
                int i = 0;
                foreach (string eventName in events)
                {
                    errorString += eventName;
                    if (i < events.Count - 1)
                    {
                        errorString += ",";
                    }
                    i++;
                }
            }

            return errorString;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "legacyform", Justification = "this is valid")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok for now")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sfdl", Justification = "This is valid")]
        public Form Upgrade55Form(string sfdlXml, 
			LegacyFormInfo legacyformInfo,
			CategoryIdentity categoryIdentity,
			FormsImportOutput formsImportOutput)
        {
			// Only these two arguments are checked; sfdlXml goes straight to deserialization and
			// legacyformInfo may be null, which is handled further down.
			ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
			ArgumentValidator.ValidateForNotNull("formsImportOutput", formsImportOutput);
			
            sfdlentity sfdl = UpgradeFormConstants.DeserializeSfdlXml(sfdlXml);

			var formtype = sfdl.formtype;
			string formControlError = string.Empty;

			// For "Spp" forms, compared without regard to case, the subtype decides the form type
			// both for the factory and for the FormType set below.
			if (string.Compare(sfdl.formtype, "Spp", StringComparison.OrdinalIgnoreCase) == 0)
			{
				formtype = sfdl.formsubtype;
			}

            Form currentForm = FormFactory.CreateForm(GetFormType(formtype), sfdl.formname, FormTargetDevice.Regular);
			
			// Added for form events for server upgrade
			currentForm.CreateEvents();

            ServerReader serverReader = new ServerReader();
            string militimeDBVersion = StringHelper.FormatProductDatabaseVersion(serverReader.GetProductDatabaseVersion());

            currentForm.DBVersion = militimeDBVersion;
            currentForm.FormIdentity = new FormIdentity();
            // Each upgrade gets a new GUID and starts at version 1, so importing the same XML
            // twice gives two separate forms.
            currentForm.FormIdentity.Id = BinaryConverter.GenerateGuid();
            currentForm.FormIdentity.Name = sfdl.formname;
            currentForm.FormIdentity.Version = 1;

			currentForm.CategoryId = categoryIdentity.Id;

            // AddColumn below reads these sizes: the first column's height comes from Height, and
            // its width comes from Width.
            currentForm.Width = 1300;
            currentForm.Height = 680;

            currentForm.ApplySecurityToken = sfdl.formproperties.applysecuritytoken;
            currentForm.BackgroundColor = sfdl.formproperties.backgroundcolour;
            currentForm.ErrorLocation = GetErrorLocation(sfdl.formproperties.errorlocation);

            currentForm.ForegroundColor = sfdl.formproperties.foregroundcolour;
            currentForm.FormType = GetFormType(formtype);

            // Work-queue forms are not converted. The form name is recorded as unsupported and
            // null is returned, so callers must handle a null result. This check runs after the
            // factory call and the server database-version lookup.
            if (currentForm.FormType == FormType.WorkQueue)
            {
				formsImportOutput.UnsupportedFormsWarningCollection.Add(currentForm.FormIdentity.Name);
                return null;
            }

            if (sfdl.formproperties.formvariables != null)
            {
                currentForm.FormVariables = new FormVariableCollection();
                foreach (formvar sfdlVariable in sfdl.formproperties.formvariables)
                {
                    FormVariable variable = new FormVariable(sfdlVariable.varid, sfdlVariable.vartype, sfdlVariable.varvalue);
                    currentForm.FormVariables.Add(variable);
                }
            }

			// A menu is linked only when its id is exactly 32 characters long. Its name and
			// last-modified date are then read from the server repository, so each linked menu
			// costs a repository call.
			if (!string.IsNullOrEmpty(sfdl.formproperties.horizontalnavigation) && sfdl.formproperties.horizontalnavigation.Length == 32)
			{
				currentForm.HorizontalNavigationMenu = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity { Id = sfdl.formproperties.horizontalnavigation };
				DalsaTix.Core.Model.Navigation.NavigationMenu naviMenu = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateServerRepository().GetNavigationMenu(currentForm.HorizontalNavigationMenu, false);
				currentForm.HorizontalNavigationMenu.Name = naviMenu.Identity.Name;
				currentForm.HorizontalNavigationMenu.LastModifiedDate = naviMenu.LastModifiedDate;
			}
			if (!string.IsNullOrEmpty(sfdl.formproperties.verticalnavigation) && sfdl.formproperties.verticalnavigation.Length == 32)
			{
				currentForm.VerticalNavigationMenu = new DalsaTix.Core.Model.Navigation.NavigationMenuIdentity { Id = sfdl.formproperties.verticalnavigation };
				DalsaTix.Core.Model.Navigation.NavigationMenu naviMenu = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateServerRepository().GetNavigationMenu(currentForm.VerticalNavigationMenu, false);
				currentForm.VerticalNavigationMenu.Name = naviMenu.Identity.Name;
				currentForm.VerticalNavigationMenu.LastModifiedDate = naviMenu.LastModifiedDate;
			}
			// When both menus are given, only horizontal navigation is turned on. This test checks
			// only for a non-empty id, not for the 32-character length used above.
			if (sfdl.formproperties.usenavigation)
			{
				if (!string.IsNullOrEmpty(sfdl.formproperties.horizontalnavigation))
				{
					currentForm.UseHorizontalNavigation = true;
				}
				else if (!string.IsNullOrEmpty(sfdl.formproperties.verticalnavigation))
				{
					currentForm.UseVerticalNavigation = true;
				}
			}
			// For workspace types, the navigation direction is decided again here and replaces the
			// Use flags set just above; the code assumes the factory returns a MultiviewForm for
			// these types.
			if (currentForm.FormType == FormType.TakeActivityWorkspace || currentForm.FormType == FormType.Workspace)
			{
				MultiviewForm currentMultiviewForm = currentForm as MultiviewForm;
				// Only the value 1 means horizontal; any other value, including 0, makes the
				// navigation vertical.
				if (sfdl.formproperties.workspacenavigation == 1)
				{
					currentMultiviewForm.IsHorizontalNavigation = true;
					// useHorizontalNavigation = true as isHorizontalNavigation is true otherwise would be vertical.
					currentForm.UseHorizontalNavigation = true; 
					currentForm.UseVerticalNavigation = false;
				}
				else
				{
					currentMultiviewForm.IsHorizontalNavigation = false;
					currentForm.UseVerticalNavigation = true; 
					currentForm.UseHorizontalNavigation = false;
				}
				// With no legacy info, the menu text and position stay at whatever values
				// MultiviewForm gives them.
				if (legacyformInfo != null)
				{

					currentMultiviewForm.NavigationMenuText = legacyformInfo.MenuText;
					currentMultiviewForm.NavigationPosition = legacyformInfo.MenuPosition;
				}
			}
			
            currentForm.Title = sfdl.formproperties.formtitle;
            currentForm.UseHeader = sfdl.formproperties.useheader;
            currentForm.Status = FormStatus.Enabled;
				
            currentForm.ApplySecurityToken = sfdl.formproperties.applysecuritytoken;
            currentForm.AllowByDefault = true;

            if (sfdl.formproperties.initialisationvars != null)
            {
                currentForm.InitializationVars = new InitializationVarsCollection();
                foreach (initialisationvar initVar in sfdl.formproperties.initialisationvars)
                {
                    InitializationVar currentItem = new InitializationVar();
                    currentItem.VarId = initVar.varid;
                    currentItem.VarSource = initVar.varsource;
                    currentForm.InitializationVars.Add(currentItem);
                }
            }
            currentForm.Language = "base";
            // The refresh interval is cast to int before it is stored.
            currentForm.RefreshInterval = (int)sfdl.formproperties.refreshinterval;

            if (sfdl.localisedstringmappings != null)
            {
                currentForm.StringMappingsCollection = new StringMappingEntityCollection();
                foreach (stringmapping sfdlProp in sfdl.localisedstringmappings)
                {
                    StringMappingEntity propRec = new StringMappingEntity();
                    propRec.ControlID = sfdlProp.ControlId;
                    propRec.StringId = sfdlProp.StringId;
                    propRec.VarId = sfdlProp.VarId;
                    propRec.Property = sfdlProp.Property;
                    // A mapping for the form title has no real control behind it, so its ControlID
                    // is replaced with the new form's GUID to point the mapping at the form
                    // itself.
                    if (sfdlProp.Property == "formtitle")
                    {
                        propRec.ControlID = currentForm.FormIdentity.Id;
                    }
                    currentForm.StringMappingsCollection.Add(propRec);
                }
            }

			// Added for form events for server upgrade
            if (sfdl.events != null)
            {
				EventConverter.UpgradeEvents(sfdl, currentForm, legacyformInfo , formsImportOutput);
            }

            // Create a default row, column and cell. 
            currentForm.Columns = new FormColumnCollection();
            // AddColumn also adds one row holding one cell, so the indexing on the next line
            // always finds an element at [0][0][0].
            AddColumn(currentForm);
            Cell currentCell = currentForm.Columns[0].Rows[0].Cells[0];
            
            // Add data elements
            if (sfdl.dataelements != null)
            {
                currentCell.CellControls = new FormControlCollection();
                // Each field group is handled by how many fields it has: one field is a single
                // control; two fields are a label and the control it belongs to; any other count,
                // including zero, is handled field by field.
                foreach (fieldgroup fPair in sfdl.dataelements)
                {
                    FormControl formControl = null;
					
					//if there is only one control can be textbox, listbox checkbox etc
                    if (fPair.field.Length == 1)
                    {
                        field fieldData = fPair.field[0];
						//10305 : if field data is on tab its not come as control so that need to create its on import.
                        if (string.IsNullOrEmpty(fieldData.properties.tabname) && string.IsNullOrEmpty(fieldData.properties.panelid))
						{
							formControl = ControlConverter.GetFormControlData(currentForm, fPair, fieldData, null, sfdl, formsImportOutput, null);
							// Panels and sections are still passed to the converter but are never
							// placed in the cell.
							if (fieldData.properties.type != "panel" && fieldData.properties.type != "section")
							{
								formControlError = AddControlToCell(formsImportOutput, sfdl, formControlError, currentCell, fPair, formControl);
							}
						}
                    }
					//if there is two control can be label and textbox 
                    else if (fPair.field.Length == 2)
                    {
                        field labelField = null;
                        field actualField = null;
                        // The label is taken to be the first field only if its type is "label";
                        // otherwise the second field is treated as the label, whatever its type.
                        if (fPair.field[0].properties.type == "label")
                        {
                            labelField = fPair.field[0];
                            actualField = fPair.field[1];
                        }
                        else
                        {
                            labelField = fPair.field[1];
                            actualField = fPair.field[0];
                        }
						//10305 : if field data is on tab its not come as control so that need to create its on import.
                        if (string.IsNullOrEmpty(actualField.properties.tabname) && string.IsNullOrEmpty(actualField.properties.panelid))
						{
							formControl = ControlConverter.GetFormControlData(currentForm, fPair, actualField, labelField, sfdl, formsImportOutput, null);
							if (actualField.properties.type != "panel" && actualField.properties.type != "section")
							{
								formControlError = AddControlToCell(formsImportOutput, sfdl, formControlError, currentCell, fPair, formControl);
							}

							// The label is converted and added only when its partner control
							// converted; if the partner failed, the label is dropped as well. Its
							// panel/section check tests the partner's type, not the label's.
							if (formControl != null)
							{
								formControl = ControlConverter.GetFormControlData(currentForm, fPair, labelField, null, sfdl, formsImportOutput, null);
								if (actualField.properties.type != "panel" && actualField.properties.type != "section")
								{
									formControlError = AddControlToCell(formsImportOutput, sfdl, formControlError, currentCell, fPair, formControl);
								}
							}
						}
                    }
                    else
                    {
                        // Unlike the one- and two-field branches, this branch does not leave out
                        // panels or sections.
                        for (int i = 0; i < fPair.field.Length; i++)
                        {
                            field fieldData = fPair.field[i];
							//10305 : if field data is on tab its not come as control so that need to create its on import.
							if (string.IsNullOrEmpty(fieldData.properties.tabname) && string.IsNullOrEmpty(fieldData.properties.panelid))
							{
								formControl = ControlConverter.GetFormControlData(currentForm, fPair, fieldData, null, sfdl, formsImportOutput, null);
								formControlError = AddControlToCell(formsImportOutput, sfdl, formControlError, currentCell, fPair, formControl);
							}
                        }
                    }
                }
            }

            // formControlError keeps only the message from the last failed control; every message
            // has already been added to the import output.
            currentForm.FileName = sfdl.formname;
            
            return currentForm;
        }

		/// <summary>
		/// Updates update text box control.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns></returns>
		public bool UpdateCaptureTextBoxControl(FormControl control)
		{
			// FormControlEvents itself is not checked and must not be null.
			ArgumentValidator.ValidateForNotNull("control", control);
			bool isUpdated = false;
			// An OnChange event with an empty action list is added only if the control has none
			// yet; the return value tells the caller whether the control changed.
			if (control.FormControlEvents.Find(controlEvent => controlEvent.EventType == FormEventType.OnChange) == null)
			{
				isUpdated = true;
				FormEvent newEvent = new FormEvent()
				{
					Actions = new FormActionSummaryCollection(),
					EventType = FormEventType.OnChange
				};

				control.FormControlEvents.Add(newEvent);
			}

			return isUpdated;
		}
        private string AddControlToCell(FormsImportOutput formsImportOutput, sfdlentity sfdl, string formControlError, Cell cell, fieldgroup fPair, FormControl formControl)
        {
            // A control that failed to convert arrives as null; it becomes a warning instead of a
            // cell entry.
            if (formControl != null)
            {
                cell.CellControls.Add(formControl);
            }
            else
            {
                // For a group with more than one field, the second field's id goes into the
                // message, whichever field actually failed.
                if (fPair.field.Length == 1)
                {
                    formControlError = UpgradeForm.GetUnsupportedControlErrorString(sfdl, fPair.field[0].fieldid);
                }
                else
                {
                    formControlError = UpgradeForm.GetUnsupportedControlErrorString(sfdl, fPair.field[1].fieldid);
                }
				formsImportOutput.UnsupportedControlsWarningCollection.Add(formControlError);
            }
            // When the control was added, the error string passed in comes back unchanged.
            return formControlError;
        }

        private ErrorLocation GetErrorLocation(string errorLocation)
        {
            // Matching is case-sensitive; null, empty or any unknown value falls to
            // DefaultLocation.
            switch (errorLocation)
            {
                case "Default":
                    return ErrorLocation.DefaultLocation;
                case "Top":
                    return ErrorLocation.Top;
                case "Bottom":
                    return ErrorLocation.Bottom;
                case "Popup":
                    return ErrorLocation.Popup;
                case "Field":
                    return ErrorLocation.Field;
                default:
                    return ErrorLocation.DefaultLocation;
            }
        }

        /// <summary>
        /// Matching is case-sensitive and every unknown name becomes Default. "HeaderForm" shares
        /// Default, and "CreateEntityInstance" shares FindEntityInstance.
        /// </summary>
        private FormType GetFormType(string formType)
        {
            if (string.IsNullOrEmpty(formType))
                return FormType.Default;
            
            switch (formType)
            {
                case "Default":
                case "HeaderForm":
                    return FormType.Default;
                case "WorkQueue":
                    return FormType.WorkQueue;
                case "Logon":
                    return FormType.Logon;
                case "TakeActivity":
                    return FormType.TakeActivity;
                case "TakeActivityWorkspace":
                    return FormType.TakeActivityWorkspace;
                case "FindEntityInstance":
                case "CreateEntityInstance":
                    return FormType.FindEntityInstance;
                case "Workspace":
                    return FormType.Workspace;
                default:
                    return FormType.Default;
            }
        }

        private void AddColumn(Form currentForm)
        {
            FormColumn column = new FormColumn();
            // The index is the column count before the add, so the first column gets 0.
            column.DisplayIndex = currentForm.Columns.Count;
            column.Height = currentForm.Height;
            column.BackgroundColor = ColorTranslator.ToHtml(Color.Transparent);

            currentForm.Columns.Add(column);

            // The total includes the new column at whatever width it starts with.
            double accumulativeWidth = 0;
            foreach (FormColumn c in currentForm.Columns)
            {
                accumulativeWidth += c.Width;
            }

            // If more than 100 units of form width are left, the new column takes all of the
            // remaining width. For the first column, if its width starts at 0, then 0 < 1300 -
            // 100, and it gets Math.Round(1300 - 0) = 1300.
            if (accumulativeWidth < currentForm.Width - 100)
            {
                // Add a new column and set its width to the remaining width
                column.Width = Math.Round(currentForm.Width - accumulativeWidth);
            }
            else
            {
                // Get the column width as a ratio of the current form
                column.Width = this.GetColumnWidth(currentForm);

                // Update all columns widths
                UpdateColumnWidths(currentForm);

                // Update all row widths
                UpdateRowWidths(currentForm);
                
                // Cell widths are updated inside UpdateAllCellWidths
                UpdateAllCellWidths(currentForm);
            }
            // Each new column gets one row, and AddRow adds one cell to that row.
            AddRow(column);
        }

        private void AddRow(FormColumn currentColumn)
        {
            if (currentColumn != null)
            {
                Row row = new Row();
                row.DisplayIndex = currentColumn.Rows.Count;
                // A row is 3.5 units narrower than its column, so a 1300-wide column gives a
                // 1296.5-wide row. Height is fixed at 20.
                row.Width = (currentColumn.Width - 3.5);
                row.Height = 20;

                currentColumn.Rows.Add(row);

                AddCell(row);
            }
        }

        private void AddCell(Row currentRow)
        {
            // The total covers only the cells already in the row, before the new one is added.
            double accumulativeWidth = 0;
            foreach (Cell c in currentRow.Cells)
            {
                accumulativeWidth += c.Width;
            }

            Cell cell = new Cell();
            // Every cell gets the name "Cell1", whatever its position.
            cell.Name = "Cell1";
            cell.DisplayIndex = currentRow.Cells.Count;
            cell.Height = currentRow.Height;
            cell.MinHeight = 25;
            cell.Orientation = (Int16)FormCellOrientation.Horizontal;

            // Set a default for the new cell
            cell.BackgroundColor = ColorTranslator.ToHtml(Color.Transparent);

            currentRow.Cells.Add(cell);

            // A cell that is not the first takes the rest of the row, provided the existing cells
            // leave at least 50 units free. The first cell, or a cell that would be too narrow,
            // falls to the else branch.
            if (currentRow.Cells.Count > 1 && accumulativeWidth <= currentRow.Width - 50)
            {
                cell.Width = currentRow.Width - accumulativeWidth;
            }
            else
            {
                cell.Width = currentRow.Width;
                // The widths are then evened out. For a single cell in a 1296.5-wide row,
                // Math.Round(1296.5 / 1) rounds half to even and gives 1296.
                UpdateRowCellWidths(currentRow);
            }
        }

        private void UpdateRowCellWidths(Row row)
        {
            ArgumentValidator.ValidateForNotNull("row", row);

            foreach (Cell cell in row.Cells)
            {
                cell.Width = this.GetCellWidth(row);
            }
        }

        private Double GetCellWidth(Row row)
        {
            ArgumentValidator.ValidateForNotNull("row", row);
            // It is called only while looping over a row's cells, so the count is at least one
            // there. Each cell gets the rounded row width divided by the number of cells.
            return Math.Round(row.Width / row.Cells.Count);
        }

        private double GetColumnWidth(Form currentForm)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);

            // With no columns, the whole form width is returned instead of dividing by zero.
            if (currentForm.Columns.Count == 0)
            {
                return currentForm.Width;
            }

            // Each column gets an equal share, so a 1300-wide form with two columns gives 650
            // each.
            return Math.Round(currentForm.Width / currentForm.Columns.Count);
        }
        
        private void UpdateColumnWidths(Form currentForm)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);
            foreach (FormColumn column in currentForm.Columns)
            {
                // Every column gets the same share, so any width given earlier by the
                // remaining-width branch is replaced.
                column.Width = this.GetColumnWidth(currentForm);
            }
        }

        private void UpdateRowWidths(Form currentForm)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);
            foreach (FormColumn column in currentForm.Columns)
            {
                foreach (Row row in column.Rows)
                {
                    // The 3.5 gap used in AddRow is applied again here, so rows stay 3.5 narrower
                    // than their resized columns.
                    row.Width = column.Width - 3.5;
                }
            }
        }

        private void UpdateAllCellWidths(Form currentForm)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);
            
            foreach (FormColumn column in currentForm.Columns)
            {
                foreach (Row row in column.Rows)
                {
                    // This runs after UpdateRowWidths, so the cells are split across the new row
                    // widths, not the old ones.
                    this.UpdateRowCellWidths(row);
                }
            }
        }
    }
}
