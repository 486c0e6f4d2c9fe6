/*
 * JSON Schema keyword and type names in the lowercase and camelCase spelling the schema vocabulary
 * uses; ReturnedAIValue is a property name, not a keyword.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class JsonSchemaConstants
    {
        public const string Properties = "properties";
        public const string Required = "required";
        public const string Type = "type";
        public const string Items = "items";
        public const string Object = "object";
        public const string Array = "array";
        public const string ReturnedAIValue = "ReturnedValue";
        public const string Minimum = "minimum";
        public const string Maximum = "maximum";
        public const string MaxLength = "maxLength";
    }
}
