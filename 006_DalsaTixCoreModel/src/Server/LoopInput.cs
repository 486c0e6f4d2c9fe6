/*
 * Serializable loop input: a folder id, column count, start index and mappings from complex
 * variables to columns.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class LoopInput
	{
		public LoopInput()
		{
			Initialize();
		}

		[DataMember]
		public string FolderId { get; set; }

		[DataMember]
		public int NumberOfColumns { get; set; }

		[DataMember]
		public int StartIndex { get; set; }
		
		[DataMember]
		public ComplexVarColumnMappingCollection VariableMappings { get; set; }

		private void Initialize()
		{
			// Creating an empty collection here lets callers add mappings right after construction
			// without a null check.
			VariableMappings = new ComplexVarColumnMappingCollection();
		}
	}
}
