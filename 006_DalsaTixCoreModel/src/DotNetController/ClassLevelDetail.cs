/*
 * ClassLevelDetail is a data contract holding a class name, a member name and an integer level.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Class level details.
	/// </summary>
	[DataContract]
	public class ClassLevelDetail
	{
		[DataMember]
		public string ClassName { get; set; }

		[DataMember]
		public int Level { get; set; }

		[DataMember]
		public string MemberName { get; set; }
	}
}
