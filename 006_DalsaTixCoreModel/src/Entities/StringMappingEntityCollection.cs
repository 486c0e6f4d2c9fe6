/*
 * Looks up string mappings by control ID, by control ID plus property, or by VarId, each through
 * the inherited Find with an exact-match predicate.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [CollectionDataContract]
    public class StringMappingEntityCollection : BaseCollection<StringMappingEntity> 
    {
        public StringMappingEntity FindStringMappingBasedOnControlId(string controlId)
        {
            // String equality here is ordinal and case-sensitive, so "Btn1" does not match "btn1",
            // and a null argument matches entries whose ControlID is null.
            return Find(delegate(StringMappingEntity tempStringMappingEntity)
                { return tempStringMappingEntity.ControlID == controlId; });
        }

        public StringMappingEntity FindStringMappingBasedOnControlIdAndProperty(string controlId, string property)
        {
            return Find(delegate(StringMappingEntity tempStringMappingEntity)
            { return tempStringMappingEntity.ControlID == controlId && tempStringMappingEntity.Property == property; });
        }

        public StringMappingEntity FindStringMappingBasedOnVarId(string varId)
        {
            // Because VarId can be missing from serialized data, passing null matches entries that
            // lack it.
            return Find(delegate(StringMappingEntity tempStringMappingEntity)
            { return tempStringMappingEntity.VarId == varId; });
        }
    }
}
