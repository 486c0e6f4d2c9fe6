/*
 * Works out which kind of variable an id refers to and caches the variable sets it searches.
 * SearchVariable looks an id up in process, case, secured, server and business data variables in
 * that order, and copies the matching type and trimmed id into BaseVariableType and
 * BaseVariableId. Case and server sets are fetched through repositories only while their cached
 * collection is empty, so later lookups reuse the first load. UpdateVariableBaseType adds
 * fallbacks for data backbone and field ids, and GetConditionTextReferences runs each variable
 * parsed from a condition through it.
 */
using System;
using System.Linq;
using Agility.Common.Validation;

// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using CaseProcesses;
    using DalsaTix.Common.Rules;
    using Enumerations;
    using Factories;
    using Interfaces.Repository;
    using Processes;
    using Rules;
    using Server;

    /// <summary>
    /// A store of variables at cases, server and process level
    /// </summary>
    [DataContract]
    public class VariableStore
    {
        [DataMember]
        public VariableCollection ProcessVariables { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "ok")]
        public VariableCollection CaseVariables { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods",
            Justification = "Name is appropriate")]
        public VariableCollection ServerVariables { get; set; }

        /// <summary>
        /// Secured Server variables are also stored here. The purpose is to reduce db accesses.
        /// </summary>
        [DataMember]
        public VariableCollection SecuredVariables { get; set; }

        /// <summary>
        /// These are the variables used for display of an associated map
        /// </summary>
        [DataMember]
        public VariableCollection VariablesUsedInMap { get; set; }
        
        [DataMember]
        public BusinessDataVariableCollection BusinessData { get; set; }

        [DataMember]
        public CaseIdentity AssociatedCaseIdentity { get; set; }

        /// <summary>
        /// Every collection starts empty rather than null, which the loaders rely on when they test
        /// Count.
        /// </summary>
        public VariableStore()
        {
            this.ProcessVariables = new VariableCollection();
            this.CaseVariables = new VariableCollection();
            this.ServerVariables = new VariableCollection();
            this.SecuredVariables = new VariableCollection();
            this.BusinessData = new BusinessDataVariableCollection();
            this.VariablesUsedInMap = new VariableCollection();
        }

        /// <summary>
        /// Returns true when the variable is found, and also when it has no identity or an empty
        /// id, because no lookup happens then. A hit sets only the base type and base id;
        /// Identity.Id itself is not changed.
        /// </summary>
        public bool SearchVariable(Variable variable)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variable), variable);
            bool foundVariable = true;

            if (variable.Identity != null && !string.IsNullOrEmpty(variable.Identity.Id))
            {
                // The trimmed id drives every lookup and is what BaseVariableId receives, so " x "
                // resolves as "x".
                var varId = variable.Identity.Id.Trim();
                var retVar = this.ProcessVariables.FindVariable(varId);
                if (retVar != null)
                {
                    variable.BaseVariableType = retVar.VariableType;
                    variable.BaseVariableId = varId;
                }
                else
                {
                    // Case variables are loaded only when a case id is associated; otherwise the
                    // cached CaseVariables, possibly empty, are searched.
                    if (this.AssociatedCaseIdentity != null && !string.IsNullOrEmpty(this.AssociatedCaseIdentity.CaseId))
                    {
                        this.GetCaseVariables(this.AssociatedCaseIdentity.CaseId);
                    }

                    retVar = this.CaseVariables.FindVariable(varId);
                    if (retVar != null)
                    {
                        variable.BaseVariableType = retVar.VariableType;
                        variable.BaseVariableId = varId;
                    }
                    else
                    {
                        // Secured variables are searched only as already cached; nothing loads
                        // them on this path.
                        retVar = this.SecuredVariables.FindVariable(varId);
                        if (retVar != null)
                        {
                            variable.BaseVariableType = retVar.VariableType;
                            variable.BaseVariableId = varId;
                        }
                        else
                        {
                            // Loads the non-secure server variables if none are cached; the result
                            // is stored in ServerVariables, which the next line reads.
                            this.GetServerVariables(false);
                            retVar = this.ServerVariables.FindVariable(varId);
                            if (retVar != null)
                            {
                                variable.BaseVariableType = retVar.VariableType;
                                variable.BaseVariableId = varId;
                            }
                            else
                            {
                                if (this.BusinessData != null)
                                {
                                    var businessDataVariable =
                                        this.BusinessData.Find(x => x.Identity.Id == varId);

                                    if (businessDataVariable != null)
                                    {
                                        // Business data types are mapped to a VariableType rather
                                        // than copied.
                                        variable.BaseVariableType =
                                            businessDataVariable.VariableType.GetVariableTypeFromBusinessDataType();
                                        variable.BaseVariableId = varId;
                                    }
                                    else
                                    {
                                        foundVariable = false;
                                    }
                                }
                                else
                                {
                                    foundVariable = false;
                                }
                            }
                        }
                    }
                }
            }

            return foundVariable;
        }


        /// <summary>
        /// Resolves the base type by plain lookup first, then as a data backbone id, then as a
        /// field id. Identity.Id is set back to its value on entry at the end, because SearchField
        /// rewrites it while searching.
        /// </summary>
        public void UpdateVariableBaseType(Variable variable)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variable), variable);
            if (variable.Identity != null && !string.IsNullOrEmpty(variable.Identity.Id))
            {
                var varId = variable.Identity.Id;
                //returns true or false
                if (!this.SearchVariable(variable))
                {
                    // A data backbone id takes precedence over a field id; an id that is neither
                    // stays unresolved.
                    var fieldType = Variable.IsFieldId(variable.Identity.Id);
                    if (fieldType.IsDataBackboneField)
                    {
                        variable.BaseVariableType = VariableType.DataBackbone;
                        variable.BaseVariableId = variable.Identity.Id;
                    }
                    else if (fieldType.IsField)
                    {
                        this.SearchField(variable);
                    }
                }

                variable.Identity.Id = varId;
            }
        }

        /// <summary>
        /// Returns the requested cache when it is non-empty; otherwise fetches that set for
        /// GlobalSettings.ServerId, without values, and replaces the matching cache. An empty fetch
        /// leaves the cache empty, so the next call fetches again.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Get is required")]
        public VariableCollection GetServerVariables(bool getSecuredVariables)
        {
            if (this.SecuredVariables.Count > 0 & getSecuredVariables)
            {
                return this.SecuredVariables;
            }

            if (this.ServerVariables.Count > 0 && !getSecuredVariables)
            {
                return this.ServerVariables;
            }

            var variableRepository = RepositoryFactory.CreateServerRepository();
            var server = new ServerIdentity { Id = GlobalSettings.ServerId };
            var serverVariables = variableRepository.GetServerVariables(server,
                new ServerVariablesFilter { RetrieveValue = false, RetrieveVariableValue = false, IsSecure = getSecuredVariables });

            if (getSecuredVariables)
            {
                this.SecuredVariables = serverVariables;
            }
            else
            {
                this.ServerVariables = serverVariables;
            }

            return serverVariables;
        }

        /// <summary>
        /// Fetches only while CaseVariables is empty; afterwards the cached set is returned and
        /// caseId is ignored, so a different caseId still gets the first set.
        /// </summary>
        public VariableCollection GetCaseVariables(string caseId)
        {
            if (this.CaseVariables.Count == 0)
            {
                var variableRepository = RepositoryFactory.CreateVariableRepository();
                var process = new ProcessSummary
                {
                    Identity = new ProcessIdentity { Id = caseId }
                };

                this.CaseVariables = variableRepository.GetVariables2(process, Enumerations.DataFormat.Xml, string.Empty);
            }

            return this.CaseVariables;
        }

        /// <summary>
        /// Returns the rule inputs parsed from the condition text as variables with resolved base
        /// types; null or empty text yields an empty collection. Inputs that RuleFormatter treats
        /// as event names are left out, and the rest go through AddUniqueVariable.
        /// </summary>
        public VariableCollection GetConditionTextReferences(string conditionText)
        {
            VariableCollection retVar = new VariableCollection();
            if (!string.IsNullOrEmpty(conditionText))
            {
                ConditionRuleParser ruleParser = new ConditionRuleParser();
                VariableCollection ruleReferences = ruleParser.TryParseRuleToNewFormat(conditionText).RuleInputs.ConvertToVariables();

                if (ruleReferences != null)
                {
                    foreach (Variable ruleRef in ruleReferences)
                    {
                        if (RuleFormatter.IsEventName(ruleRef.Identity.Id) == false)
                        {
                            this.UpdateVariableBaseType(ruleRef);
                            retVar.AddUniqueVariable(ruleRef);
                        }
                    }
                }
            }

            return retVar;
        }
        
        /// <summary>
        /// Tries the id as given, then with '_' and '@' swapped. An id without '@' first has every
        /// '_' turned into '@'; then, while the first '@' sits after index 1, the last '@' becomes
        /// '_' and the lookup repeats. For "tab_col_x" the tries are "tab_col_x", "tab@col_x", then
        /// "tab_col_x". The id is left in its last tried form, which UpdateVariableBaseType
        /// restores.
        /// </summary>
        public bool SearchField(Variable variable)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variable), variable);
            bool found = false;
            found = this.InternalSerachField(variable);

            if (!found)
            {
                if (variable.Identity.Id.Count(f => f == '@') == 0)
                {
                    variable.Identity.Id = variable.Identity.Id.Replace("_", "@");
                }

                // Stops on success or once no '@' remains after index 1, so an id whose first '@'
                // is at index 0 or 1 gets no retries.
                while (variable.Identity.Id.IndexOf("@", StringComparison.OrdinalIgnoreCase) > 1 && !found)
                {
                    int indexOf = variable.Identity.Id.LastIndexOf("@", StringComparison.OrdinalIgnoreCase);
                    variable.Identity.Id = variable.Identity.Id.Remove(indexOf, 1).Insert(indexOf, "_");
                    found = this.InternalSerachField(variable);
                }
            }

            return found;
        }

        /// <summary>
        /// Searches with the id as rewritten by ProcessPotentialFieldId, then puts back the id it
        /// was called with; the table name it yields is discarded.
        /// </summary>
        private bool InternalSerachField(Variable variable)
        {
            string id = variable.Identity.Id;
            string tableName = string.Empty;
            var rfId = id;
            Variable.ProcessPotentialFieldId(ref id, ref tableName, VariableType.Empty, false);
            variable.Identity.Id = id;
            var found = this.SearchVariable(variable);
            variable.Identity.Id = rfId;

            return found;
        }
    }
}
