using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Serializable collection of array elements, serialized as repeated elements.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
	[CollectionDataContract]
	[Serializable]
	public class arrayelementCollection : BaseCollection<arrayelement>
	{
	

		/// <summary>
		/// Parameterless constructor required by the collection data contract.
		/// </summary>
		public arrayelementCollection() { }

		/// <summary>
		/// Gets the number of array elements, as the array of the parameter map XML gave it.
		/// </summary>
		public int Length
		{
			get { return this.Count; }
		}
		
	}
}
