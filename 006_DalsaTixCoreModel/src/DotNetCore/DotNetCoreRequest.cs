using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.DotNetCore
{
	/// <summary>
	/// Datacontract for the ClrComponent Request  for the .net core.
	/// </summary>
	[DataContract]
	[KnownType(typeof(DotNetCoreClrClassesInput))]
	[KnownType(typeof(DotNetCoreExecutionInput))]
	[KnownType(typeof(ClrComponent))]
	[KnownType(typeof(ClrComponentMethod))]
	[KnownType(typeof(DotNetClassIdentity))]
	[KnownType(typeof(DotNetFormActionExecutionInput))]
	[KnownType(typeof(object[][]))]
	public class DotNetCoreRequest
	{
		/// <summary>
		/// Gets or sets as Object containing the InputData for any of the ActionTypes i.e <see cref="DotNetCoreClrClassesInput"/> or <see cref="DotNetCoreExecutionInput"/>.
		/// </summary>
		[DataMember]
		public object InputData { get; set; }


		/// <summary>
		/// Gets or sets the actual operation/ActionType to perform.
		/// </summary>
		[DataMember]
		public DotNetCoreActionType ActionType { get; set; }
	}
}
