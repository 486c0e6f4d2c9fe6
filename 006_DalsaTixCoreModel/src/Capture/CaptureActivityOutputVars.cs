/*
 * Data contract naming where a capture activity's output goes: a document variable id and a folder
 * variable id, both null after construction, plus a variable collection left unassigned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class CaptureActivityOutputVars
	{
        public CaptureActivityOutputVars()
        {
            OutputDocumentVariableId = null;
            OutputFolderVariableId = null;
        }

		[DataMember]
		public string OutputDocumentVariableId { get; set; }

		[DataMember]
		public string OutputFolderVariableId { get; set; }

		[DataMember]
		public VariableCollection OutputVariables { get; set; }
	}
}
