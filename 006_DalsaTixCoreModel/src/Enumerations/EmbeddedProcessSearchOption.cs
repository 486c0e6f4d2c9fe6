/*
 * Embedded process search options are numbered implicitly from AllEPs at 0 to SearchById at 5, and
 * AllEPs is the value of an unset option.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	[DataContract]
    public enum EmbeddedProcessSearchOption
    {
		[EnumMember]
		AllEPs,

		[EnumMember]
		ObeyOption,
		[EnumMember]
		IncludeTopLevel,
		[EnumMember]
		MainParent,
		[EnumMember]
		Parent,
		[EnumMember]
		SearchById,
	}
}
