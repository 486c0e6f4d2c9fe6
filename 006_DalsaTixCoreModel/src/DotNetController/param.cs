using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// A parameter of a mapped .NET method: where its value comes from or goes to, its type and,
	/// for complex values, its members or array elements.
	/// </summary>
	[DataContract]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "param is a proper name for us.")]
	[Serializable]
	public class param
	{
		[XmlElement("arrayelement", Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public arrayelementCollection arrayelement { get; set; }

		[XmlElement("member", Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public memberCollection members { get; set; }

		[XmlAttribute]
		[DataMember]
		public string direction { get; set; }

		[XmlAttribute]
		[DataMember]
		public string source { get; set; }

		[XmlAttribute]
		[DataMember]
		public string field { get; set; }

		[XmlElement("datatype", Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public string type { get; set; }

		[XmlAttribute]
		[DataMember]
		public string value { get; set; }

		[XmlAttribute]
		[DataMember]
		public string prelimdatatype { get; set; }

		[XmlAttribute]
		[DataMember]
		public string subfield { get; set; }

		[XmlAttribute]
		[DataMember]
		public string name { get; set; }

		[XmlAttribute]
		[DataMember]
		public string documentfiletype { get; set; }

		[XmlAttribute]
		[DataMember]
		public string documentmappingtype { get; set; }

		/// <summary>The members, under the element's name.</summary>
		[XmlIgnore]
		public memberCollection member { get => this.members; set => this.members = value; }

		/// <summary>The type, under the element's name.</summary>
		[XmlIgnore]
		public string datatype { get => this.type; set => this.type = value; }
	}
}
