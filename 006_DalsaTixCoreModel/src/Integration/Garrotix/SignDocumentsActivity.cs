using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    /// <summary>
    /// An activity node that sends documents for signing; its settings are held in ActivitySettings.
    /// </summary>
    [DataContract]
    public class SignDocumentsActivity : ActivityNode
    {
        public SignDocumentsActivity()
        {
            NodeType = NodeType.GarrotixSignDocuments;
            ActivitySettings = new SignDocumentsActivitySettings();
        }

        public SignDocumentsActivity(ProcessSummary process)
            : base(process)
        {
            NodeType = NodeType.GarrotixSignDocuments;
            ActivitySettings = new SignDocumentsActivitySettings();
        }
    }
}
