/*
 * Defines a serializable member node whose string and flag attributes, numeric source code and
 * nested child members form a tree, usable with both data-contract and XML serialization. The copy
 * constructor and both core-model conversions walk the same property set, and child members are
 * copied or converted recursively. The numeric MemberSource is computed from the string Source
 * rather than stored, so the two must be set in an order where the raw string is written last to
 * keep values the code table does not know.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.DotNet
{
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "Member")] 
    public class Member : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DotNet.Member>
    {
        #region ".. Private Member Variables .."

        /// <summary>
        /// Backing fields for the explicit properties below; index and selection default to 0 and
        /// false when never assigned.
        /// </summary>
        private int index;
        private bool selection;
        private string field;
        private string membervalue;
        private string memberType;
        private string source;
        private string name;

        #endregion

        #region  ".. Constructors .."

        /// <summary>
        /// The parameterless constructor always starts with an empty child collection, so a new
        /// member never has a null SubMember unless one is assigned later.
        /// </summary>
        public Member()
        {
            this.SubMember = new MemberCollection();
        }

        /// <summary>
        /// Deep copy: every child is copied through this constructor recursively. A null argument
        /// leaves the default empty member built by this().
        /// </summary>
        public Member(Member member):this()
        {
            if (member != null)
            {
                this.Field = member.Field;
                // Assigning MemberSource rewrites Source from the code table, which turns unknown
                // source strings into an empty string; the later Source assignment restores the
                // exact original string, so that line must stay after this one.
                this.MemberSource = member.MemberSource;
                this.MemberType = member.MemberType;
                this.Name = member.Name;
                this.MappedVariableType = member.MappedVariableType;
                this.DocumentMappingType = member.DocumentMappingType;
                this.DocumentFileType = member.DocumentFileType;
                this.Selection = member.Selection;
                this.Source = member.Source;
                this.Index = member.Index;
                
                // When the source has no child collection, the empty collection from this() is
                // kept instead of copying null.
                if (member.SubMember != null)
                {
                    this.SubMember = new MemberCollection();
                    foreach(Member m in member.SubMember)
                    {
                        this.SubMember.Add(new Member(m));
                    }
                }

                this.Value = member.Value;
            }
        }

        #endregion

        #region "... Public Properties"

        /// <summary>
        /// With XmlElement on a collection, each child is written as a repeated "member" element
        /// directly inside this element, without a wrapper element.
        /// </summary>
        [DataMember(Name = "member", IsRequired = false)]
        [XmlElement("member", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberCollection SubMember { get; set; }

        [DataMember(Name = "name", IsRequired = false)] 
        [XmlAttribute("name")] 
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [DataMember(Name = "source", IsRequired = false)] 
        [XmlAttribute("source")] 
        public string Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

        /// <summary>
        /// XML carries only the "source" attribute, while the data contract writes this code as
        /// well. Nothing stores it, because it is recomputed from Source on every read.
        /// </summary>
        [DataMember(Name = "MemberSource", IsRequired = false)] 
        [XmlIgnore]
        public short MemberSource
        {
            get
            {
                // Matching is exact and case-sensitive, so for example "Form", a null Source or
                // any unlisted string all fall through to 6, the same code as an empty string.
                switch (Source)
                {
                    case "form":
                        return 0;

                    case "inline":
                        return 1;

                    case "session":
                        return 2;

                    case "formvariable":
                        return 3;

                    case "customsession":
                        return 4;

                    case "inlinescript":
                        return 5;

                    case "":
                        return 6;

                    default: 
                        return 6;
                }
            }
            set
            {
                // The inverse table: 0 to 5 give the listed names, while 6 and any other number,
                // e.g. 42 or -1, clear Source to an empty string. A round trip therefore turns
                // unknown strings and null into an empty string.
                switch (value)
                {
                    case 0:
                        Source = "form";
                        break;

                    case 1:
                        Source = "inline";
                        break;

                    case 2:
                        Source = "session";
                        break;

                    case 3:
                        Source = "formvariable";
                        break;

                    case 4:
                        Source = "customsession";
                        break;

                    case 5:
                        Source = "inlinescript";
                        break;

                    case 6:
                        Source = String.Empty;
                        break;
                    default: 
                        Source = String.Empty;
                        break;
                        
                }
            }
        }

        [DataMember(Name = "type", IsRequired = false)] 
        [XmlAttribute("type")] 
        public string MemberType
        {
            get
            {
                return memberType;
            }
            set
            {
                memberType = value;
            }
        }

        [DataMember(Name = "value", IsRequired = false)] 
        [XmlAttribute("value")] 
        public string Value
        {
            get
            {
                return membervalue;
            }
            set
            {
                membervalue = value;
            }
        }

        [DataMember(Name = "field", IsRequired = false)] 
        [XmlAttribute("field")] 
        public string Field
        {
            get
            {
                return field;
            }
            set
            {
                field = value;
            }
        }

        [DataMember(Name = "selection", IsRequired = false)] 
        [XmlAttribute("selection")] 
        public bool Selection
        {
            get
            {
                return selection;
            }
            set
            {
                selection = value;
            }
        }
        [DataMember(Name = "index", IsRequired = false)] 
        [XmlAttribute("index")] 
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        [DataMember(Name = "documentmappingtype", IsRequired = false)] 
        [XmlAttribute("documentmappingtype")] 
        public short DocumentMappingType { get; set; }

        [DataMember(Name = "documentfiletype",IsRequired = false)] 
        [XmlAttribute("documentfiletype")] 
        public short DocumentFileType { get; set; }

        [DataMember(Name = "mappedvariabletype", IsRequired = false)]
        [XmlAttribute("mappedvariabletype")]
        public string MappedVariableType { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds elements that the data contract does not define, so they survive a deserialize and
        /// serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Core Model Conversion

        /// <summary>
        /// Builds a new core member from this one. The child conversion is delegated to
        /// MemberCollection and its result is cast to a list.
        /// </summary>
        public DalsaTix.Core.Model.DotNet.Member ConvertToCoreModel()
        {
            DalsaTix.Core.Model.DotNet.Member member = new DalsaTix.Core.Model.DotNet.Member();
            member.Field = this.Field;
            // The short code is cast straight to the core ParameterSource enum, so codes 0 to 6
            // here must keep matching that enum's numeric values.
            member.MemberSource = (DalsaTix.Core.Model.Enumerations.ParameterSource)this.MemberSource;
            member.MemberType = this.MemberType;
            member.Name = this.Name;
            member.Selection = this.Selection;
            // Source is copied as the raw string after MemberSource, so strings the code table
            // does not know still reach the core model.
            member.Source = this.Source;
            member.Value = this.Value;
            member.Index = this.Index;
            member.DocumentMappingType = this.DocumentMappingType;
            member.DocumentFileType = this.DocumentFileType;
            if (this.SubMember != null)
            {
                foreach (DalsaTix.Core.Model.DotNet.Member _member in (List<DalsaTix.Core.Model.DotNet.Member>)this.SubMember.ConvertToCoreModel())
                {
                    // The core child collection is created only when at least one converted child
                    // exists. With no children, the core SubMember stays as the new core object
                    // left it.
                    if (member.SubMember == null)
                        member.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    member.SubMember.Add(_member);
                }
            }
            member.MappedVariableType = this.MappedVariableType;
            return member;
        }

        /// <summary>
        /// Fills this member in place from a core member. A null argument changes nothing.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DotNet.Member coreModelObject)
        {
            if (coreModelObject != null)
            {
                this.Field = coreModelObject.Field;
                // Same ordering rule as the copy constructor: the raw Source assigned below
                // overwrites the string this code produces.
                this.MemberSource = (short)coreModelObject.MemberSource;
                this.MemberType = coreModelObject.MemberType;
                this.Name = coreModelObject.Name;
                this.Selection = coreModelObject.Selection;
                this.Source = coreModelObject.Source;
                this.Value = coreModelObject.Value;
                this.Index = coreModelObject.Index;
                // Recreates a child collection if it was set to null, then lets MemberCollection
                // fill it from the core children.
                if (this.SubMember == null)
                    this.SubMember = new MemberCollection();
                this.SubMember.ConvertFromCoreModel(coreModelObject.SubMember);
                this.DocumentFileType = coreModelObject.DocumentFileType;
                this.DocumentMappingType = coreModelObject.DocumentMappingType;
                this.MappedVariableType = coreModelObject.MappedVariableType;
            }
        }

        #endregion
    }
}
