using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Collection of array element fields; it has only the implicit default constructor.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
	[CollectionDataContract]
	public class arrayelementfieldCollection : BaseCollection<arrayelementfield>
	 {
		
	}
}
