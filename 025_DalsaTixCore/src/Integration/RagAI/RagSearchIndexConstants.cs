using System;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Names and types of the fields of a knowledge base search index.
    /// </summary>
    public static class RagSearchIndexConstants
    {
        /// <summary>
        /// The prefix of the fields the product adds to every index.
        /// </summary>
        public const string SystemFieldPrefix = "TA_SYSTEM_";

        /// <summary>
        /// Tells whether the field is one the product adds to every index.
        /// </summary>
        public static bool IsSystemField(string fieldId)
        {
            return fieldId != null && fieldId.StartsWith(SystemFieldPrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Removes the system prefix from a field id, for example TA_SYSTEM_REFERENCE gives REFERENCE.
        /// </summary>
        public static string RemoveRagAIFieldPrefix(string fieldId)
        {
            return IsSystemField(fieldId) ? fieldId.Substring(SystemFieldPrefix.Length) : fieldId;
        }

        /// <summary>
        /// Gets the Azure AI Search data type of an index field type.
        /// </summary>
        public static string GetAzureIndexFieldType(IndexFieldType fieldType)
        {
            switch (fieldType)
            {
                case IndexFieldType.Bool:
                    return "Edm.Boolean";
                case IndexFieldType.Int32:
                    return "Edm.Int32";
                case IndexFieldType.Int64:
                    return "Edm.Int64";
                case IndexFieldType.Double:
                    return "Edm.Double";
                case IndexFieldType.Date:
                    return "Edm.DateTimeOffset";
                case IndexFieldType.StringCollection:
                    return "Collection(Edm.String)";
                default:
                    return "Edm.String";
            }
        }
    }
}
