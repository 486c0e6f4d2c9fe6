/*
 * Builds and regenerates forms for entering or editing one entity instance. Each form has a bold
 * header, a cell of text boxes (one per entity field) and a button cell. A new form gets its
 * defaults, one column and one row, then BuildEntityForm fills it and the result is saved.
 * Regeneration first reloads the entity definition from the server and works out from the form's
 * existing actions whether it creates or modifies instances. All builders share the buildFormData
 * field. Control names come from ReadFormField, so the load action, the save action and the text
 * boxes all refer to the same controls.
 */
using System;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model;
using System.Collections.Generic;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Entities;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Sections;
using DalsaTix.Core.Model.Processes;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Create EntityForm object
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
		"CA1506:AvoidExcessiveClassCoupling",
		Justification = "required")]
	public partial class EntityFormBuilder : FormBuilder
    {
        /// <summary>
        /// Input for every build step: the entity definition, the form name, the create-or-modify
        /// flag and the release flag. It stays null when the constructor receives data that is not
        /// a BuildEntityFormData, and RegenerateForm replaces it outright.
        /// </summary>
        BuildEntityFormData buildFormData;

        /// <summary>
        /// Create New Entity Form
        /// </summary>
        public EntityFormBuilder(BuildFormData buildFormData)
            : base()
        {
            // The 'as' cast yields null instead of throwing for other BuildFormData types, so
            // GenerateForm then does nothing.
            this.buildFormData = buildFormData as BuildEntityFormData;
        }

        /// <summary>
        /// Generate an Entity form
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // With no entity build data the method builds and saves nothing, but it still returns
            // an empty result collection.
            if (this.buildFormData != null)
            {
                EntityForm newForm = new EntityForm();
                newForm.UseRelativeHeight = true;
                newForm.FormIdentity.Name = this.buildFormData.FormName;
                newForm.ShowMandatoryAsterisk = true;

                // Order matters: AddColumnToForm reads the form width and height, and
                // BuildEntityForm expects Columns[0].Rows[0] to exist for the header.
                this.SetFormDefaults(newForm, sessionId);
                this.AddColumnToForm(newForm);
                this.AddRowToColumn(newForm.Columns[0]);
                this.BuildEntityForm(newForm);
                // The column is sized from the form's width, so SetFormDefaults must run before
                // AddColumnToForm. A zero-width form would give the column a width of -5.
                this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, newForm);
            }
            // The result is always a new, empty collection, even when a form was built and saved.
            return new BuildFormResultCollection();
        }

        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // Only the options are validated. The form is cast with 'as' and its EntityReference
            // is read straight away.
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);
            EntityForm theForm = form as EntityForm;
            // A fresh data object replaces whatever the constructor stored, so a regenerate never
            // reuses an earlier build's flags or definition.
            this.buildFormData = new BuildEntityFormData();

            SPPEntityDefinitionIdentity identity = new SPPEntityDefinitionIdentity();
            identity.ID = theForm.EntityReference.ID;
            identity.Name = theForm.EntityReference.Name;

            // The definition is looked up by the ID and name stored on the form, so regeneration
            // picks up fields added to or removed from the entity since the form was last built.
            this.buildFormData.Entity = this.GetEntityDefinition(sessionId, identity);
            if (this.buildFormData.Entity != null && this.buildFormData.Entity.Entity != null)
            {
                // The mode is inferred from the actions already on the form, because regeneration
                // receives no create/modify flag.
                this.buildFormData.CreateEntityInstance = this.IsCreateEntityInstance(theForm);
                this.buildFormData.BuildAndRelease = true;

                this.UpdateFormUsingRegenerateOptions(theForm, regenerateFormOptions);
                this.BuildEntityForm(theForm);
                this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, theForm, regenerateFormOptions);
            }
            else
            {
                // A missing definition, or one with no Entity, is reported to the user as a
                // deleted entity instead of rebuilding an empty form.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.EntityDeleted));
            }
            // This is the result object inherited from the base builder, which SaveForm is given
            // the chance to fill through the options overload.
            return this.RegenerateFormsResult;
        }

        private DalsaTix.Core.Model.Entities.SPPEntityDefinition GetEntityDefinition(string sessionId, DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity identity)
        {
            DalsaTix.Core.Model.Entities.SPPEntityDefinition entityDefinition = null;

            // The channel factory is disposed when the using block ends, so the channel serves
            // only this one lookup.
            using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<IServerService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = factory.CreateChannel();
                entityDefinition = serverService.GetEntityDefinition(sessionId, identity, DalsaTix.Core.Model.Enumerations.DataFormat.Plain, null);
            }
            return entityDefinition;
        }

        /// <summary>
        /// Returns true when the form already has an AddEntityInstance2 action, or when it has
        /// neither AddEntityInstance2 nor SetEntityInstanceFields. It returns false only when a
        /// SetEntityInstanceFields action exists and no AddEntityInstance2 action does. A form with
        /// no entity action therefore regenerates as a create form.
        /// </summary>
        bool IsCreateEntityInstance(EntityForm theForm)
        {
            bool createEntityInstance = false;
            if (theForm.Actions.FirstOrDefault(actionItem => actionItem.Method.Name == "AddEntityInstance2") == null)
            {
                if (theForm.Actions.FirstOrDefault(actionItem => actionItem.Method.Name == "SetEntityInstanceFields") == null)
                {
                    createEntityInstance = true;
                }
            }
            else
            {
                createEntityInstance = true;
            }

            return createEntityInstance;
        }

        /// <summary>
        /// Fills an entity form in a fixed order. It links the form to the entity, ensures the
        /// instance-id variable exists and builds the header in the first row. Next it strips stale
        /// entity actions and their orphaned controls, then builds the field cell and the button
        /// cell. In modify mode it adds a load action that fetches the instance, and finally it
        /// sets the form's height from the sum of its row heights. The method is used both for new
        /// forms and for regeneration, so each step checks for and reuses what already exists.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
		"CA1505:AvoidUnmaintainableCode",
		Justification = "need to have this")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
		"CA1502:AvoidExcessiveComplexity",
		Justification = "Need this")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
		"CA1506:AvoidExcessiveClassCoupling",
		Justification = "It is ok for now")]
		private void BuildEntityForm(EntityForm form)
        {
            // The running height and running width are passed by reference into the helpers, which
            // grow them as rows and cells are added.
            double height = 0.0;
            double totalWidth = 0.0;

            // The reference is created only if missing, so a regenerated form keeps its EntityRef
            // object and only its ID and name are refreshed.
            if (this.buildFormData.Entity != null && this.buildFormData.Entity.Identity != null)
            {
                if (form.EntityReference == null)
                {
                    form.EntityReference = new EntityRef();
                }

                form.EntityReference.ID = this.buildFormData.Entity.Identity.ID;
                form.EntityReference.Name = this.buildFormData.Entity.Identity.Name;
            }

            // This string variable holds the id of the instance being edited. The initialization
            // vars and the entity-action parameters read it by name, and it is added only once so
            // a regenerate does not duplicate it.
            if (!form.FormVariables.Exists(x => x.Identity.Name == "entityInstanceId"))
            {
                FormVariable entityInstanceId = new FormVariable();
                entityInstanceId.Identity.Name = "entityInstanceId";
                entityInstanceId.VariableType = DalsaTix.Core.Model.Enumerations.FormVariableType.String.ToString();
                form.FormVariables.Add(entityInstanceId);
            }

            // The header always goes into the first cell of the first row, so row 0 must already
            // exist.
            if (this.buildFormData.Entity != null && this.buildFormData.Entity.Entity.DataFieldsEntity != null)
            {
                // Do the header of the form
                Cell cell = this.CreateCell(form.Columns[0].Rows[0], DalsaTix.Core.Model.Enumerations.FormCellOrientation.Height);
                LabelControl headerLabelControl = this.CreateLabel(form, this.buildFormData.Entity.Identity.Name);
                headerLabelControl.Font.Bold = true;
                height = height + headerLabelControl.Height;
                // The label name comes from the entity name, so when the header already exists a
                // regenerate reuses it instead of stacking a second copy.
                if (!cell.CellControls.Exists(cellControl => { return cellControl.Name == headerLabelControl.Name; }))
                {
                    cell.CellControls.Add(headerLabelControl);
                }

                // The header row's height becomes the sum of its control heights plus 20, and its
                // first cell's height is recomputed to match.
                this.AdjustCell(form.Columns[0].Rows[0], cell, ref totalWidth, form);
                form.Columns[0].Rows[0].Height = this.CalculateRowHeight(form.Columns[0].Rows[0]);
                form.Columns[0].Rows[0].Cells[0].Height = this.CalculateCellHeight(form.Columns[0].Rows[0].Cells[0]);
            }

            // This runs before the body is built. It removes the previous create, get and set
            // actions and deletes the text boxes of fields no longer in the definition, so the
            // steps that follow add fresh actions bound to the current fields.
            this.RemoveEntityActionsFromForm(form, this.buildFormData.Entity.Entity.DataFieldsEntity);

            // Do the body of the form which contains the entity fields
            ParameterCollection variableCollection = this.AddEntityVariablesCell(form, ref totalWidth, ref height);

            // Check to see if the form has a row that does not contain buttons or form event actions.
            if (!form.Columns[0].Rows.Exists(rowItem => rowItem.Cells.Exists(cellItem => cellItem.CellControls.Exists(cellControl => cellControl.Name == "EntityInstanceButton" || cellControl.Name == "btnCancel"))))
            {
                // A new last row is added only when no row holds the instance or cancel button
                // yet. AddEntityButtonsCell then places its cell in that last row.
                this.AddRowToColumn(form.Columns[0]);
            }

            // Create a class object to store the variables
            this.AddEntityButtonsCell(form, variableCollection, totalWidth, height);

            // Only modify forms need to load an existing instance. Create forms get neither the
            // initialization var nor the load action.
            if (!this.buildFormData.CreateEntityInstance)
            {
                // The initialization list is replaced, not appended to, so entityInstanceId
                // supplied by the form variable is its only entry.
                form.InitializationVars = new InitializationVarsCollection();
                form.InitializationVars.Add(new InitializationVar()
                {
                    VarId = "entityInstanceId",
                    VarSource = "FormVariable"
                });

                // performActions defaults to the text "false" and is passed to the load call
                // below. An existing variable is kept, together with any value already set on it.
                if (!form.FormVariables.Exists(variable => { return variable.Identity.Name == "performActions"; }))
                {
                    FormVariable performActions = new FormVariable();
                    performActions.Identity.Name = "performActions";
                    performActions.VariableType = DalsaTix.Core.Model.Enumerations.FormVariableType.Boolean.ToString();
                    performActions.Value = "false";
                    form.FormVariables.Add(performActions);
                }

                // Grab get Entity Instance Action if it exists 
                // Remove the action from the form due to we don't want two Get Entity Actions on the form
                if (form.Actions != null)
                {
                    // This lookup is by action name, while RemoveEntityActionsFromForm matched by
                    // method name. Both paths clear an old load action before the new one is
                    // added.
                    FormAction getEntityInstanceAction = form.Actions.Find(actionItem => actionItem.Identity.Name == "GetEntityInstance");
                    if (getEntityInstanceAction != null)
                    {
                        form.Actions.Remove(getEntityInstanceAction);
                    }

                    //  Create Get Entity Form Event
                    DotNetAction getEntityInstance = new DotNetAction();
                    // Each rebuild gives the load action a new GUID, and the Load events are
                    // pointed at this new identity further down.
                    getEntityInstance.Identity.Id = BinaryConverter.GenerateGuid();
                    getEntityInstance.Identity.Name = "GetEntityInstance";
                    getEntityInstance.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.Load;
                    getEntityInstance.Method = new Method();
                    getEntityInstance.Method.Name = "GetEntityInstance";
                    getEntityInstance.Method.AssemblyLoadType = "File";
                    getEntityInstance.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
                    getEntityInstance.Method.DupMethodNo = 1;
                    getEntityInstance.Method.DupMethodNoSpecified = true;
                    getEntityInstance.Method.AssemblyName = "TaldeRo.Sdk.dll";
                    getEntityInstance.Method.ClassName = "TaldeRo.Sdk.EntityService";

                    getEntityInstance.Languages = new EventLanguageCollection();
                    getEntityInstance.Languages.Add(new EventLanguage()
                    {
                        Id = "Default",
                        Language = "Default"
                    });

                    ParameterCollection entityInstanceParameters = new ParameterCollection();
                    // The session id is taken from the session, not from a form variable.
                    entityInstanceParameters.Add(this.CreateParameter("in",
                                                                            "session",
                                                                            "SESSION_ID",
                                                                            typeof(String).ToString(),
                                                                            "sessionId"));

                    // The instance identity is built with its Id member read from the
                    // entityInstanceId form variable, so the form must be opened with that
                    // variable set.
                    Parameter entityInstanceIdentityParameter = this.CreateParameter("in",
                                                                                            string.Empty,
                                                                                            string.Empty,
                                                                                            "Agility.Sdk.Model.Entities.EntityInstanceIdentity",
                                                                                            "entityInstanceIdentity");
                    entityInstanceIdentityParameter.Member = new MemberCollection();
                    entityInstanceIdentityParameter.Member.Add(this.CreateMember("Id",
                                                                                     "formvariable",
                                                                                    typeof(String).ToString(),
                                                                                    string.Empty,
                                                                                    "entityInstanceId"));

                    entityInstanceParameters.Add(entityInstanceIdentityParameter);
                    // The performActions variable is passed through unchanged to the load call.
                    entityInstanceParameters.Add(this.CreateParameter("in",
                                                                                "formvariable",
                                                                                "performActions",
                                                                                typeof(bool).ToString(),
                                                                                "performActions"));

                    Parameter languageParameter = this.CreateParameter("in",
                                                                            "session",
                                                                            "LANGUAGE",
                                                                            typeof(String).ToString(),
                                                                            "language");

                    entityInstanceParameters.Add(languageParameter);

                    // Create the objects returned from the EntityInstanceService
                    Parameter entityInstanceReturnParameter = this.CreateParameter("ret",
                                                                                        string.Empty,
                                                                                        string.Empty,
                                                                                        "Agility.Sdk.Model.Entities.EntityInstance",
                                                                                        "Return Parameter");
                    // The return parameter describes the path Entity, then DataFieldsEntity, then
                    // Fields. Each field entry below maps a returned value onto a form control.
                    entityInstanceReturnParameter.Member = new MemberCollection();

                    // entityMember is added to the return parameter before its SubMember is
                    // assigned. This works because the member is the same object either way.
                    Member entityMember = this.CreateMember("Entity",
                                                            string.Empty,
                                                            typeof(SPPEntity).ToString(),
                                                            string.Empty,
                                                            string.Empty);

                    entityInstanceReturnParameter.Member.Add(entityMember);
                    entityMember.SubMember = new MemberCollection();

                    Member dataFieldsEntityMember = this.CreateMember("DataFieldsEntity",
                                                                      string.Empty,
                                                                      "Agility.Sdk.Model.Processes.ProcessDataFields",
                                                                      string.Empty,
                                                                      string.Empty);
                    dataFieldsEntityMember.SubMember = new MemberCollection();
                    entityMember.SubMember.Add(dataFieldsEntityMember);

                    Member fieldsMemeber = this.CreateMember("Fields",
                                                             string.Empty,
                                                             "Agility.Sdk.Model.Processes.ProcessDataField[]",
                                                             string.Empty,
                                                             string.Empty
                                                             );

                    dataFieldsEntityMember.SubMember.Add(fieldsMemeber);

                    fieldsMemeber.SubMember = new MemberCollection();

                    // ReadFormField queries the sections, so bindings are produced only when the
                    // sections list exists. A missing field list yields no entries.
                    if (buildFormData.Entity != null && buildFormData.Entity.Entity.Sections.Sections != null)
                    {
                        foreach (ProcessDataFieldEntity pdf in this.buildFormData.Entity.Entity.DataFieldsEntity?.Fields ?? Enumerable.Empty<ProcessDataFieldEntity>())
                        {
                            Member processDataFieldMember = this.CreateMember(string.Empty, string.Empty, "Agility.Sdk.Model.Processes.ProcessDataField", string.Empty, string.Empty);
                            processDataFieldMember.SubMember = new MemberCollection();

                            Member dataFieldMember = this.CreateMember("Field", string.Empty, "Agility.Sdk.Model.Entities.DataField", string.Empty, string.Empty);
                            // Selected-item fields are flagged as selections, so the returned
                            // value is treated as a chosen item instead of plain text.
                            if (pdf.Field.Type == ProcessDataType.SelectedItem)
                            {
                                dataFieldMember.Selection = true;
                            }
                            dataFieldMember.SubMember = new MemberCollection();
                            dataFieldMember.SubMember.Add(this.CreateMember("Id", "inline", typeof(string).ToString(), pdf.Field.ID, string.Empty));
                            dataFieldMember.SubMember.Add(this.CreateMember("DataType", "inline", typeof(short).ToString(), pdf.Field.Type.ToString(), string.Empty));
                            // Picture, document and table fields get Id and DataType members but
                            // no Value binding, because they have no text box value to fill.
                            if (pdf.Field.Type != ProcessDataType.Picture && pdf.Field.Type != ProcessDataType.Document && pdf.Field.Type != ProcessDataType.Table)
                            {
                                // The control name comes from the same ReadFormField call that
                                // named the text box in AddEntityVariablesCell. Changing one
                                // without the other would break loading.
                                dataFieldMember.SubMember.Add(this.CreateMember("Value", "form", typeof(object).ToString(), string.Empty, this.ReadFormField(pdf)));
                            }
                            processDataFieldMember.SubMember.Add(dataFieldMember);

                            fieldsMemeber.SubMember.Add(processDataFieldMember);
                        }
                    }

                    entityInstanceParameters.Add(entityInstanceReturnParameter);
                    getEntityInstance.Method.Parameters = entityInstanceParameters;

                    FormActionSummary getEntityInstanceAction2 = new FormActionSummary();
                    // Events refer to actions through a summary that carries the action's
                    // identity. Sharing the identity object keeps the two in step.
                    getEntityInstanceAction2.Identity = getEntityInstance.Identity;

                    // Add the Action to the LoadForm event
                    form.Actions.Add(getEntityInstance);
                    // Every Load event on the form has its load action added or replaced by this
                    // summary, so each Load event runs the new GetEntityInstance.
                    foreach (FormEvent formEvent in form.FormEvents)
                    {
                        if (formEvent.EventType == FormEventType.Load)
                        {
                            formEvent.Actions.AddOrReplace(formEvent, getEntityInstanceAction2);
                        }
                    }
                }
            }
            // The form height is the sum of row heights in the first column only. For example,
            // rows of 45, 120 and 70 give 235, and the column gets the same height.
            form.Height = form.Columns[0].Rows.Select(r => new { Height = r.Height }).Sum(x => x.Height);
            form.Columns[0].Height = form.Height;
        }

        /// <summary>
        /// Puts a text box for each entity field, named as ReadFormField names it, in the
        /// variables cell, and returns the parameters of the entity action: the defaults and the
        /// field values read back from those controls.
        /// </summary>
        private ParameterCollection AddEntityVariablesCell(EntityForm form, ref double totalWidth, ref double height)
        {
            // The parameters start with the session id and the definition or instance identity,
            // then a fields array holding one name/value pair per entity field.
            ParameterCollection parameters = new ParameterCollection();
            this.AddDefualtEntityParameters(parameters);
            Parameter fieldsParameter = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Entities.EntityInstanceField[]", "fields");
            fieldsParameter.Member = new MemberCollection();
            parameters.Add(fieldsParameter);

            // On regeneration the named cell and its row are reused. Otherwise a new last row is
            // added and the cell is created in it.
            Cell cell = this.GetExistingCell(form, "EntityVariablesCell");
            Row row;
            if (cell == null)
            {
                this.AddRowToColumn(form.Columns[0]);
                row = form.Columns[0].Rows[form.Columns[0].Rows.Count - 1];
                cell = this.CreateCell(row, DalsaTix.Core.Model.Enumerations.FormCellOrientation.Height);
                cell.Name = "EntityVariablesCell";
            }
            else
            {
                row = this.GetParentRow(form, cell.Id);
            }

            // Tab indexes continue after the controls already in the cell. For example, three
            // existing controls make the first new text box tab index 4.
            int controlCount = cell.CellControls.Count + 1;
            foreach (ProcessDataFieldEntity pdf in this.buildFormData.Entity.Entity.DataFieldsEntity?.Fields ?? Enumerable.Empty<ProcessDataFieldEntity>())
            {
                string controlName = this.ReadFormField(pdf);
                TextBoxControl control = (TextBoxControl)FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.TextBox, true);
                control.Name = controlName;
                control.Label = this.CreateLabel(form.FormIdentity, pdf.Field.Name, true);
                // A field whose control name already exists anywhere on the form is not added
                // again, but its name/value member below is still added, so the save action keeps
                // reading the existing control.
                this.AddEntityFieldControl(cell, form, control, ref controlCount);

                Member fieldMember = this.CreateMember(string.Empty, string.Empty, "Agility.Sdk.Model.Entities.EntityInstanceField", string.Empty, string.Empty);
                fieldMember.SubMember = new MemberCollection();
                fieldMember.SubMember.Add(this.CreateMember("Name", "inline", typeof(string).ToString(), pdf.Field.Name, string.Empty));
                // The Name member carries the field name inline and the Value member names the
                // control. GetEntityFieldNames reads exactly these two when the form is next
                // regenerated.
                fieldMember.SubMember.Add(this.CreateMember("Value", "form", typeof(object).ToString(), string.Empty, controlName));
                fieldsParameter.Member.Add(fieldMember);
            }

            // The cell is sized first, then the row from its controls, and the row height is added
            // to the caller's running height.
            this.AdjustCell(row, cell, ref totalWidth, form);
            cell.Height = this.CalculateCellHeight(cell);
            row.Height = this.CalculateRowHeight(row);
            height = height + row.Height;
            return parameters;
        }

        private void RemoveEntityActionsFromForm(EntityForm form, ProcessDataFieldsEntity processDataFieldsEntity)
        {
            // This maps entity field name to the control name that held its value, gathered from
            // the parameters of the removed create and set actions.
            Dictionary<string, string> entityFields = new Dictionary<string, string>();
            // See if Create Entity instance is added to form
            FormAction createEntityAction = form.Actions.FirstOrDefault(actionItem => actionItem.Method.Name == "AddEntityInstance2");
            // Only the first matching action of each kind is removed. Its fields array is read
            // before removal so its controls can be checked against the current definition.
            if (createEntityAction != null)
            {
                Parameter entityParameter = createEntityAction.Method.Parameters.Find(x => x.DataType == "Agility.Sdk.Model.Entities.EntityInstanceField[]");
                this.GetEntityFieldNames(entityParameter, entityFields);
                form.Actions.Remove(createEntityAction);
            }

            // See if Get Entity instance is added to form
            FormAction getEntityInstanceAction = form.Actions.FirstOrDefault(actionItem => actionItem.Method.Name == "GetEntityInstance");
            if (getEntityInstanceAction != null)
            {
                form.Actions.Remove(getEntityInstanceAction);
            }

            // See if Set Entity instance is added to form
            FormAction setEntityInstanceAction = form.Actions.FirstOrDefault(actionItem => actionItem.Method.Name == "SetEntityInstanceFields");
            if (setEntityInstanceAction != null)
            {
                Parameter entityParameter = setEntityInstanceAction.Method.Parameters.Find(x => x.DataType == "Agility.Sdk.Model.Entities.EntityInstanceField[]");
                this.GetEntityFieldNames(entityParameter, entityFields);
                form.Actions.Remove(setEntityInstanceAction);
            }

            // Make list of controls to remove
            StringCollection controlsToRemove = new StringCollection();

            foreach (KeyValuePair<string, string> entityfield in entityFields)
            {
                // A field still present in the definition keeps its control. For example, if an
                // old action mapped field "Amount" to a control and the entity no longer has
                // "Amount", that control is deleted from the form.
                ProcessDataFieldEntity pdfe = processDataFieldsEntity.Fields.Find(x => (x.Field.Name == entityfield.Key));

                if (pdfe == null)
                {
                    controlsToRemove.Add(entityfield.Value);
                }
            }
            form.RemoveControls(controlsToRemove);
        }

        /// <summary>
        /// This reads back the name/value pairs that AddEntityVariablesCell writes. A member
        /// lacking either sub-member is skipped. A null parameter, or one with no members, adds
        /// nothing.
        /// </summary>
        private void GetEntityFieldNames(Parameter entityInstanceFields, Dictionary<string, string> entityFields)
        {
            if (entityInstanceFields != null && entityInstanceFields.Member != null)
            {
                foreach (Member member in entityInstanceFields.Member)
                {
                    Member valueMember = member.SubMember.Find(x => x.Name == "Value");
                    Member nameMember = member.SubMember.Find(x => x.Name == "Name");
                    if (nameMember != null && valueMember != null)
                    {
                        // The key is the inline field name and the value is the bound control
                        // name. Dictionary.Add throws ArgumentException if the same field name
                        // appears again, for example in both the create and the set action.
                        entityFields.Add(nameMember.Value, valueMember.Field);
                    }
                }
            }
        }

        /// <summary>
        /// DisplayIndex is the count of existing columns, so the first column is index 0.
        /// </summary>
        private void AddColumnToForm(EntityForm newForm)
        {
            FormColumn column = new FormColumn();

            // Determine width of the column based on the number of columns already on the form (columns extend the width of the form
            if (newForm.Columns.Count == 0)
            {
                // The first column takes the form width less 5. For example, an 800-wide form
                // gives 795.
                column.Width = newForm.Width - 5;
            }
            else
            {
                // Later columns get the form width divided by the existing column count. With two
                // columns already on an 800-wide form, the new one is 400.
                column.Width = newForm.Width / newForm.Columns.Count;
            }
            column.Height = newForm.Height;
            column.DisplayIndex = newForm.Columns.Count;
            column.BackgroundColor = newForm.BackgroundColor;
            newForm.Columns.Add(column);
        }

        /// <summary>
        /// Each new row goes to the end of the column with a fixed height of 90 and a width 3.5
        /// less than the column. For example, a 795 column gives rows 791.5 wide.
        /// </summary>
        private void AddRowToColumn(FormColumn column)
        {
            Row row = new Row();
            row.DisplayIndex = column.Rows.Count;
            row.Width = column.Width - 3.5;
            row.Height = 90;
            column.Rows.Add(row);
        }

        /// <summary>
        /// This fills the button cell. It reuses the cell that holds an existing instance or cancel
        /// button, or creates one in the last row. It ensures the entity action and the two
        /// redirect actions exist, creates missing buttons, and wires the instance button's
        /// selection events to save and then redirect. The save action is created from the variable
        /// collection only when none remains.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Ported as is")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
		"CA1505:AvoidUnmaintainableCode",
		Justification = "need to have this")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
		"CA1502:AvoidExcessiveComplexity",
		Justification = "need this complexity")]
		private void AddEntityButtonsCell(Form form,
                                                 ParameterCollection variableCollection,
                                                 double totalWidth,
                                                 double rowHeight)
        {
            int rowCount = form.Columns[0].Rows.Count - 1;
            Cell innerCell = null;
            if (!form.Columns[0].Rows.Exists(rowItem => rowItem.Cells.Exists(cellItem => cellItem.CellControls.Exists(cellControl => cellControl.Name == "EntityInstanceButton" || cellControl.Name == "btnCancel"))))
            {
                // With no buttons yet, the cell goes into the last row, which BuildEntityForm has
                // just added, and is laid out side by side with orientation Width.
                innerCell = this.CreateCell(form.Columns[0].Rows[rowCount], DalsaTix.Core.Model.Enumerations.FormCellOrientation.Width);
            }
            else
            {
                // On regeneration the cell holding the first instance or cancel button found is
                // reused, so added controls do not form a second button row.
                innerCell = (from row in form.Columns[0].Rows
                             from c in row.Cells
                             from ctrl in c.CellControls
                             where ctrl.Name == "EntityInstanceButton" || ctrl.Name == "btnCancel"
                             select c).FirstOrDefault();
            }

            // The name is "Cell", then the last row index, then that row's cell count. For
            // example, row index 2 with one cell gives "Cell21".
            innerCell.Name = "Cell" + rowCount + form.Columns[0].Rows[rowCount].Cells.Count;

            this.AdjustCell(form.Columns[0].Rows[rowCount], innerCell, ref totalWidth, form);

            // This counts every control in the first column and becomes the cancel button's tab
            // index, which places it after all the others.
            int controlCount = form.Columns[0].Rows.SelectMany(r => r.Cells).SelectMany(c => c.CellControls).Count();

            // Create Form Event for Create Entity Instance
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";

            // RemoveEntityActionsFromForm has already removed the first create or set action, so
            // normally a new action is built here with the current field parameters.
            FormAction createAction = form.Actions.FirstOrDefault(actionItem => actionItem.Method.Name == "AddEntityInstance2" || actionItem.Method.Name == "SetEntityInstanceFields");
            if (createAction == null)
            {
                createAction = this.GetEntityAction(defaultLanguage, variableCollection);
                form.Actions.Add(createAction);
            }

            // The redirects are looked up by identity name and created only if missing, so
            // regeneration keeps their existing GUIDs.
            RedirectAction redirectAction = (RedirectAction)form.Actions.FirstOrDefault(actionItem => actionItem.Identity.Name == "RedirectToOrigin");
            if (redirectAction == null)
            {
                redirectAction = this.GenerateRedirectAction(defaultLanguage, "RedirectToOrigin");
                form.Actions.Add(redirectAction);
            }

            RedirectAction redirectCancelButtonAction = (RedirectAction)form.Actions.FirstOrDefault(actionItem => actionItem.Identity.Name == "RedirectCancelToOrigin");

            if (redirectCancelButtonAction == null)
            {
                redirectCancelButtonAction = this.GenerateRedirectAction(defaultLanguage, "RedirectCancelToOrigin");
                form.Actions.Add(redirectCancelButtonAction);
            }

            // Add the Action to the Button
            DalsaTix.Core.Model.Forms.Controls.ButtonControl instanceButton = (DalsaTix.Core.Model.Forms.Controls.ButtonControl)form.GetFormControl("EntityInstanceButton");
            // An existing button keeps its text, so regeneration does not relabel it even if the
            // mode changed.
            if (instanceButton == null)
            {
                instanceButton = (ButtonControl)FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.Button, true);
                // The text follows the mode: "Create Instance" for create forms, "Modify Instance"
                // otherwise.
                if (this.buildFormData.CreateEntityInstance)
                {
                    instanceButton.Text = "Create Instance";
                }
                else
                {
                    instanceButton.Text = "Modify Instance";
                }
                instanceButton.Name = "EntityInstanceButton";
                instanceButton.Width = 100;
                innerCell.CellControls.Add(instanceButton);
                rowHeight = rowHeight + instanceButton.Height;
            }

            // New summaries are built on every run, so the button always refers to the current
            // action identities, including a freshly created entity action's new GUID.
            var createEntityInstanceButton = new FormActionSummary();
            var redirectButton = new FormActionSummary();
            createEntityInstanceButton.Identity = createAction.Identity;
            redirectButton.Identity = redirectAction.Identity;

            // For each selection event, the entity action is added or replaced before the
            // redirect, so the button saves and then returns to the origin.
            foreach (FormEvent formEvent in instanceButton.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Selection)
                {
                    formEvent.Actions.AddOrReplace(formEvent, createEntityInstanceButton);
                    formEvent.Actions.AddOrReplace(formEvent, redirectButton);
                }
            }


            // Add Cancel button if it doesn't exist
            if (form.GetFormControl("btnCancel") == null)
            {
                // The cancel button is created only once. It is marked not to cause validation,
                // and only its selection events are wired to the cancel redirect.
                ButtonControl button = (ButtonControl)FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.Button, true);
                button.Name = "btnCancel";
                button.Text = "Cancel";
                button.TabIndex = controlCount++;
                button.Width = 85;
                button.CausesValidation = false;
                innerCell.CellControls.Add(button);

                var redirectCancelButton = new FormActionSummary();
                redirectCancelButton.Identity = redirectCancelButtonAction.Identity;

                foreach (FormEvent formEvent in button.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.Selection)
                    {
                        // The redirect is added only if no action with that name is already on the
                        // event, which avoids a duplicate.
                        if (!formEvent.Actions.Exists(actionItem => actionItem.Identity.Name == redirectCancelButton.Identity.Name))
                        {
                            formEvent.Actions.Add(redirectCancelButton);
                        }
                    }
                }

                rowHeight = rowHeight + button.Height;
            }

            innerCell.Height = this.CalculateCellHeight(innerCell);
        }

        /// <summary>
        /// Builds a create action (AddEntityInstance2, carrying the definition id) or a modify
        /// action (SetEntityInstanceFields), depending on the mode flag. Both share the same
        /// assembly, class and language settings, and each gets a new GUID.
        /// </summary>
        private FormAction GetEntityAction(EventLanguage language, ParameterCollection variableCollection)
        {
            FormAction action = null;

            if (this.buildFormData.CreateEntityInstance)
            {
                CreateEntityInstanceAction createEntityAction = new CreateEntityInstanceAction();
                createEntityAction.EntityDefinitionId = this.buildFormData.Entity.Identity.ID;

                createEntityAction.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.CreateEntityInstance;
                createEntityAction.Identity.Name = "CreateNewInstance";
                createEntityAction.Method = new Method();
                createEntityAction.Method.Name = "AddEntityInstance2";
                // The collection is assigned by reference, so the action's parameters are the very
                // objects AddEntityVariablesCell built.
                createEntityAction.Method.Parameters = variableCollection;
                action = createEntityAction;
            }
            else
            {
                SetEntityAttributesAction modifyEntityAction = new SetEntityAttributesAction();
                modifyEntityAction.EntityDefinitionId = this.buildFormData.Entity.Identity.ID;
                modifyEntityAction.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.ModifyEntityInstance;
                modifyEntityAction.Identity.Name = "UpdateEntityInstance";
                modifyEntityAction.Method = new Method();
                modifyEntityAction.Method.Name = "SetEntityInstanceFields";
                modifyEntityAction.Method.Parameters = variableCollection;
                action = modifyEntityAction;
            }

            action.Identity.Id = BinaryConverter.GenerateGuid();

            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.ClassName = "TaldeRo.Sdk.EntityService";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(language);

            return action;
        }

        /// <summary>
        /// A cell stacked by height sums its control heights, while a side-by-side cell takes the
        /// tallest. Either way 20 is added. For example, controls of 25 and 30 give 75 stacked or
        /// 50 side by side.
        /// </summary>
        private double CalculateCellHeight(Cell cell)
        {
            double calculatedHeight = 0.0;
            if (cell.Orientation == (int)DalsaTix.Core.Model.Enumerations.FormCellOrientation.Height)
            {
                calculatedHeight = cell.CellControls.Select(c => new { Height = c.Height }).Sum(x => x.Height);
            }
            else
            {
                calculatedHeight = cell.CellControls.Select(c => new { Height = c.Height }).Max(x => x.Height);
            }

            return calculatedHeight + 20;
        }

        /// <summary>
        /// Creates a redirect back to the origin in the same window, not as a modal, with a new
        /// GUID on each call. The caller's language object is shared, not copied.
        /// </summary>
        private RedirectAction GenerateRedirectAction(EventLanguage defaultLanguage, string name)
        {
            RedirectAction action = new RedirectAction();
            action.Redirect = new Redirect();
            action.Redirect.Target = "SameWindow";
            action.Redirect.IsModalWindow = false;
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = name;
            action.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.ValueList;
            action.Redirect.RedirectType = "Origin";
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(defaultLanguage);

            return action;
        }

        /// <summary>
        /// When the row has several cells and the running width leaves at least 50 spare, the cell
        /// takes the rest of the row. For example, a 500-wide row at a running width of 100 gives
        /// 400. Otherwise the cell gets an equal share and every cell on the form is re-split
        /// evenly.
        /// </summary>
        private void AdjustCell(DalsaTix.Core.Model.Forms.Row row, DalsaTix.Core.Model.Forms.Cell cell, ref double totalWidth, DalsaTix.Core.Model.Forms.Form form)
        {
            if (row.Cells.Count > 1 && totalWidth <= row.Width - 50)
            {
                cell.Width = row.Width - totalWidth;
            }
            else
            {
                cell.Width = row.Width / row.Cells.Count;
                this.UpdateAllCellWidths(form);
            }
        }

        /// <summary>
        /// Every cell in every row of every column gets its row's width divided by that row's cell
        /// count. For example, a 791.5 row with two cells gives 395.75 each.
        /// </summary>
        private void UpdateAllCellWidths(DalsaTix.Core.Model.Forms.Form currentForm)
        {
            foreach (FormColumn column in currentForm.Columns)
            {
                foreach (Row rowItem in column.Rows)
                {
                    foreach (Cell cellItem in rowItem.Cells)
                    {
                        cellItem.Width = rowItem.Width / rowItem.Cells.Count;
                    }
                }
            }
        }

        /// <summary>
        /// The name is checked across the whole form, not just this cell. The tab counter advances
        /// only when a control is actually added.
        /// </summary>
        private void AddEntityFieldControl(Cell cell, Form form, FormControl control, ref int controlCount)
        {
            if (form.GetFormControl(control.Name) == null)
            {
                cell.CellControls.Add(control);
                control.TabIndex = controlCount++;
            }
        }

        /// <summary>
        /// The first parameter is always the session id. Create mode then adds the definition
        /// identity with its ID inline, and modify mode adds the instance identity read from the
        /// entityInstanceId form variable.
        /// </summary>
        private void AddDefualtEntityParameters(ParameterCollection parameters)
        {
            Parameter session = this.CreateParameter("in",
                                                    "Session",
                                                    "SESSION_ID",
                                                     "System.String",
                                                     "sessionID");
            parameters.Add(session);

            Parameter entityIdentity = null;

            if (this.buildFormData.CreateEntityInstance)
            {
                entityIdentity = this.CreateParameter("in",
                                                    string.Empty,
                                                    string.Empty,
                                                    "Agility.Sdk.Model.Entities.EntityDefinitionIdentity",
                                                    "entityDefinitionIdentity");

                entityIdentity.Member = new MemberCollection();
                entityIdentity.Member.Add(this.CreateMember("EntityDefinitionId",
                                                            "inline",
                                                            typeof(String).ToString(),
                                                            this.buildFormData.Entity.Identity.ID,
                                                            string.Empty));
                parameters.Add(entityIdentity);
            }
            else
            {
                entityIdentity = this.CreateParameter("in",
                                                    string.Empty,
                                                    string.Empty,
                                                    "Agility.Sdk.Model.Entities.EntityInstanceIdentity",
                                                    "entityInstanceIdentity");

                entityIdentity.Member = new MemberCollection();
                entityIdentity.Member.Add(this.CreateMember("Id",
                                                            "FormVariable",
                                                            typeof(String).ToString(),
                                                            string.Empty,
                                                            "entityInstanceId"));
                parameters.Add(entityIdentity);
            }
        }

        /// <summary>
        /// Builds a parameter with an empty Value, and the other four properties come straight from
        /// the arguments.
        /// </summary>
        Parameter CreateParameter(string direction,
                                        string source,
                                        string field,
                                        string fieldType,
                                        string name)
        {
            return new Parameter() { Direction = direction, Source = source, Field = field, DataType = fieldType, Name = name, Value = string.Empty };
        }

        Member CreateMember(string name,
                            string source,
                            string type,
                            string value,
                            string field)
        {
            return new Member() { Name = name, Source = source, MemberType = type, Value = value, Field = field };
        }

        /// <summary>
        /// The control name is "label" in front of the trimmed content with illegal characters
        /// removed. The shown text keeps the content unchanged, so the name stays stable while the
        /// text can hold spaces.
        /// </summary>
        LabelControl CreateLabel(Form form, string content)
        {
            LabelControl control = (LabelControl)FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.Label, true);

            string name = content.Trim();
            name = FormConstants.RemoveIllegalCharacters(name, true);

            // Header reuse in BuildEntityForm relies on this name, so the same entity name must
            // always give the same label name.
            control.Name = "label" + name;
            control.Text = content;
            return control;
        }

        /// <summary>
        /// Produces the same name CreateLabel gives a label for this content, without creating a
        /// control.
        /// </summary>
        string GetLabellName(string content)
        {
            string name = content.Trim();
            name = FormConstants.RemoveIllegalCharacters(name, true);
            name = "label" + name;
            return name;
        }

        /// <summary>
        /// All controls in all cells are summed whatever each cell's orientation, plus 20. For
        /// example, two cells with 25 and 30 give 75.
        /// </summary>
        private double CalculateRowHeight(Row row)
        {
            return (from cell in row.Cells
                    from ctrl in cell.CellControls
                    select new { Height = ctrl.Height }).Sum(x => x.Height) + 20;
        }

        /// <summary>
        /// The control name is the name of the first section containing this field's ID, followed
        /// by the field name, with illegal characters removed. For example, section "Details" and
        /// field "Amount" give the cleaned form of "DetailsAmount".
        /// </summary>
        private string ReadFormField(ProcessDataFieldEntity processDataField)
        {
            // Only the first section with a matching column field counts, so a field placed in
            // several sections takes the first one's name.
            var varName = (from section in buildFormData.Entity.Entity.Sections.Sections
                               from column in section.Columns
                               from sectionField in column.Fields
                               where sectionField.ProcessDataFieldID == processDataField.Field.ID
                               select new { SectionName = section.Name }).FirstOrDefault();

            return FormConstants.RemoveIllegalCharacters(varName.SectionName + processDataField.Field.Name, true);
        }
    }
}
