using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Serializable collection of method parameters, serialized as repeated param elements.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
	[CollectionDataContract]
	[Serializable]
	public class paramCollection : BaseCollection<param>
	{
		/// <summary>
		/// Gets the number of parameters, as the array of the parameter map XML gave it.
		/// </summary>
		public int Length
		{
			get { return this.Count; }
		}
	}
}
