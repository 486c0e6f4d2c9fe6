/*
 * Typed collection of PropertyData items, built on BaseCollection.
 */
namespace DalsaTix.Core.Model.Capture
{
    public class PropertyDataCollection : BaseCollection<PropertyData>
    {
        public PropertyDataCollection()
            : base()
        {
        }
    }
}
