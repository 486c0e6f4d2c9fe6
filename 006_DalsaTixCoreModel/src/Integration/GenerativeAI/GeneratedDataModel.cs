using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    /// <summary>
    /// Result of generating a data model: the deserialized model, its status, and the raw JSON it
    /// came from or the error message.
    /// </summary>
    [DataContract]
    public class GeneratedDataModel
    {
        [DataMember]
        public DalsaTix.Core.Model.Server.DataModel DataModel { get; set; }

        [DataMember]
        public GeneratedItemStatus Status { get; set; }
        
        [DataMember]
        public string DataModelJSON { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
