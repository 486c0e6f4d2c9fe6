/*
 * One property mapping from the field map: its source tag or document field, value type,
 * dependency and target column.
 */
namespace Galtarix.ApAgility.IpaIntegration.FieldMap
{
    public class FieldDefinition
    {
        public string Name { get; set; }
        public string Column { get; set; }

        public FieldType Type { get; set; }

        public string DocumentField { get; set; }
        public string TagName { get; set; }

        public string DependsOn { get; set; }
    }
}
