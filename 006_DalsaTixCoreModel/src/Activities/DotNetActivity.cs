/*
 * Models a workflow node that calls a method in a .NET assembly. It holds the assembly, class and
 * method names plus a parameter-mapping XML string that describes the call's parameters. Loading,
 * saving, importing and exporting all pass through that string: the repository methods deserialize
 * it into the DotNet parameters object graph, adjust members for particular class and method
 * names, and write it back with ConvertParametersToXml. ConvertFromXml and ConvertToXml move the
 * same fields to and from a dotnetactivity element, and GetDotNetNodeType classifies the node for
 * export from its class and method names. Validate, CompareWith and
 * SeparateInputAndOutputVariables read the mapping to report configuration errors, differences
 * between versions, and which input variables are really outputs.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Integration.Restful;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Validations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using System.Xml.Linq;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.Activities
{
	/// <summary>
	/// Class is used to manage .Net Assembly activities.
	/// </summary>
	[DataContract]
	public class DotNetActivity : ActivityNode, IXmlConvertible
	{
		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public DotNetActivity()
		{
			// Marks the node as a .NET activity in the automatic .NET color group; the
			// process-taking constructor repeats these two assignments after its base call, so
			// both ways of building the node end in the same state.
			NodeType = NodeType.DotNetActivity;
			NodeColorGroup = NodeColorGroup.AutomaticDotNet;
		}

		#endregion Constructor
		#region Constructor

		/// <summary>
		/// Overloaded Constructor
		/// </summary>
		/// <param name="process">ProcessName</param>

		public DotNetActivity(ProcessSummary process)
			: base(process)
		{
			// Same node type and color group as the parameterless constructor, assigned after the
			// base constructor has run with the process.
			NodeType = NodeType.DotNetActivity;
			NodeColorGroup = NodeColorGroup.AutomaticDotNet;
		}

		/// <summary>
		/// Chains to the process constructor, then optionally presets the node as one of two
		/// built-in server methods. When both flags are true only the expression-node preset
		/// applies, because that branch returns early. When neither flag is set the node keeps no
		/// assembly, class or method.
		/// </summary>
		public DotNetActivity(ProcessSummary process, bool customExpressionNode, bool customComplexVariableNode) : this(process)
		{
			if (customExpressionNode)
			{
				// BuildProperties fills the assembly fields and the default automatic-node
				// settings first; the class name, method name and design-time type assigned next
				// are what distinguish the expression-node preset.
				BuildProperties(this);
				this.ClassName = "TaldeRo.Sdk.ServerService";
				this.MethodName = "ExecuteCalculationNode";
				this.DesignTimeType = 33;
				// Returning here keeps the complex-variable branch below from overwriting the
				// expression-node settings.
				return;
			}
			if (customComplexVariableNode)
			{
				// Same defaults, then UpdateJobComplexVariable on the job service;
				// SaveToRepository later recognises exactly this assembly, class and method triple
				// and writes the current process version into the mapping.
				BuildProperties(this);
				this.ClassName = "TaldeRo.Sdk.JobService";
				this.MethodName = "UpdateJobComplexVariable";
				this.DesignTimeType = 149;
			}
		}
		#endregion Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the Assembly Id for activity
		/// </summary>
		[DataMember]
		public string AssemblyId { get; set; }

		/// <summary>
		/// Gets or sets the type of the loaded assembly for activity
		/// </summary>
		[DataMember]
		public short AssemblyLoadType { get; set; }

		/// <summary>
		/// Gets or sets the assembly name for activity
		/// </summary>
		[DataMember]
		public string AssemblyName { get; set; }

		/// <summary>
		/// Gets or sets the class name for activity
		/// </summary>
		[DataMember]
		public string ClassName { get; set; }

		/// <summary>
		/// Gets or sets the method name.
		/// </summary>
		[DataMember]
		public string MethodName { get; set; }

		/// <summary>
		/// Gets or sets the duplicate method number
		/// </summary>
		[DataMember]
		public short DuplicateMethodNo { get; set; }

		/// <summary>
		/// Gets or sets the number of parameters
		/// </summary>
		[DataMember]
		public short NumberOfParameters { get; set; }

		/// <summary>
		/// Gets or sets the parameter mapping xml
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "XML is a technology platform")]
		public string ParamsMappingXML { get; set; }

		/// <summary>
		/// To Get or set the value of assembly dotnet version, to know that assembly is built for which .Net version 
		/// </summary>
		[DataMember]
		public decimal? AssemblyDotNetVersion { get; set; }
		#endregion Properties

		#region Methods
		/// <summary>
		/// Initializes activity settings for dotNet Node
		/// </summary>
		/// <param name="nodeType">NodeType</param>
		public void InitializeActivitySettings(NodeType nodeType)
		{
			// Only the CCMCompose and CCMDistribute node types get a settings object, each of its
			// own configuration type; any other node type leaves ActivitySettings unchanged.
			// CompareWith casts ActivitySettings to these same two types, so the node type and the
			// settings type must agree.
			if (nodeType == NodeType.CCMCompose)
			{
				this.ActivitySettings = new CCMComposeActivityConfiguration();
			}
			else if (nodeType == NodeType.CCMDistribute)
			{
				this.ActivitySettings = new CCMDistributeActivityConfiguration();
			}
		}
		/// <summary>
		/// Load the DataObject from the Repository
		/// </summary>
		public override void LoadFromRepository()
		{
			// The base load runs first so the shared node data is present. The repository call
			// then fills the .NET-specific fields of this instance, and every fix-up below depends
			// on MethodName, ClassName, AssemblyName and ParamsMappingXML having been loaded by
			// it.
			base.LoadFromRepository();

			RepositoryFactory.CreateActivityRepository().GetDotNetActivity(this);
			// AddItem2 and AddItem3 of the SDK integration service get the load-time form of their
			// metadata (isSave false). This rewrites field-data XML values as JSON, while
			// SaveToRepository calls the same helper with true to strip empty metadata entries
			// instead.
			if (this.MethodName == "AddItem2" || this.MethodName == "AddItem3")
			{
				if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && this.AssemblyName == "TaldeRo.Sdk.dll")
				{
					this.ModifyParamMappingForSharepointNode(false);
				}
			}

			// For ExecuteRestfulWebService2 the mapping is deserialized, its certificate password
			// is passed through the decrypt helper with the global security key, and the result is
			// serialized back. SaveToRepository calls the matching encrypt helper for this same
			// method name, so the two method-name checks must stay paired.
			if (this.MethodName == "ExecuteRestfulWebService2")
			{
				parameters parameterEntity;
				using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
				{
					using (XmlTextReader xmlReader = new XmlTextReader(stringReader))
					{
						// XmlSerializer maps the mapping string onto the parameters type;
						// malformed XML makes Deserialize throw, and the load then fails after the
						// base and repository data are already in place.
						var xmlSerializer = new XmlSerializer(typeof(parameters));
						parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
					}
				}

				RestfulServiceHelper.DecryptRestfulActivityCertificatePassword(parameterEntity, GlobalSettings.SecurityKey);
				this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);
			}
		}

		/// <summary>
		/// Save the DataObject into the Repository
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
		public override void SaveToRepository()
		{
			// The base save runs before any mapping change, and the .NET record is added last, so
			// the repository receives the upgraded ParamsMappingXML and MethodName produced below.
			// Exactly one branch runs, tested in this order: CCM node types, rule-bearing methods,
			// the robot assembly, SendEmail, the complex-variable method, then the remaining
			// fix-ups.
			base.SaveToRepository();

			var activityRepository = RepositoryFactory.CreateActivityRepository();
			// CCMCompose and CCMDistribute nodes store only their standard activity variables and
			// return before AddDotNetActivity, so Identity is not replaced for them.
			if (this.NodeType == NodeType.CCMCompose || this.NodeType == NodeType.CCMDistribute)
			{
				activityRepository.AddStandardActivityVariables(this);
				return;
			}
			else if (this.MethodName == "UpdateJobCustomerData" || this.MethodName == "FindDocuments2" || RestfulServiceHelper.IsExecuteRestfulServiceMethod(this.MethodName))
			{
				// UpdateJobCustomerData, FindDocuments2 and every method the REST helper
				// recognises carry rules or settings inside the mapping. The mapping is
				// deserialized once, changed by the matching sub-branch, and serialized back at
				// the end of this block.
				parameters parameterEntity;

				XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));

				using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
				{
					XmlTextReader xmlReader = new XmlTextReader(stringReader);
					parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
				}

				// Customer-data nodes get their supporting-info rule script converted to the new
				// rule format.
				if (this.MethodName == "UpdateJobCustomerData")
				{
					ValidateSupportingInfoRuleAndUpgrade(parameterEntity);
				}
				else if (RestfulServiceHelper.IsExecuteRestfulServiceMethod(this.MethodName))
				{
					// REST methods have their parameters upgraded by the rule parser. Only
					// ExecuteRestfulWebService2 also has its certificate password encrypted,
					// mirroring the decryption in LoadFromRepository.
					ConditionRuleParser ruleParser = new ConditionRuleParser();
					ruleParser.UpgradeRestServiceParameters(parameterEntity);

					if (this.MethodName == "ExecuteRestfulWebService2")
					{
						RestfulServiceHelper.EncryptRestfulActivityCertificatePassword(parameterEntity, GlobalSettings.SecurityKey);
					}
				}
				else
				{
					// The case left here is FindDocuments2: its rules are converted and the method
					// is renamed FindDocuments3. A node saved once is therefore stored under the
					// new name and takes a different branch on its next save.
					ConditionRuleParser ruleParser = new ConditionRuleParser();
					ruleParser.ValidateRuleAndConvertToNewFormat(parameterEntity);
					this.MethodName = "FindDocuments3";
				}

				// Serializing through ConvertParametersToXml also drops the xsd and xsi namespace
				// attributes that XmlSerializer adds.
				this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);
			}
			else if (this.AssemblyName == "KapowRobot" && this.ClassName.Contains("DalsaTix.Integration.Kapow.Robot"))
			{
				// For the robot assembly whose class name contains the robot class, the mapping
				// may gain handler parameters, and the method becomes ExecuteRobot or
				// ExecuteRobot3 depending on the AddToQueue setting.
				this.UpdateExecuteRobotParamMappings();
			}
			else if (this.AssemblyName == "TaldeRo.Sdk.dll" && this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "SendEmail")
			{
				// A SendEmail node of the SDK server service is renamed SendEmail3, and its
				// mapping is rewritten by the rule parser's email update.
				this.ValidateEmailAndUpgrade();
			}
			else if (this.AssemblyName == "TaldeRo.Sdk.dll" && this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "UpdateJobComplexVariable")
			{
				// The complex-variable node gets the current process version written into the
				// CurrentProcessIdentity member of its mapping.
				this.UpdateLatestProccessIdentityVersion();
			}
			else
			{
				// For all other nodes, AddItem2 and AddItem3 first strip empty metadata (isSave
				// true), then one of the data-list, business-rule or calculation fix-ups runs.
				if (this.MethodName == "AddItem2" || this.MethodName == "AddItem3")
				{
					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && this.AssemblyName == "TaldeRo.Sdk.dll")
					{
						this.ModifyParamMappingForSharepointNode(true);
					}
				}
				if (this.MethodName == "UpdateDataObjectListVariable" || this.MethodName == "GetDataObjectListVariableRows")
				{
					// The data-list and business-rule fix-ups run only while the node is being
					// imported or upgraded; a normal save leaves those mappings as they are.
					if (this.IsImportOrUpgrade)
					{
						this.ModifyParamMappingsForDataListNode();
					}
				}
				else if (this.MethodName == "EvaluateBusinessRule3")
				{
					if (this.IsImportOrUpgrade)
					{
						this.ModifyParamMappingsForBusinessRuleNode();
					}
				}
				else
				{
					// Called for every remaining method, but it changes the mapping only for
					// ExecuteCalculationNode of the SDK server service and returns without effect
					// otherwise.
					this.ModifyParamMappingForCalculationNode();
				}
			}
			// AddDotNetActivity returns the identity under which the record was stored, and it
			// replaces this node's Identity.
			this.Identity = activityRepository.AddDotNetActivity(this);
		}

		/// <summary>
		/// Converts from an xml format to a DotNet Activity.
		/// </summary>
		/// <param name="xmlData">The Xml Data.</param>
		/// <param name="converterFilter">The severity level.</param>
		/// <returns>null</returns>
		public override object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			base.ConvertFromXml(xmlData, converterFilter);
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
			// The dotnetactivity element must exist under activitydata/dotnet. If any of the three
			// steps is missing, SelectSingleNode returns null and the next call throws.
			XPathNavigator nodeNavigator = xmlData.XmlNode.SelectSingleNode("activitydata").SelectSingleNode("dotnet").SelectSingleNode("dotnetactivity");

			//Assemblyid
			XPathNavigator assemblyIdNavigator = nodeNavigator.SelectSingleNode("assemblyid");
			// Each child element is optional; a missing one leaves the current property value
			// unchanged, so values set at construction survive an import of partial XML.
			if (assemblyIdNavigator != null)
			{
				AssemblyId = assemblyIdNavigator.Value;
			}

			//Assemblyname
			XPathNavigator assemblyNameNavigator = nodeNavigator.SelectSingleNode("assemblyname");
			if (assemblyNameNavigator != null)
			{
				AssemblyName = assemblyNameNavigator.Value;
			}

			//Classname
			XPathNavigator classNameNavigator = nodeNavigator.SelectSingleNode("classname");
			if (classNameNavigator != null)
			{
				ClassName = classNameNavigator.Value;
			}

			//duplicatemethodno
			XPathNavigator duplicateMethodNoNavigator = nodeNavigator.SelectSingleNode("duplicatemethodno");
			if (duplicateMethodNoNavigator != null)
			{
				// Numeric elements are parsed in the invariant culture; text that is not a number
				// throws FormatException, and a number outside the Int16 range throws
				// OverflowException.
				DuplicateMethodNo = Convert.ToInt16(duplicateMethodNoNavigator.Value, CultureInfo.InvariantCulture);
			}

			//assemblyloadtype
			XPathNavigator assemblyLoadTypeNavigator = nodeNavigator.SelectSingleNode("assemblyloadtype");
			if (assemblyLoadTypeNavigator != null)
			{
				AssemblyLoadType = Convert.ToInt16(assemblyLoadTypeNavigator.Value, CultureInfo.InvariantCulture);
			}

			//methodname
			XPathNavigator methodNameNavigator = nodeNavigator.SelectSingleNode("methodname");

			if (methodNameNavigator != null)
			{
				MethodName = methodNameNavigator.Value;
			}

			//paramsmappingxmltag
			XPathNavigator paramsMappingXmlTagNavigator = nodeNavigator.SelectSingleNode("paramsmappingxmltag");
			if (paramsMappingXmlTagNavigator != null)
			{
				// The mapping travels as the element's text value and is passed through
				// XmlConverter.ConvertInvalidFormattedXmlIfRequired before it is stored.
				ParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(paramsMappingXmlTagNavigator.Value); ;
			}

			//AssemblyVersion
			XPathNavigator assemblyVersionNavigator = nodeNavigator.SelectSingleNode("assemblydotnetversion");
			if (assemblyVersionNavigator != null)
			{
				// Present only when the exporter wrote it, since ConvertToXml emits
				// assemblydotnetversion only for a set value; parsed as a decimal in the invariant
				// culture, so the text 4.5 becomes 4.5m.
				AssemblyDotNetVersion = Convert.ToDecimal(assemblyVersionNavigator.Value, CultureInfo.InvariantCulture);
			}
			// The data is written into this instance, so the method returns null rather than a new
			// object.
			return null;
		}

		/// <summary>
		/// Converts from Dotnet Activity to xml
		/// </summary>
		/// <param name="existingXmlData">The Existing Xml Data.</param>
		/// <param name="options">The export options.</param>
		/// <returns>The xml data </returns>
		public override XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
			// options is cast directly, so callers must pass a ProcessExportOptions; any other
			// type throws InvalidCastException.
			ProcessExportOptions processExportOptions = (ProcessExportOptions)options;

			//create the element to hold all the record data
			XmlElement dotNetXmlElement = existingXmlData.Document.CreateElement("dotnet");

			//Create the dotnet activity element.
			if (!processExportOptions.GeneralizedExport)
			{
				// A generalized export skips the whole block, so no activity details are written,
				// but the node type classification below still runs.
				XmlElement dotNetActivityXmlElement = existingXmlData.Document.CreateElement("dotnetactivity");
				dotNetXmlElement.AppendChild(dotNetActivityXmlElement);

				XmlElement assemblyIdXmlElement = existingXmlData.Document.CreateElement("assemblyid");
				// Each field is written as element text in the invariant culture, in the order id,
				// load type, name, class, method, duplicate number, parameter count, mapping and
				// version.
				assemblyIdXmlElement.InnerText = System.Convert.ToString(this.AssemblyId, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(assemblyIdXmlElement);

				XmlElement assemblyLoadTypeXmlElement = existingXmlData.Document.CreateElement("assemblyloadtype");
				assemblyLoadTypeXmlElement.InnerText = System.Convert.ToString(this.AssemblyLoadType, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(assemblyLoadTypeXmlElement);

				XmlElement assemblyNameXmlElement = existingXmlData.Document.CreateElement("assemblyname");
				assemblyNameXmlElement.InnerText = System.Convert.ToString(this.AssemblyName, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(assemblyNameXmlElement);

				XmlElement classNameXmlElement = existingXmlData.Document.CreateElement("classname");
				classNameXmlElement.InnerText = System.Convert.ToString(this.ClassName, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(classNameXmlElement);

				XmlElement methodNameXmlElement = existingXmlData.Document.CreateElement("methodname");
				methodNameXmlElement.InnerText = System.Convert.ToString(this.MethodName, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(methodNameXmlElement);

				XmlElement duplicateMethodNoXmlElement = existingXmlData.Document.CreateElement("duplicatemethodno");
				duplicateMethodNoXmlElement.InnerText = System.Convert.ToString(this.DuplicateMethodNo, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(duplicateMethodNoXmlElement);

				XmlElement numberOfParamsXmlElement = existingXmlData.Document.CreateElement("noofparams");
				numberOfParamsXmlElement.InnerText = System.Convert.ToString(this.NumberOfParameters, CultureInfo.InvariantCulture);
				dotNetActivityXmlElement.AppendChild(numberOfParamsXmlElement);

				XmlElement paramsXmlElement = existingXmlData.Document.CreateElement("paramsmappingxmltag");
				// For process documents the mapping is inserted as child XML, so it must be
				// well-formed or setting InnerXml throws. Otherwise it is stored as escaped text,
				// the form ConvertFromXml reads back through the element's Value.
				if (processExportOptions.ProcessDocument)
				{
					paramsXmlElement.InnerXml = this.ParamsMappingXML;
				}
				else
				{
					paramsXmlElement.InnerText = this.ParamsMappingXML;
				}
				dotNetActivityXmlElement.AppendChild(paramsXmlElement);

				// The version element is written only when a value exists, matching the optional
				// read in ConvertFromXml.
				if (this.AssemblyDotNetVersion.HasValue)
				{
					XmlElement assemblyVersionXmlElement = existingXmlData.Document.CreateElement("assemblydotnetversion");
					assemblyVersionXmlElement.InnerText = System.Convert.ToString(this.AssemblyDotNetVersion, CultureInfo.InvariantCulture);
					dotNetActivityXmlElement.AppendChild(assemblyVersionXmlElement);
				}
				// The serialized element is handed on through the options object rather than
				// appended to existingXmlData.
				processExportOptions.DotNetActivityXml = dotNetActivityXmlElement.OuterXml;
			}


			// Export Required information Of Node
			GetDotNetNodeType(processExportOptions);
			// The type classification and the template lookup run before base.ConvertToXml, so the
			// options already carry DotNetActivityType, the site-detail flags and the template
			// names when it is called. DotNetActivityXml is cleared afterwards so the next
			// activity exported with the same options does not carry this one's XML.
			GetDocumentTemplatesFromStoreForDocumentCreationActivity(processExportOptions);
			base.ConvertToXml(existingXmlData, options);
			processExportOptions.DotNetActivityXml = string.Empty;

			return existingXmlData;
		}

		/// <summary>
		/// Get the Node type of Dot Net Node
		/// </summary>
		/// <param name="processExportOptions">reference of Process Export Option</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
		public void GetDotNetNodeType(ProcessExportOptions processExportOptions)
		{
			// A null options object is ignored. Otherwise the type starts as CustomActivityNode
			// and is refined only for process-document or viewer exports; every other export keeps
			// the default.
			if (processExportOptions != null)
			{
				processExportOptions.DotNetActivityType = DotNetActivityTypes.CustomActivityNode;

				// The checks below are mostly separate ifs rather than one else chain, so whenever
				// two of them match, the later assignment overwrites the earlier one.
				if (processExportOptions.ProcessDocument || processExportOptions.ProcessViewer)
				{
					// Exchange Connector Node
					if (this.ClassName == "TaldeRo.Sdk.ExchangeIntegrationService")
					{
						// Three versions of the email-attachment method share one node type.
						if (this.MethodName == "GetEmailAttachments" || this.MethodName == "GetEmailAttachments2" || this.MethodName == "GetEmailAttachments3")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.ExchangeConnectorActivityNode;
						}
					}

					//Cmis Connector Node
					if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "AddDocument2")
					{
						// The checks for this class form one else-if chain keyed on the method
						// name, so at most one of its types is assigned.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisAddDocumentActivityNode;
					}
					else if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "GetDocument")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisGetDocumentActivityNode;
					}
					else if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "UpdateMetadata")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisUpdateMetadataActivityNode;
					}
					else if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "CreateFolder")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisCreateFolderActivityNode;
					}
					else if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "CheckinDocument2")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisCheckinDocumentActivityNode;
					}
					else if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "CancelCheckout")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisCancelCheckoutActivityNode;
					}
					else if (this.ClassName == "TaldeRo.Sdk.CmisIntegrationService" && this.MethodName == "FindDocuments2")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CmisFindDocumentsActivityNode;
					}
					// The range test depends on the order of the DotNetActivityTypes enum: any
					// current type between the two named values, inclusive, sets
					// CmisSiteDetailsRequired. Whether the add-document type counts depends on
					// where it sits in that enum.
					if (processExportOptions.DotNetActivityType >= DotNetActivityTypes.CmisGetDocumentActivityNode && processExportOptions.DotNetActivityType <= DotNetActivityTypes.CmisFindDocumentsActivityNode)
					{
						processExportOptions.CmisSiteDetailsRequired = true;
					}

					//Capture Document Node Types
					if (this.ClassName == "TaldeRo.Sdk.CaptureDocumentService")
					{
						if (this.MethodName == "DeleteDocument" || this.MethodName == "DeleteFolder")
						{
							// Both delete methods of the capture document service share one node
							// type.
							processExportOptions.DotNetActivityType = DotNetActivityTypes.CaptureDocumentActivityNode;
						}
					}

					//Create Document Node Types
					if (this.ClassName == "TaldeRo.Sdk.DocumentGenerationService")
					{
						if (this.MethodName == "CreateDocument2" || this.MethodName == "CreateDocument3")
						{
							// CreateDocument2 and CreateDocument3 share one node type; only
							// CreateDocument3 is later searched for store templates.
							processExportOptions.DotNetActivityType = DotNetActivityTypes.CreateDocumentActivityNode;
						}
					}

					//Document Export Node Types
					if (this.ClassName == "TaldeRo.Sdk.ExportConnectorService" && NodeConstants.IsExecuteExportConnectorMethod(this.MethodName))
					{
						// NodeConstants.IsExecuteExportConnectorMethod decides which method names
						// count as export-connector calls.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.DocumentExportActivityNode;
					}

					//Evaluate Business Rule Node
					if (this.ClassName == "TaldeRo.Sdk.BusinessRuleService" && this.MethodName == "EvaluateBusinessRule")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.EvaluateBusinessRuleActivityNode;
					}

					//Custom Service Node
					if (this.ClassName == "TaldeRo.Sdk.CustomActivityTypeService")
					{
						if (this.MethodName == "ExecuteCustomService" || this.MethodName == "ExecuteCustomService2")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.CustomServiceActivityNode;
						}
					}

					//Send Email Node
					if (this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "SendEmail")
					{
						// SendEmail is the name that SaveToRepository renames to SendEmail3 before
						// storing.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.SendEmailActivityNode;
					}

					//Send Email Node
					if (this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "SendEmail")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.SendEmailActivityNode;
					}

					//Execute GenerativeAI Node
					if (this.ClassName == "TaldeRo.Sdk.AIService" && this.MethodName == "ExecuteGenerativeAIPrompt")
					{
						// Each of the four AI service methods maps to its own node type.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.ExecuteGenerativeAIActivityNode;
					}
					//Add Update RagNode
					if (this.ClassName == "TaldeRo.Sdk.AIService" && this.MethodName == "ExecuteAddUpdateDocsRagActivity")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.AddUpdateDocsRagActivityNode;
					}
					//RagSearch2Node
					if (this.ClassName == "TaldeRo.Sdk.AIService" && this.MethodName == "ExecuteRagSearch2")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.RagSearch2ActivityNode;
					}
					//Delete Docs From Rag Node
					if (this.ClassName == "TaldeRo.Sdk.AIService" && this.MethodName == "ExecuteDeleteDocsRagActivity")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.DeleteDocsRagActivityNode;
					}
					//Loop Node
					if (this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "ExecuteLoop")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.LoopNodeActivityNode;
					}
					//Expression Node
					if (this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "ExecuteCalculationNode")
					{
						// ExecuteCalculationNode on the server service is the method the
						// expression-node constructor preset configures.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.ExpressionNodeActivityNode;
					}

					//AutoStore Node
					if (this.ClassName == "TaldeRo.Sdk.ServerService" && this.MethodName == "ExecuteAutoStoreNode")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.AutoStoreNodeActivityNode;
					}

					//Dynamics CRM Node
					if (this.ClassName == "TaldeRo.Sdk.DynamicsCrmIntegrationService")
					{
						if (this.MethodName == "ProcessCrmNode" || this.MethodName == "GetCrmRecord")
						{
							// ProcessCrmNode and GetCrmRecord share one node type.
							processExportOptions.DotNetActivityType = DotNetActivityTypes.DynamicsCrmActivityNode;
						}
					}

					//Sharepoint Nodes
					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && this.MethodName == "CreateSite")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointCreateSiteActivityNode;
					}

					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
					{
						if (this.MethodName == "CreateFolder" || this.MethodName == "CreateFolder2")
						{
							// The create-folder, add-item, upload, move and get-document checks
							// for this class each accept several numbered method versions under
							// one node type.
							processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointCreateFolderActivityNode;
						}
					}

					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
					{
						if (this.MethodName == "AddItem2" || this.MethodName == "AddItem3")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointAddItemActivityNode;
						}
					}
					//Azure Blob Storage Import Node
					if (this.ClassName == "TaldeRo.Sdk.CloudStorageService" && this.MethodName == "ExecuteAzureBlobStorageImportActivity")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.AzureBlobStorageImportActivityNode;
					}
					//Azure Blob Storage Export Node
					if (this.ClassName == "TaldeRo.Sdk.CloudStorageService" && this.MethodName == "ExecuteAzureBlobStorageExportActivity")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.AzureBlobStorageExportActivityNode;
					}
					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService" && this.MethodName == "DeleteItem")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointDeleteItemActivityNode;
					}

					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
					{
						if (this.MethodName == "UploadDocument" || this.MethodName == "UploadDocument2" || this.MethodName == "UploadDocument3")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointUploadDocumentActivityNode;
						}
					}

					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
					{
						if (this.MethodName == "MoveItem" || this.MethodName == "MoveItem2")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointMoveItemActivityNode;
						}
					}

					if (this.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
					{
						if (this.MethodName == "GetDocument" || this.MethodName == "GetDocument2")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.SharePointGetDocumentActivityNode;
						}
					}
					// The same enum-range rule as above: any current type between the two named
					// values, inclusive, sets SiteDetailsRequired. The delete, upload, move and
					// add-item types count only if the enum places them inside that span.
					if (processExportOptions.DotNetActivityType >= DotNetActivityTypes.SharePointCreateSiteActivityNode && processExportOptions.DotNetActivityType <= DotNetActivityTypes.SharePointGetDocumentActivityNode)
					{
						processExportOptions.SiteDetailsRequired = true;
					}


					//Webframe Methods
					if (this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "ConfirmJobDocuments")
					{
						// Four job service methods each map to their own web frame node type.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.WebFrameConfirmJobDocumentsActivityNode;
					}
					if (this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "ReceivedJobDocuments")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.WebFrameReceivedJobDocumentsActivityNode;
					}
					if (this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "UpdateReceivedJobDocumentsStatus")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.WebFrameUpdateReceivedJobDocumentsStatusActivityNode;
					}
					if (this.ClassName == "TaldeRo.Sdk.JobService" && this.MethodName == "AddJobDocumentRule")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.WebFrameAddJobDocumentRuleActivityNode;
					}

					//CCM nodes
					if (this.ClassName == "TaldeRo.Sdk.CCMIntegrationService" && this.MethodName == "ExecuteCCMComposeActivity")
					{
						// Compose, distribute and pack methods of the CCM integration service each
						// map to their own node type.
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CCMComposeActivityNode;
					}

					if (this.ClassName == "TaldeRo.Sdk.CCMIntegrationService" && this.MethodName == "ExecuteCCMDistributeActivity")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CCMDistributeActivityNode;
					}

					if (this.ClassName == "TaldeRo.Sdk.CCMIntegrationService" && this.MethodName == "ExecuteCCMPackActivity")
					{
						processExportOptions.DotNetActivityType = DotNetActivityTypes.CCMPackActivityNode;
					}

					if (this.ClassName == "TaldeRo.Sdk.JobService")
					{
						if (this.MethodName == "UpdateJobComplexVariable" || this.MethodName == "GetJobComplexVariableRows")
						{
							// Both complex-variable methods, including the one the constructor
							// preset configures, map to JobComplexVariable.
							processExportOptions.DotNetActivityType = DotNetActivityTypes.JobComplexVariable;
						}
					}

					if (this.ClassName == "TaldeRo.Sdk.PerceptiveContentIntegrationService")
					{
						// Within this class each method name is tested on its own, and since the
						// names differ at most one of them matches.
						if (this.MethodName == "CreateFolder")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveCreateFolderActivityNode;
						}
						if (this.MethodName == "AddDocument")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveAddDocumentActivityNode;
						}

						if (this.MethodName == "UpdateDocument")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveUpdateDocumentActivityNode;
						}

						if (this.MethodName == "GetDocument")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveGetDocumentActivityNode;
						}

						if (this.MethodName == "UndoCheckoutDocument")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveUndoCheckoutActivityNode;
						}

						if (this.MethodName == "FindDocuments")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveFindDocumentsActivityNode;
						}

						if (this.MethodName == "CheckinDocument")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveCheckinDocumentActivityNode;
						}

						if (this.MethodName == "DeleteDocument")
						{
							processExportOptions.DotNetActivityType = DotNetActivityTypes.PerceptiveDeleteDocumentActivityNode;
						}
					}

					// Range rule again: any current type between the two named values, inclusive,
					// sets PerceptiveSiteDetailsRequired. The create-folder, find, check-in and
					// delete types count only if the enum places them inside that span.
					if (processExportOptions.DotNetActivityType >= DotNetActivityTypes.PerceptiveAddDocumentActivityNode && processExportOptions.DotNetActivityType <= DotNetActivityTypes.PerceptiveUndoCheckoutActivityNode)
					{
						processExportOptions.PerceptiveSiteDetailsRequired = true;
					}

					if (this.ClassName == "TaldeRo.Sdk.JobService")
					{
						if (this.MethodName == "UpdateJobDataListVariable" || this.MethodName == "GetJobDataListRows")
						{
							// Both data-list methods of the job service map to
							// DataListServiceMethods.
							processExportOptions.DotNetActivityType = DotNetActivityTypes.DataListServiceMethods;
						}
					}
				}

			}

		}


		/// <summary>
		/// Validates the object. This method must be called before any call to Save.
		/// </summary>
		/// <param name="errorsList">The errors list.</param>
		/// <param name="secureServerVariables">The secure server variables.</param>
		/// <param name="caseVariables">The case variables.</param>
		/// <param name="processVariables">The process variables.</param>
		/// <param name="overwrite">if set to <c>true</c> components with the same identity will be overwritten on save.</param>
		/// <param name="isSecureVariableUsedInactivity">if set to <c>isSecureVariableUsedInactivity</c> [is secure variable used in activity] [indictes inactivity secure variable usage].</param>
		public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, bool overwrite, ref bool isSecureVariableUsedInactivity)
		{
			// errorsList must not be null. Errors are appended as formatted strings, each built
			// from an error template and the node's Identity.Name.
			ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

			// A node of the HADR design-time type with any of the five required fields blank gets
			// its own error, and validation then carries on to the checks below.
			if (string.IsNullOrWhiteSpace(AssemblyId) || string.IsNullOrWhiteSpace(AssemblyName) || string.IsNullOrWhiteSpace(ClassName) || string.IsNullOrWhiteSpace(MethodName) || string.IsNullOrWhiteSpace(ParamsMappingXML))
			{
				if (DesignTimeType == (int)PluginDesignTime.HADRNode)
				{
					var errorObject = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.HADRNodeConfigError), Identity.Name);
					errorsList.Add(errorObject);
				}
			}
			// Plain .NET nodes, webhook nodes and any design-time type of 10001 or above need all
			// five fields filled. A single blank field adds one error and stops validation. Every
			// other design-time type goes to a validator from the factory, and a null validator
			// means no further checks.
			if (DesignTimeType == (int)NodeType.DotNetActivity || DesignTimeType == (int)PluginDesignTime.WebhookNode || DesignTimeType >= 10001)
			{
				if (string.IsNullOrWhiteSpace(AssemblyId) || string.IsNullOrWhiteSpace(AssemblyName) || string.IsNullOrWhiteSpace(ClassName) ||
					string.IsNullOrWhiteSpace(MethodName) || string.IsNullOrWhiteSpace(ParamsMappingXML))
				{
					var errorObject = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DotNetNodeConfigError), Identity.Name);
					errorsList.Add(errorObject);
					return;
				}
			}
			else if (DesignTimeType != (int)NodeType.DotNetActivity && DesignTimeType != (int)PluginDesignTime.WebhookNode)
			{
				var customValidator = CustomNodeValidatorFactory.ValidateCustomNode(DesignTimeType, this, Process);
				if (customValidator != null)
				{
					// The custom validator receives the raw mapping XML and the node's input
					// variables in addition to the variable collections.
					customValidator.Validate(errorsList, secureServerVariables, caseVariables, processVariables, ParamsMappingXML, InputVariables);
				}
			}
		}

		/// <summary>
		/// Gets the script collection members.
		/// </summary>
		/// <param name="paramXml">The param XML.</param>
		/// <param name="includeRetMembers">include ret members.</param>
		public MemberCollection GetCalculationScriptCollectionMembers(string paramXml, bool includeRetMembers)
		{
			// Returns an empty collection for a blank paramXml. Otherwise the result comes from
			// the sub-members of the CalculationScriptCollection member of a parameter named
			// CalculationNode, compared case-insensitively. When includeRetMembers is set, it also
			// takes members from every parameter whose direction is exactly ret.
			var scriptCollectionMembers = new MemberCollection();

			if (!string.IsNullOrWhiteSpace(paramXml))
			{
				parameters parameters;

				var parameterMapping = paramXml;

				var xmlSerializer = new XmlSerializer(typeof(parameters));
				using (StringReader stringReader = new StringReader(parameterMapping))
				{
					XmlTextReader xmlReader = new XmlTextReader(stringReader);
					parameters = (parameters)xmlSerializer.Deserialize(xmlReader);
				}

				// Assigning the sub-member collection replaces the result, so ret members found
				// before a CalculationNode parameter are dropped, and ret members found after it
				// are added to that same sub-member collection.
				foreach (var parameter in parameters.param)
				{
					if (parameter.Name.Equals("CalculationNode", StringComparison.OrdinalIgnoreCase))
					{
						var scriptCollectionMember = parameter.Member.Find(i => i.Name.Equals("CalculationScriptCollection", StringComparison.OrdinalIgnoreCase));
						if (scriptCollectionMember != null)
						{
							scriptCollectionMembers = scriptCollectionMember.SubMember;
						}
					}
					else if (includeRetMembers && parameter.Direction == "ret")
					{
						var member = new Member();
						// A ret parameter that has members contributes those members directly and
						// skips the flat copy. A ret parameter without members becomes one new
						// member carrying its name, value, field and source. For example, a
						// parameter Result with Value v1 and no members adds a Member named Result
						// with Value v1.
						if (parameter.Member.Count > 0)
						{
							foreach (var innerMember in parameter.Member)
							{
								scriptCollectionMembers.Add(innerMember);
							}

							continue;
						}

						member.Name = parameter.Name;
						member.Value = parameter.Value;
						member.Field = parameter.Field;
						member.Source = parameter.Source;

						scriptCollectionMembers.Add(member);
					}
				}
			}

			return scriptCollectionMembers;
		}

		/// <summary>
		/// Modifies the param mappings for data list node.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
		public void ModifyParamMappingsForDataListNode()
		{
			// Runs on import or upgrade for the two data-list methods. It changes the
			// updateDataListVariableAction and Return Parameter parameters, and it always
			// reserializes the mapping, even when nothing changed.
			parameters parameterEntity = null;

			var xmlSerializer = new XmlSerializer(typeof(parameters));
			using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
			{
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
			}
			Parameter dataListServiceParameter = parameterEntity.param.Find(x => x.Name == "updateDataListVariableAction");

			if (dataListServiceParameter != null)
			{
				Member isTopLevelMemberName = dataListServiceParameter.Member.FirstOrDefault(y => y.Name == "IsTopLevelMapping");
				Member isSearchTopLevelMemberName = dataListServiceParameter.Member.FirstOrDefault(y => y.Name == "IsSearchTopLevelMapping");

				// A mapping with IsTopLevelMapping but no IsSearchTopLevelMapping gets the missing
				// member as a copy of the existing one's value and attributes, so the search
				// mapping starts with the same setting. An IsSearchTopLevelMapping that is already
				// present is left untouched.
				if (isTopLevelMemberName != null && isSearchTopLevelMemberName == null)
				{
					Member newSearchTopLevelMappingMember = new Member();
					newSearchTopLevelMappingMember.Name = "IsSearchTopLevelMapping";
					newSearchTopLevelMappingMember.Value = isTopLevelMemberName.Value;
					newSearchTopLevelMappingMember.MemberSource = isTopLevelMemberName.MemberSource;
					newSearchTopLevelMappingMember.MemberType = isTopLevelMemberName.MemberType;
					newSearchTopLevelMappingMember.Source = isTopLevelMemberName.Source;
					newSearchTopLevelMappingMember.DocumentFileType = isTopLevelMemberName.DocumentFileType;
					newSearchTopLevelMappingMember.DocumentMappingType = isTopLevelMemberName.DocumentMappingType;

					newSearchTopLevelMappingMember.Index = isTopLevelMemberName.Index;
					newSearchTopLevelMappingMember.Selection = isTopLevelMemberName.Selection;
					newSearchTopLevelMappingMember.Field = isTopLevelMemberName.Field;

					dataListServiceParameter.Member.Add(newSearchTopLevelMappingMember);
				}
			}
			if (this.MethodName == "UpdateDataObjectListVariable" && dataListServiceParameter != null && dataListServiceParameter.Member.Count > 0)
			{
				// For UpdateDataObjectListVariable with Action 0 or 2, field entries whose Value
				// sub-member is empty are removed; with any other Action value, empty fields are
				// kept.
				if (dataListServiceParameter.Member.Find(x => x.Name == "Action").Value == "0" || dataListServiceParameter.Member.Find(x => x.Name == "Action").Value == "2")
				{
					Member fieldDataMember = dataListServiceParameter.Member.Find(fielddata => fielddata.Name == "FieldData");
					if (fieldDataMember != null && fieldDataMember.SubMember != null && fieldDataMember.SubMember.Count > 0)
					{
						// The sub-members are copied to an array first, because removing from a
						// collection while enumerating it throws. The loop walks the copy and
						// removes from the live collection. For example, entries A with Value x
						// and B with empty Value leave only A.
						Member[] subMember = new Member[fieldDataMember.SubMember.Count];
						fieldDataMember.SubMember.CopyTo(subMember);

						foreach (Member member in subMember)
						{
							if (member.SubMember.Count > 0)
							{
								//remove the fields with empty values
								if (member.SubMember.FindIndex(y => y.Name == "Value" && string.IsNullOrEmpty(y.Value)) != -1)
								{
									fieldDataMember.SubMember.Remove(member);
								}
							}
						}
					}
				}
			}

			// For GetDataObjectListVariableRows, each mapping under VariableMappings of the Return
			// Parameter loses its FieldName sub-member. FindIndex gives one index, so only the
			// first FieldName in a mapping is removed.
			if (this.MethodName == "GetDataObjectListVariableRows")
			{
				Parameter returnParameter = parameterEntity.param.Find(x => x.Name == "Return Parameter");

				if (returnParameter != null)
				{
					Member variableMappings = returnParameter.Member.Find(i => i.Name == "VariableMappings");
					if (variableMappings != null && variableMappings.SubMember != null)
					{
						foreach (Member mapping in variableMappings.SubMember)
						{
							int index = mapping.SubMember.FindIndex(s => s.Name == "FieldName");
							if (index != -1)
							{
								mapping.SubMember.RemoveAt(index);
							}
						}
					}
				}
			}

			this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);
		}


		/// <summary>
		/// Modifies the param mappings for business rule node.
		/// </summary>
		public void ModifyParamMappingsForBusinessRuleNode()
		{
			// Uses the same clean-up pattern as the data-list fields: inside
			// evaluateBusinessRuleData, each RuleInputs entry whose Value sub-member is empty is
			// removed, using an array copy so the removal does not disturb the enumeration.
			parameters parameterEntity = null;

			var xmlSerializer = new XmlSerializer(typeof(parameters));
			using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
			{
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
			}
			Parameter businessRuleParameter = parameterEntity.param.Find(x => x.Name == "evaluateBusinessRuleData");

			if (businessRuleParameter != null && businessRuleParameter.Member.Count > 0)
			{
				Member ruleInputsMember = businessRuleParameter.Member.Find(ruleInputs => ruleInputs.Name == "RuleInputs");

				if (ruleInputsMember != null && ruleInputsMember.SubMember != null && ruleInputsMember.SubMember.Count > 0)
				{
					Member[] subMember = new Member[ruleInputsMember.SubMember.Count];
					ruleInputsMember.SubMember.CopyTo(subMember);

					foreach (Member member in subMember)
					{
						if (member.SubMember.Count > 0)
						{
							//remove the inputs with empty values
							if (member.SubMember.FindIndex(y => y.Name == "Value" && string.IsNullOrEmpty(y.Value)) != -1)
							{
								ruleInputsMember.SubMember.Remove(member);
							}
						}
					}
				}

			}

			// Reserialized even when no input was removed.
			this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);
		}


		/// <summary>
		/// Compares the activity with another.
		/// </summary>
		/// <param name="nodeCompareInfo">The details needed to compare two nodes</param>
		/// <returns>The task compare result.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required to cover all conditions")]
		public override ArtefactCompareResult CompareWith(NodeCompareInfo nodeCompareInfo)
		{
			// The info and its NodeToCompareWith must both be non-null. The base result is
			// extended only when the node types match. If they differ but the design-time types
			// match, a single member-collection change is recorded; otherwise the base result is
			// returned unchanged.
			ArgumentValidator.ValidateForNotNull("nodeCompareInfo", nodeCompareInfo);
			ArgumentValidator.ValidateForNotNull("NodeToCompareWith", nodeCompareInfo.NodeToCompareWith);

			ArtefactCompareResult nodeCompareResult = base.CompareWith(nodeCompareInfo);

			if (this.NodeType == nodeCompareInfo.NodeToCompareWith.NodeType)
			{
				// An equal NodeType is taken to mean that the other node is also a DotNetActivity.
				var nodeToCompareWith = nodeCompareInfo.NodeToCompareWith as DotNetActivity;

				// CCMCompose and CCMDistribute nodes delegate the comparison to their
				// configuration objects, so both nodes need the configuration type that
				// InitializeActivitySettings creates for their node type.
				if (this.NodeType == NodeType.CCMCompose && nodeCompareInfo.NodeToCompareWith.NodeType == NodeType.CCMCompose)
				{
					var ccmComposeActivityConfiguration = this.ActivitySettings as CCMComposeActivityConfiguration;
					var ccmComposeActivityConfigurationToCompareWith = nodeToCompareWith.ActivitySettings as CCMComposeActivityConfiguration;
					ccmComposeActivityConfiguration.CompareWith(ref nodeCompareResult, ccmComposeActivityConfigurationToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, this.InputVariables, nodeToCompareWith.InputVariables);
				}
				else if ((this.NodeType == NodeType.CCMDistribute) && (nodeCompareInfo.NodeToCompareWith.NodeType == NodeType.CCMDistribute))
				{
					var ccmDistributeActivityConfiguration = this.ActivitySettings as CCMDistributeActivityConfiguration;
					var ccmDistributeActivityConfigurationToCompareWith = nodeToCompareWith.ActivitySettings as CCMDistributeActivityConfiguration;
					ccmDistributeActivityConfiguration.CompareWith(ref nodeCompareResult, ccmDistributeActivityConfigurationToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith, this.InputVariables, nodeToCompareWith.InputVariables);
				}
				else
				{
					// Assembly id, load type, class and method are compared only when the other
					// node's design-time type is the plain .NET activity; for preset and plugin
					// types only the mapping is compared. AssemblyName is not one of the compared
					// fields.
					if (nodeToCompareWith.DesignTimeType == (int)NodeType.DotNetActivity)
					{
						if (this.AssemblyId != nodeToCompareWith?.AssemblyId)
						{
							nodeCompareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AssemblyId), this.AssemblyId, nodeToCompareWith?.AssemblyId, ArtefactCompareResultStatus.Changed);
						}

						if (this.AssemblyLoadType != nodeToCompareWith?.AssemblyLoadType)
						{
							nodeCompareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AssemblyLoadType), this.AssemblyLoadType, nodeToCompareWith?.AssemblyLoadType, ArtefactCompareResultStatus.Changed);
						}

						if (this.ClassName != nodeToCompareWith?.ClassName)
						{
							nodeCompareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ClassName), this.ClassName, nodeToCompareWith?.ClassName, ArtefactCompareResultStatus.Changed);
						}

						if (this.MethodName != nodeToCompareWith?.MethodName)
						{
							nodeCompareResult.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.MethodName), this.MethodName, nodeToCompareWith?.MethodName, ArtefactCompareResultStatus.Changed);
						}
					}

					// If both mappings are present they are compared in detail. If exactly one is
					// present, a single change entry is recorded, and if both are empty nothing is
					// added.
					if (!string.IsNullOrEmpty(this.ParamsMappingXML) && !string.IsNullOrEmpty(nodeToCompareWith.ParamsMappingXML))
					{
						this.CompareDotNetNodes(ref nodeCompareResult, nodeToCompareWith, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
					}
					else if ((!string.IsNullOrEmpty(this.ParamsMappingXML) && string.IsNullOrEmpty(nodeToCompareWith.ParamsMappingXML)) || (string.IsNullOrEmpty(this.ParamsMappingXML) && !string.IsNullOrEmpty(nodeToCompareWith.ParamsMappingXML)))
					{
						nodeCompareResult.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ParamsMappingXML), ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
					}
				}
			}
			else if (this.DesignTimeType == nodeCompareInfo.NodeToCompareWith.DesignTimeType)
			{
				nodeCompareResult.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.MemberCollectionName), ArtefactCompareResultStatus.Changed, nodeCompareInfo.Version, nodeCompareInfo.VersionToCompareWith);
			}

			return nodeCompareResult;
		}

		/// <summary>
		/// Compares the Dot Net nodes.
		/// </summary>
		/// <param name="properties">The properties.</param>
		/// <param name="dotnetActivityToCompareWith">The Dot Net activity to compare with.</param>
		/// <param name="version">The version.</param>
		/// <param name="versionToCompareWith">The version to compare with.</param>
		private void CompareDotNetNodes(ref ArtefactCompareResult properties, DotNetActivity dotnetActivityToCompareWith, double version, double versionToCompareWith)
		{
			// Both mappings are parsed into XML documents and compared by their InnerXml text, so
			// any textual difference that survives parsing counts as one change for the whole
			// mapping.
			ParameterMappingHelper parameterMappingHelper = new ParameterMappingHelper();

			var paramMappingToCompare = parameterMappingHelper.GetParameterCollectionAsXMLDocument(dotnetActivityToCompareWith.ParamsMappingXML);
			var paramMapping = parameterMappingHelper.GetParameterCollectionAsXMLDocument(this.ParamsMappingXML);

			// For calculation nodes the ProcessActivityIdentity member is removed from both
			// documents before comparing. Saving rewrites that member with the owning process's
			// version, id and name, so two versions of an otherwise identical node would always
			// differ. The check uses only the other node's design-time type.
			if (dotnetActivityToCompareWith.DesignTimeType == (int)NodeType.CalculationNode)
			{
				var processActivityPath = "/parameters/param/member[@name = 'ProcessActivityIdentity']";
				var processActivity = paramMappingToCompare.SelectSingleNode(processActivityPath);
				if (processActivity != null)
				{
					// This expects the matched member to be a child of the node at
					// ChildNodes[0].ChildNodes[1]; RemoveChild throws ArgumentException if it sits
					// anywhere else.
					paramMappingToCompare.ChildNodes[0].ChildNodes[1].RemoveChild(processActivity);
				}
				var processActivityCompare = paramMapping.SelectSingleNode(processActivityPath);
				if (processActivityCompare != null)
				{
					paramMapping.ChildNodes[0].ChildNodes[1].RemoveChild(processActivityCompare);
				}

			}

			// Complex-variable nodes get the same treatment for CurrentProcessIdentity, which
			// UpdateLatestProccessIdentityVersion rewrites with the process version on save.
			if (dotnetActivityToCompareWith.DesignTimeType == (int)PluginDesignTime.JobComplexVariablesNode)
			{
				var currentProcessIdentityPath = "/parameters/param/member[@name = 'CurrentProcessIdentity']";
				var currentProcessIdentity = paramMappingToCompare.SelectSingleNode(currentProcessIdentityPath);
				if (currentProcessIdentity != null)
				{
					paramMappingToCompare.ChildNodes[0].ChildNodes[1].RemoveChild(currentProcessIdentity);
				}
				var currentProcessIdentityCompare = paramMapping.SelectSingleNode(currentProcessIdentityPath);
				if (currentProcessIdentityCompare != null)
				{
					paramMapping.ChildNodes[0].ChildNodes[1].RemoveChild(currentProcessIdentityCompare);
				}
			}

			// A single change entry is recorded for any difference; the comparison does not report
			// which member changed.
			if (paramMappingToCompare.InnerXml != paramMapping?.InnerXml)
			{
				properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ParamsMappingXML), ArtefactCompareResultStatus.Changed, version, versionToCompareWith);
			}
		}

		/// <summary>
		/// Converts the parameters to XML.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		public string ConvertParametersToXml(DotNet.parameters parameters)
		{
			// Serializes the parameters object, loads the result as a document and keeps only the
			// parameters element. The stored mapping therefore has no XML declaration, and the two
			// attributes removed below leave it without the serializer's xsd and xsi namespace
			// declarations.
			var paramNode = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters), null).SelectSingleNode("//parameters");
			XmlAttribute xmlns_xsd = paramNode.Attributes["xmlns:xsd"];
			XmlAttribute xmlns_xsi = paramNode.Attributes["xmlns:xsi"];
			paramNode.Attributes.Remove(xmlns_xsd);
			paramNode.Attributes.Remove(xmlns_xsi);
			return paramNode.OuterXml.ToString();
		}

		/// <summary>
		/// Modifies the param mapping for calculation node.
		/// </summary>
		private void ModifyParamMappingForCalculationNode()
		{
			// Acts only on ExecuteCalculationNode of the SDK server service with a non-null
			// mapping. For a CalculationNode parameter it upgrades the rule scripts, then writes
			// the owning process's version, id and name into the ProcessIdentity sub-member of
			// ProcessActivityIdentity.
			if (this.ParamsMappingXML != null && this.MethodName == "ExecuteCalculationNode" && this.ClassName == "TaldeRo.Sdk.ServerService" && this.AssemblyName == "TaldeRo.Sdk.dll")
			{

				var parameterEntity = new DotNet.parameters();

				var xmlSerializer = new XmlSerializer(typeof(DotNet.parameters));
				using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
				{
					XmlTextReader xmlReader = new XmlTextReader(stringReader);
					parameterEntity = (DotNet.parameters)xmlSerializer.Deserialize(xmlReader);
				}


				//Now compare details in parameter node
				var upgradeLoop = false;
				// upgradeLoop becomes true once any Version, Id or Name member is set, and the
				// three nested breaks then end the search. Only the first ProcessIdentity found is
				// stamped, and any later CalculationNode parameter is neither upgraded nor
				// stamped.
				foreach (var parameter in parameterEntity.param)
				{
					if (parameter.Name == "CalculationNode")
					{
						//This needs to be changed to the new format if rules are present in OLD format
						this.UpgradeRuleScriptToNewFormat(parameter);
						foreach (var member in parameter.Member)
						{
							if (member.Name == "ProcessActivityIdentity")
							{
								if (member.SubMember.Count > 0)
								{
									foreach (var subMember in member.SubMember)
									{
										if (subMember.Name == "ProcessIdentity")
										{
											foreach (var immMember in subMember.SubMember)
											{
												if (immMember.Name == "Version")
												{
													// The version is written as invariant-culture text,
													// so the stored value does not depend on the
													// server's locale.
													immMember.Value = Convert.ToString(this.Process.Identity.Version, CultureInfo.InvariantCulture);
													upgradeLoop = true;
												}

												if (immMember.Name == "Id")
												{
													immMember.Value = this.Process.Identity.Id;
													upgradeLoop = true;
												}

												if (immMember.Name == "Name")
												{
													immMember.Value = this.Process.Identity.Name;
													upgradeLoop = true;
												}
											}
										}

										if (upgradeLoop)
										{
											break;
										}
									}
								}
							}

							if (upgradeLoop)
							{
								break;
							}
						}
					}

					if (upgradeLoop)
					{
						break;
					}
				}
				// Reserialized even when no identity member was found, so the rule-script upgrade
				// is still kept.
				this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);
			}


		}

		/// <summary>
		/// Modifies the param mapping for Sharepoint node.
		/// </summary>
		/// <param name="isSave">if set to <c>true</c> [is save].</param>
		private void ModifyParamMappingForSharepointNode(bool isSave)
		{
			// Finds the metadata list in the Metadata member of an addItemInput parameter or, when
			// that parameter is absent, in the members of integrationDataCollection. With neither,
			// the list stays empty and only reserialization happens. SingleOrDefault throws if a
			// searched name occurs more than once.
			parameters parameterEntity = null;

			var xmlSerializer = new XmlSerializer(typeof(parameters));
			using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
			{
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
			}
			Parameter sharepointParameter = parameterEntity.param.SingleOrDefault(param => param.Name == "addItemInput");
			MemberCollection metadataInput = new MemberCollection();
			if (sharepointParameter == null)
			{
				Parameter notificationSharepointParam = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationDataCollection");
				if (notificationSharepointParam != null)
				{
					metadataInput = notificationSharepointParam.Member; ;
				}
			}
			else
			{
				Member metaData = sharepointParameter.Member.SingleOrDefault(member => member.Name == "Metadata");
				if (metaData != null)
				{
					metadataInput = metaData.SubMember;
				}
			}

			// The entries are copied first so they can be removed from metadataInput while the
			// copy is enumerated.
			MemberCollection metaDataCopy = new MemberCollection();
			foreach (var metaData in metadataInput)
			{
				metaDataCopy.Add(metaData);
			}
			metaDataCopy.ForEach(x =>
			{
				Member value = x.SubMember.SingleOrDefault(param => param.Name == "Value");
				// On save, an entry whose Value member has empty text and no sub-members is
				// dropped. On load, a Value member with exactly one sub-member is inspected, and
				// nothing else changes.
				if (string.IsNullOrEmpty(value.Value) && value.SubMember.Count == 0 && isSave)
				{
					metadataInput.Remove(x);
				}
				else if (value.SubMember.Count == 1 && !isSave)
				{
					Member metadataValue = value.SubMember.SingleOrDefault(param => param.Name == "Id");
					// When the Id sub-member holds field-data XML, it is converted to a
					// FieldDataCollection and stored as JSON, and a fixed namespace string inside
					// that JSON is replaced with another fixed string.
					if (metadataValue.Value.Contains("ArrayOfFieldData"))
					{
						FieldDataCollection fieldDataCollection = (FieldDataCollection)XmlConverter.ConvertFromXml(metadataValue.Value, typeof(FieldDataCollection));
						metadataValue.Value = JsonConvert.SerializeObject(fieldDataCollection);
						metadataValue.Value = metadataValue.Value.Replace("#DalsaTix.Core.Model.Integration", "http://www.galtarix.com/agility/services/sdk");
					}
				}
			});
			this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);
		}

		/// <summary>
		/// To check Document Creation activity is selecting document template from store or path.
		/// If it is from store, then their filenames wll be added in process export options which is then used in processexport methods
		/// </summary>
		/// <param name="processExportOptions">reference of ProcessExportOption</param>
		private void GetDocumentTemplatesFromStoreForDocumentCreationActivity(ProcessExportOptions processExportOptions)
		{
			// Only CreateDocument3 of the document generation service is inspected. The first
			// param whose datatype is the CreateDocumentInfo2 type supplies TemplatePath and
			// LoadFromStore, matched by the first attribute of each descendant element.
			if (this.ClassName == "TaldeRo.Sdk.DocumentGenerationService" && this.MethodName == "CreateDocument3")
			{

				string templatePath = string.Empty;
				string loadFromStore = string.Empty;

				foreach (XElement param in XmlHelper.GetXDocument(this.ParamsMappingXML).Descendants("param"))
				{
					if (param.Attribute("datatype").Value == "Agility.Sdk.Model.Document.CreateDocumentInfo2")
					{

						foreach (XElement member in param.Descendants())
						{
							if (member.FirstAttribute.Value == "TemplatePath")
							{
								templatePath = member.Attribute("value").Value;
							}
							if (member.FirstAttribute.Value == "LoadFromStore")
							{
								loadFromStore = member.Attribute("value").Value;
							}
						}
						// The break stops at the first matching param, so later params of the same
						// datatype are not read.
						break;
					}
				}
				// The comparison is case-sensitive, so only the exact text True adds the template
				// path. DocumentTemplates is created on first use and then shared by every
				// activity exported with these options.
				if (loadFromStore == "True")
				{
					processExportOptions.DocumentTemplates = processExportOptions.DocumentTemplates ?? new StringCollection();
					processExportOptions.DocumentTemplates.Add(templatePath);
				}
			}
		}

		/// <summary>
		/// Upgrades the rule script to new format.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		private void UpgradeRuleScriptToNewFormat(Parameter parameter)
		{
			// Each script under CalculationScriptCollection is converted to the new rule format
			// against the identities of the node's input variables. A blank or whitespace-only
			// script is normalised to an empty string. Every script entry needs a Script
			// sub-member, because its Value is read directly.
			Member calculationScriptCollectionMember = parameter.Member.Find(i => i.Name == "CalculationScriptCollection");

			if (calculationScriptCollectionMember != null)
			{
				foreach (Member calculationScriptMember in calculationScriptCollectionMember.SubMember)
				{
					Member scriptMember = calculationScriptMember.SubMember.Find(i => i.Name == "Script");

					ConditionRuleParser ruleParser = new ConditionRuleParser();
					// The identity list is rebuilt for each script from InputVariables and is the
					// same for every script.
					VariableIdentityCollection variableIdentitiesList = new VariableIdentityCollection();

					foreach (Variable variable in this.InputVariables)
					{
						variableIdentitiesList.Add(variable.Identity);
					}

					if (!string.IsNullOrEmpty(scriptMember.Value.Trim()))
					{
						var ruleData = ruleParser.ValidateAndConvertRuleToNewFormat(scriptMember.Value, variableIdentitiesList, RuleEditorType.Expression);
						scriptMember.Value = ruleData.RuleScript;
					}
					else
					{
						scriptMember.Value = string.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Validates the supporting info rule and upgrade.
		/// </summary>
		/// <param name="parameterEntity">The parameters.</param>
		private void ValidateSupportingInfoRuleAndUpgrade(parameters parameterEntity)
		{
			// Only the first parameter named customerData is upgraded, because the loop breaks
			// after it. Its rule is converted against identities built from the variables
			// parameter.
			foreach (Parameter param in parameterEntity.param)
			{
				if (param.Name == "customerData")
				{
					var variables = parameterEntity.param.Find(i => i.Name == "variables");

					VariableIdentityCollection variablesList = new VariableIdentityCollection();
					foreach (Member variable in variables.Member)
					{
						// The first sub-member of each variable member is taken as the id and the
						// second as the name; for example, sub-members v-1 and Amount give
						// VariableIdentity Id v-1, Name Amount.
						variablesList.Add(new VariableIdentity { Id = variable.SubMember[0].Value, Name = variable.SubMember[1].Value });
					}
					ConditionRuleParser ruleParser = new ConditionRuleParser();

					if (!string.IsNullOrEmpty(param.Value.Trim()))
					{
						var ruleData = ruleParser.ValidateAndConvertRuleToNewFormat(param.Value, variablesList, RuleEditorType.SupportingInfo);
						param.Value = ruleData.RuleScript;
					}
					else
					{
						param.Value = string.Empty;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Validates the condition rule and upgrade.
		/// </summary>
		private void ValidateEmailAndUpgrade()
		{
			// The rename happens before the XML update, and only the name SendEmail is changed;
			// SaveToRepository calls this only for that name.
			ConditionRuleParser ruleParser = new ConditionRuleParser();

			if (this.MethodName == "SendEmail")
			{
				this.MethodName = "SendEmail3";
			}

			this.ParamsMappingXML = ruleParser.UpdateEmailNodeXml(this.ParamsMappingXML);
		}



		/// <summary>
		///  Updates the latest process identity version.
		/// </summary>
		private void UpdateLatestProccessIdentityVersion()
		{
			// The mapping is rewritten only when updateComplexVariableAction has a
			// CurrentProcessIdentity member with exactly three sub-members. The third sub-member
			// is taken as the version and set to the process version in the invariant culture; any
			// other shape leaves ParamsMappingXML unchanged.
			var mappedParameter = this.ParamsMappingXML;
			var parameterEntity = new parameters();

			var xmlSerializer = new XmlSerializer(typeof(parameters));
			using (StringReader stringReader = new StringReader(mappedParameter))
			{
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
			}
			Parameter complexVariableCompareOptionParameter = parameterEntity.param.Find(x => x.Name == "updateComplexVariableAction");

			if (complexVariableCompareOptionParameter != null)
			{
				Member processIdentityMember = complexVariableCompareOptionParameter.Member.FirstOrDefault(y => y.Name == "CurrentProcessIdentity");
				if (processIdentityMember != null && processIdentityMember.SubMember.Count == 3)
				{
					Member processIdentityVersionMember = processIdentityMember.SubMember[2];
					if (processIdentityVersionMember != null)
					{
						processIdentityVersionMember.Value = this.Process.Identity.Version.ToString(CultureInfo.InvariantCulture);
						this.ParamsMappingXML = ConvertParametersToXml(parameterEntity);
					}
				}
			}
		}

		/// <summary>
		/// Sets up default resources for automatic activity
		/// </summary>
		/// <returns>resource object for automatic activity</returns>
		private ActivityResources SetupAutomaticActivityResources()
		{
			// Fresh, empty resource and workflow-rule collections for a preset automatic node.
			ActivityResources resources = new ActivityResources
			{
				UsableResources = new ActivityResourceCollection(),
				AdvanceWorkflowRules = new AdvancedWorkflowRules(),
			};

			return resources;
		}
		private void BuildProperties(DotNetActivity dotnetActivity)
		{
			// Resets the given node to the defaults of an automatic SDK-assembly node: load type
			// 0, duplicate method number 1, no parameters, priority 1, security and skill level
			// 10, a new identity and empty input variables. The constructor passes this instance
			// and sets the class, method and design-time type afterwards.
			dotnetActivity.AssemblyName = "TaldeRo.Sdk.dll";
			dotnetActivity.AssemblyId = "TaldeRo.Sdk.dll";
			dotnetActivity.AssemblyLoadType = 0;
			dotnetActivity.DuplicateMethodNo = 1;
			dotnetActivity.NumberOfParameters = 0;
			dotnetActivity.NodeType = NodeType.DotNetActivity;
			dotnetActivity.Priority = 1;
			dotnetActivity.SecurityLevel = 10;
			dotnetActivity.SkillLevel = 10;
			dotnetActivity.Resources = this.SetupAutomaticActivityResources();
			dotnetActivity.Automatic = true;
			dotnetActivity.Identity = new NodeIdentity();
			dotnetActivity.Identity.NodeType = NodeType.DotNetActivity;
			dotnetActivity.InputVariables = new VariableCollection();
			dotnetActivity.AssemblyDotNetVersion = null;
		}

		/// <summary>
		/// create execute robot parameter object based on the input params
		/// </summary>
		/// <param name="dataType">data type of the parameter</param>
		/// <param name="name">name of the parameter</param>
		private Parameter CreateExecuteRobot3Parameter(string dataType, string name)
		{
			// Builds an input parameter with the given data type and name and empty source, field
			// and value, the shape of the handler parameters the robot upgrade adds.
			return new DotNet.Parameter()
			{
				Direction = "in",
				Source = string.Empty,
				Field = string.Empty,
				DataType = dataType,
				Value = string.Empty,
				Name = name,
				Selection = false,
			};
		}

		/// <summary>
		/// 1. add new paramater handlers in param mapping, 
		/// 2. change method from executerobot to execurerobot3 if called with addinqueue flag
		/// </summary>
		private void UpdateExecuteRobotParamMappings()
		{
			parameters parameterEntity = null;
			var xmlSerializer = new XmlSerializer(typeof(parameters));
			using (StringReader stringReader = new StringReader(this.ParamsMappingXML))
			{
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
			}

			//checks if addtoqueue is set in params xml. if set executerobot will change to executerobot3
			Parameter robotSettings = parameterEntity.param.Find(x => x.Name == "robotSettings");
			// Only the exact string true in the AddToQueue member counts; a missing robotSettings
			// parameter or member means false.
			bool addToQueue = false;
			if (robotSettings != null && robotSettings.Member != null)
			{
				Member addToQueueNode = robotSettings.Member.Find(i => i.Name == "AddToQueue");
				if (addToQueueNode != null)
				{
					addToQueue = addToQueueNode.Value == "true" ? true : false;
				}
			}

			// The method name is always reset to ExecuteRobot first. Without AddToQueue, a node
			// previously stored as ExecuteRobot3 goes back to ExecuteRobot, and its mapping is not
			// reserialized.
			this.MethodName = "ExecuteRobot";//update method name based on available params detail

			if (addToQueue)
			{
				// With AddToQueue, robotHandler, controllerHandler and methodParameters are each
				// appended only if no parameter of that name exists, so repeated saves add no
				// duplicates. For example, a mapping holding only robotHandler gains
				// controllerHandler and methodParameters, and the method becomes ExecuteRobot3.
				ParameterCollection missingParameters = new ParameterCollection();
				//check below parameter handlers are availble in paramMapping or not
				//if not then add default handlers
				if (parameterEntity.param.FindIndex(i => i.Name == "robotHandler") == -1)
				{
					missingParameters.Add(CreateExecuteRobot3Parameter("DalsaTix.Core.Model.Integration.Kapow.KapowDelegates.RobotActivityHandler", "robotHandler"));
				}
				if (parameterEntity.param.FindIndex(i => i.Name == "controllerHandler") == -1)
				{
					missingParameters.Add(CreateExecuteRobot3Parameter("DalsaTix.Core.Model.Integration.Kapow.KapowDelegates.DotNetControllerHandler", "controllerHandler"));
				}
				if (parameterEntity.param.FindIndex(i => i.Name == "methodParameters") == -1)
				{
					missingParameters.Add(CreateExecuteRobot3Parameter("DalsaTix.Scripting.DotNetAssembly.AssemblyMethodParameters", "methodParameters"));
				}
				//Add
				parameterEntity.param.AddRange(missingParameters);

				this.ParamsMappingXML = this.ConvertParametersToXml(parameterEntity);

				this.MethodName = "ExecuteRobot3";
			}
		}

		/// <summary>
		/// Gets member and checks for variable and adds them to the output list
		/// </summary>
		/// <param name="member">Member to scan for variables</param>
		public void GetSubMember(Member member)
		{
			// Walks the member tree recursively. A leaf whose Source equals its Value is taken as
			// a variable reference, and an input variable with that id moves from InputVariables
			// to OutputVariables. For example, a leaf with Source and Value both var-7 moves
			// variable var-7 to the outputs; leaves with a different Source are ignored.
			ArgumentValidator.ValidateForNotNull("member", member);
			if (member.SubMember.Count > 0)
			{
				foreach (Member subMember in member.SubMember)
				{
					if (subMember.SubMember.Count == 0 && subMember.Source == subMember.Value)
					{
						Variable targetVariableFromSubMember = this.InputVariables.Find(x => x.Identity.Id == subMember.Value);
						if (targetVariableFromSubMember != null)
						{
							this.OutputVariables.Add(targetVariableFromSubMember);
							this.InputVariables.Remove(targetVariableFromSubMember);
						}
					}
					else if (subMember.SubMember.Count > 0)
					{
						this.GetSubMember(subMember);
					}
				}
			}
		}
		/// <summary>
		/// Gets targetvariable value from pram member of dotnetnode
		/// </summary>
		public void SeparateInputAndOutputVariables()
		{
			//CalculationNode
			if (this.DesignTimeType == (int)NodeType.CalculationNode)
			{
				// Calculation nodes: for each script entry, the Value of its TargetVariable
				// sub-member names an input variable id, and that variable moves from the inputs
				// to the outputs. Ret members are included as well; one without a TargetVariable
				// sub-member is skipped.
				MemberCollection scriptCollectionMembers = this.GetCalculationScriptCollectionMembers(this.ParamsMappingXML, true);
				
				foreach (var scriptCollectionMember in scriptCollectionMembers)
				{
					Member targetVariableMember = scriptCollectionMember.SubMember.Find(i => i.Name == "TargetVariable");
					if (targetVariableMember != null)
					{
						Member targetVariableValueMember = targetVariableMember.SubMember.Find(i => i.Name == "Value");

						if (!string.IsNullOrEmpty(targetVariableValueMember.Value))
						{
							Variable targetVariable = this.InputVariables.Find(x => x.Identity.Id == targetVariableValueMember.Value);
							if (targetVariable != null)
							{
								this.OutputVariables.Add(targetVariable);
								this.InputVariables.Remove(targetVariable);
							}
						}
					}
				}
			}
			else//other dotnet nodes
			{
				// Other nodes: a flat member whose Value is an input variable id moves that
				// variable to the outputs, and nested members are searched by GetSubMember.
				// Members with an empty Value are skipped.
				MemberCollection scriptCollectionMembers = this.GetCalculationScriptCollectionMembers(this.ParamsMappingXML, true);

				foreach (var scriptCollectionMember in scriptCollectionMembers)
				{
					Member targetVariableMember = new Member();

					if (scriptCollectionMember.SubMember.Count == 0)
					{
						targetVariableMember = scriptCollectionMember;
						if (!string.IsNullOrEmpty(targetVariableMember.Value))
						{
							Variable targetVariable = this.InputVariables.Find(x => x.Identity.Id == targetVariableMember.Value);
							// An id that is not among the inputs is skipped.
							if (targetVariable == null)
							{
								continue;
							}
							// The variable moves whenever the node is not in data-backbone
							// automatic mode; in that mode, only variables whose base type is not
							// DataBackbone move, and data-backbone variables stay inputs.
							if (DesignTimeType != (int)PluginDesignTime.DataBackBoneAutomaticMode)
							{
								this.OutputVariables.Add(targetVariable);
								this.InputVariables.Remove(targetVariable);
							}
							else if (DesignTimeType == (int)PluginDesignTime.DataBackBoneAutomaticMode && targetVariable.BaseVariableType != VariableType.DataBackbone)
							{
								this.OutputVariables.Add(targetVariable);
								this.InputVariables.Remove(targetVariable);
							}
						}
					}
					else if (scriptCollectionMember.SubMember.Count > 0)
					{
						this.GetSubMember(scriptCollectionMember);
					}
				}

			}
		}

		#endregion Methods
	}
}
