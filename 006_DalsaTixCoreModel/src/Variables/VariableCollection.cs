using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Contains a collection variables.
    /// </summary>
    [CollectionDataContract]
    public class VariableCollection : BaseCollection<Variable>, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so later factory calls and
        /// LoadFromRepository receive a null process summary in that case.
        /// </summary>
        private ProcessSummary processSummary;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableCollection"/> class.
        /// </summary>
        /// <param name="processSummary">The process summary.</param>
        public VariableCollection(ProcessSummary processSummary)
        {
            this.processSummary = processSummary;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableCollection"/> class.
        /// </summary>
        public VariableCollection()
        {
            Initialize();
        }

        /// <summary>
        /// Gets the capture variable in the collection or NULL if not found.
        /// </summary>
        public CaptureObject CaptureVariableObject
        {
            // Returns the first capture variable that has a capture object; capture variables
            // without an object are skipped rather than returned.
            get
            {
                foreach (Variable variable in this)
                {
                    if (variable.IsCaptureVariable == true && variable.CaptureVariableObject != null)
                    {
                        return variable.CaptureVariableObject;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Finds the variable with the given ID, or NULL if the variable is not found
        /// in the collection.
        /// </summary>
        /// <param name="varId">ID of the variable to use to search the collection.</param>
        public Variable FindVariable(string varId)
        {
            // Id matching here is ordinal and case-insensitive, so "Var1" and "VAR1" find the same
            // variable; the first match in collection order wins.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);

            foreach (Variable variable in this)
            {
                if (string.Compare(varId, variable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return variable;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the variables in the VariableCollection with the given owner id.
        /// </summary>
        /// <param name="ownerId">Id of the owner.</param>
        /// <returns>The VariableCollection of the owner.</returns>
        public VariableCollection FindVariables(string ownerId)
        {
            // The result shares the same Variable instances, so changing a returned variable also
            // changes it in this collection.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
            VariableCollection variableCollection = new VariableCollection();
            foreach (Variable variable in this)
            {
                if (string.Compare(variable.Identity.OwnerId, ownerId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variableCollection.Add(variable);
                }
            }

            return variableCollection;
        }

        /// <summary>
        /// Updates the variable value.
        /// </summary>
        /// <param name="existingVariable">Existing variable.</param>
        public void UpdateVariableValue(VariableSummary existingVariable)
        {
            // Only the first variable whose id matches case-insensitively is updated; later
            // duplicates keep their old value.
            ArgumentValidator.ValidateForNotNull("existingVariable", existingVariable);

            foreach (Variable variable in this)
            {
                if (string.Compare(existingVariable.Identity.Id, variable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variable.Value = existingVariable.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Updates the variable value.
        /// </summary>
        /// <param name="varId">The variable id.</param>
        /// <param name="value">The variable value.</param>
        /// <returns>true/false if the variable is present and updated</returns>
        public bool UpdateVariableValue(string varId, object value)
        {
            // A null varId never matches a non-null id, so the call returns false instead of
            // throwing.
            foreach (Variable variable in this)
            {
                if (string.Compare(varId, variable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variable.Value = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies only the value from updateValueWith; the id used for matching comes from
        /// existingVariable.
        /// </summary>
        public void UpdateVariableValue(VariableSummary existingVariable, Variable updateValueWith)
        {
            ArgumentValidator.ValidateForNotNull("existingVariable", existingVariable);
            ArgumentValidator.ValidateForNotNull("updateValueWith", updateValueWith);

            foreach (Variable variable in this)
            {
                if (string.Compare(existingVariable.Identity.Id, variable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    variable.Value = updateValueWith.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Update the variable value from the new variables in the given variable collection, and return a new variable collection
        /// of the existing variables that are not in the given collection
        /// </summary>
        /// <param name="newVariables">The collection of new variables.</param>
        public VariableCollection UpdateVariableValues(VariableCollection newVariables)
        {
            ArgumentValidator.ValidateForNotNull("newVariables", newVariables);

            // Variables with a null or empty id are neither updated nor listed for removal.
            VariableCollection oldVariablesToRemove = new VariableCollection();
            // update the existing variables with the given new value
            foreach (Variable variable in this)
            {
                if (!string.IsNullOrEmpty(variable.Identity.Id))
                {
                    Variable newVariable = newVariables.FindVariable(variable.Identity.Id);
                    if (newVariable != null)
                    {
                        variable.Value = newVariable.Value;
                    }
                    else
                    {
                        oldVariablesToRemove.Add(variable);
                    }
                }
            }
            return oldVariablesToRemove;
        }

        /// <summary>
        /// Update the variable type,variable values etc from the variables in the given variable collection
        /// and return a new variable collection of non existing variables
        /// </summary>
        /// <param name="newVariables">The collection of new variables.</param>
        public VariableCollection UpdateVariables(VariableCollection newVariables)
         {
            ArgumentValidator.ValidateForNotNull("newVariables", newVariables);

            // Returns the variables that have no match in newVariables; they are not removed from
            // this collection, which is left to the caller.
            VariableCollection oldVariablesToRemove = new VariableCollection();

            // update the existing variables with the given new value
            foreach (Variable variable in this)
            {
                if (!string.IsNullOrEmpty(variable.Identity.Id))
                {
                    Variable newVariable = newVariables.FindVariable(variable.Identity.Id);
                    if (newVariable != null)
                    {
                        // Type, base type, display name, security and dynamic flags are copied
                        // along with the value, so a matched variable takes on the new definition.
                        variable.Value = newVariable.Value;
                        variable.BaseVariableType = newVariable.BaseVariableType;
                        variable.VariableType = newVariable.VariableType;
                        variable.Identity.DisplayName = newVariable.Identity.DisplayName;
                        variable.IsSecure = newVariable.IsSecure;
                        variable.Dynamic = newVariable.Dynamic;
                    }
                    else
                    {
                        oldVariablesToRemove.Add(variable);
                    }
                }
            }
            return oldVariablesToRemove;
        }

        #region IRepositoryPersistable Members

        /// <summary>
        /// Loads the current object from the repository.
        /// </summary>
        public void LoadFromRepository()
        {
            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            // Fetched variables are appended to the current contents, so calling this twice adds
            // every variable twice.
            AddRange(variableRepository.GetVariables2(processSummary, DataFormat.Xml, string.Empty, true, default(bool?), true, true, false, true, false, null));
            foreach (Variable variable in this)
            {
                // Each variable is loaded after it has been added, so the collection already holds
                // the variables when per-variable loading runs.
                RepositoryPersister.LoadFromRepository(variable);
            }
        }

        /// <summary>
        /// Saves the current object to the repository.
        /// </summary>
        public void SaveToRepository()
        {
            foreach (Variable variable in this)
            {
                RepositoryPersister.SaveToRepository(variable);
            }
        }

        #endregion IRepositoryPersistable Members

        #region IXmlConvertible Members

        /// <summary>
        /// Converts the xml to the object of this type.
        /// </summary>
        /// <param name="xmlData">Existing xml data to convert to this type.</param>
        /// <param name="converterFilter">Filter indicates which type of processing should be done.</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // Used only as a probe: when no "variable" child exists, the "servervariable" children
            // are read instead, never both kinds.
            System.Xml.XPath.XPathNavigator xpathNode = xmlData.XmlNode.SelectSingleNode("variable");
            System.Xml.XPath.XPathNodeIterator xPathNodeIterator = xmlData.XmlNode.Select("variable");
            if (xpathNode == null)
            {
                xPathNodeIterator = xmlData.XmlNode.Select("servervariable");
            }
            while (xPathNodeIterator.MoveNext())
            {
                // The "vartype" child must exist and be an integer; if it is missing,
                // SelectSingleNode returns null and the cast fails.
                Variable variable =
                    VariableFactory.CreateVariable(
                        (VariableType)xPathNodeIterator.Current.SelectSingleNode("vartype").ValueAsInt, processSummary);

                System.Xml.XPath.XPathNavigator node = xPathNodeIterator.Current;
                XmlData xmlDataForVariables = new XmlData(node, xmlData);
                // The child navigator receives only the inner XML of the element, so the element's
                // own tag is not part of the data it parses.
                xmlDataForVariables.Xml = node.InnerXml;
                variable.ConvertFromXml(xmlDataForVariables, converterFilter);
                Add(variable);
            }

            //now create the xml expression variable collection as well
            xPathNodeIterator = xmlData.XmlNode.Select("xmlexpressionvariable");
            while (xPathNodeIterator.MoveNext())
            {
                // XML expression variables come from a separate element list and are always
                // appended after the ordinary variables.
                Variable variable = VariableFactory.CreateVariable(VariableType.XmlExpression, processSummary);

                //this is weird but this is not set from the xml of xmlexpressionvariables
                //but the new VariableSummary necessary for this need the variabletype, I am hardcoding here
                variable.VariableType = VariableType.XmlExpression;
                System.Xml.XPath.XPathNavigator node = xPathNodeIterator.Current;
                XmlData xmlDataForVariables = new XmlData(node, xmlData);
                xmlDataForVariables.Xml = node.InnerXml;
                variable.ConvertFromXml(xmlDataForVariables, converterFilter);
                Add(variable);
            }

            // The collection fills itself, so the return value is always null.
            return null;
        }

        /// <summary>
        /// Converts the object of this type to xml.
        /// </summary>
        /// <param name="existingXmlData">Existing xml to add the new xml to.</param>
        /// <param name="options">Options that influence the conversion to xml.</param>
        /// <returns>Xml data of the converted object.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // A true bool writes the server variables list; false or any non-bool option writes
            // the variables list.
            ArgumentValidator.ValidateForNotNull("options", options);

            // The variables parameter should always contain the vars for all processes/activities starting with the ongoing process.
            // The bool options is for specifying the type of variables to dump.
            if (options is bool && (bool)options)
            {
                bool serverVariableOption = (bool)options;

                if (serverVariableOption == true)
                {
                    // Every variable is written under servervariableslist, XML expression
                    // variables included.
                    XmlElement xmlElement = existingXmlData.Document.CreateElement("servervariableslist");
                    foreach (Variable variable in this)
                    {
                        // InnerXml is re-parsed on each append, so each fragment must be
                        // well-formed XML on its own.
                        xmlElement.InnerXml += variable.ConvertToXml(existingXmlData, options).Xml;
                    }
                    existingXmlData.Xml = xmlElement.OuterXml;
                }
            }
            else
            {
                // XML expression variables are left out here, while ConvertFromXml reads them from
                // a separate list.
                XmlElement xmlElement = existingXmlData.Document.CreateElement("variableslist");
                foreach (Variable variable in this)
                {
                    if (variable.VariableType != VariableType.XmlExpression)
                    {
                        xmlElement.InnerXml += variable.ConvertToXml(existingXmlData, options).Xml;
                    }
                }
                existingXmlData.Xml = xmlElement.OuterXml;
            }
            return existingXmlData;
        }

        #endregion IXmlConvertible Members

        /// <summary>
        /// Validates the variable and if no variables are present then it adds the default variables.
        /// </summary>
        /// <param name="processVariables">local variable collection.</param>
        /// <param name="processInputVariables">input variable collection.</param>
        /// <param name="processInitialization">Process Initialization input</param>
        public void ValidateAndPopulateVariables(VariableCollection processVariables, JobVariableCollection processInputVariables, ProcessInitialization processInitialization)
        {
            ArgumentValidator.ValidateForNotNull("processVariables", processVariables);
            ArgumentValidator.ValidateForNotNull("processInputVariables", processInputVariables);

            // Only process variables that the input collection names are validated against the
            // captured values.
            VariableCollection variablesToValidate = new VariableCollection();
            VariableCollection capturedVariables = new VariableCollection();

            VariableValidator variableValidator = new VariableValidator();

            foreach (JobVariable inputVariable in processInputVariables)
            {
                foreach (Variable processVariable in processVariables)
                {
                    if (string.Compare(inputVariable.Id, processVariable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        variablesToValidate.Add(processVariable);
                        break;
                    }
                }
            }
            if (processInitialization != null)
            {
                foreach (JobVariable inputVariable in processInitialization.InputVariables)
                {
                    // Captured variables hold only an id, a value and a type from the factory; no
                    // display name or owner is set.
                    Variable processVariable = VariableFactory.CreateVariable(inputVariable.VariableType, processSummary);
                    processVariable.Identity = new VariableIdentity();
                    processVariable.Identity.Id = inputVariable.Id;
                    processVariable.Value = inputVariable.Value;
                    capturedVariables.Add(processVariable);
                }
            }

            // Runs before any values are copied, so a validation failure stops the method with
            // process variables still unchanged.
            variableValidator.ValidateVariables(processSummary.Identity.Id, true, capturedVariables, variablesToValidate, processSummary.Identity.Name, false);
            // When the input list has the same id twice, the last entry's value stays.
            foreach (Variable processVariable in processVariables)
            {
                if (processInitialization != null)
                {
                    foreach (JobVariable inputVariable in processInitialization.InputVariables)
                    {
                        if (string.Compare(inputVariable.Id, processVariable.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            processVariable.Value = inputVariable.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populates the variables.
        /// </summary>
        /// <param name="variables"></param>
        public void PopulateVariables(object variables)
        {
            if (variables != null)
            {
                this.Clear();
                // A non-null argument that is not object[,] throws InvalidCastException, and by
                // then the collection is already cleared.
                object[,] varsArray = (object[,])variables;
                if (varsArray != null)
                {
                    // Row 0 holds ids and row 2 holds values, matching ConvertToObjectArray; row
                    // 1, the type, is read back as System for every entry.
                    int lowerBound = varsArray.GetLowerBound(1);
                    int rowLowerBound = varsArray.GetLowerBound(0);
                    int count = varsArray.GetUpperBound(1) - lowerBound + 1;
                    // Row and column indexes are offset by each dimension's lower bound, so arrays
                    // whose dimensions do not start at 0 are read at the right cells.
                    for (int col = 0; col < count; col++)
                    {
                        object id = varsArray.GetValue(rowLowerBound, col + lowerBound);
                        object value = varsArray.GetValue(rowLowerBound + 2, col + lowerBound);
						// Let's not return the INTERNAL System variables.
						// We may also want to restrict the type and only return User created ones...
						if (id != null && Convert.ToString(value, CultureInfo.InvariantCulture) != "_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170")
						{
							// Entries whose value equals the marker string are skipped, so they
							// never come back from a round trip.
							Variable variable = new Variable();
							variable.Identity.Id = id.ToString();
							variable.Value = value;
							variable.VariableType = VariableType.System;

							this.Add(variable);
						}
                    }
                }
            }
        }

        /// <summary>
        /// Add unique variables from the VariablesCollection into the VariableCollection
        /// </summary>
        /// <param name="varCollection"></param>
        public void AddUniqueVariables(VariableCollection varCollection)
        {
            ArgumentValidator.ValidateForNotNull("varCollection", varCollection);

            if (varCollection.Count > 0)
            {
                foreach (Variable var in varCollection)
                {
                    // FindVariable rejects a null or empty id, so an incoming variable without an
                    // id throws here.
                    if (FindVariable(var.Identity.Id) == null)
                    {
                        this.Add(var);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the variables that have an identity id.
        /// </summary>
        /// <param name="variables"></param>
        public void PopulateVariables(VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (Variable var in variables)
            {
                // Throws when an incoming variable has a null id; variables with an empty id are
                // skipped.
                if (var.Identity.Id.Length > 0)
                {
                    this.Add(var);
                }
            }
        }

        /// <summary>
        /// Populates the variables based on the variable identities. Identities that are not found are skipped.
        /// </summary>
        /// <param name="variables"></param>
        /// <param name="allVariables"></param>
        public void PopulateVariables(VariableIdentityCollection variables, VariableCollection allVariables)
        {
            if (variables != null && allVariables != null)
            {
                foreach (VariableIdentity variableIdentity in variables)
                {
                    // The shared instances from allVariables are added, not copies.
                    Variable tmpVariable = allVariables.FindVariable(variableIdentity.Id);
                    if (tmpVariable != null)
                    {
                        this.Add(tmpVariable);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the variables base on the given variable identities.
        /// </summary>
        /// <param name="variables"></param>
        public void PopulateVariables(VariableIdentityCollection variables)
        {
            if (variables != null)
            {
                foreach (VariableIdentity variableIdentity in variables)
                {
                    // Each new variable holds only its identity, with no value or type.
                    Variable variable = new Variable();
                    variable.Identity = variableIdentity;
                    if (variable != null)
                    {
                        this.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the variable collection to a generic collection (variable id, variable type, variable value)
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification="ignored for porting")]
        public object ConvertToObjectArray()
        {
            if (this.Count > 0)
            {
                // Note interesting requirements for C# -> COM.
                // We need a 2Dimensional array...
                // We cannot have a variant(new VBVariant()) array or VARIANT as it causes a TypeLibImporter Error from C#->COM->C#
                // We have to use a simple native base type, convertable to VARIANT/VBVariant, etc...
                // Otherwise the process data read fields fail to populate if they are of mixed variable types

                // Create rows
                int size = this.Count;
                // The row index is 0 for id, 1 for type and 2 for value, with one column per
                // variable; three variables give object[3, 3].
                object[,] variables = new object[3, size]; // e.g. [3, size];
                // A short index limits the collection to 32,767 variables; the index overflows
                // beyond that.
                short index = 0;
                foreach (Variable variable in this)
                {
                    // populate row with column values
                    variables[0, index] = variable.Identity.Id;
                    variables[1, index] = (Int16)variable.VariableType;
                    variables[2, index] = variable.Value;
                    index++;
                }

                return variables;
            }
            else
            {
                // An empty array still has three rows so callers reading the bounds see the same
                // shape.
                return new object[3, 0];
            }
        }

        /// <summary>
        /// Delete duplicate variables
        /// </summary>
        /// <param name="outputVariables"></param>
        public VariableCollection DeleteDuplicateVariable(VariableCollection outputVariables)
        {
            // Returns null for an empty collection and the same instance when there is nothing to
            // filter out, so callers may get this collection itself back.
            if (this.Count > 0)
            {
                if (outputVariables != null && outputVariables.Count > 0)
                {
                    VariableCollection tempVariableCollection = new VariableCollection();
                    foreach (Variable variable in this)
                    {
                        if (outputVariables.FindVariable(variable.Identity.Id) == null)
                        {
                            tempVariableCollection.Add(variable);
                        }
                    }
                    return tempVariableCollection;
                }
                else
                {
                    return this;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Read Xpdl variables
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="packageLevelElement"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification="ok")]
        public void ConvertFromXpdl(ProcessIdentity processIdentity, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("XpdlPackageLevelElement", packageLevelElement);

            // Find the current process and read the process variable collection.
            XpdlProcess currentProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(processIdentity.Id);

            // Data fields are added before formal parameters, and ids that appear in both lists
            // are added twice.
            AddXpdlVariables(processIdentity, currentProcess.DataFields);

            AddXpdlVariables(processIdentity, currentProcess.FormalParameters);
        }

        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="variables"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification="ok")]
        public void AddXpdlVariables(ProcessIdentity processIdentity, XpdlVariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            ProcessSummary processSummary = new ProcessSummary(processIdentity);
            // The null check cannot fail, since the validation above already throws on null.
            if (variables != null && variables.Count > 0)
            {
                foreach (XpdlVariable variable in variables)
                {
                    Variable processVariable = VariableFactory.CreateVariable(variable.Variable.VariableType, variable.Variable.Identity, processSummary);
                    processVariable.Value = variable.Variable.Value;
                    processVariable.Identity.DisplayName = variable.Variable.Identity.DisplayName;
                    // Only complex variables are marked dynamic; every other type has the flag
                    // cleared.
                    if (processVariable.VariableType == VariableType.Complex)
                    {
                        processVariable.Dynamic = true;
                    }
                    else
                    {
                        processVariable.Dynamic = false;
                    }
                    Add(processVariable);
                }
            }
        }

        /// <summary>
        /// Converts the collection to VariableIdentity collection.
        /// </summary>
        /// <returns></returns>
        public VariableIdentityCollection ConvertToVariableIdentityCollection()
        {
            VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();
            foreach (Variable variable in this)
            {
                variableIdentityCollection.Add(variable.Identity);
            }
            return variableIdentityCollection;
        }

        /// <summary>
        /// Converts the collection to VariableValue collection.
        /// </summary>
        /// <returns></returns>
        public VariableValueCollection ConvertToVariableValueCollection()
        {
            VariableValueCollection variableCollection = new VariableValueCollection();
            foreach (Variable variable in this)
            {
                variableCollection.Add(new VariableValue() { VarId = variable.Identity.Id, VariableType = variable.VariableType, DisplayName = variable.Identity.Name });
            }
            return variableCollection;
        }

        /// <summary>
        /// Add unique variable to the collection
        /// <param name="variable">the variable to be added</param>
        /// </summary>
        public void AddUniqueVariable(Variable variable)
        {
            // This comparison is ordinal and case-sensitive, unlike FindVariable, so ids differing
            // only in case are both added.
            if (Find(tempVariable => tempVariable.Identity.Id == variable.Identity.Id) == null)
            {
                this.Add(variable);
            }
        }

        public void AddVariable(VariableSummary variableSummary)
        {
            if (Find(tempVariable => tempVariable.Identity.Id == variableSummary.Identity.Id) == null)
            {
                // Converted only when the id is absent, so no conversion happens for duplicates.
                this.Add(variableSummary.ConvertToVariable());
            }
        }

        /// <summary>
        /// Add unique variable to the collcetion with variable scope
        /// </summary>
        /// <param name="variable"></param>
        public void AddUniqueVariableWithScope(Variable variable)
        {
            // The same id may appear once per scope.
            if (Find(tempVariable => tempVariable.Identity.Id == variable.Identity.Id && tempVariable.VariableScope == variable.VariableScope) == null)
            {
                this.Add(variable);
            }
        }

        /// <summary>
        /// Add unique variables variables to the collcetion with variable scope
        /// </summary>
        /// <param name="variables"></param>
        public void AddUniqueRangeWithScope(VariableCollection variables)
        {
            if (variables != null && variables.Count > 0)
            {
                foreach (Variable variable in variables)
                {
                    AddUniqueVariableWithScope(variable);
                }
            }
        }


        /// <summary>
        /// Add unique variables variables to the collcetion
        /// </summary>
        /// <param name="variables"></param>
        public void AddUniqueRange(VariableCollection variables)
        {
            if (variables != null && variables.Count > 0)
            {
                foreach (Variable variable in variables)
                {
                    AddUniqueVariable(variable);
                }
            }
        }


        /// <summary>
        /// Add unique variables variables to the collcetion
        /// </summary>
        /// <param name="variables"></param>
        public void AddUniqueRange(List<Variable> variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (Variable variable in variables)
            {
                AddUniqueVariable(variable);
            }
        }

        public VariableCollection FilterInitVariables()
        {
            // Returns null, not an empty collection, when no variable has an owner id and a known
            // type.
            VariableCollection initVariables = null;
            foreach (Variable variable in this)
            {
                if (!(string.IsNullOrEmpty(variable.Identity.OwnerId) || variable.VariableType == VariableType.Unknown))
                {
                    if (initVariables == null)
                    {
                        initVariables = new VariableCollection();
                    }
                    initVariables.Add(variable);
                }
            }
            return initVariables;
        }

        /// <summary>
        /// Add variables with acutal type i.e. captured type 
        /// </summary>
        /// <param name="allVariables">All variables</param>
        public VariableCollection AddVariablesWithActualType(JobVariableCollection allVariables)
        {
            // Returns an empty collection when allVariables is null, not this collection.
            VariableCollection resultVariables = new VariableCollection();
            if (allVariables != null)
            {
                foreach (Variable variable in this)
                {
                    // Set when a capture match is found: the clone takes the captured type and the
                    // original stays untouched.
                    bool unmatchedVariable = false;
                    foreach (JobVariable outputVariable in allVariables)
                    {
                        if (outputVariable.IsCaptureVariable &&
                          string.Compare(variable.Identity.Id, outputVariable.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            Variable resultVariable = new Variable();
                            resultVariable.Clone(variable);
                            resultVariable.VariableType = outputVariable.VariableType;
                            resultVariables.Add(resultVariable);
                            unmatchedVariable = true;
                            break;
                        }
                    }
                    if (!unmatchedVariable)
                    {
                        resultVariables.Add(variable);
                    }
                }
            }
            return resultVariables;
        }


        /// <summary>
        /// Throws a user exception listing the given variables that are not found in this collection.
        /// </summary>
        /// <param name="notFoundVariables"></param>
        /// <param name="ownerId"></param>
        /// <param name="processName"></param>
        /// <param name="nodeId"></param>
        public void CreateVariableNotFoundException(VariableCollection notFoundVariables, string ownerId, string processName, short nodeId)
        {
            if (notFoundVariables != null)
            {
                string variableNames = string.Empty;
                foreach (Variable variable in notFoundVariables)
                {
                    // Ids are trimmed before lookup and listing, so surrounding spaces do not
                    // cause a miss.
                    if (FindVariable(variable.Identity.Id.Trim()) == null)
                    {
                        variableNames = variableNames + variable.Identity.Id.Trim() + ",";
                    }
                }
                if (string.IsNullOrEmpty(variableNames) == false)
                {
                    //remove the last comma
                    variableNames = variableNames.Trim(',');
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServerMessageActivityVariableLoadFailure, null, ownerId, processName, nodeId, variableNames);
                }
            }
        }

        public void RemoveDuplicateAccordingToOwnerId(string processId, string associatedCaseId, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            // Adds to the variables argument while it walks this collection; passing this
            // collection itself would change the list during enumeration and throw.
            List<Variable>.Enumerator e;
            using (e = GetEnumerator())
            {
                while (e.MoveNext())
                {
                    var variable = e.Current;
                    if (variables == null || variables.FindVariable(variable.Identity.Id) == null)
                    {
                        // Duplicate ids with an owner keep the copy owned by processId first, then
                        // the one owned by associatedCaseId, and otherwise every copy.
                        if (FindAll(v => v.Identity.Id == variable.Identity.Id).Count > 1 && !string.IsNullOrEmpty(variable.Identity.OwnerId))
                        {
                            var var_sameProcess =
                                Find(v => v.Identity.Id == variable.Identity.Id && v.Identity.OwnerId == processId);
                            if (var_sameProcess != null)
                            {
                                if (var_sameProcess.Identity.OwnerId == variable.Identity.OwnerId)
                                    variables.Add(variable); // Found from ongoing process
                            }
                            else
                            {
                                var var_sameAC =
                                    Find(
                                        v => v.Identity.Id == variable.Identity.Id && v.Identity.OwnerId == associatedCaseId);
                                if (var_sameAC != null)
                                {
                                    if (var_sameAC.Identity.OwnerId == variable.Identity.OwnerId)
                                        variables.Add(variable); // Found from associated cases
                                }
                                else
                                {
                                    variables.Add(variable); // Found from parent process
                                }
                            }
                        }
                        else
                            variables.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the variable collcetion with another variable collcetion from a DIFFERENT verison or a DIFFERENT process.
        /// </summary>
        /// <param name="variablesToCompareWith">The colleciton of variables to compare with.</param>
        /// <param name="initializationVariables">The initilization variables of this instance.</param>
        /// <param name="initializationVariablesToCompareWith">The intilization variabels of the variable collection to compare with.</param>
        /// <param name="version">The version of this instance.</param>
        /// <param name="versionToCompareWith">The version of the collcetion to compare with.</param>
        /// <param name="processDataModels">Data models of current process.</param>
        /// <param name="processToCompareWithDataModels">Data models of process to compare with.</param>
        /// <returns></returns>
        public ArtefactCompareResult CompareWith(VariableCollection variablesToCompareWith, VariableIdentityCollection initializationVariables, VariableIdentityCollection initializationVariablesToCompareWith, 
                double version, double versionToCompareWith, DataModelCollection processDataModels, DataModelCollection processToCompareWithDataModels)
        {
            ArgumentValidator.ValidateForNotNull("variablesToCompareWith", variablesToCompareWith);

            ArtefactCompareResult thisCompareResult = new ArtefactCompareResult();
            thisCompareResult.Grouping = ProcessCompareResultGrouping.Variables;

            //for each variable in this collection find the one with the same id in the variablesToCompareTo and compare them
            //if no variable exists with same id in the variablesToCompareTo then it means an addition has happened
            foreach (Variable variable in this)
            {
                // Ids are compared case-sensitively here, unlike FindVariable.
                Variable variableToCompareWith = variablesToCompareWith.FirstOrDefault(a => a.Identity.Id == variable.Identity.Id);
                if (variableToCompareWith != null)
                {
                    thisCompareResult.ChildArtefacts.Add(variable.CompareWith(variableToCompareWith, initializationVariables, initializationVariablesToCompareWith,
                        processDataModels, processToCompareWithDataModels, version, versionToCompareWith, false));
                }
                else
                {
                    //add the check only in order to show variable addition only once, while it's availabe in both processes
                    if (!thisCompareResult.ChildArtefacts.Any(a => a.PropertyName == variable.Identity.Id))
                    {
                        thisCompareResult.ChildArtefacts.Add(variable.CompareWith(null, null, null, processDataModels, null, version, versionToCompareWith, true));
                    }
                }
            }

            //now find all the variables that are not in this collection (deleted variables)
            foreach (Variable variableToCompareWith in variablesToCompareWith)
            {
                // Any id already reported, matched or added, is skipped, so only ids missing from
                // this collection are reported as deleted.
                if (!thisCompareResult.ChildArtefacts.Any(a => a.PropertyName == variableToCompareWith.Identity.Id))
                {
                    thisCompareResult.ChildArtefacts.Add(variableToCompareWith.CompareWith(null, null, null, null, processToCompareWithDataModels, version, versionToCompareWith, false));
                }
            }

            return thisCompareResult;
        }

        /// <summary>
        /// Finds a VariableCollection's Document or Folder variable in variable
        /// collection that matches id with the input collection.
        /// </summary>
        /// <returns></returns>
        public Variable FindDocumentOrFolderVariable(VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);

            // The starting instance is returned when inputVariables is empty; otherwise the result
            // is null when no match is found.
            var documentOrFolderVariable = new Variable();
            foreach (Variable inputVar in inputVariables)
            {
                documentOrFolderVariable = Find(docOrFolderVar => docOrFolderVar.Identity.Id == inputVar.Identity.Id
                                                                  && (docOrFolderVar.VariableType == VariableType.Document || docOrFolderVar.VariableType == VariableType.Folder));
                if (documentOrFolderVariable != null)
                    break;
            }

            return documentOrFolderVariable;
        }

        void Initialize()
        {
            
        }

        /// <summary>
        /// DataContract deserialization does not run constructors, so the setup hook is called
        /// here.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
