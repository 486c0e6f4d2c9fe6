using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server.TextCodes
{
    /// <summary>
    ///  Holds the collection of Text Code
    /// </summary>
    [CollectionDataContract(Name = "TextCodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TextCodeCollection : BaseCollection<TextCode, DalsaTix.Core.Model.Server.TextCodes.TextCode>
    {
        
    }
}
