using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Class which holds all the information regarding Fuzzy database execution.
    /// </summary>
    [DataContract]
    public class FuzzyDatabase : IXmlConvertible
    {
        #region Constructor

        /// <summary>
        /// Class's constructor.
        /// </summary>
        public FuzzyDatabase()
        {
            // Call common Initialize class for initializing members of the class.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the FuzzyDatabaseIdentity entity.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseIdentity Identity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FuzzyDatabaseHost entity.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseHost Host
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the database port for Fuzzy database execution.
        /// </summary>
        [DataMember]
        public int Port
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DBExecutionMode.
        /// </summary>
        [DataMember]
        public DBExecutionMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of Fuzzy database Fields.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseFieldCollection Fields
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FuzzyDatabaseType.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseType FuzzyDatabaseType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the delimiter charatcers which used to delimite the Source and Replacement text.
        /// </summary>
        [DataMember]
        public string DelimiterCharacters { get; set; }

        /// <summary>
        /// Gets or sets the removed charatcers which used to remove the characters from the Source text.
        /// </summary>
        [DataMember]
        public string RemovedCharacters { get; set; }

        /// <summary>
        /// Gets or sets tab as delimiter which indicates whether tab could be used as delimiter.
        /// </summary>
        [DataMember]
        public bool TabAsDelimiter { get; set; }

        /// <summary>
        /// Gets or sets the subfield delimiter characters.
        /// </summary>
        [DataMember]
        public string SubfieldDelimiterCharacters { get; set; }

        /// <summary>
        /// Gets or sets the IgnoreCase to know match case while searching.
        /// </summary>
        [DataMember]
        public bool IgnoreCase { get; set; }

        /// <summary>
        /// Gets or sets the indication that you are to be able to filter the database by the
        /// selection of custom items from the properties display of this Fuzzy database component.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsFilterable { get; set; }

        /// <summary>
        /// Gets or sets the SubstitutionPair.
        /// </summary>
        [DataMember]
        public List<SubstitutionPair> SubstitutionPairs { get; set; }
        #endregion

        #region Fuzzy Database Xml Convert

        /// <summary>
        /// Reads xml element.
        /// </summary>
        /// <param name="xmlData">Xml node of the fuzzydatabase node</param>
        /// <param name="converterFilter">Converter filter</param>
        /// <returns>Always null.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Reads into this existing instance rather than building a new one. Scalar values are
            // overwritten, but substitution pairs are added to the list already held, so loading
            // twice into one object duplicates them. IgnoreCase, TabAsDelimiter and
            // SubfieldDelimiterCharacters have no element here and keep their current values.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNavigator node = xmlData.XmlNode;

            // A null navigator leaves the object unchanged, and the method still returns null.
            if (node != null)
            {
                // The elements name, displayname, host, port, mode, databasetype,
                // delimitercharacters and removedcharacters are read without a null check. Each
                // must be present, or a NullReferenceException is thrown.
                XPathNavigator nodeName = node.SelectSingleNode("name");
                Identity.Name = nodeName.Value;

                XPathNavigator nodeDisplayName = node.SelectSingleNode("displayname");
                Identity.DisplayName = nodeDisplayName.Value;

                XPathNavigator nodeHost = node.SelectSingleNode("host");
                Host.HostName = nodeHost.Value;

                XPathNavigator nodePort = node.SelectSingleNode("port");
                // ValueAsInt parses the text as xs:int and throws FormatException on anything
                // else, including an empty element.
                Port = nodePort.ValueAsInt;

                XPathNavigator nodeMode = node.SelectSingleNode("mode");
                // The number is cast without a range check, so an unknown value becomes an unnamed
                // enum value rather than an error. ConvertToXml writes the same number back.
                Mode = (DBExecutionMode)nodeMode.ValueAsInt;

                XPathNavigator nodeFuzzyDatabaseType = node.SelectSingleNode("databasetype");
                FuzzyDatabaseType = (FuzzyDatabaseType)nodeFuzzyDatabaseType.ValueAsInt;

                // This element is optional. Without it, Fields keeps whatever it already held.
                XPathNavigator nodeFields = node.SelectSingleNode("fuzzydatabasefieldlist");

                if (nodeFields != null)
                {
                    XmlConverter.ConvertFromXml(new XmlData(nodeFields, xmlData), Fields, converterFilter);
                }

                XPathNavigator nodeDelimiterCharacters = node.SelectSingleNode("delimitercharacters");
                DelimiterCharacters = nodeDelimiterCharacters.Value;

                XPathNavigator nodeRemovedCharacters = node.SelectSingleNode("removedcharacters");
                RemovedCharacters = nodeRemovedCharacters.Value;

                // This element is optional, matching ConvertToXml, which writes credentials only
                // when they are not null.
                XPathNavigator nodeHostCredentials = node.SelectSingleNode("credentials");

                if (nodeHostCredentials != null)
                {
                    XmlConverter.ConvertFromXml(new XmlData(nodeHostCredentials, xmlData),
                                                Host.Credentials, converterFilter);
                }

                // This element is optional; when it is missing, IsFilterable keeps its current
                // value, which is false after construction. ValueAsBoolean accepts true, false, 1
                // and 0 but not True, which is why the writer lowercases.
                XPathNavigator nodeIsFilterable = node.SelectSingleNode("isfilterable");

                if (nodeIsFilterable != null)
                {
                    IsFilterable = nodeIsFilterable.ValueAsBoolean;
                }

                XPathNavigator nodeSubstitutionPairs = node.SelectSingleNode("substitutionpairs");

                if (nodeSubstitutionPairs != null)
                {
                    // The subtree reader's first node is substitutionpairs itself. The element and
                    // LocalName check below skips it and any other element.
                    XmlReader reader = nodeSubstitutionPairs.ReadSubtree();

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "substitutionpair")
                        {
                            // Attributes are taken by position, not by name: the first is the
                            // search text and the second the replacement, the order ConvertToXml
                            // writes them in. A substitutionpair with fewer than two attributes
                            // throws ArgumentOutOfRangeException.
                            SubstitutionPair pair = new SubstitutionPair(reader.GetAttribute(0), reader.GetAttribute(1));
                            SubstitutionPairs.Add(pair);
                        }
                    }

                    reader.Close();
                }
            }

            return null;
        }
        #endregion

        #region Fuzzy database Convert to Xml

        /// <summary>
        /// Writes xml element.
        /// </summary>
        /// <param name="existingXmlData">XmlData</param>
        /// <param name="options">options</param>
        /// <returns>The xmldata object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml values must be in lowercase")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Every child converter writes its result into this same XmlData and overwrites its
            // Xml. The final assignment of the whole fuzzydatabase element must stay after all
            // child conversions.
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);

            XmlElement nodeFuzzyDatabase = existingXmlData.Document.CreateElement("fuzzydatabase");

            XmlElement nodeName = existingXmlData.Document.CreateElement("name");
            nodeName.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeName);


            XmlElement nodeDisplayName = existingXmlData.Document.CreateElement("displayname");
            nodeDisplayName.InnerText = Convert.ToString(Identity.DisplayName, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeDisplayName);

            XmlElement nodeHost = existingXmlData.Document.CreateElement("host");
            nodeHost.InnerText = Convert.ToString(Host.HostName, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeHost);

            XmlElement nodePort = existingXmlData.Document.CreateElement("port");
            // The invariant culture writes plain digits with no group separators, e.g. 5432
            // becomes "5432", so ValueAsInt can parse it back.
            nodePort.InnerText = Convert.ToString(Port, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodePort);

            XmlElement nodeMode = existingXmlData.Document.CreateElement("mode");
            // The enum is written as its number, e.g. a member with value 2 becomes "2". The
            // reader casts the same number back.
            nodeMode.InnerText = Convert.ToString((short)Mode, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeMode);

            XmlElement nodeSubstitutionPairs = existingXmlData.Document.CreateElement("substitutionpairs");

            // An empty list still writes an empty substitutionpairs element, which reads back as
            // no pairs.
            foreach (SubstitutionPair substitutionPair in SubstitutionPairs)
            {
                XmlElement nodeSubstitutionPair = existingXmlData.Document.CreateElement("substitutionpair");


                // searchtext must be appended before replacetext, because ConvertFromXml reads the
                // two attributes by index.
                XmlAttribute attributeSearchtext = existingXmlData.Document.CreateAttribute("searchtext");
                attributeSearchtext.Value = substitutionPair.SearchText;
                nodeSubstitutionPair.Attributes.Append(attributeSearchtext);

                XmlAttribute attributeReplacetext = existingXmlData.Document.CreateAttribute("replacetext");
                attributeReplacetext.Value = substitutionPair.ReplaceText;
                nodeSubstitutionPair.Attributes.Append(attributeReplacetext);

                nodeSubstitutionPairs.AppendChild(nodeSubstitutionPair);

            }

            nodeFuzzyDatabase.AppendChild(nodeSubstitutionPairs);

            XmlElement nodeFuzzyDatabaseType = existingXmlData.Document.CreateElement("databasetype");
            nodeFuzzyDatabaseType.InnerText = Convert.ToString((short)FuzzyDatabaseType, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeFuzzyDatabaseType);

            XmlElement nodeFuzzyDatabaseFields = existingXmlData.Document.CreateElement("fuzzydatabasefieldlist");
            foreach (FuzzyDatabaseField databaseField in Fields)
            {
                // Each field is turned into text and parsed back in through InnerXml, which
                // reparses all earlier fields on every pass. The field's own ConvertToXml also
                // overwrites existingXmlData.Xml in between.
                nodeFuzzyDatabaseFields.InnerXml += databaseField.ConvertToXml(existingXmlData, options).Xml;
            }

            nodeFuzzyDatabase.AppendChild(nodeFuzzyDatabaseFields);

            XmlElement nodeDelimiterCharacters = existingXmlData.Document.CreateElement("delimitercharacters");
            nodeDelimiterCharacters.InnerText = Convert.ToString(DelimiterCharacters, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeDelimiterCharacters);

            XmlElement nodeRemovedCharacters = existingXmlData.Document.CreateElement("removedcharacters");
            nodeRemovedCharacters.InnerText = Convert.ToString(RemovedCharacters, CultureInfo.InvariantCulture);
            nodeFuzzyDatabase.AppendChild(nodeRemovedCharacters);

            if (Host.Credentials != null)
            {
                // Assigning InnerXml replaces every child with a reparsed copy, so the element
                // variables created above no longer belong to nodeFuzzyDatabase. Only elements
                // appended afterwards, like isfilterable, can still be added by reference.
                nodeFuzzyDatabase.InnerXml += Host.Credentials.ConvertToXml(existingXmlData, options).Xml;
            }

            XmlElement nodeIsFilterable = existingXmlData.Document.CreateElement("isfilterable");
            // Written in lowercase because ValueAsBoolean accepts true and false but not True and
            // False.
            nodeIsFilterable.InnerText = IsFilterable ? Boolean.TrueString.ToLowerInvariant() : Boolean.FalseString.ToLowerInvariant();
            nodeFuzzyDatabase.AppendChild(nodeIsFilterable);

            existingXmlData.Xml = nodeFuzzyDatabase.OuterXml;

            return existingXmlData;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Used to intialize the variables at one place which could help for deserialization.
        /// </summary>
        private void Initialize()
        {
            // Sets the defaults for both construction and deserialization. Port,
            // FuzzyDatabaseType, DelimiterCharacters, RemovedCharacters,
            // SubfieldDelimiterCharacters and TabAsDelimiter are not set here, so they start as
            // zero, null or false.
            Fields = new FuzzyDatabaseFieldCollection();
            Identity = new FuzzyDatabaseIdentity();
            Mode = DBExecutionMode.DBAny;
            Host = new FuzzyDatabaseHost();
            SubstitutionPairs = new List<SubstitutionPair>();
            // IgnoreCase defaults to true, while the other flags default to false.
            IgnoreCase = true;
            IsFilterable = false;
        }

        /// <summary>
        /// Method defined for the DataContract attribute and for which no need to call the 
        /// Initialize method explicitly. Initialize method will be called on deserializing.
        /// </summary>
        /// <param name="context">StreamingContext object used for the serialization process</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so defaults are set here before
            // members are read. Members absent from the payload keep these values.
            Initialize();
        }

        #endregion
    }
}
