using System.Runtime.Serialization;

using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNetCore;

namespace DalsaTix.Core.Model.DotNetCore
{
	/// <summary>
	/// Datacontract for the ClrComponent Request  for the .net core 
	/// </summary>
	[DataContract]
	public class DotNetCoreClrClassesInput
	{
		/// <summary>
		/// Gets or sets the short value of the reference type of the Clr Comp.
		/// </summary>
		[DataMember]
		public short ClrCompleteReferenceType { get; set; }

		/// <summary>
		/// Gets or sets the string value of the specific Clr Comp Id. 
		/// </summary>
		[DataMember]
		public string ClrCompId { get; set; }
	}
}
