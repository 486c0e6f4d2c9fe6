/*
 * Builds and configures new forms, their layout sizes, controls and a "take next activity" event
 * sequence. SetFormDefaults gives a form a new id, fixed sizes, an empty string collection, a
 * working category fetched from the resource service when none is set, and a title taken from its
 * name. The layout helpers size columns, cells and controls according to whether the form's
 * FormLayout is Percentage or fixed. The name, variable-type and deserialization helpers feed
 * control and mapping decisions. The final group builds three event actions that share the
 * FoundActivity field and the JobId, Epc and NodeId fields.
 */
namespace DalsaTix.Core.Forms
{
    #region namespaces

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.MobileControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Users;

    #endregion namespaces

    /// <summary>
    /// Base class for Form Builders
    /// </summary>
    public partial class FormBuilder
    {
        /// <summary>
        /// Sets a form's defaults
        /// </summary>
        /// <param name="newForm">The new form for which to set defaults</param>
        /// <param name="sessionId">The session Id</param>
        protected void SetFormDefaults(Form newForm, string sessionId)
        {
            // Every call replaces the form id with a new GUID, so calling this on an existing form
            // gives it a new identity.
            ArgumentValidator.ValidateForNotNull("newForm", newForm);

            // Set form Id
            newForm.FormIdentity.Id = BinaryConverter.GenerateGuid();

            // Set layout and width
            newForm.FormLayout = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.FormWidthMode;
            // Only a percentage-mode form gets its PercentageWidth set; the pixel Width,
            // DesignWidth and Height below are set in both modes.
            if (newForm.FormLayout == FormLayout.Percentage)
            {
                newForm.PercentageWidth = 100;
            }
            // These sizes are fixed literals and do not depend on the server's width mode.
            newForm.Width = 1300;
            newForm.DesignWidth = 1300;
            newForm.Height = 420;

            // Set language
            newForm.Language = "en";

            // Set LocalisedStringCollection
            newForm.LocalisedStringCollection = new LocalisedStringCollection();

            // Set CategoryIdentity for form
            if (string.IsNullOrEmpty(newForm.CategoryId))
            {
                // The service is only contacted when the form has no category yet, so calling
                // SetFormNameAndCategory first with a category id skips this round trip.
                CategoryIdentity workingCategory = new CategoryIdentity();
                // The channel factory is disposed by the using block once the working category has
                // been read.
                using (CoreServiceChannelFactory<IResourceService> factory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    // The session is checked for read permission across all ACL types before the
                    // working category is requested for that session.
                    workingCategory = factory.CreateChannel().GetWorkingCategory(sessionId, SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.Read));
                }

                // This call assumes the service returned a category object.
                newForm.CategoryId = workingCategory.Id;
            }

            // General properties
            newForm.BackgroundColor = "#FFFFFFFF";            
            // The header and both navigation menus are cleared to null rather than set to false.
            newForm.UseHeader = null;
            newForm.HeaderIdentity = null;
            newForm.HorizontalNavigationMenu = null;
            newForm.VerticalNavigationMenu = null;
            newForm.UseHorizontalNavigation = null;
            newForm.UseVerticalNavigation = null;
            // New forms start open: access is allowed by default and for anyone, and the browser's
            // own tab order is used.
            newForm.AllowByDefault = true;
            newForm.AllowAnyone = true;
            newForm.UseBrowserTabOrder = true;

            // Add form events
            newForm.CreateEvents();

            // Set form title based on form name
            if (!string.IsNullOrEmpty(newForm.FormIdentity.Name))
            {
                // The title is built only when a name is already present. If the name is set
                // afterwards, for example by SetFormNameAndCategory, the title is not refreshed,
                // so the name should be set before this method runs.
                newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name);
            }
        }


        /// <summary>
        /// Sets the form's name and category
        /// </summary>
        /// <param name="newForm">The new form</param>
        /// <param name="buildFormData">The build form data</param>
        protected void SetFormNameAndCategory(Form newForm, BuildFormData buildFormData)
        {
            // Copies the name and category from the build data onto the form, but only where the
            // build data value is non-empty, so empty values never erase what the form already
            // holds.
            ArgumentValidator.ValidateForNotNull("newForm", newForm);
            ArgumentValidator.ValidateForNotNull("buildFormData", buildFormData);

            // Set form name
            if (!string.IsNullOrEmpty(buildFormData.FormIdentity.Name))
            {
                // This dereferences buildFormData.FormIdentity without a null check, so the build
                // data must carry an identity object.
                newForm.FormIdentity.Name = buildFormData.FormIdentity.Name;
            }

            // Set form category
            if (!string.IsNullOrEmpty(buildFormData.CategoryIdentity.Id))
            {
                // The same applies to CategoryIdentity, which must not be null.
                newForm.CategoryId = buildFormData.CategoryIdentity.Id;
            }
        }

        /// <summary>
        /// Sets the TableControlColumn's width or percentageWidth depending on the forms layout
        /// </summary>
        /// <param name="column">The column to set the width/percentageWidth for</param>
        /// <param name="formLayout">The layout of the form</param>
        /// <param name="width">The column's new width</param>
        protected void SetTableColumnWidthForPercentageMode(TableControlColumn column, FormLayout formLayout, double width)
        {
            // A null column is ignored silently instead of raising an error.
            if (column != null)
            {
                // Only one of the two width properties is written: PercentageWidth in percentage
                // mode, Width otherwise. The other property keeps whatever value it had.
                if (formLayout == FormLayout.Percentage)
                {
                    column.PercentageWidth = width;
                }
                else
                {
                    column.Width = width;
                }
            }
        }

        /// <summary>
        /// Sets the cell layout and percentage width depending on layout
        /// </summary>
        /// <param name="formLayout">The form's layout</param>
        /// <param name="cell">The cell</param>
        /// <param name="percentageWidth">The new percentage width</param>
        protected void SetCellLayoutAndPercentageWidth(FormLayout formLayout, Cell cell, double percentageWidth)
        {
            // A null cell is ignored. The cell's layout is always updated, while its percentage
            // width changes only in percentage mode.
            if (cell != null)
            {
                // The enum's underlying numeric value is stored as a short, converted with the
                // invariant culture.
                cell.CellLayout = Convert.ToInt16(formLayout, CultureInfo.InvariantCulture);
                if (formLayout == FormLayout.Percentage)
                {
                    cell.PercentageWidth = percentageWidth;
                }
            }
        }

        /// <summary>
        /// Sets the horizontal rule layout and width.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <param name="formLayout">The form layout.</param>
        /// <param name="width">The width.</param>
        protected void SetHorizontalRuleLayoutAndWidth(FormControl formControl, FormLayout formLayout, double width)
        {
           // Horizontal rules go through the shared sizing routine with a fallback percentage of
           // 40. That value applies only when the control's type falls into the switch's default
           // branch.
           SetControlLayoutAndWidth(formControl, formLayout, width, 40);
        }

        /// <summary>
        /// Sets the form control layout and width.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <param name="formLayout">The form layout.</param>
        /// <param name="width">The width.</param>
        protected void SetFormControlLayoutAndWidth(FormControl formControl, FormLayout formLayout, double width)
        {
            // Ordinary form controls use a fallback percentage of 30. Types listed in the switch
            // get their own fixed percentage instead.
            SetControlLayoutAndWidth(formControl, formLayout, width, 30);
        }

        /// <summary>
        /// Sets the control layout and width.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <param name="formLayout">The form layout.</param>
        /// <param name="width">The width.</param>
        /// <param name="percentageWidth">Width of the percentage.</param>
        protected void SetControlLayoutAndWidth(FormControl formControl, FormLayout formLayout, double width, double percentageWidth)
        {
            // A null control is ignored. In fixed mode only Width is written; in percentage mode
            // only PercentageWidth is written, and the width argument is unused.
            if (formControl != null)
            {
                // The layout enum is stored on the control as a double.
                formControl.ControlLayout = (double)formLayout;
                // In percentage mode the control's type takes priority over the caller's
                // percentageWidth. For example, a TextBox gets 70 even when called through
                // SetHorizontalRuleLayoutAndWidth with 40.
                if (formLayout == FormLayout.Percentage)
                {
                    //Whilst this is all hardcoded, we are doing it based on defined javascript sizes in the themes when in percentage mode
                    switch (formControl.ControlType)
                    {
                        case FormControlType.TextBox:
                        case FormControlType.ComboBox:
                        case FormControlType.DropDownList:
                        case FormControlType.DateTimePicker:
                        case FormControlType.MultiControl:
                        case FormControlType.File:
                        case FormControlType.InputTable:
                        case FormControlType.NumericUpDown:
                        case FormControlType.RadioButtonList:
                        case FormControlType.CheckboxList:
                        case FormControlType.Workflow:
                        case FormControlType.WorkQueueActivities:
                            // All input-style types in this group share the same 70 percent width.
                            formControl.PercentageWidth = 70;
                            break;
                        case FormControlType.DataTable:
                        case FormControlType.Tab:
                        case FormControlType.UserGroup:
                        case FormControlType.User:
                            // DataTable, Tab, UserGroup and User controls take their percentage
                            // from the CellHeight member, as SetAdvancedControlLayoutAndWidth
                            // does.
                            formControl.PercentageWidth = CellHeight;
                            break;
                        case FormControlType.Label:
                            // Labels always get 20 percent in percentage mode, whatever the caller
                            // passes.
                            formControl.PercentageWidth = 20;
                            break;
                        default:
                            // Only types not listed above use the percentage supplied by the
                            // caller.
                            formControl.PercentageWidth = percentageWidth;
                            break;
                    }
                }
                else
                {
                    // In fixed mode the pixel width is applied for every control type, with no
                    // per-type override.
                    formControl.Width = width;
                }
            }
        }

        /// <summary>
        /// Sets the advanced control layout and width.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <param name="formLayout">The form layout.</param>
        /// <param name="width">The width.</param>
        protected void SetAdvancedControlLayoutAndWidth(FormControl formControl, FormLayout formLayout, double width)
        {
            // Advanced controls pass CellHeight as the fallback percentage, so unlisted types
            // match the DataTable group.
            SetControlLayoutAndWidth(formControl, formLayout, width, CellHeight);
        }
        /// <summary>
        /// Sets the form button control width.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        /// <param name="formLayout">The form layout.</param>
        /// <param name="width">The width.</param>
        protected void SetFormButtonControlWidth(FormControl formControl, FormLayout formLayout, double width)
        {
            // Buttons pass 11.06 as the fallback percentage. It takes effect only for control
            // types that reach the default branch.
            SetControlLayoutAndWidth(formControl, formLayout, width, 11.06);
        }

        /// <summary>
        /// Updates the row's cells' percentage widths
        /// </summary>
        /// <param name="row">The row to update the cell percentage widths for</param>
        protected void UpdateCellPercentageWidths(Row row)
        {
            // A null row is ignored, and a row with no cells leaves the loop body unrun, so there
            // is no division by zero.
            if (row != null)
            {
                foreach (Cell cell in row.Cells)
                {
                    // The division is integer division, so the result is truncated. For example, 3
                    // cells get 33 each, totalling 99, and 7 cells get 14 each.
                    cell.PercentageWidth = 100 / row.Cells.Count;
                }
            }
        }

        /// <summary>
        /// Creates the Label control.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="setDefaultMargin">if set to <c>true</c> [set default margin].</param>
        /// <returns>A new Label</returns>
        protected LabelControl CreateLabel(FormIdentity formIdentity, string labelText, bool setDefaultMargin)
        {
            // The factory result is cast to LabelControl. Any caller relies on the factory
            // returning that type for FormControlType.Label.
            LabelControl label = (LabelControl)FormControlFactory.CreateControl(formIdentity, (Int16)FormControlType.Label, setDefaultMargin);
            // The name is the text with a "label" prefix, for example "Name" gives "labelName".
            // Uniqueness is not checked here; GetControlName is the helper that does that.
            label.Name = "label" + labelText;
            label.Text = labelText;
            return label;
        }

        /// <summary>
        /// Creates the TouchLabel control.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="labelText">The label text.</param>
        /// <returns>A new TouchLabel</returns>
        protected LabelControl CreateTouchLabel(FormIdentity formIdentity, string labelText)
        {
            // Touch labels are created without the default margin and are then given a Margin
            // built from 2.
            LabelControl label = (LabelControl)FormControlFactory.CreateControl(formIdentity, (Int16)FormControlType.TouchLabel, false);
            label.Name = "label" + labelText;
            label.Text = labelText;
            label.Margin = new Margin(2);
            return label;
        }

        /// <summary>
        /// Creates a TouchTable Control
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>A new TouchTable</returns>
        protected TouchTableControl CreateTouchTable(FormIdentity formIdentity)
        {
            // Each Create method asks the factory for one control type without the default margin
            // and casts the result to the matching control class.
            return (TouchTableControl)FormControlFactory.CreateControl(formIdentity, (Int16)FormControlType.TouchTable, false);
        }

        /// <summary>
        /// Creates the TouchButton control.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>A new TouchButton</returns>
        protected TouchButtonControl CreateTouchButton(FormIdentity formIdentity)
        {
            return (TouchButtonControl)FormControlFactory.CreateControl(formIdentity, (Int16)FormControlType.TouchButton, false);
        }

        /// <summary>
        /// Creates the TouchTextBox control.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>A new TouchTextBox</returns>
        protected TouchTextBoxControl CreateTouchTextBox(FormIdentity formIdentity)
        {
            return (TouchTextBoxControl)FormControlFactory.CreateControl(formIdentity, (Int16)FormControlType.TouchTextBox, false);
        }

        /// <summary>
        /// Gets the controlName
        /// </summary>
        /// <param name="form">The form</param>
        /// <param name="defaultControlName">The default controlName</param>
        /// <returns>The controlName</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "ok")]
        protected string GetControlName(SimpleForm form, string defaultControlName)
        {
            // Finds the first free numbered name by trying defaultControlName plus 1, 2, 3 and so
            // on until no control on the form uses it.
            ArgumentValidator.ValidateForNotNull("form", form);

            // The counter is pre-incremented before the first check, so the bare default name is
            // never returned. For example, "textBox" with textBox1 and textBox2 present yields
            // "textBox3".
            int counter = 0;
            string newControlName = defaultControlName;
            bool exists = true;
            while (exists)
            {
                newControlName = defaultControlName + ++counter;
                // Each try scans every control on the form, so the cost grows with both the number
                // of controls and the number of names already taken.
                exists = CheckControlNameExists(form.Columns, newControlName);
            }

            return newControlName;
        }

        /// <summary>
        /// Checks the name already exists in the columns
        /// </summary>
        /// <param name="columns">The columns</param>
        /// <param name="name">The name</param>
        /// <returns>True if the name exists; otherwise false</returns>
        protected bool CheckControlNameExists(FormColumnCollection columns, string name)
        {
            // Walks columns, then rows, then cells, then each cell's controls, and returns as soon
            // as one name matches.
            ArgumentValidator.ValidateForNotNull("columns", columns);

            foreach (FormColumn column in columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl control in cell.CellControls)
                        {
                            // The match is ordinal and case-insensitive, so "TextBox1" counts as
                            // already taken when "textbox1" exists.
                            if (control.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // Reached only when no control in any column, row or cell has the name.
            return false;
        }

        /// <summary>
        /// Gets the entity definition id associated with the supplied Varible id.
        /// </summary>
        /// <param name="varId">The variable id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Definition id.</returns>
        protected string GetEntityDefinitionId(string varId, ProcessIdentity processIdentity)
        {
            
            // Returns an empty string when no process variable has the given id.
            string definitionId = string.Empty;
            VariableCollection originalProcessVariables = null;
            // The variables are read with the system session id rather than a caller's session, in
            // XML data format, and the channel factory is disposed after the call.
            using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                originalProcessVariables = factory.CreateChannel().GetProcessVariables(DalsaTix.Core.Model.GlobalSettings.ServerSettings.SystemSessionId, processIdentity, DataFormat.Xml);
            }
            // The loop does not stop at a match, so if several variables share the id, the last
            // one's definition id is returned.
            foreach (Variable vari in originalProcessVariables)
            {
                if (varId == vari.Identity.Id)
                {
                    EntityVariableValue entityProcVariableValue = new EntityVariableValue();
                    // The variable's value is expected to be XML for an EntityVariableValue. The
                    // empty instance above only supplies its Type for the serializer.
                    entityProcVariableValue = (EntityVariableValue)DeSerialize(vari.Value.ToString(), entityProcVariableValue.GetType());
                    definitionId = entityProcVariableValue.DefinitionID;
                }
            }
            return definitionId;
        }

        /// <summary>
        /// Converts the supplied string data(xml) to type object.
        /// </summary>
        /// <param name="xmlData">The XML data</param>
        /// <param name="dataType">The data type.</param>
        /// <returns>An object containing the XML data.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DeSerialize", Justification = "Name is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "De", Justification = "Name is correct.")]
        protected object DeSerialize(string xmlData, System.Type dataType)
        {
            // A null string is rejected, but an empty string reaches the serializer.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Leading whitespace is trimmed because an XML declaration must be the very first
            // thing in the document, and XmlSerializer rejects input that has text before it.
            using (TextReader reader = new StringReader(xmlData.TrimStart()))
            {
                // A new serializer is built for the requested type on every call. The reader is
                // disposed once deserialization returns or throws.
                XmlSerializer serializer = new XmlSerializer(dataType);
                return serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Indicates whether the variable is a valid type (passed, returned, or both)
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <returns>True if valid; otherwise false</returns>
        protected bool IsValidVariableType(Variable variable)
        {
            // Accepts the widest set of the three type checks: the built-in types including
            // Document and Folder, plus seven server-defined types. Those are the entity, entity
            // list, activity, skill, work queue, node and object types.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            // The server-defined types are read from ServerSettings at run time and cast to
            // VariableType before comparing, so they are matched by value rather than by a fixed
            // enum member.
            if (variable.VariableType == VariableType.TrueFalse ||
                variable.VariableType == VariableType.Url ||
                variable.VariableType == VariableType.File ||
                variable.VariableType == VariableType.FileList ||
                variable.VariableType == VariableType.Currency ||
                variable.VariableType == VariableType.DateTime ||
                variable.VariableType == VariableType.Decimal ||
                variable.VariableType == VariableType.Double ||
                variable.VariableType == VariableType.Document ||
                variable.VariableType == VariableType.EmailAddress ||
                variable.VariableType == VariableType.Fixed ||
                variable.VariableType == VariableType.Folder ||
                variable.VariableType == VariableType.FolderList ||
                variable.VariableType == VariableType.Guid ||
                variable.VariableType == VariableType.Integer ||
                variable.VariableType == VariableType.Long ||
                variable.VariableType == VariableType.Text ||
                variable.VariableType == VariableType.String ||
                variable.VariableType == VariableType.Instructions ||
                (VariableType)ServerSettings.VariableType.EntityVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.EntityListVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.ActivityVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.SkillVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.WorkQueueVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.NodeVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.ObjectVariableType == variable.VariableType
                )
            {
                // Any type not listed, including server types not named here, returns false.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the variable is a valid Output(returned) type
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <param name="includeDocument">Whether to include Document variable types in the check</param>
        /// <param name="includeFolder">Whether to include Folder variable types in the check</param>
        /// <returns>True if valid; otherwise false</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Ok")]
        protected bool IsValidOutputVariableType(Variable variable, bool includeDocument = false, bool includeFolder = false)
        {
            // Accepts the built-in types except Document and Folder, plus only the entity, entity
            // list and object server types. The activity, skill, work queue and node types are
            // never accepted here.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            // FolderList is accepted unconditionally even though Folder depends on includeFolder.
            if (variable.VariableType == VariableType.TrueFalse ||
                variable.VariableType == VariableType.Url ||
                variable.VariableType == VariableType.File ||
                variable.VariableType == VariableType.FileList ||
                variable.VariableType == VariableType.Currency ||
                variable.VariableType == VariableType.DateTime ||
                variable.VariableType == VariableType.Decimal ||
                variable.VariableType == VariableType.Double ||
                variable.VariableType == VariableType.EmailAddress ||
                variable.VariableType == VariableType.Fixed ||
                variable.VariableType == VariableType.FolderList ||
                variable.VariableType == VariableType.Guid ||
                variable.VariableType == VariableType.Integer ||
                variable.VariableType == VariableType.Long ||
                variable.VariableType == VariableType.Text ||
                variable.VariableType == VariableType.String ||
                variable.VariableType == VariableType.Instructions ||
                (VariableType)ServerSettings.VariableType.EntityVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.EntityListVariableType == variable.VariableType ||
                (VariableType)ServerSettings.VariableType.ObjectVariableType == variable.VariableType
                )
            {
                // The listed types pass whatever the two flags are set to. The flags only widen
                // the check, never narrow it.
                return true;
            }
            else if (includeDocument && variable.VariableType == VariableType.Document)
            {
                // Document passes only when the caller sets includeDocument.
                return true;
            }
            else if (includeFolder && variable.VariableType == VariableType.Folder)
            {
                // Folder passes only when the caller sets includeFolder.
                return true;
            }
            else
            {
                // Both flags default to false, so a plain call rejects Document and Folder.
                return false;
            }
        }

        /// <summary>
        /// Indicates if the supplied variable can be bound to the control being passed in.
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <returns>True if can bind; otherwise False</returns>
        protected virtual bool ControlAvailableForMapping(Variable variable)
        {
            // Uses the same built-in list as the output check, with Document and Folder always
            // excluded. Of the server-defined types only the entity type is accepted, not entity
            // list or object. Being virtual, a derived builder can change this set.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            if (variable.VariableType == VariableType.TrueFalse ||
                variable.VariableType == VariableType.Url || 
                variable.VariableType == VariableType.File ||
                variable.VariableType == VariableType.FileList ||
                variable.VariableType == VariableType.Currency ||
                variable.VariableType == VariableType.DateTime ||
                variable.VariableType == VariableType.Decimal ||
                variable.VariableType == VariableType.Double ||
                variable.VariableType == VariableType.EmailAddress ||
                variable.VariableType == VariableType.Fixed ||
                variable.VariableType == VariableType.FolderList ||
                variable.VariableType == VariableType.Guid ||
                variable.VariableType == VariableType.Integer ||
                variable.VariableType == VariableType.Long ||
                variable.VariableType == VariableType.Text ||
                variable.VariableType == VariableType.String ||
                variable.VariableType == VariableType.Instructions ||
                (VariableType)ServerSettings.VariableType.EntityVariableType == variable.VariableType
               )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a take next activity action.
        /// </summary>
        /// <param name="captureControl">The capture control.</param>
        protected DotNetAction CreateTakeNextActivityAction(FormControl captureControl)
        {
            // Builds a .NET command action that calls the named method on the class and assembly
            // given below, with the parameters from CreateTakeNextActivityActionParameters. Its
            // return values are written to capture fields that BeginFoundNextActivityAction and
            // RedirectToNextActivityAction later read.
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);

            // Each action in this file gets one language entry whose Id and Language are both
            // "Default".
            EventLanguage eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";

            DotNetAction action = new DotNetAction();

            action.Languages = new EventLanguageCollection();
            action.Languages.Add(eventLanguage);
            // A fresh GUID is assigned on every call, so two actions built by this method never
            // share an id.
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "TakeNextActivity";
            action.Identity.ActionType = FormActionType.NetCommand;

            // The method is located by loading the assembly as a file, using the path, assembly
            // name and class name literals below.
            action.Method = new Method();
            action.Method.Name = "TakeNextActivity2";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            // DupMethodNoSpecified is set alongside DupMethodNo so the number is marked as
            // supplied.
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            // The captureControl is passed down to the return parameter builder, which checks it
            // for null again.
            action.Method.Parameters = CreateTakeNextActivityActionParameters(captureControl);
            action.IsReadOnly = false;
            action.IsCapture = false;
            // All three actions built in this file set this flag to true.
            action.ExcludeFromVariablesDeployedForm = true;
            return action;
        }

        /// <summary>
        /// Creates a take next activity action parameters.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        protected ParameterCollection CreateTakeNextActivityActionParameters(FormControl formControl)
        {
            // The parameters are added in order: session id, then the filter input, then the
            // return parameter.
            ParameterCollection parameters = new ParameterCollection();

            // The same control passed to CreateTakeNextActivityAction reaches
            // CreateCompleteActivityReturnParameter, which rejects null.
            Parameter parameter1 = CreateSessionIdParameter();
            Parameter parameter2 = CreateTakeNextActivityParameter();
            Parameter parameter3 = CreateCompleteActivityReturnParameter(formControl);

            parameters.Add(parameter1);
            parameters.Add(parameter2);
            parameters.Add(parameter3);

            return parameters;
        }

        /// <summary>
        /// Create take next activity parameter.
        /// </summary>
        protected Parameter CreateTakeNextActivityParameter()
        {
            // Builds the "in" parameter named "filter", whose type name is given as a string. Its
            // values come from the three members added below, not from the parameter's own empty
            // Source and Value.
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "Agility.Sdk.Model.Activities.TakeNextActivityFilter";
            parameter.Name = "filter";
            parameter.Value = string.Empty;
            parameter.Selection = false;
            parameter.Member = new MemberCollection();

            // The first two members are fixed inline Boolean values of "true", so the filter
            // always turns on the combined work queue and the work allocation rules.
            Member member1 = CreateBasicMember();
            member1.Name = "UseCombinedWorkQueue";
            member1.Source = "inline";
            member1.MemberType = "System.Boolean";
            member1.Field = string.Empty;
            member1.Value = "true";
            parameter.Member.Add(member1);

            Member member2 = CreateBasicMember();
            member2.Name = "UseWorkAllocationRules";
            member2.Source = "inline";
            member2.MemberType = "System.Boolean";
            member2.Field = string.Empty;
            member2.Value = "true";
            parameter.Member.Add(member2);

            // This member's source is "session" with no inline value, so its string is supplied
            // from the session when the action runs.
            Member member3 = CreateBasicMember();
            member3.Name = "UserFilterData";
            member3.Source = "session";
            member3.MemberType = "System.String";
            member3.Field = string.Empty;
            member3.Value = string.Empty;
            parameter.Member.Add(member3);

            return parameter;
        }

        /// <summary>
        /// Create complete activity return parameter.
        /// </summary>
        /// <param name="formControl">The form control.</param>
        protected Parameter CreateCompleteActivityReturnParameter(FormControl formControl)
        {
            // Builds the "ret" parameter. Each member copies one property of the returned object
            // into a capture field named by Field.
            ArgumentValidator.ValidateForNotNull("formControl", formControl);

            // The parameter itself has empty Source, Field and Value; only its members carry the
            // mapping.
            Parameter parameter = new Parameter();
            parameter.Direction = "ret";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "Agility.Sdk.Model.Activities.NextActivity";
            parameter.Value = string.Empty;
            parameter.Name = "Return Parameter";
            parameter.Selection = false;

            // Five members are mapped, in the order they are added below.
            MemberCollection parameterMembers = new MemberCollection();

            // FoundActivity is written to a field with the same name, and
            // BeginFoundNextActivityAction's condition tests that field.
            Member member1 = CreateBasicMember();
            member1.Name = "FoundActivity";
            member1.MemberType = "System.Boolean";
            member1.Field = "FoundActivity";

            // JobId, EmbeddedProcessCount and NodeId are written to the fields named by the JobId,
            // Epc and NodeId members. RedirectToNextActivityAction reads the same three fields.
            Member member2 = CreateBasicMember();
            member2.Name = "JobId";
            // No MemberType is set here, so this member keeps whatever CreateBasicMember gives it;
            // the same is true of AssociatedFile.
            member2.Field = JobId;

            Member member3 = CreateBasicMember();
            member3.Name = "EmbeddedProcessCount";
            member3.MemberType = "System.Int16";
            member3.Field = Epc;

            Member member4 = CreateBasicMember();
            member4.Name = "NodeId";
            member4.MemberType = "System.Int32";
            member4.Field = NodeId;

            // AssociatedFile is written to a field named "AssociatedFile", and that name also
            // starts the redirect page.
            Member member5 = CreateBasicMember();
            member5.Name = "AssociatedFile";
            member5.Field = "AssociatedFile";

            parameterMembers.Add(member1);
            parameterMembers.Add(member2);
            parameterMembers.Add(member3);
            parameterMembers.Add(member4);
            parameterMembers.Add(member5);

            // The collection replaces any member list the parameter had.
            parameter.Member = parameterMembers;

            return parameter;
        }

        /// <summary>
        /// Begin found next activity action.
        /// </summary>
        protected BeginConditionAction BeginFoundNextActivityAction()
        {
            // Builds the start of a condition block that only fires when the FoundActivity capture
            // field equals "true", so the actions inside it run only when an activity was found.
            BeginConditionAction action = new BeginConditionAction();

            action.Languages = new EventLanguageCollection();
            EventLanguage eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "beginFoundNextAction";
            action.Identity.ActionType = FormActionType.BeginCondition;

            // The condition's Id names the field written by the return parameter's FoundActivity
            // member. Renaming either one breaks the link between them.
            Condition condition = new Condition();
            condition.Id = "FoundActivity";
            condition.Operator = "EQUALS";
            condition.Value = "true";
            // The value is read from a field of the capture control and compared as a Boolean.
            condition.Source = ValueSource.Field;
            condition.ControlType = SourceControlType.CaptureControl;
            condition.FieldType = SourceDataType.Boolean;

            // The condition is the only entry in a new collection, so the block depends on this
            // one test alone.
            action.FiringCondition = new ConditionCollection();
            action.FiringCondition.Add(condition);

            action.ExcludeFromVariablesDeployedForm = true;
            return action;
        }

        /// <summary>
        /// Redirect to next activity action.
        /// </summary>
        protected RedirectAction RedirectToNextActivityAction()
        {
            // Builds a redirect in the same window to a dynamic page formed from the captured
            // fields.
            RedirectAction action = new RedirectAction();
        
            action.Languages = new EventLanguageCollection();
            EventLanguage eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);

            // The redirect is not modal, and confirmation is skipped below, so the user is moved
            // on without a prompt.
            action.Redirect = new Redirect();
            action.Redirect.IsModalWindow = false;
            // JobId, Epc and NodeId are inserted as the three query values using the invariant
            // culture. For example, values "J", "E" and "N" give
            // "AssociatedFile?JOB_ID=J&EPC=E&NODE_ID=N".
            string pageUrl = string.Format(CultureInfo.InvariantCulture, "AssociatedFile?JOB_ID={0}&EPC={1}&NODE_ID={2}", JobId, Epc, NodeId);
            action.Redirect.Page = pageUrl;
            action.Redirect.Target = "SameWindow";
            action.Redirect.RedirectType = "Dynamic";
            // Each redirect action gets its own new GUID as its id.
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "redirNextActivity";
            action.Identity.ActionType = FormActionType.Redirect;
            action.ExcludeFromVariablesDeployedForm = true;
            // This is set after the Redirect object is created above, which it must be, since it
            // writes to that object.
            action.Redirect.IgnoreRedirectConfirmation = true;
            return action;
        }
    }
}
