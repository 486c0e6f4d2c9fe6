using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.DotNet
{
	/// <summary>
	/// Defines meta-data for a .NET method call.
	/// </summary>
	[DataContract]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Needs to be named this for serialization purposes.")]
	[Serializable]
	public class parameters
	{
		/// <summary>
		/// Gets or sets the collection of parameters.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlElement("param",Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public ParameterCollection param{ get;set;}

	}
}
