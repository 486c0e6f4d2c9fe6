using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// A member of a complex parameter value, itself possibly with members.
	/// </summary>
	[DataContract]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "member is a proper name for us.")]
	[Serializable]
	public class member
	{
		[XmlElement("member", Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public memberCollection members { get; set; }

		[XmlAttribute]
		[DataMember]
		public string name { get; set; }

		[XmlAttribute]
		[DataMember]
		public string source { get; set; }

		[XmlAttribute]
		[DataMember]
		public string type { get; set; }

		[XmlAttribute]
		[DataMember]
		public string value { get; set; }

		[XmlAttribute]
		[DataMember]
		public string field { get; set; }

		[XmlAttribute]
		[DataMember]
		public short documentmappingtype { get; set; }

		[XmlAttribute]
		[DataMember]
		public short documentfiletype { get; set; }

		[XmlAttribute]
		[DataMember]
		public string mappedvariabletype { get; set; }

		[XmlAttribute]
		[DataMember]
		public bool selection { get; set; }

		[XmlAttribute]
		[DataMember]
		public int index { get; set; }

		/// <summary>
		/// The member elements under the name the generated parameters classes give them.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public memberCollection member1 { get { return this.members; } set { this.members = value; } }
	}

	[CollectionDataContract]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "memberCollection is a proper name for us.")]
	[Serializable]
	public class memberCollection : BaseCollection<member>
	{
		/// <summary>
		/// Gets the number of members, as the array of the parameter map XML gave it.
		/// </summary>
		public int Length
		{
			get { return this.Count; }
		}
	}
}
