/*
 * Represents a process map as a data-contract object that ties a ProcessData record, a
 * NodeCollection and a VariableStore together, and moves them between the repository, XML, XPDL
 * imports and comparison output. Loading reads Data first, repairs its design-time settings, then
 * loads nodes and variables. Saving writes the start-node XML into Data, saves Data with the
 * references gathered from settings and nodes, then saves nodes and variables. Validation collects
 * message strings from several checks and turns them into one UserException whose error code
 * depends on the release, overwrite and warning flags. Both constructors and deserialisation run
 * Initialize, so Data, Nodes and Variables exist before anything reads them.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Annotations;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.GroupArtifacts;
    using DalsaTix.Core.Model.Integration.Xpdl;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.MessageFlows;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Pools;
    using DalsaTix.Core.Model.References.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.States;
    using DalsaTix.Core.Model.SwimLanes;
    using DalsaTix.Core.Model.Triggers;
    using DalsaTix.Core.Model.Upgrade;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// This class represents a Process Map.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [DataContract]
    public class Process : IRepositoryPersistable, IXmlConvertible
    {
        #region Fields

        /// <summary>
        /// Variable store
        /// </summary>
        private VariableStore variableStore = new VariableStore();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Process()
        {
            // Initialize creates fresh Data with a generated id, a new variable store, Variables
            // and Nodes, so these members are non-null once construction ends.
            this.Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="processIdentity">Process Identity</param>
        public Process(ProcessIdentity processIdentity)
            : this()
        {
            // The chained default constructor has already created Data with a generated id, and
            // this overload overwrites that id.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // Id, version and name are copied into the identity object Data already owns rather
            // than storing the passed instance, so later changes to processIdentity do not reach
            // this process.
            this.Data.Identity.Id = processIdentity.Id;
            this.Data.Identity.Version = processIdentity.Version;
            this.Data.Identity.Name = processIdentity.Name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets Variables
        /// </summary>
        [DataMember]
        public VariableCollection Variables
        {
            // Variables is a view onto the store's ProcessVariables, so replacing VariableStore
            // also changes what this property returns.
            get
            {
                return this.variableStore.ProcessVariables;
            }

            set
            {
                this.variableStore.ProcessVariables = value;
            }
        }

        /// <summary>
        /// Gets or sets Process Data
        /// </summary>
        [DataMember]
        public ProcessData Data { get; set; }

        /// <summary>
        /// Gets or sets Nodes
        /// </summary>
        [DataMember]
        public NodeCollection Nodes { get; set; }

        /// <summary>
        /// Gets or sets AssociatedBusinessRule
        /// </summary>
        [DataMember]
        public BusinessRuleIdentity AssociatedBusinessRule { get; set; }

        /// <summary>
        /// Gets or sets the decision table data
        /// </summary>
        [DataMember]
        public DecisionTableData DecisionTableData { get; set; }

        /// <summary>
        /// Gets Process Summary
        /// </summary>
        [DataMember]
        public ProcessSummary ProcessSummary
        {
            // ProcessSummary lives inside Data, so this property throws a NullReferenceException
            // if Data is null; Initialize and OnDeserializing keep Data set.
            get
            {
                return this.Data.ProcessSummary;
            }

            set
            {
                this.Data.ProcessSummary = value;
            }
        }

        /// <summary>
        /// Gets ProcessIdentity
        /// </summary>
        public ProcessIdentity ProcessIdentity
        {
            get
            {
                // Returns the same object Data holds, so writing its members changes
                // Data.Identity. After a save, Data.Identity is replaced by the repository's copy,
                // and references taken before the save no longer point at it.
                return this.Data.Identity;
            }
        }

        /// <summary>
        /// Gets or sets Variables Used In Map
        /// </summary>
        [DataMember]
        public VariableCollection VariablesUsedInMap
        {
            get
            {
                // Backed by the store like Variables, so it follows any VariableStore replacement.
                return this.variableStore.VariablesUsedInMap;
            }

            set
            {
                this.variableStore.VariablesUsedInMap = value;
            }
        }

        /// <summary>
        /// Gets or sets the Source Process Identity
        /// </summary>
        [DataMember(IsRequired = false)]
        public ProcessIdentity SourceProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Ignore Source Control Item Check Out Warning
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IgnoreSourceControlItemCheckOutWarning { get; set; }

        /// <summary>
        /// Gets or sets variables used in map
        /// </summary>
        [DataMember]
        public VariableStore VariableStore
        {
            get
            {
                return this.variableStore;
            }

            set
            {
                // Replacing the store swaps Variables and VariablesUsedInMap together, because
                // both properties read through this field.
                this.variableStore = value;
            }
        }

        #endregion        

        #region Methods

        /// <summary>
        /// Add a unique variable
        /// </summary>
        /// <param name="variables">Variables collection</param>
        public void AddUniqueUsedVariables(VariableCollection variables)
        {
            // A null collection is ignored. A variable is added unless its id is an event name or
            // is already in VariablesUsedInMap by id. The check runs against the growing list, so
            // two inputs that share the id v1 add only the first.
            if (variables != null)
            {
                foreach (Variable variable in variables)
                {
                    if (!RuleFormatter.IsEventName(variable.Identity.Id) && !VariablesUsedInMap.Exists(delegate (Variable x) { return x.Identity.Id == variable.Identity.Id; }))
                    {
                        // The added object itself gets Case scope, so the caller's variable is
                        // changed as well as the copy held here.
                        variable.VariableScope = VariableScope.Case;
                        this.VariablesUsedInMap.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// Load process from repository for a given process status.
        /// </summary>
        /// <param name="processStatusType">Process Status Type</param>
        public void LoadFromRepository(ProcessStatusType processStatusType)
        {
            // A version of zero or less means no specific version was chosen. The repository's
            // highest version for the given status is written into the identity, and the normal
            // load path then runs with it.
            if (this.ProcessIdentity.Version <= 0)
            {
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                // The third argument is true here, while the parameterless overload passes false
                // and fixes the status to Saved.
                this.Data.Identity.Version = processRepository.GetProcessMaxVersion(this.Data.Identity, processStatusType, true);
            }

            this.InternalLoadFromRepository();
        }

        /// <summary>
        /// Load process from repository
        /// </summary>
        public void LoadFromRepository()
        {
            // Same version lookup as the other overload, but always for Saved maps.
            if (this.ProcessIdentity.Version <= 0)
            {
                IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

                this.Data.Identity.Version = processRepository.GetProcessMaxVersion(this.Data.Identity, ProcessStatusType.Saved, false);
            }

            this.InternalLoadFromRepository();
        }

        /// <summary>
        /// Save Process along with internally referenced objects to repository.
        /// </summary>
        public void SaveToRepository()
        {
            // Start-node layout is written into DesignTimeSettingsXml before Data is saved,
            // because InternalLoadFromRepository rebuilds the start nodes from that same XML.
            this.Data.DesignTimeSettingsXml = this.Nodes.GetStartNodesAsXML();

            // Data is saved first: SaveProcessDataToRepository replaces Data.Identity with the
            // identity the repository returns, and that happens before nodes and variables are
            // persisted.
            this.SaveProcessDataToRepository(false, false);

            RepositoryPersister.SaveToRepository(this.Nodes);
            RepositoryPersister.SaveToRepository(this.Variables);
        }

        /// <summary>
        /// Save Process
        /// </summary>
        /// <param name="upgradeFrom55">Upgrade From Version 5.5</param>
        /// <param name="isImportOrUpgrade">Is Import Or Upgrade</param>
        /// <returns>Process Rollback Log Data</returns>
        public ProcessRollbackLogData SaveToRepository(bool upgradeFrom55, bool isImportOrUpgrade)
        {
            // As in the parameterless overload, the start-node XML must be in Data before Data is
            // saved.
            this.Data.DesignTimeSettingsXml = this.Nodes.GetStartNodesAsXML();

            ProcessRollbackLogData processRollbackLogData = this.SaveProcessDataToRepository(upgradeFrom55, isImportOrUpgrade);

            // The store receives the case identity before UpdateVariableStore walks the nodes, and
            // both run before nodes and variables are persisted.
            this.variableStore.AssociatedCaseIdentity = this.Data.AssociatedCase;
            this.UpdateVariableStore();

            // The import/upgrade flag is handed to the node collection so that RepositoryPersister
            // sees it when saving the nodes.
            this.Nodes.IsImportOrUpgrade = isImportOrUpgrade;

            RepositoryPersister.SaveToRepository(this.Nodes);
            RepositoryPersister.SaveToRepository(this.Variables);

            return processRollbackLogData;
        }

        /// <summary>
        /// Validate process for various options.
        /// </summary>
        /// <param name="saveProcessOptions">Save process options</param>
        public void Validate(SaveProcessOptions saveProcessOptions)
        {
            // Collects messages in a fixed order: resource checks (skipped for imports),
            // predictive model, synchronous-map rules, then the integration-server messages
            // carried by the options. All of these reach ValidateData as its pre-collected list,
            // where a non-release save lets the map be saved despite them.
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

            ArrayList errors = new ArrayList();

            if (!saveProcessOptions.IsImport)
            {
                this.ValidateResources(errors);
            }

            this.ValidatePredictiveModel(errors);

            this.IsValidateSynchronousMap(errors);

            // ValidationErrorsFromIntegrationServer is enumerated without a null check, so callers
            // must supply at least an empty collection.
            foreach (string error in saveProcessOptions.ValidationErrorsFromIntegrationServer)
            {
                errors.Add(error);
            }

            this.ValidateData(saveProcessOptions, errors);
        }

        /// <summary>
        /// Validate activities in integration server.
        /// </summary>
        /// <param name="saveProcessOptions">Save process options</param>
        public void ValidateActivitiesInIntegrationServer(SaveProcessOptions saveProcessOptions)
        {
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

            // Each node receives the process-level .NET references just before its own
            // integration-server validation is called.
            foreach (Node node in this.Nodes)
            {
                node.SetProcessDotNetReferences(this.Data.AssociatedDotNetReferences);
                node.ValidateActivitiesInIntegrationServer(saveProcessOptions);
            }
        }

        /// <summary>
        /// Converts Xml data to Process Map
        /// </summary>
        /// <param name="xmlData">Xml Data</param>
        /// <param name="converterFilter">Converted Filter</param>
        /// <returns>IXmlConvertible object</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Fills this instance in place and always returns null. The procdata and nodelist
            // children are read without a null check, while every later section is optional and
            // skipped when absent. Sections are selected by element name, so their order in the
            // input does not matter.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // procdata must come first: it fills Data.DesignTimeSettingsXml, which defines the
            // start nodes before nodelist is converted.
            XmlConverter.ConvertFromXml(new XmlData(xmlData.XmlNode.SelectSingleNode("procdata"), xmlData), this.Data, converterFilter);

            if (this.Data.DesignTimeSettingsXml != null && !string.IsNullOrEmpty(Data.DesignTimeSettingsXml))
            {
                // Start nodes come from the design-time settings XML; nodelist is converted
                // afterwards into the same collection.
                this.Nodes.SetStartNodesFromProcessDesignTimeSettings(this.Data.DesignTimeSettingsXml, this);
            }

            XmlConverter.ConvertFromXml(new XmlData(xmlData.XmlNode.SelectSingleNode("nodelist"), xmlData), this.Nodes, converterFilter);

            // This needs both Data, which holds BusinessEventCollection, and the converted nodes,
            // so it runs right after nodelist. It gives each ordinary activity its events by
            // activity id, reversing SetEventProcessNodeMappings on export.
            this.GetEventProcessNodeMappings();

            System.Xml.XPath.XPathNavigator groupingNode = xmlData.XmlNode.SelectSingleNode("entitylist");
            if (groupingNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(groupingNode, xmlData), this.Data.Groupings, converterFilter);
            }

            System.Xml.XPath.XPathNavigator variableNode = xmlData.XmlNode.SelectSingleNode("variableslist");
            if (variableNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(variableNode, xmlData), this.Variables, converterFilter);
            }

            // Load the xml expression variable values.
            System.Xml.XPath.XPathNavigator xmlExpressionNode = xmlData.XmlNode.SelectSingleNode("procdata//xmlexpressionlist");
            if (xmlExpressionNode != null)
            {
                // xmlexpressionlist may sit anywhere below procdata and is converted into the same
                // Variables collection as variableslist, after it.
                XmlConverter.ConvertFromXml(new XmlData(xmlExpressionNode, xmlData), this.Variables, converterFilter);
            }

            System.Xml.XPath.XPathNavigator processEventNode = xmlData.XmlNode.SelectSingleNode("processeventlist");
            if (processEventNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(processEventNode, xmlData), this.Data.Events, converterFilter);
            }

            System.Xml.XPath.XPathNavigator roleNode = xmlData.XmlNode.SelectSingleNode("roleslist");
            if (roleNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(roleNode, xmlData), this.Data.Roles, converterFilter);
            }

            System.Xml.XPath.XPathNavigator dataModelNode = xmlData.XmlNode.SelectSingleNode("processdatamodels");
            if (dataModelNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(dataModelNode, xmlData), this.Data.ProcessDataModels, converterFilter);
            }

            System.Xml.XPath.XPathNavigator processTestPlanNode = xmlData.XmlNode.SelectSingleNode("testcases");
            if (processTestPlanNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(processTestPlanNode, xmlData), this.Data.TestPlan, converterFilter);
            }

            System.Xml.XPath.XPathNavigator virtualFolderNode = xmlData.XmlNode.SelectSingleNode("mapvirtualfolders");
            // Virtual folders are read only when the section exists and its virtualfolderstructure
            // child has a value; that child is dereferenced directly, so the section must contain
            // it.
            if (virtualFolderNode != null && !string.IsNullOrEmpty(virtualFolderNode.SelectSingleNode("virtualfolderstructure").Value))
            {
                XmlConverter.ConvertFromXml(new XmlData(virtualFolderNode, xmlData), this.Data.VirtualFolder, converterFilter);
            }

            System.Xml.XPath.XPathNavigator documentProcessRuleNode = xmlData.XmlNode.SelectSingleNode("documentprocessrulecollection");
            if (documentProcessRuleNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(documentProcessRuleNode, xmlData), this.Data.DocumentProcessRules, converterFilter);
            }

            return null;
        }

        /// <summary>
        /// Convert process to Xml
        /// </summary>
        /// <param name="existingXmlData">Existing Xml Data</param>
        /// <param name="options">Options</param>
        /// <returns>Xml Data</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            ProcessExportOptions processExportOptions = (ProcessExportOptions)options;

            // options is cast directly, so anything other than a ProcessExportOptions throws an
            // InvalidCastException. The XML-expression variables are placed on that shared options
            // object before any section is converted.
            System.Xml.XmlElement outerProcessXmlElement = existingXmlData.Document.CreateElement("processmap");

            ((ProcessExportOptions)options).XmlExpressionVariables = this.GetProcessXmlExpressionVariables();
            // Rebuilds Data.BusinessEventCollection from the nodes before Data is written;
            // IsSpaExport exports skip this and keep whatever collection Data already holds.
            if (!processExportOptions.IsSpaExport)
            {
                this.SetEventProcessNodeMappings();
            }

            XmlConverter.ConvertToXml(this.Data, existingXmlData, options);
            // Each converter call overwrites existingXmlData.Xml, and that text is appended to the
            // processmap element at once. Appending through InnerXml re-parses the whole content
            // each time, so sections accumulate in this order: Data, groupings, variables, roles,
            // data models, test plans, events, nodes, document rules.
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;
            XmlConverter.ConvertToXml(this.Data.Groupings, existingXmlData, options);
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;
            XmlConverter.ConvertToXml(this.Variables, existingXmlData, options);
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;
            XmlConverter.ConvertToXml(this.Data.Roles, existingXmlData, options);
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;

            // ProcessExportOptions Options for Data Model
            ProcessExportOptions dataModelOptions = new ProcessExportOptions();
            // This assignment makes dataModelOptions the same object as options, so setting
            // ExportProcessDataModels below also changes the caller's options for the remaining
            // sections and after return.
            dataModelOptions = ((ProcessExportOptions)options);
            if (this.Data.ProcessDataModels != null && this.Data.ProcessDataModels.Count > 0)
            {
                dataModelOptions.ExportProcessDataModels = true;
            }

            XmlConverter.ConvertToXml(this.Data.ProcessDataModels, existingXmlData, dataModelOptions);

            outerProcessXmlElement.InnerXml += existingXmlData.Xml;

            // Test plans are written only when the options ask for them and the plan has entries;
            // TestPlan is read without a null check here.
            if (dataModelOptions.ExportTestPlans && this.Data.TestPlan.Count > 0)
            {
                XmlConverter.ConvertToXml(this.Data.TestPlan, existingXmlData, options);
                outerProcessXmlElement.InnerXml += existingXmlData.Xml;
            }

            XmlConverter.ConvertToXml(this.Data.Events, existingXmlData, options);
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;
            XmlConverter.ConvertToXml(this.Nodes, existingXmlData, options);
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;
            XmlConverter.ConvertToXml(this.Data.DocumentProcessRules, existingXmlData, options);
            outerProcessXmlElement.InnerXml += existingXmlData.Xml;

            // existingXmlData is reused as the result: its Xml becomes the full processmap element
            // and the same object is returned.
            existingXmlData.Xml = outerProcessXmlElement.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Convert Process to string
        /// </summary>
        /// <returns>Xml String</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string ConvertToBasicXml()
        {
            // Builds a flat processmap summary by hand: identity, straight-through flag, server,
            // design-time settings, target duration, priority, cost, milestone and budget tags,
            // then roles and nodes in their basic form, then variables used in the map, states and
            // process events. The XML string is returned and also left in the local XmlData.
            XmlData xmlData = new XmlData();

            System.Xml.XmlElement outerProcessXmlElement = xmlData.Document.CreateElement("processmap");

            // Map Id
            System.Xml.XmlElement xmlMapIDElement = xmlData.Document.CreateElement("mapid");
            outerProcessXmlElement.AppendChild(xmlMapIDElement);
            System.Xml.XmlText xmlMapIDText = xmlData.Document.CreateTextNode(this.Data.Identity.Id);
            xmlMapIDElement.AppendChild(xmlMapIDText);

            // Map Version
            System.Xml.XmlElement xmlVersionElement = xmlData.Document.CreateElement("version");
            outerProcessXmlElement.AppendChild(xmlVersionElement);

            // Saved versions keep their decimal form. Otherwise Convert.ToInt32 rounds to the
            // nearest whole number, with halves going to the even neighbour, so 2.5 becomes 2 and
            // 3.5 becomes 4.
            if (this.Data.Identity.IsSavedVersion)
            {
                xmlMapIDText = xmlData.Document.CreateTextNode(this.Data.Identity.Version.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                xmlMapIDText = xmlData.Document.CreateTextNode(Convert.ToInt32(this.Data.Identity.Version, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }

            xmlVersionElement.AppendChild(xmlMapIDText);

            // Map Name
            System.Xml.XmlElement xmlMapNameElement = xmlData.Document.CreateElement("mapname");
            outerProcessXmlElement.AppendChild(xmlMapNameElement);
            xmlMapIDText = xmlData.Document.CreateTextNode(this.Data.Identity.Name);
            xmlMapNameElement.AppendChild(xmlMapIDText);

            // Straight through
            System.Xml.XmlElement xmlSTPElement = xmlData.Document.CreateElement("straightthrough");
            outerProcessXmlElement.AppendChild(xmlSTPElement);
            // Convert.ToInt32 turns the Synchronous flag into 1 or 0.
            int isStp = Convert.ToInt32(this.Data.Synchronous, CultureInfo.InvariantCulture);
            xmlMapIDText = xmlData.Document.CreateTextNode(isStp.ToString(CultureInfo.InvariantCulture));
            xmlSTPElement.AppendChild(xmlMapIDText);

            // Server Id
            System.Xml.XmlElement xmlServerIdElement = xmlData.Document.CreateElement("serverid");
            outerProcessXmlElement.AppendChild(xmlServerIdElement);
            xmlMapIDText = xmlData.Document.CreateTextNode(this.Data.ServerId);
            xmlServerIdElement.AppendChild(xmlMapIDText);

            // Design Time Settings
            System.Xml.XmlElement xmlDesignTimeElement = xmlData.Document.CreateElement("designtimesettings");
            outerProcessXmlElement.AppendChild(xmlDesignTimeElement);
            xmlMapIDText = xmlData.Document.CreateTextNode(this.Data.DesignTimeSettingsXml);
            xmlDesignTimeElement.AppendChild(xmlMapIDText);
            // The processmap element becomes the document root here; later children are still
            // appended to the element, so they land inside it.
            xmlData.Document.AppendChild(outerProcessXmlElement);

            // Target Days
            System.Xml.XmlElement xmlTargetDay = xmlData.Document.CreateElement("targetdays");
            // Days, hours, minutes and seconds of ExpectedDuration each get their own element,
            // written with invariant culture.
            xmlTargetDay.InnerText = Convert.ToString(this.Data.ExpectedDuration.Days, CultureInfo.InvariantCulture);
            outerProcessXmlElement.AppendChild(xmlTargetDay);

            // Target hour
            System.Xml.XmlElement xmlTargetHour = xmlData.Document.CreateElement("targethours");
            xmlTargetHour.InnerText = Convert.ToString(this.Data.ExpectedDuration.Hours, CultureInfo.InvariantCulture);
            outerProcessXmlElement.AppendChild(xmlTargetHour);

            // Target minutes
            System.Xml.XmlElement xmlTargetMinutes = xmlData.Document.CreateElement("targetmins");
            xmlTargetMinutes.InnerText = Convert.ToString(this.Data.ExpectedDuration.Minutes, CultureInfo.InvariantCulture);
            outerProcessXmlElement.AppendChild(xmlTargetMinutes);

            // Target Seconds
            System.Xml.XmlElement xmlTargetSeconds = xmlData.Document.CreateElement("targetsecs");
            xmlTargetSeconds.InnerText = Convert.ToString(this.Data.ExpectedDuration.Seconds, CultureInfo.InvariantCulture);
            outerProcessXmlElement.AppendChild(xmlTargetSeconds);

            // Priority 
            System.Xml.XmlElement xmlPriority = xmlData.Document.CreateElement("priority");
            xmlPriority.InnerText = Convert.ToString(this.Data.Priority, CultureInfo.InvariantCulture);
            outerProcessXmlElement.AppendChild(xmlPriority);

            // PPM
            System.Xml.XmlElement xmlCost = xmlData.Document.CreateElement("cost");
            // Six fixed decimals with invariant culture, so a cost of 12.5 is written as 12.500000
            // whatever the server locale.
            xmlCost.InnerText = this.Data.ExpectedCost.ToString("0.000000", CultureInfo.InvariantCulture);
            outerProcessXmlElement.AppendChild(xmlCost);

            // Dynamic date time for process (expected duration)
            System.Xml.XmlElement xmlExpFinishTimeVariable = xmlData.Document.CreateElement("dynexpfinishtimevar");
            // Stays empty unless a dynamic variable drives the expected duration, in which case
            // that variable's id is written.
            xmlExpFinishTimeVariable.InnerText = string.Empty;

            if (this.Data.ExpectedDuration.DynamicVariable != null)
            {
                xmlExpFinishTimeVariable.InnerText = this.Data.ExpectedDuration.DynamicVariable.Id;
            }

            outerProcessXmlElement.AppendChild(xmlExpFinishTimeVariable);

            // This tag and the scope tag below are always written with fixed values: an empty
            // string and 0.
            System.Xml.XmlElement xmlDateTimeName = xmlData.Document.CreateElement("mapmilestonesrvstdtag");
            xmlDateTimeName.InnerText = string.Empty;

            outerProcessXmlElement.AppendChild(xmlDateTimeName);

            System.Xml.XmlElement xmlDateTimeScope = xmlData.Document.CreateElement("mapmilestonescopetag");
            xmlDateTimeScope.InnerText = "0";

            outerProcessXmlElement.AppendChild(xmlDateTimeScope);

            // Map Milestone Tag (PPM)
            System.Xml.XmlElement xmlMilestoneTag = xmlData.Document.CreateElement("mapmilestonetag");
            // The milestone tag stays empty when no milestone is set.
            if (this.Data.ExpectedDuration.Milestone != null)
            {
                xmlMilestoneTag.InnerText = this.Data.ExpectedDuration.Milestone.Identity.Name;
            }

            outerProcessXmlElement.AppendChild(xmlMilestoneTag);

            // Dynamic Budget (PPM)
            System.Xml.XmlElement xmlBudgetName = xmlData.Document.CreateElement("dynamicbudget");
            xmlBudgetName.InnerText = string.Empty;
            if (this.Data.Budget.DynamicVariable != null)
            {
                xmlBudgetName.InnerText = this.Data.Budget.DynamicVariable.Id;
            }

            outerProcessXmlElement.AppendChild(xmlBudgetName);

            // Budget (PPM)
            System.Xml.XmlElement xmlBudget = xmlData.Document.CreateElement("budget");
            xmlBudget.InnerText = this.Data.Budget.Value.ToString("0.000000", CultureInfo.InvariantCulture);

            outerProcessXmlElement.AppendChild(xmlBudget);

            // Roles and nodes write their basic XML into xmlData.Xml, which is then appended.
            // Setting InnerXml replaces the element's children with freshly parsed copies, so
            // element objects created earlier are detached and must not be changed after this
            // point.
            this.Data.Roles.ConvertToBasicXml(xmlData);
            outerProcessXmlElement.InnerXml += xmlData.Xml;

            this.Nodes.ConvertToBasicXml(xmlData);
            outerProcessXmlElement.InnerXml += xmlData.Xml;

            // Add AllVariables element to XML. This is used when we are merging variables!
            if (this.VariablesUsedInMap != null && this.VariablesUsedInMap.Count > 0)
            {
                // The allvariables and designtimevariables blocks appear only when at least one
                // variable is used in the map.
                System.Xml.XmlElement allVariablesElement = xmlData.Document.CreateElement("allvariables");
                outerProcessXmlElement.AppendChild(allVariablesElement);

                System.Xml.XmlElement designTimeVariableListElement = xmlData.Document.CreateElement("designtimevariables");
                outerProcessXmlElement.AppendChild(designTimeVariableListElement);

                foreach (Variable variable in this.VariablesUsedInMap)
                {
                    System.Xml.XmlElement allVariableElement = xmlData.Document.CreateElement("allvariable");

                    System.Xml.XmlElement xmlVariableIDElement = xmlData.Document.CreateElement("varid");
                    xmlVariableIDElement.InnerText = variable.Identity.Id;
                    allVariableElement.AppendChild(xmlVariableIDElement);

                    System.Xml.XmlElement xmlVariableScopeElement = xmlData.Document.CreateElement("variablescope");
                    // Scope and type are written as their enum values cast to short, in
                    // invariant-culture digits.
                    xmlVariableScopeElement.InnerText = ((short)variable.VariableScope).ToString(CultureInfo.InvariantCulture);
                    allVariableElement.AppendChild(xmlVariableScopeElement);

                    System.Xml.XmlElement xmlVariableTypeElement = xmlData.Document.CreateElement("variabletype");
                    xmlVariableTypeElement.InnerText = ((short)variable.VariableType).ToString(CultureInfo.InvariantCulture);
                    allVariableElement.AppendChild(xmlVariableTypeElement);

                    allVariablesElement.AppendChild(allVariableElement);

                    // JSON expression variables are also listed under designtimevariables as a
                    // cloned varid and variabletype pair placed directly side by side, with no
                    // wrapping element per variable.
                    if (variable.VariableType == VariableType.JsonExpression)
                    {
                        designTimeVariableListElement.AppendChild(xmlVariableIDElement.Clone());
                        designTimeVariableListElement.AppendChild(xmlVariableTypeElement.Clone());
                    }
                }
            }

            // Add States element to XML.
            if (this.Data.States != null)
            {
                // States and events are written whenever their collections are non-null, so an
                // empty collection still yields an empty states or processeventlist element.
                System.Xml.XmlElement statesElement = xmlData.Document.CreateElement("states");
                outerProcessXmlElement.AppendChild(statesElement);

                foreach (State state in this.Data.States)
                {
                    System.Xml.XmlElement stateElement = xmlData.Document.CreateElement("state");

                    System.Xml.XmlElement xmlVariableIDElement = xmlData.Document.CreateElement("name");
                    xmlVariableIDElement.InnerText = state.Identity.Name;
                    stateElement.AppendChild(xmlVariableIDElement);

                    System.Xml.XmlElement xmlVariableScopeElement = xmlData.Document.CreateElement("statescope");
                    // Only the name and scope of each state go into the summary; events below are
                    // written the same way.
                    xmlVariableScopeElement.InnerText = Convert.ToString(state.Scope, CultureInfo.InvariantCulture);
                    stateElement.AppendChild(xmlVariableScopeElement);

                    statesElement.AppendChild(stateElement);
                }
            }

            // Add Process Event element to XML.
            if (this.Data.Events != null)
            {
                System.Xml.XmlElement processEventListElement = xmlData.Document.CreateElement("processeventlist");
                outerProcessXmlElement.AppendChild(processEventListElement);

                foreach (ProcessEvent processEvent in this.Data.Events)
                {
                    System.Xml.XmlElement processEventElement = xmlData.Document.CreateElement("processevent");

                    System.Xml.XmlElement xmlVariableIDElement = xmlData.Document.CreateElement("name");
                    xmlVariableIDElement.InnerText = processEvent.Name;
                    processEventElement.AppendChild(xmlVariableIDElement);

                    System.Xml.XmlElement xmlVariableScopeElement = xmlData.Document.CreateElement("eventscope");
                    xmlVariableScopeElement.InnerText = Convert.ToString(processEvent.Scope, CultureInfo.InvariantCulture);
                    processEventElement.AppendChild(xmlVariableScopeElement);

                    processEventListElement.AppendChild(processEventElement);
                }
            }

            xmlData.Xml = outerProcessXmlElement.OuterXml;

            return xmlData.Xml;
        }

        /// <summary>
        /// Increment version of the process.
        /// </summary>
        /// <param name="nextMajorVersion"><c>True</c> if next major version; otherwis <c>False</c>.</param>
        public void IncrementVersion(bool nextMajorVersion)
        {
            // The version before the change is kept in CurrentVersion.
            this.Data.CurrentVersion = this.Data.Identity.Version;

            if (nextMajorVersion)
            {
                // A major step floors the version and adds one, so 2.54 becomes 3.
                this.Data.Identity.Version = Math.Floor(this.Data.Identity.Version) + 1;
            }
            else
            {
                // A minor step adds 0.01 and rounds to two decimals, so 2.54 becomes exactly 2.55
                // rather than a binary value just beside it.
                this.Data.Identity.Version = this.Data.Identity.Version + 0.01;

                // Rounding is required becase we don't get correct stored version number. e.g. 2.55.
                this.Data.Identity.Version = Math.Round(this.Data.Identity.Version, 2);
            }
        }

        /// <summary>
        /// Get the process ready for save.
        /// </summary>
        /// <param name="resource">Resource.</param>
        /// <param name="release"><c>True</c> if released; otherwise <c>False</c>.</param>
        public void GetProcessReadyForSave(ResourceIdentity resource, bool release)
        {
            // Version and status are snapshotted so the catch block can restore them if anything
            // below throws; only these two values are restored.
            ArgumentValidator.ValidateForNotNull("Resource info", resource);

            double currentVersion = this.Data.Identity.Version;
            ProcessStatusType currentStatus = this.Data.Status;

            try
            {
                // Release always moves to the next major version. A plain save moves the minor
                // version unless the map is New, so a New map at 0.01 keeps 0.01 on its first
                // save, becomes Saved, and gets 0.02 on the next save.
                if (release || this.Data.Status != ProcessStatusType.New)
                {
                    this.IncrementVersion(release);
                }

                if (release)
                {
                    // A map with an OnReleaseProcess set goes to Awaiting instead of Released.
                    if (this.Data.OnReleaseProcess != null)
                    {
                        this.Data.Status = ProcessStatusType.Awaiting;
                    }
                    else
                    {
                        this.Data.Status = ProcessStatusType.Released;
                    }
                }
                else
                {
                    this.Data.Status = ProcessStatusType.Saved;
                }

                // Local time is used here, unlike SetDefaultDates, which stores UTC.
                this.Data.LastModifiedOn = DateTime.Now;
                this.Data.LastModifiedBy.Id = resource.Id;
                this.Data.LastModifiedBy.Name = resource.Name;
            }
            catch (Exception)
            {
                this.Data.Identity.Version = currentVersion;
                this.Data.Status = currentStatus;
                throw;
            }
        }

        /// <summary>
        /// Update the activity resources and data mappings using the dot net activity.
        /// </summary>
        public void UpdateActivityResourcesForProcess()
        {
            this.Nodes.UpdateActivityResourcesForProcess();
        }

        #region Convert from Xpdl

        /// <summary>
        /// Convert a node from Xpdl
        /// </summary>
        /// <param name="workflowProcessNode">Workflow Process node</param>
        /// <param name="categoryId">The parent category Id</param>
        /// <param name="resourceId">The resource Id</param>
        /// <param name="packageLevelElement">Xpdl Package level element</param>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(System.Xml.XmlNode workflowProcessNode, string categoryId, string resourceId, XpdlPackageLevelElement packageLevelElement)
        {
            // Only the package element, category id and resource id are checked;
            // workflowProcessNode is passed on as given.
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            // Milestones are reset, and LastModifiedBy becomes a new identity that holds only the
            // importing resource id.
            this.Data.Milestones = new MilestoneCollection();
            
            this.Data.LastModifiedBy = new ResourceIdentity();
            this.Data.LastModifiedBy.Id = resourceId;
            if (this.Data.LastModifiedOn == DateTime.MinValue)
            {
                this.Data.LastModifiedOn = DateTime.Now;
            }

            this.Data.ServerId = GlobalSettings.ServerId;
            // The category gets the given id and an empty name.
            this.Data.Category = new CategoryIdentity(categoryId, string.Empty);
            
            // Order matters: the identity must be set before FindProcess looks up this process,
            // roles fill resCollection before node conversion, and pools must exist before
            // annotations and groups are matched to them. Failures become UserExceptions with the
            // unknown-import-format code and the name of the failing section.
            XpdlDefaultProperties defaultProperties = new XpdlDefaultProperties();
            this.SetProcessDataFromXpdl(workflowProcessNode, packageLevelElement.Resources, defaultProperties, packageLevelElement);
            // FindProcess runs after SetProcessDataFromXpdl because it looks up the id that method
            // has just assigned.
            XpdlProcess xpdlProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(this.ProcessIdentity.Id);
            this.SetProcessVariablesFromXpdl(workflowProcessNode, xpdlProcess, packageLevelElement);
            this.SetPoolsForProcessFromXpdl(packageLevelElement);
            ResourceCollection resCollection = new ResourceCollection();
            // Roles are converted into resCollection, and node conversion below receives the same
            // collection, so node resources line up with the new role ids.
            this.SetRolesFromXpdl(workflowProcessNode, resCollection, packageLevelElement);

            XpdlNodeTransitionCollection transitionCollection = new XpdlNodeTransitionCollection();
            try
            {
                // Any failure while reading transitions is reported under the Activities section
                // name.
                transitionCollection.ConvertFromXpdl(workflowProcessNode, packageLevelElement);
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Activities");
            }

            try
            {
                System.Xml.XmlNode nodeList = XpdlUtilityMethods.SelectNode(workflowProcessNode, XpdlUtilityMethods.ConstructXPath("Activities"), packageLevelElement);
                this.Nodes.ConvertFromXpdl(nodeList, this.ProcessIdentity, transitionCollection, resCollection, defaultProperties, packageLevelElement);
            }
            catch (UserException)
            {
                // A UserException from node conversion keeps its own code and message; any other
                // exception is replaced by the generic Activities import error.
                throw;
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Activities");
            }

            this.SetCollaborationNodesFromXpdl(xpdlProcess);
            this.SetMessageFlowsFromXpdl(xpdlProcess, packageLevelElement);
            this.SetAnnotationsFromXpdl(packageLevelElement);
            this.SetGroupsFromXpdl(packageLevelElement);

            // Default access tokens are added only when the import produced none.
            if (this.Data.ResourceAccessTokens == null || this.Data.ResourceAccessTokens.Count == 0)
            {
                this.AddAccessTokens();
            }
        }

        #endregion

        /// <summary>
        /// Get Localisation Strings
        /// </summary>
        /// <returns>Localised String Collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public LocalisedStringCollection GetLocalisationStrings()
        {
            // Gathers every user-visible text as id/value pairs: process name and description
            // under fixed keys, process triggers, then per-node name and description keyed by a
            // fixed prefix plus the node id, due-date triggers, states, milestones with their
            // triggers, and roles. For a node with id 7, the name key is the name prefix followed
            // by _7.
            LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();

            localisedStringCollection.Add(
                new LocalisedString()
                {
                    Id = "B0347283E9C40F3199BF3E9BE0999A6D",
                    Value = this.ProcessIdentity.Name
                });
            
            localisedStringCollection.Add(
                new LocalisedString()
                {
                    Id = "3EBFDFD911B7B5C16A111A1E54F10D99",
                    Value = this.Data.Description
                });

            // Process-level triggers are enumerated directly by the helper, so Data.Triggers must
            // be non-null.
            BuildTriggerLocalisationStrings(localisedStringCollection, this.Data.Triggers);

            foreach (Node node in this.Nodes)
            {
                localisedStringCollection.Add(
                    new LocalisedString()
                    {
                        Id = "6872619DA49CBE5350580E69AB303134_" + node.Identity.Id.ToString(),
                        Value = node.Identity.Name
                    });

                localisedStringCollection.Add(
                    new LocalisedString()
                    {
                        Id = "40C7CE5E55ADAB174C9AEC0E68A9C8DA_" + node.Identity.Id.ToString(),
                        Value = node.NodeDescription
                    });

                ActivityNode activityNode = node as ActivityNode;
                // Only activity nodes carry due-date triggers, and null or empty lists are
                // skipped.
                if (activityNode != null && activityNode.DueDateTriggers != null && activityNode.DueDateTriggers.Count > 0)
                {
                    BuildTriggerLocalisationStrings(localisedStringCollection, activityNode.DueDateTriggers);
                }
            }

            // States and milestones are keyed by their name rather than an id, so two states with
            // the same name produce the same key.
            foreach (State state in this.Data.States)
            {
                localisedStringCollection.Add(
                    new LocalisedString()
                    {
                        Id = "9218305A70D62891B5675856852A338B_" + state.Identity.Name,
                        Value = state.Identity.Name
                    });
            }

            foreach (Milestone milestone in this.Data.Milestones)
            {
                localisedStringCollection.Add(
                    new LocalisedString()
                    {
                        Id = "88C87C3CDCDFAC22E477C2159CA829C5_" + milestone.Identity.Name,
                        Value = milestone.Identity.Name
                    });

                BuildTriggerLocalisationStrings(localisedStringCollection, milestone.Triggers);
            }

            foreach (Role role in this.Data.Roles)
            {
                // Roles use their bare id as the key, with no prefix.
                localisedStringCollection.Add(
                    new LocalisedString()
                    {
                        Id = role.Identity.Id,
                        Value = role.Identity.Name
                    });
            }

            return localisedStringCollection;
        }

        #region Set Defaults

        /// <summary>
        /// Set Defaults
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public void SetDefaults()
        {
            // Resets a map to new-capture-process defaults: a fixed category id, a generated
            // identity only if none exists, version 0.01, one default usable resource named
            // Everyone, ten full-control access tokens for that resource, one scan VRS profile,
            // capture flags, and a summary linked to the same category and identity objects.
            this.Data.Category = new CategoryIdentity();            
            this.Data.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";

            if (this.Data.Identity == null)
            {
                this.Data.Identity = new ProcessIdentity();
                this.Data.Identity.Id = BinaryConverter.GenerateGuid();
            }

            // The version is reset to 0.01 even when an identity already existed.
            this.Data.Identity.Version = 0.01;

            this.Data.DefaultUsableResources = new ResourceIdentityCollection();
            ResourceIdentity resource = new ResourceIdentity();
            resource.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resource.Name = "Everyone";
            this.Data.DefaultUsableResources = new ResourceIdentityCollection();
            this.Data.DefaultUsableResources.Add(resource);

            // Ten tokens follow, one per access type, all for the same fixed resource id and name
            // and all FullControl. AddAccessTokens builds a smaller set that has no names and
            // omits the scan VRS and separation profile types.
            this.Data.ResourceAccessTokens = new ResourceAccessCollection();

            // Maintenance Access
            ResourceAccess resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.MaintenanceAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Creation Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.CreationAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Suspend Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.SuspendAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Terminate Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.TerminateAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Restart Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.RestartAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Hold Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.HoldAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // View Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.ViewAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Scan Vrs Profile Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.ScanVrsProfileAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Separation Profile Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.SeparationProfileAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);
            
            // Update DocumentContainer Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.ResourceIdentity.Name = "Everyone";
            resourceAccess.AccessType = AccessType.UpdateDocumentContainerAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Upload VRS Profile
            this.Data.Settings.CaptureProcessSettings.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
            // Any existing scan VRS profile list is replaced by a single fixed entry whose display
            // name comes from the string table.
            ScanVrsProfileIdentity scanVrsProfile = new ScanVrsProfileIdentity();
            scanVrsProfile.Id = "C525FA863EB74348961543C740ED00A0";
            scanVrsProfile.Name = Strings.GetString(StringName.ScanVrsProfiles);
            this.Data.Settings.CaptureProcessSettings.ScanVrsProfiles.Add(scanVrsProfile);

            this.Data.Settings.CaptureProcessSettings.AllowRotateReorderImportedImages = true;

            // Text Detection Mode
            this.Data.Settings.CaptureProcessSettings.PdfTextExtractionMode = (short)ExtractionBehaviorType.Automatic;

            // Thread Pool
            this.Data.ThreadPool = new ThreadPoolIdentity();
            // A thread pool with id 0 and a localised name is assigned.
            this.Data.ThreadPool.Id = 0;
            this.Data.ThreadPool.Name = Strings.GetString(StringName.ThreadPoolTemp);

            this.Data.CaptureEnabled = true;
            this.Data.IsCaptureProcess = true;
            // ProcessSummary shares the Category and Identity objects just set on Data, so later
            // changes to either are visible through both.
            this.ProcessSummary.CaptureEnabled = true;
            this.ProcessSummary.Category = this.Data.Category;
            this.ProcessSummary.ExpectedCost = 0.0;
            this.ProcessSummary.Identity = this.Data.Identity;
            this.ProcessSummary.LatestVersion = true;
            this.ProcessSummary.ProcessType = ProcessType.BusinessProcess;
            this.ProcessSummary.SupportsSkinning = false;
        }

        /// <summary>
        /// Add default primary pool to process.
        /// </summary>
        /// <param name="poolName">Pool name.</param>
        public void AddDefaultPrimaryPool(string poolName)
        {
            this.Data.Pools = new PoolCollection();
            // Any existing pools are replaced by one primary pool, 1400 wide and 600 high at
            // position 25,25. The nested Identity initializer has no new, so it fills the identity
            // object the Pool already owns instead of creating one.
            Pool pool = new Pool()
            {
                Height = 600,
                Width = 1400,
                PoolXPosition = 25,
                PoolYPosition = 25,
                Identity =
                {
                    Id = BinaryConverter.GenerateGuid(),
                    Name = poolName,
                    PoolType = (short)PoolType.Primary
                }
            };

            pool.SwimLanes = new SwimLaneCollection();
            // The single swim lane matches the pool's height, sits at index 0 and links back
            // through the pool's generated id, so PoolId must equal pool.Identity.Id.
            SwimLane swimLane = new SwimLane()
            {
                Identity = new SwimLaneIdentity()
                {
                    Name = poolName,
                    Height = 600,
                    Index = 0,
                    PoolId = pool.Identity.Id,
                }
            };

            pool.SwimLanes.Add(swimLane);
            this.Data.Pools.Add(pool);
        }

        #endregion

        #region Get Process References

        /// <summary>
        /// Extracts all the process references i.e. Separation Profile, Document Conversion Profile etc from the process for comparison.
        /// </summary>
        /// <param name="isImportOrUpgrade"> Flag to indicate whether it is ImportOrUpgrade</param>
        /// <returns>List of process references</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "The method performs a time-consuming operation")]
        public ProcessReferenceCollection GetProcessReferences(bool isImportOrUpgrade)
        {
            // Reference collection to return
            ProcessReferenceCollection referenceCollection = new ProcessReferenceCollection();

            // Process-capture references
            this.GetSeparationProfileReferences(referenceCollection);
            // Profile references come from process-level capture settings, when capture is
            // enabled, and from node settings. Every helper adds through
            // AddProcessReferenceToCollection, which stamps each reference with the current
            // ProcessIdentity.
            this.GetDocumentConversionProfiles(referenceCollection);
            this.GetBarcodePatchcodeProfiles(referenceCollection);
            this.GetScanVrsProfilesProcessReferences(referenceCollection);
            this.GetPdfGenerationProfilesProcessReferences(referenceCollection);

            // Process-node references
            this.GetClassificationGroupProcessReference(referenceCollection, isImportOrUpgrade);

            // Data-model references cover only DataObject variables whose model is not one of the
            // process's own data models.
            this.GetDataModelReferences(referenceCollection);

            return referenceCollection;
        }

        #endregion

        #region Replace Old Id With New Id

        /// <summary>
        /// Resolve id conflicts.
        /// </summary>
        public void ReplaceOldRoleIdWithNewRoleId()
        {
            // Gives every role a fresh GUID and records old to new ids. Role ids must be distinct,
            // because Dictionary.Add throws on a repeated key. Milestone trigger alerts, default
            // usable resources and node references are then rewritten, and ids not found in the
            // map are left as they are.
            Dictionary<string, string> roleIds = new Dictionary<string, string>();

            foreach (Role role in this.Data.Roles)
            {
                string oldRoleId = role.Identity.Id;
                role.Identity.Id = BinaryConverter.GenerateGuid();
                roleIds.Add(oldRoleId, role.Identity.Id);
            }

            foreach (Milestone milestone in this.Data.Milestones)
            {
                foreach (Trigger trigger in milestone.Triggers)
                {
                    // GetNewRoleId returns null for an id that is not an old role id, so the
                    // IsNullOrEmpty test leaves non-role resources untouched.
                    string newRoleId = this.GetNewRoleId(roleIds, trigger.AlertTaskDetails.ResourceId);

                    if (!string.IsNullOrEmpty(newRoleId))
                    {
                        trigger.AlertTaskDetails.ResourceId = newRoleId;
                    }
                }
            }

            // Default usable resources whose id is an old role id follow that role to its new id.
            foreach (ResourceIdentity resourceIdentity in this.Data.DefaultUsableResources)
            {
                string newRoleId = this.GetNewRoleId(roleIds, resourceIdentity.Id);

                if (!string.IsNullOrEmpty(newRoleId))
                {
                    resourceIdentity.Id = newRoleId;
                }
            }

            // Node references are rewritten through the public overload with the same map.
            this.ReplaceOldRoleIdWithNewRoleIdInNodes(roleIds);
        }

        /// <summary>
        /// Replaces old role ids with the new role ids in the nodes.
        /// </summary>
        /// <param name="roleIds">Dictionary of old and new role Ids.</param>
        public void ReplaceOldRoleIdWithNewRoleIdInNodes(Dictionary<string, string> roleIds)
        {
            // Rewrites role ids wherever nodes keep them: a job owner's static owner, the email
            // targets inside a .NET activity's parameter XML, and the usable, excluded and alert
            // resources of any activity node. The first two branches exclude each other, but both
            // are followed by the activity-node block, which applies to any ActivityNode.
            foreach (Node node in this.Nodes)
            {
                if (node.NodeType == NodeType.JobOwnerActivity)
                {
                    JobOwnerActivity jobOwnerAct = (JobOwnerActivity)node;
                    // Only a non-dynamic owner has its static resource id replaced.
                    if (!jobOwnerAct.OwnerResource.Dynamic)
                    {
                        string newRoleId = this.GetNewRoleId(roleIds, jobOwnerAct.OwnerResource.StaticResource.Id);

                        if (!string.IsNullOrEmpty(newRoleId))
                        {
                            jobOwnerAct.OwnerResource.StaticResource.Id = newRoleId;
                        }
                    }
                }
                else if (node.DesignTimeType == 102)
                {
                    // A DesignTimeType of 102 selects a .NET activity whose parameter mapping XML
                    // is deserialized, edited and written back. Only parameters named emailInfo
                    // are touched, and within them only the FromField, ToField, CCField and
                    // BccField members.
                    DotNetActivity dotNetActivity = node as DotNetActivity;

                    parameters parametersMapping = XmlConverter.ConvertFromXml<parameters>(dotNetActivity.ParamsMappingXML);

                    foreach (Parameter param in parametersMapping.param)
                    {
                        if (param.Name == "emailInfo")
                        {
                            Member fromField = param.Member.Find(delegate(Member x) { return x.Name == "FromField"; });
                            this.CheckAndUpdateTargetFieldForEmail(roleIds, fromField);

                            Member toField = param.Member.Find(delegate(Member x) { return x.Name == "ToField"; });
                            this.CheckAndUpdateTargetFieldForEmail(roleIds, toField);

                            Member ccField = param.Member.Find(delegate(Member x) { return x.Name == "CCField"; });
                            this.CheckAndUpdateTargetFieldForEmail(roleIds, ccField);

                            Member bccField = param.Member.Find(delegate(Member x) { return x.Name == "BccField"; });
                            this.CheckAndUpdateTargetFieldForEmail(roleIds, bccField);
                        }
                    }

                    // The edited mapping is serialized back into ParamsMappingXML; changes to the
                    // deserialized objects would not reach the stored string otherwise.
                    dotNetActivity.ParamsMappingXML = XmlConverter.ConvertToXml(parametersMapping);
                }

                ActivityNode activityNode = node as ActivityNode;
                if (activityNode != null)
                {
                    // Usable and excluded resources are rewritten only when Resources is set;
                    // AdvanceWorkflowRules is then read without a further check.
                    if (activityNode.Resources != null)
                    {
                        foreach (ActivityResource resource in activityNode.Resources.UsableResources)
                        {
                            string newRoleId = this.GetNewRoleId(roleIds, resource.Id);

                            if (!string.IsNullOrEmpty(newRoleId))
                            {
                                resource.Id = newRoleId;
                            }
                        }

                        foreach (ActivityResource resource in activityNode.Resources.AdvanceWorkflowRules.ExcludedResources)
                        {
                            string newRoleId = this.GetNewRoleId(roleIds, resource.Id);

                            if (!string.IsNullOrEmpty(newRoleId))
                            {
                                resource.Id = newRoleId;
                            }
                        }
                    }

                    // Only due-date triggers with alert details carry a resource id to rewrite.
                    foreach (Trigger trigger in activityNode.DueDateTriggers)
                    {
                        if (trigger.AlertTaskDetails != null)
                        {
                            string newRoleId = this.GetNewRoleId(roleIds, trigger.AlertTaskDetails.ResourceId);

                            if (!string.IsNullOrEmpty(newRoleId))
                            {
                                trigger.AlertTaskDetails.ResourceId = newRoleId;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the created and modified dates of the process to the current date and time in UTC format.
        /// </summary>
        public void SetDefaultDates()
        {
            // Each of the five timestamps reads UtcNow separately, so they may differ by a few
            // ticks.
            this.ProcessSummary.LastModifiedDate = DateTime.UtcNow;
            this.ProcessSummary.CreationDate = DateTime.UtcNow;
            this.Data.CreationDate = DateTime.UtcNow;
            this.Data.OriginalLastModifiedOn = DateTime.UtcNow;
            this.Data.LastModifiedOn = DateTime.UtcNow;
        }

        #endregion

        #region Compare Artefacts

        /// <summary>
        /// Compare artefacts of current process with other processes.
        /// </summary>
        /// <param name="processToCompareWith">Process to compare with.</param>
        /// <returns>Compared Process Output</returns>
        public CompareProcessOutput CompareWith(Process processToCompareWith)
        {
            // The case id comes from this process, or from the other one when this has none, and
            // decides whether case variables join both variable lists.
            ArgumentValidator.ValidateForNotNull("processToCompareWith", processToCompareWith);
            string caseId = this.Data.AssociatedCase?.CaseId ?? processToCompareWith.Data.AssociatedCase?.CaseId;

            // Variables
            (VariableCollection, VariableCollection) allVariables = GetAllVariables(caseId, processToCompareWith.Variables);
            // Both lists hold their own process variables plus the same server and case variable
            // objects, so only process-level variables can differ between the two sides.
            VariableCollection variables = allVariables.Item1;
            VariableCollection variablesToCompareWith = allVariables.Item2;

            CompareProcessOutput compareProcessOutput = new CompareProcessOutput();

            // Page renditions are needed for comparing imported activities.
            PageRenditionCollection pageRenditions = RepositoryFactory.CreateServerRepository().GetPageRenditions();
            // Page renditions are fetched once and used by both the Data comparison and the node
            // comparison.
            compareProcessOutput.Artefacts.AddRange(this.Data.CompareWith(processToCompareWith.Data, variables, variablesToCompareWith, pageRenditions));

            // Compare this Variable
            (VariableCollection, VariableCollection) variablesExcludingBusinessData = GetVariablesExcludingBusinessData(processToCompareWith);
            // The variable artefact compares each side without its own business-data variables,
            // together with the input variables, versions and data models of both sides.
            VariableCollection thisVariablesExcludingBusinessData = variablesExcludingBusinessData.Item1;
            VariableCollection variablesToCompareWithExcludingBusinessData = variablesExcludingBusinessData.Item2;

            compareProcessOutput.Artefacts.Add(
                thisVariablesExcludingBusinessData.CompareWith(
                    variablesToCompareWithExcludingBusinessData,
                    this.Data.InputVariables,
                    processToCompareWith.Data.InputVariables,
                    this.Data.Identity.Version,
                    processToCompareWith.Data.Identity.Version,
                    this.Data.ProcessDataModels,
                    processToCompareWith.Data.ProcessDataModels));
            
            // Compare Activities
            compareProcessOutput.Artefacts.AddRange(
                this.Nodes.CompareWith(
                    processToCompareWith.Nodes,
                    this.Data.Identity.Version,
                    processToCompareWith.Data.Identity.Version,
                    variables,
                    variablesToCompareWith,
                    pageRenditions));

            // Artefacts come in three parts, in this order: those from Data, one variable
            // artefact, then those from the nodes.
            return compareProcessOutput;
        }

        #endregion

        #region Add Access tokens for Quick Capture

        /// <summary>
        /// Add access tokens for quick capture.
        /// </summary>
        /// <param name="maintenanceAccess">Maintenance access.</param>
        /// <param name="functionalAccess">Functional access.</param>
        public void AddQuickCaptureAccessTokens(ResourceAccessCollection maintenanceAccess, ResourceIdentityCollection functionalAccess)
        {
            // Replaces all tokens. The maintenance tokens are added as given, then each functional
            // resource gets nine FullControl tokens, one per access type from creation to
            // document-container update, with no maintenance token. Two maintenance tokens and
            // three functional resources give 2 + 3 × 9 = 29 tokens.
            ArgumentValidator.ValidateForNotNull("maintenanceAccess", maintenanceAccess);
            ArgumentValidator.ValidateForNotNull("functionalAccess", functionalAccess);

            this.Data.ResourceAccessTokens = new ResourceAccessCollection();

            // Attach the maintenance access
            foreach (ResourceAccess resourceAccess in maintenanceAccess)
            {
                this.Data.ResourceAccessTokens.Add(resourceAccess);
            }

            // The nine tokens of one resource all hold the passed ResourceIdentity object itself
            // rather than copies.
            foreach (ResourceIdentity resourceIdentity in functionalAccess)
            {
                // Add creation access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.CreationAccess, PermissionType.FullControl, resourceIdentity));

                // Add suspend access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.SuspendAccess, PermissionType.FullControl, resourceIdentity));

                // Add terminate access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.TerminateAccess, PermissionType.FullControl, resourceIdentity));

                // Add restart access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.RestartAccess, PermissionType.FullControl, resourceIdentity));

                // Add hold access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.HoldAccess, PermissionType.FullControl, resourceIdentity));

                // Add view access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.ViewAccess, PermissionType.FullControl, resourceIdentity));

                // Add Scan Vrs Profile access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.ScanVrsProfileAccess, PermissionType.FullControl, resourceIdentity));

                // Add Separation Profile access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.SeparationProfileAccess, PermissionType.FullControl, resourceIdentity));

                // Add Update Document Container access
                this.Data.ResourceAccessTokens.Add(this.GetAccessToken(AccessType.UpdateDocumentContainerAccess, PermissionType.FullControl, resourceIdentity));
            }
        }

        #endregion

        /// <summary>
        /// Returns all the variables.
        /// </summary>
        /// <param name="caseId">Case Id.</param>
        /// <param name="variablesToCompareWith">Variables to compare with.</param>
        /// <returns>Collection of variables.</returns>
        private (VariableCollection, VariableCollection) GetAllVariables(string caseId, VariableCollection variablesToCompareWith)
        {
            // AddRange will also create new lists
            var variables = new VariableCollection();
            // Both returned lists are new collections, so adding server and case variables here
            // leaves this process's Variables and the other process's Variables unchanged.
            var variablesToCompareWithClone = new VariableCollection();

            // process variables
            variables.AddRange(this.Variables);
            variablesToCompareWithClone.AddRange(variablesToCompareWith);

            // server variables
            VariableCollection serverVariables = this.variableStore.GetServerVariables(false);

            // Server variables are fetched once, and the same objects go into both lists.
            variables.AddRange(serverVariables);
            variablesToCompareWithClone.AddRange(serverVariables);

            // case variables
            if (!string.IsNullOrEmpty(caseId))
            {
                // Case variables are added only when a case id was found on either process.
                VariableCollection caseVariables = this.variableStore.GetCaseVariables(caseId);

                variables.AddRange(caseVariables);
                variablesToCompareWithClone.AddRange(caseVariables);
            }

            return (variables, variablesToCompareWithClone);
        }

        /// <summary>
        /// Removes business-data variables from each side using that side's own BusinessData list,
        /// matching by Identity.Id. Each variable is checked against the whole list, so the work
        /// grows with both counts.
        /// </summary>
        private (VariableCollection, VariableCollection) GetVariablesExcludingBusinessData(Process processToCompareWith)
        {
            var thisVariablesExcludingBusinessData = new VariableCollection();
            var variablesToCompareWithExcludingBusinessData = new VariableCollection();

            // Find the business data variables of this process
            foreach (Variable variable in this.Variables)
            {
                // A variable is kept when no business-data entry shares its id.
                if (this.Data.BusinessData.FirstOrDefault(businessdata => businessdata.Identity.Id == variable.Identity.Id) == null)
                {
                    thisVariablesExcludingBusinessData.Add(variable);
                }
            }

            // Find the business data variables of the process to compare with
            foreach (Variable variable in processToCompareWith.Variables)
            {
                if (processToCompareWith.Data.BusinessData.FirstOrDefault(businessdata => businessdata.Identity.Id == variable.Identity.Id) == null)
                {
                    variablesToCompareWithExcludingBusinessData.Add(variable);
                }
            }

            return (thisVariablesExcludingBusinessData, variablesToCompareWithExcludingBusinessData);
        }

        /// <summary>
        /// Gets the Separation Profile references from the process and adds them to the process references collection (if any are found).
        /// </summary>
        /// <param name="processReferenceCollection">Process references list to fill into.</param>
        private void GetSeparationProfileReferences(ProcessReferenceCollection processReferenceCollection)
        {
            // Find all Separation Profiles at Process Level
            if (this.Data.CaptureEnabled && this.Data.Settings != null && this.Data.Settings.CaptureProcessSettings != null)
            {
                // Process-level profiles are collected only when capture is enabled and capture
                // settings exist, and each needs a non-empty id. The device separation profile is
                // a second, independent process-level slot.
                if (this.Data.Settings.CaptureProcessSettings.SeparationProfile != null && !string.IsNullOrEmpty(this.Data.Settings.CaptureProcessSettings.SeparationProfile.Id))
                {
                    this.AddProcessReferenceToCollection(
                        processReferenceCollection,
                        this.Data.Settings.CaptureProcessSettings.SeparationProfile.Id,
                        this.Data.Settings.CaptureProcessSettings.SeparationProfile.Name,
                        ProcessReferenceType.SeparationProfile);
                }

                if (this.Data.Settings.CaptureProcessSettings.DeviceSeparationProfile != null && !string.IsNullOrEmpty(this.Data.Settings.CaptureProcessSettings.DeviceSeparationProfile.Id))
                {
                    this.AddProcessReferenceToCollection(
                        processReferenceCollection,
                        this.Data.Settings.CaptureProcessSettings.DeviceSeparationProfile.Id,
                        this.Data.Settings.CaptureProcessSettings.DeviceSeparationProfile.Name,
                        ProcessReferenceType.SeparationProfile);
                }
            }

            // Nodes are scanned whether or not capture is enabled at process level.
            // Separation/classification and scan capture activities carry the profile directly,
            // while composite activities hold it inside SeparationClassificationCapture actions.
            this.Nodes.ForEach(delegate(Node node)
            {
                if (node.NodeType == NodeType.SeparationClassificationCaptureActivity)
                {
                    SeparationClassificationCaptureActivity activity = node as SeparationClassificationCaptureActivity;
                    if (activity.SeparationProfile != null && !string.IsNullOrEmpty(activity.SeparationProfile.Id))
                    {
                        this.AddProcessReferenceToCollection(
                            processReferenceCollection,
                            activity.SeparationProfile.Id,
                            activity.SeparationProfile.Name,
                            ProcessReferenceType.SeparationProfile);
                    }
                }
                else if (node.NodeType == NodeType.ScanCaptureActivity)
                {
                    ScanCaptureActivity activity = node as ScanCaptureActivity;

                    // Get separation profile in ScanCaptureActivity
                    if (activity.SeparationProfile != null && !string.IsNullOrEmpty(activity.SeparationProfile.Id))
                    {
                        this.AddProcessReferenceToCollection(
                            processReferenceCollection,
                            activity.SeparationProfile.Id,
                            activity.SeparationProfile.Name,
                            ProcessReferenceType.SeparationProfile);
                    }
                }
                else if (node.NodeType == NodeType.Composite)
                {
                    CompositeActivity compositeActivity = node as CompositeActivity;

                    // The composite settings are cast with as and then enumerated, so every
                    // composite node must carry CompositeCaptureActivitySettings.
                    CompositeCaptureActivitySettings captureActivitySettings = compositeActivity.ActivitySettings
                        as CompositeCaptureActivitySettings;
                    
                    // Find the separation profile in the Composite capture activity
                    foreach (DalsaTix.Core.Model.Capture.Action action in captureActivitySettings.Actions)
                    {
                        if (action.ActionType == CpuServerActionType.SeparationClassificationCapture
                            && action.SeparationClassificationCaptureActivitySettings != null
                            && action.SeparationClassificationCaptureActivitySettings.SeparationProfile != null
                            && !string.IsNullOrEmpty(action.SeparationClassificationCaptureActivitySettings.SeparationProfile.Id))
                        {
                            SeparationProfileIdentity separationProfileIdentity
                                = action.SeparationClassificationCaptureActivitySettings.SeparationProfile;

                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                separationProfileIdentity.Id,
                                separationProfileIdentity.Name,
                                ProcessReferenceType.SeparationProfile);
                        }
                    }
                }
            });
        }
        
        /// <summary>
        /// Gets the Doc Conversion Profile references from the process and adds them to the process references collection (if any are found).
        /// </summary>
        /// <param name="processReferenceCollection">Process references list to fill into.</param>
        private void GetDocumentConversionProfiles(ProcessReferenceCollection processReferenceCollection)
        {
            // Find all Doc Conversion Profiles at Process Level
            if (this.Data.CaptureEnabled && this.Data.Settings != null && this.Data.Settings.CaptureProcessSettings != null)
            {
                // Each process-level document conversion profile is added as listed; node-level
                // profiles below also need a non-empty id.
                foreach (DocumentConversionProfileIdentity docConvProfile in this.Data.Settings.CaptureProcessSettings.DocConversionProfiles)
                {
                    this.AddProcessReferenceToCollection(
                        processReferenceCollection,
                        docConvProfile.Id,
                        docConvProfile.Name,
                        ProcessReferenceType.DocConversionProfile);
                }
            }
            
            this.Nodes.ForEach(delegate(Node node)
            {
                if (node.NodeType == NodeType.DocumentConversion)
                {
                    DocumentConversionActivity activity = node as DocumentConversionActivity;
                    if (activity.DocumentConversionProfile != null && !string.IsNullOrEmpty(activity.DocumentConversionProfile.Id))
                    {
                        this.AddProcessReferenceToCollection(
                            processReferenceCollection,
                            activity.DocumentConversionProfile.Id,
                            activity.DocumentConversionProfile.Name,
                            ProcessReferenceType.DocConversionProfile);
                    }
                }
            });
        }

        /// <summary>
        /// Gets the Barcode Path Code Profile references from the process and adds them to the process references collection (if any are found).
        /// </summary>
        /// <param name="processReferenceCollection">Process references list to fill into.</param>
        private void GetBarcodePatchcodeProfiles(ProcessReferenceCollection processReferenceCollection)
        {
            if (this.Data.CaptureEnabled && this.Data.Settings != null && this.Data.Settings.CaptureProcessSettings != null)
            {
                // At process level the barcode profile needs both a non-empty id and a non-empty
                // name; node-level profiles below need only a non-empty id.
                if (!string.IsNullOrEmpty(this.Data.Settings.CaptureProcessSettings.BarcodePatchcodeProfile.Id)
                    && !string.IsNullOrEmpty(this.Data.Settings.CaptureProcessSettings.BarcodePatchcodeProfile.Name))
                {
                    this.AddProcessReferenceToCollection(
                         processReferenceCollection,
                         this.Data.Settings.CaptureProcessSettings.BarcodePatchcodeProfile.Id,
                         this.Data.Settings.CaptureProcessSettings.BarcodePatchcodeProfile.Name,
                         ProcessReferenceType.BarcodeProfile);
                }
            }
            
            this.Nodes.ForEach(delegate(Node node)
            {
                // Barcode detection and scan capture nodes can both name a barcode profile.
                if (node.NodeType == NodeType.BarcodePatchcodeDetection)
                {
                    BarcodePatchcodeDetectionActivity activity = node as BarcodePatchcodeDetectionActivity;
                    if (activity.BarcodePatchcodeProfile != null && !string.IsNullOrEmpty(activity.BarcodePatchcodeProfile.Id))
                    {
                        this.AddProcessReferenceToCollection(
                            processReferenceCollection,
                            activity.BarcodePatchcodeProfile.Id,
                            activity.BarcodePatchcodeProfile.Name,
                            ProcessReferenceType.BarcodeProfile);
                    }
                }
                else if (node.NodeType == NodeType.ScanCaptureActivity)
                {
                    ScanCaptureActivity activity = node as ScanCaptureActivity;

                    if (activity.BarcodePatchcodeProfile != null && !string.IsNullOrEmpty(activity.BarcodePatchcodeProfile.Id))
                    {
                        this.AddProcessReferenceToCollection(
                             processReferenceCollection,
                             activity.BarcodePatchcodeProfile.Id,
                             activity.BarcodePatchcodeProfile.Name,
                             ProcessReferenceType.BarcodeProfile);
                    }
                }
            });
        }

        /// <summary>
        /// Gets the ScanVrs Profile references from the process and adds them to the process references collection (if any are found).
        /// </summary>
        /// <param name="processReferenceCollection">Process references list to fill into.</param>
        private void GetScanVrsProfilesProcessReferences(ProcessReferenceCollection processReferenceCollection)
        {
            if (this.Data.CaptureEnabled && this.Data.Settings != null && this.Data.Settings.CaptureProcessSettings != null)
            {
                // Scan Vrs Profiles
                foreach (ScanVrsProfileIdentity scanVrsProfile in this.Data.Settings.CaptureProcessSettings.ScanVrsProfiles)
                {
                    // Process-level scan VRS entries need only a non-null id, so an empty id still
                    // produces a reference.
                    if (scanVrsProfile.Id != null)
                    {
                        this.AddProcessReferenceToCollection(
                                 processReferenceCollection,
                                 scanVrsProfile.Id,
                                 scanVrsProfile.Name,
                                 ProcessReferenceType.ScanVRSProfile);
                    }
                }

                // The device scan VRS profile is a separate process-level slot with the same
                // non-null id rule.
                if (this.Data.Settings.CaptureProcessSettings.DeviceScanVrsProfile != null
                    && this.Data.Settings.CaptureProcessSettings.DeviceScanVrsProfile.Id != null)
                {
                    this.AddProcessReferenceToCollection(
                                 processReferenceCollection,
                                 this.Data.Settings.CaptureProcessSettings.DeviceScanVrsProfile.Id,
                                 this.Data.Settings.CaptureProcessSettings.DeviceScanVrsProfile.Name,
                                 ProcessReferenceType.ScanVRSProfile);
                }
            }
            
            this.Nodes.ForEach(delegate(Node node)
            {
                if (node.NodeType == NodeType.ImageProcessing)
                {
                    ImageProcessingActivity activity = node as ImageProcessingActivity;
                    if (activity.ScanVrsProfile != null && activity.ScanVrsProfile.Id != null)
                    {
                        this.AddProcessReferenceToCollection(
                             processReferenceCollection,
                             activity.ScanVrsProfile.Id,
                             activity.ScanVrsProfile.Name,
                             ProcessReferenceType.ScanVRSProfile);
                    }
                }
                else if (node.NodeType == NodeType.ScanCaptureActivity)
                {
                    ScanCaptureActivity activity = node as ScanCaptureActivity;

                    // Scan Vrs Profiles
                    if (activity.ScanVrsProfiles != null)
                    {
                        // Every profile in a scan activity's list is added as it stands.
                        foreach (ScanVrsProfileIdentity scanVrsProfile in activity.ScanVrsProfiles)
                        {
                            this.AddProcessReferenceToCollection(
                                 processReferenceCollection,
                                 scanVrsProfile.Id,
                                 scanVrsProfile.Name,
                                 ProcessReferenceType.ScanVRSProfile);
                        }
                    }
                }
                else if (node.NodeType == NodeType.Composite)
                {
                    CompositeActivity compositeActivity = node as CompositeActivity;

                    CompositeCaptureActivitySettings captureActivitySettings = compositeActivity.ActivitySettings
                        as CompositeCaptureActivitySettings;

                    // Find the scan VRS profile in the Composite capture activity
                    foreach (DalsaTix.Core.Model.Capture.Action action in captureActivitySettings.Actions)
                    {
                        // Within composite activities, only ImageProcessingCapture actions whose
                        // profile has an id contribute.
                        if (action.ActionType == CpuServerActionType.ImageProcessingCapture
                            && action.ImageProcessingActivitySettings != null
                            && action.ImageProcessingActivitySettings.ScanVrsProfile != null
                            && action.ImageProcessingActivitySettings.ScanVrsProfile.Id != null)
                        {
                            ScanVrsProfileIdentity scanVrsProfile = action.ImageProcessingActivitySettings.ScanVrsProfile;

                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                scanVrsProfile.Id,
                                scanVrsProfile.Name,
                                ProcessReferenceType.ScanVRSProfile);
                        }
                    }
                }                
            });
        }
        
        /// <summary>
        /// Gets the PDF Generation Profile references from the process and adds them to the process references collection (if any are found).
        /// </summary>
        /// <param name="processReferenceCollection">Process references list to fill into.</param>
        private void GetPdfGenerationProfilesProcessReferences(ProcessReferenceCollection processReferenceCollection)
        {
            // PDF generation profiles are read only from nodes; there is no process-level branch.
            this.Nodes.ForEach(delegate(Node node)
            {
                if (node.NodeType == NodeType.PDFGenerationActivity)
                {
                    PDFGenerationCaptureActivity activity = node as PDFGenerationCaptureActivity;
                    if (activity.PdfProfileId != null && activity.PdfProfileId.Id != null)
                    {
                        this.AddProcessReferenceToCollection(
                             processReferenceCollection,
                             activity.PdfProfileId.Id,
                             activity.PdfProfileId.Name,
                             ProcessReferenceType.PdfGerenerationProfile);
                    }
                }
            });
        }

        /// <summary>
        /// DataObject variables hold a JSON value with a ModelIdentity member, parsed dynamically,
        /// so a missing member fails at run time. A model whose id matches one of the process's own
        /// data models is skipped, and any other is reported as a DataModel reference.
        /// </summary>
        private void GetDataModelReferences(ProcessReferenceCollection processReferenceCollection)
        {
            // Get datamodel reference from variable in the map
            foreach (Variable variable in this.Variables.FindAll(x => x.VariableType == VariableType.DataObject))
            {
                // For a value whose ModelIdentity has Id m1 and Name Orders, with no process data
                // model m1, the reference m1/Orders is added.
                dynamic identity = JsonConverter.ConvertToObject(variable.Value.ToString(), typeof(object));
                List<DataModel> matchedDataModels = this.Data.ProcessDataModels.FindAll(dataModel => dataModel.Identity.Id == identity.ModelIdentity.Id.Value);

                // FindAll returns an empty list rather than null when nothing matches, so the
                // count test is what decides.
                if (matchedDataModels == null || matchedDataModels.Count == 0)
                {
                    string id = identity.ModelIdentity.Id.Value;
                    string name = identity.ModelIdentity.Name.Value;
                    this.AddProcessReferenceToCollection(
                                    processReferenceCollection,
                                    id,
                                    name,
                                    ProcessReferenceType.DataModel);
                }
            }
        }
        
        /// <summary>
        /// Gets the Classification Group references from the process and adds them to the process references collection (if any are found).
        /// </summary>
        /// <param name="processReferenceCollection">Process references list to fill into.</param>
        /// <param name="isImportOrUpgrade">Flag to indicate whether it is ImportOrUpgrade</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void GetClassificationGroupProcessReference(ProcessReferenceCollection processReferenceCollection, bool isImportOrUpgrade)
        {
            // On import or upgrade, gathering references also clears AutomaticallyPopulate on the
            // process classification group. Because SaveProcessDataToRepository calls
            // GetProcessReferences before saving, the cleared flag is part of the saved Data.
            if (isImportOrUpgrade)
            {
                this.Data.ClassificationGroup.AutomaticallyPopulate = false;
            }

            // Find all Classification Groups
            if (!string.IsNullOrEmpty(this.Data.ClassificationGroup.Id))
            {
                this.AddProcessReferenceToCollection(
                    processReferenceCollection,
                    this.Data.ClassificationGroup.Id,
                    this.Data.ClassificationGroup.Name,
                    ProcessReferenceType.ClassificationGroup);
            }

            // The classification group in the capture settings is a second process-level reference
            // and is read only when capture is enabled.
            if (this.Data.CaptureEnabled && this.Data.Settings != null && this.Data.Settings.CaptureProcessSettings != null &&
               !string.IsNullOrEmpty(this.Data.Settings.CaptureProcessSettings.ClassificationGroup.Id))
            {
                this.AddProcessReferenceToCollection(
                    processReferenceCollection,
                    this.Data.Settings.CaptureProcessSettings.ClassificationGroup.Id,
                    this.Data.Settings.CaptureProcessSettings.ClassificationGroup.Name,
                    ProcessReferenceType.ClassificationGroup);
            }

            this.Nodes.ForEach(delegate(Node node)
            {
                // Each capture activity type can carry a group on the node and another in its
                // settings, so both are checked. The settings are cast with as and then
                // dereferenced, so each node must hold the matching settings type.
                switch (node.NodeType)
                {
                    case NodeType.ScanCaptureActivity:
                        #region Scan Capture Activity
                        ScanCaptureActivity scanCaptureActivity = node as ScanCaptureActivity;
                        if (scanCaptureActivity.ClassificationGroup != null && !string.IsNullOrEmpty(scanCaptureActivity.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                scanCaptureActivity.ClassificationGroup.Id,
                                scanCaptureActivity.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }
                        
                        ScanCaptureActivitySettings scanActivitySettings = scanCaptureActivity.ActivitySettings as ScanCaptureActivitySettings;
                        if (scanActivitySettings.ClassificationGroup != null && !string.IsNullOrEmpty(scanActivitySettings.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                scanActivitySettings.ClassificationGroup.Id,
                                scanActivitySettings.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        break;
                        #endregion
                    case NodeType.SeparationClassificationCaptureActivity:
                        #region Separation And Classification Capture Activity
                        SeparationClassificationCaptureActivity separationCaptureActivity = node as SeparationClassificationCaptureActivity;
                        if (separationCaptureActivity.ClassificationGroup != null && !string.IsNullOrEmpty(separationCaptureActivity.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                separationCaptureActivity.ClassificationGroup.Id,
                                separationCaptureActivity.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        SeparationClassificationCaptureActivitySettings separationActivitySettings = separationCaptureActivity.ActivitySettings
                            as SeparationClassificationCaptureActivitySettings;
                        if (separationActivitySettings.ClassificationGroup != null && !string.IsNullOrEmpty(separationActivitySettings.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                separationActivitySettings.ClassificationGroup.Id,
                                separationActivitySettings.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        break;
                        #endregion
                    case NodeType.DocumentReviewCaptureActivity:
                        #region Document Review Capture Activity
                        DocumentReviewCaptureActivity documentReviewCaptureActivity = node as DocumentReviewCaptureActivity;
                        if (documentReviewCaptureActivity.ClassificationGroup != null && !string.IsNullOrEmpty(documentReviewCaptureActivity.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                documentReviewCaptureActivity.ClassificationGroup.Id,
                                documentReviewCaptureActivity.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        DocumentReviewCaptureActivitySettings documentReviewActivitySettings = documentReviewCaptureActivity.ActivitySettings
                            as DocumentReviewCaptureActivitySettings;
                        if (documentReviewActivitySettings.ClassificationGroup != null && !string.IsNullOrEmpty(documentReviewActivitySettings.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                documentReviewActivitySettings.ClassificationGroup.Id,
                                documentReviewActivitySettings.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        break;
                        #endregion
                    case NodeType.ValidationCaptureActivity:
                        #region Validation Capture Activity
                        ValidationCaptureActivity validationCaptureActivity = node as ValidationCaptureActivity;
                        if (validationCaptureActivity.ClassificationGroup != null && !string.IsNullOrEmpty(validationCaptureActivity.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                validationCaptureActivity.ClassificationGroup.Id,
                                validationCaptureActivity.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        ValidationCaptureActivitySettings validationActivitySettings = validationCaptureActivity.ActivitySettings
                            as ValidationCaptureActivitySettings;
                        if (validationActivitySettings.ClassificationGroup != null && !string.IsNullOrEmpty(validationActivitySettings.ClassificationGroup.Id))
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                validationActivitySettings.ClassificationGroup.Id,
                                validationActivitySettings.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }

                        break;
                        #endregion
                    case NodeType.ExtractionCaptureActivity:
                        #region Extraction Capture Activity
                        ExtractionCaptureActivity extractionCaptureActivity = node as ExtractionCaptureActivity;
                        if (extractionCaptureActivity.ClassificationGroup != null)
                        {
                            this.AddProcessReferenceToCollection(
                                processReferenceCollection,
                                extractionCaptureActivity.ClassificationGroup.Id,
                                extractionCaptureActivity.ClassificationGroup.Name,
                                ProcessReferenceType.ClassificationGroup);
                        }
                        break;
                        #endregion
                    case NodeType.Composite:
                        #region Composite Capture Activity
                        CompositeActivity compositeActivity = node as CompositeActivity;
                        CompositeCaptureActivitySettings compositeActivitySettings = compositeActivity.ActivitySettings
                            as CompositeCaptureActivitySettings;
                        
                        // Iterate the actions
                        foreach (DalsaTix.Core.Model.Capture.Action action in compositeActivitySettings.Actions)
                        {
                            // Composite actions contribute only SeparationClassificationCapture
                            // groups whose level is not Process; the process's own group is
                            // collected from Data at the top of this method.
                            if (action.ActionType == CpuServerActionType.SeparationClassificationCapture
                                && action.SeparationClassificationCaptureActivitySettings != null
                                && action.SeparationClassificationCaptureActivitySettings.ClassificationGroup != null
                                && action.SeparationClassificationCaptureActivitySettings.ClassificationGroupLevel
                                != ClassificationGroupLevel.Process
                                && !string.IsNullOrEmpty(action.SeparationClassificationCaptureActivitySettings.ClassificationGroup.Id))
                            {
                                ClassificationGroupIdentity classificationGroupIdentity
                                    = action.SeparationClassificationCaptureActivitySettings.ClassificationGroup;

                                this.AddProcessReferenceToCollection(
                                    processReferenceCollection,
                                    classificationGroupIdentity.Id,
                                    classificationGroupIdentity.Name,
                                    ProcessReferenceType.ClassificationGroup);
                            }
                        }
                        break;
                        #endregion
                }
            });
        }
        
        /// <summary>
        /// Adds the specified process reference to the specified collection.
        /// </summary>
        /// <param name="processReferenceCollection">Collection to add the process reference to.</param>
        /// <param name="Id">Id property of the process reference.</param>
        /// <param name="Name">Name property of the process reference.</param>
        /// <param name="processReferenceType">The type of object that the process reference points to.</param>
        private void AddProcessReferenceToCollection(ProcessReferenceCollection processReferenceCollection, string Id, string Name, ProcessReferenceType processReferenceType)
        {
            // Create default process reference.
            ProcessReference processReference = new ProcessReference();

            // Set default values of the process reference.
            processReference.ProcessIdentity = this.ProcessIdentity;
            // Each reference records the current ProcessIdentity object, the referenced id and
            // name, and its type, and goes into the collection through AddUniqueItemUsingId.
            processReference.Id = Id;
            processReference.Name = Name;
            processReference.ReferenceType = processReferenceType;

            // Add the new process reference.
            processReferenceCollection.AddUniqueItemUsingId(processReference);
        }

        #region Build Trigger Localisation Strings

        /// <summary>
        /// Build Trigger Localisation Strings
        /// </summary>
        /// <param name="localisedStringCollection">Localised String Collection</param>
        /// <param name="triggers">Trigger Collection</param>
        private void BuildTriggerLocalisationStrings(LocalisedStringCollection localisedStringCollection, TriggerCollection triggers)
        {
            // Triggers without alert details are skipped. Each alert adds two strings whose keys
            // are fixed prefixes joined to the task name and the description text themselves, so
            // two alerts with the same task name produce the same key.
            foreach (Trigger trigger in triggers)
            {
                if (trigger.AlertTaskDetails != null)
                {
                    localisedStringCollection.Add(
                        new LocalisedString()
                        {
                            Id = "EE84307FA25140A198533B91F89FD08F_" + trigger.AlertTaskDetails.TaskName,
                            Value = trigger.AlertTaskDetails.TaskName
                        });

                    localisedStringCollection.Add(
                        new LocalisedString()
                        {
                            Id = "1430EC6D8C77415FA5DB6DE44916E07E_" + trigger.AlertTaskDetails.Description,
                            Value = trigger.AlertTaskDetails.Description
                        });
                }
            }
        }

        #endregion        

        #region Validate Resources

        /// <summary>
        /// Validate Resource
        /// <para>Validate node resource column schemas</para>
        /// </summary>
        /// <param name="errorsList">ErrorList</param>
        [SuppressMessage("Microsoft.Performance", "CA1800: Avoid excessive class coupling", Scope = "method", Justification = "No need to avoid excessive class coupling")]
        private void ValidateResources(ArrayList errorsList)
        {
            // Checks every activity node against two rules. First, each static, non-dynamic usable
            // resource of a manual activity that is not a role must exist in the resource
            // repository. Second, when group resources are not expanded, the required resource
            // count must not exceed the usable list.
            foreach (Node node in this.Nodes)
            {
                if (node is ActivityNode)
                {
                    ActivityNode activityNode = (ActivityNode)node;
                    if (!activityNode.Automatic && activityNode.Resources != null && activityNode.Resources.UsableResources != null)
                    {
                        foreach (ActivityResource resource in activityNode.Resources.UsableResources)
                        {
                            if (resource.StaticResource != null && !resource.Dynamic)
                            {
                                // A repository is created for each resource. The summary starts
                                // empty, so a role, which skips the lookup, reaches the empty-id
                                // test with no id but is excluded there by its type.
                                IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                                ResourceSummary resourceSummary = new ResourceSummary();
                                ResourceIdentity resourceId = new ResourceIdentity();
                                resourceId.Id = resource.StaticResource.Id;
                                resourceId.Name = resource.StaticResource.Name;

                                if (resource.StaticResource.ResourceType != ResourceType.Role)
                                {
                                    try
                                    {
                                        resourceSummary = resourceRepository.GetResourceSummary(resourceId);
                                    }
                                    catch (UserException ue)
                                    {
                                        // Only the not-found-in-database code becomes a validation
                                        // message, and the loop then continues with the next
                                        // resource. Any other UserException is rethrown and stops
                                        // validation.
                                        if (ue != null && ue.ErrorCode == ErrorCode.LocatingStaticResourcesFromDbErrorCode)
                                        {
                                            string[] str = { node.Identity.Name, resource.StaticResource.Name };
                                            errorsList.Add(ErrorStrings.GetErrorString(ErrorCode.InvalidResourcesErrorCode, str));
                                            continue;
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }
                                }

                                // An empty id from the repository adds the same message, but break
                                // then stops checking the rest of this node's resources.
                                if (string.IsNullOrEmpty(resourceSummary.Identity.Id) && resource.StaticResource.ResourceType != ResourceType.Role)
                                {
                                    string[] str = { node.Identity.Name, resource.StaticResource.Name };
                                    errorsList.Add(ErrorStrings.GetErrorString(ErrorCode.InvalidResourcesErrorCode, str));
                                    break;
                                }
                            }
                        }
                    }

                    // With NoOfResourcesRequired at 3, ExpandGroupResources false and two usable
                    // resources, a MinimumResourceCountGreaterThanGroup error names the node; a
                    // required count of 0 skips the rule.
                    if (activityNode.Resources != null && activityNode.Resources.AdvanceWorkflowRules != null && !activityNode.Resources.AdvanceWorkflowRules.ExpandGroupResources && activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequired > 0 && activityNode.Resources.UsableResources != null)
                    {
                        if (activityNode.Resources.AdvanceWorkflowRules.NoOfResourcesRequired > activityNode.Resources.UsableResources.Count)
                        {
                            errorsList.Add(ErrorStrings.GetErrorString(ErrorCode.MinimumResourceCountGreaterThanGroup, new object[] { node.Identity.Name }));
                        }
                    }
                }
            }
        }

        #endregion

        #region Validate Predictive Model

        /// <summary>
        /// Validate Predictive Model
        /// </summary>
        /// <param name="errorsList">ErrorList</param>
        private void ValidatePredictiveModel(ArrayList errorsList)
        {
            // A predictive model with variable weights needs a score rule script. A missing
            // ScoreRules or RuleData, or an empty script, adds ScoreRuleNotFound. A model without
            // weights is not checked.
            if (this.Data.PredictiveModel != null && this.Data.PredictiveModel.VariableWeights != null)
            {
                if (this.Data.PredictiveModel.ScoreRules == null || this.Data.PredictiveModel.ScoreRules.RuleData == null
                    || string.IsNullOrEmpty(this.Data.PredictiveModel.ScoreRules.RuleData.Script))
                {
                    errorsList.Add(ErrorStrings.GetErrorString(ErrorCode.ScoreRuleNotFound));
                }
            }
        }

        #endregion

        #region Validate Map Synchronous

        /// <summary>
        /// Validate synchronous map
        /// </summary>
        /// <param name="errorsList">Error list.</param>
        [SuppressMessage("Microsoft.Performance", "CA1800: Avoid excessive class coupling", Scope = "method", Justification = "No need to avoid excessive class coupling")]
        private void IsValidateSynchronousMap(ArrayList errorsList)
        {
            // Runs only for synchronous maps and only adds messages; ValidateData later decides
            // whether they block the save.
            ArgumentValidator.ValidateForNotNull("errors lis", errorsList);

            if (this.Data.Synchronous)
            {
                foreach (Node node in this.Nodes)
                {
                    // Any non-decision node with more than one destination needs XOR branching
                    // rules, or a parallel-node error is added once for that node. Decision nodes
                    // may branch freely.
                    if (!(node is DecisionNode))
                    {
                        if (node.Destinations.Count > 1)
                        {
                            if (node.BranchingRules == null || !node.BranchingRules.BranchingRuleXor)
                            {
                                string str = ErrorStrings.GetErrorString(ErrorCode.ParallelNodeErrorCode);
                                errorsList.Add(str);
                            }
                        }
                    }

                    if (node is ActivityNode)
                    {
                        // An activity thread pool id of -1 is reported with the
                        // ThreadPoolNameNotFound message for that node.
                        if ((node as ActivityNode).ThreadPool != null && (node as ActivityNode).ThreadPool.Id == -1)
                        {
                            string str = ErrorStrings.GetErrorString(ErrorCode.ThreadPoolNameNotFound, new object[] { node.Identity.Name });
                            errorsList.Add(str);
                        }

                        this.IsValidSynchronousNode(node, errorsList);
                    }

                    // Embedded processes are rejected when this map's own type is a business rule
                    // or a decision tree.
                    if (node.NodeType == NodeType.EmbeddedProcess)
                    {
                        if (this.ProcessSummary.ProcessType == ProcessType.BusinessRule || this.ProcessSummary.ProcessType == ProcessType.DecisionTree)
                        {
                            string str = ErrorStrings.GetErrorString(ErrorCode.EmbeddedProcessNotAllowedInSynchronous, new object[] { node.Identity.Name });
                            errorsList.Add(str);
                        }
                    }
                }
            }
        }

        #endregion

        #region Is Valid Synchronous Node

        /// <summary>
        /// Is Valid Synchronous Node
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="errorsList">ErrorList</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void IsValidSynchronousNode(Node node, ArrayList errorsList)
        {
            // Callers pass only ActivityNode instances, so activity is non-null after the first
            // check. .NET activities with DesignTimeType 121 or 122 are rejected, as are manual,
            // export and job-owner activities; such a node gets one message and the method
            // returns. Otherwise, partial completion on the listed node types adds a separate
            // message.
            DotNetActivity dotnetActivity = node as DotNetActivity;
            bool activityStatus = true;
            string errorMessage = string.Empty;
            if (dotnetActivity != null && dotnetActivity.DesignTimeType == 121)
            {
                activityStatus = false;
            }
            else if (dotnetActivity != null && dotnetActivity.DesignTimeType == 122)
            {
                activityStatus = false;
            }

            ActivityNode activity = node as ActivityNode;
            if (activity != null && (!activity.Automatic || activity.NodeType == NodeType.Export || activity.NodeType == NodeType.JobOwnerActivity || !activityStatus))
            {
                // The message variant depends on the type in the ProcessSummary the node holds,
                // not on this map's ProcessSummary property.
                if (node.Process.ProcessType == ProcessType.BusinessRule || node.Process.ProcessType == ProcessType.DecisionTree)
                {
                    errorMessage = ErrorStrings.GetErrorString(ErrorCode.MapHasAutomaticNodeNotOracle, new object[] { node.Identity.Name });
                }
                else
                {
                    errorMessage = ErrorStrings.GetErrorString(ErrorCode.MapHasAutomaticNode, new object[] { node.Identity.Name });
                }

                errorsList.Add(errorMessage);
                return;
            }

            // Partial completion is checked only for these nine node types; any other activity
            // passes this rule.
            if ((activity.NodeType == NodeType.ExtractionCaptureActivity && activity.PartialCompletion)
                || (activity.NodeType == NodeType.SeparationClassificationCaptureActivity && activity.PartialCompletion)
                || (activity.NodeType == NodeType.PDFGenerationActivity && activity.PartialCompletion)
                || (activity.NodeType == NodeType.ImageProcessing && activity.PartialCompletion)
                || (activity.NodeType == NodeType.Composite && activity.PartialCompletion)
                || (activity.NodeType == NodeType.DocumentConversion && activity.PartialCompletion)
                || (activity.NodeType == NodeType.BarcodePatchcodeDetection && activity.PartialCompletion)
                || (activity.NodeType == NodeType.ImageQualityAnalysis && activity.PartialCompletion)
                || (activity.NodeType == NodeType.OCRActivity && activity.PartialCompletion))
            {
                errorMessage = ErrorStrings.GetErrorString(ErrorCode.PartialCompletionNotAllowedInSynchronous, new object[] { node.Identity.Name });
                errorsList.Add(errorMessage);
            }
        }

        #endregion

        #region Get Process Xml Expression Variables

        /// <summary>
        /// Get Process Xml Expression Variables
        /// <para>Variable collection available across process</para>
        /// </summary>
        /// <returns>XmlExpression VariableCollection</returns>
        private XmlExpressionVariableCollection GetProcessXmlExpressionVariables()
        {
            // Keeps only variables whose runtime type is XmlExpressionVariable; ConvertToXml
            // places the result on the export options.
            XmlExpressionVariableCollection xmlExpressionVariableCollection = new XmlExpressionVariableCollection();

            foreach (Variable variable in this.Variables)
            {
                XmlExpressionVariable xmlExpressionVariable = variable as XmlExpressionVariable;

                if (xmlExpressionVariable != null)
                {
                    xmlExpressionVariableCollection.Add(xmlExpressionVariable);
                }
            }

            return xmlExpressionVariableCollection;
        }

        #endregion

        #region Validate Data

        /// <summary>
        /// Validate Data
        /// </summary>
        /// <param name="saveProcessOptions">Save process options.</param>
        /// <param name="arrSynErrors">ArrayList of errors</param>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void ValidateData(SaveProcessOptions saveProcessOptions, ArrayList arrSynErrors)
        {
            // Three flags steer the outcome: bAllowSave starts true and is cleared by hard errors,
            // while node validation can change all three through ref arguments. Messages from
            // process data, nodes, special nodes, states, synchronous variable rules and the
            // caller's list are joined. If there are any, they are thrown as one UserException
            // whose code depends on the flags; with no messages the method returns normally.
            bool bAllowSave = true;
            bool bAllowOverwrite = false;
            bool bIsGroupError = false;
            ArrayList errorsList = new ArrayList();

            this.ValidateProcessData(errorsList, ref bAllowSave);

            // Dependant links that no origin confirms are removed from the nodes before they are
            // validated.
            this.VerifyNodeDependants();

            // For asynchronous maps with ordinary activities, server variables are fetched into
            // the store with true; the returned collection is not used here.
            if (!this.Data.Synchronous)
            {
                bool hasOrdinaryActivity = this.Nodes.Any((activity) => activity.NodeType == NodeType.OrdinaryActivity);

                if (hasOrdinaryActivity)
                {
                    this.variableStore.GetServerVariables(true);
                }
            }

            // Case fragments with a case id load their case variables into the store before node
            // validation, which receives the store's CaseVariables.
            if (this.ProcessSummary.ProcessType == ProcessType.CaseFragment)
            {
                if (this.Data.AssociatedCase != null && !string.IsNullOrEmpty(this.Data.AssociatedCase.CaseId))
                {
                    this.variableStore.GetCaseVariables(this.Data.AssociatedCase.CaseId);
                }
            }

            // Node validation appends messages to errorsList and may change bAllowSave,
            // bAllowOverwrite and bIsGroupError through the ref arguments.
            this.Nodes.Validate(
                saveProcessOptions.Release,
                errorsList,
                this.variableStore.CaseVariables,
                this.variableStore.SecuredVariables,
                this.Variables,
                this.Data.Overwrite,
                ref bAllowSave,
                ref bAllowOverwrite,
                ref bIsGroupError,
                this.Data.Synchronous,
                saveProcessOptions.IsIntegrationServerMode,
                this.Data.AssociatedDotNetReferences,
                this.Data.ProcessSummary.PageRenditions,
                saveProcessOptions);

            #region Validate Special Nodes

            this.ValidateScanAndSyncActivity(errorsList);
            // The process-level classification group check runs only when no message has been
            // recorded so far.
            if (errorsList.Count == 0)
            {
                this.DoesCaptureActivitiesHasProcessLevelClassificationGroup(errorsList);
            }

            if (this.Data.Annotations != null)
            {
                this.Data.Annotations.Validate(errorsList);
            }

            if (this.Data.Attachments != null)
            {
                this.Data.Attachments.Validate(errorsList);
            }

            if (this.Data.CollaborationNodes != null)
            {
                this.Data.CollaborationNodes.Validate(errorsList);
            }

            if (this.Data.GroupArtifacts != null)
            {
                this.Data.GroupArtifacts.Validate(errorsList);
            }

            if (this.Data.MessageFlows != null)
            {
                this.Data.MessageFlows.Validate(errorsList);
            }

            #endregion

            if (this.Data.States != null)
            {
                if (this.Data.States.Validate(errorsList))
                {
                    // Restart targets are checked only for maps that are not New and only when
                    // state validation passes; a restart node id of 0 is skipped.
                    if (this.Data.Status != ProcessStatusType.New)
                    {
                        // Save process
                        StringCollection warnings = new StringCollection();

                        foreach (State state in this.Data.States)
                        {
                            if (state.Action.RestartAtNode != null && state.Action.RestartAtNode.ProcessIdentity != null && (state.Action.RestartAtNode.Id) != 0)
                            {
                                this.CheckWhetherNodeExists(state.Action.RestartAtNode, ref warnings, state.Identity.Name);
                                if (warnings != null && warnings.Count > 0)
                                {
                                    errorsList.AddRange(warnings);
                                }
                            }
                        }
                    }
                }
            }

            // Validate for process variable's type of complex for sync map
            if (Enums.IsProcessTypeSynchronous(this.ProcessSummary.ProcessType))
            {
                // Synchronous process types may not use a non-dynamic Complex variable as an input
                // or output variable.
                if (this.Variables.Any(i => i.VariableType == VariableType.Complex && !i.Dynamic && (this.Data.InputVariables.Any(j => j.Id == i.Identity.Id)
                    || this.Data.OutputVariables.Any(j => j.Id == i.Identity.Id))))
                {
                    string str = ErrorStrings.GetErrorString(ErrorCode.ProcessVariableNotSupportInSynchronousMap, new object[] { DalsaTix.Core.Model.Enumerations.VariableType.Complex });
                    errorsList.Add(str);
                }
            }

            if (arrSynErrors.Count > 0)
            {
                // Resetting bAllowSave here also overrides any hard error found by
                // ValidateProcessData, so a non-release save with pre-collected errors always
                // takes the warning path below.
                if (!saveProcessOptions.Release) // Case: When Saving New Map with Error in Synchronous Map
                {
                    bAllowSave = true;  // We are allowing the process to be saved
                }

                for (int i = 0; i < arrSynErrors.Count; i++)
                {
                    errorsList.Add(arrSynErrors[i]);
                }
            }

            if (errorsList.Count > 0)
            {
                StringBuilder strError = new StringBuilder();

                for (int k = 0; k < errorsList.Count; k++)
                {
                    // Each message is prefixed with a newline and one more is added at the end, so
                    // messages A and B become a newline, A, a newline, B and a final newline.
                    strError.Append("\n" + errorsList[k].ToString());
                }

                strError.Append("\n");

                // Warning path: with IgnoreSaveWarnings set, nothing is thrown and the save
                // proceeds. Otherwise one non-group message gives MapAllowSaveForLastWarning and
                // anything else MapAllowSaveForWarning. For example, a save with one
                // missing-resource message and no group error throws MapAllowSaveForLastWarning.
                if (bAllowSave && !saveProcessOptions.Release)
                {
                    // Validation has not failed because validation is being performed on Save where the map is allowed to be saved despite having warnings and we are not releasing the map
                    if (!saveProcessOptions.IgnoreSaveWarnings)
                    {
                        // Not Ignore Warnings
                        if (errorsList.Count == 1 && !bIsGroupError)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.MapAllowSaveForLastWarning, null, strError.ToString());
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.MapAllowSaveForWarning, null, strError.ToString());
                        }
                    }
                }
                else
                {
                    // Validation has failed
                    if (!this.Data.Overwrite & bAllowOverwrite)
                    {
                        // Error path, first case: overwriting is allowed but Data.Overwrite is not
                        // yet set. The non-short-circuit & gives the same result as && for these
                        // two bools.
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapAllowSaveForLastWarning, null, strError.ToString());
                    }
                    else if (errorsList.Count == 1 && !bIsGroupError)
                    {
                        // A single non-group message is thrown with the last-warning code unless
                        // warnings are ignored, in which case nothing is thrown.
                        if (!saveProcessOptions.IgnoreSaveWarnings)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.MapAllowSaveForLastWarning, null, strError.ToString());
                        }
                    }
                    else if (!this.Data.IsBeingImportedFromExtendedProcessDefinitionLanguage)
                    {
                        // Any other message set is thrown as MapHasErrorsOnRelease, except when
                        // Data.IsBeingImportedFromExtendedProcessDefinitionLanguage is set, in
                        // which case nothing is thrown.
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapHasErrorsOnRelease, null, strError.ToString());
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Verifies if the dependants still refer to this node by comparing the origins of the each node  in the process with their dependants.
        /// </summary>
        private void VerifyNodeDependants()
        {
            // A dependant survives only if some origin of the same node has the same id. Removals
            // are collected first and applied afterwards, so the Dependants collection is not
            // changed while its ForEach is still walking it.
            this.Nodes.ForEach(delegate(Node node)
            {
                NodeSummaryCollection invalidReferences = new NodeSummaryCollection();
                node.Dependants.ForEach(delegate(NodeSummary dependant)
                {
                    if (!node.Origins.Exists(delegate(NodeSummary x) { return x.Identity.Id == dependant.Identity.Id; }))
                    {
                        invalidReferences.Add(dependant);
                    }
                });

                invalidReferences.ForEach(delegate(NodeSummary referenceToRemove)
                {
                    node.Dependants.Remove(referenceToRemove);
                });
            }); //// foreach node
        }

        /// <summary>
        /// Checks if a devlivery node exists when while saving the map, for each restart at destination configured
        /// </summary>
        /// <param name="restartAtNode">The node to check for if the node exists </param>
        /// <param name="loadProcessWarnings">StringCollection for the warnings generated</param>
        /// <param name="stateNameForRestartNode">Message parameter to indicate in which state the deleted node was assigned</param>
        /// <remarks>The class that will check is <see cref="DalsaTix.Core.Model.Processes.Process.Validate"/> </remarks>
        private void CheckWhetherNodeExists(RestartAtNode restartAtNode, ref StringCollection loadProcessWarnings, string stateNameForRestartNode = null)
        {
            // Asks the repository for the restart node's type, which may add warnings, then
            // repeats for ParentNode up the chain. It stops at the first warning, or when
            // ParentNode is null.
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

            if (restartAtNode != null)
            {
                processRepository.GetNodeType(restartAtNode.ProcessIdentity, restartAtNode.Id, ref loadProcessWarnings, true, stateNameForRestartNode);

                if (loadProcessWarnings != null && loadProcessWarnings.Count > 0)
                {
                    return;
                }

                this.CheckWhetherNodeExists(restartAtNode.ParentNode, ref loadProcessWarnings, stateNameForRestartNode);
            }
        }

        /// <summary>
        /// Validate Sync Scan Activity.
        /// </summary>
        /// <param name="errorsList">Error list.</param>
        private void ValidateScanAndSyncActivity(ArrayList errorsList)
        {
            // Only scan capture nodes have folder-variable rules to check.
            foreach (Node node in this.Nodes)
            {
                if (node.NodeType == NodeType.ScanCaptureActivity)
                {
                    this.ValidateScanActivity(node, errorsList);
                }
            }
        }

        /// <summary>
        /// Validate Scan Activity.
        /// </summary>
        /// <param name="node">Node.</param>
        /// <param name="errorsList">Error List.</param>
        private void ValidateScanActivity(Node node, ArrayList errorsList)
        {
            // Finds the first capture variable among the activity's outputs and among its inputs,
            // matching against this.Variables by id. When the output variable is a Folder with a
            // value, its folder type is read from the capture configuration service. If that type
            // has a parent, an input capture variable whose folder type is exactly that parent is
            // required.
            ActivityNode activityNode = node as ActivityNode;

            if (activityNode != null)
            {
                Variable outputFolderVariable = null;
                Variable inputFolderVariable = null;

                foreach (Variable var in activityNode.OutputVariables)
                {
                    // Both lookups return objects from this.Variables, so the reference comparison
                    // further down is true whenever input and output carry the same id.
                    outputFolderVariable = this.Variables.FirstOrDefault((doc) => var.Identity.Id == doc.Identity.Id && doc.IsCaptureVariable);
                    if (outputFolderVariable != null)
                    {
                        break;
                    }
                }

                foreach (Variable var in activityNode.InputVariables)
                {
                    inputFolderVariable = this.Variables.FirstOrDefault((doc) => var.Identity.Id == doc.Identity.Id && doc.IsCaptureVariable);
                    if (inputFolderVariable != null)
                    {
                        break;
                    }
                }

                if (outputFolderVariable != null &&  outputFolderVariable.VariableType == VariableType.Folder && outputFolderVariable.Value != null)
                {
                    FolderTypeIdentity folderTypeIdentity = null;

                    // Output-folder-variable-folder-type validation
                    FolderVariableValue outputFolderVariableValue = (FolderVariableValue)XmlConverter.ConvertFromXml(outputFolderVariable.Value.ToString(), typeof(FolderVariableValue));
                    // The channel factory stays open for both folder-type lookups and is disposed
                    // when the block ends.
                    using (CoreServiceChannelFactory<ICaptureConfigurationService> coreCaptureSystemService = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                    {
                        ICaptureConfigurationService captureConfigurationService = coreCaptureSystemService.CreateChannel();

                        folderTypeIdentity = new FolderTypeIdentity();
                        folderTypeIdentity.Id = outputFolderVariableValue.FolderType;

                        FolderType userOutputFolderType = captureConfigurationService.GetFolderType(GlobalSettings.SystemSessionId, folderTypeIdentity);
                        if (userOutputFolderType.ParentFolderType != null)
                        {
                            // If the output folder type has a parent folder type, then the activity should have an input folder variable whose type is the parent of the output document type.
                            if (inputFolderVariable == null)
                            {
                                string str = ErrorStrings.GetErrorString(ErrorCode.ScanActivityRequiresBothContainerVariables, new object[] { activityNode.Identity.Name });
                                errorsList.Add(str);
                            }
                            else
                            {
                                FolderVariableValue inputFolderVariableValue = (FolderVariableValue)XmlConverter.ConvertFromXml(inputFolderVariable.Value.ToString(), typeof(FolderVariableValue));

                                folderTypeIdentity = new FolderTypeIdentity();
                                folderTypeIdentity.Id = inputFolderVariableValue.FolderType;

                                // An output folder type B whose parent is A needs an input folder
                                // variable of type A; an input of type B or C adds
                                // ScanActivityRequiresBothContainerVariables.
                                if (captureConfigurationService.GetFolderType(GlobalSettings.SystemSessionId, folderTypeIdentity).Identity.Id != userOutputFolderType.ParentFolderType.Id)
                                {
                                    string str = ErrorStrings.GetErrorString(ErrorCode.ScanActivityRequiresBothContainerVariables, new object[] { activityNode.Identity.Name });
                                    errorsList.Add(str);
                                }
                            }
                        }

                        // The input folder and the output folder should not be the same.
                        if (inputFolderVariable != null && inputFolderVariable == outputFolderVariable)
                        {
                            // This error depends only on the variables' identity, so it is added
                            // even when the folder types line up.
                            string str = ErrorStrings.GetErrorString(ErrorCode.ScanActivityInputAndOutputFolderVariablesAreTheSame, new object[] { activityNode.Identity.Name });
                            errorsList.Add(str);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The method that checks if any of the activity are configured with Classification Group which is set as Process Level.
        /// </summary>
        /// <param name="errorsList">Error list</param>
        private void DoesCaptureActivitiesHasProcessLevelClassificationGroup(ArrayList errorsList)
        {
            // Reads the classification group level from the settings of separation/classification,
            // scan, document review and validation activities, and from each
            // SeparationClassificationCapture action of a composite. Verification activities and
            // other types are not checked. The settings are cast with as and used directly, so
            // each node must carry its matching settings type.
            foreach (Node node in this.Nodes)
            {
                ActivityNode activityNode = node as ActivityNode;

                if (activityNode != null)
                {
                    ClassificationGroupLevel classificationGroupLevel = ClassificationGroupLevel.None;

                    switch (node.NodeType)
                    {
                        case NodeType.VerificationCaptureActivity:
                            // Verification activities are not checked.
                            break;
                        case NodeType.SeparationClassificationCaptureActivity:
                            classificationGroupLevel = (activityNode.ActivitySettings as SeparationClassificationCaptureActivitySettings).ClassificationGroupLevel;
                            this.ValidateClassificationGroupIsMappedAtProcessLevel(errorsList, classificationGroupLevel, node.Identity.Name);
                            break;
                        case NodeType.ScanCaptureActivity:
                            classificationGroupLevel = (activityNode.ActivitySettings as ScanCaptureActivitySettings).ClassificationGroupLevel;
                            this.ValidateClassificationGroupIsMappedAtProcessLevel(errorsList, classificationGroupLevel, node.Identity.Name);
                            break;
                        case NodeType.DocumentReviewCaptureActivity:
                            classificationGroupLevel = (activityNode.ActivitySettings as DocumentReviewCaptureActivitySettings).ClassificationGroupLevel;
                            this.ValidateClassificationGroupIsMappedAtProcessLevel(errorsList, classificationGroupLevel, node.Identity.Name);
                            break;
                        case NodeType.ValidationCaptureActivity:
                            classificationGroupLevel = (activityNode.ActivitySettings as ValidationCaptureActivitySettings).ClassificationGroupLevel;
                            this.ValidateClassificationGroupIsMappedAtProcessLevel(errorsList, classificationGroupLevel, node.Identity.Name);
                            break;
                        case NodeType.Composite:
                            CompositeActivity compositeActivity = activityNode as CompositeActivity;

                            foreach (DalsaTix.Core.Model.Capture.Action action in
                                (compositeActivity.ActivitySettings as CompositeCaptureActivitySettings).Actions)
                            {
                                if (action.ActionType == CpuServerActionType.SeparationClassificationCapture)
                                {
                                    classificationGroupLevel = action.SeparationClassificationCaptureActivitySettings.ClassificationGroupLevel;
                                    this.ValidateClassificationGroupIsMappedAtProcessLevel(errorsList, classificationGroupLevel, node.Identity.Name);
                                }
                            }
                            break;
                    } //// switch (node.NodeType)
                } //// if (activityNode != null)
            } //// foreach (Node node in this.Nodes)
        }

        /// <summary>
        /// Validate the classification group is mapped at the process level
        /// </summary>
        /// <param name="errorsList">Error list</param>
        /// <param name="classificationGroupLevel">Classification group level of the activity</param>
        /// <param name="nodeName">Name of the node</param>
        private void ValidateClassificationGroupIsMappedAtProcessLevel(ArrayList errorsList, ClassificationGroupLevel classificationGroupLevel, string nodeName)
        {
            // A Process level is satisfied by either a process classification group id or a
            // classification group variable id. An error, formatted with the node name, is added
            // only when both are empty.
            if (classificationGroupLevel == ClassificationGroupLevel.Process)
            {
                if (this.Data.ClassificationGroup == null || string.IsNullOrEmpty(this.Data.ClassificationGroup.Id))
                {
                    if (string.IsNullOrEmpty(this.Data.ClassificationGroupVarId))
                    {
                        string str = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessClassificationGroupNotMapped), nodeName);
                        errorsList.Add(str);
                    }
                }
            }
        }

        /// <summary>
        /// Save Process Data
        /// </summary>
        /// <param name="upgradeFrom55">Upgrade From Version 5.5</param>
        /// <param name="isImportOrUpgrade">Is Import Or Upgrade</param>
        /// <returns>Process Rollback Log Data</returns>
        private ProcessRollbackLogData SaveProcessDataToRepository(bool upgradeFrom55, bool isImportOrUpgrade)
        {
            // References are gathered first, which on import or upgrade also clears the
            // classification group's AutomaticallyPopulate flag. Data, Variables, the references
            // and the decision table are then saved in one repository call.
            IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

            ProcessReferenceCollection processReferenceCollection = this.GetProcessReferences(isImportOrUpgrade);

            SavedProcess savedProcess = processRepository.SaveProcessData(this.Data, this.Variables, upgradeFrom55, processReferenceCollection, this.DecisionTableData);

            // The repository's identity replaces Data.Identity, so any id and version assigned
            // during the save are what nodes, variables and callers see next; the associated
            // business rule is taken from the result as well.
            this.Data.Identity = savedProcess.Identity;
            this.AssociatedBusinessRule = savedProcess.AssociatedBusinessRule;

            return savedProcess.ProcessRollbackLogData;
        }

        /// <summary>
        /// Validate Process Data
        /// </summary>
        /// <param name="errorsList">Error List</param>
        /// <param name="allowSave">Allow Save</param>
        private void ValidateProcessData(ArrayList errorsList, ref bool allowSave)
        {
            // Each failed rule both adds a message and clears allowSave, so these are hard errors
            // unless ValidateData resets allowSave for a non-release save with pre-collected
            // errors. Skinning needs an asynchronous map, and a case fragment needs an associated
            // case with an id.
            if (this.Data.SupportsSkinning && this.Data.Synchronous)
            {
                allowSave = false;
                string str = ErrorStrings.GetErrorString(ErrorCode.MapHasSkinningButNotAsynchronous);
                errorsList.Add(str);
            }

            if (this.Data.ProcessSummary.ProcessType == ProcessType.CaseFragment)
            {
                if (this.Data.AssociatedCase == null)
                {
                    allowSave = false;
                    string str = ErrorStrings.GetErrorString(ErrorCode.CaseStateMapCaseEmpty);
                    errorsList.Add(str);
                }
                else if (string.IsNullOrEmpty(this.Data.AssociatedCase.CaseId))
                {
                    allowSave = false;
                    string str = ErrorStrings.GetErrorString(ErrorCode.CaseStateMapCaseEmpty);
                    errorsList.Add(str);
                }
            }

            // Get page renditions.
            this.Data.ProcessSummary.PageRenditions = this.GetPageRenditions();

            // Validate scanning settings from the Process Flow.
            if (this.Data.Settings.CaptureProcessSettings.SaveScannedImageAsPageRendition)
            {
                // Page renditions were just fetched from the server into the summary, and
                // ValidateData later passes them to node validation. With save-as-rendition on, a
                // PageRendition of 0, or one missing from that list, is rejected.
                if (this.Data.Settings.CaptureProcessSettings.PageRendition == 0)
                {
                    allowSave = false;
                    errorsList.Add(ErrorStrings.GetErrorString(ErrorCode.PageRenditionProfileRequiredWhenSaveAsPageRenditionIsChecked));   
                }
                else
                {
                    if (this.Data.ProcessSummary.PageRenditions.FindIndex(x => x.Id == this.Data.Settings.CaptureProcessSettings.PageRendition) < 0)
                    {
                        allowSave = false;
                        errorsList.Add(ErrorStrings.GetErrorString(ErrorCode.PageRenditionProfileRequiredWhenSaveAsPageRenditionIsChecked));
                    }
                }
            }

            // Validate dynamic expected Duration.
            if (this.Data.ExpectedDuration.DurationType == DurationType.Variable)
            {
                // A variable-driven duration needs a dynamic variable id. The message is the map
                // text, the validate text, a space and the not-found text. The StringBuilder
                // itself is stored in the list, and ValidateData's ToString call turns it into
                // text.
                if (this.Data.ExpectedDuration.DynamicVariable == null || string.IsNullOrEmpty(this.Data.ExpectedDuration.DynamicVariable.Id))
                {
                    allowSave = false;
                    StringBuilder str = new StringBuilder();
                    str.Append(Strings.GetString(StringName.Map));
                    str.Append(Strings.GetString(StringName.Validate)).Append(" ");
                    str.Append(ErrorStrings.GetErrorString(ErrorCode.Map_Variable_Not_Found));
                    errorsList.Add(str);
                }
            }

            // Validate Process Milestone Expected Duration.
            if (this.Data.ExpectedDuration.DurationType == DurationType.Milestone)
            {
                // A milestone-driven duration needs a milestone with a name.
                if (this.Data.ExpectedDuration.Milestone == null || string.IsNullOrEmpty(this.Data.ExpectedDuration.Milestone.Identity.Name))
                {
                    allowSave = false;
                    StringBuilder str = new StringBuilder();
                    str.Append(Strings.GetString(StringName.Map));
                    str.Append(Strings.GetString(StringName.Validate)).Append(" ");
                    str.Append(ErrorStrings.GetErrorString(ErrorCode.Map_Milestone_Not_Found));
                    errorsList.Add(str);
                }
            }

            // Validate Custom Service process.
            if (this.Data.ProcessSummary.ProcessType == ProcessType.CustomService)
            {
                // A custom service process needs a custom service group id.
                if (this.Data.CustomServiceGroup == null || string.IsNullOrEmpty(this.Data.CustomServiceGroup.Id))
                {
                    allowSave = false;
                    errorsList.Add(new StringBuilder().Append(ErrorStrings.GetErrorString(ErrorCode.CustomServiceGroupRequired)));
                }
            }
        }

        #region Set Process Data from Xpdl

        /// <summary>
        /// Set process summary from Xpdl
        /// </summary>
        /// <param name="processNode">Process node</param>
        /// <param name="resources">Resource Collection</param>
        /// <param name="defaultProperties">Default properties of the process</param>
        /// <param name="packageLevelElement">Xpdl Package element</param>
        private void SetProcessDataFromXpdl(System.Xml.XmlNode processNode, ResourceCollection resources, XpdlDefaultProperties defaultProperties, XpdlPackageLevelElement packageLevelElement)
        {
            // Layout defaults are set first, then the identity is read from the WorkflowProcess
            // element, with the id used as the name when no name is given. On failure, whatever
            // identity was read is still copied before the exception is rethrown.
            XpdlElementIdentity processId = new XpdlElementIdentity();

            // initialize the defaults
            this.Data.LayoutDirection = LayoutDirectionType.Horizontal;
            this.Data.ZoomFactor = 80;
            this.Data.RecordHistory = true;

            try
            {
                processId = XpdlUtilityMethods.SetElementIdentity(processNode, packageLevelElement, "WorkflowProcess");

                if (string.IsNullOrEmpty(processId.Name))
                {
                    processId.Name = processId.Id; 
                }
            }
            catch (Exception)
            {
                this.ProcessIdentity.Id = processId.Id;
                this.ProcessIdentity.Name = processId.Name;
                throw;
            }

            this.ProcessIdentity.Id = processId.Id;
            this.ProcessIdentity.Name = processId.Name;

            System.Xml.XmlNode processHeaderNode = XpdlUtilityMethods.SelectNode(processNode, XpdlUtilityMethods.ConstructXPath("ProcessHeader"), packageLevelElement);

            if (processHeaderNode != null)
            {
                this.SetProcessHeaderAttributesFromXpdl(processHeaderNode, defaultProperties, packageLevelElement);
            }

            // The author gets a generated id first; the RedefinableHeader step replaces it only
            // when the author name matches a User resource.
            this.Data.Author.Id = BinaryConverter.GenerateGuid();
            System.Xml.XmlNode redefinableHeaderNode = XpdlUtilityMethods.SelectNode(processNode, XpdlUtilityMethods.ConstructXPath("RedefinableHeader"), packageLevelElement);
            
            if (redefinableHeaderNode != null)
            {
                this.SetRedefinableHeaderAttributesFromXpdl(redefinableHeaderNode, resources, packageLevelElement);
            }
            else
            {
                // Without a RedefinableHeader the map is imported as Released at version 1.
                this.Data.Status = ProcessStatusType.Released;
                this.ProcessIdentity.Version = 1;
            }

            // The import flag is set only after identity, header and version have been read
            // without error.
            this.Data.IsImport = true;
        }

        /// <summary>
        /// Set process attributes from ProcessHeader node of Xpdl
        /// </summary>
        /// <param name="processHeaderNode">ProcessHeader Xml node</param>
        /// <param name="defaultProperties">Default process properties</param>
        /// <param name="packageLevelElement">Package level element</param>
        private void SetProcessHeaderAttributesFromXpdl(System.Xml.XmlNode processHeaderNode, XpdlDefaultProperties defaultProperties, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // Everything here sits inside one try, so any parse failure becomes the
                // ProcessHeader import error, including a Limit or Priority outside the short
                // range such as 40000.
                string durationUnit = XpdlUtilityMethods.GetAttributeValue(processHeaderNode, "DurationUnit");

                // Enum.IsDefined with a string compares member names exactly, including case, so
                // the DurationUnit attribute must match an XpdlDurationUnit name for the Limit to
                // be read.
                if (Enum.IsDefined(typeof(XpdlDurationUnit), durationUnit))
                {
                    System.Xml.XmlNode targetDurationNode = XpdlUtilityMethods.SelectNode(processHeaderNode, XpdlUtilityMethods.ConstructXPath("Limit"), packageLevelElement);
                    if (targetDurationNode != null && !string.IsNullOrEmpty(targetDurationNode.InnerText))
                    {
                        this.SetTargetDurationFromXpdl(defaultProperties, durationUnit, short.Parse(targetDurationNode.InnerText, CultureInfo.InvariantCulture));
                    }
                }

                System.Xml.XmlNode descNode = XpdlUtilityMethods.SelectNode(processHeaderNode, XpdlUtilityMethods.ConstructXPath("Description"), packageLevelElement);
                if (descNode != null)
                {
                    this.Data.Description = descNode.InnerText;
                    // Descriptions longer than 2000 characters are cut to their first 2000.
                    if (!string.IsNullOrEmpty(this.Data.Description) && this.Data.Description.Length > 2000)
                    {
                        this.Data.Description = this.Data.Description.Substring(0, 2000);
                    }
                }
                else
                {
                    this.Data.Description = string.Empty;
                }

                System.Xml.XmlNode priorityNode = XpdlUtilityMethods.SelectNode(processHeaderNode, XpdlUtilityMethods.ConstructXPath("Priority"), packageLevelElement);
                if (priorityNode != null)
                {
                    // A missing Priority element sets the priority to 1; a present but empty
                    // element leaves the current priority.
                    if (!string.IsNullOrEmpty(priorityNode.InnerText))
                    {
                        this.Data.Priority = short.Parse(priorityNode.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    this.Data.Priority = 1;
                }

                System.Xml.XmlNode validFromNode = XpdlUtilityMethods.SelectNode(processHeaderNode, XpdlUtilityMethods.ConstructXPath("ValidFrom"), packageLevelElement);
                if (validFromNode != null && !string.IsNullOrEmpty(validFromNode.InnerText))
                {
                    // ValidFrom and ValidTo are parsed with invariant culture and left unchanged
                    // when absent or empty.
                    this.Data.ValidFrom = DateTime.Parse(validFromNode.InnerText, CultureInfo.InvariantCulture);
                }

                System.Xml.XmlNode validToNode = XpdlUtilityMethods.SelectNode(processHeaderNode, XpdlUtilityMethods.ConstructXPath("ValidTo"), packageLevelElement);
                if (validToNode != null && !string.IsNullOrEmpty(validToNode.InnerText))
                {
                    this.Data.ValidTo = DateTime.Parse(validToNode.InnerText, CultureInfo.InvariantCulture);
                }

                // The parsed unit, or None when the attribute is not a member name, seeds the
                // default activity properties from this header.
                XpdlDurationUnit durationUnitEnumValue = XpdlDurationUnit.None;
                if (Enum.IsDefined(typeof(XpdlDurationUnit), durationUnit))
                {
                    durationUnitEnumValue = (XpdlDurationUnit)Enum.Parse(typeof(XpdlDurationUnit), durationUnit);
                }

                // Create activity level default properties from package level default properties
                defaultProperties.ConvertFromXpdl(processHeaderNode, durationUnitEnumValue, packageLevelElement);
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "ProcessHeader");
            }
        }

        /// <summary>
        /// Set adminstrative process properties from RedefinableHeader node of Xpdl
        /// </summary>
        /// <param name="redefinableHeaderNode">RedefinableHeader Xml node</param>
        /// <param name="resCollection">Resource collection</param>
        /// <param name="packageLevelElement">Package Level element</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void SetRedefinableHeaderAttributesFromXpdl(System.Xml.XmlNode redefinableHeaderNode, ResourceCollection resCollection, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // The author name is taken as given; its id becomes the matching resource's id
                // only when that resource is a User.
                System.Xml.XmlNode authorNode = XpdlUtilityMethods.SelectNode(redefinableHeaderNode, XpdlUtilityMethods.ConstructXPath("Author"), packageLevelElement);

                if (authorNode != null)
                {
                    this.Data.Author.Name = authorNode.InnerText;

                    Resource author = resCollection.FindResource(this.Data.Author.Name);
                    if (author != null && author.ResourceType == (short)ResourceType.User)
                    {
                        this.Data.Author.Id = author.Identity.Id;
                    }
                }

                string publicationStatus = XpdlUtilityMethods.GetAttributeValue(redefinableHeaderNode, "PublicationStatus");

                // Any defined PublicationStatus value marks the map Released at 1.00, otherwise it
                // is Saved at 0.01; a Version element below can override both.
                if (Enum.IsDefined(typeof(XpdlPublicationStatus), publicationStatus))
                {
                    this.Data.Status = ProcessStatusType.Released;
                    this.Data.Identity.Version = 1.00;
                }
                else
                {
                    this.Data.Status = ProcessStatusType.Saved;
                    this.Data.Identity.Version = 0.01;
                }

                System.Xml.XmlNode version = XpdlUtilityMethods.SelectNode(redefinableHeaderNode, XpdlUtilityMethods.ConstructXPath("Version"), packageLevelElement);

                if (version != null)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(version.InnerText))
                        {
                            // A whole number of at least 1 is kept as a released version, so 2
                            // gives Released 2. Anything else is saved with two decimals, so 1.234
                            // gives Saved 1.23 and 0.5 gives Saved 0.5. A version that fails to
                            // parse keeps the status and version chosen above.
                            double ver = double.Parse(version.InnerText, CultureInfo.InvariantCulture);
                            long intVer = (long)ver;
                            if (ver >= 1.0 && ver == intVer)
                            {
                                this.Data.Status = ProcessStatusType.Released;
                                this.Data.Identity.Version = ver;
                            }
                            else
                            {
                                this.Data.Status = ProcessStatusType.Saved;
                                this.Data.Identity.Version = Math.Round(ver, 2);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Keep the old version number
                    }                    
                }
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "RedefinableHeader");
            }
        }

        /// <summary>
        /// Set target (expected) duration from Xpdl
        /// </summary>
        /// <param name="defaultProperties">Default properties object</param>
        /// <param name="durationUnit">DurationUnit as string</param>
        /// <param name="duration">Duration value</param>
        private void SetTargetDurationFromXpdl(XpdlDefaultProperties defaultProperties, string durationUnit, short duration)
        {
            // The caller has already checked durationUnit with Enum.IsDefined, so parsing here
            // receives a known member name.
            XpdlDurationUnit unit = (XpdlDurationUnit)Enum.Parse(typeof(XpdlDurationUnit), durationUnit);
            this.Data.ExpectedDuration = defaultProperties.ConvertDuration(unit, duration);
        }

        /// <summary>
        /// Set process variables from Xpdl
        /// </summary>
        /// <param name="processNode">Process Xml node</param>
        /// <param name="process">Xpdl Process object</param>
        /// <param name="packageLevelElement">Package Level Element</param>
        private void SetProcessVariablesFromXpdl(System.Xml.XmlNode processNode, XpdlProcess process, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                System.Xml.XmlNode variablesNode = XpdlUtilityMethods.SelectNode(processNode, XpdlUtilityMethods.ConstructXPath("DataFields"), packageLevelElement);
                // Variables are converted from the package-level element for this process id.
                // Formal parameters, when present, replace InputVariables with their identities in
                // order.
                this.Variables.ConvertFromXpdl(this.ProcessIdentity, packageLevelElement);

                if (process.FormalParameters.Count > 0)
                {
                    this.Data.InputVariables = new VariableIdentityCollection();
                    foreach (XpdlVariable variable in process.FormalParameters)
                    {
                        this.Data.InputVariables.Add(variable.Variable.Identity);
                    }
                }
            }
            catch
            {
                // Any failure in this step, including a null process, becomes the Process
                // Variables import error.
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Process Variables");
            }
        }

        /// <summary>
        /// Set Pool for the process from Xpdl
        /// </summary>
        /// <param name="packageLevelElement">Package level element</param>
        private void SetPoolsForProcessFromXpdl(XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                if (packageLevelElement.Pools.Count > 0)
                {
                    foreach (XpdlPool xpdlPool in packageLevelElement.Pools)
                    {
                        // Pools belong to this process when their TextProcessId equals the process
                        // id, ignoring case; ViewPools is copied from the package only when at
                        // least one matched.
                        if (string.Compare(xpdlPool.TextProcessId, this.ProcessIdentity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (this.Data.Pools == null)
                            {
                                this.Data.Pools = new PoolCollection();
                            }

                            this.Data.Pools.Add(xpdlPool.Pool);
                        }
                    }

                    if (this.Data.Pools.Count > 0)
                    {
                        this.Data.ViewPools = packageLevelElement.Pools.ViewPools;
                    }
                }
            }
            catch
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Pools");
            }
        }

        /// <summary>
        /// Set roles from Xpdl
        /// </summary>
        /// <param name="processNode">Process Xml node</param>
        /// <param name="resources">Resource Collection</param>
        /// <param name="packageLevelElement">Package Level element</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void SetRolesFromXpdl(System.Xml.XmlNode processNode, ResourceCollection resources, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                System.Xml.XmlNodeList participantNodeList = XpdlUtilityMethods.SelectNodeList(processNode, XpdlUtilityMethods.ConstructXPath("Participants", "Participant"), packageLevelElement);

                if (participantNodeList != null)
                {
                    // Each participant becomes a resource and then a role with a new GUID, and the
                    // resource takes the same id, so nodes converted later with this resource
                    // collection point at the new roles. Any failure is swallowed and Roles keeps
                    // its earlier value.
                    resources.ConvertFromXpdl(participantNodeList, packageLevelElement.Category.Identity.Id, false, packageLevelElement);
                    this.Data.Roles = new RoleCollection();
                    foreach (Resource resource in resources)
                    {
                        Role roleData = resource.SetRoleData();
                        roleData.Identity.Id = BinaryConverter.GenerateGuid();
                        resource.Identity.Id = roleData.Identity.Id;
                        this.Data.Roles.Add(roleData);
                    }
                }
            }
            catch (Exception)
            {
                // Roles Information is not mandatory in the workflow process element of the xpdl
            }
        }

        /// <summary>
        /// Set collaboration nodes from Xpdl
        /// </summary>
        /// <param name="process">Xpdl Process element</param>
        private void SetCollaborationNodesFromXpdl(XpdlProcess process)
        {
            try
            {
                if (process.CollaborationNodeCollection.Count > 0)
                {
                    // Collaboration nodes are assigned only when the XPDL process has any;
                    // otherwise the existing value stays.
                    this.Data.CollaborationNodes = process.CollaborationNodeCollection;
                }
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Collaboration Nodes");
            }
        }

        /// <summary>
        /// Set Message flows from Xpdl
        /// </summary>
        /// <param name="process">Xpdl Process element</param>
        /// <param name="packageLevelElement">Package Level element</param>
        private void SetMessageFlowsFromXpdl(XpdlProcess process, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                if (packageLevelElement.MessageFlows.Count > 0)
                {
                    // When the package has message flows, a new collection receives only those
                    // whose id is listed in this process's MessageFlowMapping, so it can end up
                    // empty.
                    this.Data.MessageFlows = new MessageFlowCollection();
                    foreach (XpdlMessageFlow messageFlow in packageLevelElement.MessageFlows)
                    {
                        if (process.MessageFlowMapping.Contains(messageFlow.Id))
                        {
                            this.Data.MessageFlows.Add(messageFlow.MessageFlow);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "MessageFlow");
            }
        }

        /// <summary>
        /// Set Annotations for the process from Xpdl Annotation Association element
        /// </summary>
        /// <param name="packageLevelElement">Package level element</param>
        private void SetAnnotationsFromXpdl(XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // Annotations, and groups below, are matched through the pools chosen earlier, so
                // SetPoolsForProcessFromXpdl must run first; an empty result leaves the existing
                // value.
                AnnotationCollection annotations = packageLevelElement.FindAnnotationAssociationsWithProcess(this.Data.Pools);
                if (annotations != null && annotations.Count > 0)
                {
                    this.Data.Annotations = annotations;
                }
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Annotations ");
            }
        }

        /// <summary>
        /// Set Groups for the process from Xpdl Group element
        /// </summary>
        /// <param name="packageLevelElement">Package level element</param>
        private void SetGroupsFromXpdl(XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // Groups found for the process are also made visible through ViewGroups.
                GroupArtifactCollection groupArtifacts = packageLevelElement.FindGroupAssociationsWithProcess(this.Data.Pools);
                if (groupArtifacts != null && groupArtifacts.Count > 0)
                {
                    this.Data.GroupArtifacts = groupArtifacts;
                    this.Data.ViewGroups = true;
                }
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UnknownImportFormatErrorCode, null, "Group Artifacts ");
            }
        }

        #endregion

        /// <summary>
        /// Initialise the Process
        /// </summary>
        private void Initialize()
        {
            // Order matters: Data must exist before Variables is built, because VariableCollection
            // receives Data's ProcessSummary, and Nodes receives this process as its owner. The
            // new store replaces the one from the field initializer, and the new Variables is then
            // set into it.
            this.Data = new ProcessData();
            this.Data.Identity.Id = BinaryConverter.GenerateGuid();
            this.variableStore = new VariableStore();

            // set collection new object
            this.Variables = new VariableCollection(this.ProcessSummary);
            this.Nodes = new NodeCollection(this);

            // set new object
            this.AssociatedBusinessRule = new BusinessRuleIdentity();
        }

        /// <summary>
        /// On des-serialisation start, the constructor call
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer creates the object without running constructors or
            // field initializers, so this rebuilds the defaults before serialized members
            // overwrite them.
            this.Initialize();
        }

        /// <summary>
        /// Sets the event/process node mapping to the process object.
        /// </summary>
        private void SetEventProcessNodeMappings()
        {
            // Replaces Data.BusinessEventCollection with the events of every ordinary activity, in
            // node order; other node types contribute nothing.
            this.Data.BusinessEventCollection = new BusinessEventCollection();

            foreach (Node node in this.Nodes)
            {
                OrdinaryActivity activity = node as OrdinaryActivity;

                if (activity != null && activity.BusinessEvents != null && activity.BusinessEvents.Count > 0)
                {
                    this.Data.BusinessEventCollection.AddRange(activity.BusinessEvents);
                }
            }
        }

        /// <summary>
        /// Gets the event/process node mappings.
        /// </summary>
        private void GetEventProcessNodeMappings()
        {
            // Runs only when Data holds events. Each ordinary activity's list is then replaced by
            // whatever GetActivityBusinessEvents returns for its id.
            if (this.Data.BusinessEventCollection != null && this.Data.BusinessEventCollection.Count > 0)
            {
                foreach (Node node in this.Nodes)
                {
                    OrdinaryActivity activity = node as OrdinaryActivity;

                    if (activity != null)
                    {
                        activity.BusinessEvents = this.Data.BusinessEventCollection.GetActivityBusinessEvents(activity.Identity.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Get the access token.
        /// </summary>
        /// <param name="accessType">Access type.</param>
        /// <param name="permissionType">Permission type.</param>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <returns>Resource access.</returns>
        private ResourceAccess GetAccessToken(AccessType accessType, PermissionType permissionType, ResourceIdentity resourceIdentity)
        {
            // The token stores the given identity object itself, not a copy.
            return new ResourceAccess()
            {
                AccessType = accessType, 
                PermissionType = permissionType, 
                ResourceIdentity = resourceIdentity
            };
        }

        /// <summary>
        /// Add the access tokens to the process
        /// </summary>
        private void AddAccessTokens()
        {
            // Replaces the tokens with eight FullControl tokens for the same fixed resource id,
            // with no name set. That id, named Everyone and typed as a group of workers, then
            // becomes the only default usable resource. Unlike SetDefaults, the scan VRS and
            // separation profile access types are not included.
            this.Data.ResourceAccessTokens = new ResourceAccessCollection();

            ResourceAccess resourceAccess;

            // Maintenance Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.MaintenanceAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Creation Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.CreationAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Suspend Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.SuspendAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Terminate Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.TerminateAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Restart Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.RestartAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Hold Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.HoldAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // View Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.ViewAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // Update DocumentContainer Access
            resourceAccess = new ResourceAccess();
            resourceAccess.ResourceIdentity = new ResourceIdentity();
            resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            resourceAccess.AccessType = AccessType.UpdateDocumentContainerAccess;
            resourceAccess.PermissionType = PermissionType.FullControl;
            this.Data.ResourceAccessTokens.Add(resourceAccess);

            // All user groups should have the access to process by default, else the process cannot be initiated and thus cannot be viewed at all or for modifications.
            this.Data.DefaultUsableResources = new ResourceIdentityCollection();
            ResourceIdentity defaultResource = new ResourceIdentity();
            defaultResource.Id = "7DF43CCDF24611D2804B00104B71BD15";
            defaultResource.Name = "Everyone";
            defaultResource.ResourceType = ResourceType.GroupOfWorkers;
            this.Data.DefaultUsableResources.Add(defaultResource);
        }

        /// <summary>
        /// initializes the current process from its repository
        /// </summary>
        private void InternalLoadFromRepository()
        {
            // Data is loaded first because the start nodes, the redraw flag and the variable
            // display properties all come from it; nodes and then variables follow.
            RepositoryPersister.LoadFromRepository(this.Data);

            this.SetDesignTimeSettingsXmlForOldMaps();
            // A redraw marker in the settings, matched ignoring case, sets Nodes.Redraw and lets
            // DesignTimeSettings rewrite the XML before start nodes are read from it.
            if (this.Data.DesignTimeSettingsXml.IndexOf("<redraw>true</redraw>", StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                this.Nodes.Redraw = true;
                var ds = new DesignTimeSettings();
                this.Data.DesignTimeSettingsXml = ds.UpdateProcessDesignTimeSettings(this.Data.DesignTimeSettingsXml); 
            }

            this.Nodes.SetStartNodesFromProcessDesignTimeSettings(this.Data.DesignTimeSettingsXml, this);

            RepositoryPersister.LoadFromRepository(this.Nodes);

            RepositoryPersister.LoadFromRepository(this.Variables);

            // Display properties are attached to the first variable whose id matches; entries with
            // no matching variable are ignored.
            if (this.Data.Settings.VariableDisplayPropertiesCollection != null && this.Data.Settings.VariableDisplayPropertiesCollection.Count > 0)
            {
                this.Data.Settings.VariableDisplayPropertiesCollection.ForEach(delegate(VariableDisplayProperties displayProperties)
                {
                    foreach (Variable variable in this.Variables)
                    {
                        if (variable.Identity.Id == displayProperties.VariableIdentity.Id)
                        {
                            variable.VariableDisplayProperties = displayProperties;
                            break;
                        }
                    }
                });
            }

            // Nodes flagged IsAfterStartNode are added as destinations of the StartPoint node. A
            // StartPoint must exist whenever any node carries this flag, because Find returns null
            // otherwise.
            foreach (Node node in this.Nodes)
            {
                if (node.IsAfterStartNode)
                {
                    Node startPointNode = this.Nodes.Find(delegate(Node x) { return x.NodeType == NodeType.StartPoint; });
                    NodeSummary nodeSummary = new NodeSummary();
                    nodeSummary.Identity = node.Identity;
                    startPointNode.Destinations.Add(nodeSummary);
                }
            }
        }

        /// <summary>
        /// Sets the Design Time Settings Xml in case of older processmaps
        /// </summary>
        private void SetDesignTimeSettingsXmlForOldMaps()
        {
            // Empty settings are replaced with the default start-node XML. Settings lacking the
            // text startnodes are parsed and get the default start nodes appended under their root
            // element.
            if (string.IsNullOrEmpty(this.Data.DesignTimeSettingsXml))
            {
                this.Data.DesignTimeSettingsXml = this.CreateDefaultStartNodesXml();
                this.Data.GetDesignTimeSettingsAsXml();
            }

            if (!this.Data.DesignTimeSettingsXml.Contains("startnodes"))
            {
                // The check above is a plain substring test on startnodes, not an XML query.
                var xml = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(this.Data.DesignTimeSettingsXml, null);
                var designTimeSettingsFragment = xml.CreateDocumentFragment();
                designTimeSettingsFragment.InnerXml = this.CreateDefaultStartNodesXml();
                xml.DocumentElement.AppendChild(designTimeSettingsFragment);
                this.Data.DesignTimeSettingsXml = xml.InnerXml;
            }
        }

        /// <summary>
        /// Creates a Default StartNodes Xml
        /// </summary>
        /// <returns>The string that has the xml</returns>
        private string CreateDefaultStartNodesXml()
        {
            // Builds one StartNode with id 0, name Start and a fixed colour, linked to this map's
            // summary. It is serialized through a one-element NodeCollection, the same call
            // SaveToRepository uses for the real start nodes.
            var startNode = new StartNode();
            startNode.DesignTimeType = 0;
            startNode.NodeType = NodeType.StartPoint;
            startNode.Identity.NodeType = NodeType.StartPoint;
            startNode.Identity.Id = 0;
            startNode.Identity.Name = "Start";
            startNode.NodeColorGroup = NodeColorGroup.None;
            startNode.Colour = "#62A716";
            startNode.InheritNodeGroupColorFromSystem = true;
            startNode.Process = this.Data.ProcessSummary;
            return new NodeCollection { startNode }.GetStartNodesAsXML();
        }

        /// <summary>
        /// Gets the list of PageRenditions from the repository.
        /// </summary>
        /// <returns>List of PageRenditions.</returns>
        private PageRenditionCollection GetPageRenditions()
        {
            var pageRenditions = new PageRenditionCollection();

            // Read the PageRenditions from the repository
            using (CoreServiceChannelFactory<IServerService> coreProcessSystemService = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // The call uses the system session id, and the channel factory is disposed when
                // the block ends.
                pageRenditions = coreProcessSystemService.CreateChannel().GetPageRenditions(GlobalSettings.SystemSessionId);
            }

            return pageRenditions;
        }

        /// <summary>
        /// Updates the base type of the variables used by the activity and decision nodes in the variable store.
        /// </summary>
        private void UpdateVariableStore()
        {
            // Passes every variable that an activity or decision node references to the store's
            // base-type update: activity inputs and outputs, a resource info activity's
            // input-output variables and resource identifier, and decision inputs. Other node
            // types are ignored.
            foreach (Node node in this.Nodes)
            {
                ActivityNode activityNode = node as ActivityNode;

                if (activityNode != null)
                {
                    // Input variables.
                    foreach (Variable inputVariable in activityNode.InputVariables)
                    {
                        this.variableStore.UpdateVariableBaseType(inputVariable);
                    }

                    // Output variables.
                    foreach (Variable outputVariable in activityNode.OutputVariables)
                    {
                        this.variableStore.UpdateVariableBaseType(outputVariable);
                    }

                    // Resource info activities also carry input-output variables and a resource
                    // identifier, reached through a direct cast.
                    if (activityNode.NodeType == NodeType.ResourceInfoActivity)
                    {
                        ResourceInfoActivity resourceInfoActivity = (ResourceInfoActivity)activityNode;

                        // Input-Output variables.
                        foreach (Variable inputOutputVariable in resourceInfoActivity.InputOutputVariables)
                        {
                            this.variableStore.UpdateVariableBaseType(inputOutputVariable);
                        }

                        // Resource identifier.
                        this.variableStore.UpdateVariableBaseType(resourceInfoActivity.ResourceIdentifier);
                    }
                }
                else if (node.NodeType == NodeType.Decision)
                {
                    DecisionNode decisionNode = node as DecisionNode;

                    if (decisionNode != null)
                    {
                        // Input variables.
                        foreach (Variable inputVariable in decisionNode.InputVariables)
                        {
                            this.variableStore.UpdateVariableBaseType(inputVariable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the old role id in the email target of the given email field with the new role id.
        /// </summary>
        /// <param name="roleIds">Dictionary of old and new role Ids.</param>
        /// <param name="field">Email field.</param>
        private void CheckAndUpdateTargetFieldForEmail(Dictionary<string, string> roleIds, Member field)
        {
            // Fields without sub-members are left alone. The EmailTarget member under the first
            // sub-member is looked up, and when its value is an old role id, its Field, Source and
            // Value are all set to the new id in one chained assignment.
            if (field.SubMember.Count > 0)
            {
                Member message = field.SubMember[0].SubMember.Find(delegate(Member x) { return x.Name == "EmailTarget"; });
                string newRoleId = this.GetNewRoleId(roleIds, message.Value);

                if (!string.IsNullOrEmpty(newRoleId))
                {
                    message.Field = message.Source = message.Value = newRoleId;
                }
            }
        }

        /// <summary>
        /// Get the New Role Id.
        /// </summary>
        /// <param name="roleIds">Role Identities.</param>
        /// <param name="oldRoleId">Old Role Id.</param>
        /// <returns>New Role Id.</returns>
        private string GetNewRoleId(Dictionary<string, string> roleIds, string oldRoleId)
        {
            // TryGetValue sets result to null when the key is absent, overwriting the empty-string
            // start, so callers test with IsNullOrEmpty. oldRoleId must not be null, because the
            // dictionary rejects null keys.
            string result = string.Empty;
            roleIds.TryGetValue(oldRoleId, out result);
            return result;
        }
    }
}
