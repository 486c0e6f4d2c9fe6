/*
 * Helpers for building a take-activity form from process variables. They derive control names,
 * turn document and folder variables into field and attribute summaries, and prepare data backbone
 * variables. They also create labels, a browse button and form variables, even out cell widths,
 * and build the event parameter list for a folder variable. The document and folder summary
 * methods each use ClientReader to look up the referenced types in one batch, then
 * CaptureConfigurationReader for the attribute list. Most helpers change the form or variable
 * objects passed to them in place rather than returning copies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Client;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Capture;

namespace DalsaTix.Core.Forms
{
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        /// <summary>
        /// Ids of up to 30 characters give the name directly. Longer ids fall back to the display
        /// name and are checked against the keys of controlNamesList, ignoring case. An empty or
        /// null display name on a long id raises a user exception naming the current activity.
        /// </summary>
        private string GetUniqueControlName(Dictionary<string, string> controlNamesList, VariableIdentity variableIdentity, string suffix)
        {
            // Short ids only have dots swapped for underscores before the suffix is appended, with
            // no check against controlNamesList, e.g. "Order.Total" with suffix "_in" gives
            // "Order_Total_in".
            if (variableIdentity.Id.Length <= 30)
            {
                string iControlName = variableIdentity.Id;
                if (variableIdentity.Id.Contains("."))
                {
                    iControlName = variableIdentity.Id.Replace(".", "_");
                }
                return iControlName + suffix;
            }

            string newControlName = string.Empty;

            if (!string.IsNullOrEmpty(variableIdentity.DisplayName))
            {
                // Each run of characters outside letters, digits and underscore collapses to a
                // single underscore, e.g. "Invoice Total (USD)" becomes "Invoice_Total_USD_".
                String name = Regex.Replace(variableIdentity.DisplayName, "[^a-zA-Z0-9_]+", "_");
                newControlName = name + suffix;
                // Tries name+suffix first, then name_1+suffix, name_2+suffix and so on. With three
                // existing keys it checks name, name_1 and name_2. Whatever candidate the loop
                // stops on is returned through the final return. With an empty list the loop never
                // runs, and name+suffix is returned unchecked.
                for (int count = 1; count <= controlNamesList.Count; count++)
                {
                    if (!controlNamesList.Keys.Any(key => key.Equals(newControlName, StringComparison.OrdinalIgnoreCase)))
                    {
                        return newControlName;
                    }

                    newControlName = name + "_" + count.ToString() + suffix;
                }
            }
            else
                throw ExceptionHandler.CreateUserException(ErrorCode.CallActivityFormMaxDefaultControlNameReached, null, new object[] { this.currentActivity.Activity.Name });

            return newControlName;
        }
        /// <summary>
        /// Returns null when there are no DocumentSingle variables. It returns an empty collection
        /// when such variables exist but none names a document type the lookup returns. The first
        /// pass collects the variables and the document type ids from their deserialized values. A
        /// single GetDocumentTypes2 call resolves all ids. The second pass emits one summary per
        /// capture field of each resolved type, followed by one summary per field attribute.
        /// </summary>
        private VariableSummaryCollection GetDocumentTypeFieldsAndAttributes(VariableCollection processVariables)
        {
            VariableSummaryCollection variableSummaryCollection = null;

            ClientReader clientReader = new ClientReader();

            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();

            // The query is deferred, so it is evaluated once by Count and again by the foreach.
            var documentVariables = processVariables.Where(document => document.VariableType == VariableType.DocumentSingle);

            if (documentVariables.Count() > 0)
            {
                variableSummaryCollection = new VariableSummaryCollection();
                VariableCollection variableCollection = new VariableCollection();
                DocumentTypeIdentityCollection documentTypeIdentityCollection = new DocumentTypeIdentityCollection();
                

                // Variables with a blank value are still kept in variableCollection, but
                // contribute no type id.
                foreach (var documentVariable in documentVariables)
                {
                    variableCollection.Add(documentVariable);
                    if ((documentVariable.Value != null) && (!string.IsNullOrWhiteSpace(documentVariable.Value.ToString())))
                    {
                        DocumentVariableValue documentVariableValue = (DocumentVariableValue)this.DeSerialize(documentVariable.Value.ToString(), typeof(DocumentVariableValue));
                        if ((documentVariableValue != null) && (!string.IsNullOrEmpty(documentVariableValue.DocumentType)))
                        {
                            DocumentTypeIdentity documentVariableIdentity = new DocumentTypeIdentity();
                            documentVariableIdentity.Id = documentVariableValue.DocumentType;
                            documentTypeIdentityCollection.Add(documentVariableIdentity);
                        }
                    }
                }

                if (documentTypeIdentityCollection.Count > 0)
                {
                    // All collected type ids go to the client in one call instead of one call per
                    // variable.
                    DocumentTypeSummary2Collection documentTypeSummary2Collection = clientReader.GetDocumentTypes2(documentTypeIdentityCollection);
                    
                    if (documentTypeSummary2Collection != null && documentTypeSummary2Collection.Count > 0)
                    {
                        foreach (var variable in variableCollection)
                        {
                            DocumentVariableValue documentVariableValue = new DocumentVariableValue();
                            // Re-reads every collected document variable; those whose value was
                            // skipped above as null or blank are skipped here too.
                            if ((variable.Value == null) || string.IsNullOrWhiteSpace(variable.Value.ToString()))
                            {
                                continue;
                            }
                            documentVariableValue = (DocumentVariableValue)this.DeSerialize(variable.Value.ToString(), documentVariableValue.GetType());
                            // The type is matched by exact, case-sensitive id. A variable whose
                            // type is absent from the result contributes no summaries.
                            var documentTypeSummary2 = documentTypeSummary2Collection.FirstOrDefault(item => item.Id.Equals(documentVariableValue.DocumentType, StringComparison.Ordinal));

                            if (documentTypeSummary2 != null && documentTypeSummary2.FieldGroups != null)
                            {
                                foreach (FieldGroup fieldGroup in documentTypeSummary2.FieldGroups)
                                {
                                    foreach (CaptureField captureField in fieldGroup.Fields)
                                    {

                                        VariableSummary variableSummary = new VariableSummary();
                                        VariableIdentity variableIdentity = new VariableIdentity();
                                        // Ids join with underscores and names with dots. Variable
                                        // "doc1"/"Invoice" with field "f1"/"Total" gives Id
                                        // "doc1_f1" and Name "Invoice.Total".
                                        variableIdentity.Id = variable.Identity.Id + "_" + captureField.Identity.Id;
                                        variableIdentity.Name = variable.Identity.Name + "." + captureField.DisplayName;
                                        variableSummary.VariableType = ConvertToVariableFromCaptureFieldType(captureField.FieldType);
                                        variableSummary.Identity = variableIdentity;
                                        variableSummaryCollection.Add(variableSummary);

                                        // The no-argument attribute lookup is called again for
                                        // every field. Each attribute it returns is added beneath
                                        // that field, e.g. attribute "a1"/"Confidence" gives
                                        // "doc1_f1_a1" and "Invoice.Total.Confidence".
                                        FieldAttributeCollection fieldAttributes = captureConfigurationReader.GetDocumentTypeFieldAttributes();

                                        if (fieldAttributes != null && fieldAttributes.Count > 0)
                                        {
                                            foreach (var fieldAttribute in fieldAttributes)
                                            {
                                                VariableSummary variableSummary1 = new VariableSummary();
                                                VariableIdentity variableIdentity1 = new VariableIdentity();
                                                variableIdentity1.Id = variableIdentity.Id + "_" + fieldAttribute.Id;
                                                variableIdentity1.Name = variableIdentity.Name + "." + fieldAttribute.Name;
                                                variableSummary1.VariableType = ConvertToVariableFromCaptureFieldType(fieldAttribute.AttributeType);
                                                variableSummary1.Identity = variableIdentity1;
                                                variableSummaryCollection.Add(variableSummary1);
                                            }
                                        }
                                    }
                               }
                            }

                        }

                    }
                    

                }

            }

            return variableSummaryCollection;
        }

         /// <summary>
         /// Mirrors the document method for Folder variables, using FolderType, GetFolderTypes and
         /// GetFolderTypeFieldAttributes. It is null when no Folder variables exist and empty when
         /// no folder type resolves. Summaries use the same id and name joining, e.g. folder "f9"
         /// with field "c2" gives "f9_c2".
         /// </summary>
         private VariableSummaryCollection GetFolderTypeFieldsAndAttributes(VariableCollection processVariables)
        {
            VariableSummaryCollection variableSummaryCollection = null;

            ClientReader clientReader = new ClientReader();

            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();

            // Despite its name, folderDateTimes holds every variable of type Folder.
            var folderDateTimes = processVariables.Where(folder => folder.VariableType == VariableType.Folder);

            if (folderDateTimes.Count() > 0)
            {
                variableSummaryCollection = new VariableSummaryCollection();
                VariableCollection variableCollection = new VariableCollection();
                FolderTypeIdentityCollection folderTypeIdentityCollection = new FolderTypeIdentityCollection();

                foreach (var folder in folderDateTimes)
                {
                    variableCollection.Add(folder);
                    // A folder whose value is null or whitespace is kept for the second pass but
                    // adds no folder type id.
                    if ((folder.Value != null) && !string.IsNullOrWhiteSpace(folder.Value.ToString()))
                    {
                        FolderVariableValue folderVariableValue = (FolderVariableValue)this.DeSerialize(folder.Value.ToString(), typeof(FolderVariableValue));
                        if ((folderVariableValue != null) && !string.IsNullOrEmpty(folderVariableValue.FolderType))
                        {
                            FolderTypeIdentity folderVariableIdentity = new FolderTypeIdentity();
                            folderVariableIdentity.Id = folderVariableValue.FolderType;
                            folderTypeIdentityCollection.Add(folderVariableIdentity);
                        }
                    }
                }

                if (folderTypeIdentityCollection.Count > 0)
                {
                    // One batched lookup for every folder type id gathered above.
                    FolderTypeSummary2Collection folderTypeSummary2Collection = clientReader.GetFolderTypes(folderTypeIdentityCollection);
                    
                    if (folderTypeSummary2Collection != null && folderTypeSummary2Collection.Count > 0)
                    {
                        foreach (var variable in variableCollection)
                        {                            
                            FolderVariableValue folderVariableValue = new FolderVariableValue();
                            // Like the document case, this re-reads every folder variable whose
                            // value is not blank; a folder type missing from the lookup leaves
                            // folderTypeSummary2 null.
                            if ((variable.Value == null) || string.IsNullOrWhiteSpace(variable.Value.ToString()))
                            {
                                continue;
                            }
                            folderVariableValue = (FolderVariableValue)this.DeSerialize(variable.Value.ToString(), folderVariableValue.GetType());
                            var folderTypeSummary2 = folderTypeSummary2Collection.FirstOrDefault(item => item.Id.Equals(folderVariableValue.FolderType, StringComparison.Ordinal));

                            if (folderTypeSummary2 != null && folderTypeSummary2.FieldGroups != null)
                            {
                                foreach (FieldGroup fieldGroup in folderTypeSummary2.FieldGroups)
                                {
                                    foreach (CaptureField captureField in fieldGroup.Fields)
                                    {
                                        VariableSummary variableSummary = new VariableSummary();
                                        VariableIdentity variableIdentity = new VariableIdentity();
                                        variableIdentity.Id = variable.Identity.Id + "_" + captureField.Identity.Id;
                                        variableIdentity.Name = variable.Identity.Name + "." + captureField.DisplayName;
                                        variableSummary.VariableType = ConvertToVariableFromCaptureFieldType(captureField.FieldType);
                                        variableSummary.Identity = variableIdentity;

                                        variableSummaryCollection.Add(variableSummary);
                                        // As with documents, the attribute list is requested per
                                        // field, and each entry yields a third-level summary
                                        // beneath that field.
                                        FieldAttributeCollection fieldAttributes = captureConfigurationReader.GetFolderTypeFieldAttributes();

                                        if (fieldAttributes != null && fieldAttributes.Count > 0)
                                        {
                                            foreach (FieldAttribute fieldAttribute in fieldAttributes)
                                            {
                                                VariableSummary variableSummary1 = new VariableSummary();
                                                VariableIdentity variableIdentity1 = new VariableIdentity();
                                                variableIdentity1.Id = variableIdentity.Id + "_" + fieldAttribute.Id;
                                                variableIdentity1.Name = variableIdentity.Name + "." + fieldAttribute.Name;
                                                variableSummary1.VariableType = ConvertToVariableFromCaptureFieldType(fieldAttribute.AttributeType);
                                                variableSummary1.Identity = variableIdentity1;

                                                variableSummaryCollection.Add(variableSummary1);
                                            }
                                        }
                                    }
                               }
                            }

                        }

                    }



                }

            }

            return variableSummaryCollection;
        }

        /// <summary>
        /// Collects the identities of all DataBackbone variables. The result is never null and is
        /// empty when none exist.
        /// </summary>
        private VariableIdentityCollection GetDataBackboneVariables(VariableCollection processVariables)
        {
            VariableIdentityCollection dataBackboneVariablesList = new VariableIdentityCollection();
            var dataBackboneVariables = processVariables.Where(backbone => backbone.VariableType == VariableType.DataBackbone);
            if (dataBackboneVariables != null && dataBackboneVariables.Count() > 0)
            {
                List<Variable> dataBackboneVariablesList1 = dataBackboneVariables.ToList();
                foreach (Variable item in dataBackboneVariablesList1)
                {
                    dataBackboneVariablesList.Add(item.Identity);
                }
            }
            return dataBackboneVariablesList;
        }

        /// <summary>
        /// Changes variablesToGenerateControls in place. For each backbone identity, the variable
        /// with the same Id gets its Name replaced by its Id. Then every variable whose Id contains
        /// the backbone name followed by a dot is turned into a String variable. Its Name and
        /// DisplayName are both set to its Id.
        /// </summary>
        private void UpdateBackboneFields(VariableCollection variablesToGenerateControls, VariableIdentityCollection backboneVariables)
        {
            foreach (VariableIdentity identity in backboneVariables)
            {
                Variable tempvariable = variablesToGenerateControls.FirstOrDefault(item => item.Identity.Id == identity.Id);

                if (tempvariable != null)
                    tempvariable.Identity.Name = tempvariable.Identity.Id;
                string matchString = identity.Name + ".";
                // Matching lowercases both sides with the current culture and uses Contains, not
                // StartsWith. A backbone named "Customer" therefore matches "Customer.City" and
                // also "OldCustomer.City".
                List<Variable> backboneFields = variablesToGenerateControls.FindAll(item => item.Identity.Id.ToLower(CultureInfo.CurrentCulture).Contains(matchString.ToLower(CultureInfo.CurrentCulture)));

                if (backboneFields != null && backboneFields.Count() > 0)
                {
                    foreach (Variable backboneField in backboneFields)
                    {

                        backboneField.Identity.DisplayName = backboneField.Identity.Id;
                        backboneField.Identity.Name = backboneField.Identity.Id;
                        backboneField.VariableType = VariableType.String;
                    }
                }
            }
        }

        /// <summary>
        /// The label's Name is "label" plus the trimmed content with illegal characters removed by
        /// FormConstants.RemoveIllegalCharacters. Its Text keeps the content unchanged.
        /// </summary>
        private LabelControl CreateLabel(Form form, string content)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            LabelControl labelControl = (LabelControl)FormControlFactory.CreateControl(form.FormIdentity, FormControlType.Label, true);
            string name = content.Trim();
            name = FormConstants.RemoveIllegalCharacters(name,true);
            labelControl.Name = "label" + name;
            labelControl.Text = content;

            return labelControl;
        }

        /// <summary>
        /// Builds the name from the variable Id, "_label" and the input or output postfix, so input
        /// and output labels for one variable get distinct names. Text uses DisplayName when
        /// present, otherwise Name.
        /// </summary>
        private LabelControl CreateLabel(Form form, VariableSummary variable, bool isOutputVariable)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("variable", variable);

            LabelControl labelControl = (LabelControl)FormControlFactory.CreateControl(form.FormIdentity, FormControlType.Label, true);
            labelControl.Name = variable.Identity.Id + "_label";
            if (isOutputVariable)
            {
                labelControl.Name = labelControl.Name + OutputPostfix;
            }
            else
            {
                labelControl.Name = labelControl.Name + InputPostfix;
            }
            labelControl.Text = string.IsNullOrEmpty(variable.Identity.DisplayName) ? variable.Identity.Name : variable.Identity.DisplayName;

            return labelControl;
        }

        /// <summary>
        /// Creates a button named "btn" plus controlName, with the literal text "Browse" and a
        /// fixed height of 32. The suppression covers that untranslated literal.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.ButtonControl.set_Text(System.String)", Justification = "It is ok")]
        private ButtonControl CreateBrowseButton(FormIdentity formIdentity, string controlName)
        {
            ButtonControl buttonControl = (ButtonControl)FormControlFactory.CreateControl(formIdentity, FormControlType.Button, true);
            buttonControl.Name = "btn" + controlName;
            buttonControl.Text = "Browse";
            buttonControl.Height = 32;
            return buttonControl;

        }
        
        /// <summary>
        /// Splits each row's width evenly across its cells, e.g. a row of width 600 with 3 cells
        /// gives each cell 200. A row without cells is left as is, because the inner loop never
        /// runs.
        /// </summary>
        private void UpdateAllCellWidths(Form currentForm)
        {
            foreach (FormColumn column in currentForm.Columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cel in row.Cells)
                    {
                        cel.Width = row.Width / row.Cells.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one String form variable per Folder variable, named by the variable Id. It is
        /// skipped when a form variable with exactly that name already exists. The comparison uses
        /// ==, so it is case-sensitive.
        /// </summary>
        private void AddFolderVariablesAsFormVariables(Form takeActivityForm, VariableCollection activityVariables)
        {
            var folderVariables = activityVariables.FindAll(x => x.VariableType == VariableType.Folder);
            foreach (var item in folderVariables)
            {
                bool isVariableAdded = false;
                foreach (FormVariable formVariable in takeActivityForm.FormVariables)
                {
                    if (formVariable.Identity.Name == item.Identity.Id)
                    {
                        isVariableAdded = true;
                        break;
                    }
                }
                // Uses the three-argument CreateFormVariable with String type and an empty string.
                if (!isVariableAdded)
                    takeActivityForm.FormVariables.Add(CreateFormVariable(item.Identity.Id, FormVariableType.String, string.Empty));

            }

        }

        /// <summary>
        /// Same duplicate check as the folder method, applied to DocumentSingle variables and keyed
        /// on the plain variable Id.
        /// </summary>
        private void AddDocumentVariablesAsFormVariables(Form takeActivityForm, VariableCollection activityVariables)
        {
            var documentVariables = activityVariables.FindAll(x => x.VariableType == VariableType.DocumentSingle);
            foreach (var item in documentVariables)
            {
                bool isVariableAdded = false;
                foreach (FormVariable formVariable in takeActivityForm.FormVariables)
                {
                    if (formVariable.Identity.Name == item.Identity.Id)
                    {
                        isVariableAdded = true;
                        break;
                    }
                }
                if (!isVariableAdded)
                    takeActivityForm.FormVariables.Add(CreateFormVariable(item.Identity.Id, FormVariableType.String, string.Empty));

            }

        }


        /// <summary>
        /// Names each form variable with the document Id plus InputPostfix. This differs from the
        /// plain-Id name used by AddDocumentVariablesAsFormVariables, so calling both adds two form
        /// variables per document.
        /// </summary>
        private void AddInputDocumentVariablesAsFormVariables(Form takeActivityForm, VariableCollection activityVariables)
        {
            var documentVariables = activityVariables.FindAll(x => x.VariableType == VariableType.DocumentSingle);
            foreach (var item in documentVariables)
            {
                bool isVariableAdded = false;
                string inputVariableName = item.Identity.Id + InputPostfix;
                foreach (FormVariable formVariable in takeActivityForm.FormVariables)
                {
                    if (formVariable.Identity.Name == inputVariableName)
                    {
                        isVariableAdded = true;
                        break;
                    }
                }
                if (!isVariableAdded)
                    takeActivityForm.FormVariables.Add(CreateFormVariable(inputVariableName, FormVariableType.String, string.Empty));
            }

        }

        /// <summary>
        /// Stores the enum member name, not the value, as VariableType. dataType must be a
        /// FormVariableType value or its underlying number, e.g. FormVariableType.String is stored
        /// as "String". A number with no defined member makes Enum.GetName return null.
        /// </summary>
        private FormVariable CreateFormVariable(string name, object dataType)
        {
            return new FormVariable()
            {
                Identity = new FormVariableIdentity { Name = name },
                VariableType = Enum.GetName(typeof(FormVariableType), dataType)
            };
        }

        /// <summary>
        /// Sets the type as the literal "String" and an empty value, without going through the
        /// FormVariableType enum.
        /// </summary>
        private FormVariable CreateEmptyFormVariable(string variableName)
        {
            FormVariable FormVariable = new FormVariable();
            FormVariable.Identity = new FormVariableIdentity();
            FormVariable.Identity.Name = variableName;
            FormVariable.VariableType = "String";
            FormVariable.Value = string.Empty;
            return FormVariable;
        }

        /// <summary>
        /// Builds the parameter list in a fixed order: sessionId, reportingData, folderId, then the
        /// return parameter. sessionId and folderId are built with "formvariable" and a value taken
        /// from SessionId and the folder Id. reportingData gets empty strings for both.
        /// </summary>
        private ParameterCollection GetFolderEventParameters(Variable folderVariable)
        {
            ParameterCollection parameterCollection = new ParameterCollection();

            Parameter parameter = CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            parameterCollection.Add(parameter);

            Parameter parameter1 = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Capture.ReportingData", "reportingData");
            parameterCollection.Add(parameter1);

            Parameter parameter2 = CreateParameter("in", "formvariable", folderVariable.Identity.Id, "System.String", "folderId");
            parameterCollection.Add(parameter2);

            Parameter parameter3 = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Capture.Folder", "Return Parameter");
            // The return value, of type Folder, is mapped through nested members. Documents, an
            // array, binds to the form table "<folderId>_table_input". Its element member holds Id
            // and FileName, bound to Column1 and Column2 of that table.
            parameter3.Member = new MemberCollection();

            Member m1 = new Member();
            m1.Name = "Documents";
            m1.MemberType = "Agility.Sdk.Model.Capture.Document[]";
            m1.Selection = false;
            m1.Source = "form";
            m1.Value = string.Empty;
            m1.Field = folderVariable.Identity.Id + "_table_input";
            m1.SubMember = new MemberCollection();

            Member m2 = new Member();
            m2.Name = "Documents";
            m2.MemberType = "Agility.Sdk.Model.Capture.Document";
            m2.Selection = false;
            m2.Source = string.Empty;
            m2.Value = string.Empty;
            // This element member's Field is built from DisplayName, while the array member and
            // both column members use the folder Id.
            m2.Field = folderVariable.Identity.DisplayName + "_table_input";
            m2.SubMember = new MemberCollection();

            Member m3 = CreateMember("Id", "form", "System.String", string.Empty, folderVariable.Identity.Id + "_table_input.Column1");
            m2.SubMember.Add(m3);

            Member m4 = CreateMember("FileName", "form", "System.String", string.Empty, folderVariable.Identity.Id + "_table_input.Column2");
            m2.SubMember.Add(m4);

            m1.SubMember.Add(m2);

            parameter3.Member.Add(m1);
            parameterCollection.Add(parameter3);

            return parameterCollection;
        }
    }
}
