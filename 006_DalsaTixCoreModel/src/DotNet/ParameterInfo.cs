using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	/// <summary>Stores information related to each parameter of a method declaration.</summary>
	[DataContract]
	public class ParameterInfo
	{
		#region Constructor(s).

		/// <summary>
		/// Parameterless constructor for the data contract serializer; all members start null or
		/// false.
		/// </summary>
		public ParameterInfo()
		{
		}

		#endregion

		#region Properties. 

		/// <summary>Gets or sets the Parameter Name.</summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Serialized under the member name because no explicit data member name is given.
		/// </summary>
		[DataMember]
		public string FullName { get; set; }

		/// <summary>Gets or sets the Parameter return type.</summary>
		[DataMember]
		public string ReturnType { get; set; }

		/// <summary>Gets or sets a value indicating whether the parameter type passed is by reference, or not.</summary>
		[DataMember]
		public bool IsByRef { get; set; }

		/// <summary>Added for supporting arrays parameters.</summary>
		[DataMember]
		public ParameterInfo SubParamType { get; set; }

		/// <summary>Collection of member information associated with the current parameter.</summary>
		[DataMember]
		public ParameterInfoCollection Members { get; set; }

		#endregion
	}
}
