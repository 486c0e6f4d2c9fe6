/*
 * Serializable collection of TClass items that inherits all behaviour from BaseCollection and adds
 * no members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Package
{
	/// <summary>
	/// RollbackLogCollection
	/// </summary>
	[CollectionDataContract]
    public class RollbackLogCollection<TClass>
        : BaseCollection<TClass>
    {
        public RollbackLogCollection()
        {

        }
        
        
    }
}
