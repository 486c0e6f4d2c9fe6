using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
    /// <summary>
    /// Field rules shared by the document type and folder type validators.
    /// </summary>
    internal static class CommonValidation
    {
        /// <summary>
        /// Checks the fields of one level of a type hierarchy and returns their names with their
        /// ids. Every field needs a name and an id, both unique on the level; every name of the
        /// levels above (existingNames, null on the top level) must reappear as an inherited field.
        /// </summary>
        public static Dictionary<string, string> ValidateFieldNames(FieldGroupCollection fieldGroups, Dictionary<string, string> existingNames)
        {
            if (fieldGroups == null)
            {
                throw new InvalidObjectException(ValidatorError.FieldGroupCollectionMissing, "The field group collection is missing.");
            }

            var names = new Dictionary<string, string>();
            var ids = new HashSet<string>();
            foreach (var field in fieldGroups.SelectMany(fieldGroup => fieldGroup.Fields))
            {
                if (string.IsNullOrEmpty(field.Name))
                {
                    throw new InvalidObjectException(ValidatorError.FieldNameEmpty, "Every field must have a name.");
                }
                if (field.Identity == null || string.IsNullOrEmpty(field.Identity.Id))
                {
                    throw new InvalidObjectException(ValidatorError.FieldIdEmpty, "The field '" + field.Name + "' must have an id.");
                }
                if (names.ContainsKey(field.Name))
                {
                    throw new InvalidObjectException(ValidatorError.FieldNameDuplicate, "The field name '" + field.Name + "' is used more than once.");
                }
                if (!ids.Add(field.Identity.Id.ToUpperInvariant()))
                {
                    throw new InvalidObjectException(ValidatorError.FieldIdDuplicate, "The field id '" + field.Identity.Id + "' is used more than once.");
                }
                names.Add(field.Name, field.Identity.Id);
            }

            if (existingNames != null)
            {
                var missing = existingNames.Keys.FirstOrDefault(name => !names.ContainsKey(name));
                if (missing != null)
                {
                    throw new InvalidObjectException(ValidatorError.InheritedFieldIsMissing, "The inherited field '" + missing + "' is missing.");
                }
            }

            return names;
        }

        /// <summary>
        /// The names of both dictionaries; where both hold a name, the first one's entry stays.
        /// </summary>
        public static Dictionary<string, string> ConcatenateDictionaries(this Dictionary<string, string> first, Dictionary<string, string> second)
        {
            var result = new Dictionary<string, string>(first ?? new Dictionary<string, string>());
            if (second != null)
            {
                foreach (var entry in second.Where(entry => !result.ContainsKey(entry.Key)))
                {
                    result.Add(entry.Key, entry.Value);
                }
            }
            return result;
        }
    }
}
