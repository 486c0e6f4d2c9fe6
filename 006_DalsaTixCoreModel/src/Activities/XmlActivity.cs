/*
 * Models a process node that edits XML: an action (Add, Modify or otherwise Clear), an expression
 * given either as explicit XmlExpression text or by a chosen variable, and a value given as
 * literal text or by a variable. Persistence always runs the base ActivityNode step first and then
 * the activity repository for the XML-specific fields. ConvertFromXml and ConvertToXml round-trip
 * these fields through an "activitydata/xmldata" block. ConvertToXml builds that block and hands
 * it to the base through ProcessExportOptions.XmlActivityXml. Validate and CompareWith add to the
 * base results, with private helpers for the expression and value rules and for display labels.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using XmlNodeActionTypes = DalsaTix.Core.Model.Enumerations.XmlActionType;
using XmlOutputAction = DalsaTix.Core.Model.Enumerations.XmlActionOn;

namespace DalsaTix.Core.Model.Activities
{
	/// <summary>
	/// Only the members marked DataMember take part in data-contract serialization; the expression
	/// and value objects travel with them.
	/// </summary>
	[DataContract]
	public class XmlActivity : ActivityNode, IXmlConvertible
	{
		/// <summary>
		/// Sets only the node type and colour group, leaving ExplicitExpression, ExpressionVariable
		/// and ValueVariable null, so Validate, CompareWith and ConvertToXml need them assigned
		/// first, for example by ConvertFromXml, which creates all three.
		/// </summary>
		public XmlActivity()
		{
			this.NodeType = NodeType.XmlActivity;
			this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
		}

		/// <summary>
		/// Constructs a new <see cref="XmlActivity"/> on a process.
		/// </summary>
		/// <param name="process">The <see cref="ProcessSummary"/> containing this activity.</param>
		public XmlActivity(ProcessSummary process) : base(process)
		{
			// The three reference members are created up front so Validate, CompareWith and
			// ConvertToXml can read their Id and text members without null checks on the objects
			// themselves.
			this.ExplicitExpression = new XmlExpression();
			this.ExpressionVariable = new VariableIdentity();
			this.NodeType = NodeType.XmlActivity;
			this.ValueVariable = new VariableIdentity();
			this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
		}

		/// <summary>
		/// Gets or sets the Add, Modify, Clear element in xml activity
		/// </summary>
		[DataMember]
		public short ActionType { get; set; }

		/// <summary>
		/// Gets or sets the value type.
		/// </summary>
		[DataMember]
		public short ValueType { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="XmlExpression"/> used by activity.
		/// </summary>
		[DataMember]
		public XmlExpression ExplicitExpression { get; set; }

		/// <summary>
		/// Gets or sets the ExpressionVariableId used by activity.
		/// </summary>
		[DataMember]
		public VariableIdentity ExpressionVariable { get; set; }

		/// <summary>
		/// Gets or sets the ValueName used by activity.
		/// </summary>
		[DataMember]
		public string ValueName { get; set; }

		/// <summary>
		/// Gets or sets the ValueText used by activity.
		/// </summary>
		[DataMember]
		public string ValueText { get; set; }

		/// <summary>
		/// Gets or sets the ValueVariableId used by activity.
		/// </summary>
		[DataMember]
		public VariableIdentity ValueVariable { get; set; }

		/// <summary>
		/// Gets or sets the ProgId.
		/// </summary>
		[DataMember]
		public string ProgId { get; set; }

		/// <summary>
		/// Gets or sets NumberOfParameters to use.
		/// </summary>
		[DataMember]
		public short NumberOfParameters { get; set; }

        /// <summary>
        /// Gets or sets the associated caseId.
        /// </summary>
        [DataMember]
        public string AssociatedCaseId { get; set; }

        /// <summary>
        /// Load the activity and all it's properties from the database.
        /// </summary>
        public override void LoadFromRepository()
		{
			// Common node data is loaded by the base before the repository fills in the
			// XML-specific members of this same instance.
			base.LoadFromRepository();		

			// Now XML activity extnsion stuff
			IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
			// The repository populates this object in place; no return value is used here.
			activityRepository.GetXmlActivity(this, false);
		}

		/// <summary>
		/// Save the activity and all it's properties to the repository.
		/// </summary>
		public override void SaveToRepository()
		{
			// The base node data is written before the XML-specific data, matching the order used
			// when loading.
			base.SaveToRepository();

			// Now save the rule with it's expression details, etc to the database.
			IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
			// Identity is replaced with the value AddXmlActivity returns, so after saving this
			// object carries the identity the repository reports.
			this.Identity = activityRepository.AddXmlActivity(this);
		}

		/// <summary>
		/// Converts data from an XML format and stores result in this object.
		/// </summary>
		/// <param name="xmlData">An <see cref="XmlData"/> object with the data to store.</param>
		/// <param name="converterFilter">converterFilter which decides whether apply EA2xxxx namespace</param>
		/// <returns>Always null.</returns>
		public override object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			// The base reads the common node fields first; the null check that follows guards only
			// this method's own reads of xmlData.
			base.ConvertFromXml(xmlData, converterFilter);
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			// Every reference member is recreated, so nothing from an earlier load or construction
			// survives. SourceVariable and SchemaVariable are created as well, because the reads
			// below assign their Id.
			this.ExpressionVariable = new VariableIdentity();
			this.ExplicitExpression = new XmlExpression();
			this.ExplicitExpression.SourceVariable = new VariableIdentity();
			this.ExplicitExpression.SchemaVariable = new VariableIdentity();
			this.ValueVariable = new VariableIdentity();
			// Each element read below is required: if one is missing, SelectSingleNode returns
			// null and the following Value access throws.
			XPathNavigator activitydataNode = xmlData.XmlNode.SelectSingleNode("activitydata");
			XPathNavigator xmlnode = activitydataNode.SelectSingleNode("xmldata");

			XPathNavigator actionNode = xmlnode.SelectSingleNode("xmlaction");
			// Numeric fields are parsed with the invariant culture. Text that is not an integer
			// throws FormatException, and a value outside the short range, such as "40000", throws
			// OverflowException.
			this.ActionType = Convert.ToInt16(actionNode.Value, CultureInfo.InvariantCulture);

			XPathNavigator expressionIdNode = xmlnode.SelectSingleNode("xmlexpressionid");
			this.ExpressionVariable.Id = expressionIdNode.Value;

			XPathNavigator expressionNameNode = xmlnode.SelectSingleNode("xmlexpressionname");
			// The element named "xmlexpressionname" carries the expression text itself;
			// ConvertToXml writes the same pairing, so both sides must change together.
			this.ExplicitExpression.ExpressionText = expressionNameNode.Value;

			XPathNavigator expressionTypeNode = xmlnode.SelectSingleNode("xmlexpressiontype");
			this.ExplicitExpression.ExpressionType = Convert.ToInt16(expressionTypeNode.Value, CultureInfo.InvariantCulture);

			XPathNavigator varNameNode = xmlnode.SelectSingleNode("xmlvarname");
			// "xmlvarname" maps to SourcePath and "xmlvarpath" maps to SourceVariable.Id. The
			// writer in ConvertToXml uses the same mapping, so a round trip keeps each value in
			// place.
			this.ExplicitExpression.SourcePath = varNameNode.Value;

			XPathNavigator varPathNode = xmlnode.SelectSingleNode("xmlvarpath");
			this.ExplicitExpression.SourceVariable.Id = varPathNode.Value;

			XPathNavigator namespaceNode = xmlnode.SelectSingleNode("xmlexpressionnamespace");
            this.ExplicitExpression.NamespaceBindings = namespaceNode.Value;

			XPathNavigator useSchemaNode = xmlnode.SelectSingleNode("xmlexpressionuseschema");
			// ValueAsBoolean accepts XML Schema boolean text, so the "1" or "0" that ConvertToXml
			// writes reads back as true or false.
			this.ExplicitExpression.UseSchema = useSchemaNode.ValueAsBoolean;

			XPathNavigator schemaLocationNode = xmlnode.SelectSingleNode("xmlexpressionschemalocation");
			this.ExplicitExpression.SchemaVariable.Id = schemaLocationNode.Value;

			XPathNavigator schemaTextNode = xmlnode.SelectSingleNode("xmlexpressionschematext");
			this.ExplicitExpression.SchemaText = schemaTextNode.Value;

			XPathNavigator valueTextNode = xmlnode.SelectSingleNode("valuetext");
			this.ValueText = valueTextNode.Value;

			XPathNavigator itemNameNode = xmlnode.SelectSingleNode("itemname");
			this.ValueName = itemNameNode.Value;

			XPathNavigator valueVarIdNode = xmlnode.SelectSingleNode("valuevarid");
			this.ValueVariable.Id = valueVarIdNode.Value;

            XPathNavigator actionOnNode = xmlnode.SelectSingleNode("xmlactionon");
            // The "xmlactionon" element supplies ValueType, which ValidateValue checks against the
            // XmlActionOn values.
            this.ValueType = Convert.ToInt16(actionOnNode.Value, CultureInfo.InvariantCulture);

            // Nothing is returned because the result is stored on this instance.
            return null;
		}

		/// <summary>
		/// Converts data from this object and merges result into the <see cref="XmlData"/> object passed in.
		/// </summary>
		/// <param name="existingXmlData">An <see cref="XmlData"/> object to add the data from this object.</param>
		/// <param name="options">An export options object detailing how much data should be included in the export.</param>
		/// <returns>The <see cref="XmlData"/> input exteneded with the converted data.</returns>
		public override XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			// The base conversion runs here, before the fragment exists, and runs again below once
			// exportOptions carries the fragment.
			base.ConvertToXml(existingXmlData, options);
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

			// options must be a ProcessExportOptions; any other type throws InvalidCastException,
			// because the fragment is passed on through this object.
			ProcessExportOptions exportOptions = (ProcessExportOptions)options;
			// The xmldata element is created by the target document but never appended to it; only
			// its OuterXml text leaves this method.
			XmlElement xmlnode = existingXmlData.Document.CreateElement("xmldata");

			var actionTypeNode = existingXmlData.Document.CreateElement("xmlaction");
            // The short is written as invariant decimal text, for example 2 becomes "2", which
            // ConvertFromXml parses back with Convert.ToInt16.
            actionTypeNode.InnerText = Convert.ToInt16(this.ActionType, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			xmlnode.AppendChild(actionTypeNode);

			var ruleNameNode = existingXmlData.Document.CreateElement("xmlexpressionname");
			ruleNameNode.InnerText = this.ExplicitExpression.ExpressionText;
			xmlnode.AppendChild(ruleNameNode);

			var ruleNameIdNode = existingXmlData.Document.CreateElement("xmlexpressionid");
			ruleNameIdNode.InnerText = this.ExpressionVariable.Id;
			xmlnode.AppendChild(ruleNameIdNode);

			var ruleTypeNode = existingXmlData.Document.CreateElement("xmlexpressiontype");
			ruleTypeNode.InnerText = Convert.ToInt16(this.ExplicitExpression.ExpressionType, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			xmlnode.AppendChild(ruleTypeNode);

			var xmlExplicitNode = existingXmlData.Document.CreateElement("xmlvarname");
			xmlExplicitNode.InnerText = Convert.ToString(this.ExplicitExpression.SourcePath, CultureInfo.InvariantCulture);
			xmlnode.AppendChild(xmlExplicitNode);

			var xmlvarpathNode = existingXmlData.Document.CreateElement("xmlvarpath");
			xmlvarpathNode.InnerText = this.ExplicitExpression.SourceVariable.Id;
			xmlnode.AppendChild(xmlvarpathNode);

			var xmlNamespaceNode = existingXmlData.Document.CreateElement("xmlexpressionnamespace");
            xmlNamespaceNode.InnerText = this.ExplicitExpression.NamespaceBindings;
			xmlnode.AppendChild(xmlNamespaceNode);

			var ruleNamespaceNode = existingXmlData.Document.CreateElement("xmlexpressionuseschema");
			// Convert.ToInt16 on a bool yields 1 or 0, so UseSchema is written as "1" or "0".
			ruleNamespaceNode.InnerText = Convert.ToInt16(this.ExplicitExpression.UseSchema, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			xmlnode.AppendChild(ruleNamespaceNode);

			var xmlschemaNode = existingXmlData.Document.CreateElement("xmlexpressionschemalocation");
			xmlschemaNode.InnerText = Convert.ToString(this.ExplicitExpression.SchemaVariable.Id, CultureInfo.InvariantCulture);
			xmlnode.AppendChild(xmlschemaNode);

			var xmlschemaTextNode = existingXmlData.Document.CreateElement("xmlexpressionschematext");
			xmlschemaTextNode.InnerText = this.ExplicitExpression.SchemaText;
			xmlnode.AppendChild(xmlschemaTextNode);

            // The order of the children differs from the order in which ConvertFromXml reads them;
            // the reader selects each child by name, so the order does not matter.
            var xmlActionOnTypeNode = existingXmlData.Document.CreateElement("xmlactionon");
            xmlActionOnTypeNode.InnerText = Convert.ToString(this.ValueType, CultureInfo.InvariantCulture);
            xmlnode.AppendChild(xmlActionOnTypeNode);
            
			var xmlItemNameNode = existingXmlData.Document.CreateElement("itemname");
			xmlItemNameNode.InnerText = Convert.ToString(this.ValueName, CultureInfo.InvariantCulture);
			xmlnode.AppendChild(xmlItemNameNode);

			var xmlValueTextNode = existingXmlData.Document.CreateElement("valuetext");
			xmlValueTextNode.InnerText = Convert.ToString(this.ValueText, CultureInfo.InvariantCulture);
			xmlnode.AppendChild(xmlValueTextNode);

			var xmlValueVarIdNode = existingXmlData.Document.CreateElement("valuevarid");
			xmlValueVarIdNode.InnerText = Convert.ToString(this.ValueVariable.Id, CultureInfo.InvariantCulture);
			xmlnode.AppendChild(xmlValueVarIdNode);

			// The serialized xmldata fragment is passed to the base conversion through the export
			// options rather than appended directly.
			exportOptions.XmlActivityXml = xmlnode.OuterXml;

			// The second base call runs while exportOptions carries this activity's fragment.
			base.ConvertToXml(existingXmlData, options);

			//so that there wouldn't be any dulpicated 
			exportOptions.XmlActivityXml = string.Empty;

            // The same XmlData passed in is returned, now extended by the base calls.
            return existingXmlData;
		}

		/// <summary>
		/// Validate that the data for this node is valid.
		/// </summary>
		/// <param name="errorsList">Array list of error for GUI to report to user.</param>
		/// <param name="secureServerVariables"> All secure server variables</param>
		/// <param name="caseVariables">All the case variables for this process</param>
		/// <param name="processVariables"> All non case variables for this process</param>
		/// <param name="overwrite">Tells whether it is for process import</param>
		/// <param name="isSecureVariableUsedInactivity">To check whether secure valriable is used in any activity</param>
		public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
		{
            // errorsList is checked before the base validation, which receives the same list.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            
			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

			// The explicit expression is checked only when no expression variable is chosen; a
			// non-blank variable id skips all explicit-expression checks. Example: an empty id and
			// empty ExpressionText give one ExpressionNull error, and ValidateExplicitExpression
			// is not called.
			if (string.IsNullOrWhiteSpace(this.ExpressionVariable.Id))
			{
				if (string.IsNullOrWhiteSpace(this.ExplicitExpression.ExpressionText))
				{
					string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityExpressionNull), this.Identity.Name);
					errorsList.Add(msg);
				}
				else
				{
					ValidateExplicitExpression(errorsList);
				}
			}

			// The value rules apply whichever way the expression was given.
			ValidateValue(errorsList);
		}

		/// <summary>
		/// Compare this activity with the node held by <paramref name="nodeCompareInfo"/>.
		/// </summary>
		/// <param name="nodeCompareInfo">Information used to compare nodes</param>
		/// <returns>The comparison among this activity and the node to compare with.</returns>
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
            // Both the compare info and its target node must be present before the base comparison
            // runs.
            ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
            ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

			ArtefactCompareResult properties = base.CompareWith(nodeCompareInfo);

			// Compare XmlActivity only if the design time type is the same
			if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
			{
				// Equal design-time types are taken to mean the other node is also an XmlActivity.
				XmlActivity activityToCompareWith = nodeCompareInfo.NodeToCompareWith as XmlActivity;

				if (this.ActionType != activityToCompareWith.ActionType)
				{
					// Both sides are shown through GetActionTypeAsString, so an unknown action
					// code appears with the Clear label.
					properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PropertyName_ActionType), GetActionTypeAsString(), activityToCompareWith.GetActionTypeAsString(), ArtefactCompareResultStatus.Changed);
				}

				// Expression ids are compared case-insensitively. For display, an empty id shows
				// the explicit expression text; otherwise the name is looked up in that side's own
				// variable collection.
				if (!((this.ExpressionVariable.Id).Equals(activityToCompareWith.ExpressionVariable.Id, StringComparison.OrdinalIgnoreCase)))
				{
					var expressionValue = string.IsNullOrEmpty(this.ExpressionVariable.Id) ? this.ExplicitExpression.ExpressionText : nodeCompareInfo.AllVariables.FindVariable(this.ExpressionVariable.Id).Identity.Name;
					var expressionValueToCompareWith = string.IsNullOrEmpty(activityToCompareWith.ExpressionVariable.Id) ? activityToCompareWith.ExplicitExpression.ExpressionText : nodeCompareInfo.AllVariablesToCompareWith.FindVariable(activityToCompareWith.ExpressionVariable.Id).Identity.Name;
					properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PropertyName_Expression), expressionValue, expressionValueToCompareWith, ArtefactCompareResultStatus.Changed);
				}

				// Detailed differences in the explicit expression, or a switch between explicit
				// text and variable, are handled by the helper below.
				CompareXmlExpression(ref properties, activityToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, nodeCompareInfo.AllVariables, nodeCompareInfo.AllVariablesToCompareWith);

				if (this.ValueType != activityToCompareWith.ValueType)
				{
					properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PropertyName_ValueType), GetValueTypeAsString(), activityToCompareWith.GetValueTypeAsString(), ArtefactCompareResultStatus.Changed);
				}

				// Item names that differ only in letter case are not reported.
				if (!(this.ValueName).Equals(activityToCompareWith.ValueName, StringComparison.OrdinalIgnoreCase))
				{
					properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PropertyName_ValueProperty), this.ValueName, activityToCompareWith.ValueName, ArtefactCompareResultStatus.Changed);
				}
                
				// The displayed value prefers ValueText, then the name of ValueVariable, else an
				// empty string. Example: ValueText "" and ValueVariable.Id "v1" give the name of
				// v1 from AllVariables.
				string local = !string.IsNullOrEmpty(this.ValueText) ? this.ValueText : 
                    !string.IsNullOrEmpty(this.ValueVariable.Id) ? nodeCompareInfo.AllVariables.FindVariable(this.ValueVariable.Id).Identity.Name : string.Empty;
				string valueToCompareWith = !string.IsNullOrEmpty(activityToCompareWith.ValueText) ? activityToCompareWith.ValueText : 
                    !string.IsNullOrEmpty(activityToCompareWith.ValueVariable.Id) ? nodeCompareInfo.AllVariablesToCompareWith.FindVariable(activityToCompareWith.ValueVariable.Id).Identity.Name : string.Empty;

				// The display strings are compared rather than the raw members, so literal text
				// "abc" on one side and a variable named "ABC" on the other count as equal.
				if (!local.Equals(valueToCompareWith, StringComparison.OrdinalIgnoreCase))
				{
					properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.PropertyName_Value), local, valueToCompareWith, ArtefactCompareResultStatus.Changed);
				}
			}

			return properties;
		}

		/// <summary>
		/// Reports a single complex change, tagged with both versions, when one side uses an
		/// expression variable and the other explicit text. It delegates to
		/// XmlExpression.CompareWith only when both sides have explicit text, and adds nothing when
		/// both sides use variables, because CompareWith already compares the variable ids.
		/// </summary>
		private void CompareXmlExpression(ref ArtefactCompareResult properties, XmlActivity activityToCompareWith, double version, double versionToCompareWith, VariableCollection variables, VariableCollection variablesToCompare)
		{
			// The test is symmetric: this side's variable against the other's text, or this side's
			// text against the other's variable.
			if ((!string.IsNullOrEmpty(this.ExpressionVariable.Id) && !string.IsNullOrEmpty(activityToCompareWith.ExplicitExpression.ExpressionText)) ||
				(!string.IsNullOrEmpty(this.ExplicitExpression.ExpressionText) && !string.IsNullOrEmpty(activityToCompareWith.ExpressionVariable.Id)))
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.CompareComplexProperty_XmlExpression), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
			else
			{
				// When one side has empty text here, nothing is added for the explicit expression
				// details.
				if (!string.IsNullOrEmpty(this.ExplicitExpression.ExpressionText) && !string.IsNullOrEmpty(activityToCompareWith.ExplicitExpression.ExpressionText))
				{
					this.ExplicitExpression.CompareWith(ref properties, activityToCompareWith.ExplicitExpression, variables, variablesToCompare);
				}
			}
		}

		/// <summary>
		/// Called only for an explicit expression. A source is required either as SourcePath or as
		/// a SourceVariable id, and the schema checks apply only when UseSchema is set.
		/// </summary>
		private void ValidateExplicitExpression(ArrayList errorsList)
		{
			if (string.IsNullOrWhiteSpace(this.ExplicitExpression.SourcePath) && string.IsNullOrWhiteSpace(this.ExplicitExpression.SourceVariable.Id))
			{
				string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityExpressionPathNull), this.Identity.Name);
				errorsList.Add(msg);
			}

			// With UseSchema false, blank namespace bindings and a missing schema are accepted.
			if (this.ExplicitExpression.UseSchema)
			{
				if (string.IsNullOrWhiteSpace(this.ExplicitExpression.NamespaceBindings))
				{
					string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityExpressionnamespaceNull), this.Identity.Name);
					errorsList.Add(msg);
				}

				// A schema is satisfied by either inline SchemaText or a SchemaVariable id; the
				// error is added only when both are blank.
				if (string.IsNullOrWhiteSpace(this.ExplicitExpression.SchemaText) && string.IsNullOrWhiteSpace(this.ExplicitExpression.SchemaVariable.Id))
				{
					string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityExpressionSchemaLocationNull), this.Identity.Name);
					errorsList.Add(msg);
				}
			}
		}

		/// <summary>
		/// Add needs a value from text or a variable, plus an item name unless the value type is
		/// SourceValueAsXml. Modify needs a value unless the type is SourceValueAsXml. Any action
		/// other than Add with the AttributeValue type needs an item name. Example: Modify with
		/// AttributeValue, a blank name and no value adds ValueTextNull and then ValueNull.
		/// </summary>
		private void ValidateValue(ArrayList errorsList)
		{
			// The enum values are cast to int and compared with the short property.
			if (this.ActionType == (int)XmlNodeActionTypes.Add)
			{
				if (this.ValueType != (int)XmlOutputAction.SourceValueAsXml)
				{
					if (string.IsNullOrWhiteSpace(this.ValueName))
					{
						string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityValueNull), this.Identity.Name);
						errorsList.Add(msg);
					}
				}

				// Unlike Modify, Add requires a value even when the value type is
				// SourceValueAsXml.
				if (string.IsNullOrWhiteSpace(this.ValueText) && string.IsNullOrWhiteSpace(this.ValueVariable.Id))
				{
					string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityValueTextNull), this.Identity.Name);
					errorsList.Add(msg);
				}
			}

			if (this.ActionType == (int)XmlNodeActionTypes.Modify)
			{
				if (this.ValueType != (int)XmlOutputAction.SourceValueAsXml)
				{
					if (string.IsNullOrWhiteSpace(this.ValueText) && string.IsNullOrWhiteSpace(this.ValueVariable.Id))
					{
						string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityValueTextNull), this.Identity.Name);
						errorsList.Add(msg);
					}
				}
			}

			// Add is excluded because, for AttributeValue, the Add block has already reported a
			// blank name; without the exclusion the same ValueNull error would be added twice.
			if (this.ActionType != (int)XmlNodeActionTypes.Add && this.ValueType == (int)XmlOutputAction.AttributeValue)
			{
				if (string.IsNullOrWhiteSpace(this.ValueName))
				{
					string msg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.XmlActivityValueNull), this.Identity.Name);
					errorsList.Add(msg);
				}
			}
		}

		/// <summary>
		/// Only Add and Modify get their own labels; every other code, including out-of-range
		/// values, is shown as Clear.
		/// </summary>
		private string GetActionTypeAsString()
		{
			if (ActionType == (int)XmlNodeActionTypes.Add)
			{
				return Strings.GetString(StringName.XmlNodeActionTypesOptionAdd);
			}
			else if (ActionType == (int)XmlNodeActionTypes.Modify)
			{
				return Strings.GetString(StringName.XmlNodeActionTypesOptionModify);
			}
			else
            {
				return Strings.GetString(StringName.XmlNodeActionTypesOptionClear); 
			}
		}

		/// <summary>
		/// Any value type other than CurrentNode or AttributeValue, including unknown codes, is
		/// shown with the value-as-XML label.
		/// </summary>
		private string GetValueTypeAsString()
		{
			if (this.ValueType == (int)XmlOutputAction.CurrentNode)
			{
				return Strings.GetString(StringName.XmlNodeActionOnTypesCurrentNode);
			}
			else if (ValueType == (int)XmlOutputAction.AttributeValue)
			{
				return Strings.GetString(StringName.XmlNodeActionOnTypesAttributeValue);
			}
			else
			{
				return Strings.GetString(StringName.XmlNodeActionOnTypesValueAsXml);
			}
		}
	}
}
