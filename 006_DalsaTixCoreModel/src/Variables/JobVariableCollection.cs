/*
 * Holds job variables and finds them by owner id and variable id, both compared
 * case-insensitively. It also updates, merges, filters and converts them between JobVariable and
 * Variable forms. The update methods take an incoming variable and split its id into a base id and
 * an optional data-object or capture field. They then either set Value directly or pass through
 * UpdateDataObjectOrCaptureVariableFieldValues. The Retrieve and Filter methods return new
 * collections holding the same JobVariable objects, and some of them rewrite complex values from
 * XML text in place. UpdateFromVariableCollection, UpdateVariableValuesInMemory and
 * GetCommonVariables instead match ids with case-sensitive equality and compare variable types.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using ServerXml = DalsaTix.Common.Xml;
using DataObject = DalsaTix.Core.Model.Server.DataObject;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// The collection-level InitChildMapVars and ChangeControl values are set by Initialize and
    /// exposed through properties; no method in this class reads them.
    /// </summary>
    [CollectionDataContract]
    public class JobVariableCollection : BaseCollection<JobVariable>
    {
        /// <summary>
        /// Set to true by Initialize.
        /// </summary>
        private bool initChildMapVars;
        /// <summary>
        /// Set to Unchanged by Initialize.
        /// </summary>
        private JobVariableChangeControl changeControl;

        public JobVariableCollection()
        {
            // Sets InitChildMapVars to true and ChangeControl to Unchanged.
            Initialize();
        }

        /// <summary>
        /// Wraps each Variable in a new JobVariable, in source order and without a duplicate check.
        /// Initialize is not called here, so InitChildMapVars starts false and ChangeControl starts
        /// at the default value of JobVariableChangeControl.
        /// </summary>
        public JobVariableCollection(VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull( "variables", variables );

            foreach ( Variable variable in variables )
            {
                Add( new JobVariable( variable ) );
            }
        }


        public bool InitChildMapVars
        {
            get
            {
                return initChildMapVars;
            }
            set
            {
                initChildMapVars = value;
            }
        }

        public JobVariableChangeControl ChangeControl
        {
            get
            {
                return changeControl;
            }
            set
            {
                changeControl = value;
            }

        }


       /// <summary>
       /// Finds the job variable.
       /// </summary>
       /// <param name="varId">The variable id.</param>
       /// <returns></returns>
        public JobVariable FindJobVariable( string varId )
        {
            // A null or empty id returns null. Otherwise the first match on id alone is returned,
            // regardless of owner, so when two owners share an id the earlier entry wins.
            if ( !String.IsNullOrEmpty( varId ) )
            {
                foreach ( JobVariable var in this )
                {
                    if ( String.Compare( var.Id, varId, StringComparison.OrdinalIgnoreCase ) == 0 )
                        return var;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on both owner id and variable id, case-insensitively; the argument itself must
        /// be non-null.
        /// </summary>
        public JobVariable FindJobVariable( JobVariable newVariable )
        {
            ArgumentValidator.ValidateForNotNull( "newVariable", newVariable );

            foreach ( JobVariable var in this )
            {
                if ( ( String.Compare( var.OwnerId, newVariable.OwnerId, StringComparison.OrdinalIgnoreCase ) == 0 ) &&
                     ( String.Compare( var.Id, newVariable.Id, StringComparison.OrdinalIgnoreCase ) == 0 ) )
                    return var;
            }
            return null;
        }

        /// <summary>
        /// Neither argument is validated, and String.Compare treats two nulls as equal, so a null
        /// owner id finds a variable whose OwnerId is null.
        /// </summary>
        public JobVariable FindJobVariable( string varId, string variableOwnerId )
        {
            foreach ( JobVariable var in this )
            {
                if ( ( String.Compare( var.OwnerId, variableOwnerId, StringComparison.OrdinalIgnoreCase ) == 0 ) &&
                     ( String.Compare( var.Id, varId, StringComparison.OrdinalIgnoreCase ) == 0 ) )
                    return var;
            }
            return null;
        }


       /// <summary>
       /// Updates the job variable only if it already exists.
       /// </summary>
       /// <param name="newVariable">The new variable.</param>
       /// <returns></returns>
        public bool UpdateJobVariable( JobVariable newVariable, bool updateFieldValues = false)
        {
            // Returns true at the first entry matching the incoming owner and base id. When
            // updateFieldValues is set and the id names a field, only that field's data is
            // written; otherwise Value is replaced. Both type fields are copied in either case.
            ArgumentValidator.ValidateForNotNull( "newVariable", newVariable );

            foreach ( JobVariable var in this )
            {
                // Reset on each pass because the ref calls below rewrite varId, fieldId and
                // attributeId.
                string varId = newVariable.Id;
                string fieldId = String.Empty;
                string attributeId = String.Empty;
                short  backboneId = 0;
                bool processPotentialCaptureField = false;

                // When false, the raw incoming id is matched and no field routing happens.
                if (updateFieldValues)
                {
                    // We must check for capture variable fields and data object fields since the incoming variable Id may actually be one of those types.
                    Variable.ProcessPotentialDataBackboneId(ref varId, ref backboneId, ref fieldId);
                    processPotentialCaptureField = CaptureVariableProcessor.ProcessPotentialField(VariableType.Empty, ref varId, ref fieldId, ref attributeId);
                }

                // Compares the stripped base id, so an incoming field-qualified id still finds its
                // parent variable.
                if ( ( String.Compare( var.OwnerId, newVariable.OwnerId, StringComparison.OrdinalIgnoreCase ) == 0 ) &&
                     ( String.Compare( var.Id, varId, StringComparison.OrdinalIgnoreCase ) == 0 ) )
                {
                    // If we did find a field id, then we are going to try and update the data as such instead
                    // of the actual variable value.
                    if (processPotentialCaptureField)
                    {
                        UpdateDataObjectOrCaptureVariableFieldValues(newVariable, var, varId, fieldId, attributeId);
                    }
                    else
                    {
                        var.Value = newVariable.Value;
                    }

                    // Type information is copied even when only a field of the data was updated.
                    var.VariableType = newVariable.VariableType;
                    var.BaseVariableType = newVariable.BaseVariableType;
                    // A variable marked New keeps that status; any other status becomes Unchanged
                    // after the update.
                    if (var.ChangeStatus != JobVariableChangeControl.New)
                    {
                        var.ChangeStatus = JobVariableChangeControl.Unchanged;
                    }
                    return true;
                }
            }
            // No entry matched, so nothing was changed.
            return false;
        }

        /// <summary>
        /// Only DataObject, Document and Folder variables are handled; for any other type nothing
        /// is written.
        /// </summary>
        private void UpdateDataObjectOrCaptureVariableFieldValues(JobVariable newVariable, JobVariable variable, string varId, string fieldId, string attributeId)
        {
            if (variable.VariableType == VariableType.DataObject)
            {
                // The data object is kept as serialized text in Value. It is read with the
                // invariant culture, one field is changed, and the whole object is written back as
                // a new string.
                DataObjectProcessor processor = new DataObjectProcessor();
                DataObject dataObject;
                // Deserialize the data object that is stored in the variable
                dataObject = processor.DeserializeDataObject(Convert.ToString(variable.Value, System.Globalization.CultureInfo.InvariantCulture));
                // Update the value in the data object.
                processor.UpdateFieldValue(fieldId, newVariable.Value, ref dataObject);
                // Serialize the data object back to a string and update the variable.
                variable.Value = processor.SerializeDataObject(dataObject);
            }
            else if (variable.VariableType == VariableType.Document || variable.VariableType == VariableType.Folder)
            {
                // Value is read as the data owner id of the capture variable and must be non-null,
                // because ToString is called on it.
                string dataOwnerId = variable.Value.ToString();
                CaptureVariableType captureVariableType = (variable.VariableType == VariableType.Document) ? CaptureVariableType.Document : CaptureVariableType.Folder;
                // A fresh field collection is filled by ProcessCaptureField with the new value,
                // then passed to RetrieveOrUpdateCaptureVariableFields with its flag false. The
                // job variable's own Value is not reassigned in this branch.
                RuntimeCaptureVariableFieldCollection captureVariableFields = new RuntimeCaptureVariableFieldCollection();
                CaptureVariableProcessor.ProcessCaptureField(varId, captureVariableType, fieldId, attributeId, ref dataOwnerId, newVariable.Value, captureVariableFields);
                CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(captureVariableFields, false, null, null);
            }
        }


       /// <summary>
       /// Updates the job variable only if it already exists.
       /// </summary>
       /// <param name="newVariable">The new variable.</param>
       /// <returns></returns>
        public bool UpdateJobVariableValue(JobVariable newVariable)
        {
            // Works like UpdateJobVariable with updateFieldValues always true, but leaves
            // VariableType, BaseVariableType and ChangeStatus untouched.
            ArgumentValidator.ValidateForNotNull( "newVariable", newVariable );

            foreach ( JobVariable var in this )
            {
                string varId = newVariable.Id;
                string fieldId = String.Empty;
                string attributeId = String.Empty;
                short  backboneId = 0;
                bool processPotentialCaptureField = false;

                // We must check for capture variable fields and data object fields since the incoming variable Id may actually be one of those types.
                Variable.ProcessPotentialDataBackboneId(ref varId, ref backboneId, ref fieldId);
                processPotentialCaptureField = CaptureVariableProcessor.ProcessPotentialField(VariableType.Empty, ref varId, ref fieldId, ref attributeId);


                if ( ( String.Compare( var.OwnerId, newVariable.OwnerId, StringComparison.OrdinalIgnoreCase ) == 0 ) &&
                     ( String.Compare( var.Id, varId, StringComparison.OrdinalIgnoreCase ) == 0 ) )
                {
                    // If we did find a field id, then we are going to try and update the data as such instead
                    // of the actual variable value.
                    if (processPotentialCaptureField)
                    {
                        UpdateDataObjectOrCaptureVariableFieldValues(newVariable, var, varId, fieldId, attributeId);
                    }
                    else
                    {
                        var.Value = newVariable.Value;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the job variable values - need to update the in-memory copy of the job variable
        /// so that isn't overwritten by what is being saved to persistent storage.
        /// </summary>
        /// <param name="newVariables">The new variables.</param>
        /// <returns></returns>
        public void UpdateJobVariableValues( JobVariableCollection newVariables )
        {
            // Each incoming variable is applied on its own; entries with no match are skipped, and
            // the per-item results are discarded.
            ArgumentValidator.ValidateForNotNull( "newVariables", newVariables );

            foreach ( JobVariable var in newVariables )
            {
                UpdateJobVariableValue( var );
            }
        }


        public bool UpdateJobOwnerId( string variableId, string oldOwnerId, string newOwnerId )
        {
            // newOwnerId is not validated, so it can set an owner to null or empty. Only the first
            // matching entry is re-owned, and the method returns whether one was found.
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "variableId", variableId );
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "ownerId", oldOwnerId );

            foreach ( JobVariable var in this )
            {
                if ( ( String.Compare( var.OwnerId, oldOwnerId, StringComparison.OrdinalIgnoreCase ) == 0 ) &&
                     ( String.Compare( var.Id, variableId, StringComparison.OrdinalIgnoreCase ) == 0 ) )
                {
                    var.OwnerId = newOwnerId;
                    return true;
                }
            }
            return false;
        }


        public void AddNewJobVariables( JobVariableCollection newJobVariables )
        {
            // A null or empty argument is a no-op. Membership is checked against this collection
            // as it grows, so a variable repeated within newJobVariables is added only once.
            if ( newJobVariables != null &&
                newJobVariables.Count > 0 )
            {
                foreach ( JobVariable var in newJobVariables )
                {
                    if ( FindJobVariable( var ) == null )
                    {
                        Add( var );
                    }
                }
            }
        }


        /// <summary>
        /// Finds the job variables and makes a new collection from the results.
        /// </summary>
        /// <param name="variableOwnerId">The variable owner id.</param>
        /// <returns></returns>
        public JobVariableCollection FindJobVariables( string variableOwnerId )
        {
            // The result is built with the parameterless constructor and holds the same
            // JobVariable objects, matched by owner case-insensitively.
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "variableOwnerId", variableOwnerId );

            JobVariableCollection results = new JobVariableCollection();
            foreach ( JobVariable var in this )
            {
                if ( string.Compare( var.OwnerId, variableOwnerId, StringComparison.OrdinalIgnoreCase ) == 0 )
                {
                    results.Add( var );
                }
            }
            return results;
        }


        public VariableCollection ConvertToVariables()
        {
            // An empty collection yields an empty VariableCollection.
            VariableCollection result = new VariableCollection();

            if ( ( this != null ) &&
                 ( Count > 0 ) )
            {
                foreach ( JobVariable jv in this )
                {
                    // Copies id, both types, value, Dynamic, display name, owner, version and
                    // capture object; ChangeStatus has no counterpart and is dropped.
                    Variable var = new Variable();
                    var.Identity.Id  = jv.Id;
                    var.VariableType = jv.VariableType;
                    var.BaseVariableType = jv.BaseVariableType;
                    var.Value        = jv.Value;
                    var.Dynamic      = jv.Dynamic;
                    var.Identity.DisplayName = jv.DisplayName;
                    var.Identity.OwnerId     = jv.OwnerId;
                    var.Identity.Version = jv.Version;
                    var.CaptureVariableObject = jv.CaptureVariableObject;

                    result.Add( var );
                }
            }

            return result;
        }


        public VariableIdentityCollection ConvertToVariableIdentities()
        {
            VariableIdentityCollection result = new VariableIdentityCollection();

            // Keeps only id, version and owner of each entry.
            foreach ( JobVariable jv in this )
            {
                VariableIdentity vi = new VariableIdentity();
                vi.Id      = jv.Id;
                vi.Version = jv.Version;
                vi.OwnerId = jv.OwnerId;
                result.Add( vi );
            }

            return result;
        }


        /// <summary>
        /// Populates the job variables, assumes this is constructed properly for use otherwise the results are undefined.
        /// </summary>
        /// <param name="variables">The variables.</param>
        public void PopulateJobVariables(VariableCollection variables)
        {
            // Appends without checking for existing entries, so calling it twice doubles every
            // variable.
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (Variable var in variables)
            {
                Add(new JobVariable(var));
            }
        }

        /// <summary>
        /// Updates the job variable's value. These variables must already exist Otherwise the results are undefined.
        /// </summary>
        /// <param name="variables">The variables.</param>
        public void UpdateFromVariableCollection(VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            // An empty collection is filled from the variables instead of being matched.
            if (this.Count == 0)
            {
                this.PopulateJobVariables(variables);
                return;
            }

            // Every pair is compared: ids use case-sensitive string equality, types must be equal,
            // and owner is ignored. If several variables match one job variable, the last one's
            // value remains, and each match marks the job variable Modified even when the value is
            // the same. Variables with no match are not added.
            foreach (var jobVariable in this)
            {
                foreach (var variable in variables)
                {              
                    if (jobVariable.Id == variable.Identity.Id && jobVariable.VariableType == variable.VariableType)
                    {
                        jobVariable.Value = variable.Value;
                        jobVariable.ChangeStatus = JobVariableChangeControl.Modified;
                    }
                }
            }
        }

        public void UpdateVariableValuesInMemory(VariableCollection variables, string dataOwnerId)
        {
            ArgumentValidator.ValidateForNotNull("variables", variables);

            // Unlike UpdateFromVariableCollection, the owner must also equal dataOwnerId exactly.
            // Only the first matching job variable is updated, and ChangeStatus is not touched.
            foreach (var variable in variables)
            {
                foreach (JobVariable jobVariable in this)
                {
                    if(jobVariable.Id == variable.Identity.Id && jobVariable.VariableType == variable.VariableType &&
                        jobVariable.OwnerId == dataOwnerId)
                    {
                        jobVariable.Value = variable.Value;
                        break;
                    }   
                }
            }
        }



        public JobVariableCollection RetrieveVariablesOfChangeStatusType(JobVariableChangeControl jobVariableChangeControl, bool getComplexVariable)
        {
            // Returns entries with the given change status, as the same objects. An empty
            // collection gives an empty result.
            JobVariableCollection jobVariableCollection = new JobVariableCollection();
            
            if ((this != null) &&
                (Count > 0))
            {
                foreach (JobVariable jobVariable in this)
                {
                    if (jobVariable.ChangeStatus == jobVariableChangeControl)
                    {
                        // The conversion rewrites Value on the stored object, so this collection
                        // sees the converted value afterwards.
                        if (getComplexVariable && jobVariable.VariableType == VariableType.Complex)
                        {     
                            ComplexVariable complexVariable = new ComplexVariable();
                            
                            // Value is expected to hold the XML text as a string. A null or empty
                            // value becomes null, and otherwise ComplexVariable parses it and
                            // supplies ComplexValue.
                            if (jobVariable.Value != null && !string.IsNullOrEmpty((string)jobVariable.Value))
                            {
                                ServerXml.XmlData xmlData = new ServerXml.XmlData((string)jobVariable.Value);
                                complexVariable.ConvertFromXml(xmlData, null);
                            
                                jobVariable.Value = complexVariable.ComplexValue;
                            }
                            else
                            {
                                jobVariable.Value = null;
                            }
                        }

                        jobVariableCollection.Add(jobVariable);
                    }
                }
            }

            return jobVariableCollection;
        }

        public JobVariableCollection RetrieveVariablesOfChangeStatusType(string ownerId, JobVariableChangeControl jobVariableChangeControl, bool getComplexVariable)
        {
            // Same as the overload above, with the additional rule that OwnerId must equal ownerId
            // case-insensitively.
            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            if ( ( this != null ) &&
                ( Count > 0 ) )
            {
                foreach ( JobVariable jobVariable in this )
                {
                    if ( jobVariable.ChangeStatus == jobVariableChangeControl && 
                        String.Compare(jobVariable.OwnerId, ownerId, StringComparison.OrdinalIgnoreCase ) == 0 )
                    {
                        if ( getComplexVariable && jobVariable.VariableType == VariableType.Complex )
                        {
                            ComplexVariable complexVariable = new ComplexVariable();
                            
                            if (jobVariable.Value != null && !string.IsNullOrEmpty((string)jobVariable.Value))
                            {
                                ServerXml.XmlData xmlData = new ServerXml.XmlData( ( string ) jobVariable.Value );
                                complexVariable.ConvertFromXml( xmlData, null );

                                jobVariable.Value = complexVariable.ComplexValue;
                            }
                            else
                            {
                                jobVariable.Value = null;
                            }
                        }

                        jobVariableCollection.Add( jobVariable );
                    }
                }
            }

            return jobVariableCollection;
        }


        /// <summary>
        /// Retrieves the complex variable as a xml variable so it can be persisted.
        /// </summary>
        /// <param name="getComplexVariable">if set to <c>true</c> [get complex variable].</param>
        /// <param name="ignoreXmlAndJsonExpression">if set to <c>true</c> Xml and Json expression JobVariables are not included.</param>
        /// <returns></returns>
        [SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required" )]
        public JobVariableCollection RetrieveAllVariables(bool getComplexVariable, bool ignoreXmlAndJsonExpression = false)
        {
            // Returns one entry per owner and id, keeping the first occurrence. Complex variables
            // are marked Dynamic, and XML and JSON expression variables can be left out.
            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            if ((this != null) &&
                (Count > 0))
            {
                foreach (JobVariable jobVariable in this)
                {
                    // only unique items.
                    if ( jobVariableCollection.FindJobVariable( jobVariable ) == null )
                    {
                        if ( jobVariable.VariableType == VariableType.Complex )
                        {
                            // Only string values are parsed, so a value already turned into
                            // ComplexValue by an earlier call is left as it is.
                            if ( getComplexVariable && jobVariable.Value != null && ( jobVariable.Value is string ) )
                            {
                                ComplexVariable complexVariable = new ComplexVariable();
                                ServerXml.XmlData  xmlData       = new ServerXml.XmlData( ( string ) jobVariable.Value );
                                complexVariable.ConvertFromXml( xmlData, null );

                                jobVariable.Value = complexVariable.ComplexValue;
                            }

                            // Set for every Complex variable, even when getComplexVariable is
                            // false; like the conversion above, this changes the stored object.
                            jobVariable.Dynamic = true;
                        }

                        // For example, with ignoreXmlAndJsonExpression true, an XmlExpression
                        // variable is skipped, while a Complex variable is still added.
                        if (ignoreXmlAndJsonExpression)
                        {
                            if (jobVariable.VariableType != VariableType.XmlExpression &&
                                jobVariable.VariableType != VariableType.JsonExpression)
                            {
                                jobVariableCollection.Add(jobVariable);
                            }
                        }
                        else
                        {
                            jobVariableCollection.Add(jobVariable);
                        }
                    }
                }
            }
            return jobVariableCollection;
        }


        public JobVariableCollection FilterNewVariables( bool removeProcessVariables, ProcessIdentity parentProcessIdentity, ProcessIdentity childProcessIdentity = null )
        {
            // Deduplicates by owner and id and, when removeProcessVariables is set, drops
            // variables whose id also appears under the parent or child process as owner.
            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            if (Count > 0)
            {
                foreach (JobVariable jobVariable in this)
                {
                    // We must make sure this variable does not exist in memory already.
                    if (jobVariableCollection.FindJobVariable(jobVariable) == null)
                    {
                        // For example, with removeProcessVariables true and parent id P, a
                        // variable with id X is dropped if this collection holds any variable X
                        // owned by P, including itself when its own owner is P. A null identity
                        // skips that half of the test.
                        if ( !removeProcessVariables ||
                             ( ( parentProcessIdentity == null ||
                                 FindJobVariable( jobVariable.Id, parentProcessIdentity.Id ) == null ) &&
                               ( childProcessIdentity == null ||
                                 FindJobVariable( jobVariable.Id, childProcessIdentity.Id ) == null ) ) )
                        {
                            jobVariableCollection.Add( jobVariable );
                        }
                    }
                }
            }
            return jobVariableCollection;
        }

        public JobVariableCollection FilterUpdatedVariables(bool removeProcessVariables, ProcessIdentity parentProcessIdentity, ProcessIdentity childProcessIdentity = null)
        {
            // Applies the same owner-and-id deduplication and process-variable exclusion as
            // FilterNewVariables.
            JobVariableCollection jobVariableCollection = new JobVariableCollection();

            if (Count > 0)
            {
                foreach (JobVariable jobVariable in this)
                {
                    // We must make sure this variable DOES exist in memory already.
                    if (FindJobVariable(jobVariable) != null && jobVariableCollection.FindJobVariable(jobVariable) == null)
                    {
                        if (!removeProcessVariables ||
                             ((parentProcessIdentity == null ||
                                 FindJobVariable(jobVariable.Id, parentProcessIdentity.Id) == null) &&
                               (childProcessIdentity == null ||
                                 FindJobVariable(jobVariable.Id, childProcessIdentity.Id) == null)))
                        {
                            jobVariableCollection.Add(jobVariable);
                        }
                    }
                }
            }
            return jobVariableCollection;
        }

        /// <summary>
        /// Retrieves the common variables between this JobVariableCollection and ProcessVariables
        /// </summary>
        /// <param name="processVariables">Complete collection of process variables</param>
        /// <returns>Returns all the JobVariables found in the process variables</returns>
        public VariableCollection GetCommonVariables(VariableCollection processVariables)
        {
            // Never returns null; it is empty when either side is empty or processVariables is
            // null.
            VariableCollection variableCollection = new VariableCollection();
            if (Count > 0)
            {
                if(processVariables != null && processVariables.Count > 0)
                {
                    // Matches on case-sensitive id and equal type, ignoring owner.
                    foreach (Variable variable in processVariables)
                    {
                        foreach (JobVariable jobVariable in this)
                        {
                            if (jobVariable.Id == variable.Identity.Id && jobVariable.VariableType == variable.VariableType)
                            {
                                if(variableCollection == null)
                                {
                                    variableCollection = new VariableCollection();
                                }

                                // The value is written onto the caller's Variable object itself. A
                                // process variable that matches several job variables is added
                                // once per match and ends with the last match's value.
                                variable.Value = jobVariable.Value;
                                variableCollection.Add(variable);
                            }
                        }
                    }
                }
            }
            return variableCollection;
        }

        /// <summary>
        /// Defaults shared by the parameterless constructor and the deserialization hook.
        /// </summary>
        private void Initialize()
		{
    		this.initChildMapVars = true;
            this.changeControl = JobVariableChangeControl.Unchanged;
        }

        /// <summary>
        /// Runs Initialize before members are read, so the defaults hold when the serializer raises
        /// this callback.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
