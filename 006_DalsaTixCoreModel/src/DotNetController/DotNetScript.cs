using System.Web;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.References.DotNet;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// DotNet Script Model.
	/// </summary>
	[DataContract]
	public class DotNetScript
	{
		/// <summary>
		/// Parameterless constructor for the data contract serializer.
		/// </summary>
		public DotNetScript()
		{ }

		#region Data member(s).

		/// <summary>
		/// Gets or sets the script type.
		/// </summary>
		[DataMember]
		public short ScriptType { get; set; }

		/// <summary>
		/// Gets or sets the script text.
		/// </summary>
		[DataMember]
		public string ScriptText { get; set; }

		/// <summary>
		/// Gets or sets the collection of references associated with the DotNet Script.
		/// </summary>
		[DataMember]
		public DotNetReferenceIdentityCollection References { get; set; }

		/// <summary>
		/// Reverses HTML entity encoding, turning "&amp;lt;" into "&lt;"; ignores this instance's
		/// ScriptText and uses only its argument.
		/// </summary>
		public string DecodeScript(string scriptText)
		{
			return HttpUtility.HtmlDecode(scriptText);
		}

		#endregion

		/// <summary>
		/// Script types (ScriptType), as the script compiler reads them.
		/// </summary>
		public static class DotNetScriptType
		{
			/// <summary>
			/// C#.
			/// </summary>
			public const short CSharp = 0;

			/// <summary>
			/// VB.NET.
			/// </summary>
			public const short VBNET = 1;
		}
	}
}
