/*
 * Parameter describes one parameter of a .NET method call for both XML and data-contract
 * serialization. Stored strings such as Direction, Source and SubfieldSource carry the serialized
 * form. ParamDirection, ParamSource and ParamSubfieldSource give typed views over those same
 * strings: each getter parses the current string and each setter writes a canonical string back.
 * These views share no state of their own, so changing either side changes the other.
 */
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.DotNet
{
	[DataContract(Name = "param")]
	public class Parameter
	{
		#region Constructor(s).

		public Parameter()
		{
		}

		#endregion

		#region Properties.

		/// <summary>
		/// Optional element list, used when the parameter takes an array; XML writes each item as
		/// an unqualified "arrayelement" element.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
		[DataMember(Name = "arrayelement", IsRequired = false)]
		[XmlElement("arrayelement", Form = XmlSchemaForm.Unqualified)]
		public ArrayElementCollection ArrayElement { get; set; }

		[DataMember(Name = "member", IsRequired = false)]
		[XmlElement("member", Form = XmlSchemaForm.Unqualified)]
		public MemberCollection Member { get; set; }

		/// <summary>
		/// Raw direction text, read by ParamDirection; "ref" is a value that ParamDirection's
		/// setter never overwrites.
		/// </summary>
		[DataMember(Name = "direction", IsRequired = true)]
		[XmlAttribute("direction")]
		public string Direction { get; set; }

		/// <summary>
		/// Excluded from XML so that only Direction is written there, but included in data
		/// contracts; it holds no value apart from Direction.
		/// </summary>
		[XmlIgnore]
		[DataMember]
		public ParameterDirection ParamDirection
		{
			get
			{
				// Matching is case-sensitive: "in" reads as Input, "out" and "ret" read as Return,
				// and anything else, including null, "ref" or "IN", reads as Input.
				switch (Direction)
				{
					case "in":
						return ParameterDirection.Input;
					case "out":
					case "ret":
						return ParameterDirection.Return;
					default:
						return ParameterDirection.Input;
				}
			}
			set
			{
				// An existing "ref" survives both assignments, so a by-reference parameter keeps
				// its marker; any value other than Input or Return leaves Direction unchanged.
				switch (value)
				{
					case ParameterDirection.Input:
						if (Direction != "ref") Direction = "in";
						break;
					case ParameterDirection.Return:
						if (Direction != "ref") Direction = "ret";
						break;
				}
			}
		}

		[DataMember(Name = "source", IsRequired = true)]
		[XmlAttribute("source")]
		public string Source { get; set; }

		/// <summary>
		/// Typed view of Source, excluded from XML like ParamDirection and backed only by the
		/// Source string.
		/// </summary>
		[XmlIgnore]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
		[DataMember]
		public ParameterSource ParamSource
		{
			get
			{
				if (Source != null)
				{
					// Lower-casing makes the match case-insensitive, so "Session" or "SESSION"
					// both read as Session.
					switch (Source.ToLowerInvariant())
					{
						case "formvariable":
							return ParameterSource.FormVariable;
						case "inline":
							return ParameterSource.Inline;
						case "customsession":
							return ParameterSource.CustomSession;
						case "session":
							return ParameterSource.Session;
						case "form":
							return ParameterSource.Form;
						// Only an empty string reads as NotSpecified; a null Source falls through
						// to Form further down.
						case "":
							return ParameterSource.NotSpecified;
						case "inlinescript":
							return ParameterSource.InlineScript;
						// Unrecognised text reads as Form rather than failing.
						default:
							return ParameterSource.Form;
					}
				}
				return ParameterSource.Form;
			}
			set
			{
				// Each value is written back in lower case, so reading it again returns the same
				// value; values outside the listed cases leave Source unchanged.
				switch (value)
				{
					case ParameterSource.FormVariable:
						Source = "formvariable";
						break;
					case ParameterSource.Inline:
						Source = "inline";
						break;
					case ParameterSource.CustomSession:
						Source = "customsession";
						break;
					case ParameterSource.Session:
						Source = "session";
						break;
					case ParameterSource.Form:
						Source = "form";
						break;
					case ParameterSource.InlineScript:
						Source = "inlinescript";
						break;
					case ParameterSource.NotSpecified:
						Source = "";
						break;
					default:
						break;
				}
			}
		}

		[DataMember(Name = "field", IsRequired = true)]
		[XmlAttribute("field")]
		public string Field { get; set; }

		[DataMember(Name = "datatype", IsRequired = true)]
		[XmlAttribute("datatype")]
		public string DataType { get; set; }

		[DataMember(Name = "value", IsRequired = true)]
		[XmlAttribute("value")]
		public string Value { get; set; }

		[DataMember(Name = "prelimdatatype", IsRequired = true)]
		[XmlAttribute("prelimdatatype")]
		public string PrelimDataType { get; set; }

		[DataMember(Name = "subfieldsource", IsRequired = false)]
		[XmlAttribute("subfieldsource")]
		public string SubfieldSource { get; set; }

		/// <summary>
		/// Typed view of SubfieldSource, parsed the same way as ParamSource: case-insensitive, with
		/// null or unrecognised text reading as Form and an empty string as NotSpecified.
		/// </summary>
		[XmlIgnore]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
		[DataMember]
		public ParameterSource ParamSubfieldSource
		{
			get
			{
				if (SubfieldSource != null)
				{
					switch (SubfieldSource.ToLowerInvariant())
					{
						case "formvariable":
							return ParameterSource.FormVariable;
						case "inline":
							return ParameterSource.Inline;
						case "customsession":
							return ParameterSource.CustomSession;
						case "session":
							return ParameterSource.Session;
						case "form":
							return ParameterSource.Form;
						case "":
							return ParameterSource.NotSpecified;
						default:
							return ParameterSource.Form;
					}
				}
				return ParameterSource.Form;
			}
			set
			{
				// Writes the lower-case name of each listed value; other values leave
				// SubfieldSource as it is.
				switch (value)
				{
					case ParameterSource.FormVariable:
						SubfieldSource = "formvariable";
						break;
					case ParameterSource.Inline:
						SubfieldSource = "inline";
						break;
					case ParameterSource.CustomSession:
						SubfieldSource = "customsession";
						break;
					case ParameterSource.Session:
						SubfieldSource = "session";
						break;
					case ParameterSource.Form:
						SubfieldSource = "form";
						break;
					case ParameterSource.NotSpecified:
						SubfieldSource = "";
						break;
					default:
						break;
				}
			}
		}

		[DataMember(Name = "subfield", IsRequired = true)]
		[XmlAttribute("subfield")]
		public string Subfield { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		[XmlAttribute("name")]
		public string Name { get; set; }

		[DataMember(Name = "fieldtype", IsRequired = false)]
		[XmlAttribute("fieldtype")]
		public string FieldType { get; set; }

		[DataMember(Name = "selection", IsRequired = true)]
		[XmlAttribute("selection")]
		public bool Selection { get; set; }

		/// <summary>
		/// Both short fields are optional in the data contract, so an absent value stays at zero.
		/// </summary>
		[DataMember(Name = "documentmappingtype", IsRequired = false)]
		[XmlAttribute("documentmappingtype")]
		public short DocumentMappingType { get; set; }

		[DataMember(Name = "documentfiletype", IsRequired = false)]
		[XmlAttribute("documentfiletype")]
		public short DocumentFileType { get; set; }

		#endregion Properties.
	}
}
