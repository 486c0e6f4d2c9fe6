/*
 * Holds the fixed strings and numbers used to build and read XML: a COM ProgId with numbered
 * helper methods and parameter counts, numeric type codes, the "1"/"0" schema booleans, XPath
 * property names, schema fragments for dynamic resource allocation, and open/close tag pairs for
 * site lists. The members have no behavior, and the schema and tag strings are fragments that only
 * form well-formed XML when joined in order. For example, DynamicResourcesSchema1, then
 * DynamicResourcesSchema2, then DynamicResourceEndRoot closes the Schema and Root elements that
 * Schema1 opens. Several unrelated members share a value (StringTypeValue, AddXmlMethodNumber and
 * EightNumberParams are all 8), so a number alone does not tell them apart. Because every member
 * is const, callers compile the values in and must be rebuilt after a change.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for the xml handling
    /// </summary>
    public static class XmlFileConstants
    {
        #region Constants

        /// <summary>
        /// Active Xml 
        /// </summary>
        public const string XmlProgId = "ActiveWorkflow.AWXMLNodeHelper.1";
        /// <summary>
        /// Methode Number for addNode
        /// </summary>
        public const Int16 AddNodeMethodNumber = 7;
        /// <summary>
        /// Method Number for addXML
        /// </summary>
        public const Int16 AddXmlMethodNumber = 8;
        /// <summary>
        /// Methode Number for Add Attribute
        /// </summary>
        public const Int16 AddAttributeMethodNumber = 9;
        /// <summary>
        /// Methode Number for Delete Node
        /// </summary>
        public const Int16 DeleteNodeMethodNumber = 10;
        /// <summary>
        /// Methode Number for delete attribute
        /// </summary>
        public const Int16 DeleteAttributeMethodNumber = 11;
        /// <summary>
        /// Methode Number for Modify Node
        /// </summary>
        public const Int16 ModifyNodeMethodNumber = 12;
        /// <summary>
        /// Methode Number for Modify Attribute
        /// </summary>
        public const Int16 ModifyAttributeMethodNumber = 13;
        /// <summary>
        /// Medhods expected these number of params
        /// </summary>
        public const Int16 SixNumberParams = 6;
        /// <summary>
        /// Medhods expected these number of params
        /// </summary>
        public const Int16 SevenNumberParams = 7;
        /// <summary>
        /// Medhods expected these number of params
        /// </summary>
        public const Int16 EightNumberParams = 8;
        /// <summary>
        /// string type value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const Int16 StringTypeValue = 8;        
        /// <summary>
        /// short type value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const Int16 ShortTypeValue = 2;
        /// <summary>
        /// Bool type value
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const Int16 BoolTypeValue = 11;
        /// <summary>
        /// Bool true value in xml schema
        /// </summary>
        public const String SchemaTrueValue = "1";
        /// <summary>
        /// Bool false value in xml schema
        /// </summary>
        public const String SchemaFalseValue = "0";

        #region XPath
        /// <summary>
        /// Part of XPath string
        /// </summary>
        public const String SelectionLanguage = "SelectionLanguage";
        /// <summary>
        /// Part of XPath string
        /// </summary>
        public const String XPath = "XPath";
        /// <summary>
        /// Part of XPath string
        /// </summary>
        public const String SelectionNamespaces = "SelectionNamespaces";

        #endregion
        #region Dynamic Resources
        /// <summary>
        /// Schema 1 string for Dynams
        /// </summary>
        public const String DynamicResourcesSchema1 = "<?xml version=\"1.0\"?> <Root><Schema name=\"dynamicresourceallocation\"" +
            " xmlns=\"urn:schemas-microsoft-com:xml-data\" xmlns:dt=\"urn:schemas-microsoft-com:datatypes\">" +
            " <ElementType name=\"resourceid\" dt:type=\"string\" /> <ElementType name=\"serverid\" dt:type=\"string\" />" +
            "<ElementType name=\"resource\" model=\"closed\" order=\"seq\" content=\"eltOnly\">" +
            " <element type=\"resourceid\" minOccurs=\"1\" maxOccurs=\"1\" />" +
            "<element type=\"serverid\" minOccurs=\"0\" maxOccurs=\"1\" /></ElementType> ";
        /// <summary>
        /// Schema 2
        /// </summary>
        public const String DynamicResourcesSchema2 = "<ElementType name=\"excludedresource\" model=\"closed\" order=\"seq\" content=\"eltOnly\">" +
            " <element type=\"resourceid\" minOccurs=\"1\" maxOccurs=\"1\" /><element type=\"serverid\" minOccurs=\"0\" maxOccurs=\"1\" />" +
            " </ElementType> <ElementType name=\"resources\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> " +
            "<element type=\"resource\" minOccurs=\"0\" maxOccurs=\"*\" /> <element type=\"excludedresource\" minOccurs=\"0\" maxOccurs=\"*\" /> " +
            "</ElementType></Schema>";
        /// <summary>
        /// Root tag
        /// </summary>
        public const String DynamicResourceEndRoot = "</Root>";
        /// <summary>
        /// Dynamic Resources Tag
        /// </summary>
        public const String DynamicResourcesXmlTag = "resources";
        /// <summary>
        /// Dynamic Resource tag
        /// </summary>
        public const String ResourceXmlTag = "resource";
        /// <summary>
        /// Resource Id
        /// </summary>
        public const String ResourceIdTag = "resourceid";
        #endregion

        /// <summary>
        /// Schema
        /// </summary>
        public const String ProcessDocumentSchemaName = "Process.xsl";

        /// <summary>
        /// Self doc xml schema name
        /// </summary>
        public const string ProcessMapXmlSchemaName = "mapschema.xsd";
        #region Self Documentation Xml Strings        
        /// <summary>
        /// Xml string Map element
        /// </summary>
        public const String SelfDocMapMapId = "<map><mapid>";
        /// <summary>
        /// Xml string maped element
        /// </summary>
        public const String SelfDocMapIdMapName = "</mapid><mapname>";
        /// <summary>
        /// Xml string Name element
        /// </summary>
        public const String SelfDocMapNameMap = "</mapname></map>";
        #endregion

        #region Get Doc Xml
        /// <summary>
        /// Sucess Method Entry Format
        /// </summary>
        public const String XmlEntryFormat = "{0} : {1}";
        /// <summary>
        /// The labels in this region sit beside XmlEntryFormat; passing NodeName and a value of "a"
        /// to that format would give "Node Name : a". The attribute here only silences a
        /// code-analysis rule and does not change the value.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification ="ported class")]
        public const String Expression = "Expression";
        /// <summary>
        /// These labels contain spaces and mixed case, so any text compared against them must use
        /// the exact strings, including the space in "Node Name".
        /// </summary>
        public const String NodeName = "Node Name";
        public const String NodeValue = "Node Value";
        public const String ExpressionType = "Expression Type";
        public const String Namespace = "Namespace";
        /// <summary>
        /// A substring search for the Schema label would also match "Use Schema", so the two need
        /// exact comparison to stay distinct.
        /// </summary>
        public const String UseSchema = "Use Schema";
        public const String Schema = "Schema";
        public const String OriginalXml = "Original XML";
        #endregion

        #region Xml Tags
        /// <summary>
        /// Each start tag has a matching end tag, and only the pairs together make valid XML.
        /// Nesting them as sites, site, siteid and sitename would give
        /// "&lt;sites&gt;&lt;site&gt;&lt;siteid&gt;1&lt;/siteid&gt;&lt;sitename&gt;A&lt;/sitename&gt;&lt;/site&gt;&lt;/sites&gt;".
        /// </summary>
        public const String StartSitesTag = "<sites>";
        public const String EndSitesTag = "</sites>";
        /// <summary>
        /// The site pair is meant to sit between the sites pair, and each site element can hold one
        /// siteid and one sitename pair.
        /// </summary>
        public const String StartSiteTag = "<site>";
        public const String EndSiteTag = "</site>";
        public const String StartSiteIdTag = "<siteid>";
        public const String EndSiteIdTag = "</siteid>";
        /// <summary>
        /// This suppression, like the others on these tags, affects only static analysis; the
        /// element text stays all lowercase as written.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const String StartSiteNameTag = "<sitename>";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public const String EndSiteNameTag = "</sitename>";

        /// <summary>
        /// The CMIS tags repeat the shape of the plain site tags with a "cmis" prefix on each
        /// element name. XML built with one set will not match lookups for the other set.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const String CmisStartSitesTag = "<cmissites>";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const String CmisEndSitesTag = "</cmissites>";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const String CmisStartSiteTag = "<cmissite>";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const String CmisEndSiteTag = "</cmissite>";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const String CmisStartSiteIdTag = "<cmissiteid>";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        public const String CmisEndSiteIdTag = "</cmissiteid>";
        /// <summary>
        /// Both attributes apply to the same constant and silence two separate analysis rules;
        /// removing either one only brings back that rule's warning.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "It should be Tag")]
        public const String CmisStartSiteNameTag = "<cmissitename>";
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "It should be Tag")]
        public const String CmisEndSiteNameTag = "</cmissitename>";

        /// <summary>
        /// The Perceptive tags use the same nesting as the plain and CMIS sets, with a "perceptive"
        /// prefix on every element name, so a start and end tag must come from the same set.
        /// </summary>
        public const String PerceptiveStartSitesTag = "<perceptivesites>";
        public const String PerceptiveEndSitesTag = "</perceptivesites>";
        public const String PerceptiveStartSiteTag = "<perceptivesite>";
        public const String PerceptiveEndSiteTag = "</perceptivesite>";
        public const String PerceptiveStartSiteIdTag = "<perceptivesiteid>";
        public const String PerceptiveEndSiteIdTag = "</perceptivesiteid>";
        /// <summary>
        /// As with the CMIS name tags, this suppression covers only the compound-word casing rule
        /// for the identifier and leaves the tag text unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "It should be Tag")]
        public const String PerceptiveStartSiteNameTag = "<perceptivesitename>";
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NameTag", Justification = "It should be Tag")]
        public const String PerceptiveEndSiteNameTag = "</perceptivesitename>";
        #endregion
        #endregion
    }
}
