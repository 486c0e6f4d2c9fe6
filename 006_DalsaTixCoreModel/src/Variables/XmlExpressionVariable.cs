/*
 * Turns an XPath expression applied to an XML-valued source variable into a typed variable value.
 * The same expression can also write this variable's value back into the source XML at the matched
 * node. ConvertFromXml and ConvertToXml map the expression settings to and from a flat element
 * whose child names must match in both directions. LoadFromRepository and SaveToRepository
 * delegate to the variable repository. EvaluateXmlExpression reads a value, while
 * EvaluateAndUpdateSourceVariable fetches the source (and optional schema) variable, calls
 * EvaluateAndUpdateSourceXml to rewrite the XML, and stores the result. All typed reads funnel
 * through ConvertVariableFromString or GetDefaultVariableValue, which set Value and VariableType
 * together from ReturnType.
 */
namespace DalsaTix.Core.Model.Variables
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Groupings;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Variables;

    #endregion

    /// <summary>
    /// XmlExpressionVariable.
    /// </summary>
    [DataContract()]
    public class XmlExpressionVariable : Variable
    {
        #region Private Fields

        /// <summary>
        /// Holds onto the expression.
        /// </summary>
        private XmlExpression expression;

        /// <summary>
        /// Holds onto the return type.
        /// </summary>
        private XmlExpressionVarReturnType returnType;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the XmlExpressionVariable class.
        /// </summary>
        public XmlExpressionVariable()
        {
            // Guarantees Expression and Identity are non-null from construction, which
            // ConvertToXml and the evaluation methods dereference without checks.
            this.Initialize();
        }

        #endregion

        #region DataMember Properties

        /// <summary>
        /// Gets or sets Expression.
        /// </summary>
        [DataMember()]
        public XmlExpression Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        /// <summary>
        /// Gets or sets ReturnType.
        /// </summary>
        [DataMember()]
        public XmlExpressionVarReturnType ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the input xmldata into a variable and
        ///  sets it's properties
        /// </summary>
        /// <param name="xmlData">Type xmldata with the appropriate properties set for the variables retrieved data.</param>
        /// <param name="converterFilter">Type Object filter the conversion based on type of object being converted.</param>
        /// <returns>Type Object object as a result of the conversion.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            // The base conversion runs only for nodes named servervariable; for any other node
            // name only the expression-specific children below are read.
            if (xmlData.XmlNode.Name == "servervariable")
            {
                base.ConvertFromXml(xmlData, converterFilter);
            }

            // The whole field block is skipped when xmlexpressionname is absent, leaving the
            // object as it was apart from any base conversion.
            XPathNavigator varName = xmlData.XmlNode.SelectSingleNode("xmlexpressionname");

            if (varName != null)
            {
                // Replaces any identity the base conversion may have filled in, so only Id (and
                // DisplayName below) survive from this point.
                this.Identity = new VariableIdentity();
                this.Identity.Id = varName.Value;

                XPathNavigator sourceVariableId = xmlData.XmlNode.SelectSingleNode("xmlvarname");
                this.Expression = new XmlExpression();
                this.Expression.SourceVariable.Id = sourceVariableId.Value;

                XPathNavigator xmlExpressionValue = xmlData.XmlNode.SelectSingleNode("xmlexpressionvalue");
                this.Expression.ExpressionText = xmlExpressionValue.Value;

                XPathNavigator xmlExpressionType = xmlData.XmlNode.SelectSingleNode("xmlexpressiontype");
                // The integer is narrowed with Convert.ToInt16, which throws OverflowException for
                // values outside -32768 to 32767.
                this.Expression.ExpressionType = Convert.ToInt16(xmlExpressionType.ValueAsInt);

                XPathNavigator xmlExpressionRetType = xmlData.XmlNode.SelectSingleNode("xmlexpressionrettype");
                // The integer is cast without a range check, so an undefined number such as 99 is
                // kept and later falls to the default branch of ConvertVariableFromString and
                // ConvertVariableType, giving VariableType.Text.
                this.ReturnType = (XmlExpressionVarReturnType)xmlExpressionRetType.ValueAsInt;

                XPathNavigator xmlExpressionNameSpace = xmlData.XmlNode.SelectSingleNode("xmlexpressionnamespace");
                this.Expression.NamespaceBindings = xmlExpressionNameSpace.Value;

                XPathNavigator XmlExpressionUseSchema = xmlData.XmlNode.SelectSingleNode("xmlexpressionuseschema");
                // ValueAsBoolean accepts 0/1 as well as true/false, so it reads back the 0 or 1
                // that ConvertToXml writes for UseSchema.
                this.Expression.UseSchema = XmlExpressionUseSchema.ValueAsBoolean;

                XPathNavigator XmlExpressionSchemaLocation = xmlData.XmlNode.SelectSingleNode("xmlexpressionschemalocation");
                this.Expression.SchemaVariable.Id = XmlExpressionSchemaLocation.Value;

                XPathNavigator XmlExpressionSchemaText = xmlData.XmlNode.SelectSingleNode("xmlexpressionschematext");
                this.Expression.SchemaText = XmlExpressionSchemaText.Value;

                XPathNavigator entityId = xmlData.XmlNode.SelectSingleNode("entityid");
                // Grouping is only created here, so when entityid is absent Grouping keeps its
                // previous value before entityname is applied.
                if (entityId != null)
                {
                    this.Grouping = new Grouping();
                    this.Grouping.Identity = new GroupingIdentity();
                    this.Grouping.Identity.Id = entityId.Value;
                }

                XPathNavigator entityName = xmlData.XmlNode.SelectSingleNode("entityname");
                if (entityName != null)
                {
                    this.Grouping.Identity.Name = entityName.Value;
                }

                XPathNavigator varDisplayName = xmlData.XmlNode.SelectSingleNode("vardisplayname");
                if (varDisplayName != null)
                {
                    this.Identity.DisplayName = varDisplayName.Value;
                }
            }

            // Always returns null; the conversion result is the state written onto this instance.
            return null;
        }

        /// <summary>
        /// Converts the variable into XML data.
        /// </summary>
        /// <param name="existingXmlData">Type XmlData existing XML data.</param>
        /// <param name="options">Type Object options.</param>
        /// <returns>Type XmlData as a result of the conversion.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Options must be non-null because it is converted to a bool further down to pick the
            // display-name mode.
            ArgumentValidator.ValidateForNotNull("options", options);

            // The elements are created by the shared document but never attached to it; only their
            // serialized text is handed back through existingXmlData.Xml.
            System.Xml.XmlElement outerXml = existingXmlData.Document.CreateElement("xmlexpressionvariable");

            // xmlexpressionname
            System.Xml.XmlElement xmlExpName = existingXmlData.Document.CreateElement("xmlexpressionname");
            // Child order and names here mirror the names ConvertFromXml looks up, so renaming one
            // side breaks the round trip.
            xmlExpName.InnerText = this.Identity.Id;
            outerXml.AppendChild(xmlExpName);

            // xmlvarname
            System.Xml.XmlElement xmlVarName = existingXmlData.Document.CreateElement("xmlvarname");
            xmlVarName.InnerText = this.Expression.SourceVariable.Id;
            outerXml.AppendChild(xmlVarName);

            // xmlexpressionvalue
            System.Xml.XmlElement xmlExpValue = existingXmlData.Document.CreateElement("xmlexpressionvalue");
            xmlExpValue.InnerText = this.Expression.ExpressionText;
            outerXml.AppendChild(xmlExpValue);

            // xmlexpressiontype
            System.Xml.XmlElement xmlExpType = existingXmlData.Document.CreateElement("xmlexpressiontype");
            // Invariant culture keeps the number free of culture-specific formatting so the
            // reader's integer parsing succeeds.
            xmlExpType.InnerText = Convert.ToString(this.Expression.ExpressionType, CultureInfo.InvariantCulture);
            outerXml.AppendChild(xmlExpType);

            // xmlexpressionrettype
            System.Xml.XmlElement xmlExpRetType = existingXmlData.Document.CreateElement("xmlexpressionrettype");
            // The enum is written as its numeric value via a short cast, e.g. a return type with
            // value 3 becomes the text 3, which ConvertFromXml casts straight back.
            xmlExpRetType.InnerText = Convert.ToString((short)this.ReturnType, CultureInfo.InvariantCulture);
            outerXml.AppendChild(xmlExpRetType);

            // xmlexpressionnamespace
            System.Xml.XmlElement xmlExpNameSpace = existingXmlData.Document.CreateElement("xmlexpressionnamespace");
            // Empty bindings still produce an empty element, so the reader always finds the node
            // and gets an empty string rather than null.
            if (!string.IsNullOrEmpty(this.Expression.NamespaceBindings))
            {
                xmlExpNameSpace.InnerText = this.Expression.NamespaceBindings;
            }

            outerXml.AppendChild(xmlExpNameSpace);

            // xmlexpressionuseschema
            System.Xml.XmlElement xmlExpUseSchema = existingXmlData.Document.CreateElement("xmlexpressionuseschema");
            // Convert.ToInt16 on a bool yields 1 or 0, so the element holds 1 for true and 0 for
            // false.
            xmlExpUseSchema.InnerText = Convert.ToString(Convert.ToInt16(this.Expression.UseSchema), CultureInfo.InvariantCulture);
            outerXml.AppendChild(xmlExpUseSchema);

            // xmlexpressionschemalocation
            System.Xml.XmlElement xmlExpSchemaLocation = existingXmlData.Document.CreateElement("xmlexpressionschemalocation");
            // SchemaVariable is null-checked here but Expression itself is assumed non-null, which
            // the constructor and deserialization hook ensure.
            if (this.Expression.SchemaVariable != null && !string.IsNullOrEmpty(this.Expression.SchemaVariable.Id))
            {
                xmlExpSchemaLocation.InnerText = this.Expression.SchemaVariable.Id;
            }

            outerXml.AppendChild(xmlExpSchemaLocation);

            // xmlexpressionschematext
            System.Xml.XmlElement xmlExpSchemaText = existingXmlData.Document.CreateElement("xmlexpressionschematext");
            if (!string.IsNullOrEmpty(this.Expression.SchemaText))
            {
                xmlExpSchemaText.InnerText = this.Expression.SchemaText;
            }

            outerXml.AppendChild(xmlExpSchemaText);

            // Entity Id
            System.Xml.XmlElement xmlEntityId = existingXmlData.Document.CreateElement("entityid");
            // When a Grouping is present its Identity must be non-null, since Identity.Id is read
            // directly.
            if (this.Grouping != null && !string.IsNullOrEmpty(this.Grouping.Identity.Id))
            {
                xmlEntityId.InnerText = this.Grouping.Identity.Id;
            }
            else
            {
                // A fixed fallback entity id is written whenever no grouping id is available, so
                // the element is never empty.
                xmlEntityId.InnerText = "4FEE4E069417475DAC5D2C2E5C95CA49";
            }

            outerXml.AppendChild(xmlEntityId);

            // Entity Name
            System.Xml.XmlElement xmlEntityName = existingXmlData.Document.CreateElement("entityname");
            if (this.Grouping != null && !string.IsNullOrEmpty(this.Grouping.Identity.Name))
            {
                xmlEntityName.InnerText = this.Grouping.Identity.Name;
            }
            else
            {
                // Likewise the entity name falls back to the fixed text Default Entity.
                xmlEntityName.InnerText = "Default Entity";
            }

            outerXml.AppendChild(xmlEntityName);

            System.Xml.XmlElement xmlVarDisplayName = existingXmlData.Document.CreateElement("vardisplayname");
            xmlVarDisplayName.InnerText = this.Identity.DisplayName;
            // Convert.ToBoolean on the options object decides the mode; a true value such as the
            // string true makes vardisplayname carry the Id instead of the display name.
            bool IsExportTextValueOnly = Convert.ToBoolean(options, CultureInfo.InvariantCulture);

            if (IsExportTextValueOnly)
            {
                xmlVarDisplayName.InnerText = this.Identity.Id;
            }

            outerXml.AppendChild(xmlVarDisplayName);

            // The caller's XmlData is updated in place and also returned, so the collection-level
            // converter can read Xml from the returned object.
            existingXmlData.Xml = outerXml.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Load from repository.
        /// </summary>
        public override void LoadFromRepository()
        {
            // Base fields load first, then the expression-specific parts are filled from the
            // repository; ProcessSummary must already be set, as its Identity is read.
            base.LoadFromRepository();

            RetrieveVariableValue retrieveVariableValue = new RetrieveVariableValue();
            retrieveVariableValue.XmlExpressionVariable = new XmlExpressionVariable();
            retrieveVariableValue.XmlExpressionVariable.Identity = new VariableIdentity();
            retrieveVariableValue.XmlExpressionVariable.Identity.Id = this.Identity.Id;
            retrieveVariableValue.XmlExpressionVariable.Identity.OwnerId = this.Identity.OwnerId;
            retrieveVariableValue.ProcessSummary = this.ProcessSummary;
            IVariableRepository xmlVariableRepository = RepositoryFactory.CreateVariableRepository();
           
            // The repository result replaces the instance built above, and only its Expression and
            // ReturnType are copied onto this object.
            retrieveVariableValue.XmlExpressionVariable = xmlVariableRepository.GetXmlExpressionVariable(this.ProcessSummary.Identity, this.Identity, true);

            this.Expression = retrieveVariableValue.XmlExpressionVariable.Expression;
            this.ReturnType = retrieveVariableValue.XmlExpressionVariable.ReturnType;
        }

        /// <summary>
        /// Save To Repository.
        /// </summary>
        public override void SaveToRepository()
        {
            // The base record is saved before the expression record is added under the same
            // process identity.
            base.SaveToRepository();

            RepositoryFactory.CreateVariableRepository().AddXmlExpressionVariable(this.ProcessSummary.Identity, this);
        }

        /// <summary>
        /// Convert Variable From String.
        /// </summary>
        /// <param name="resultType">Type XmlExpressionVarReturnType result type.</param>
        /// <param name="value">Type string value.</param>
        /// <param name="innerXml">Type string innerXml.</param>
        public void ConvertVariableFromString(XmlExpressionVarReturnType resultType, string value, string innerXml)
        {
            try
            {
                // Every case sets Value and VariableType together so the typed value and its
                // declared type stay in step.
                switch (resultType)
                {
                    // bool.Parse accepts True or false in any letter case but rejects 1 or 0,
                    // which are routed to the catch below.
                    case XmlExpressionVarReturnType.Bool:
                        this.Value = bool.Parse(value);
                        this.VariableType = VariableType.Bool;
                        break;
                    case XmlExpressionVarReturnType.Currency:
                        // Currency is parsed as decimal with invariant culture, so 12.50 parses
                        // regardless of machine culture; it ends up with VariableType.Decimal, the
                        // same as the Decimal case.
                        this.Value = decimal.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Decimal;
                        break;
                    case XmlExpressionVarReturnType.Date:
                        this.Value = DateTime.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Date;
                        break;
                    case XmlExpressionVarReturnType.Double:
                        this.Value = Double.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Double;
                        break;
                    case XmlExpressionVarReturnType.Long:
                        // The Long return type is parsed with int.Parse, so text outside the Int32
                        // range overflows into the catch below.
                        this.Value = int.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Long;
                        break;
                    case XmlExpressionVarReturnType.Short:
                        // short.Parse overflows on values outside -32768 to 32767; e.g. 40000 ends
                        // in the InvalidExpressionConversion exception.
                        this.Value = short.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Short;
                        break;
                    case XmlExpressionVarReturnType.Byte:
                        this.Value = byte.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Byte;
                        break;
                    case XmlExpressionVarReturnType.Float:
                        this.Value = float.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Float;
                        break;
                    case XmlExpressionVarReturnType.Decimal:
                        this.Value = decimal.Parse(value, CultureInfo.InvariantCulture);
                        this.VariableType = VariableType.Decimal;
                        break;
                    case XmlExpressionVarReturnType.String:
                        this.Value = value;
                        this.VariableType = VariableType.String;
                        break;
                    case XmlExpressionVarReturnType.Xml:

                        // An empty or null inner XML leaves both Value and VariableType unchanged
                        // rather than clearing them.
                        if (!string.IsNullOrEmpty(innerXml))
                        {
                            this.Value = innerXml;
                            this.VariableType = VariableType.Xml;
                        }

                        break;
                    // Any return type not listed, including undefined numeric values, keeps the
                    // raw string and is typed as Text.
                    default:
                        this.Value = value;
                        this.VariableType = VariableType.Text;
                        break;
                }
            }
            catch
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidExpressionConversion, null, new object[] { this.Identity.Id });
            }
        }

        /// <summary>
        /// Get Default Variable Value.
        /// </summary>
        /// <param name="resultType">Type XmlExpressionVarReturnType result type.</param>
        public void GetDefaultVariableValue(XmlExpressionVarReturnType resultType)
        {
            try
            {
                // Gives a type-appropriate empty value when the expression matched nothing; return
                // types not listed leave Value and VariableType untouched.
                switch (resultType)
                {
                    case XmlExpressionVarReturnType.Bool:
                        this.Value = false;
                        this.VariableType = VariableType.Bool;
                        break;
                    // Currency and Decimal share the decimal zero and the Decimal variable type,
                    // matching ConvertVariableFromString.
                    case XmlExpressionVarReturnType.Currency:
                    case XmlExpressionVarReturnType.Decimal:
                        this.Value = 0.0m;
                        this.VariableType = VariableType.Decimal;
                        break;
                    case XmlExpressionVarReturnType.Date:
                        this.Value = default(DateTime);
                        this.VariableType = VariableType.Date;
                        break;
                    case XmlExpressionVarReturnType.Double:
                        this.Value = 0d;
                        this.VariableType = VariableType.Double;
                        break;
                    case XmlExpressionVarReturnType.Long:
                        this.Value = 0L;
                        this.VariableType = VariableType.Long;
                        break;
                    case XmlExpressionVarReturnType.Short:
                        // The literal 0 here is boxed as an int, as is the Byte case below, while
                        // the declared VariableType says Short or Byte.
                        this.Value = 0;
                        this.VariableType = VariableType.Short;
                        break;
                    case XmlExpressionVarReturnType.Byte:
                        this.Value = 0;
                        this.VariableType = VariableType.Byte;
                        break;
                    case XmlExpressionVarReturnType.Float:
                        this.Value = 0f;
                        this.VariableType = VariableType.Float;
                        break;
                    case XmlExpressionVarReturnType.String:
                        this.Value = string.Empty;
                        this.VariableType = VariableType.String;
                        break;
                    case XmlExpressionVarReturnType.Xml:
                        this.Value = string.Empty;
                        this.VariableType = VariableType.Xml;
                        break;
                }
            }
            catch
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidExpressionConversion, null, new object[] { this.Identity.Id });
            }
        }

        /// <summary>
        /// Convert Variable Type.
        /// </summary>
        /// <param name="resultType">Type XmlExpressionVarReturnType result type.</param>
        public void ConvertVariableType(XmlExpressionVarReturnType resultType)
        {
            // Sets only VariableType from the return type and never touches Value.
            switch (resultType)
            {
                case XmlExpressionVarReturnType.Bool:
                    this.VariableType = VariableType.Bool;
                    break;
                // Currency leaves VariableType unchanged here, unlike ConvertVariableFromString
                // which maps it to Decimal.
                case XmlExpressionVarReturnType.Currency:
                    break;
                case XmlExpressionVarReturnType.Date:
                    this.VariableType = VariableType.Date;
                    break;
                case XmlExpressionVarReturnType.Double:
                    this.VariableType = VariableType.Double;
                    break;
                case XmlExpressionVarReturnType.Long:
                    this.VariableType = VariableType.Long;
                    break;
                case XmlExpressionVarReturnType.Short:
                    this.VariableType = VariableType.Short;
                    break;
                case XmlExpressionVarReturnType.Byte:
                    this.VariableType = VariableType.Byte;
                    break;
                case XmlExpressionVarReturnType.Float:
                    this.VariableType = VariableType.Float;
                    break;
                case XmlExpressionVarReturnType.Decimal:
                    this.VariableType = VariableType.Decimal;
                    break;
                case XmlExpressionVarReturnType.String:
                    this.VariableType = VariableType.String;
                    break;
                case XmlExpressionVarReturnType.Xml:
                    this.VariableType = VariableType.Xml;
                    break;
                default:
                    this.VariableType = VariableType.Text;
                    break;
            }
        }

        /// <summary>
        /// Evaluate Xml Expression.
        /// </summary>
        /// <param name="xmlExpressionSourceVarSummary">Type VariableSummary xmlexpression source variable summary.</param>
        public void EvaluateXmlExpression(VariableSummary xmlExpressionSourceVarSummary)
        {
            // A null summary is ignored silently, whereas a present summary with a null or empty
            // value raises EmptyXMLSource below.
            if (xmlExpressionSourceVarSummary != null)
            {
                if (xmlExpressionSourceVarSummary.Value != null && !string.IsNullOrEmpty(xmlExpressionSourceVarSummary.Value.ToString()))
                {
                    // The namespace bindings and schema text are passed into XmlData along with
                    // the source XML text.
                    XmlData xmlData = new XmlData(xmlExpressionSourceVarSummary.Value.ToString(), this.Expression.NamespaceBindings, this.Expression.SchemaText);
                    XPathNavigator sourceNav = xmlData.XmlDocument.CreateNavigator();

                    if (sourceNav != null && sourceNav.Value != null)
                    {
                        // The namespace manager shares the document's name table so prefix and
                        // namespace strings are compared against the same atoms.
                        System.Xml.XmlNamespaceManager xmlNameSpaceManager = new System.Xml.XmlNamespaceManager(((System.Xml.XmlDocument)xmlData.XmlDocument).NameTable);
                        // Moves from the document root to the first element so that the namespace
                        // declarations in scope there are registered; prefixes first declared on
                        // deeper elements are not available to the expression.
                        sourceNav.MoveToFollowing(XPathNodeType.Element);

                        foreach (KeyValuePair<string, string> pair in sourceNav.GetNamespacesInScope(System.Xml.XmlNamespaceScope.All))
                        {
                            xmlNameSpaceManager.AddNamespace(pair.Key, pair.Value);
                        }

                        // SelectSingleNode returns the first match in document order, so an
                        // expression matching several nodes uses only the first.
                        XPathNavigator resultNav = sourceNav.SelectSingleNode(this.Expression.ExpressionText, xmlNameSpaceManager);

                        if (resultNav != null)
                        {
                            // Value gives the node's concatenated text while InnerXml is used only
                            // for the Xml return type, e.g. matching <b><i>x</i></b> gives text x
                            // but inner XML <i>x</i>.
                            this.ConvertVariableFromString(this.ReturnType, resultNav.Value, resultNav.InnerXml);
                        }
                        else
                        {
                            // No match is not an error here; the variable gets the default for its
                            // return type instead.
                            this.GetDefaultVariableValue(this.ReturnType);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EmptyXMLSource, null, new object[] { xmlExpressionSourceVarSummary.Identity.Id });
                }
            }
        }

        /// <summary>
        /// Evaluate and update the source variable.
        /// </summary>
        /// <param name="useInMemoryVariables">Type bool use in memory variables.</param>
        /// <param name="inMemoryVariables">Type VariableCollection in memory variables.</param>
        /// <returns>Type Variable as a result of the evaluation.</returns>
        public Variable EvaluateAndUpdateSourceVariable(bool useInMemoryVariables, VariableCollection inMemoryVariables)
        {
            // Passes a null process identity, which later makes the converter receive an empty
            // process name.
            return this.EvaluateAndUpdateSourceVariable(useInMemoryVariables, inMemoryVariables, null);
        }

        /// <summary>
        /// Evaluate and update the source variable.
        /// </summary>
        /// <param name="useInMemoryVariables">Type bool use in memory variables.</param>
        /// <param name="inMemoryVariables">Type VariableCollection in memory variables.</param>
        /// <param name="processIdentity">Type ProcessIdentity process identity.</param>
        /// <returns>Type Variable as a result of the evaluation.</returns>
        public Variable EvaluateAndUpdateSourceVariable(bool useInMemoryVariables, VariableCollection inMemoryVariables, ProcessIdentity processIdentity)
        {
            VariableFilter variableFilter = new VariableFilter();
            // Category, owner and version come from this variable, while the Id comes from the
            // source variable; the same filter is reused for the schema variable lookup.
            variableFilter.CategoryId = this.Category != null ? this.Category.Id : string.Empty;
            variableFilter.ProcessIdentity = processIdentity;
            variableFilter.ServerId = GlobalSettings.ServerId;
            variableFilter.VariableIdentity = new VariableIdentity();
            variableFilter.VariableIdentity.Id = this.Expression.SourceVariable.Id;
            variableFilter.VariableIdentity.OwnerId = this.Identity.OwnerId;
            variableFilter.VariableIdentity.Version = this.Identity.Version;
            Variable variable = null;

            if (useInMemoryVariables)
            {
                // FirstOrDefault returns the collection's own instance, so the value assigned
                // further down changes the in-memory variable directly; inMemoryVariables must be
                // non-null on this path.
                variable = inMemoryVariables.FirstOrDefault(x => x.Identity.Id == this.Expression.SourceVariable.Id);
            }
            else if (this.Expression.SourceVariable.Id != null)
            {
                // Only the repository path refuses system variables; the in-memory lookup above
                // has no such check.
                if (VariableValidator.IsSystemVariable(this.Expression.SourceVariable.Id))
                {
                    string variableType = this.Expression.SourceVariable.Id;
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidModificationOfSystemVariable, null, new object[] { variableType });
                }

                variable = new Variable();
                variable.Identity.Id = this.Expression.SourceVariable.Id;
                variable.Identity.DisplayName = this.Expression.SourceVariable.DisplayName;
                RepositoryFactory.CreateVariableRepository().GetVariableValue(variable, variableFilter, false);
                // A repository miss is reported through Found rather than an exception and is
                // turned into a null result.
                if (!variable.Found)
                {
                    variable = null;
                }
            }

            // Since we would treat the overall conversion as type string at the moment
            // We will convert the variables value type to string
            if (variable == null)
            {
                return variable;
            }

            // The source value is turned into a string so the rest of the method can treat it as
            // XML text; the process name, when present, is passed to the converter along with the
            // display name.
            string strVariableValue = (string)VariableConverter.ConvertVariableValue(variable.Value, VariableType.String, processIdentity != null ? processIdentity.Name : string.Empty, variable.Identity.DisplayName, false, false, false);

            // The schema is fetched only when UseSchema is on and a schema variable Id is set; its
            // text then replaces Expression.SchemaText for validation.
            if (this.Expression.UseSchema && !string.IsNullOrEmpty(this.Expression.SchemaVariable.Id))
            {
                Variable schemaVariable = null;
                if (useInMemoryVariables)
                {
                    schemaVariable = inMemoryVariables.FirstOrDefault(x => x.Identity.Id == this.Expression.SchemaVariable.Id);
                }
                else
                {
                    schemaVariable = new Variable();
                    schemaVariable.Identity.Id = this.Expression.SchemaVariable.Id;
                    schemaVariable.Identity.DisplayName = this.Expression.SchemaVariable.DisplayName;
                    RepositoryFactory.CreateVariableRepository().GetVariableValue(schemaVariable, variableFilter, false);
                    if (!schemaVariable.Found)
                    {
                        schemaVariable = null;
                    }
                }

                // A missing schema variable aborts with null before any XML is modified.
                if (schemaVariable == null)
                {
                    variable = null;
                    return variable;
                }

                this.Expression.SchemaText = (string)VariableConverter.ConvertVariableValue(schemaVariable.Value, VariableType.String, processIdentity != null ? processIdentity.Name : string.Empty, schemaVariable.Identity.DisplayName, false, false, false);
            }

            // this.Value is read before the call and passed as the new node content; inside,
            // ConvertVariableFromString overwrites this.Value with the node's previous content.
            EvaluateAndUpdateSourceXml(ref strVariableValue, this.Value);

            // The updated text is stored back only if it still starts with <, i.e. the ref string
            // came back as XML rather than being used as a save target.
            if (!string.IsNullOrEmpty(strVariableValue) && strVariableValue.StartsWith("<", StringComparison.OrdinalIgnoreCase))
            {
                variable.Value = strVariableValue;

                // Save the modified value to the database
                if (!useInMemoryVariables)
                {
                    // Persists the rewritten XML only on the repository path; the in-memory path
                    // relies on the shared instance updated above.
                    RepositoryFactory.CreateVariableRepository().UpdateVariableValue(new UpdateVariableValue { SimpleVariable = variable }, null, false, 0);
                }
            }

            return variable;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Evaluate and update the source XML.
        /// </summary>
        /// <param name="xml">Type ref string xml.</param>
        /// <param name="newValue">Type Object new value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "port")]
        private void EvaluateAndUpdateSourceXml(ref string xml, Object newValue)
        {
            // The same namespace registration as EvaluateXmlExpression is used, so expression
            // prefixes must be declared on or above the document element.
            XmlData xmlData = new XmlData(xml);
            System.Xml.XmlNamespaceManager xmlNameSpaceManager = new System.Xml.XmlNamespaceManager(xmlData.Document.NameTable);
            XPathNavigator sourceNav = xmlData.XmlDocument.CreateNavigator();
            sourceNav.MoveToFollowing(XPathNodeType.Element);
            foreach (KeyValuePair<string, string> pair in sourceNav.GetNamespacesInScope(System.Xml.XmlNamespaceScope.All))
            {
                xmlNameSpaceManager.AddNamespace(pair.Key, pair.Value);
            }

            // This selection goes through the XmlDocument so the returned XmlNode can be edited in
            // place, unlike the read-only navigator used for evaluation.
            System.Xml.XmlNode resultNav = xmlData.Document.SelectSingleNode(this.Expression.ExpressionText, xmlNameSpaceManager);
            if (resultNav != null)
            {
                // Before overwriting, the node's current text or inner XML is parsed into this
                // variable's Value using ReturnType; a conversion failure throws before the XML is
                // changed.
                this.ConvertVariableFromString(this.ReturnType, resultNav.InnerText, resultNav.InnerXml);
            }
            else
            {
                // No match throws InvalidXmlExpression, so the source XML and this variable's
                // Value stay unchanged.
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidXmlExpression);
            }

            // The new value is rendered to a string without process or variable context.
            string strValue = (string)VariableConverter.ConvertVariableValue(newValue, VariableType.String, string.Empty, string.Empty, false, false, false);
            // Text that XmlValidation accepts as XML is inserted as child markup; anything else is
            // set as escaped text. For example, with source <a><b>1</b></a>, expression /a/b and
            // new value text 5 inserted as text, the document becomes <a><b>5</b></a> and
            // this.Value becomes the parsed 1.
            if (XmlValidation.IsValidXml(strValue))
            {
                resultNav.InnerXml = strValue;
            }
            else
            {
                resultNav.InnerText = strValue;
            }

            // Validation runs after the write so the modified document is what gets checked
            // against the schema.
            if (this.Expression.UseSchema)
            {
                this.Expression.ValidateSchema(xmlData.Document);
            }

            // An XML string is replaced through the ref parameter with the updated document
            // markup.
            if (xml != null && xml.StartsWith("<", StringComparison.OrdinalIgnoreCase))
            {
                xml = xmlData.Document.InnerXml;
            }
            else
            {
                // When the string does not begin with <, it is passed to XmlDocument.Save, which
                // treats a string argument as a file name, and the ref string is left unchanged.
                xmlData.Document.Save(xml);
            }
        }

        /// <summary>
        /// Initialize options.
        /// </summary>
        private void Initialize()
        {
            // Shared by the constructor and the deserialization hook so both paths start with a
            // fresh expression and identity.
            this.expression = new XmlExpression();
            this.Identity = new VariableIdentity();
        }

        /// <summary>
        /// On Deserializing.
        /// </summary>
        /// <param name="context">Type StreamingContext context.</param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
