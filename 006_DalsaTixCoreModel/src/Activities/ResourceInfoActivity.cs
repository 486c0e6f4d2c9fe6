/*
 * Models an activity that looks up a resource and copies chosen attributes of it into process
 * variables: ResourceIdentifier and IdentifierType say how the resource is found, and
 * ResourceInfoMappings pair each attribute code with a target variable. Loading and saving go
 * first through the base node and then through the activity repository on the same object.
 * ConvertFromXml parses the getresourceinfo element into these properties and adds empty
 * supervisor mappings when they are missing; ConvertToXml builds the same element and passes it to
 * the base conversion through the export options. At run time UpdateResourceInfo writes resource
 * values into the mapped variables, while Validate and CompareWith report a missing identifier or
 * output and any design differences.
 */
namespace DalsaTix.Core.Model.Activities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;  
    using System.Xml.XPath;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using ResourceInfoIdType = DalsaTix.Core.Model.Enumerations.ResInfoIdType;


    /// <summary>
    /// Defines the design time properties of a get resource info activity node
    /// </summary>
    [DataContract]
    public class ResourceInfoActivity : ActivityNode
    {
        #region Constructors

        /// <summary>
        /// Initialises a new instance of the ResourceInfoActivity class
        /// </summary>
        public ResourceInfoActivity()
        {
            // Only the node type is set here, so ResourceInfoMappings and InputOutputVariables
            // must be assigned before ConvertFromXml adds mappings or ConvertToXml reads the
            // mapping count.
            this.NodeType = NodeType.ResourceInfoActivity;
        }


        /// <summary>
        /// Initialises a new instance of the ResourceInfoActivity class
        /// </summary>
        /// <param name="process">The process to which this node is a member</param>
        public ResourceInfoActivity(ProcessSummary process)
            : base(process)
        {
            // Both collections start empty, so parsed mappings and copied output variables can be
            // appended without creating them first.
            this.ResourceInfoMappings = new ResourceInfoMappingCollection();
            this.InputOutputVariables = new VariableCollection();
            this.NodeType = NodeType.ResourceInfoActivity;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Identity.Id of this variable names the value used to find the resource; Validate
        /// requires it to be non-blank, and CompareWith and ConvertToXml dereference it without a
        /// null check.
        /// </summary>
        [DataMember]
        public Variable ResourceIdentifier { get; set; }

        /// <summary>
        /// A numeric code read from resinfoidtype; GetResInfoIDTypeName turns 0, 1 and 2 into
        /// export labels and any other value into an empty string.
        /// </summary>
        [DataMember]
        public short IdentifierType { get; set; }

        /// <summary>
        /// Each mapping pairs a ResourceInfo attribute code with the id of the variable that
        /// receives it, kept in the order the attributes appear in the XML.
        /// </summary>
        [DataMember]
        public ResourceInfoMappingCollection ResourceInfoMappings { get; set; }

        /// <summary>
        /// Receives the node's OutputVariables during ConvertFromXml, and Validate needs at least
        /// one entry with a non-empty id.
        /// </summary>
        [DataMember]
        public VariableCollection InputOutputVariables { get; set; }
        #endregion

        /// <summary>
        /// Load the state of this Resource info activity
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base node state is loaded first, then the activity repository fills the
            // resource-info fields on this same object.
            base.LoadFromRepository();

            IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
            repository.GetResourceInfoActivity(this);
        }

        /// <summary>
        /// Save the state of this get resource info activity
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();

            IActivityRepository repository = RepositoryFactory.CreateActivityRepository();
            // The identity returned by the repository replaces the current one, so callers must
            // read Identity again after saving.
            this.Identity = repository.AddResourceInfoActivity(this);
        }

        /// <summary>
        /// Populates the get resource info activity and variables from its XML definition
        /// </summary>
        /// <param name="xmlData">the xml containing the definition of the resource info activity</param>   
        /// <param name="converterFilter">filter to identify type of designtime object. e.g. process, case</param>
        /// <returns>returns null: applicable for list and query activities only .</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // The base conversion runs before the fields below are read, so the OutputVariables
            // copied further down are whatever the base call left on the node.
            base.ConvertFromXml(xmlData, converterFilter);
            // This null check runs only after the base conversion has already received xmlData.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // activitydata, getresourceinfo, resinfoidtype, resinfoidparam and resinfoidname are
            // all required, because SelectSingleNode returns null for a missing element and the
            // following member access then throws.
            XPathNavigator activityNavigator = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("getresourceinfo");
            // A fresh Variable replaces any previous identifier on each conversion, and its id and
            // display name come straight from resinfoidparam and resinfoidname.
            this.ResourceIdentifier = new Variable();
            // The type is parsed with the invariant culture, so "2" becomes 2; non-numeric text
            // throws FormatException and values beyond the short range throw OverflowException.
            this.IdentifierType = Convert.ToInt16(activityNavigator.SelectSingleNode("resinfoidtype").Value, CultureInfo.InvariantCulture);
            this.ResourceIdentifier.Identity.Id = activityNavigator.SelectSingleNode("resinfoidparam").Value;
            this.ResourceIdentifier.Identity.DisplayName = activityNavigator.SelectSingleNode("resinfoidname").Value;

            // An existing collection is reused rather than replaced, so converting the same
            // instance twice appends OutputVariables a second time.
            if (this.InputOutputVariables == null)
            {
                this.InputOutputVariables = new VariableCollection();
            }

            if (this.OutputVariables != null)
            {
                this.InputOutputVariables.AddRange(this.OutputVariables);
            }

            // The attribute list is optional; when it is absent no mappings are added and the two
            // supervisor mappings below are not added either.
            XPathNavigator detailsNavigator = activityNavigator.SelectSingleNode("resinfoattributes");

            if (detailsNavigator != null)
            {
                XPathNodeIterator resinfoattributes = detailsNavigator.Select("resinfoattribute");

                while (resinfoattributes.MoveNext())
                {
                    // Each resinfoattribute element becomes one mapping with a new target variable
                    // whose id is filled from attributeparam.
                    ResourceInfoMapping resourceInfoMapping = new ResourceInfoMapping();
                    resourceInfoMapping.TargetVariable = new VariableSummary();

                    string attributeName = resinfoattributes.Current.SelectSingleNode("attributename").Value;
                    // Attribute names are matched case-insensitively against the same ten names
                    // that ConvertToXml writes; an unknown name leaves ResourceAttribute at the
                    // value ResourceInfoMapping starts with, yet the mapping is still added.
                    if (string.Compare(attributeName, "resattributename", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.ResName;
                    }
                    else if (string.Compare(attributeName, "resinfoattributetype", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.Type;
                    }
                    else if (string.Compare(attributeName, "resinfoattributeuserid", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.UserId;
                    }
                    else if (string.Compare(attributeName, "resinfoattributeemail", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.Email;
                    }
                    else if (string.Compare(attributeName, "resinfoattributesupid", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.SupervisorId;
                    }
                    else if (string.Compare(attributeName, "resinfoattributesupname", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.SupervisorName;
                    }
                    else if (string.Compare(attributeName, "resinfoattributeprocessid", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.ProcessId;
                    }
                    else if (string.Compare(attributeName, "resinfoattributeresinternalid", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.ResInternalId;
                    }
                    else if (string.Compare(attributeName, "resinfoattributesupemail", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.SupervisorEmail;
                    }
                    else if (string.Compare(attributeName, "resinfoattributesupinternalid", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.SupervisorInternalId;
                    }

                    // attributeparam is required for every attribute element, because its Value is
                    // read without a null check.
                    resourceInfoMapping.TargetVariable.Identity.Id = resinfoattributes.Current.SelectSingleNode("attributeparam").Value;

                    this.ResourceInfoMappings.Add(resourceInfoMapping);
                }
                // After parsing, a SupervisorEmail and a SupervisorInternalId mapping with an
                // empty target id are added whenever the XML lacks them, so every activity with an
                // attribute list holds both; UpdateResourceInfo skips them because of the empty
                // id, and ConvertToXml writes them back with an empty attributeparam.
                if (ResourceInfoMappings.FirstOrDefault(x => x.ResourceAttribute == (short)ResourceInfo.SupervisorEmail) == null)
                {
                    ResourceInfoMapping resourceInfoMapping = new ResourceInfoMapping();
                    resourceInfoMapping.TargetVariable = new VariableSummary();
                    resourceInfoMapping.TargetVariable.Identity.Id = string.Empty;
                    resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.SupervisorEmail;

                    ResourceInfoMappings.Add(resourceInfoMapping);
                }

                if (ResourceInfoMappings.FirstOrDefault(x => x.ResourceAttribute == (short)ResourceInfo.SupervisorInternalId) == null)
                {
                    ResourceInfoMapping resourceInfoMapping = new ResourceInfoMapping();
                    resourceInfoMapping.TargetVariable = new VariableSummary();
                    resourceInfoMapping.TargetVariable.Identity.Id = string.Empty;
                    resourceInfoMapping.ResourceAttribute = (short)ResourceInfo.SupervisorInternalId;

                    ResourceInfoMappings.Add(resourceInfoMapping);
                }
            }

            return null;
        }

        /// <summary>
        ///  Builds XML file containing details of the activity including a series of inserted input parameters.
        /// </summary>
        /// <param name="existingXmlData">XML data populated once task is processed</param>
        /// <param name="options">Process export options for current export</param>
        /// <returns>the resource info activity as xml.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // options must be a ProcessExportOptions: any other type makes the cast throw
            // InvalidCastException, and null leaves exportOptions null so the assignment after the
            // block throws.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            XmlElement activityNodes = existingXmlData.Document.CreateElement("getresourceinfo");
            XmlElement resourceDetailsNode = existingXmlData.Document.CreateElement("resinfoattributes");

            ProcessExportOptions exportOptions = (ProcessExportOptions)options;

            // With no mappings the exported element stays empty, with no identifier type,
            // parameter, name or attribute list, and ResourceIdentifier is not read.
            if (this.ResourceInfoMappings.Count > 0)
            {
                XmlElement resourceIdentifierTypeNode = existingXmlData.Document.CreateElement("resinfoidtype");
                resourceIdentifierTypeNode.InnerText = Convert.ToString(this.IdentifierType, CultureInfo.InvariantCulture);
                activityNodes.AppendChild(resourceIdentifierTypeNode);

                XmlElement resourceIdentifierTypeParamNode = existingXmlData.Document.CreateElement("resinfoidparam");
                resourceIdentifierTypeParamNode.InnerText = Convert.ToString(this.ResourceIdentifier.Identity.Id, CultureInfo.InvariantCulture);
                activityNodes.AppendChild(resourceIdentifierTypeParamNode);

                XmlElement resourceIdentifierTypeNameNode = existingXmlData.Document.CreateElement("resinfoidname");
                // The name is derived from IdentifierType and not from ResourceIdentifier's
                // display name; for example, IdentifierType 1 writes "Email", which becomes
                // ResourceIdentifier.Identity.DisplayName when the XML is read back.
                resourceIdentifierTypeNameNode.InnerText = Convert.ToString(this.GetResInfoIDTypeName(), CultureInfo.InvariantCulture);
                activityNodes.AppendChild(resourceIdentifierTypeNameNode);

                // The attribute list is attached before it is filled, and the children appended in
                // the loop still end up inside it because it is the same element object.
                activityNodes.AppendChild(resourceDetailsNode);

                foreach (ResourceInfoMapping resourceInfoMapping in this.ResourceInfoMappings)
                {
                    string resourceAttributeName = string.Empty;
                    // This switch is the reverse of the name matching in ConvertFromXml; a code
                    // outside the ten cases yields an empty name, and that mapping is left out of
                    // the export.
                    switch ((ResourceInfo)resourceInfoMapping.ResourceAttribute)
                    {
                        case ResourceInfo.ResName:
                            resourceAttributeName = "resattributename";
                            break;
                        case ResourceInfo.Type:
                            resourceAttributeName = "resinfoattributetype";
                            break;
                        case ResourceInfo.UserId:
                            resourceAttributeName = "resinfoattributeuserid";
                            break;
                        case ResourceInfo.Email:
                            resourceAttributeName = "resinfoattributeemail";
                            break;
                        case ResourceInfo.SupervisorId:
                            resourceAttributeName = "resinfoattributesupid";
                            break;
                        case ResourceInfo.SupervisorName:
                            resourceAttributeName = "resinfoattributesupname";
                            break;
                        case ResourceInfo.ProcessId:
                            resourceAttributeName = "resinfoattributeprocessid";
                            break;
                        case ResourceInfo.ResInternalId:
                            resourceAttributeName = "resinfoattributeresinternalid";
                            break;
                        case ResourceInfo.SupervisorEmail:
                            resourceAttributeName = "resinfoattributesupemail";
                            break;
                        case ResourceInfo.SupervisorInternalId:
                            resourceAttributeName = "resinfoattributesupinternalid";
                            break;
                        default:
                            break;
                    }

                    if (!string.IsNullOrEmpty(resourceAttributeName))
                    {
                        XmlElement resourceAttributeNode = existingXmlData.Document.CreateElement("resinfoattribute");
                        resourceDetailsNode.AppendChild(resourceAttributeNode);

                        XmlElement resourceAttNamNode = existingXmlData.Document.CreateElement("attributename");
                        resourceAttNamNode.InnerText = Convert.ToString(resourceAttributeName, CultureInfo.InvariantCulture);
                        resourceAttributeNode.AppendChild(resourceAttNamNode);

                        XmlElement resourceVarNode = existingXmlData.Document.CreateElement("attributeparam");
                        // The target variable id is written as is, so the supervisor mappings
                        // added during import export an empty attributeparam.
                        resourceVarNode.InnerText = Convert.ToString(resourceInfoMapping.TargetVariable.Identity.Id, CultureInfo.InvariantCulture);
                        resourceAttributeNode.AppendChild(resourceVarNode);
                    }
                }
            }

            // The built XML is handed to the base conversion only through the shared export
            // options and is cleared right after, so it is visible only while base.ConvertToXml
            // runs for this node.
            exportOptions.ResourceActivityXml = activityNodes.OuterXml;
            base.ConvertToXml(existingXmlData, options);
            exportOptions.ResourceActivityXml = string.Empty;
            return existingXmlData;
        }

        /// <summary>
        /// Update the values of the output variables with the properties of the resource.
        /// </summary>
        /// <param name="resource">The resource whose properties are used to update the output variables.</param>
        /// <param name="outputVariables">The list of output variables whose values need updating.</param>
        /// <param name="supervisorId">Supervisor Id.</param>
        public void UpdateResourceInfo(Resource resource, VariableCollection outputVariables, string supervisorId)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("outputVariables", outputVariables);

            foreach (ResourceInfoMapping resourceInfoMapping in this.ResourceInfoMappings)
            {
                // Mappings with no target variable or an empty target id are skipped entirely,
                // which covers the supervisor mappings added during import.
                if (resourceInfoMapping.TargetVariable == null || string.IsNullOrEmpty(resourceInfoMapping.TargetVariable.Identity.Id))
                {
                    continue;
                }

                switch ((ResourceInfo)resourceInfoMapping.ResourceAttribute)
                {
                    case ResourceInfo.ResName:
                        resourceInfoMapping.TargetVariable.Value = resource.Identity.Name;
                        break;
                    case ResourceInfo.Type:
                        // The resource type is stored as its short value, not as the enum.
                        resourceInfoMapping.TargetVariable.Value = (short)resource.Identity.ResourceType;
                        break;
                    case ResourceInfo.UserId:

                        // The user id falls back to the resource name when NTName is null or
                        // empty.
                        if (string.IsNullOrEmpty(resource.NTName))
                        {
                            resourceInfoMapping.TargetVariable.Value = resource.Identity.Name;
                        }
                        else
                        {
                            resourceInfoMapping.TargetVariable.Value = resource.NTName;
                        }

                        break;
                    case ResourceInfo.Email:
                        resourceInfoMapping.TargetVariable.Value = resource.EmailAddress;
                        break;
                    case ResourceInfo.SupervisorId:
                        // The four supervisor-based attributes keep the variable's previous value
                        // when the resource has no supervisor, but that value is still pushed to
                        // outputVariables below.
                        if (resource.Supervisor != null)
                        {
                            // A non-empty supervisorId argument wins over the supervisor's name;
                            // for example, an empty argument with a supervisor named "Lead" stores
                            // "Lead".
                            if (!string.IsNullOrEmpty(supervisorId))
                            {
                                resourceInfoMapping.TargetVariable.Value = supervisorId;
                            }
                            else
                            {
                                resourceInfoMapping.TargetVariable.Value = resource.Supervisor.Name;
                            }
                        }

                        break;
                    case ResourceInfo.SupervisorName:
                        if (resource.Supervisor != null)
                        {
                            resourceInfoMapping.TargetVariable.Value = resource.Supervisor.Name;
                        }

                        break;
                    case ResourceInfo.ResInternalId:
                        resourceInfoMapping.TargetVariable.Value = resource.Identity.Id;
                        break;
                    case ResourceInfo.SupervisorEmail:
                        if (resource.Supervisor != null)
                        {
                            resourceInfoMapping.TargetVariable.Value = resource.Supervisor.EmailAddress;
                        }

                        break;
                    case ResourceInfo.SupervisorInternalId:
                        if (resource.Supervisor != null)
                        {
                            resourceInfoMapping.TargetVariable.Value = resource.Supervisor.Id;
                        }

                        break;
                    // ProcessId has no case here, so its target keeps its current value and is
                    // still passed to UpdateVariableValue.
                    default:
                        break;
                }

                // The mapping's own TargetVariable is changed in place before being pushed, so
                // ResourceInfoMappings keep the last values written by this method.
                outputVariables.UpdateVariableValue(resourceInfoMapping.TargetVariable);
            }
        }

        /// <summary>
        /// Validates the resource info activity node properties
        /// </summary>
        /// <param name="errorsList">List of errors</param>
        /// <param name="secureServerVariables">The secure server variables.</param>
        /// <param name="caseVariables">Case Variables.</param>
        /// <param name="processVariables">Process Variables.</param>
        /// <param name="overwrite">overwrite</param>
        /// <param name="isSecureVariableUsedInactivity">isSecureVariableUsedInactivity</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            // The base checks add their errors to errorsList before the resource-specific checks
            // below.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

            // ResourceIdentifier must not be null here; a blank id adds one error formatted with
            // the node name.
            if (String.IsNullOrWhiteSpace(ResourceIdentifier.Identity.Id))
            {
                string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.GetResourceInfoIdentifierNotSet), this.Identity.Name);
                errorsList.Add(error);
            }

            int i = 0;
            // The loop stops at the first variable with a non-empty id; for example, ids "", ""
            // and "v" stop it at i = 2 with no error, while an empty collection or all-empty ids
            // leave i equal to Count.
            for (i = 0; i < InputOutputVariables.Count; i++)
            {
                if (!string.IsNullOrEmpty(InputOutputVariables[i].Identity.Id))
                {
                    break;
                }
            }

            if (i == InputOutputVariables.Count)
            {
                string error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.GetResourceInfoOutputVarNotSet), this.Identity.Name);
                errorsList.Add(error);
            }
        }

        /// <summary>
        /// Compares this Node with that of the specified Node
        /// </summary>
        /// <param name="nodeCompareInfo">The Node to compare with</param>
        /// <returns>The result of the comparison</returns>
        public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
        {
            //// Sanity Check
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

            ArtefactCompareResult result = base.CompareWith(nodeCompareInfo);

            // Activity fields are compared only when both nodes have the same design-time type,
            // and resourceInfoActivity is then used without a null check, so a node of that type
            // must be a ResourceInfoActivity.
            if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
            {
                ResourceInfoActivity resourceInfoActivity = nodeCompareInfo.NodeToCompareWith as ResourceInfoActivity;

                // Identifier ids are compared case-insensitively, and the report shows the
                // variable names that each side resolves from its own variable list with
                // FindVariable.
                if (!this.ResourceIdentifier.Identity.Id.Equals(resourceInfoActivity.ResourceIdentifier.Identity.Id, StringComparison.OrdinalIgnoreCase))
                {
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ResInfoIdentifier), nodeCompareInfo.AllVariables.FindVariable(this.ResourceIdentifier.Identity.Id).Identity.Name, nodeCompareInfo.AllVariablesToCompareWith.FindVariable(resourceInfoActivity.ResourceIdentifier.Identity.Id).Identity.Name, ArtefactCompareResultStatus.Changed);
                }

                // The type codes are compared as numbers but reported through
                // GetIdentifierTypeAsString as localized labels.
                if (this.IdentifierType != resourceInfoActivity.IdentifierType)
                {
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.IdentifierType), this.GetIdentifierTypeAsString(), resourceInfoActivity.GetIdentifierTypeAsString(), ArtefactCompareResultStatus.Changed);
                }

                // Only the first ProcessId mapping on each side is considered, and nothing is
                // reported here when only the other side has one.
                ResourceInfoMapping identifier = this.ResourceInfoMappings.FirstOrDefault(mapping => mapping.ResourceAttribute == (short)ResourceInfo.ProcessId);
                ResourceInfoMapping thatIdentifier = resourceInfoActivity.ResourceInfoMappings.FirstOrDefault(mapping => mapping.ResourceAttribute == (short)ResourceInfo.ProcessId);
                // The ProcessId mapping is compared on its own and reported by display name; when
                // only this side has one, it is reported as changed with an empty other value.
                if (identifier != null && (thatIdentifier == null || !string.Equals(identifier.TargetVariable.Identity.Id, thatIdentifier.TargetVariable.Identity.Id, StringComparison.OrdinalIgnoreCase)))
                {
                    result.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ResourceId), identifier.TargetVariable.Identity.DisplayName, thatIdentifier == null ? string.Empty : thatIdentifier.TargetVariable.Identity.DisplayName, ArtefactCompareResultStatus.Changed);
                }

                // All other mappings are compared as one complex value, so any difference produces
                // a single Changed entry with no detail for each mapping.
                List<ResourceInfoMapping> resourceMappings = this.ResourceInfoMappings.FindAll(mapping => mapping.ResourceAttribute != (short)ResourceInfo.ProcessId);
                List<ResourceInfoMapping> thatResourceMappings = resourceInfoActivity.ResourceInfoMappings.FindAll(mapping => mapping.ResourceAttribute != (short)ResourceInfo.ProcessId);
                if (!JsonConverter.CompareComplexValues(resourceMappings, thatResourceMappings))
                {
                    result.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ResourceMapping), ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets display description for resource identifier type.
        /// </summary>
        /// <returns>The resource identifier type name.</returns>
        private string GetResInfoIDTypeName()
        {
            // Returns fixed English labels for the exported resinfoidname, independent of the
            // localized Strings used in comparisons.
            string resName = string.Empty;

            switch (this.IdentifierType)
            {
                case 0:
                    resName = "Internal ID";
                    break;
                case 1:
                    resName = "Email";
                    break;
                case 2:
                    resName = "Resource Name";
                    break;
                default:
                    resName = string.Empty;
                    break;
            }

            return resName;
        }

        /// <summary>
        /// Returns localized labels for the compare report; any code other than Id or Email falls
        /// through to the resource-name label, whereas GetResInfoIDTypeName returns an empty string
        /// for codes it does not know.
        /// </summary>
        private string GetIdentifierTypeAsString()
        {
            if (this.IdentifierType == (short)ResourceInfoIdType.Id)
            {
                return Strings.GetString(StringName.IdentifierType_Id);
            }

            if (this.IdentifierType == (short)ResourceInfoIdType.Email)
            {
                return Strings.GetString(StringName.IdentifierType_Email);
            }

            return Strings.GetString(StringName.IdentifierType_ResourceName);
        }
    }
}
