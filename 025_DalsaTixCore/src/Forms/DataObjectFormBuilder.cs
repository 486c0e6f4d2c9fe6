/*
 * Builds form controls and form actions that bind a data-object job variable to a form, using the
 * fields of the data model the variable points at. A caller sets JobVariable (and Variables, when
 * the variable has no value), then calls CreateControls or CreateTableControlForListField for each
 * variable. Each of these resolves the data model, registers a data-object form variable, walks
 * the fields to create controls, and stores the get/update parameters it gathered in the two
 * public dictionaries. CreateDataObjectVariableActions later turns those dictionaries into
 * getfields_for_ and updatefields_for_ actions and wraps them in onload, onsubmit and onsave
 * composite actions. Every parameter and control name reads the shared dataObjectVariableName
 * field at the moment it is built, so the order of calls matters. Defining CODE_ANALYSIS keeps the
 * SuppressMessage attributes in effect, because that attribute only applies when this symbol is
 * defined.
 */
#define CODE_ANALYSIS

using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Core.Forms
{
   using DataModel = DalsaTix.Core.Model.Server.DataModel;

   /// <summary>
   /// Container class for creating data objects form fields
   /// </summary>
   public class DataObjectFormBuilder : FormBuilder
   {
      #region Private fields

      /// <summary>
      /// Appended to control names and dictionary keys for the output side of WFOP forms, and
      /// swapped in for InputPostfix when getfields actions are cloned for output variables.
      /// </summary>
      private const string OutputPostfix = "_output";
      /// <summary>
      /// Appended to dictionary keys and control names for the input side of WFOP forms; the
      /// Contains checks on controlPostfix test for this text.
      /// </summary>
      private const string InputPostfix = "_input";
      /// <summary>
      /// Collects the get-field parameters of the variable being processed. It is replaced with a
      /// new collection by the JobVariable setter and at the start of
      /// CreateControlsForDataObjectVariable, so collections already stored in
      /// GetFieldsParametersForVariable are not changed by later calls.
      /// </summary>
      private ParameterCollection actionDataObjectGetFields = new ParameterCollection();
      /// <summary>
      /// Collects the update-field parameters of the variable being processed; it is renewed at the
      /// same points as actionDataObjectGetFields and stored in UpdateFieldsParametersForVariable.
      /// </summary>
      private ParameterCollection actionDataObjectUpdateFields = new ParameterCollection();
      private JobVariable jobVariable;
      /// <summary>
      /// Base name of the form variable; every control name, parameter Subfield, mapped variable
      /// name and action name is built from it, and several methods overwrite it before they build
      /// names.
      /// </summary>
      private string dataObjectVariableName;

      #endregion Private fields

      /// <summary>
      /// Initializes new instance of <see cref="DataObjectFormBuilder"/> class.
      /// </summary>
      public DataObjectFormBuilder(): base()
      {  
      }

      /// <summary>
      /// Unlike the parameterless constructor, this one creates the three dictionaries; with the
      /// parameterless constructor they stay null until assigned, and CreateControls needs them.
      /// </summary>
      public DataObjectFormBuilder(JobVariable variable)
      {
         // Throws for a null variable before any state is set, so the builder never starts with a
         // null jobVariable from this constructor.
         ArgumentValidator.ValidateForNotNull("variable", variable);
         this.jobVariable = variable;
         this.dataObjectVariableName = variable.Id;
         this.GetFieldsParametersForVariable = new Dictionary<string, ParameterCollection>();
         this.UpdateFieldsParametersForVariable = new Dictionary<string, ParameterCollection>();
         this.ModelObjectFieldName = new Dictionary<string, string>();
      }

      #region Public Properties
      /// <summary>
      /// Gets or sets parameter collection for getting fields from form variables.
      /// </summary>
      public Dictionary<string, ParameterCollection> GetFieldsParametersForVariable
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets parameter collection for updating fields of form variables.
      /// </summary>
      public Dictionary<string, ParameterCollection> UpdateFieldsParametersForVariable
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets dictionary for mapping dataObjectVariableName for different name used.
      /// </summary>
      public Dictionary<string, String> ModelObjectFieldName
      {
         get;
         set;
      }

      /// <summary>
      /// The setter starts a new variable: for a non-null value it resets the name to the
      /// variable's Id and empties both parameter collections. Assigning null keeps the previous
      /// name and collections.
      /// </summary>
      public JobVariable JobVariable
      {
         get
         { 
            return this.jobVariable;
         }
         set
         {
            this.jobVariable = value;

            if (value != null)
            {
                this.dataObjectVariableName = value.Id;
                this.actionDataObjectGetFields = new ParameterCollection();
                this.actionDataObjectUpdateFields = new ParameterCollection();
            }

         }
      }

      /// <summary>
      /// Read only when the job variable has no Value; CreateControls then looks up the value by
      /// the processed variable id.
      /// </summary>
      public VariableCollection Variables { get; set; }

      #endregion

      #region Public Methods

      /// <summary>
      /// Forwards to the base implementation without any data-object steps.
      /// </summary>
      public override BuildFormResultCollection GenerateForm(string sessionId)
      {
         return base.GenerateForm(sessionId);
      }

      /// <summary>
      /// Create controls for datamodel variable.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form in which controls are built.</param>
      /// <param name="cell1">Outpur controls are located in this cell</param>
      /// <param name="control1">If not null then new controls are just added to this control container.</param>
      /// <param name="controlPostfix">Postfix added for new controls Name attribute.</param>
      /// <param name="controlReadOnly">Indicates if controls will be read only.</param>
      /// <param name="controlCount">Adds to this value number of elements in the table.</param>
      /// <param name="rowHeight">Adds height of the control to this value.</param>
      [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Will check")]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "6#", Justification = "Will check")]
      [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "Will check")]
      public void CreateControls(Form dataObjectBuildForm, Cell cell1, FormControl control1, string controlPostfix, bool controlReadOnly, ref int controlCount, ref double rowHeight)
      {
         // Only the form is validated; jobVariable must already be set through the constructor or
         // the JobVariable setter, or the next line throws.
         ArgumentValidator.ValidateForNotNull("dataObjectBuildForm", dataObjectBuildForm);
         var processor = new DataObjectProcessor();

         // variableId and modelObjectType are locals; ProcessPotentialField may rewrite both
         // through its ref parameters.
         string variableId = this.jobVariable.Id;
         string modelObjectType = string.Empty;

         if (this.jobVariable.Value == null)
         {
            // Runs only for a variable without a value. Whatever ProcessPotentialField leaves in
            // variableId becomes the form variable name and the key used to find the value in
            // Variables.
            DataObjectProcessor.ProcessPotentialField(ref variableId, ref modelObjectType, this.jobVariable.BaseVariableType);
            this.dataObjectVariableName = variableId;

            // Requires Variables to hold a variable whose Identity.Id equals the processed
            // variableId; the value found is stored on the job variable, so later calls skip this
            // branch.
            this.jobVariable.Value = this.Variables.Find(val => val.Identity.Id == variableId).Value;
         }

         // The value is turned into text and parsed as a DataObject; its ModelIdentity decides
         // which data model the controls come from.
         DataObject dataObject = processor.DeserializeDataObject(this.jobVariable.Value.ToString());
         // A modelObjectType produced by ProcessPotentialField takes precedence over the one
         // stored in the serialized object.
         if (!String.IsNullOrEmpty(modelObjectType))
         {
            dataObject.ModelObjectType = modelObjectType;
         }

         DataModel dataModel = new DataModel();
         // Data models are matched by Identity.Name, so several variables that use the same model
         // share one entry in FormDataModels.
         var existingDataModel = dataObjectBuildForm.FormDataModels.Find(m => m.Identity.Name == dataObject.ModelIdentity.Name);

         if (existingDataModel == null)
         {
            dataModel.Identity = dataObject.ModelIdentity;
            // The Identity set on the placeholder model only serves as the lookup key; the model
            // returned by DataModelWriter replaces the placeholder.
            dataModel = new DataModelWriter().GetDataModel(dataModel.Identity);

            // The fetched model is stored on the form only when its OwnerId differs from
            // GlobalSettings.ServerId, ignoring case. Otherwise it is used for this call only and
            // is fetched again on the next call.
            if (!dataModel.OwnerId.Equals(GlobalSettings.ServerId, StringComparison.OrdinalIgnoreCase))
            {
               dataObjectBuildForm.FormDataModels.AddUnique(dataModel);
            }
         }
         else
         {
            dataModel = existingDataModel;
         }

         DataModelFieldCollection dataModelFields = new DataModelFieldCollection();
         bool importListAsTable = false;
         DataModelField listField = null;

         //WFOP Is sticked to the data model model
         if (String.IsNullOrEmpty(dataObject.ModelObjectType))
         {
            // With no object type, every top-level field of the model gets a control and listField
            // stays null, so control names carry no parent prefix.
            dataModelFields.AddUniqueRange(dataModel.Data.Fields);
         }
         else
         {
            // With an object type, only the sub-fields of the matching model field are used, and
            // that field becomes the parent whose id and name prefix the controls.
            listField = processor.GetModelFieldById(dataModel.Data.Fields, dataObject.ModelObjectType);

            dataModelFields.AddUniqueRange(listField.SubFields);

            // A ListString target takes the table-import branch further down instead of the
            // generic field walk.
            if (listField.Type == DataModelFieldType.ListString)
            {
               importListAsTable = true;
            }

            if (String.IsNullOrEmpty(modelObjectType))
            {
               // When the earlier call produced no object type (the variable already had a value),
               // ProcessPotentialField is tried again with VariableType.Inherited.
               DataObjectProcessor.ProcessPotentialField(ref variableId, ref modelObjectType, VariableType.Inherited);
            }

            if (!String.IsNullOrEmpty(modelObjectType))
            {
               // The list field's name is appended without a separator; for example "Order" and a
               // list field named "Items" give "OrderItems". The current name is appended to, not
               // rebuilt from the id, so it relies on the constructor or setter having reset it.
               dataObjectVariableName = String.Format(CultureInfo.InvariantCulture, @"{0}{1}", dataObjectVariableName, listField.Identity.Name);

               // Maps the list field's id to its name; the first entry wins. The getfields and
               // updatefields builders read this map back to rebuild the same "OrderItems" style
               // name.
               if (!ModelObjectFieldName.ContainsKey(listField.Identity.Id))
               {
                  ModelObjectFieldName.Add(listField.Identity.Id, listField.Identity.Name);
               }
            }
         }

         FormVariable dataObjectVariable = new FormVariable();
         // Form variables are matched by the final dataObjectVariableName, so job variables that
         // resolve to the same name share one form variable.
         var existingVariable = dataObjectBuildForm.FormVariables.Find(v => v.Identity.Name == dataObjectVariableName);

         if (existingVariable == null)
         {
            dataObjectVariable.VariableType = FormVariableType.DataObject.ToString();
            dataObjectVariable.Identity = new FormVariableIdentity() { Name = dataObjectVariableName };

            // The stored value holds only the model identity and object type, serialized to JSON
            // with Json.NET; field values are not part of it.
            DataObject obj = new DataObject()
            {
               ModelIdentity = dataObject.ModelIdentity,
               ModelObjectType = dataObject.ModelObjectType
            };

            dataObjectVariable.Value = JsonConvert.SerializeObject(obj);
            // A new data-object variable is registered both as a form variable and as a mapped
            // form variable.
            dataObjectBuildForm.FormVariables.AddOrUpdateFormVariable(dataObjectVariable);
            dataObjectBuildForm.MappedFormVariables.Add(dataObjectVariable);
         }
         else
         {
            dataObjectVariable = existingVariable;
         }

         if (importListAsTable)
         {
            // The list field goes through AddObjectField, so each of its sub-fields gets its own
            // control, prefixed by the list field's id and name. This branch does not renew the
            // parameter collections; they are the ones last set by the JobVariable setter or by an
            // earlier CreateControlsForDataObjectVariable call.
            AddObjectField(dataObjectBuildForm, control1, cell1, listField, null, null, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
         }
         else
         {
            // This branch renews both parameter collections, then creates controls for
            // dataModelFields, using listField (possibly null) as the naming parent.
            this.CreateControlsForDataObjectVariable(dataObjectBuildForm, cell1, dataModelFields, listField, control1, controlPostfix, controlReadOnly, ref controlCount, ref rowHeight);
         }

         // Parameters are stored only when at least one control produced one. On RootWFOP and
         // SubWFOP forms the key is the id plus "_input" (for example "Customer_input") and an
         // existing key is kept. On other forms the key is the bare id and Dictionary.Add throws
         // ArgumentException if that key is already present, so each variable must be processed
         // once per builder.
         if (this.actionDataObjectGetFields.Count > 0)
         {
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               if (!GetFieldsParametersForVariable.ContainsKey(jobVariable.Id + InputPostfix))
               {
                  this.GetFieldsParametersForVariable.Add(jobVariable.Id + InputPostfix, this.actionDataObjectGetFields);
               }
            }
            else
            {
               GetFieldsParametersForVariable.Add(jobVariable.Id, this.actionDataObjectGetFields);
            }
         }

         // Same rule for update parameters, with "_output" as the WFOP key suffix (for example
         // "Customer_output") and the bare id on other forms.
         if (this.actionDataObjectUpdateFields.Count > 0)
         {
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               if (!UpdateFieldsParametersForVariable.ContainsKey(jobVariable.Id + OutputPostfix))
               {
                  this.UpdateFieldsParametersForVariable.Add(jobVariable.Id + OutputPostfix, this.actionDataObjectUpdateFields);
               }
            }
            else
            {
               UpdateFieldsParametersForVariable.Add(jobVariable.Id, this.actionDataObjectUpdateFields);
            }
         }
      }
      /// <summary>
      /// Create table control.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form in which controls are built.</param>
      /// <param name="cell1">Outpur controls are located in this cell</param>
      /// <param name="control1">If not null then new controls are just added to this control container.</param>
      /// <param name="controlPostfix">Postfix added for new controls Name attribute.</param>
      /// <param name="controlReadOnly">Indicates if controls will be read only.</param>
      /// <param name="controlCount">Adds to this value number of elements in the table.</param>
      /// <param name="rowHeight">Adds height of the control to this value.</param>
      public void CreateTableControlForListField(Form dataObjectBuildForm, Cell cell1, FormControl control1, string controlPostfix, bool controlReadOnly, ref int controlCount, ref double rowHeight)
      {
         // Resolves the value, data model and form variable in the same way as CreateControls. It
         // then looks up the single field whose id equals modelObjectType and passes that field
         // itself, with no parent, so a ListString match becomes one table control through
         // AddListField.
         ArgumentValidator.ValidateForNotNull("dataObjectBuildForm", dataObjectBuildForm);
         var processor = new DataObjectProcessor();

         string variableId = this.jobVariable.Id;
         string modelObjectType = string.Empty;

         if (this.jobVariable.Value == null)
         {
            // This is the only place in this method where modelObjectType is filled, so the field
            // search below depends on this branch having run.
            DataObjectProcessor.ProcessPotentialField(ref variableId, ref modelObjectType, this.jobVariable.BaseVariableType);
            this.dataObjectVariableName = variableId;

            this.jobVariable.Value = this.Variables.Find(val => val.Identity.Id == variableId).Value;
         }

         DataObject dataObject = processor.DeserializeDataObject(this.jobVariable.Value.ToString());

         if (!String.IsNullOrEmpty(modelObjectType))
         {
            dataObject.ModelObjectType = modelObjectType;
         }
         DataModel dataModel = new DataModel();
         var existingDataModel = dataObjectBuildForm.FormDataModels.Find(m => m.Identity.Name == dataObject.ModelIdentity.Name);

         if (existingDataModel == null)
         {
            dataModel.Identity = dataObject.ModelIdentity;
            dataModel = new DataModelWriter().GetDataModel(dataModel.Identity);

            if (!dataModel.OwnerId.Equals(GlobalSettings.ServerId, StringComparison.OrdinalIgnoreCase))
            {
               dataObjectBuildForm.FormDataModels.AddUnique(dataModel);
            }
         }
         else
         {
            dataModel = existingDataModel;
         }
         DataModelFieldCollection dataModelFields = new DataModelFieldCollection();

         // The search goes depth first. A match at the top level ends the loop, but a match found
         // inside sub-fields does not stop the outer loop from going on through later top-level
         // fields.
         foreach (DataModelField dataModelField in dataModel.Data.Fields)
         {
            if (dataModelField.Identity.Id == modelObjectType)
            {
               dataModelFields.Add(dataModelField);
               break;
            }
            else if (dataModelField.SubFields.Count > 0)
            {
               this.GetListFieldFromDataModelSubFields(dataModelField.SubFields, modelObjectType, dataModelFields);
            }
         }

         FormVariable dataObjectVariable = new FormVariable();
         var existingVariable = dataObjectBuildForm.FormVariables.Find(v => v.Identity.Name == dataObjectVariableName);

         if (existingVariable == null)
         {
            dataObjectVariable.VariableType = FormVariableType.DataObject.ToString();
            dataObjectVariable.Identity = new FormVariableIdentity() { Name = dataObjectVariableName };

            DataObject obj = new DataObject()
            {
               ModelIdentity = dataObject.ModelIdentity,
               ModelObjectType = dataObject.ModelObjectType
            };

            dataObjectVariable.Value = JsonConvert.SerializeObject(obj);
            dataObjectBuildForm.FormVariables.AddOrUpdateFormVariable(dataObjectVariable);
            dataObjectBuildForm.MappedFormVariables.Add(dataObjectVariable);
         }

         // Passing null as the parent gives control names of the form variable name, "_", and the
         // field name, with no parent segment.
         this.CreateControlsForDataObjectVariable(dataObjectBuildForm, cell1, dataModelFields, null, control1, controlPostfix, controlReadOnly, ref controlCount, ref rowHeight);

         // Same keying rules as CreateControls: postfixed keys with a ContainsKey check on WFOP
         // forms, and bare ids with Dictionary.Add, which throws on a duplicate, elsewhere.
         if (this.actionDataObjectGetFields.Count > 0)
         {
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               if (!GetFieldsParametersForVariable.ContainsKey(jobVariable.Id + InputPostfix))
               {
                  this.GetFieldsParametersForVariable.Add(jobVariable.Id + InputPostfix, this.actionDataObjectGetFields);
               }
            }
            else
            {
               GetFieldsParametersForVariable.Add(jobVariable.Id, this.actionDataObjectGetFields);
            }
         }

         if (this.actionDataObjectUpdateFields.Count > 0)
         {
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               if (!UpdateFieldsParametersForVariable.ContainsKey(jobVariable.Id + OutputPostfix))
               {
                  this.UpdateFieldsParametersForVariable.Add(jobVariable.Id + OutputPostfix, this.actionDataObjectUpdateFields);
               }
            }
            else
            {
               UpdateFieldsParametersForVariable.Add(jobVariable.Id, this.actionDataObjectUpdateFields);
            }
         }
      }
      /// <summary>
      /// Creates actions for object variables.
      /// In general this function performs following steps:
      ///    1. If there are datamodel variables then:
      ///       1.1 Adds getfields_ action
      ///       1.2 Adds updatefields_ action
      ///    2. Creates onsaveactions composite action if form is WF related. Only if any saveactivity forms action exists.
      /// If there are no additional actions then empty arrays are returned and must be checked externally.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form of which actions are built if created.</param>
      /// <param name="initVariables">Init variables when form is initialized.</param>
      /// <param name="defaultLanguage">Language which will be created by default for actions generated.</param>
      /// <param name="includeSaveActivity">If true then save activity onsave action is created.</param>
      public void CreateDataObjectVariableActions(Form dataObjectBuildForm, JobVariableCollection initVariables, EventLanguage defaultLanguage, bool includeSaveActivity, Dictionary<string, FormAction> formActions)
      {
         // formActions is keyed by action name. Dictionary.Add throws if a composite's name is
         // already a key, so the dictionary must not already hold the load, submit or save
         // composites.
         ArgumentValidator.ValidateForNotNull("formActions", formActions);
         ArgumentValidator.ValidateForNotNull("dataObjectBuildForm", dataObjectBuildForm);

         // Must run after the control-building calls, because FormLoadActions builds one getfields
         // action for each variable that has an entry in GetFieldsParametersForVariable. It may
         // return the form's existing onloadactions composite instead of a new one.
         FormAction onLoadActions = this.FormLoadActions(dataObjectBuildForm, defaultLanguage, initVariables);
         formActions.Add(onLoadActions.Identity.Name, onLoadActions);

         // SubmitActions always builds a new composite, and it requires the form to already hold
         // the activitycomplete and redirComplete actions (WFOP forms) or the createnewjob and
         // redir actions (other forms).
         FormAction onSubmitActions = this.SubmitActions(dataObjectBuildForm, defaultLanguage, initVariables);
         formActions.Add(onSubmitActions.Identity.Name, onSubmitActions);

         if (includeSaveActivity)
         {
            // SaveActions requires the form to already contain actions named saveactivity and
            // redirComplete; its composite is added to the form only if the form has none yet.
            FormAction onSaveActions = this.SaveActions(dataObjectBuildForm, defaultLanguage, initVariables);
            formActions.Add(onSaveActions.Identity.Name, onSaveActions);
         }
      }

      /// <summary>
      /// Adds onLoad/getFields actions for data object variables
      /// </summary>
      public void CreateDataObjectVariableOnLoadCompositeActions(Form dataObjectBuildForm, JobVariableCollection initVariables, EventLanguage defaultLanguage, Dictionary<string, FormAction> formActions)
      {
         ArgumentValidator.ValidateForNotNull("formActions", formActions);
         // FormLoadActions runs on every call and appends the getfields summaries to the
         // composite, whether that composite is new or already on the form.
         FormAction onLoadActions = this.FormLoadActions(dataObjectBuildForm, defaultLanguage, initVariables);

         // The composite is put into formActions only when the form lookup finds no onloadactions
         // composite after FormLoadActions has run.
         if (dataObjectBuildForm.GetFormAction("onloadactions", FormActionType.CompositeAction) == null)
         {
            formActions.Add(onLoadActions.Identity.Name, onLoadActions);
         }
      }


      /// <summary>
      /// Creates getfields actions for input and output variables used on the root WF
      /// </summary>
      /// <param name="dataObjectBuildForm">Form instance to create actions for.</param>
      /// <param name="jobVariables">List of data objects variables of this form.</param>
      public void CreateDataObjectGetFieldsActionForInputOutputVariables(Form dataObjectBuildForm, JobVariableCollection jobVariables)
      {
         ArgumentValidator.ValidateForNotNull("dataObjectBuildForm", dataObjectBuildForm);
         ArgumentValidator.ValidateForNotNull("jobVariables", jobVariables);

         foreach (JobVariable var in jobVariables)
         {
            string id = var.Id;
            string modelObjectType = string.Empty;
            // The same name derivation as the getfields and updatefields builders, so the cloned
            // action's name matches the existing getfields_for_ action.
            DataObjectProcessor.ProcessPotentialField(ref id, ref modelObjectType, var.BaseVariableType);

            // WFData variables, and variables without an object type, use the processed id alone.
            if (string.IsNullOrEmpty(modelObjectType) || var.VariableType == VariableType.WFData)
            {
               this.dataObjectVariableName = id;
            }
            else
            {
               // The indexer throws KeyNotFoundException unless CreateControls has already stored
               // this object type in ModelObjectFieldName; String.Concat of one string just yields
               // that name, for example "Order" + "Items" = "OrderItems".
               string listFieldName = this.ModelObjectFieldName[modelObjectType];
               this.dataObjectVariableName = id + String.Concat(listFieldName);
            }

            // Only variables whose getfields_for_ action already exists on the form get an output
            // copy; the others are skipped.
            FormAction getFieldsAction = dataObjectBuildForm.Actions.Find(act => act.Identity.Name == "getfields_for_" + this.dataObjectVariableName);
            if (getFieldsAction != null)
            {
               FormAction action = new FormAction();
               action.Identity.Id = BinaryConverter.GenerateGuid();

               // For example "getfields_for_Order" produces a new action named
               // "getfields_for_Order_output" with a fresh GUID.
               string actionName = "getfields_for_" + dataObjectVariableName + OutputPostfix;
               action.Identity.Name = actionName;
               action.Identity.ActionType = FormActionType.GetFormVariableAction;
               action.Languages = getFieldsAction.Languages;
               action.Method = new Method();
               action.Method.Parameters = new ParameterCollection();


               foreach (Parameter getFieldsActionParameter in getFieldsAction.Method.Parameters)
               {
                  Parameter param = new Parameter();
                  param.Name = getFieldsActionParameter.Name;
                  param.Direction = getFieldsActionParameter.Direction;
                  param.Source = getFieldsActionParameter.Source;
                  // String.Replace changes every "_input" in the field text, so "Order_Name_input"
                  // becomes "Order_Name_output". A text without "_input", such as the bare
                  // variable name in the first parameter, stays the same. Field must not be null.
                  param.Field = getFieldsActionParameter.Field.Replace(InputPostfix, OutputPostfix);
                  param.SubfieldSource = getFieldsActionParameter.SubfieldSource;
                  param.Subfield = getFieldsActionParameter.Subfield;
                  param.Value = getFieldsActionParameter.Value;
                  param.Selection = getFieldsActionParameter.Selection;

                  if (getFieldsActionParameter.Member != null)
                  {
                     // Member lists are rebuilt item by item, with the same "_input" to "_output"
                     // substitution on each Field, so the copy points at the output-side table
                     // columns.
                     param.Member = new MemberCollection();

                     foreach (Member member in getFieldsActionParameter.Member)
                     {
                        Member mem = new Member();
                        mem.Source = member.Source;
                        mem.Value = member.Value;
                        mem.Field = member.Field.Replace(InputPostfix, OutputPostfix);
                        mem.Selection = member.Selection;
                        mem.Index = member.Index;

                        param.Member.Add(mem);
                     }
                  }

                  action.Method.Parameters.Add(param);
               }

               // The cloned action is added to the form without a check for an existing action of
               // the same name.
               dataObjectBuildForm.Actions.Add(action);

               // The summary is appended to the onloadactions composite; the form must contain an
               // onloadactions action that is a CompositeAction, or the lookup and cast that
               // follow throw.
               FormActionSummary summary = new FormActionSummary();
               summary.Identity = action.Identity;

               (dataObjectBuildForm.Actions.Find(item => item.Identity.Name == "onloadactions") as CompositeAction).Actions.Add(summary);
            }
         }
      }

      #region Find unused instances

      /// <summary>
      /// Returns list of actions that are not used in the form.
      /// This function is used when data objects fields are changed and wizard re-run with the same form instance.
      /// <param name="form">Instance of form to find unused actions of data objects.</param>
      /// <returns>Find and return unused actions of data objects.</returns>
      /// </summary>
      public FormActionCollection FindUnusedDataObjectActions(Form form)
      {
         ArgumentValidator.ValidateForNotNull("form", form);

         // Matches variables by comparing the text of VariableType with the DataObject enum name.
         var dataObjectVariables = form.FormVariables.FindAll(vars => vars.VariableType.ToString() == FormVariableType.DataObject.ToString());
         FormActionCollection unusedActions = new FormActionCollection();

         foreach (var variable in dataObjectVariables)
         {
            // Overwrites the shared dataObjectVariableName with the name derived from each form
            // variable, so later parameter building sees the last value set here.
            dataObjectVariableName = GetDataObjectVariableName(variable.Identity.Name);

            String actionName = "getfields_for_" + dataObjectVariableName;
            FormAction action = form.Actions.Find(item => item.Identity.Name == actionName);

            if (action != null)
            {
               // A getfields_for_ action and an updatefields_for_ action are looked up for each
               // variable, and whichever exist are collected.
               unusedActions.Add(action);
            }

            actionName = "updatefields_for_" + dataObjectVariableName;
            FormAction action2 = form.Actions.Find(item => item.Identity.Name == actionName);

            if (action2 != null)
            {
               unusedActions.Add(action2);
            }

            // The loop stops after the first variable that yields any action, so the result holds
            // the actions of one variable at most; a form with no matches gives an empty
            // collection.
            if (unusedActions.Count > 0)
            {
               break;
            }
         }

         return unusedActions;
      }

      #endregion

      #endregion

      #region Private Methods

      #region Add Fields Methods

      /// <summary>
      /// Creates controls for data object variable. Data model can be sticked to form variable or to the datamodel data fields.
      /// The first case goes if WFOP and Tasks result forms and the second if Task.
      /// Reason for first is inheriting from previous form and second is that new data model is set for each new task.
      /// </summary>
      private void CreateControlsForDataObjectVariable(Form dataObjectBuildForm, Cell cell1, DataModelFieldCollection dataModelFields, DataModelField dataModelField, FormControl control1, string controlPostfix, bool controlReadOnly, ref int controlCount, ref double rowHeight)
      {
         // Both collections are replaced rather than cleared, so references that CreateControls
         // stored in the dictionaries for earlier variables keep their contents.
         this.actionDataObjectGetFields = new ParameterCollection();
         this.actionDataObjectUpdateFields = new ParameterCollection();

         string parentFieldId = null;
         string parentFieldName = null;

         if (dataModelField != null)
         {
            parentFieldId = dataModelField.Identity.Id;
            parentFieldName = dataModelField.Identity.Name;
         }

         // String, Number and Date increment controlCount here after the call, and Boolean
         // increments it inside AddBooleanField. Fields String, Boolean and Number therefore get
         // TabIndex 0, 1 and 2, and controlCount ends at 3. Object and ListString add nothing to
         // the count themselves, and types that are not listed produce no control.
         foreach (DataModelField field in dataModelFields)
         {
            switch (field.Type)
            {
               case DataModelFieldType.String:
                  {
                     this.AddTextField(dataObjectBuildForm, control1, cell1, field, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     controlCount++;
                     break;
                  }
               case DataModelFieldType.Boolean:
                  {
                     this.AddBooleanField(dataObjectBuildForm, control1, cell1, field, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     break;
                  }
               case DataModelFieldType.Number:
                  {
                     this.AddNumberField(dataObjectBuildForm, control1, cell1, field, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     controlCount++;
                     break;
                  }
               case DataModelFieldType.Date:
                  {
                     this.AddDateField(dataObjectBuildForm, control1, cell1, field, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     controlCount++;
                     break;
                  }
               case DataModelFieldType.Object:
                  {
                     this.AddObjectField(dataObjectBuildForm, control1, cell1, field, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     break;
                  }
               case DataModelFieldType.ListString:
                  {
                     this.AddListField(dataObjectBuildForm, control1, cell1, field, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref controlCount, ref rowHeight);
                     break;
                  }
            }
         }
      }

      /// <summary>
      /// Creates text box control and populates it with its settings.
      /// </summary>
      private void AddTextField(Form dataObjectBuildForm, FormControl control1, Cell cell1, DataModelField field, string parentFieldId, string parentFieldName, string controlPostfix, bool controlReadOnly, ref double rowHeight, ref int controlCount)
      {
         // When control1 is non-null this method creates no control and no parameters.
         FormControl control = null;

         if (control1 == null)
         {
            // A drop-down is used only when display properties exist and their string control type
            // is DropDown; otherwise a text box is built. Non-null display properties must carry
            // StringVariableDisplayProperties.
            if (field.FieldDisplayProperties == null ||
               field.FieldDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
            {
               TextBoxControl textBox = new TextBoxControl();

               control = (TextBoxControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.TextBox);
               // Example: parent "Address" and field "Zip Code" give "Address_Zip Code", then
               // "Address_ZipCode" after spaces are removed. With variable "Order" and postfix
               // "_input" on a WFOP form the result is "Order_Address_ZipCode_input"; on other
               // forms it is "Order_Address_ZipCode".
               control.Name = SetUniqueName(parentFieldName, field.Identity.Name);
               control.Name = control.Name.Replace(" ", string.Empty);
               if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
               {
                  control.Name = String.Concat(dataObjectVariableName, "_", control.Name, controlPostfix);
               }
               else
               {
                  control.Name = String.Concat(dataObjectVariableName, "_", control.Name);
               }

               control.IsAutoGenerated = true;


               textBox = control as TextBoxControl;
               textBox.Label = CreateLabel(dataObjectBuildForm, field.Identity, parentFieldName);
               // rowHeight grows by the height the factory gave the text box.
               rowHeight += textBox.Height;
               textBox.ReadOnly = controlReadOnly;
               if (field.FieldDisplayProperties != null)
               {
                  SetDisplayPropertiesForString(field.FieldDisplayProperties, textBox);
               }

               cell1.CellControls.Add(textBox);
               // TabIndex takes the current controlCount; the caller increments it afterwards, so
               // the next control gets the next index.
               textBox.TabIndex = controlCount;
               // The width is fixed at 300 after the control is placed in the cell, and this value
               // is what SetFormControlLayoutAndWidth receives below.
               control.Width = 300;
            }
            else
            {
               control = (DropDownListControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.DropDownList);
               control.Name = SetUniqueName(parentFieldName, field.Identity.Name);
               control.Name = control.Name.Replace(" ", string.Empty);
               if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
               {
                  control.Name = String.Concat(dataObjectVariableName, "_", control.Name, controlPostfix);
               }
               else
               {
                  control.Name = String.Concat(dataObjectVariableName, "_", control.Name);
               }

               // This branch sets neither ReadOnly, IsAutoGenerated nor a width, so the drop-down
               // keeps the factory's values for these.
               DropDownListControl dropdown = control as DropDownListControl;
               dropdown.Label = CreateLabel(dataObjectBuildForm, field.Identity, parentFieldName);
               dropdown.ShowLabel = true;
               rowHeight += dropdown.Height;
               if (field.FieldDisplayProperties != null)
               {
                  SetDisplayPropertiesForDropDown(field.FieldDisplayProperties, dropdown);
               }

               cell1.CellControls.Add(dropdown);
               dropdown.TabIndex = controlCount;
            }

            SetFormControlLayoutAndWidth(control, dataObjectBuildForm.FormLayout, control.Width);

            // The parameter key joins the parent and field ids: parent "f1" and field "f2" give
            // "f1_f2", which CreateGetDataObjectFieldParameter turns into the Subfield
            // "Order_f1_f2".
            string fieldId = string.Empty;
            if (String.IsNullOrEmpty(parentFieldId))
            {
               fieldId = field.Identity.Id;
            }
            else
            {
               fieldId = parentFieldId + "_" + field.Identity.Id;
            }

            // An empty postfix adds both a get and an update parameter, "_input" adds only a get
            // parameter, and "_output" adds a get parameter and an update parameter.
            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(InputPostfix))
            {
               actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
            }

            // With an empty postfix the get parameter was already added just above, so the lookup
            // by control name finds it and only the update parameter is added.
            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(OutputPostfix))
            {
               //Checking if it is already added in inputFields action
               if (actionDataObjectGetFields.Find(param => param.Field == control.Name) == null)
               {
                  actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
               }

               actionDataObjectUpdateFields.Add(this.CreateUpdateDataObjectFieldParameter(fieldId, control.Name));
            }

            // Registers the mapped form variable for this field; the name uses the field's own id,
            // not the parent-joined fieldId.
            this.AddOrUpdateMappedFormVariable(field.Identity, dataObjectBuildForm);
         }
      }
      /// <summary>
      /// Creates checkbox control and populates it with its settings.
      /// </summary>
      private void AddBooleanField(Form dataObjectBuildForm, FormControl control1, Cell cell1, DataModelField field, string parentFieldId, string parentFieldName, string controlPostfix, bool controlReadOnly, ref double rowHeight, ref int controlCount)
      {
         FormControl control = null;

         if (control1 == null)
         {
            // As in the other Add methods, nothing is built when control1 is non-null, though
            // controlCount is still incremented at the end.
            control = (CheckBoxControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.CheckBox);
            control.Name = SetUniqueName(parentFieldName, field.Identity.Name);
            control.Name = control.Name.Replace(" ", string.Empty);
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name, controlPostfix);
            }
            else
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name);
            }

            control.IsAutoGenerated = true;

            CheckBoxControl checkBoxControl = control as CheckBoxControl;
            checkBoxControl.Label = CreateLabel(dataObjectBuildForm, field.Identity, parentFieldName);
            rowHeight += checkBoxControl.Height;
            checkBoxControl.ReadOnly = controlReadOnly;
            // New checkboxes always start unchecked, whatever the data.
            checkBoxControl.IsChecked = false;
            // Layout receives the checkbox width before it is set to 300 two lines later.
            SetFormControlLayoutAndWidth(checkBoxControl, dataObjectBuildForm.FormLayout, checkBoxControl.Width);
            cell1.CellControls.Add(checkBoxControl);
            checkBoxControl.TabIndex = controlCount;
            control.Width = 300;

            string fieldId = string.Empty;
            if (String.IsNullOrEmpty(parentFieldId))
            {
               fieldId = field.Identity.Id;
            }
            else
            {
               fieldId = parentFieldId + "_" + field.Identity.Id;
            }

            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(InputPostfix))
            {
               actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
            }

            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(OutputPostfix))
            {
               //Checking if it is already added in inputFields action
               if (actionDataObjectGetFields.Find(param => param.Field == control.Name) == null)
               {
                  actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
               }

               actionDataObjectUpdateFields.Add(this.CreateUpdateDataObjectFieldParameter(fieldId, control.Name));
            }
            this.AddOrUpdateMappedFormVariable(field.Identity, dataObjectBuildForm);
         }
         // The Boolean count is incremented here rather than in the calling switch, and this
         // happens even when no control was created.
         controlCount++;
      }
      /// <summary>
      /// Creates number control and populates it with its settings.
      /// </summary>
      private void AddNumberField(Form dataObjectBuildForm, FormControl control1, Cell cell1, DataModelField field, string parentFieldId, string parentFieldName, string controlPostfix, bool controlReadOnly, ref double rowHeight, ref int controlCount)
      {
         FormControl control = null;

         if (control1 == null)
         {
            TextBoxControl textBox = new TextBoxControl();

            // Numbers use a text box control whose field type is set below, not a dedicated number
            // control.
            control = (TextBoxControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.TextBox);
            control.Name = SetUniqueName(parentFieldName, field.Identity.Name);
            control.Name = control.Name.Replace(" ", string.Empty);
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name, controlPostfix);
            }
            else
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name);
            }

            control.IsAutoGenerated = true;

            textBox = control as TextBoxControl;
            textBox.Label = CreateLabel(dataObjectBuildForm, field.Identity, parentFieldName);
            rowHeight += textBox.Height;
            textBox.ReadOnly = controlReadOnly;
            cell1.CellControls.Add(textBox);
            textBox.TabIndex = controlCount;
            control.Width = 300;

            // A DecimalPrecision of 2 gives a Decimal text box that allows decimals; 0 or less
            // gives an Integer box. The precision value is copied in either case.
            if (field.DecimalPrecision > 0)
            {
               textBox.FieldType = FieldTypesTextBox.Decimal;
               textBox.AllowDecimals = true;
            }
            else
            {
               textBox.FieldType = FieldTypesTextBox.Integer;
            }

            textBox.DecimalPrecision = field.DecimalPrecision;

            if (field.FieldDisplayProperties != null)
            {
               // Min and max are copied only when they are non-empty, so the control keeps its
               // defaults otherwise.
               if (!String.IsNullOrEmpty(field.FieldDisplayProperties.MinValue))
               {
                  textBox.MinValue = field.FieldDisplayProperties.MinValue;
               }

               if (!String.IsNullOrEmpty(field.FieldDisplayProperties.MaxValue))
               {
                  textBox.MaxValue = field.FieldDisplayProperties.MaxValue;
               }
            }

            SetFormControlLayoutAndWidth(control, dataObjectBuildForm.FormLayout, control.Width);

            string fieldId = string.Empty;
            if (String.IsNullOrEmpty(parentFieldId))
            {
               fieldId = field.Identity.Id;
            }
            else
            {
               fieldId = parentFieldId + "_" + field.Identity.Id;
            }

            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(InputPostfix))
            {
               actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
            }

            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(OutputPostfix))
            {
               //Checking if it is already added in inputFields action
               if (actionDataObjectGetFields.Find(param => param.Field == control.Name) == null)
               {
                  actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
               }

               actionDataObjectUpdateFields.Add(this.CreateUpdateDataObjectFieldParameter(fieldId, control.Name));
            }

            this.AddOrUpdateMappedFormVariable(field.Identity, dataObjectBuildForm);
         }
      }
      /// <summary>
      /// Creates date control and populates it with its settings.
      /// </summary>
      private void AddDateField(Form dataObjectBuildForm, FormControl control1, Cell cell1, DataModelField field, string parentFieldId, string parentFieldName, string controlPostfix, bool controlReadOnly, ref double rowHeight, ref int controlCount)
      {
         FormControl control = null;

         if (control1 == null)
         {
            control = (CalendarControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.Calendar);
            control.Name = SetUniqueName(parentFieldName, field.Identity.Name);
            control.Name = control.Name.Replace(" ", string.Empty);
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name, controlPostfix);
            }
            else
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name);
            }

            control.IsAutoGenerated = true;
            // For calendars the width is set to 300 before layout, so SetFormControlLayoutAndWidth
            // receives 300.
            control.Width = 300;

            CalendarControl calendar = control as CalendarControl;
            calendar.Label = CreateLabel(dataObjectBuildForm, field.Identity, parentFieldName);
            calendar.ShowLabel = true;
            calendar.ReadOnly = controlReadOnly;

            if (field.FieldDisplayProperties != null)
            {
               // MinDate and MaxDate are copied whenever display properties exist, without the
               // emptiness check used for number limits.
               calendar.MinDate = field.FieldDisplayProperties.MinDate;
               calendar.MaxDate = field.FieldDisplayProperties.MaxDate;
            }

            // The calendar's default value may be null, so an empty date is allowed.
            calendar.DefaultValue.AllowNulls = true;

            SetFormControlLayoutAndWidth(calendar, dataObjectBuildForm.FormLayout, (calendar as FormControl).Width);
            // rowHeight grows after layout has been applied, so it uses the height the calendar
            // has at that point.
            rowHeight += calendar.Height;
            cell1.CellControls.Add(calendar);
            calendar.TabIndex = controlCount;

            string fieldId = string.Empty;
            if (String.IsNullOrEmpty(parentFieldId))
            {
               fieldId = field.Identity.Id;
            }
            else
            {
               fieldId = parentFieldId + "_" + field.Identity.Id;
            }

            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(InputPostfix))
            {
               actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
            }

            if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(OutputPostfix))
            {
               //Checking if it is already added in inputFields action
               if (actionDataObjectGetFields.Find(param => param.Field == control.Name) == null)
               {
                  actionDataObjectGetFields.Add(this.CreateGetDataObjectFieldParameter(fieldId, control.Name));
               }

               actionDataObjectUpdateFields.Add(this.CreateUpdateDataObjectFieldParameter(fieldId, control.Name));
            }

            this.AddOrUpdateMappedFormVariable(field.Identity, dataObjectBuildForm);
         }
      }
      /// <summary>
      /// Adds nested controls for the object and populates it with controls settings.
      /// </summary>
      private void AddObjectField(Form dataObjectBuildForm, FormControl control1, Cell cell1, DataModelField field, string parentFieldId, string parentFieldName, string controlPostfix, bool controlReadOnly, ref double rowHeight, ref int controlCount)
      {
         // The prefixes build up with each nesting level: top-level object "addr" gives "addr",
         // and an object "geo" inside it gives "addr_geo". Names build up the same way, for
         // example "Address_Geo".
         if (string.IsNullOrEmpty(parentFieldId))
         {
            parentFieldId = field.Identity.Id;
         }
         else
         {
            parentFieldId = parentFieldId + "_" + field.Identity.Id;
         }

         // parentFieldId and parentFieldName are by-value parameters, so the longer prefixes reach
         // only this object's sub-fields and not its siblings.
         if (string.IsNullOrEmpty(parentFieldName))
         {
            parentFieldName = field.Identity.Name;
         }
         else
         {
            parentFieldName = parentFieldName + "_" + field.Identity.Name;
         }

         // The same dispatch and controlCount rules as CreateControlsForDataObjectVariable,
         // applied to the sub-fields; nested objects recurse with the longer prefix.
         foreach (DataModelField dataModelField in field.SubFields)
         {
            switch (dataModelField.Type)
            {
               case DataModelFieldType.String:
                  {
                     this.AddTextField(dataObjectBuildForm, control1, cell1, dataModelField, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     controlCount++;
                     break;
                  }
               case DataModelFieldType.Boolean:
                  {
                     this.AddBooleanField(dataObjectBuildForm, control1, cell1, dataModelField, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     break;
                  }
               case DataModelFieldType.Number:
                  {
                     this.AddNumberField(dataObjectBuildForm, control1, cell1, dataModelField, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     controlCount++;
                     break;
                  }
               case DataModelFieldType.Date:
                  {
                     this.AddDateField(dataObjectBuildForm, control1, cell1, dataModelField, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     controlCount++;
                     break;
                  }
               case DataModelFieldType.Object:
                  {
                     this.AddObjectField(dataObjectBuildForm, control1, cell1, dataModelField, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref rowHeight, ref controlCount);
                     break;
                  }
               case DataModelFieldType.ListString:
                  {
                     this.AddListField(dataObjectBuildForm, control1, cell1, dataModelField, parentFieldId, parentFieldName, controlPostfix, controlReadOnly, ref controlCount, ref rowHeight);
                     break;
                  }
            }
         }
      }

      /// <summary>
      /// Builds a table for a list field. Nothing is created when control1 is non-null, and the
      /// table is placed in the cell only if at least one sub-field becomes a column.
      /// </summary>
      private void AddListField(Form dataObjectBuildForm, FormControl control1, Cell cell1, DataModelField field, string parentFieldId, string parentFieldName, string controlPostfix, Boolean controlReadOnly, ref int controlCount, ref double rowHeight)
      {
         FormControl control = null;
         if (control1 == null)
         {
            // The table name follows the same rule as the other controls: variable name, "_", the
            // parent and field names without spaces, plus the postfix on WFOP forms.
            control = (TableControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.Table);
            control.Name = this.SetUniqueName(parentFieldName, field.Identity.Name);
            control.Name = control.Name.Replace(" ", String.Empty);

            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name, controlPostfix);
            }
            else
            {
               control.Name = String.Concat(dataObjectVariableName, "_", control.Name);
            }

            control.IsAutoGenerated = true;
            control.Width = 300;
            TableControl table = control as TableControl;

            table.Columns = new TableControlColumnCollection();
            // Read Only property is described with short on UI, so this value must be converted in advance.
            table.ReadOnly = Convert.ToInt16(controlReadOnly);

            if (dataObjectBuildForm.FormLayout == FormLayout.Freeform)
            {
               control.PercentageWidth = 100;
            }

            // Fills the table's columns and returns one binding member per column; the members
            // link form-variable sub-fields to table cells.
            MemberCollection outMember = this.AddTableColumns(table, field);

            // With no usable columns (only Object or ListString sub-fields, or none), no label,
            // table or parameters are added.
            if (outMember.Count > 0)
            {
               SetFormControlLayoutAndWidth(table, dataObjectBuildForm.FormLayout, (table as FormControl).Width);
               rowHeight += table.Height;

               // The label is added to the cell before the table, so it comes first in the cell's
               // control order.
               LabelControl tableLabel = CreateLabel(dataObjectBuildForm, field.Identity, parentFieldName);

               cell1.CellControls.Add(tableLabel);

               cell1.CellControls.Add(table);
               table.TabIndex = controlCount;
               // A read-only table disables adding, modifying and deleting rows and hides the
               // delete button; an editable one enables all four.
               table.Add = !controlReadOnly;
               table.Modify = !controlReadOnly;
               table.ShowDeleteButton = !controlReadOnly;
               table.Delete = !controlReadOnly;
               // Height and width are fixed after rowHeight was increased, so rowHeight counts the
               // earlier height rather than 400, and PercentageWidth 100 applies to every layout.
               table.Height = 400;
               table.PercentageWidth = 100;

               string fieldId = string.Empty;
               if (String.IsNullOrEmpty(parentFieldId))
               {
                  fieldId = field.Identity.Id;
               }
               else
               {
                  fieldId = parentFieldId + "_" + field.Identity.Id;
               }

               // List parameters carry the column members, so a get action fills every column of
               // the table, not only a single value.
               if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(InputPostfix))
               {
                  Parameter actionGetList = this.CreateGetDataObjectFieldParameter(fieldId, control.Name);
                  actionGetList.Member = new MemberCollection();
                  actionGetList.Member.AddRange(outMember);
                  actionDataObjectGetFields.Add(actionGetList);
               }

               if (String.IsNullOrEmpty(controlPostfix) || controlPostfix.Contains(OutputPostfix))
               {
                  //Checking if it is already added in inputFields action
                  Parameter actionGetList = null;
                  if (actionDataObjectGetFields.Find(param => param.Field == control.Name) == null)
                  {
                     actionGetList = this.CreateGetDataObjectFieldParameter(fieldId, control.Name);
                     actionGetList.Member = new MemberCollection();
                     actionGetList.Member.AddRange(outMember);
                     actionDataObjectGetFields.Add(actionGetList);
                  }

                  // The list update parameter has the same direction as a get parameter (Form
                  // field, FormVariable subfield), unlike CreateUpdateDataObjectFieldParameter,
                  // which swaps them; it also carries the column members.
                  actionGetList = this.CreateUpdateDataObjectFieldListParameter(fieldId, control.Name);
                  actionGetList.Member = new MemberCollection();
                  actionGetList.Member.AddRange(outMember);
                  actionDataObjectUpdateFields.Add(actionGetList);
               }
            }
         }
      }
      /// <summary>
      /// This method adds columns for table and its valid references.
      /// </summary>
      private MemberCollection AddTableColumns(TableControl tableCtrl, DataModelField field)
      {
         // Each column gets a fresh GUID and the sub-field's display name as both name and title,
         // with fixed widths.
         MemberCollection outMember = new MemberCollection();
         foreach (DataModelField subField in field.SubFields)
         {
            bool addColumn = true;

            TableControlColumn column = new TableControlColumn();

            column.Identity = new TableControlColumnIdentity()
            {
               Id = BinaryConverter.GenerateGuid()
            };
            column.DisplayName = subField.Identity.DisplayName;
            column.Title = subField.Identity.DisplayName;
            column.PercentageWidth = 20;
            column.Width = 100;
            column.Visible = true;

            switch (subField.Type)
            {
               case DataModelFieldType.String:
                  {
                     column.DataType = TableColumnDataType.String.ToString();
                     column.ControlType = TableColumnControlType.String.ToString();
                     break;
                  }
               case DataModelFieldType.Boolean:
                  {
                     column.DataType = TableColumnDataType.Boolean.ToString();
                     column.ControlType = TableColumnControlType.Boolean.ToString();
                     break;
                  }
               case DataModelFieldType.Number:
                  {
                     column.DataType = TableColumnDataType.Number.ToString();
                     // Number columns are edited as text and keep the sub-field's decimal
                     // precision.
                     column.ControlType = TableColumnControlType.String.ToString();
                     column.DecimalPrecision = subField.DecimalPrecision;
                     break;
                  }
               case DataModelFieldType.Date:
                  {
                     column.DataType = TableColumnDataType.Date.ToString();
                     column.ControlType = TableColumnControlType.Calendar.ToString();
                     break;
                  }
               // Nested objects and lists cannot be shown as table columns, so these sub-fields
               // are skipped.
               case DataModelFieldType.Object:
               case DataModelFieldType.ListString:
                  {
                     addColumn = false;
                     break;
                  }
            }

            if (addColumn)
            {
               // Example: variable "Order", list field id "items", sub-field id "qty" give the
               // value "Order_items_qty"; table "Order_Items" and display name "Quantity" give the
               // control id "Order_Items.Quantity". The value uses the list field's own id, not
               // the parent-joined id.
               string value = string.Format(CultureInfo.InvariantCulture, @"{0}_{1}_{2}", dataObjectVariableName, field.Identity.Id, subField.Identity.Id);
               string controlId = tableCtrl.Name + "." + subField.Identity.DisplayName;

               Member member = this.GetTableColumnMember(value, controlId);
               outMember.Add(member);

               tableCtrl.Columns.Add(column);
            }
         }

         return outMember;
      }
      /// <summary>
      /// Gets member for table column
      /// </summary>
      private Member GetTableColumnMember(string value, string controlId)
      {
         // Members always read from the form at index 0 with selection off; only the value and the
         // field differ between columns.
         return new Member()
         {
            Source = "Form",
            Value = value,
            Field = controlId,
            Selection = false,
            Index = 0
         };
      }
      /// <summary>
      /// Sets unique name for control.
      /// </summary>
      private string SetUniqueName(string parentFieldName, string fieldName)
      {
         // Without a parent the field name is used alone; otherwise parent and field are joined
         // with "_". Spaces are kept here and removed by the callers for control names.
         if (string.IsNullOrEmpty(parentFieldName))
         {
            return String.Concat(fieldName);
         }

         return parentFieldName + "_" + fieldName;
      }

      #endregion

      #region Actions Methods

      /// <summary>
      /// Creates update data object actions for each variable. These actions are added to the Event list.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form in which actions are created.</param>
      /// <param name="defaultLanguage">Default language for actions.</param>
      /// <param name="initVariables">Init variables of the form.</param>
      /// <returns>Variables of data objects which actions are created.</returns>
      private FormActionSummaryCollection AddUpdateDataObjectFieldsAction(Form dataObjectBuildForm, EventLanguage defaultLanguage, JobVariableCollection initVariables)
      {
         // variable for returning created actions
         FormActionSummaryCollection returnActions = new FormActionSummaryCollection();

         // foreach init variable which is a data object variable, created updatefields action and added it to event's list
         // and to the returned actions list
         foreach (var var in initVariables.FindAll(x => x.VariableType == VariableType.DataObject || x.VariableType == VariableType.WFData))
         {
            // Only DataObject and WFData init variables that CreateControls stored update
            // parameters for, under either the bare or the "_output" key, get an action.
            if (UpdateFieldsParametersForVariable.ContainsKey(var.Id) || UpdateFieldsParametersForVariable.ContainsKey(var.Id + OutputPostfix))
            {
               string id = var.Id;
               string modelObjectType = string.Empty;
               // The name derivation is the same as in AddGetDataObjectFieldsAction, so the
               // getfields and updatefields actions of one variable share a suffix.
               DataObjectProcessor.ProcessPotentialField(ref id, ref modelObjectType, var.BaseVariableType);

               if (string.IsNullOrEmpty(modelObjectType) || var.VariableType == VariableType.WFData)
               {
                  this.dataObjectVariableName = id;
               }
               else
               {
                  // Throws KeyNotFoundException if CreateControls never registered this object
                  // type in ModelObjectFieldName.
                  string listFieldName = this.ModelObjectFieldName[modelObjectType];
                  this.dataObjectVariableName = id + String.Concat(listFieldName);
               }

               FormAction action = null;

               action = new FormAction();
               action.Identity.Id = BinaryConverter.GenerateGuid();

               string actionName = "updatefields_for_" + dataObjectVariableName;
               action.Identity.Name = actionName;
               // The update action uses the same action type as the get action; the operation
               // parameter added below tells the two apart.
               action.Identity.ActionType = FormActionType.GetFormVariableAction;
               action.Method = new Method();

               ParameterCollection updateFieldsMethodParameters = new ParameterCollection();

               // Parameter order is fixed: the form-variable parameter, then the operation
               // parameter, then the stored field parameters. The first parameter reads
               // dataObjectVariableName, which was set just above.
               updateFieldsMethodParameters.Add(this.CreateDataObjectFormVariableParameter());
               updateFieldsMethodParameters.Add(this.CreateDataObjectOperationParameter((short)DataObjectOperationType.UpdateFormVariable));


               // The key chosen must match the one used when the parameters were stored. A key
               // present only in the other form (bare versus "_output") makes the indexer throw
               // KeyNotFoundException, for example when the form type differs from the one used
               // during CreateControls.
               if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
               {
                  updateFieldsMethodParameters.AddRange(UpdateFieldsParametersForVariable[var.Id + OutputPostfix]);
               }
               else
               {
                  updateFieldsMethodParameters.AddRange(UpdateFieldsParametersForVariable[var.Id]);
               }

               action.Method.Parameters = updateFieldsMethodParameters;

               action.Languages = new EventLanguageCollection();
               action.Languages.Add(defaultLanguage);

               // The action is put on the form only if no action with this name and type exists
               // yet.
               if (dataObjectBuildForm.GetFormAction(actionName, FormActionType.GetFormVariableAction) == null)
               {
                  dataObjectBuildForm.Actions.Add(action);
               }

               // A summary of the new action is returned whether or not the action was added to
               // the form.
               FormActionSummary returnAction = new FormActionSummary();
               returnAction.Identity = action.Identity;
               returnActions.Add(returnAction);
            }
         }

         return returnActions;
      }

      /// <summary>
      /// Creates get fields data object actions for each variable. These actions are added to the Event list.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form in which actions are created.</param>
      /// <param name="defaultLanguage">Default language for actions.</param>
      /// <param name="initVariables">Init variables of the form.</param>
      /// <returns>Variables of data objects which actions are created.</returns>
      private FormActionSummaryCollection AddGetDataObjectFieldsAction(Form dataObjectBuildForm, EventLanguage defaultLanguage, JobVariableCollection initVariables)
      {
         // variable for returning created actions
         FormActionSummaryCollection returnActions = new FormActionSummaryCollection();
         

         // foreach init variable which is a data object variable, created getdatafield action and added it to event's list
         // and to the returned actions list
         foreach (var var in initVariables.FindAll(x => x.VariableType == VariableType.DataObject || x.VariableType == VariableType.WFData))
         {
            // Mirrors AddUpdateDataObjectFieldsAction, using the get dictionary and "_input" as
            // the WFOP key suffix.
            if (GetFieldsParametersForVariable.ContainsKey(var.Id) || GetFieldsParametersForVariable.ContainsKey(var.Id + InputPostfix))
            {
               string id = var.Id;
               string modelObjectType = string.Empty;
               DataObjectProcessor.ProcessPotentialField(ref id, ref modelObjectType, var.BaseVariableType);

               if (String.IsNullOrEmpty(modelObjectType) || var.VariableType == VariableType.WFData)
               {
                  this.dataObjectVariableName = id;
               }
               else
               {
                  // Throws KeyNotFoundException unless CreateControls stored this object type
                  // first.
                  string listFieldName = this.ModelObjectFieldName[modelObjectType];
                  this.dataObjectVariableName = id + String.Concat(listFieldName);
               }

               FormAction action = null;

               action = new FormAction();
               action.Identity.Id = BinaryConverter.GenerateGuid();

               string actionName = "getfields_for_" + dataObjectVariableName;
               action.Identity.Name = actionName;
               action.Identity.ActionType = FormActionType.GetFormVariableAction;
               action.Method = new Method();

               ParameterCollection getFieldsMethodParameters = new ParameterCollection();

               getFieldsMethodParameters.Add(this.CreateDataObjectFormVariableParameter());
               // The GetFormVariable operation code is what distinguishes this action from the
               // updatefields action, which has the same action type.
               getFieldsMethodParameters.Add(this.CreateDataObjectOperationParameter((short)DataObjectOperationType.GetFormVariable));

               if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
               {
                  // On WFOP forms only the "_input" key is read; an entry stored under the bare id
                  // alone makes this indexer throw.
                  getFieldsMethodParameters.AddRange(GetFieldsParametersForVariable[var.Id + InputPostfix]);
               }
               else
               {
                  getFieldsMethodParameters.AddRange(GetFieldsParametersForVariable[var.Id]);
               }

               action.Method.Parameters = getFieldsMethodParameters;

               action.Languages = new EventLanguageCollection();
               action.Languages.Add(defaultLanguage);

               // Repeated runs keep the first action with this name and type on the form, but
               // still return a summary.
               if (dataObjectBuildForm.GetFormAction(actionName, FormActionType.GetFormVariableAction) == null)
               {
                  dataObjectBuildForm.Actions.Add(action);
               }

               FormActionSummary returnAction = new FormActionSummary();
               returnAction.Identity = action.Identity;
               returnActions.Add(returnAction);
            }
         }

         return returnActions;
      }

      /// <summary>
      /// Creates data object form variable parameter. Useful in many actions.
      /// </summary>
      /// <returns>Data object form variable.</returns>
      private Parameter CreateDataObjectFormVariableParameter()
      {
         // Field takes dataObjectVariableName at call time, so callers must set that field before
         // building the parameter.
         return new Parameter
         {
            Direction = "in",
            Source = "FormVariable",
            Field = this.dataObjectVariableName,
            SubfieldSource = string.Empty,
            Subfield = string.Empty,
            Name = "dataObjectVariable",
            Selection = false
         };
      }

      /// <summary>
      /// Creates data object operation parameter.
      /// </summary>
      /// <param name="operationType">Type of an operation.</param>
      /// <returns>Data object operation parameter.</returns>
      private Parameter CreateDataObjectOperationParameter(short operationType)
      {
         // The value is the numeric code of the operation written as an invariant-culture decimal
         // string, with the Inline source.
         return new Parameter
         {
            Direction = "in",
            Source = "Inline",
            Field = string.Empty,
            Value = operationType.ToString(CultureInfo.InvariantCulture),
            SubfieldSource = string.Empty,
            Subfield = string.Empty,
            Name = "operation",
            Selection = false
         };
      }

      /// <summary>
      /// Create hard coded fields for data object's get fields method for control.
      /// </summary>
      /// <param name="controlId">ID of control that has name for parameter Subfield.</param>
      /// <param name="controlName">Control name is needed for parameter Field.</param>
      /// <returns>Hard coded get fields for data object parameter</returns>
      private Parameter CreateGetDataObjectFieldParameter(string controlId, string controlName)
      {
         // Get direction: the control named in Field is filled from the form-variable sub-field
         // "name_fieldId", for example Subfield "Order_f1_f2".
         return new Parameter
         {
            Direction = "in",
            Source = "Form",
            Field = controlName,
            SubfieldSource = "FormVariable",
            Subfield = this.dataObjectVariableName + "_" + controlId,
            Selection = false
         };
      }

      /// <summary>
      /// Create hard coded fields for data object's update fields method for control.       
      /// </summary>
      /// <param name="controlId">ID of control that has name for parameter Field.</param>
      /// <param name="controlName">Control name is needed for parameter Subfield.</param>
      /// <returns>Hard coded update fields for data object parameter</returns>
      private Parameter CreateUpdateDataObjectFieldParameter(string controlId, string controlName)
      {
         // Update direction swaps the roles: the form-variable sub-field "name_fieldId" is the
         // Field, and the control name becomes the Subfield.
         return new Parameter
         {
            Direction = "in",
            Source = "FormVariable",
            Field = dataObjectVariableName + "_" + controlId,
            SubfieldSource = "Form",
            Subfield = controlName,
            Selection = false
         };
      }

      /// <summary>
      /// Create hard coded fields for data object's update fields method for control.       
      /// </summary>
      /// <param name="controlId">ID of control that has name for parameter Subfield.</param>
      /// <param name="controlName">Control name is needed for parameter Field.</param>
      /// <returns>Hard coded update fields for list data object parameter</returns>
      private Parameter CreateUpdateDataObjectFieldListParameter(string controlId, string controlName)
      {
         // Same shape as the get parameter; the list members attached by AddListField carry the
         // column bindings.
         return new Parameter
         {
            Direction = "in",
            Source = "Form",
            Field = controlName,
            SubfieldSource = "FormVariable",
            Subfield = dataObjectVariableName + "_" + controlId,
            Selection = false
         };
      }

      /// <summary>
      /// If not existing then new mapped variable is added to form.
      /// </summary>
      /// <param name="field">Data model field of new added variable to be mapped.</param>
      /// <param name="createNewJobForm">Form instance that mapped varaible is added.</param>
      private void AddOrUpdateMappedFormVariable(DataModelFieldIdentity field, Form createNewJobForm)
      {
         // Example: variable "Order", field id "f2", field name "Zip Code" give the name
         // "Order¬f2¬Zip Code". A second call with the same name goes through
         // AddOrUpdateFormVariable on the mapped variables.
         FormVariable mappedVariable = new FormVariable
         {
            Identity = new FormVariableIdentity
            {
               Name = dataObjectVariableName + "¬" + field.Id + "¬" + field.Name
            },
            VariableType = FormVariableType.DataObject.ToString()
         };

         createNewJobForm.MappedFormVariables.AddOrUpdateFormVariable(mappedVariable);
      }

      /// <summary>
      /// Form load events
      /// </summary>
      private CompositeAction FormLoadActions(Form dataObjectBuildForm, EventLanguage defaultLanguage, JobVariableCollection initVariables)
      {
         // Reuses the form's onloadactions composite if one exists; otherwise it builds one and
         // adds it to the form. In both cases the new getfields summaries are appended.
         CompositeAction onLoadAction = new CompositeAction();

         var existingAction = dataObjectBuildForm.GetFormAction("onloadactions", FormActionType.CompositeAction);
         if (existingAction == null)
         {
            onLoadAction.Identity.Id = BinaryConverter.GenerateGuid();
            onLoadAction.Identity.Name = "onloadactions";
            onLoadAction.Identity.ActionType = FormActionType.CompositeAction;
            onLoadAction.Method = new Method();
            ParameterCollection onLoadMethodParameters = new ParameterCollection();
            onLoadAction.Method.Parameters = onLoadMethodParameters;
            onLoadAction.Languages = new EventLanguageCollection();
            onLoadAction.Languages.Add(defaultLanguage);
            onLoadAction.Actions = new FormActionSummaryCollection();

            // If form type is WFOP or RootWFOP then on load event must call get init vars method, which 
            // gets init vars for first step.
            if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
            {
               FormActionSummary getInitVarsAction = new FormActionSummary();
               // WFOP forms need an action named takependingactivity and other forms one named
               // getinitvarlist; if it is missing, Find yields nothing and reading Identity
               // throws.
               getInitVarsAction.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "takependingactivity").Identity;
               onLoadAction.Actions.Add(getInitVarsAction);
            }
            else
            {
               FormActionSummary getInitVarsAction = new FormActionSummary();
               getInitVarsAction.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "getinitvarlist").Identity;
               onLoadAction.Actions.Add(getInitVarsAction);
            }

            // The new composite is on the form before AddGetDataObjectFieldsAction runs, so a
            // later call finds and reuses it.
            dataObjectBuildForm.Actions.Add(onLoadAction);
         }
         else
         {
            onLoadAction = existingAction as CompositeAction;
         }

         // Getfields summaries come after the init-variables action in the composite, so field
         // values are read once the init variables are loaded.
         var getfieldsActions = this.AddGetDataObjectFieldsAction(dataObjectBuildForm, defaultLanguage, initVariables);
         onLoadAction.Actions.AddRange(getfieldsActions);

         return onLoadAction;
      }

      /// <summary>
      /// Creates submit action composition
      /// </summary>
      /// <param name="dataObjectBuildForm">Form instance for action to be added</param>
      /// <param name="defaultLanguage">Prefered language</param>
      /// <param name="initVariables">Form variables</param>
      private CompositeAction SubmitActions(Form dataObjectBuildForm, EventLanguage defaultLanguage, JobVariableCollection initVariables)
      {
         // A new composite is always built, with a fresh GUID. If the form already has
         // onsubmitactions, the new one is returned but not added.
         CompositeAction onSubmitAction = new CompositeAction();

         onSubmitAction.Identity.Id = BinaryConverter.GenerateGuid();
         onSubmitAction.Identity.Name = "onsubmitactions";
         onSubmitAction.Identity.ActionType = FormActionType.CompositeAction;
         onSubmitAction.Method = new Method();
         ParameterCollection onSubmitMethodParameters = new ParameterCollection();
         onSubmitAction.Method.Parameters = onSubmitMethodParameters;
         onSubmitAction.Languages = new EventLanguageCollection();
         onSubmitAction.Languages.Add(defaultLanguage);
         onSubmitAction.Actions = new FormActionSummaryCollection();

         // Updatefields summaries come first, so form values are written into the data-object
         // variables before the complete or create-job step runs.
         FormActionSummaryCollection updateFieldsAction = AddUpdateDataObjectFieldsAction(dataObjectBuildForm, defaultLanguage, initVariables);
         onSubmitAction.Actions.AddRange(updateFieldsAction);

         // If form type is WFOP or RootWFOP then submit event must call activity complete 
         // action after fields are updated
         if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
         {
            FormActionSummary completeAction = new FormActionSummary();
            // WFOP forms must already contain activitycomplete and redirComplete actions, and
            // other forms createnewjob and redir, or reading Identity throws.
            completeAction.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "activitycomplete").Identity;
            onSubmitAction.Actions.Add(completeAction);

            FormActionSummary redirectActionNoPopup = new FormActionSummary();
            redirectActionNoPopup.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "redirComplete").Identity;
            onSubmitAction.Actions.Add(redirectActionNoPopup);
         }
         else
         {
            FormActionSummary actionSummaryCreateNewJob = new FormActionSummary();
            actionSummaryCreateNewJob.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "createnewjob").Identity;
            onSubmitAction.Actions.Add(actionSummaryCreateNewJob);

            FormActionSummary redirectAction = new FormActionSummary();
            redirectAction.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "redir").Identity;
            onSubmitAction.Actions.Add(redirectAction);
         }


         // Only the first onsubmitactions composite stays on the form.
         if (dataObjectBuildForm.GetFormAction("onsubmitactions", FormActionType.CompositeAction) == null)
         {
            dataObjectBuildForm.Actions.Add(onSubmitAction);
         }

         return onSubmitAction;
      }

      /// <summary>
      /// Creates save actions composition for WFOP form.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form instance for actions to be added</param>
      /// <param name="defaultLanguage">Default language for actions instances</param>
      /// <param name="initVariables">Form variables</param>
      /// <returns>Save actions for WFOP form composition as one action.</returns>
      private CompositeAction SaveActions(Form dataObjectBuildForm, EventLanguage defaultLanguage, JobVariableCollection initVariables)
      {
         // Built in the same way as SubmitActions: the updatefields summaries first, then
         // saveactivity and the redirComplete redirect. It is added to the form only if none
         // exists.
         CompositeAction onSaveAction = new CompositeAction();

         onSaveAction.Identity.Id = BinaryConverter.GenerateGuid();
         onSaveAction.Identity.Name = "onsaveactions";
         onSaveAction.Identity.ActionType = FormActionType.CompositeAction;
         onSaveAction.Method = new Method();
         ParameterCollection onSaveMethodParameters = new ParameterCollection();
         onSaveAction.Method.Parameters = onSaveMethodParameters;
         onSaveAction.Languages = new EventLanguageCollection();
         onSaveAction.Languages.Add(defaultLanguage);
         onSaveAction.Actions = new FormActionSummaryCollection();

         // AddUpdateDataObjectFieldsAction runs again here, but its check keeps the form from
         // getting a second action of the same name.
         FormActionSummaryCollection updateFieldsAction = AddUpdateDataObjectFieldsAction(dataObjectBuildForm, defaultLanguage, initVariables);
         onSaveAction.Actions.AddRange(updateFieldsAction);

         // The save event must call save activity action after fields are updated
         FormActionSummary saveAction = new FormActionSummary();
         saveAction.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "saveactivity").Identity;
         onSaveAction.Actions.Add(saveAction);

         // redirect action
         FormActionSummary redirectActionNoPopup = new FormActionSummary();
         redirectActionNoPopup.Identity = dataObjectBuildForm.Actions.Find(getInit => getInit.Identity.Name == "redirComplete").Identity;
         onSaveAction.Actions.Add(redirectActionNoPopup);

         if (dataObjectBuildForm.GetFormAction("onsaveactions", FormActionType.CompositeAction) == null)
         {
            dataObjectBuildForm.Actions.Add(onSaveAction);
         }

         return onSaveAction;
      }

      /// <summary>
      /// Creates a label control for the data object variable.
      /// </summary>
      /// <param name="dataObjectBuildForm">Form in which new label control is added.</param>
      /// <param name="field">Current field.</param>
      /// <returns>Created label control.</returns>
      private LabelControl CreateLabel(Form dataObjectBuildForm, DataModelFieldIdentity field, string parentFieldName)
      {
         // Both arguments are validated; parentFieldName may be null or empty.
         ArgumentValidator.ValidateForNotNull("form", dataObjectBuildForm);
         ArgumentValidator.ValidateForNotNull("field", field);

         var label = (LabelControl)FormControlFactory.CreateControl(dataObjectBuildForm.FormIdentity, FormControlType.Label);
         if (dataObjectBuildForm.FormType == FormType.RootWFOP || dataObjectBuildForm.FormType == FormType.SubWFOP)
         {
            label.Width = 150;
         }
         else
         {
            label.Width = 150;
         }
         // Example: field "Zip Code" under parent "Address" gives "labelAddress_Zip Code". Spaces
         // are kept, unlike in control names, and a null or empty parent gives "labelZip Code".
         label.Name = "label" + (parentFieldName == null ? field.Name : SetUniqueName(parentFieldName, field.Name));
         label.Text = field.DisplayName;

         return label;
      }

      /// <summary>
      /// Depth-first search that adds the field whose id matches to dataModelFields. The break ends
      /// only the current level, so outer levels keep searching and may add further matches.
      /// </summary>
      private void GetListFieldFromDataModelSubFields(DataModelFieldCollection fields, string fieldId, DataModelFieldCollection dataModelFields)
      {
         foreach (var field in fields)
         {
            if (field.Identity.Id == fieldId)
            {
               dataModelFields.Add(field);
               break;
            }
            else if (field.SubFields.Count > 0)
            {
               this.GetListFieldFromDataModelSubFields(field.SubFields, fieldId, dataModelFields);
            }
         }
      }

      #endregion

      #endregion
   }
}
