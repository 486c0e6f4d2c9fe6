/*
 * Translates type names between three vocabularies: the internal VariableType and
 * DataModelFieldType enums, the lowercase AI type strings declared here, and
 * JsonSchemaPropertyType. Each method is a switch whose default falls back to the string type, so
 * any unlisted value becomes text rather than failing. The mappings are not symmetric. For
 * example, VariableType.Short goes to "integer", "integer" goes to JsonSchemaPropertyType.Integer,
 * and that goes back to VariableType.Long.
 */
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Constants
{
	public static class AIVariableType
	{
		public const string String = "string";
		public const string Number = "number";
		public const string Numeric = "numeric";
		public const string Int = "int";
		public const string Long = "long";
		public const string Currency = "currency";
		public const string Integer = "integer";
		public const string Bool = "bool";
		public const string Boolean = "boolean";
		public const string Float = "float";
		public const string Short = "short";
		public const string Double = "double";
		public const string Date = "date";
		public const string Decimal = "decimal";
		public const string Json = "JSON";

		public const string Array = "array";

		/// <summary>
		/// Only integral and fractional numeric members are listed here, so Bool, Date and every
		/// other member reach the default and yield "string".
		/// </summary>
		public static string Convert(VariableType variableType)
		{
			switch (variableType)
			{
				case VariableType.Short:
				case VariableType.Long:
				case VariableType.Byte:
					return Integer;
				case VariableType.Float:
				case VariableType.Double:
				case VariableType.Currency:
				case VariableType.Decimal:
					return Number;
				default:
					return String;
			}
		}

		/// <summary>
		/// ObjectArray maps to "array" here, while ConvertToJsonSchemaPropertyType maps the same
		/// field type to String.
		/// </summary>
		public static string Convert(DataModelFieldType fieldType)
		{
			switch (fieldType)
			{
				case DataModelFieldType.Boolean:
					return Boolean;
				case DataModelFieldType.Number:
					return Number;
				case DataModelFieldType.ObjectArray:
					return Array;
				case DataModelFieldType.Date:
					return Date;
				default:
					return String;
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "bool" returns String. The values "long",
		/// "short", "decimal" and "numeric" are also unlisted and fall to String.
		/// </summary>
		public static JsonSchemaPropertyType Convert(string aiVariableType)
		{
			switch (aiVariableType)
			{
				case AIVariableType.Boolean:
					return JsonSchemaPropertyType.Boolean;
				case AIVariableType.Integer:
				case AIVariableType.Int:
					return JsonSchemaPropertyType.Integer;
				case AIVariableType.Currency:
				case AIVariableType.Float:
				case AIVariableType.Double:
				case AIVariableType.Number:
					return JsonSchemaPropertyType.Number;
				case AIVariableType.Date:
					return JsonSchemaPropertyType.Date;
				default:
					return JsonSchemaPropertyType.String;
			}
		}

		/// <summary>
		/// Unlike Convert(VariableType), this gives Bool, Date, NullableDate and Xml their own
		/// schema types instead of collapsing them to string.
		/// </summary>
		public static JsonSchemaPropertyType ConvertToJsonSchemaPropertyType(VariableType aiVariableType)
		{
			switch (aiVariableType)
			{
				case VariableType.Bool:
					return JsonSchemaPropertyType.Boolean;
				case VariableType.Short:
				case VariableType.Long:
				case VariableType.Byte:
					return JsonSchemaPropertyType.Integer;
				case VariableType.Float:
				case VariableType.Double:
				case VariableType.Currency:
				case VariableType.Decimal:
					return JsonSchemaPropertyType.Number;
				case VariableType.Date:
				case VariableType.NullableDate:
					return JsonSchemaPropertyType.Date;
				case VariableType.Xml:
					return JsonSchemaPropertyType.Xml;
				default:
					return JsonSchemaPropertyType.String;
			}
		}

		public static JsonSchemaPropertyType ConvertToJsonSchemaPropertyType(DataModelFieldType fieldType)
		{
			switch (fieldType)
			{
				case DataModelFieldType.Boolean:
					return JsonSchemaPropertyType.Boolean;
				case DataModelFieldType.Number:
					return JsonSchemaPropertyType.Number;
				case DataModelFieldType.Date:
					return JsonSchemaPropertyType.Date;
				default:
					return JsonSchemaPropertyType.String;
			}
		}

		/// <summary>
		/// Integer widens to Long and Number widens to Double, so a Short or Float sent through
		/// this path does not come back as its starting member.
		/// </summary>
		public static VariableType Convert(JsonSchemaPropertyType variable)
		{
			switch (variable)
			{
				case JsonSchemaPropertyType.Boolean:
					return VariableType.Bool;
				case JsonSchemaPropertyType.Integer:
					return VariableType.Long;
				case JsonSchemaPropertyType.Number:
					return VariableType.Double;
				case JsonSchemaPropertyType.Date:
					return VariableType.Date;
				case JsonSchemaPropertyType.Xml:
					return VariableType.Xml;
				default:
					return VariableType.String;
			}
		}
	}
}
