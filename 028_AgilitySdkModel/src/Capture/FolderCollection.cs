/*
 * Typed collection of Folder items whose core counterpart is RuntimeFieldContainer; BaseCollection
 * does the pairing.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    [CollectionDataContract(Name = "FolderCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderCollection : BaseCollection<Folder, DalsaTix.Core.Model.Capture.RuntimeFieldContainer>
    {
        public FolderCollection()
        { 
        }
    }
}
