/*
 * A serializable collection of SkinVariable items that adds nothing to BaseCollection; its
 * constructor only calls the base constructor.
 */
using DalsaTix.Core.Model;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Categories;


namespace DalsaTix.Core.Model.Variables
{
    [CollectionDataContract]
    public class SkinVariableCollection : BaseCollection<SkinVariable>
    {
        public SkinVariableCollection() : base()
        { 
        }
    }
}
