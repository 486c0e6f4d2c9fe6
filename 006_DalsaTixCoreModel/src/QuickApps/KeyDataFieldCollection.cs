/*
 * Typed collection of KeyDataField items, with nothing added to BaseCollection.
 */
namespace DalsaTix.Core.Model.QuickApps
{
    public class KeyDataFieldCollection : BaseCollection<KeyDataField>
    { 
        public KeyDataFieldCollection() { }
    }
}
