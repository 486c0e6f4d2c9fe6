using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Package
{
    [DataContract]
    public class RollbackModifiedData
    {

    }
}
