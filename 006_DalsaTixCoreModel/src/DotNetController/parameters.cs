using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// The parameters of a mapped .NET method, as held in the parameter map XML.
	/// </summary>
	[DataContract]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Needs to be named this for serialization purposes.")]
	[Serializable]
	public class parameters
	{
		[XmlElement("param", Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public paramCollection param { get; set; }
	}
}
