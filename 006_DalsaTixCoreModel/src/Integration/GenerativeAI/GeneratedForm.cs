/*
 * Same result shape as GeneratedDecisionTable, for a Form: the parsed object, its raw JSON text, a
 * status and an error message.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class GeneratedForm
    {
        [DataMember]
        public Form Form { get; set; }

        [DataMember]
        public GeneratedItemStatus Status { get; set; }

        [DataMember]
        public string FormJSON { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }        
    }
}
