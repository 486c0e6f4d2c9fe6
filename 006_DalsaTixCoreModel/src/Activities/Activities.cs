using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Properties;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Activities
{
	/// <summary>
	/// Holds counts of activities for five service-level statuses, each as an individual count and
	/// a combined count.
	/// </summary>
	[DataContract]
	public class SlaActivityOverview
	{
		[DataMember]
		public int SlaStatus1IndividualActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus2IndividualActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus3IndividualActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus4IndividualActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus5IndividualActivityCount
		{
			get;
			set;
		}
		[DataMember]
		public int SlaStatus1CombinedActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus2CombinedActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus3CombinedActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus4CombinedActivityCount
		{
			get;
			set;
		}

		[DataMember]
		public int SlaStatus5CombinedActivityCount
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Describes one activity field, with its value and an optional operator, for updating or
	/// filtering activities.
	/// </summary>
	[DataContract]
	public class ActivityFieldValue
	{
		/// <summary>
		/// Kept so JSON deserialization can create the object before setting properties.
		/// </summary>
		public ActivityFieldValue()
		{
			// For Json Convertion
		}

		/// <summary>
		/// Construct a new ActivityFieldValue object.
		/// </summary>
		/// <param name="fieldType">The type of field.</param>
		/// <param name="fieldValue">The value of the field to be updated.</param>
		/// <param name="metaDataFieldName">Name of metadata field.</param>
		public ActivityFieldValue(ActivityStandardField fieldType, object fieldValue, string metaDataFieldName = "")
		{
			// MetaDataFieldName defaults to an empty string, and OperatorValue keeps the enum's
			// default value.
			this.FieldType = fieldType;
			this.FieldValue = fieldValue;
			this.MetaDataFieldName = metaDataFieldName;
		}

		/// <summary>
		/// Construct a new ActivityFieldValue object.
		/// </summary>
		/// <param name="fieldType">The type of field.</param>
		/// <param name="fieldValue">The value of the field to be updated.</param>
		/// <param name="metaDataFieldName">Name of metadata field.</param>
		/// <param name="operatorValue">The operator.</param>
		public ActivityFieldValue(ActivityStandardField fieldType, object fieldValue, string metaDataFieldName, OperatorType operatorValue)
		{
			this.FieldType = fieldType;
			this.FieldValue = fieldValue;
			this.MetaDataFieldName = metaDataFieldName;
			this.OperatorValue = operatorValue;
		}

		/// <summary>
		/// Gets or sets the type of Field that is to be updated.
		/// </summary>
		[DataMember]
		public ActivityStandardField FieldType { get; set; }

		/// <summary>
		/// Gets or sets the name of the metadata field.
		/// </summary>
		[DataMember]
		public string MetaDataFieldName { get; set; }

		/// <summary>
		/// Gets or sets the value of the field.
		/// </summary>
		[DataMember]
		public object FieldValue { get; set; }

		[DataMember]
		public OperatorType OperatorValue { get; set; }
	}

    /// <summary>
    /// Holds a saved activity's status, its variables and the time spent on it. SavedVariables
    /// carries the same data as XML text.
    /// </summary>
    [DataContract]
    public class SavedActivity
	{
		private LiveActivityStatus activityStatus;
		private string savedVariables;

		/// <summary>
		/// Construct a new default SavedActivity object.
		/// </summary>
		public SavedActivity()
		{
		}

		/// <summary>
		/// Construct a new SavedActivity object with values.
		/// </summary>
		public SavedActivity(LiveActivityStatus activityStatus, string savedVariables, long actualTimeSpent, long workingTimeSpent, InputOutputVariables variables)
		{
			this.ActivityStatus = activityStatus;
			// Both casts are unchecked, so values above int.MaxValue wrap. For example, 3000000000
			// becomes -1294967296.
			this.ActualTimeSpentInSeconds = (int)actualTimeSpent;
			this.WorkingTimeSpentInSeconds = (int)workingTimeSpent;
			this.InputOutputVariables = variables;
			this.savedVariables = savedVariables;
		}

		/// <summary>
		/// Gets or sets the Activity status.
		/// </summary>
		[DataMember]
		public LiveActivityStatus ActivityStatus
		{
			get { return this.activityStatus; }
			set { this.activityStatus = value; }
		}

		/// <summary>
		/// Gets or sets the Saved Variables (this is saved in the form of Xml Data).
		/// </summary>
		[DataMember]
		public string SavedVariables
		{
			get { return this.savedVariables; }
			set { this.savedVariables = value; }
		}

		/// <summary>
		/// Gets or sets the Input/Output Variables for the particular Saved Activity.
		/// </summary>
		[DataMember]
		public InputOutputVariables InputOutputVariables { get; set; }

		/// <summary>
		/// Gets or sets the Actual Time spent in seconds for this Activity.
		/// </summary>
		[DataMember]
		public int ActualTimeSpentInSeconds { get; set; }

		/// <summary>
		/// Gets or sets the Working Time spent in seconds for this Activity.
		/// </summary>
		[DataMember]
		public int WorkingTimeSpentInSeconds { get; set; }

		/// <summary>
		/// This method sets saved activity data from the Xml which is contained by the SavedVariables property.
		/// </summary>
		public void SetSavedActivityDataFromXml()
		{
			if (!string.IsNullOrEmpty(this.SavedVariables))
			{
				XmlDocument xmlSavedActivity = new XmlDocument();
				// Loading with no resolver means any DTD or external reference in the stored text
				// is not fetched while the XML is parsed.
				xmlSavedActivity.XmlResolver = null;
				XmlDeclaration xmlDeclaration = xmlSavedActivity.CreateXmlDeclaration("1.0", null, null);
				xmlSavedActivity.AppendChild(xmlDeclaration);
				xmlSavedActivity.InnerXml = this.SavedVariables;
				// SavedVariables must have a "savedactivity" root. If it is missing, xmlNode is
				// null and the next SelectSingleNode call throws a NullReferenceException.
				XPathNavigator xmlNode = xmlSavedActivity.CreateNavigator().SelectSingleNode("savedactivity");
				XPathNavigator inputOutputVarsNode = xmlNode.SelectSingleNode("inputoutputvariables");

				if (inputOutputVarsNode != null)
				{
					XPathNavigator inputXmlNode = inputOutputVarsNode.SelectSingleNode("inputvariables");
					XPathNavigator outputXmlNode = inputOutputVarsNode.SelectSingleNode("outputvariables");

					if (inputXmlNode != null)
					{
						// Each "variable" element must contain "varid", "vartype" and "varvalue",
						// and "vartype" must parse as an integer. Otherwise the loop throws part
						// way through, and nothing already read is applied.
						XPathNodeIterator variableIterator = inputXmlNode.Select("variable");
						VariableCollection variableCollection = new VariableCollection();

						while (variableIterator.MoveNext())
						{
							Variable variable = new Variable();

							XPathNavigator varIdNode = variableIterator.Current.SelectSingleNode("varid");
							variable.Identity.Id = varIdNode.Value;

							XPathNavigator varType = variableIterator.Current.SelectSingleNode("vartype");
							variable.VariableType = (Enumerations.VariableType)varType.ValueAsInt;

							XPathNavigator varValue = variableIterator.Current.SelectSingleNode("varvalue");
							variable.Value = varValue.Value;

							variableCollection.Add(variable);
						}

						// Existing input variables keep their collection object and only take the
						// parsed values. Otherwise the parsed collection becomes the inputs of the
						// InputOutputVariables object, which is created only when there is none.
						if (this.InputOutputVariables != null && this.InputOutputVariables.InputVariables != null)
						{
							this.InputOutputVariables.InputVariables.UpdateVariableValues(variableCollection);
						}
						else
						{
							if (this.InputOutputVariables == null)
							{
								this.InputOutputVariables = new InputOutputVariables();
							}
							this.InputOutputVariables.InputVariables = new VariableCollection();
							this.InputOutputVariables.InputVariables = variableCollection;
						}
					}

					if (outputXmlNode != null)
					{
						XPathNodeIterator variableIterator = outputXmlNode.Select("variable");
						VariableCollection variableCollection = new VariableCollection();

						while (variableIterator.MoveNext())
						{
							Variable variable = new Variable();

							XPathNavigator varIdNode = variableIterator.Current.SelectSingleNode("varid");
							variable.Identity.Id = varIdNode.Value;

							XPathNavigator varType = variableIterator.Current.SelectSingleNode("vartype");
							variable.VariableType = (Enumerations.VariableType)varType.ValueAsInt;

							XPathNavigator varValue = variableIterator.Current.SelectSingleNode("varvalue");
							variable.Value = varValue.Value;

							variableCollection.Add(variable);
						}

						// This runs after the input branch, so the object it may have just created
						// is reused here rather than replaced.
						if (this.InputOutputVariables != null && this.InputOutputVariables.OutputVariables != null)
						{
							this.InputOutputVariables.OutputVariables.UpdateVariableValues(variableCollection);
						}
						else
						{
                            if (this.InputOutputVariables == null)
                            {
                                this.InputOutputVariables = new InputOutputVariables();                                
                            }
                            this.InputOutputVariables.OutputVariables = new VariableCollection();
							this.InputOutputVariables.OutputVariables = variableCollection;
						}
					}
				}

				// "actualtime" and "workingtime" are required. They are read as long and cast
				// unchecked to int, so 2147483648 becomes -2147483648.
				XPathNavigator actualTimeNode = xmlNode.SelectSingleNode("actualtime");
				this.ActualTimeSpentInSeconds = (int)actualTimeNode.ValueAsLong;

				XPathNavigator workingTimeNode = xmlNode.SelectSingleNode("workingtime");
				this.WorkingTimeSpentInSeconds = (int)workingTimeNode.ValueAsLong;
			}
		}

		/// <summary>
		/// This method gets saved activity as Xml data (in the form of a string which is then stored in the SavedVariables property).
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
		public void GetSavedActivityAsXml()
		{
			// This writes the layout that SetSavedActivityDataFromXml reads back. Element names
			// and nesting must stay in step with that method.
			XmlDocument xmlSaveActivityV1 = new XmlDocument();
			XmlElement saveActivityNode = xmlSaveActivityV1.CreateElement("savedactivity");

			XmlElement inputOutputVariables = xmlSaveActivityV1.CreateElement("inputoutputvariables");

			XmlElement inputVarsNode = xmlSaveActivityV1.CreateElement("inputvariables");

			XmlElement outputVarsNode = xmlSaveActivityV1.CreateElement("outputvariables");

			// When InputOutputVariables is null, the empty "inputvariables" and "outputvariables"
			// elements are still written below. The reader then simply finds no variables.
			if (this.InputOutputVariables != null)
			{
				if (this.InputOutputVariables.InputVariables != null && this.InputOutputVariables.InputVariables.Count > 0)
				{
					foreach (Variable variable in this.InputOutputVariables.InputVariables)
					{
						XmlElement varNode = xmlSaveActivityV1.CreateElement("variable");

						XmlElement varIdNode = xmlSaveActivityV1.CreateElement("varid");
						varIdNode.InnerText = variable.Identity.Id;

						XmlElement varTypeNode = xmlSaveActivityV1.CreateElement("vartype");
						// The type is written as its Int16 number in invariant culture. The reader
						// parses it back with ValueAsInt.
						varTypeNode.InnerText = Convert.ToString((Int16)variable.VariableType, CultureInfo.InvariantCulture);

						XmlElement varValueNode = xmlSaveActivityV1.CreateElement("varvalue");

						varValueNode.InnerText = GetVariableValue(variable);

						varNode.AppendChild(varIdNode);
						varNode.AppendChild(varTypeNode);
						varNode.AppendChild(varValueNode);
						inputVarsNode.AppendChild(varNode);
					}
				}

				if (this.InputOutputVariables.OutputVariables != null && this.InputOutputVariables.OutputVariables.Count > 0)
				{
					foreach (Variable variable in this.InputOutputVariables.OutputVariables)
					{
						XmlElement varNode = xmlSaveActivityV1.CreateElement("variable");

						XmlElement varIdNode = xmlSaveActivityV1.CreateElement("varid");
						varIdNode.InnerText = variable.Identity.Id;

						XmlElement varTypeNode = xmlSaveActivityV1.CreateElement("vartype");
						varTypeNode.InnerText = Convert.ToString((Int16)variable.VariableType, CultureInfo.InvariantCulture);

						XmlElement varValueNode = xmlSaveActivityV1.CreateElement("varvalue");

						varValueNode.InnerText = GetVariableValue(variable);

						varNode.AppendChild(varIdNode);
						varNode.AppendChild(varTypeNode);
						varNode.AppendChild(varValueNode);
						outputVarsNode.AppendChild(varNode);
					}
				}
			}

			// Both lists are always written, even when empty, so the layout does not depend on
			// which variables exist.
			inputOutputVariables.AppendChild(inputVarsNode);
			inputOutputVariables.AppendChild(outputVarsNode);

			XmlElement actualTimeNode = xmlSaveActivityV1.CreateElement("actualtime");
			actualTimeNode.InnerText = this.ActualTimeSpentInSeconds.ToString(CultureInfo.InvariantCulture);

			XmlElement workingTimeNode = xmlSaveActivityV1.CreateElement("workingtime");
			workingTimeNode.InnerText = this.WorkingTimeSpentInSeconds.ToString(CultureInfo.InvariantCulture);

			saveActivityNode.AppendChild(inputOutputVariables);
			saveActivityNode.AppendChild(actualTimeNode);
			saveActivityNode.AppendChild(workingTimeNode);

			xmlSaveActivityV1.AppendChild(saveActivityNode);

			// The result is stored, not returned. A later SetSavedActivityDataFromXml call on the
			// same object reads this text.
			this.SavedVariables = xmlSaveActivityV1.OuterXml;
		}

		/// <summary>
		/// This formats a value as culture-independent text, so a save and a load on servers with
		/// different cultures agree.
		/// </summary>
		private string GetVariableValue(Variable variable)
		{
			switch (variable.VariableType)
			{
				case Enumerations.VariableType.Date:
				case Enumerations.VariableType.NullableDate:

					// Dates are converted to universal time in the universal sortable format
					// before storing, so the stored text has no local offset or culture.
					return VariableConverter.ConvertToUniversalTime(VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false), VariableDateFormat.UniversalSortableDateFormat) as string;
				case Enumerations.VariableType.Bool:

					// Convert.ToString(true) gives "True". Lowercasing stores "true" or "false",
					// the XML boolean form.
					return Convert.ToString(variable.Value, CultureInfo.InvariantCulture).ToLowerInvariant();
			}

			return Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Class containing Score Filter info, used in project list and document list.
	/// </summary>
	[DataContract]
	public class ScoreFilterInfo
	{
		/// <summary>
		/// Gets or sets the score value.
		/// </summary>
		[DataMember]
		public int Value { get; set; }

		/// <summary>
		/// Gets or sets the operator.
		/// </summary>
		/// <value>
		/// The operator.
		/// </value>
		[DataMember]
		public OperatorType Operator { get; set; }
	}

	/// <summary>
	/// Collection class for <see cref="ScoreFilterInfo"/>.
	/// </summary>
	[CollectionDataContract]
	public class ScoreFilterInfoCollection : BaseCollection<ScoreFilterInfo>
	{
	}

    /// <summary>
    /// A script activity node. Its script is checked by the .NET integration service, exported with
    /// a fixed VBSCRIPT prog id, and compared case-insensitively.
    /// </summary>
    [DataContract]
    public class ScriptActivity : ActivityNode, IXmlConvertible
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptActivity"/> class.
		/// </summary>
		public ScriptActivity()
		{
			// This constructor does not create ScriptingLanguage. ConvertFromXml writes
			// ScriptingLanguage.ProgId, so that property must be set first when this constructor
			// is used.
			this.NodeType = NodeType.ScriptActivity;
			this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptActivity"/> class.
		/// </summary>
		/// <param name="process">The process.</param>
		public ScriptActivity(ProcessSummary process)
			: base(process)
		{
			this.NodeType = NodeType.ScriptActivity;
			this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
			this.ScriptingLanguage = new ScriptingLanguageIdentity();
			PreloadRunDataExchangeFunction = true;

			this.NodeColorGroup = NodeColorGroup.AutomaticGeneral;
		}
		/// <summary>
		/// Gets or sets the script.
		/// </summary>
		/// <value>
		/// The script.
		/// </value>
		[DataMember]
		public string Script { get; set; }
		/// <summary>
		/// Gets or sets the scripting language identity.
		/// </summary>
		/// <value>
		/// The scripting language identity.
		/// </value>
		[DataMember]
		public ScriptingLanguageIdentity ScriptingLanguage { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [preload run data exchange function].
		/// </summary>
		/// <value>
		///   <c>true</c> if [preload run data exchange function]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool PreloadRunDataExchangeFunction { get; set; }

		/// <summary>
		/// Fills the node with data from the database.
		/// </summary>
		public override void LoadFromRepository()
		{
			// The base node data loads first, then the repository fills the script-specific fields
			// on this instance.
			base.LoadFromRepository();

			RepositoryFactory.CreateActivityRepository().GetScriptActivity(this);
		}

		/// <summary>
		/// Saves the node to the database.
		/// </summary>
		public override void SaveToRepository()
		{
			// The base node is saved first. The identity returned for the script activity then
			// replaces this node's Identity.
			base.SaveToRepository();

			IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();
			this.Identity = activityRepository.UpdateScriptActivity(this);
		}

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <param name="errorsList">The errors list.</param>
		/// <param name="secureServerVariables">The secure server variables.</param>
		/// <param name="caseVariables">The case variables.</param>
		/// <param name="processVariables">The process variables.</param>
		/// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
		/// <param name="isSecureVariableUsedInactivity"> isSecureVariableUsedInactivity.</param>
		public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
		{
			ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

			// A null or empty script only adds an error. The integration service is not called for
			// it.
			if (string.IsNullOrEmpty(this.Script))
			{
				string errorMessage = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ERR_SCRIPT_WITH_EMPTY_BODY), this.Identity.Name);

				errorsList.Add(errorMessage);
			}
			else
			{
				using (CoreServiceChannelFactory<IDotNetIntegrationService> factory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
				{
					VBScriptValidationResult validationResult = null;

					// The service validates the script text exactly as stored here, before the
					// HTML decoding below. A null result adds no error.
					validationResult = factory.CreateChannel().ValidateVBScript(GlobalSettings.SystemSessionId, this.Script);

					if (validationResult != null && !string.IsNullOrEmpty(validationResult.ErrorMessage))
					{
						string errorMessage = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ERR_INVALID_SCRIPT), this.Identity.Name, validationResult.LineNumber, validationResult.ErrorMessage, validationResult.CharPosition);

						errorsList.Add(errorMessage);
					}

					// Decoding writes back into Script. Each further Validate call decodes the
					// current text again.
					this.Script = DalsaTix.Common.Utilities.StringHelper.HtmlDecode(this.Script);
				}
			}
		}

		/// <summary>
		/// Converts to xml. Fills the specified XML node with node-specific data.
		/// </summary>
		/// <param name="existingXmlData">The existing XML data.</param>
		/// <param name="options">The options used for export.</param>
		/// <returns>The updated XML data with new data added for this node.</returns>
		public override XmlData ConvertToXml(XmlData existingXmlData, Object options)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

			// options must be a ProcessExportOptions. Any other type throws InvalidCastException,
			// and null throws NullReferenceException.
			ProcessExportOptions exportOptions = (ProcessExportOptions)options;
			// The prog id is always exported as "VBSCRIPT", whatever ScriptingLanguage holds.
			exportOptions.ScriptProgId = "VBSCRIPT";
			// true is exported as "1" and false as "0". ConvertFromXml reads these same values.
			exportOptions.PreloadScript = Convert.ToInt16(this.PreloadRunDataExchangeFunction, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

			StringBuilder scriptCopy = new StringBuilder(this.Script);
			// The special characters are escaped on a copy, so Script itself is left unchanged.
			// These options are filled before base.ConvertToXml runs with the same options object.
			XmlConverter.FormatSpecialCharacters(scriptCopy, true);
			exportOptions.Script = scriptCopy.ToString();
			base.ConvertToXml(existingXmlData, options);

			return existingXmlData;
		}

		/// <summary>
		/// Initializes data from the process artefacts Xml document.
		/// </summary>
		/// <param name="xmlData">The xml data.</param>
		/// <param name="converterFilter">converterFilter is applied to exclude objects/properties from conversion</param>
		/// <returns><code>null</code> since activity node does not have any child objects.</returns>
		public override Object ConvertFromXml(XmlData xmlData, Object converterFilter)
		{
			// The base conversion runs before xmlData is checked for null.
			base.ConvertFromXml(xmlData, converterFilter);
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			// Requires "activitydata" with "script", "scriptprogid" and "preloadscript" children.
			// A missing one throws a NullReferenceException.
			XPathNavigator xmlActivityDataNode = xmlData.XmlNode.SelectSingleNode("activitydata");

			StringBuilder scriptCopy = new StringBuilder(xmlActivityDataNode.SelectSingleNode("script").Value);
			// This reverses the escaping applied in ConvertToXml.
			XmlConverter.FormatSpecialCharacters(scriptCopy, false);
			this.Script = scriptCopy.ToString();
			XPathNavigator XmlScriptProgId = xmlActivityDataNode.SelectSingleNode("scriptprogid");
			this.ScriptingLanguage.ProgId = XmlScriptProgId.Value;
			// Only the value 1 turns preloading on. Any other integer turns it off, and
			// non-numeric text throws FormatException.
			if (Convert.ToInt32(xmlActivityDataNode.SelectSingleNode("preloadscript").Value, CultureInfo.InvariantCulture) == 1)
			{
				this.PreloadRunDataExchangeFunction = true;
			}
			else
			{
				this.PreloadRunDataExchangeFunction = false;
			}

			return null;
		}

		/// <summary>
		/// Compare Activity node with the latest live activity
		/// </summary>
		/// <param name="nodeCompareInfo">Node comparison information.</param>
		/// <returns>Artefact Compare Result.</returns>
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
			ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
			ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

			ArtefactCompareResult returnResult = base.CompareWith(nodeCompareInfo);

			// Equal DesignTimeType is taken to mean the other node is also a ScriptActivity.
			// Script must be non-null on this node.
			if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
			{
				ScriptActivity scriptActivityToCompareWith = nodeCompareInfo.NodeToCompareWith as ScriptActivity;

				// The comparison ignores case, so an edit that only changes letter case is not
				// reported as Changed.
				if (!this.Script.Equals(scriptActivityToCompareWith.Script, StringComparison.OrdinalIgnoreCase))
				{
					returnResult.ChildArtefacts.AddComplexComparisonProperty(
						Agility.Common.Strings.GetString(Agility.Common.StringName.ScrCategoryProperties),
						ArtefactCompareResultStatus.Changed,
						nodeCompareInfo.Version,
						nodeCompareInfo.VersionToCompareWith);
				}
			}

			return returnResult;
		}
	}
}
