using System.Runtime.Serialization;
using DalsaTix.Common.Assemblies;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// A script to validate: its source and references in, its start class and method and the
	/// compiler's errors out.
	/// </summary>
	[DataContract]
	public class Script
	{
		[DataMember]
		public short ScriptType { get; set; }

		[DataMember]
		public string ScriptSource { get; set; }

		/// <summary>
		/// The references as a two-dimensional array, one reference per column.
		/// </summary>
		[DataMember]
		public object References { get; set; }

		[DataMember]
		public string ClassName { get; set; }

		[DataMember]
		public string MethodName { get; set; }

		[DataMember]
		public CompilationErrorInfoCollection ValidationErrors { get; set; }
	}
}
