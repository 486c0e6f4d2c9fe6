/*
 * Models a named member that can hold nested child members and is serialized both as a data
 * contract and as XML attributes and elements. The source is kept as a lowercase string, and
 * MemberSource converts it to and from ParameterSource. The constructor and the deserializing
 * callback both call Initialize, so the child collection exists on either path.
 */
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	[DataContract]
	public class Member
	{
		public Member()
		{
			// Starts every member with an empty child collection, so SubMember is not null before
			// any children are added.
			Initialize();
		}

		[DataMember(Name = "member", IsRequired = true)]
		[XmlElement("member", Form = XmlSchemaForm.Unqualified)]
		public MemberCollection SubMember { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		[XmlAttribute("name")]
		public string Name { get; set; }

		[DataMember(Name = "source", IsRequired = true)]
		[XmlAttribute("source")]
		public string Source { get; set; }

		/// <summary>
		/// Excluded from XML, which carries only the "source" string, but still a data contract
		/// member under its own default name.
		/// </summary>
		[XmlIgnore]
		[DataMember]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
		public ParameterSource MemberSource
		{
			get
			{
				// A null or empty Source maps to NotSpecified before the switch, so
				// ToLowerInvariant is never called on null.
				if (String.IsNullOrEmpty(Source))
				{
					return ParameterSource.NotSpecified;
				}

				// Matching is case-insensitive: "InlineScript" and "INLINESCRIPT" both lowercase
				// to "inlinescript" and return InlineScript.
				switch (Source.ToLowerInvariant())
				{
					case "formvariable":
					{
						return ParameterSource.FormVariable;
					}
					case "inline":
					{
						return ParameterSource.Inline;
					}
					case "customsession":
					{
						return ParameterSource.CustomSession;
					}
					case "session":
					{
						return ParameterSource.Session;
					}
					case "form":
					{
						return ParameterSource.Form;
					}
					case "inlinescript":
					{
						return ParameterSource.InlineScript;
					}
					case "":
					{
						return ParameterSource.NotSpecified;
					}
					// Any unrecognised text also reads back as NotSpecified, so the original
					// string is not preserved through this property.
					default:
					{
						return ParameterSource.NotSpecified;
					}
				}
			}
			set
			{
				// Writes the same lowercase spellings the getter accepts, so setting then reading
				// returns the same value.
				switch (value)
				{
					case ParameterSource.FormVariable:
					{
						Source = "formvariable";
						break;
					}
					case ParameterSource.Inline:
					{
						Source = "inline";
						break;
					}
					case ParameterSource.CustomSession:
					{
						Source = "customsession";
						break;
					}
					case ParameterSource.Session:
					{
						Source = "session";
						break;
					}
					case ParameterSource.Form:
					{
						Source = "form";
						break;
					}
					case ParameterSource.InlineScript:
					{
						Source = "inlinescript";
						break;
					}
					// NotSpecified and any enum value outside the listed cases store an empty
					// string.
					case ParameterSource.NotSpecified:
					{
						Source = "";
						break;
					}
					default:
					{
						Source = "";
						break;
					}
				}
			}
		}

		[DataMember(Name = "type", IsRequired = true)]
		[XmlAttribute("type")]
		public string MemberType { get; set; }

		[DataMember(Name = "value", IsRequired = true)]
		[XmlAttribute("value")]
		public string Value { get; set; }

		[DataMember(Name = "field", IsRequired = true)]
		[XmlAttribute("field")]
		public string Field { get; set; }

		[DataMember(Name = "selection", IsRequired = true)]
		[XmlAttribute("selection")]
		public bool Selection { get; set; }

		[DataMember(Name = "index", IsRequired = true)]
		[XmlAttribute("index")]
		public int Index { get; set; }

		[DataMember(Name = "documentmappingtype", IsRequired = false)]
		[XmlAttribute("documentmappingtype")]
		public short DocumentMappingType { get; set; }

		[DataMember(Name = "documentfiletype", IsRequired = false)]
		[XmlAttribute("documentfiletype")]
		public short DocumentFileType { get; set; }

		[System.Runtime.Serialization.DataMember(Name = "mappedvariabletype", IsRequired = true)]
		[XmlAttribute("mappedvariabletype")]
		public string MappedVariableType { get; set; }

		private void Initialize()
		{
			SubMember = new MemberCollection();
		}

		/// <summary>
		/// DataContractSerializer does not run the constructor, so this callback creates the child
		/// collection before members are read.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
