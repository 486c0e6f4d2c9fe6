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
		public string datatype { get; set; }

		[XmlAttribute]
		[DataMember]
		public short documentmappingtype { get; set; }

		[XmlAttribute]
		[DataMember]
		public short documentfiletype { get; set; }

		[XmlAttribute]
		[DataMember]
		public bool selection { get; set; }

		[XmlAttribute]
		[DataMember]
		public string fieldtype { get; set; }

		[XmlAttribute]
		[DataMember]
		public string subfieldsource { get; set; }

		/// <summary>
		/// The member elements under the name the generated parameters classes give them.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public memberCollection member { get { return this.members; } set { this.members = value; } }
	}
}
