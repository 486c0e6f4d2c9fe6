/*
 * Holds invoice header or line values as a name-to-object dictionary with typed reads.
 */
namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    using System.Collections.Generic;

    public class FieldContainer
    {
        public IDictionary<string, object> Fields = new Dictionary<string, object>();

        public T GetField<T>(string fieldName)
        {
            object value;
            this.Fields.TryGetValue(fieldName, out value);
            // A missing name gives null, which casts to reference or nullable types but throws
            // NullReferenceException for a non-nullable value type such as int; a stored value of
            // another type throws InvalidCastException.
            return (T)value;
        }

        public void SetField(string fieldName, object value)
        {
            this.Fields[fieldName] = value;
        }

        public void DeleteField(string fieldName)
        {
            this.Fields.Remove(fieldName);
        }

        public bool FieladExists(string fieldName)
        {
            return this.Fields.ContainsKey(fieldName);
        }
    }
}
