/*
 * A data-contract object that pairs a CaseCompletion with a flag saying whether a close event
 * should be created. It has two constructors: an empty one that serializers can use, and one that
 * sets both properties at once.
 */
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.CaseProcesses
{
    [DataContract]
    public class CaseCompletionInformation
    {
        public CaseCompletionInformation()
        {
        }


        public CaseCompletionInformation(CaseCompletion caseCompletion, bool createCloseEvent)
        {
            CaseCompletion = caseCompletion;
            CreateCloseEvent = createCloseEvent;
        }

        [DataMember]
        public CaseCompletion CaseCompletion { get; set; }

        [DataMember]
        public bool CreateCloseEvent { get; set; }
    }
}
