using System;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.DotNet;

using Corecollection = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;


namespace Agility.Sdk.Model.DotNet
{
    using Core = DalsaTix.Core.Model.DotNet;
    /// <summary>
    /// Class for formula parameter.
    /// </summary>
    [DataContract(Name = "param", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Parameter : IExtensibleDataObject, ICoreModelConvertible<Core.Parameter>
    {
        /// <summary>
        /// This is an optional field. ArrayElement has "arrayelement" element array.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
        [DataMember(Name = "arrayelement", IsRequired = false)]
        [XmlElement(ElementName = "arrayelement", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ArrayElementCollection ArrayElement
        {
            get;
            set;
        }

        /// <summary>
        /// Get and Set the Member attribute of the parameter. This is an optional field.
        /// </summary>
        [DataMember(Name = "member", IsRequired = false)]
        [XmlElement(ElementName = "member", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberCollection Member
        {
            get;
            set;
        }

        /// <summary>
        /// A mandatory field for Parameter xml element. Direction has one of the fixed strings as valid value. Value should say whether the
        /// formula parameter is a in or return type
        /// </summary>
        [DataMember(Name = "direction", IsRequired = false)]
        [XmlAttribute(AttributeName = "direction")]
        public string Direction
        {
            get;
            set;
        }

        /// <summary>
        /// Value should say whether the
        /// formula parameter is a in or return type or ref type.
        /// </summary>
        [DataMember(Name = "ParameterDirection", IsRequired = false)]
        [XmlIgnore]
        public short ParameterDirection
        {
            // Serialized by the data contract but ignored by XmlSerializer, which sees only the
            // direction attribute. "in", null and any unknown string give 0, while "ref" and "ret"
            // both give 1, so the number alone can't tell ref from ret.
            get
            {
                if (this.Direction != null)
                {
                    switch (this.Direction)
                    {
                        case "in":
                            return 0;
                        case "ref":
                        case "ret":
                            return 1;
                        default:
                            return 0;
                    }
                }
                return 0;;
            }
            set
            {
                // Only 0 and 1 change Direction, and other values are ignored. A "ref" direction
                // is never overwritten, so setting 0 on a "ref" parameter leaves it "ref" and the
                // getter still returns 1.
                switch (value)
                {
                    
                    case 0:
                        if (this.Direction != "ref")
                        {
                            this.Direction = "in";
                        }
                        break;
                    case 1:
                        if (this.Direction != "ref")
                        {
                            this.Direction = "ret";
                           
                        }
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// A mandatory field for Parameter xml element. It refers to the source of the element.
        /// </summary>
        [DataMember(Name = "source", IsRequired = false)]
        [XmlAttribute(AttributeName = "source")]
        public string Source
        {
            get;
            set;
        }

        /// <summary>
        /// Value says from where the formula parameter should be populated.
        /// </summary>
        [XmlIgnore]
        [DataMember(Name = "ParameterSource", IsRequired = false)]
        public short ParameterSource
        {
            // Null, the empty string and unknown strings all map to 6. Because the setter writes
            // an empty string for 6, passing a value through this property turns e.g. "xyz" into
            // "".
            get
            {
                switch (this.Source)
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
                // Values outside 0 to 6 fall back to an empty Source, the same as 6.
                switch (value)
                {
                    case 0:
                        this.Source = "form";
                        break;
                    case 1:
                        this.Source = "inline";
                        break;
                    case 2:
                        this.Source = "session";
                        break;
                    case 3:
                        this.Source = "formvariable";
                        break;
                    case 4:
                        this.Source = "customsession";
                        break;
                    case 5:
                        this.Source = "inlinescript";
                        break;
                    case 6:
                        this.Source = string.Empty;
                        break;
                    default:
                        this.Source = string.Empty;
                        break;
                }
            }
        }

        private string field;

        /// <summary>
        /// A mandatory field for Parameter xml element. It refers to the field name of the parameter.
        /// Please note that it refers whether to source from server Form, Session(Runtime, eq. &amp;h), Customer Namespace or FormVariable.
        /// </summary>
        [DataMember(Name = "field", IsRequired = false)]
        [XmlAttribute(AttributeName = "field")]
        public string Field
        {
            get
            {
                return this.field;
            }
            set
            {
                if (this.field != value)
                {
                    this.field = value;
                }
            }
        }

        /// <summary>
        /// A mandatory field for Parameter xml element. It refers to the data type of the field, if it is string, int , date or binary.
        /// </summary>
        [DataMember(Name = "datatype", IsRequired = false)]
        [XmlAttribute(AttributeName = "datatype")]
        public string DataType
        {
            get;
            set;
        }

        /// <summary>
        /// A mandatory field for Parameter xml element. Value refers to an inline value of a parameter, which needs to be passed on to the Method invoke.
        /// </summary>
        [DataMember(Name = "value", IsRequired = false)]
        [XmlAttribute(AttributeName = "value")]
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// A mandatory field for Parameter xml element. PrelimDataType refers to the prelim data type frame of the formula parameter. In the case of decimal
        /// it supplies the value of the integer type part. For binary, it refers to file name.
        /// </summary>
        [DataMember(Name = "prelimdatatype", IsRequired = false)]
        [XmlAttribute(AttributeName = "prelimdatatype")]
        public string PrelimDataType
        {
            get;
            set;
        }


        private string subfieldSource;

        /// <summary>
        /// SubfieldSource is the subfieldsource of the parameter. Parameter document is specified in "source" and document value in
        /// "field" and subfieldsource are required parameters. 
        /// Valid values are "temporary","primary","classification" only.
        /// </summary>
        [DataMember(Name = "subfieldsource", IsRequired = false)]
        [XmlAttribute(AttributeName = "subfieldsource")]
        public string SubfieldSource
        {
            get
            {
                return this.subfieldSource;
            }
            set
            {
                if (subfieldSource != value)
                {
                    this.subfieldSource = value;
                }
            }
        }

        private string subfield;

        /// <summary>
        /// Subfield is the subfield of the parameter.
        /// </summary>
        [DataMember(Name = "subfield", IsRequired = false)]
        [XmlAttribute(AttributeName = "subfield")]
        public string Subfield
        {
            get
            {
                return this.subfield;
            }
            set
            {
                if (this.subfield != value)
                {
                    this.subfield = value;
                }
            }
        }

        /// <summary>
        /// Get or set Parameter name.
        /// </summary>
        [DataMember(Name = "name", IsRequired = false)]
        [XmlAttribute(AttributeName = "name")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set Parameter fieldtype
        /// </summary>
        [DataMember(Name = "fieldtype", IsRequired = false)]
        [XmlAttribute(AttributeName = "fieldtype")]
        public string FieldType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether or not the parameter is select box option.
        /// </summary>
        [DataMember(Name = "selection", IsRequired = false)]
        [XmlAttribute(AttributeName = "selection")]
        public bool Selection
        {
            get;
            set;
        }

        /// <summary>
        /// Document Mapping Type
        /// </summary>
        [DataMember(Name = "documentmappingtype", IsRequired = false)]
        [XmlAttribute(AttributeName = "documentmappingtype")]
        public short DocumentMappingType
        {
            get;
            set;
        }

        /// <summary>
        /// Document File Type
        /// </summary>
        [DataMember(Name = "documentfiletype", IsRequired = false)]
        [XmlAttribute(AttributeName = "documentfiletype")]
        public short DocumentFileType
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps members this contract doesn't know, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #region Construction

        /// <summary>
        /// Initializes a new instance of the Parameter class
        /// </summary>
        public Parameter()
        {

        }

        /// <summary>
        /// Initialize a Parameter object using the data members of the Parameter object parameter passed.
        /// </summary>
        public Parameter(Parameter parameter)
            : this()
        {
            if (parameter != null)
            {
                // The ArrayElement collection instance is shared with the source object. Member
                // instead gets a new collection, filled item by item through Member's copy
                // constructor.
                this.ArrayElement = parameter.ArrayElement;
                this.DataType = parameter.DataType;
                this.Direction = parameter.Direction;
                this.Field = parameter.Field;
                this.FieldType = parameter.FieldType;
                if (parameter.Member != null)
                {
                    Member = new Sdk.Model.DotNet.MemberCollection();
                    foreach (var item in parameter.Member)
                    {
                        this.Member.Add(new Sdk.Model.DotNet.Member(item));
                    }
                }
                
                this.Name = parameter.Name;
                // Direction is assigned first so this setter sees the copied string. A "ref"
                // direction survives, "ret" stays "ret", and an unknown string such as "xyz" reads
                // as 0 and is rewritten to "in".
                this.ParameterDirection = parameter.ParameterDirection;
                this.ParameterSource = parameter.ParameterSource;
                this.PrelimDataType = parameter.PrelimDataType;
                this.Selection = parameter.Selection;
                // Assigned after ParameterSource so the exact source string wins. The numeric
                // setter alone would have turned an unknown string into an empty one.
                this.Source = parameter.Source;
                this.Subfield = parameter.Subfield;
                this.SubfieldSource = parameter.SubfieldSource;
                this.Value = parameter.Value;
                this.DocumentMappingType = parameter.DocumentMappingType;
                this.DocumentFileType = parameter.DocumentFileType;
            }
        }
        #endregion

        #region ICoreModelConvertible<Parameter> Members

        public Core.Parameter ConvertToCoreModel()
        {
            Core.Parameter obj = new Core.Parameter();
            obj.DataType = this.DataType;
            obj.Direction = this.Direction;
            obj.Field = this.Field;
            obj.FieldType = this.FieldType;
           obj.Name = this.Name;

            // Both the strings and their numeric forms are sent. The getters return only 0 to 1
            // and 0 to 6, and the casts carry those numbers as they are, so the core enum members
            // must line up with these mappings.
            obj.ParamDirection = (ParameterDirection)this.ParameterDirection;
            obj.ParamSource = (ParameterSource)this.ParameterSource;

            obj.PrelimDataType = this.PrelimDataType;
            obj.Selection = this.Selection;
            obj.Source = this.Source;
            obj.Subfield = this.Subfield;
            obj.SubfieldSource = this.SubfieldSource;
            obj.Value = this.Value;
            obj.DocumentMappingType = this.DocumentMappingType;
            obj.DocumentFileType = this.DocumentFileType;
            // Each core list is created only once an item exists, so a null or empty collection
            // here leaves the core object's default in place.
            if (this.ArrayElement != null)
            {
                foreach(var arrayElement in this.ArrayElement.ConvertToCoreModel())
                {
                    if (obj.ArrayElement == null)
                        obj.ArrayElement = new Corecollection.DotNet.ArrayElementCollection();

                    obj.ArrayElement.Add(arrayElement);
                }
            }
            
            if (this.Member != null)
            {
                foreach (var member in this.Member.ConvertToCoreModel())
                {
                    if (obj.Member == null)
                        obj.Member = new Corecollection.DotNet.MemberCollection();

                    obj.Member.Add(member);
                }
            }

            return obj;
        }

        public void ConvertFromCoreModel(Core.Parameter coreModelObject)
        {
            // A null core object leaves every property as it was.
            if (coreModelObject != null)
            {
                this.DataType = coreModelObject.DataType;
                // Direction is set before ParameterDirection, so the core's numeric direction can
                // still rewrite it. For example, "in" with ParamDirection 1 becomes "ret", while
                // "ref" stays "ref".
                this.Direction = coreModelObject.Direction;
                this.Field = coreModelObject.Field;
                this.FieldType = coreModelObject.FieldType;
                this.Name = coreModelObject.Name;

                this.ParameterDirection = (short)coreModelObject.ParamDirection;
                this.ParameterSource = (short)coreModelObject.ParamSource;

                this.PrelimDataType = coreModelObject.PrelimDataType;
                this.Selection = coreModelObject.Selection;
                // Assigned after ParameterSource, so this object ends up holding the core's Source
                // string.
                this.Source = coreModelObject.Source;
                this.Subfield = coreModelObject.Subfield;
                this.SubfieldSource = coreModelObject.SubfieldSource;
                this.Value = coreModelObject.Value;
                this.DocumentMappingType = coreModelObject.DocumentMappingType;
                this.DocumentFileType = coreModelObject.DocumentFileType;
                    
                // Both collections are created when absent, even when core has none, so after
                // conversion they are never null on this side.
                if (this.ArrayElement == null)
                    this.ArrayElement = new ArrayElementCollection();
                this.ArrayElement.ConvertFromCoreModel(coreModelObject.ArrayElement);

                if (this.Member == null)
                    this.Member = new MemberCollection();
                this.Member.ConvertFromCoreModel(coreModelObject.Member);


             }
        }

        #endregion
    }

    /// <summary>
    /// Collection of Parameter objects.
    /// </summary>
    [CollectionDataContract(Name = "ParameterCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParameterCollection : BaseCollection<Parameter, Core.Parameter>
    {
        #region Construction

        public ParameterCollection() { }
        #endregion
    }
}
