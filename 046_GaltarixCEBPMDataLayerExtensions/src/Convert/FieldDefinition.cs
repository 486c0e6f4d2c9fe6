/*
 * Plain holder for one capture field's name, optional default value and manual-confirmation flag;
 * ToString returns Name.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal class FieldDefinition
    {
        public string Name { get; set; }

        public string DefaultValue { get; set; }

        public bool RequireManualFieldConfirmation { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
