/*
 * Queries and bulk operations over a list of InstanceField records, each a linear scan in list
 * order. Lookups return the first match, or an empty string or null, while the Get and Create
 * helpers gather field or child ids into new or caller-supplied collections.
 * SetValuesInvariableCollection pushes each record's type, value and name into the Variable whose
 * key is joined from VarId, FieldId and ChildFieldId. FindParentField and GetFieldIdsAsCollection
 * skip records whose ParentFieldProcessed is true, and the child-field helpers do not.
 */
using System;

namespace DalsaTix.Core.Model.Entities
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Variables;

    [Serializable]
    public class InstanceFieldCollection : BaseCollection<InstanceField>
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        public string GetInstanceIdForVariable(ref string varId)
        {
            string instanceId = string.Empty;
            foreach (InstanceField instanceField in this)
            {
                if (instanceField.VarId == varId)
                {
                    instanceId = instanceField.InstanceId;
                    break;
                }
            }

            return instanceId;
        }

        /// <summary>
        /// Matches on ChildFieldId, not FieldId, and returns the first such record or null.
        /// </summary>
        public InstanceField FindChildField(string fieldId)
        {
            foreach (InstanceField instanceField in this)
            {
                if (instanceField.ChildFieldId == fieldId)
                    return instanceField;
            }

            return null;
        }
        
        /// <summary>
        /// Only records whose ParentFieldProcessed is still false count, so once a caller sets it,
        /// the same FieldId resolves to the next unprocessed record or to null.
        /// </summary>
        public InstanceField FindParentField(string fieldId)
        {
            foreach (InstanceField instanceField in this)
            {
                if (instanceField.FieldId == fieldId && instanceField.ParentFieldProcessed == false)
                    return instanceField;
            }

            return null;
        }

        public void SetValuesInvariableCollection(VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);
            // An empty variable collection skips the scan entirely; records with no matching
            // variable are left alone.
            if (variableCollection.Count > 0)
            {
                foreach (InstanceField instanceField in this)
                {
                    // Example: VarId "v1", FieldId "f2" and ChildFieldId "c3" give the key
                    // "v1_f2_c3"; with an empty or null ChildFieldId the key stays "v1_f2".
                    string varId = instanceField.VarId + "_" + instanceField.FieldId;
                    if (!string.IsNullOrEmpty(instanceField.ChildFieldId))
                    {
                        varId = varId + "_"  + instanceField.ChildFieldId;
                    }

                    Variable variable = variableCollection.FindVariable(varId);
                    if (variable != null)
                    {
                        variable.VariableType = (Enumerations.VariableType)instanceField.VarType;
                        variable.Value = instanceField.Value.Value;
                        variable.Identity.DisplayName = instanceField.FieldName;
                    }
                }
            }
        }

        public void GetInstanceIds(StringCollection instances)
        {
            ArgumentValidator.ValidateForNotNull("instances", instances);
            foreach (InstanceField instanceField in this)
            {
                // An id is appended only when the lookup result is null or empty, and entries
                // already in instances are kept.
                if (string.IsNullOrEmpty(instances.FindStringBasedOnName(instanceField.InstanceId)))
                    instances.Add(instanceField.InstanceId);
            }

        }

        public EntityFieldIdentityCollection GetFieldIdsAsCollection(string instanceId)
        {
            EntityFieldIdentityCollection entityFieldIdentityCollection = new EntityFieldIdentityCollection();

            foreach (InstanceField instanceField in this)
            {
                // Rows are not de-duplicated, so a field id appears once per matching row, for
                // example twice when one parent field has two child rows.
                if (instanceField.InstanceId == instanceId && instanceField.ParentFieldProcessed == false)
                {
                    EntityFieldIdentity identity = new EntityFieldIdentity();
                    identity.Id = instanceField.FieldId;
                    entityFieldIdentityCollection.Add(identity);
                }
            }

            return entityFieldIdentityCollection;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is valid.")]
        public void CreateChildField(string parentFieldId, ref EntityFieldMappingCollection childFieldValues)
        {
            ArgumentValidator.ValidateForNotNull("childFieldValues", childFieldValues);
            foreach (InstanceField instanceField in this)
            {
                if (instanceField.FieldId == parentFieldId)
                {
                    EntityFieldMapping mapping = new EntityFieldMapping();
                    mapping.Id = instanceField.ChildFieldId;
                    // A null inner value becomes an empty string, because Convert.ToString returns
                    // empty for null.
                    mapping.Value = System.Convert.ToString(instanceField.Value.Value, System.Globalization.CultureInfo.InvariantCulture);
                    childFieldValues.Add(mapping);
                }
            }
        }

        /// <summary>
        /// Uses the same match as CreateChildField but returns only the child ids, one identity per
        /// row, in a new collection.
        /// </summary>
        public EntityFieldIdentityCollection GetChildFieldIdsForParent(string parentFieldId)
        {
            EntityFieldIdentityCollection entityFieldIdentityCollection = new EntityFieldIdentityCollection();

            foreach (InstanceField instanceField in this)
            {
                if (instanceField.FieldId == parentFieldId)
                {
                    EntityFieldIdentity identity = new EntityFieldIdentity();
                    identity.Id = instanceField.ChildFieldId;
                    entityFieldIdentityCollection.Add(identity);
                }
            }

            return entityFieldIdentityCollection;
        }
    }
}
