using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Defines a variable.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is the equivalent of VariableSummary object in old system. (This was stored in server_variables table).
    /// </para>
    /// <para>
    /// This class is the equivalent of ProcessVariable object in old system. (This was stored in process_variables table)
    /// </para>
    /// <para>
    /// This class is also the equivalent of System_Variable. However there is no enum available on the old system.
    /// The new system uses the enums to make it easier to work with them.
    /// </para>
    /// </remarks>
    [XmlInclude(typeof(ChecklistVariable))]
    [XmlInclude(typeof(ComplexVariable))]
    [XmlInclude(typeof(ComplexVariableRow))]
    [XmlInclude(typeof(ComplexVariableCell))]
    [XmlInclude(typeof(ComplexVariableRowCollection))]
    [XmlInclude(typeof(ComplexVariableCellCollection))]
    [XmlInclude(typeof(ComplexVariableValue))]
    [XmlInclude(typeof(SimpleVariable))]
    [XmlInclude(typeof(EntityVariable))]
    [XmlInclude(typeof(XmlVariable))]
    [XmlInclude(typeof(XmlExpressionVariable))]
    [XmlInclude(typeof(CCMDataBackboneVariable))]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    [XmlInclude(typeof(JsonExpressionVariable))]
    [XmlInclude(typeof(JsonExpressionVariableValue))]
    [DataContract]
    [KnownType(typeof(ChecklistVariable))]
    [KnownType(typeof(ComplexVariable))]
    [KnownType(typeof(ComplexVariableRow))]
    [KnownType(typeof(ComplexVariableCell))]
    [KnownType(typeof(ComplexVariableRowCollection))]
    [KnownType(typeof(ComplexVariableCellCollection))]
    [KnownType(typeof(ComplexVariableValue))]
    [KnownType(typeof(SimpleVariable))]
    [KnownType(typeof(EntityVariable))]
    [KnownType(typeof(XmlVariable))]
    [KnownType(typeof(XmlExpressionVariable))]
    [KnownType(typeof(CCMDataBackboneVariable))]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [KnownType(typeof(JsonExpressionVariable))]
    [KnownType(typeof(JsonExpressionVariableValue))]
    public class Variable : IRepositoryPersistable, IXmlConvertible
    {
        // These fields back VariableType and Value, so Initialize can reset them without running
        // the Value setter. A new Variable subtype must be listed in both the XmlInclude and
        // KnownType lists above, or XmlSerializer and the WCF DataContractSerializer will not
        // accept it.
        VariableType type;
        object variablevalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="Variable"/> class.
        /// </summary>
        /// <remarks>
        /// The constructor is required for serialization.
        /// </remarks>
        public Variable()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the type of the variable.
        /// </summary>
        /// <value>The type of the variable.</value>
        /// <remarks>
        /// Gets or sets the type of the variable. This defines the type of data that the
        /// variable holds. This dictates how the process engine handles the variable, 
        /// and how the skin generator will process the variable.
        /// </remarks>
        [DataMember]
        public VariableType VariableType
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Gets or sets the value of the variable.
        /// </summary>
        /// <value>The value of the variable.</value>
        /// <remarks>It is worth noting at this point, that if the variable type property (<see cref="VariableType"/>) 
        /// is set to Complex or Scorecard, that this value property will need to be 
        /// cast into ComplexVariable or ScoreCardVariable.</remarks>
        [DataMember]
        public object Value
        {
            get { return this.variablevalue; }
            set
            {
                this.variablevalue = value;

                // IsDateExpression is recalculated only for a non-null value; assigning null
                // leaves the previous flag. The check uses the current VariableType, so
                // VariableType must be set before Value, as Clone and CreateVariableInstance do.
                if (this.variablevalue != null)
                {
                    if (this.VariableType == VariableType.Date || this.VariableType == VariableType.NullableDate)
                    {
                        this.IsDateExpression = VariableConverter.IsDateExpression(this.variablevalue.ToString());
                    }
                    else
                    {
                        this.IsDateExpression = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Type of value of the value property specified.
        /// </summary>
        /// <value>The type of value.</value>
        public VariableType TypeOfValue
        {
            get
            {
                // Recomputed on every read from the current Value and VariableType.
                return VariableConverter.GetTypeOfValue(this.Value, this.VariableType);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has capture object that can be applied.
        /// </summary>
        public bool IsCaptureVariable
        {
            get
            {
                bool isCaptureVariable = false;
                // Only Document and Folder variables carry a capture object.
                if (this.VariableType == VariableType.Document || this.VariableType == VariableType.Folder)
                {
                    isCaptureVariable = true;
                }

                return isCaptureVariable;
            }
        }

        /// <summary>
        /// Gets or sets the variable identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public VariableIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Variable"/> is dynamic.
        /// </summary>
        /// <value><c>true</c> if dynamic; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// <para>
        /// Versions: 4.50, 5.00.
        /// </para>
        /// <para>
        /// This is no longer stored on the server_variable table, as it is generally no longer required.
        /// It is however required for backwards compatibility. This flag will be retrieved from the 
        /// server_processes variable list that has been stored into binary form into the process_data field.
        /// </para>
        /// </remarks>
        [DataMember]
        public bool Dynamic { get; set; }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>The entity.</value>
        [DataMember]
        public EntityRef Entity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the grouping.
        /// </summary>
        /// <value>The grouping.</value>
        [DataMember]
        public Grouping Grouping { get; set; }

        /// <summary>
        /// Gets or sets a reference to a server variable.
        /// </summary>
        /// <value>The variable reference.</value>
        /// <remarks>
        /// This must be the identifying name of the server variable.
        /// </remarks>
        [DataMember]
        public VariableIdentity VariableToUse { get; set; }

        /// <summary>
        /// Gets or sets the owner process identity.
        /// </summary>
        /// <value>The owner process identity.</value>
        [DataMember]
        public ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Variable"/> is used in skin.
        /// </summary>
        /// <value><c>true</c> if used in skin; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// <para>
        /// Versions: 5.00.
        /// </para>
        /// </remarks>
        [DataMember]
        public bool UseInSkin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Variable"/> is found.
        /// </summary>
        /// <value><c>true</c> if found; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// <para>
        /// Versions: 5.00.
        /// </para>
        /// This is a back door flag, used for all sorts of things.
        /// </remarks>
        [DataMember]
        public bool Found { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Variable"/> is secure.
        /// </summary>
        /// <value><c>true</c> if secure; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// If this flag is set true, then the variable is not transmitted to the client.
        /// </remarks>
        [DataMember]
        public bool IsSecure { get; set; }

        /// <summary>
        /// Gets or sets the capture variable (Object) to transfer to client.
        /// </summary>
        /// <value>The capture variable object.</value>
        [DataMember]
        public CaptureObject CaptureVariableObject { get; set; }

        /// <summary>
        /// Gets or sets the variable scope.
        /// </summary>
        /// <value>The variable scope.</value>
        [DataMember]
        public VariableScope VariableScope { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Variable"/> is date expression.
        /// </summary>
        /// <value><c>true</c> if date expression; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsDateExpression { get; set; }

        /// <summary>
        /// Gets or sets the derived expression.
        /// </summary>
        /// <value>The derived expression.</value>
        [DataMember]
        public string DerivedExpression { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is derived expression.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is derived expression; otherwise, <c>false</c>.
        /// </value>
        public bool IsDerivedExpression
        {
            get
            {
                // Whitespace-only expressions count as no expression, so they are not exported and
                // the value is compared normally.
                if (!string.IsNullOrWhiteSpace(this.DerivedExpression))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the type of the error code mapping.
        /// </summary>
        /// <value>The type of the error code mapping.</value>
        [DataMember]
        public ErrorCodeMappingType ErrorCodeMappingType { get; set; }

        /// <summary>
        /// Gets or sets the variable design display properties.
        /// </summary>
        /// <value>The variable design display properties.</value>
        [DataMember]
        public VariableDisplayProperties VariableDisplayProperties { get; set; }

        /// <summary>
        /// Gets or sets a VariableVisibility enum value
        /// </summary>
        /// <value>A value from the VariableVisibility enum.</value>
        [DataMember]
        public VariableAccessScope VariableAccessScope { get; set; }

        /// <summary>
        /// Gets or sets a flag for whether this is a system expression evaluating a local project resource
        /// </summary>
        /// <value>A flag indicating whether this is a system function containing a local project resource for processing.</value>
        [DataMember]
        public bool IsResourceExpression { get; set; }

        /// <summary>
        /// Gets or sets the identity of the DataModel this variable references (if DataModel backed)
        /// </summary>
        /// <value>The identity of the DataModel this variable references (if DataModel backed)</value>
        [DataMember]
        public DataModelIdentity DataModelIdentity { get; set; }

        /// <summary>
        /// Gets or sets a flag to show if this is a DataModel backed variable whose identity references a DataModel field (defaults to false)
        /// </summary>
        /// <value>A flag to show if this is a DataModel backed variable whose identity references a DataModel field (defaults to false)</value>
        [DataMember]
        public bool IsDataObjectField { get; set; }

        /// <summary>
        /// Gets or sets a flag to set indicating whether a DataModel field is of type object (defaults to false)
        /// </summary>
        [DataMember]
        public bool IsDataObjectFieldOfTypeObject { get; set; }

        /// <summary>
        /// Gets or sets the type of the base variable.
        /// </summary>
        [DataMember]
        public VariableType BaseVariableType { get; set; }

        /// <summary>
        /// Gets or sets the base variable id.
        /// </summary>
        [DataMember]
        public string BaseVariableId { get; set; }

        /// <summary>
        /// Determines whether the variable is a variable field or data model field and processes it.
        /// </summary>
        /// <param name="varId">The variable id.</param>
        /// <param name="fieldId">The field id.</param>
        /// <param name="baseVariableType">Type of the base variable.</param>
        /// <param name="processChildField">If set to <c>true</c> processes child field..</param>
        /// <returns>
        ///   <c>true</c> if a field id was found; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        public static bool ProcessPotentialFieldId(ref string varId, ref string fieldId, VariableType baseVariableType, bool processChildField = false)
        {
            // The default (zero) enum value is treated like a type that can have fields, so field
            // parsing still runs when no base type is supplied.
            if (baseVariableType == default(VariableType) || CanDataTypeHaveFields(baseVariableType))
            {
                (varId, fieldId) = InternalProcessPotentialFieldId(varId, fieldId, processChildField);
                // Returns true only when parsing produced a non-empty field id. varId and fieldId
                // are updated either way.
                if (!string.IsNullOrEmpty(fieldId))
                {
                    return true;
                }
            }
            else
            {
                // Types that cannot have fields clear fieldId but leave varId as given, so '@' is
                // not replaced on this path.
                fieldId = string.Empty;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified variable id is a field overall or just a data back bone field.
        /// </summary>
        /// <param name="varId">The variable id.</param>
        /// <returns>
        /// A VariableFieldType object with the flags set.
        /// </returns>
        public static VariableFieldType IsFieldId(string varId)
        {
            bool isField = false;
            bool isDataBackboneField = false;

            if (!string.IsNullOrEmpty(varId))
            {
                // leave for legacy purposes, if someone passes in a fieldguid, we still want it to work
                if (varId.Contains("_") && varId.Length > 30)
                {
                    isField = true;
                }

                // A dot overrides the underscore test. "abc_<guid>.attr" is reported only as a
                // data backbone field, with IsField false.
                if (varId.Contains("."))
                {
                    isDataBackboneField = true;
                    isField = false;
                }
            }

            return new VariableFieldType() { IsField = isField, IsDataBackboneField = isDataBackboneField };
        }

        /// <summary>
        /// Removes the variable id prefix.
        /// </summary>
        /// <param name="variableId">The variableid.</param>
        /// <param name="fieldId">The fieldid.</param>
        /// <param name="processChildField">If true, the cim datareference sub field id will be processed else the cim datareference field id will be processed.</param>
        /// <returns>Tuple of decoded variable id and field id.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public static (string variableId, string fieldId) RemoveVarIdPrefix(string variableId, string fieldId, bool processChildField = false)
        {
            // variableId must be non-null and non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);
            int loopCount = 1;
            Guid fieldIdGuid = new Guid();
            string inputVariableId = variableId;
            bool isUnderscoreWithGuidPresent = false;
            // Strips up to ten trailing "_<guid>" segments from the id, working right to left. For
            // "abc_<g1>_<g2>" the first pass removes "_<g2>", the second removes "_<g1>", and the
            // third stops on "abc". An eleventh GUID segment would stay in the id. The incoming
            // fieldId is never read, because the first pass overwrites it.
            for (; loopCount <= 10; loopCount++)
            {
                // ExecutableExpressions variable IDs are now qualified using the _ character.
                // We need to remove this prefix and replace it with the standard '@' character.
                // We'll also strip off the guid if present.
                int underscoreIndex = variableId.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
                // Counts the characters after the last underscore. For "abc_1234" the index is 3,
                // so 8 - 3 - 1 = 4 and the segment is "1234". With no underscore the index is -1,
                // and the whole id becomes the segment.
                int fieldIdIndex = variableId.Length - underscoreIndex - 1;
                fieldId = variableId.Substring(underscoreIndex + 1, fieldIdIndex);
                // Stops on an empty segment (an id ending in "_") or on one that Guid.TryParse
                // rejects. A non-GUID suffix such as "_name" therefore stays part of the variable
                // id.
                if (string.IsNullOrEmpty(fieldId) || (!string.IsNullOrEmpty(fieldId) && !Guid.TryParse(fieldId, out fieldIdGuid)))
                {
                    break;
                }

                isUnderscoreWithGuidPresent = true;
                variableId = variableId.Substring(0, underscoreIndex);
            }

            if (isUnderscoreWithGuidPresent)
            {
                if (!processChildField)
                {
                    //// Remove the prefix from the start of the field Id - need to do this in order for the expression midpoint conversion to pick on variables on this fields
                    fieldId = inputVariableId.Remove(0, variableId.Length + 1);
                }
                else
                {
                    // if we are proccessing attributes of fields, we want the varid to be stripped and the field id to be left to query against
                    // i.e. fieldid.attribute
                    int fieldIdUnderscoreIndex = inputVariableId.LastIndexOf("_", StringComparison.OrdinalIgnoreCase);
                    int fieldIdWithoutUnderscore = inputVariableId.Length - fieldIdUnderscoreIndex - 1;
                    fieldId = inputVariableId.Substring(fieldIdUnderscoreIndex + 1, fieldIdWithoutUnderscore);
                }
            }
            else
            {
                // No GUID suffix was found, so callers receive an empty field id and the id is
                // treated as a plain variable.
                fieldId = string.Empty;
            }

            // Runs after the split, so only underscores present in the input act as separators.
            // For example, "a@b_<g1>" ends as variable "a_b" with field "<g1>".
            variableId = variableId.Replace("@", "_");

            return (variableId, fieldId);
        }

        /// <summary>
        /// Processes the potential data back bone id.
        /// </summary>
        /// <param name="varId">The variable id.</param>
        /// <param name="varType">Type of the variable.</param>
        /// <param name="fieldId">The field id.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        public static void ProcessPotentialDataBackboneId(ref string varId, ref short varType, ref string fieldId)
        {
            // Splits on the first dot. "abc.def.ghi" gives varId "abc", fieldId "abc.def.ghi" (the
            // full original id) and varType 32750. An id that is null, empty or has no dot leaves
            // all three arguments unchanged.
            if (!string.IsNullOrEmpty(varId) && varId.Contains("."))
            {
                int firstDotIndex = varId.IndexOf(".", StringComparison.OrdinalIgnoreCase);
                fieldId = varId; // temporary set it to the varId first - this way the method can return if its not a potential data backbone field
                varId = varId.Substring(0, firstDotIndex);
                varType = 32750;
            }
        }

        /// <summary>
        /// Variables this instance can have fields.
        /// </summary>
        /// <param name="variableType">Type of the variable.</param>
        /// <returns>
        ///   <c>true</c> if this instance has fields; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanDataTypeHaveFields(VariableType variableType)
        {
            // Only these six types can carry field ids. ProcessPotentialFieldId clears the field
            // id for every other non-default type.
            if (variableType == VariableType.DataBackbone ||
                variableType == VariableType.DataObject ||
                variableType == VariableType.Document ||
                variableType == VariableType.DataModelListField ||
                variableType == VariableType.Folder ||
                variableType == VariableType.Entity)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads from database
        /// </summary>
        public virtual void LoadFromRepository()
        {
        }

        /// <summary>
        /// Saves to database.
        /// </summary>
        public virtual void SaveToRepository()
        {
            // ProcessSummary must be set, because its identity and SupportsSkinning flag are
            // passed along with the summary.
            IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
            VariableSummary variableSummary = this.ConvertVariableToVariableSummary(this);
            variableRepository.AddVariableData(this.ProcessSummary.Identity, variableSummary, this.ProcessSummary.SupportsSkinning);
        }

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The filter to be used for deserialization</param>
        /// <returns>
        /// Deserialized object.
        /// </returns>
        public virtual object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Fills this instance from xmlData.XmlNode and always returns null. varname, vartype
            // and dynamic must be present, because SelectSingleNode returns null for a missing
            // node and reading its value then throws.
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            ProcessImportOptions processImportOptions = converterFilter as ProcessImportOptions;

            // Extract the values from the xml.
            XPathNavigator varnameNode = xmlData.XmlNode.SelectSingleNode("varname");
            this.Identity = new VariableIdentity();
            this.Identity.Id = varnameNode.Value;

            XPathNavigator vartypeNode = xmlData.XmlNode.SelectSingleNode("vartype");
            // vartype holds the numeric enum value, the same short that ConvertToXml writes.
            this.VariableType = (VariableType)vartypeNode.ValueAsInt;

            XPathNavigator dynamicNode = xmlData.XmlNode.SelectSingleNode("dynamic");
            // ValueAsBoolean accepts "0" and "1", the form ConvertToXml writes, as well as "true"
            // and "false".
            this.Dynamic = dynamicNode.ValueAsBoolean;

            // We need to work out whether this variable has a grouping associated with it.
            XPathNavigator entityIdNode = xmlData.XmlNode.SelectSingleNode("entityid");
            if (entityIdNode != null)
            {
                this.Grouping = new Grouping();
                this.Grouping.Identity = new GroupingIdentity();
                this.Grouping.Identity.Id = entityIdNode.Value;

                XPathNavigator entityNameNode = xmlData.XmlNode.SelectSingleNode("entityname");
                if (entityNameNode != null)
                {
                    this.Grouping.Identity.Name = entityNameNode.Value;
                }
            }

            // this is an optional field.
            XPathNavigator vardisplaynameNode = xmlData.XmlNode.SelectSingleNode("vardisplayname");
            if (vardisplaynameNode != null)
            {
                this.Identity.DisplayName = vardisplaynameNode.Value;
                this.Identity.DisplayName = Identity.DisplayName;
            }

            // varvalue is required, because every branch below reads its Value.
            XPathNavigator varvalueNode = xmlData.XmlNode.SelectSingleNode("varvalue");
            // For every type except Complex, ProcessSummary and its Identity must be set before
            // this call, because the value converters read the process name. For Checklist, Entity
            // and Xml the issecure node is not read, so IsSecure keeps its current value.
            if (this.VariableType == VariableType.Checklist || this.VariableType == VariableType.Entity || this.VariableType == VariableType.Xml)   // For the new variable types the content is in CDATA in the XML and needs processing
            {
                var updatedXml = XmlConverter.ConvertInvalidFormattedXmlIfRequired(varvalueNode.Value);
                this.Value = VariableConverter.ConvertVariableValue(updatedXml, this.VariableType, this.ProcessSummary.Identity.Name, this.Identity.Name, false, false, false, false, false, false, false);
            }
            else
            {
                // Security status
                XPathNavigator issecureNode = xmlData.XmlNode.SelectSingleNode("issecure");
                if (issecureNode != null)
                {
                    this.IsSecure = issecureNode.ValueAsBoolean;
                }

                if (this.VariableType != VariableType.Complex)
                {
                    this.Value = VariableConverter.ConvertVariableValue(varvalueNode.Value, this.VariableType, this.ProcessSummary.Identity.Name, this.Identity.Name, false, false, false, false, true, false, false);
                }
                else
                {
                    this.Value = varvalueNode.Value;
                }
            }

            // if we are importing a process, and the import option to include categories is not checked, the categories will be defaulted to Misc Data
            XPathNavigator categoryIdNode = xmlData.XmlNode.SelectSingleNode("categoryid");
            if (categoryIdNode != null)
            {
                this.Category = new CategoryIdentity();

                // converterFilter must be a ProcessImportOptions whenever categoryid is present.
                // Any other object or null leaves processImportOptions null here, and this read
                // throws.
                if (processImportOptions.ImportCategories)
                {
                    this.Category.Id = categoryIdNode.Value;
                }
                else
                {
                    this.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }
            }
            else
            {
                // Category is never left null after import, so ConvertToXml can read Category.Id.
                this.Category = new CategoryIdentity();
            }

            // Derived expression.
            XPathNavigator derivedExpressionNode = xmlData.XmlNode.SelectSingleNode("derivedexpression");
            if (derivedExpressionNode != null)
            {
                this.DerivedExpression = derivedExpressionNode.Value;
            }

            // We aren't doing anything to indicate a complex/collection/keyvalue pair inside
            // this variable - we simply import as a string and it'll be converted when processed.

            return null;
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options to override the behaviour that is not obvious.</param>
        /// <returns>
        /// Appended XML.
        /// </returns>
        public virtual XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // options must be non-null. A true bool writes the "servervariable" form; false or any
            // non-bool object writes the "variable" (skin) form.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            bool isForServerVariable = false;
            //// The options parameter is actually a bool for the fact whether this variable is for the
            //// skin or for the server variables table. True = server-variables, false = skin. This decides
            //// the latter format of the Variable object.

            if (options is bool && (bool)options)
            {
                isForServerVariable = (bool)options;
                if (isForServerVariable)
                {
                    // Variable is for server variables table.
                    XmlElement outerElement = existingXmlData.Document.CreateElement("servervariable");

                    XmlElement varNameElement = existingXmlData.Document.CreateElement("varname");
                    varNameElement.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
                    outerElement.AppendChild(varNameElement);

                    XmlElement varTypeElement = existingXmlData.Document.CreateElement("vartype");
                    varTypeElement.InnerText = Convert.ToString((short)this.VariableType, CultureInfo.InvariantCulture);
                    outerElement.AppendChild(varTypeElement);

                    XmlElement varValueElement = existingXmlData.Document.CreateElement("varvalue");
                    if (this.VariableType == VariableType.String || this.VariableType == VariableType.NullableString)
                    {
                        // Keeps leading and trailing whitespace of string values when the XML is
                        // reloaded.
                        varValueElement.SetAttribute("xml:space", "preserve");
                    }

                    varValueElement.InnerText = this.GetVariableValueForExport(isForServerVariable);
                    outerElement.AppendChild(varValueElement);

                    XmlElement varDynamicElement = existingXmlData.Document.CreateElement("dynamic");
                    // Booleans are written as "0" or "1".
                    varDynamicElement.InnerText = Convert.ToInt16(this.Dynamic, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    outerElement.AppendChild(varDynamicElement);

                    XmlElement varCategoryIdElement = existingXmlData.Document.CreateElement("categoryid");
                    varCategoryIdElement.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
                    outerElement.AppendChild(varCategoryIdElement);

                    // Default grouping.
                    XmlElement entityElement = existingXmlData.Document.CreateElement("entityid");
                    // The grouping is always written as this fixed id and name; the instance's own
                    // Grouping is not exported.
                    entityElement.InnerText = "4FEE4E069417475DAC5D2C2E5C95CA49";
                    outerElement.AppendChild(entityElement);

                    XmlElement entityNameElement = existingXmlData.Document.CreateElement("entityname");
                    entityNameElement.InnerText = "Default Data Grouping";
                    outerElement.AppendChild(entityNameElement);

                    // Variable display name.
                    XmlElement varDisplayNameElement = existingXmlData.Document.CreateElement("vardisplayname");
                    varDisplayNameElement.InnerText = Convert.ToString(this.Identity.DisplayName, CultureInfo.InvariantCulture);
                    outerElement.AppendChild(varDisplayNameElement);

                    XmlElement issecureElement = existingXmlData.Document.CreateElement("issecure");
                    issecureElement.InnerText = Convert.ToInt16(this.IsSecure, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    outerElement.AppendChild(issecureElement);

                    // Only the new element's XML is stored back. The elements are created from
                    // existingXmlData.Document but never attached to it, and any earlier Xml
                    // content is replaced.
                    existingXmlData.Xml = outerElement.OuterXml;
                }
            }
            else
            {
                // Variable is for skin.
                XmlElement outerElement = existingXmlData.Document.CreateElement("variable");

                // Variable name.
                XmlElement varNameElement = existingXmlData.Document.CreateElement("varname");
                varNameElement.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
                outerElement.AppendChild(varNameElement);

                // Variable type.
                XmlElement varTypeElement = existingXmlData.Document.CreateElement("vartype");
                varTypeElement.InnerText = Convert.ToString((short)this.VariableType, CultureInfo.InvariantCulture);
                outerElement.AppendChild(varTypeElement);

                // Variable value.
                XmlElement varValueElement = existingXmlData.Document.CreateElement("varvalue");
                if (this.VariableType == VariableType.String || this.VariableType == VariableType.NullableString)
                {
                    varValueElement.SetAttribute("xml:space", "preserve");
                }

                varValueElement.InnerText = this.GetVariableValueForExport(isForServerVariable);
                outerElement.AppendChild(varValueElement);

                // derivedexpression is written only when it has non-whitespace content, matching
                // IsDerivedExpression.
                if (this.IsDerivedExpression)
                {
                    XmlElement derivedExpressionElement = existingXmlData.Document.CreateElement("derivedexpression");
                    derivedExpressionElement.InnerText = this.DerivedExpression;
                    outerElement.AppendChild(derivedExpressionElement);
                }

                XmlElement varDynamicElement = existingXmlData.Document.CreateElement("dynamic");
                // The skin form always exports dynamic as "0", whatever the Dynamic flag holds.
                varDynamicElement.InnerText = "0";
                outerElement.AppendChild(varDynamicElement);

                XmlElement usedInSkinElement = existingXmlData.Document.CreateElement("used_in_skin");
                usedInSkinElement.InnerText = Convert.ToInt16(this.UseInSkin, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                outerElement.AppendChild(usedInSkinElement);

                // Default grouping.
                XmlElement entityElement = existingXmlData.Document.CreateElement("entityid");
                entityElement.InnerText = "4FEE4E069417475DAC5D2C2E5C95CA49";
                outerElement.AppendChild(entityElement);

                XmlElement entityNameElement = existingXmlData.Document.CreateElement("entityname");
                entityNameElement.InnerText = "Default Data Grouping";
                outerElement.AppendChild(entityNameElement);

                // Variable display name.
                XmlElement varDisplayNameElement = existingXmlData.Document.CreateElement("vardisplayname");
                varDisplayNameElement.InnerText = Convert.ToString(this.Identity.DisplayName, CultureInfo.InvariantCulture);
                outerElement.AppendChild(varDisplayNameElement);

                // Complex variables get no "variablemembers" element; every other type gets an
                // empty one.
                if (this.VariableType != VariableType.Complex)
                {
                    // create the variablemembers element. We don't do anything inside the Complex Variable
                    // in the system variables table
                    XmlElement varMembersElement = existingXmlData.Document.CreateElement("variablemembers");
                    outerElement.AppendChild(varMembersElement);
                }

                existingXmlData.Xml = outerElement.OuterXml;
            }

            return existingXmlData;
        }

        /// <summary>
        /// Converts the variable to variable summary.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <returns>Converted VariableSummary object from Variable object.</returns>
        public VariableSummary ConvertVariableToVariableSummary(Variable variable)
        {
            // Identity is shared, not copied, so the summary and the variable see the same
            // VariableIdentity. Grouping, Category, Value and CaptureVariableObject are shared as
            // well. Only the members below are carried, so UseInSkin, VariableScope and the data
            // model settings do not reach the repository.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            VariableSummary variableSummary = new VariableSummary();
            variableSummary.Identity = variable.Identity;
            variableSummary.Identity.Id = variable.Identity.Id;
            variableSummary.Grouping = variable.Grouping;
            variableSummary.Category = variable.Category;
            variableSummary.Identity.DisplayName = variable.Identity.DisplayName;
            variableSummary.Dynamic = variable.Dynamic;
            variableSummary.Value = variable.Value;

            variableSummary.VariableType = variable.VariableType;
            variableSummary.BaseVariableType = variable.BaseVariableType; // Pass in Base variable type in otherwise it is an iffy hook required in the repository layer to resolve things like enums and CIM

            variableSummary.CaptureVariableObject = variable.CaptureVariableObject;
            variableSummary.ErrorCodeMappingType = variable.ErrorCodeMappingType;

            variableSummary.IsSecure = variable.IsSecure;
            variableSummary.DerivedExpression = variable.DerivedExpression;

            return variableSummary;
        }

        /// <summary>
        /// Converts to XPDL.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="processIdentity">The process identity.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(Integration.Xpdl.XpdlVariable variable, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("variable", variable);

            this.Identity = new VariableIdentity();
            this.Identity.Id = variable.Variable.Identity.Id;
            this.Identity.DisplayName = variable.Variable.Identity.DisplayName;
            this.Identity.OwnerId = processIdentity.Id;
            this.Identity.Version = processIdentity.Version;
        }

        /// <summary>
        /// Clones the specified the variable.
        /// </summary>
        /// <param name="theVariable">The variable.</param>
        public void Clone(Variable theVariable)
        {
            ArgumentValidator.ValidateForNotNull("theVariable", theVariable);
            // Initialize gives the copy its own VariableIdentity before fields are copied into it,
            // so changing the copy's identity does not touch the source.
            this.Initialize();

            this.Identity.Id = theVariable.Identity.Id;
            this.Identity.Name = theVariable.Identity.Name;
            this.Identity.OwnerId = theVariable.Identity.OwnerId;
            this.Identity.Version = theVariable.Identity.Version;

            // VariableType is set before Value so the Value setter computes IsDateExpression for
            // the right type. Value and CaptureVariableObject are shared references. Category,
            // Grouping, Entity, Dynamic and DerivedExpression are not copied here.
            this.VariableType = theVariable.VariableType;
            this.Value = theVariable.Value;
            this.Identity.DisplayName = theVariable.Identity.DisplayName;
            this.CaptureVariableObject = theVariable.CaptureVariableObject;

            this.IsSecure = theVariable.IsSecure;
        }

        /// <summary>
        /// Clones all attributes except Id, OwnerId, Version(of the variable).
        /// Only to be used in case of process version upgrade on remote server.
        /// </summary>
        /// <param name="theVariable">The variable.</param>
        public void CloneFullData(Variable theVariable)
        {
            ArgumentValidator.ValidateForNotNull("theVariable", theVariable);

            // After this call, Category and Entity are shared with the source.
            this.Clone(theVariable);

            this.Identity.DisplayName = theVariable.Identity.DisplayName;
            this.Category = theVariable.Category;
            this.Dynamic = theVariable.Dynamic;
            this.Entity = theVariable.Entity;
        }

        /// <summary>
        /// Sets the display properties.
        /// </summary>
        public void SetDisplayProperties()
        {
            // Title-casing follows the server's current culture, so "order total" becomes "Order
            // Total", while words in all capitals are left as they are. A null DisplayName makes
            // ToTitleCase throw ArgumentNullException.
            TextInfo txt = CultureInfo.CurrentCulture.TextInfo;
            this.VariableDisplayProperties.LabelText = txt.ToTitleCase(this.Identity.DisplayName);
            // The display properties keep a reference to this variable's Identity, not a copy.
            this.VariableDisplayProperties.VariableIdentity = this.Identity;
        }

        /// <summary>
        /// Compares the with.
        /// </summary>
        /// <param name="variableToBeCompared">The variable to be compared.</param>
        /// <param name="initializationVariables">The initialization variables.</param>
        /// <param name="initializationVariablesToCompareWith">The initialization variables to compare with.</param>
        /// <param name="processDataModels">The process data models.</param>
        /// <param name="processToCompareWithDataModels">The process to compare with data models.</param>
        /// <param name="version">The version.</param>
        /// <param name="versionToCompareWith">The version to compare with.</param>
        /// <param name="populateLeftsideValue">If set to <c>true</c> [populate leftside value].</param>
        /// <returns>Object compare result</returns>
        public ChildArtefactCompareResult CompareWith(
            Variable variableToBeCompared,
            VariableIdentityCollection initializationVariables,
            VariableIdentityCollection initializationVariablesToCompareWith,
            DataModelCollection processDataModels,
            DataModelCollection processToCompareWithDataModels,
            double version,
            double versionToCompareWith,
            bool populateLeftsideValue)
        {
            ChildArtefactCompareResult childArtefactCompareResult = new ChildArtefactCompareResult();

            if (variableToBeCompared != null)
            {
                // The two initialization lists are required only when both variables exist.
                ArgumentValidator.ValidateForNotNull("initializationVariables", initializationVariables);
                ArgumentValidator.ValidateForNotNull("initializationVariablesToCompareWith", initializationVariablesToCompareWith);

                bool isVariableChanged = false;

                bool isInitializationVariableChanged = false;
                // A variable counts as changed when it is an initialization variable in exactly
                // one of the two lists; being in both or in neither is no change. Ids are matched
                // with ==, so case matters.
                if (initializationVariables.Count > 0 || initializationVariablesToCompareWith.Count > 0)
                {
                    VariableIdentity initVariable = initializationVariables.FirstOrDefault(x => x.Id == this.Identity.Id);
                    VariableIdentity compareWithInitVariable = initializationVariablesToCompareWith.FirstOrDefault(x => x.Id == variableToBeCompared.Identity.Id);
                    isInitializationVariableChanged = (compareWithInitVariable != null && initVariable == null) ||
                        (compareWithInitVariable == null && initVariable != null);
                }

                // Checks run in the order name, value, initialization, and the first that differs
                // marks the variable as changed. The name comparison is ordinal and
                // case-sensitive.
                if (variableToBeCompared.Identity.Name != this.Identity.Name)
                {
                    isVariableChanged = true;
                }
                else if (!this.IsVariableValueEqual(variableToBeCompared))
                {
                    isVariableChanged = true;
                }
                else if (isInitializationVariableChanged)
                {
                    isVariableChanged = true;
                }

                if (isVariableChanged)
                {
                    childArtefactCompareResult.Status = ArtefactCompareResultStatus.Changed;
                }
                else
                {
                    childArtefactCompareResult.Status = ArtefactCompareResultStatus.Same;
                }

                childArtefactCompareResult.PropertyName = this.Identity.Id;
                // Each side is built with its own process's data models, so data object names
                // resolve against the matching version.
                childArtefactCompareResult.LeftsideValue = this.CreateVariableInstance(processDataModels);
                childArtefactCompareResult.RightsideValue = variableToBeCompared.CreateVariableInstance(processToCompareWithDataModels);
            }
            else
            {
                // different logic wheter comparison is proccess - proccess or proccess ccm process comparison.
                if (populateLeftsideValue)
                {
                    // The variable exists on one side only. With populateLeftsideValue true, it is
                    // Added when version is higher than versionToCompareWith and Removed
                    // otherwise, including equal versions; with false the two outcomes swap. For
                    // example, version 3 against 2 gives Added on the left side and Removed on the
                    // right side.
                    if (version > versionToCompareWith)
                    {
                        childArtefactCompareResult.Status = ArtefactCompareResultStatus.Added;
                    }
                    else
                    {
                        childArtefactCompareResult.Status = ArtefactCompareResultStatus.Removed;
                    }
                }
                else
                {
                    if (version > versionToCompareWith)
                    {
                        childArtefactCompareResult.Status = ArtefactCompareResultStatus.Removed;
                    }
                    else
                    {
                        childArtefactCompareResult.Status = ArtefactCompareResultStatus.Added;
                    }
                }

                childArtefactCompareResult.PropertyName = this.Identity.Id;

                // order of statuses depend of side of comparison variable is present, added or removed that variable
                if (populateLeftsideValue)
                {
                    childArtefactCompareResult.LeftsideValue = this.CreateVariableInstance(processDataModels);
                    childArtefactCompareResult.RightsideValue = null;
                }
                else
                {
                    childArtefactCompareResult.LeftsideValue = null;
                    childArtefactCompareResult.RightsideValue = this.CreateVariableInstance(processToCompareWithDataModels);
                }
            }

            return childArtefactCompareResult;
        }

        /// <summary>
        /// Determines whether [is variable value equal] [the specified variable].
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <returns>
        ///   <c>true</c> if [is variable value equal] [the specified variable]; otherwise, <c>false</c>.
        /// </returns>
        internal bool IsVariableValueEqual(Variable variable)
        {
            bool isVariableValueEqual = false;

            // A null variable is never equal.
            if (variable != null)
            {
                // The branch is chosen by this variable's type only; the other variable's type is
                // not checked. These first four branches ignore DerivedExpression and
                // VariableDisplayProperties.
                if (this.VariableType == VariableType.Complex || this.VariableType == VariableType.JsonExpression)
                {
                    // While converting jsonString (this.Value) to ComplexValue cell value of type string
                    // while removing '_' because of deserialization it gets converted to '_0x005F_' and resulting
                    // value comparison fails. Hence instead of comparing jsonStrings, compare ComplexValues.
                    isVariableValueEqual = JsonConverter.CompareComplexValues(this.Value, variable.Value);
                }
                else if (this.VariableType == VariableType.XmlExpression)
                {
                    // Both sides are rewritten with reference versions set to zero before
                    // comparing, so a changed version number on a referenced variable does not
                    // count as a difference.
                    isVariableValueEqual = JsonConverter.CompareComplexValues(this.ConvertXmlExpressionVariableToObject(), variable.ConvertXmlExpressionVariableToObject());
                }
                else if (this.VariableType == VariableType.System)
                {
                    // System variables are equal when their ids match ignoring case; their values
                    // are not compared.
                    isVariableValueEqual = this.Identity.Id.Equals(variable.Identity.Id, StringComparison.OrdinalIgnoreCase);
                }
                else if (this.VariableType == VariableType.Folder || this.VariableType == VariableType.Document)
                {
                    isVariableValueEqual = this.ReturnIfFolderorDocumentVariableValueEqual(variable);
                }
                else if (this.IsDerivedExpression && variable.IsDerivedExpression)
                {
                    // Both expressions must deserialize as Rule, and the display properties must
                    // match as well.
                    Rule thisRule = (Rule)XmlConverter.ConvertFromXml(this.DerivedExpression, typeof(Rule));
                    isVariableValueEqual = JsonConverter.CompareComplexValues((Rule)XmlConverter.ConvertFromXml(variable.DerivedExpression, typeof(Rule)), thisRule);
                    isVariableValueEqual = isVariableValueEqual && JsonConverter.CompareComplexValues(this.VariableDisplayProperties, variable.VariableDisplayProperties);
                }
                else if ((!this.IsDerivedExpression && variable.IsDerivedExpression) ||
                          (this.IsDerivedExpression && !variable.IsDerivedExpression))
                {
                    isVariableValueEqual = false;
                }
                else
                {
                    if (this.Value != null && variable.Value != null)
                    {
                        // Equals runs on the stored objects, so values of different runtime types,
                        // such as a string and a boxed number, compare unequal.
                        isVariableValueEqual = this.Value.Equals(variable.Value);
                    }
                    else if ((this.Value != null && variable.Value == null) || (this.Value == null && variable.Value != null))
                    {
                        isVariableValueEqual = false;
                    }
                    else
                    {
                        // Two null values count as equal, and the display properties then decide
                        // the result.
                        isVariableValueEqual = true;
                    }

                    isVariableValueEqual = isVariableValueEqual && JsonConverter.CompareComplexValues(this.VariableDisplayProperties, variable.VariableDisplayProperties);
                }
            }

            return isVariableValueEqual;
        }

        /// <summary>
        /// Converts the xml expression variable to its XML form with versions reset.
        /// </summary>
        /// <returns>The serialized XML expression variable.</returns>
        internal object ConvertXmlExpressionVariableToObject()
        {
            // this.variableValue is of type XmlExpressionVariable
            XmlExpressionVariable xmlExpressioVariable = (XmlExpressionVariable)XmlConverter.ConvertFromXml(XmlConverter.ConvertToXml(this.Value), typeof(XmlExpressionVariable));

            // The version fields are cleared on a copy of this.Value, so the variable itself is
            // not changed. Value must be an XmlExpressionVariable.
            if (xmlExpressioVariable.Expression != null)
            {
                if (xmlExpressioVariable.Expression.SchemaVariable != null)
                {
                    xmlExpressioVariable.Expression.SchemaVariable.Version = 0.0f;
                }

                if (xmlExpressioVariable.Expression.SourceVariable != null)
                {
                    xmlExpressioVariable.Expression.SourceVariable.Version = 0.0f;
                }
            }

            return XmlConverter.ConvertToXml(xmlExpressioVariable);
        }

        /// <summary>
        /// Creates the variable instance.
        /// </summary>
        /// <param name="processDataModels">The process data models.</param>
        /// <returns>Variable instance.</returns>
        internal Variable CreateVariableInstance(DataModelCollection processDataModels)
        {
            // Identity is shared with this instance, not copied. IsDateExpression is assigned
            // before Value, so the Value setter overwrites it whenever GetVariableValue returns
            // non-null.
            return new Variable()
            {
                Identity = this.Identity,
                VariableType = this.VariableType,
                Dynamic = this.Dynamic,
                IsDateExpression = this.IsDateExpression,
                Value = this.GetVariableValue(processDataModels)
            };
        }

        internal object GetVariableValue(DataModelCollection processDataModels)
        {
            // processDataModels is required for every type, even those that do not use it.
            ArgumentValidator.ValidateForNotNull("processDataModels", processDataModels);

            switch (this.VariableType)
            {
                // These types give null, so compare results carry no value for them.
                case VariableType.Complex:
                case VariableType.JsonExpression:
                case VariableType.Entity:
                case VariableType.Checklist:
                case VariableType.XmlExpression:
                    return null;
                case VariableType.System:
                    return this.Identity.Id;
                case VariableType.Xml:
                    {
                        return this.Value != null ? this.Value.ToString() : null;
                    }

                case VariableType.Document:
                    {
                        if (this.Value != null)
                        {
                            DocumentVariableValue documentVariableValue = new DocumentVariableValue();
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(DocumentVariableValue));
                            using (StringReader inputStream = new StringReader(this.Value.ToString()))
                            {
                                XmlTextReader xmlReader = new XmlTextReader(inputStream);
                                // With XmlResolver null, no external DTD or entity is fetched
                                // while reading the stored XML. Value must hold XML that
                                // deserializes as DocumentVariableValue, or Deserialize throws
                                // InvalidOperationException.
                                xmlReader.XmlResolver = null;
                                documentVariableValue = (DocumentVariableValue)xmlSerializer.Deserialize(xmlReader);
                            }

                            return documentVariableValue.DocumentName;
                        }
                        else
                        {
                            return null;
                        }
                    }

                case VariableType.Folder:
                    {
                        if (this.Value != null)
                        {
                            FolderVariableValue folderVariableValue = new FolderVariableValue();
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(FolderVariableValue));
                            using (StringReader inputStream = new StringReader(this.Value.ToString()))
                            {
                                XmlTextReader xmlReader = new XmlTextReader(inputStream);
                                xmlReader.XmlResolver = null;
                                folderVariableValue = (FolderVariableValue)xmlSerializer.Deserialize(xmlReader);
                            }

                            return folderVariableValue.FolderName;
                        }
                        else
                        {
                            return null;
                        }
                    }

                case VariableType.DataBackbone:
                    {
                        if (this.Value != null)
                        {
                            CCMDataBackboneVariable backboneVariable = new CCMDataBackboneVariable();
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(CCMDataBackboneVariable));
                            using (StringReader inputStream = new StringReader(this.Value.ToString()))
                            {
                                XmlTextReader xmlReader = new XmlTextReader(inputStream);
                                xmlReader.XmlResolver = null;
                                backboneVariable = (CCMDataBackboneVariable)xmlSerializer.Deserialize(xmlReader);
                            }

                            return backboneVariable.ProjectIdentity.Name;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case VariableType.DataObject:
                    {
                        if (this.Value != null)
                        {
                            return this.ReturnDataModelNameOrFieldName(this.Value.ToString(), processDataModels);
                        }
                        else
                        {
                            return null;
                        }
                    }

                default:
                    {
                        // Derived expressions carry no value in compare results.
                        if (this.IsDerivedExpression)
                        {
                            return null;
                        }

                        // Values are converted without process or variable names.
                        return VariableConverter.ConvertVariableValue(this.Value, this.VariableType, null, null, false, false, false, false, false, false, false);
                    }
            }
        }

        private string ReturnDataModelNameOrFieldName(string variableValue, DataModelCollection processDataModels)
        {
            ArgumentValidator.ValidateForNotNull("processDataModels", processDataModels);

            string dataModelPropertyName = string.Empty;
            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
            DataModelIdentity dataModelIdentity = new DataModelIdentity();
            DataObject dataObject = dataObjectProcessor.DeserializeDataObject(variableValue);
            global::DalsaTix.Core.Model.Server.DataModel dataModel = null;
            dataModelIdentity = dataObject.ModelIdentity;

            // With no ModelObjectType, the data model's own name is returned; otherwise
            // ModelObjectType is looked up as a field id.
            if (!string.IsNullOrEmpty(dataObject.ModelObjectType))
            {
                if (processDataModels != null && processDataModels.Count > 0)
                {
                    dataModel = processDataModels.FirstOrDefault(dm => dm.Identity.Id == dataModelIdentity.Id);
                }

                // The supplied models are searched first. Only a model not found there is fetched
                // from the data model service over WCF, using the system session, and the channel
                // factory is disposed after that single call.
                if (dataModel == null)
                {
                    using (CoreServiceChannelFactory<IDataModelService> coreDataModelServiceChannelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                    {
                        dataModel = coreDataModelServiceChannelFactory.CreateChannel().GetDataModel(GlobalSettings.SystemSessionId, dataModelIdentity);
                    }
                }

                dataModelPropertyName = this.GetFieldName(dataModel.Data.Fields, dataObject.ModelObjectType);
            }
            else
            {
                dataModelPropertyName = dataObject.ModelIdentity.Name;
            }

            return dataModelPropertyName;
        }

        private string GetFieldName(DataModelFieldCollection dataModelFields, string fieldId)
        {
            string dataModelPropertyName = string.Empty;
            // Depth-first search: a match at this level wins, then the first sub-tree that returns
            // a non-empty name. It returns an empty string when no field matches. Every field's
            // SubFields must be non-null, because the loop walks them.
            DataModelField dataModelField = dataModelFields.FirstOrDefault(f => f.Identity.Id == fieldId);
            if (dataModelField != null)
            {
                dataModelPropertyName = dataModelField.Identity.Name;
            }
            else
            {
                foreach (DataModelField field in dataModelFields)
                {
                    dataModelPropertyName = this.GetFieldName(field.SubFields, fieldId);
                    if (!string.IsNullOrEmpty(dataModelPropertyName))
                    {
                        break;
                    }
                }
            }

            return dataModelPropertyName;
        }

        private string GetVariableValueForExport(bool isServerVariable)
        {
            string value = string.Empty;

            switch (this.VariableType)
            {
                case VariableType.Date:
                case VariableType.NullableDate:
                    // Null, empty or whitespace dates export as an empty string.
                    if (this.Value != null && !string.IsNullOrWhiteSpace(this.Value.ToString()))
                    {
                        // Values containing "@Today" are written verbatim. Any other value must
                        // parse as a date under the invariant culture, or Convert.ToDateTime
                        // throws FormatException.
                        if (this.Value.ToString().Contains("@Today"))
                        {
                            value = this.Value.ToString();
                        }
                        else
                        {
                            value = VariableConverter.ConvertToUniversalTime(Convert.ToDateTime(this.Value, CultureInfo.InvariantCulture), VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
                        }
                    }

                    break;
                case VariableType.Bool:
                    // Null converts to 0, so a Bool with no value exports as "0" and true exports
                    // as "1".
                    value = Convert.ToInt16(Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case VariableType.Entity:
                case VariableType.Checklist:
                case VariableType.Xml:
                    value = Convert.ToString(this.Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    break;
                case VariableType.Complex:
                    // Complex values are exported only in the server variable form; the skin form
                    // carries an empty varvalue.
                    if (isServerVariable)
                    {
                        value = Convert.ToString(this.Value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        value = string.Empty;
                    }

                    break;
                case VariableType.JsonExpression:
                    // JsonExpression values are serialized to XML rather than converted with
                    // ToString.
                    value = XmlConverter.ConvertToXml(this.Value);
                    break;
                default:
                    // Convert.ToString returns an empty string for a null value.
                    value = Convert.ToString(this.Value, CultureInfo.InvariantCulture);
                    break;
            }

            return value;
        }

        private bool ReturnIfFolderorDocumentVariableValueEqual(Variable variable)
        {
            // The case is chosen by the other variable's type, and any type other than Document or
            // Folder counts as equal. A null Value on either side is compared as a
            // default-constructed value, and names are compared ignoring case.
            if (variable.VariableType == VariableType.Document)
            {
                DocumentVariableValue thisdocumentVariableValue = new DocumentVariableValue();
                DocumentVariableValue docdocumentVariableValue = new DocumentVariableValue();
                if (this.Value != null)
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DocumentVariableValue));
                    using (StringReader inputStream = new StringReader(this.Value.ToString()))
                    {
                        XmlTextReader xmlReader = new XmlTextReader(inputStream);
                        xmlReader.XmlResolver = null;
                        thisdocumentVariableValue = (DocumentVariableValue)xmlSerializer.Deserialize(xmlReader);
                    }
                }

                if (variable.Value != null)
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DocumentVariableValue));
                    using (StringReader inputStream = new StringReader(variable.Value.ToString()))
                    {
                        XmlTextReader xmlReader = new XmlTextReader(inputStream);
                        xmlReader.XmlResolver = null;
                        docdocumentVariableValue = (DocumentVariableValue)xmlSerializer.Deserialize(xmlReader);
                    }
                }

                return thisdocumentVariableValue.DocumentName.Equals(docdocumentVariableValue.DocumentName, StringComparison.OrdinalIgnoreCase);
            }
            else if (variable.VariableType == VariableType.Folder)
            {
                FolderVariableValue thisfolderVariableValue = new FolderVariableValue();
                FolderVariableValue docfolderVariableValue = new FolderVariableValue();
                if (this.Value != null)
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(FolderVariableValue));
                    using (StringReader inputStream = new StringReader(this.Value.ToString()))
                    {
                        XmlTextReader xmlReader = new XmlTextReader(inputStream);
                        xmlReader.XmlResolver = null;
                        thisfolderVariableValue = (FolderVariableValue)xmlSerializer.Deserialize(xmlReader);
                    }
                }

                if (variable.Value != null)
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(FolderVariableValue));
                    using (StringReader inputStream = new StringReader(variable.Value.ToString()))
                    {
                        XmlTextReader xmlReader = new XmlTextReader(inputStream);
                        xmlReader.XmlResolver = null;
                        docfolderVariableValue = (FolderVariableValue)xmlSerializer.Deserialize(xmlReader);
                    }
                }

                return thisfolderVariableValue.FolderName.Equals(docfolderVariableValue.FolderName, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                return true;
            }
        }

        // Resets every member that has a default; Category, Grouping, Entity, ProcessSummary and
        // CaptureVariableObject stay null. The backing fields are written directly, so
        // IsDateExpression is not touched.
        private void Initialize()
        {
            this.Identity = new VariableIdentity();
            this.VariableDisplayProperties = new VariableDisplayProperties();
            this.type = VariableType.Empty;
            this.variablevalue = null;
            this.IsSecure = false;
            this.ErrorCodeMappingType = ErrorCodeMappingType.Static;
            this.VariableAccessScope = VariableAccessScope.Public;
            this.IsResourceExpression = false;
            this.BaseVariableType = VariableType.Empty;
            this.BaseVariableId = string.Empty;
            this.DerivedExpression = string.Empty;
        }

        // DataContractSerializer does not run constructors, so defaults are applied here. Members
        // missing from the payload keep these values.
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Internals the process potential field id.
        /// </summary>
        /// <param name="varid">The varid.</param>
        /// <param name="fieldId">The field id.</param>
        /// <param name="processChildField">There is a special scenario that if there is a data backbone field, we want to process the child field only,
        /// So we need to remove the guid from the fieldid but keep the ".property". By default this value is false, and the code that calls this method.</param>
        /// <returns>
        /// Tuple of variable id and field id
        /// </returns>
        private static (string variableId, string fieldId) InternalProcessPotentialFieldId(string varid, string fieldId, bool processChildField = false)
        {
            // Non-field ids keep fieldId as passed and only have '@' replaced by '_'.
            if (IsFieldId(varid).IsField)
            {
                return RemoveVarIdPrefix(varid, fieldId, processChildField);
            }
            else
            {
                // cim data ref
                varid = varid.Replace('@', '_');
                return (varid, fieldId);
            }
        }
    }
}
