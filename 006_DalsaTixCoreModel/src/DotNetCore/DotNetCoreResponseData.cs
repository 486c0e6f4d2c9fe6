using System.Runtime.Serialization;

using DalsaTix.Core.Model.Component;

namespace DalsaTix.Core.Model.DotNetCore
{
	/// <summary>
	/// Represents the data returned from the .netcore execution.
	/// </summary>
	[KnownType(typeof(object[][]))]
	[KnownType(typeof(object[]))]
	public class DotNetCoreResponseData
	{
		/// <summary>
		/// The Response.
		/// </summary>
		public object Response { get; set; }

		/// <summary>
		/// Indicates whether the output is an exception.
		/// </summary>
		public bool IsException { get; set; }
	}
}
