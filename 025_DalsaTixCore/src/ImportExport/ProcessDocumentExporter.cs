/*
 * Builds a process documentation string from process maps. Each map in the export list is loaded,
 * localized and converted to XML. Its rendition and reporting-tag ids are replaced with names, a
 * list of the maps that use it is inserted, and the result is appended to a ProcessMaps element,
 * followed by the map's server variables, resources, categories, web services and threadpools.
 * Child maps found along the way are queued onto the same export list, so the loop also documents
 * them. At the end, start and end node data and SLA statuses are appended and the whole element is
 * transformed with Process.xsl. All steps share existingXmlData, whose Xml property each export
 * call overwrites and the next line reads or appends, so the order of calls matters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Client;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
namespace DalsaTix.Core.ImportExport
{
	using SimpleVariableType = DalsaTix.Core.Model.Enumerations.VariableType;

	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
	public partial class ProcessDocumentExporter: IXmlConvertible
	{
		#region Methods
		/// <summary>
		/// Documents every map of options.ProcessesToExport (a ProcessDocumentExportOptions) and the
		/// maps queued behind them, then transforms the collected ProcessMaps element with Process.xsl.
		/// </summary>
		public XmlData ConvertToXml(XmlData existingXmlData, object options)
		{
			// The cast requires options to be a ProcessDocumentExportOptions; the same instance
			// carries the export list and the flags that the helpers below read and update.
			var documentOptions = (ProcessDocumentExportOptions)options;
			// ProcessMaps is appended as the document's root, so existingXmlData.Document must not
			// have a root element yet, because XmlDocument rejects a second one; every later
			// fragment is added under this element.
			System.Xml.XmlElement processMapsElement = existingXmlData.Document.CreateElement("ProcessMaps");
			existingXmlData.Document.AppendChild(processMapsElement);
			// InternalExportAsXMLForDoc appends associated maps to ProcessesToExport, so the count is
			// read again on every pass.
			for (int index = 0; index < documentOptions.ProcessesToExport.Count; index++)
			{
				// Maps queued by earlier passes are picked up here by position, so a child map is
				// documented after the map that introduced it.
				ProcessIdentity process = documentOptions.ProcessesToExport[index];
				InternalExportAsXMLForDoc(process, processMapsElement, existingXmlData, documentOptions);
				// InternalExportAsXMLForDoc has just assigned this map's own SiteDetailsRequired
				// flag, so the OR combines that flag with the one returned for the same map's
				// server details.
				documentOptions.SiteDetailsRequired |= GetProcessesDetails(process, documentOptions.ExportGroupResourceMembers, documentOptions.ExportCategories, processMapsElement, existingXmlData);
			}
			// The transform runs once, after every queued map has been appended, and its output
			// replaces existingXmlData.Xml as the converter's result.
			existingXmlData.Xml = ConvertXMLToSelectedFormat(processMapsElement, existingXmlData);
			return existingXmlData;
		}

		/// <summary>
		/// A process document is output only; it is never read back.
		/// </summary>
		public object ConvertFromXml(XmlData xmlData, object converterFilter)
		{
			// Any call throws, whatever the arguments.
			throw new NotSupportedException();
		}

		/// <summary>
		/// GetProcessesDetails collects the maps associated with the process and its case, then
		/// runs the server export steps in a fixed order. Each step writes its fragment into
		/// existingXmlData.Xml, and that fragment is appended to ProcessMaps at once, because the
		/// next step overwrites it. The method returns the SiteDetailsRequired flag as the export
		/// calls leave it on processExportOptions.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
		private bool GetProcessesDetails(ProcessIdentity process, bool exportGroupResourceMembers, bool exportCategories, System.Xml.XmlElement processMapsElement, XmlData existingXmlData)
		{
			var processReader = new ProcessReader();
			var processIdentityCollection = new ProcessIdentityCollection();
			var businessRuleIdentityCollection = new BusinessRuleIdentityCollection();
			// The reader fills both new collections; processIdentityCollection then limits every
			// export call below to the maps it lists.
			processReader.GetAssociatedMapsWithCaseProcess(process, true, processIdentityCollection, businessRuleIdentityCollection);
			var resourceCollection = new StringCollection();
			var categoryCollection = new CategoryCollection();
			GroupingCollection globalConRules = null;
			// The null is cast to ResourceIdentity to pick that constructor overload.
			var processesImporterExporter = new ProcessesImporterExporter((ResourceIdentity)null);
			var processExportOptions = new ProcessExportOptions();
			processExportOptions.ExportServerVariables = true;
			processExportOptions.ExportCategories = exportCategories;
			processExportOptions.ExportGroupResourceMembers = exportGroupResourceMembers;
			processExportOptions.ProcessIdentity = process;
			// The resourceCollection and categoryCollection instances are shared with the resource
			// and category steps below, which is why this call runs before them.
			processesImporterExporter.GetAndExportServerVariablesAndServerXmlExpressionsAsXML(existingXmlData, processExportOptions, processIdentityCollection, resourceCollection, categoryCollection, out globalConRules);
			// Appending through InnerXml reserializes and reparses everything already under
			// ProcessMaps, so each fragment must be well-formed XML content on its own.
			processMapsElement.InnerXml += existingXmlData.Xml;
			// The entity list step runs only when more than one grouping comes back; with none or
			// exactly one, nothing more is appended here.
			if ((globalConRules != null) && (globalConRules.Count > 1))
			{
				processesImporterExporter.GetAndExportServerEntityListAsXML(existingXmlData, processExportOptions, globalConRules);
				processMapsElement.InnerXml += existingXmlData.Xml;
			}
			//Required for exporting resource members details in document
			processExportOptions.ExportResourcesExtensions = false;
			ResourceCollection resourcesExtension = new ResourceCollection();
			// resourcesExtension is replaced through the out parameter, so the instance created
			// just above is only a placeholder until this call returns.
			processesImporterExporter.GetAndExportResourcesAsXML(existingXmlData, processExportOptions, processIdentityCollection, resourceCollection, categoryCollection, null, out resourcesExtension);
			processMapsElement.InnerXml += existingXmlData.Xml;
			processesImporterExporter.GetAndExportCategoriesAsXML(existingXmlData, processExportOptions, processIdentityCollection, null, resourceCollection, categoryCollection);
			processMapsElement.InnerXml += existingXmlData.Xml;
			// ProcessDocument is set to true only now, so the variable, resource and category
			// calls above run with the default value of ProcessExportOptions, while the web
			// service and threadpool calls see true.
			processExportOptions.ProcessDocument = true;
			processesImporterExporter.GetAndExportWebServicesAsXML(existingXmlData, processExportOptions, processIdentityCollection);
			processMapsElement.InnerXml += existingXmlData.Xml;
			processesImporterExporter.GetAndExportThreadpoolsAsXML(existingXmlData, processExportOptions, processIdentityCollection);
			processMapsElement.InnerXml += existingXmlData.Xml;
			return processExportOptions.SiteDetailsRequired;
		}

		/// <summary>
		/// InternalExportAsXMLForDoc documents one map. It loads the map and localizes it, converts
		/// it with the full variable list, then makes three passes that each reparse and rewrite
		/// existingXmlData.Xml before the result is appended. It then queues the map's child maps
		/// onto options.ProcessesToExport.
		/// </summary>
		private void InternalExportAsXMLForDoc(ProcessIdentity process, System.Xml.XmlElement processMapsElement, XmlData existingXmlData, ProcessDocumentExportOptions options)
		{

			Process processRepository = new Process(process);

			// The map must be loaded before localization and before its Nodes are used for
			// ordering the child maps below.
			processRepository.LoadFromRepository();

            LocalizationHelper.LocalizeProcess(processRepository);
			ProcessExportOptions exportOptions = new ProcessExportOptions();
			// AllProcessVariables holds the map's own, case and server variables together with
			// their dotted field entries, so the converter can see every variable the map can use.
			exportOptions.AllProcessVariables = GetAllVariablesForProcess(processRepository);
			exportOptions.ProcessDocument = true;
			exportOptions.ExportResources = options.ExportResources;
			// The converter leaves the map's XML in existingXmlData.Xml, which each of the next
			// three calls parses and writes back in turn.
			processRepository.ConvertToXml(existingXmlData, exportOptions);
			UpdatePageRenditionNameForCaptureActivities(existingXmlData);
			UpdateReportingTags(existingXmlData);
			// This pass looks for a processmap element whose procdata/mapid equals the map's id
			// and inserts the dependency list after its nodelist.
			GetMapDependenciesXML(existingXmlData, process);

			processMapsElement.InnerXml += existingXmlData.Xml;
			ProcessIdentityCollection associatedMaps = new ProcessIdentityCollection();
			// When AssociateData is zero, associatedMaps stays empty, so the reordering step below
			// adds nothing to the export list.
			if (options.AssociateData != 0)
			{
				GetAssociatedChildMaps(associatedMaps, process, AssociatedMapDocument.ProcessFile);
			}
			// This call also appends the new child maps to options.ProcessesToExport, which is
			// what makes the outer loop in ConvertToXml grow.
			ReOrderAssociatedMaps(options.ProcessesToExport, associatedMaps, processRepository.Nodes);
			// These assignments replace the flags each time, so after this call they hold only the
			// values of the map just converted.
			options.SiteDetailsRequired = exportOptions.SiteDetailsRequired;
			options.CmisSiteDetailsRequired = exportOptions.CmisSiteDetailsRequired;
			options.PerceptiveSiteDetailsRequired = exportOptions.PerceptiveSiteDetailsRequired;

		}
		/// <summary>
		/// Adds to associatedMaps every map that the given map uses (its child maps) and that is
		/// not in the list yet. Maps deeper down are reached when the caller documents each child
		/// map in turn.
		/// </summary>
		private void GetAssociatedChildMaps(ProcessIdentityCollection associatedMaps, ProcessIdentity process, AssociatedMapDocument associatedMapDocument)
		{
			// The None case returns before any repository read is made.
			if (associatedMapDocument == AssociatedMapDocument.None)
			{
				return;
			}
			ProcessDependencies dependencies = new ProcessReader().GetMapDependencies(process);
			// With no dependency record, or no UsesMaps list, nothing is added.
			if (dependencies == null || dependencies.UsesMaps == null)
			{
				return;
			}
			foreach (ProcessAssociation association in dependencies.UsesMaps)
			{
				ProcessIdentity childMap = association.AssociatedProcess;
				// Null entries, references of the map to itself and ids already in the list are
				// skipped; for example, if map P uses [C1, P, C1], only C1 is added.
				if (childMap != null && childMap.Id != process.Id && !AlreadyAvailable(associatedMaps, childMap.Id))
				{
					associatedMaps.Add(childMap);
				}
			}
		}
		/// <summary>
		/// ReOrderAssociatedMaps arranges the child maps by the position of the matching node in
		/// the parent map's node list, then appends each one that is not already queued to
		/// processToExport. A node matches a map when the node's Identity.Name equals the map's Id.
		/// </summary>
		private void ReOrderAssociatedMaps(ProcessIdentityCollection processToExport, ProcessIdentityCollection associatedMaps, NodeCollection orderedNodes)
		{

			// When the parent map has no nodes, neither the reordering nor the queuing happens, so
			// its child maps are not documented.
			if (orderedNodes.Count > 0)
			{
				int count = 0;
				foreach (ProcessIdentity item in associatedMaps)
				{
					ProcessIdentity tempItem = item;
					ProcessIdentity nextItem = new ProcessIdentity();
					int process_Index = 0;
					int next_process_Index = 0;
					process_Index = GetProcessIDFromOrderedList(orderedNodes, item.Id);
					// Each entry is compared only with the entries after its own position, which
					// count tracks.
					for (int i = (count + 1); i < associatedMaps.Count; i++)
					{
						nextItem = associatedMaps[i];
						next_process_Index = GetProcessIDFromOrderedList(orderedNodes, nextItem.Id);
						// A map whose id matches no node has index -1 and is never moved by this
						// comparison.
						if ((process_Index != -1) && (next_process_Index != -1) && (process_Index > next_process_Index))
						{
							associatedMaps[count] = nextItem;
							associatedMaps[i] = tempItem;
						}

					}
					count++;
				}
				foreach (ProcessIdentity newItem in associatedMaps)
				{
					// The check covers the whole export list, including maps already documented,
					// so a cycle such as A uses B and B uses A queues B once and the outer loop
					// still ends.
					if (!AlreadyAvailable(processToExport, newItem.Id))
					{
						processToExport.Add(newItem);
					}
				}
			}
		}
		private int GetProcessIDFromOrderedList(NodeCollection orderedNodes, string processId)
		{
			// Find returns the first node whose name equals the id, or null when none does;
			// IndexOf then gives -1, which callers read as no position.
			Node foundNode = orderedNodes.Find(delegate (Node node) { return node.Identity.Name == processId; });
			return orderedNodes.IndexOf(foundNode);
		}

		/// <summary>
		/// GetMapDependenciesXML builds a mapdependencies element with one dependantmap entry (id,
		/// name, version) for each map in UsedBy, that is, the maps that use this process. It
		/// places that element right after the nodelist of the matching processmap.
		/// </summary>
		private void GetMapDependenciesXML(XmlData existingXmlData, ProcessIdentity process)
		{
			ProcessReader processReader = new ProcessReader();
			ProcessDependencies procWfDepend = processReader.GetMapDependencies(process);
			XDocument xDoc = XDocument.Parse(existingXmlData.Xml);
			XElement mapDependencies = new XElement("mapdependencies");
			foreach (ProcessAssociation assoc in procWfDepend.UsedBy)
			{
				ProcessIdentity dependentProcessIdentity = assoc.AssociatedProcess;
				// The version written below is read from dependentProcessIdentity after this call
				// returns.
				processReader.GetLatestMapVersion(dependentProcessIdentity, ProcessStatusType.Unknown);
				XElement dependantmap = new XElement("dependantmap");
				XElement mapid = new XElement("mapid", dependentProcessIdentity.Id);
				dependantmap.Add(mapid);
				XElement mapname = new XElement("mapname", dependentProcessIdentity.Name);
				dependantmap.Add(mapname);
				// The version is formatted with six decimals in the invariant culture, so 2.5
				// becomes "2.500000" whatever the server's locale is.
				XElement mapversion = new XElement("mapversion", dependentProcessIdentity.Version.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture));
				dependantmap.Add(mapversion);
				mapDependencies.Add(dependantmap);
			}
			foreach (XElement processMap in xDoc.Descendants("processmap"))
			{
				// Every processmap is assumed to have procdata and mapid children; a missing one
				// makes the chained Element call throw a NullReferenceException.
				if (processMap.Element("procdata").Element("mapid").Value == process.Id)
				{
					// If more than one processmap matches, LINQ to XML adds a copy the second
					// time, because the element already has a parent.
					processMap.Element("nodelist").AddAfterSelf(mapDependencies);
				}
			}
			// XDocument.ToString writes indented XML without the XML declaration, and that text
			// becomes the new Xml.
			existingXmlData.Xml = xDoc.ToString();
		}
		/// <summary>
		/// ConvertXMLToSelectedFormat appends the node design-time data and the SLA statuses,
		/// rebuilds the document from the ProcessMaps markup, and runs Process.xsl over it into a
		/// string.
		/// </summary>
		private string ConvertXMLToSelectedFormat(System.Xml.XmlElement processMapsElement, XmlData existingXmlData)
		{
			string docFilePath = new DocumentationHelper().GetProcessDocumentationXslDirectory();
			string fileName = "Process.xsl";
			// The file name is joined by plain concatenation, so the directory string must end
			// with a path separator.
			docFilePath += fileName;
			// ProcessStartNodes and ProcessEndNodes parse existingXmlData.Xml as it stands at this
			// point, not the ProcessMaps element.
			ProcessDesigntimesettingsForProcessDocument(processMapsElement, existingXmlData);
			ProcessSLAStatusForDocument(processMapsElement);
			// Document is replaced with a new document parsed from the element's markup, so the
			// transform sees everything appended so far.
			existingXmlData.Document = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(processMapsElement.OuterXml, null);
			System.Xml.Xsl.XslCompiledTransform xslt = new System.Xml.Xsl.XslCompiledTransform();
			// XsltSettings(false, true) turns off the XSLT document() function and allows embedded
			// script blocks in the stylesheet.
			System.Xml.Xsl.XsltSettings settings = new System.Xml.Xsl.XsltSettings(false, true);
			// The resolver is used for xsl:include and xsl:import references in Process.xsl, which
			// resolve relative to its file path.
			System.Xml.XmlUrlResolver resolver = new System.Xml.XmlUrlResolver();
			xslt.Load(docFilePath, settings, resolver);
			var sb = new System.Text.StringBuilder();
			using (var writer = XmlWriter.Create(sb))
			{
				xslt.Transform(existingXmlData.Document, writer);
				// An empty builder is turned into a user exception with the error code shown,
				// rather than returning an empty document.
				if (sb.Length == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.MachineIdNonExistent);
				}
			}
			return sb.ToString();
		}


		/// <summary>
		///  Method to show SLA status for document.
		/// </summary>
		/// <param name="processMapsElement"> The ProcessMapsElement.</param>
		private void ProcessSLAStatusForDocument(System.Xml.XmlElement processMapsElement)
		{
			// The returned string is a serialized element, so the check below does not block it
			// even when there are no statuses.
			string slaStatusDetails = GetSlaStatusesAsXml();
			if (!string.IsNullOrEmpty(slaStatusDetails))
			{
				processMapsElement.InnerXml += slaStatusDetails;
			}
		}

		/// <summary>
		/// Method to get all the SLA statuses as Xml
		/// </summary>
		/// <returns>List of sla statuses as Xml</returns>
		private string GetSlaStatusesAsXml()
		{
			// Each SLA level from 0 to 4 becomes a child named dummyslastatus1 to dummyslastatus5
			// holding the status name. For example, level 2 named Amber gives
			// <dummyslastatus3>Amber</dummyslastatus3>. Levels outside 0 to 4 are dropped, and the
			// wrapper element is returned even when it has no children.
			SLAStatusCollection slaStatusCollection = GlobalSettings.GetSLAIndicators();
			XElement fakeSLAStatuslevel = new XElement("dummyslastatuslevel");
			foreach (SLAStatus status in slaStatusCollection)
			{
				switch (status.Level)
				{
					case 0:
						XElement dummySLAStatus1 = new XElement("dummyslastatus1", status.Name);
						fakeSLAStatuslevel.Add(dummySLAStatus1);
						break;
					case 1:
						XElement dummySLAStatus2 = new XElement("dummyslastatus2", status.Name);
						fakeSLAStatuslevel.Add(dummySLAStatus2);
						break;
					case 2:
						XElement dummySLAStatus3 = new XElement("dummyslastatus3", status.Name);
						fakeSLAStatuslevel.Add(dummySLAStatus3);
						break;
					case 3:
						XElement dummySLAStatus4 = new XElement("dummyslastatus4", status.Name);
						fakeSLAStatuslevel.Add(dummySLAStatus4);
						break;
					case 4:
						XElement dummySLAStatus5 = new XElement("dummyslastatus5", status.Name);
						fakeSLAStatuslevel.Add(dummySLAStatus5);
						break;
				}
			}
			return fakeSLAStatuslevel.ToString();
		}
		/// <summary>
		///  Method to show start /end node designtime details for the process.
		/// </summary>
		/// <param name="processMapsElement">The ProcessMapsElement.</param>
		private void ProcessDesigntimesettingsForProcessDocument(System.Xml.XmlElement processMapsElement,XmlData existingXmlData)
		{
			string processDesigntimsettings = string.Empty;
			// The wrapper is created from the current document, whose Document has not yet been
			// replaced, so the element can be serialized alongside ProcessMaps.
			XmlElement dummyNodeData = existingXmlData.Document.CreateElement("dummynodedata");
			// The start node fragments come before the end node fragments inside the wrapper.
			processDesigntimsettings += ProcessStartNodes(existingXmlData);
			processDesigntimsettings += ProcessEndNodes(existingXmlData);
			// Setting InnerXml parses the joined fragments, so each one must be well-formed XML.
			dummyNodeData.InnerXml = processDesigntimsettings;
			// The wrapper is appended only when at least one fragment was produced.
			if (!string.IsNullOrEmpty(processDesigntimsettings))
			{
				processMapsElement.InnerXml += dummyNodeData.OuterXml;
			}
		}

		/// <summary>
		/// Method to get process star nodes designtime details.
		/// </summary>
		/// <returns>ProcessStartNodes and thier respective designtime details.</returns>
		private string ProcessStartNodes(XmlData existingXmlData)
		{
			// For each processmap, one dummystartnodedata element is produced with the map's id.
			// It also receives the designtimesettings of the first startnode inside each
			// startnodes element found in the map's design-time text. The element is emitted even
			// when it holds only the id.
			string procstartnodes = string.Empty;
			XDocument xtest = XDocument.Parse(existingXmlData.Xml);
			foreach (XElement processMap in xtest.Descendants("processmap"))
			{
				string mapId = processMap.Element("procdata").Element("mapid").Value;
				XElement dummyStartNodeData = new XElement("dummystartnodedata");
				XElement ProcessDataMapId = new XElement("mapid", mapId);
				dummyStartNodeData.Add(ProcessDataMapId);
				// The map-level designtimesettings element holds XML as escaped text; Value
				// unescapes it and Parse throws XmlException if that text is empty or not
				// well-formed.
				XDocument designtimesettings = XDocument.Parse(processMap.Element("procdata").Element("designtimesettings").Value);
				foreach (XElement startnodes in designtimesettings.Descendants("startnodes"))
				{
					// A startnodes element with no startnode child makes this chained call throw;
					// a startnode without designtimesettings gives null, which Add ignores.
					XElement startnode = startnodes.Element("startnode").Element("designtimesettings");
					// The element still belongs to its startnode parent, so Add places a copy in
					// the new element.
					dummyStartNodeData.Add(startnode);
				}
				procstartnodes += dummyStartNodeData.ToString();
			}
			return procstartnodes;
		}

		/// <summary>
		/// Method to get  process  end nodes designtime details.
		/// </summary>
		/// <returns>process EndNodes and thier respective designtime details.</returns>
		private string ProcessEndNodes(XmlData existingXmlData)
		{
			// Only node elements whose nodetype text is exactly "6" are collected. Each becomes a
			// dummyendnodedata element carrying the map and node ids, the state, milestone and
			// event values with a scope suffix, copies of the origin lists, and the node's parsed
			// design-time element.
			string processEndnodes = string.Empty;
			XDocument xtest = XDocument.Parse(existingXmlData.Xml);
			foreach (XElement processMap in xtest.Descendants("processmap"))
			{
				// Descendants also reaches node elements nested below the top level of the
				// nodelist.
				foreach (XElement node in processMap.Element("nodelist").Descendants("node"))
				{
					if (node.Element("nodetype").Value == "6")
					{
						XElement nodeData = node.Element("nodedata");
						XElement dummyEndNodeData = new XElement("dummyendnodedata");
						string ProcessId = processMap.Element("procdata").Element("mapid").Value;
						string enNodeId = nodeData.Element("nodeid").Value;
						// Each of these child elements must exist under nodedata; a missing one
						// makes Value throw a NullReferenceException.
						string state = nodeData.Element("state").Value;
						string stateScope = nodeData.Element("statescope").Value;
						string activitypendmilestone = nodeData.Element("activitypendmilestone").Value;
						string activitypendmilestonescope = nodeData.Element("activitypendmilestonescope").Value;
						string ndevent = nodeData.Element("nodependevent").Value;
						string ndeventscope = nodeData.Element("nodependeventscope").Value;
						string designtimesettings = nodeData.Element("designtimesettings").Value;

						XElement processid = new XElement("processid", ProcessId);
						dummyEndNodeData.Add(processid);
						XElement nodeid = new XElement("nodeid", enNodeId);
						dummyEndNodeData.Add(nodeid);
						// For example, state "Approved" with statescope "1" is written as
						// "Approved (Case)".
						XElement enstate = new XElement("state", GetNodeValuesForNodeData(state, stateScope));
						dummyEndNodeData.Add(enstate);
						XElement stateorigins = nodeData.Element("stateorigins");
						// If stateorigins or dependantorigins is missing, Add ignores the null;
						// when present, a copy is added because the element keeps its original
						// parent.
						dummyEndNodeData.Add(stateorigins);
						XElement dependantorigins = nodeData.Element("dependantorigins");
						dummyEndNodeData.Add(dependantorigins);
						XElement endPendingMilestone = new XElement("activitypendmilestone", GetNodeValuesForNodeData(activitypendmilestone, activitypendmilestonescope));
						dummyEndNodeData.Add(endPendingMilestone);
						XElement endNodependEvent = new XElement("nodependevent", GetNodeValuesForNodeData(ndevent, ndeventscope));
						dummyEndNodeData.Add(endNodependEvent);

						// The node's design-time text is parsed as its own document; if its root
						// is not named designtimesettings, Element returns null and nothing is
						// added.
						XElement endNodeDesgntimeDetails = XDocument.Parse(designtimesettings).Element("designtimesettings");
						dummyEndNodeData.Add(endNodeDesgntimeDetails);


						processEndnodes += dummyEndNodeData.ToString();
					}
				}
			}
			return processEndnodes;
		}

		/// <summary>
		/// Method to append "Scope" to Value.
		/// </summary>
		/// <param name="value"> Value which is going to append.</param>
		/// <param name="scope">Scope of the Value.</param>
		/// <returns>Scope appended Value.</returns>
		private string GetNodeValuesForNodeData(string value, string scope)
		{
			// An empty or null value gives an empty string whatever the scope. Scope "1" adds "
			// (Case)", and any other scope, including null, adds " (Process)"; for example, "Done"
			// with "0" becomes "Done (Process)".
			if (!string.IsNullOrEmpty(value))
			{
				if (scope == "1")
				{
					return value + " (Case)";
				}
				else
				{
					return value + " (Process)";
				}
			}
			return string.Empty;
		}

		private bool AlreadyAvailable(ProcessIdentityCollection processes, string processId)
		{
			// The ids are compared with an exact ordinal string equality, scanning the whole
			// collection.
			return processes.Any(process => process.Id == processId);
		}

		/// <summary>
		/// GetAllVariablesForProcess merges the map's own, case and server variables into one list,
		/// which stays null only if all three sources are null. It then derives the dotted field
		/// entries from that list. The summaries are returned in this order: plain variables,
		/// entity attributes, folder fields, data model fields, folder attributes, document fields,
		/// document attributes.
		/// </summary>
		private VariableSummaryCollection GetAllVariablesForProcess(Process process)
		{
			VariableCollection processVariables = null;
			VariableCollection caseVariables = GetCaseVariables(process);
			VariableCollection serverVariables = GetServerVariables();
			if (process.Variables != null)
			{
				if (processVariables == null)
				{
					processVariables = new VariableCollection();
				}
				processVariables.AddRange(process.Variables);
			}
			if (caseVariables != null)
			{
				if (processVariables == null)
				{
					processVariables = new VariableCollection();
				}
				processVariables.AddRange(caseVariables);
			}
			if (serverVariables != null)
			{
				if (processVariables == null)
				{
					processVariables = new VariableCollection();
				}
				processVariables.AddRange(serverVariables);
			}
			// Each helper returns an empty collection for a null list; the entity helper can also
			// return null, which is why each result is checked before it is copied.
			VariableSummaryCollection entityAttributes = GetEntityAttributes(processVariables);
			VariableSummaryCollection folderVariables = GetFolderFields(processVariables);
			VariableSummaryCollection documentVariables = GetDocumentFields(processVariables);
			// The attribute entries are built from the folder and document field entries, so these
			// two calls must follow the field lookups.
			VariableSummaryCollection folderType = GetFolderFieldsAttrubutes(folderVariables);
			VariableSummaryCollection documentType = GetDocumentFieldsAttrubutes(documentVariables);
			VariableSummaryCollection dataModelFieldsVariables = GetDataModelFields(processVariables);
			VariableSummaryCollection fields = new VariableSummaryCollection();
			if (processVariables != null)
			{
				foreach (Variable shortVariable in processVariables)
				{
					// Plain variables keep their own identity, type and value; the derived entries
					// below carry only the members their helpers set.
					VariableSummary summaryVariable = new VariableSummary();
					summaryVariable.Identity = shortVariable.Identity;
					summaryVariable.VariableType = shortVariable.VariableType;
					summaryVariable.Value = shortVariable.Value;
					fields.Add(summaryVariable);
				}
			}
			if (entityAttributes != null)
			{
				foreach (VariableSummary entityVariable in entityAttributes)
				{
					fields.Add(entityVariable);
				}
			}
			if (folderVariables != null)
			{
				foreach (VariableSummary folder in folderVariables)
				{
					fields.Add(folder);
				}
			}
			if (dataModelFieldsVariables != null)
			{
				foreach (VariableSummary dataModelField in dataModelFieldsVariables)
				{
					fields.Add(dataModelField);
				}
			}
			if (folderType != null)
			{
				foreach (VariableSummary attribute in folderType)
				{
					fields.Add(attribute);
				}
			}
			if (documentVariables != null)
			{
				foreach (VariableSummary document in documentVariables)
				{
					fields.Add(document);
				}
			}
			if (documentType != null)
			{
				foreach (VariableSummary attribute in documentType)
				{
					fields.Add(attribute);
				}
			}
			return fields;
		}

		private VariableCollection GetCaseVariables(Process process)
		{
			VariableCollection processVariables = null;
			// Case variables are read only when the map has an associated case with a non-empty
			// CaseId; otherwise null is returned.
			if ((process.Data.AssociatedCase != null) && !string.IsNullOrEmpty(process.Data.AssociatedCase.CaseId))
			{
				ProcessIdentity caseProcessIdentity = new ProcessIdentity();
				// Only the Id is set, so GetProcessVariables looks up the version when it is zero.
				caseProcessIdentity.Id = process.Data.AssociatedCase.CaseId;
				processVariables = GetProcessVariables(caseProcessIdentity, DataFormat.Native);
			}
			return processVariables;
		}

		private VariableCollection GetProcessVariables(ProcessIdentity processIdentity, DataFormat dataFormat)
		{
			VariableReader variableReader = new VariableReader();
			ProcessReader processReader = new ProcessReader();
			ProcessSummary variableOwner = new ProcessSummary();
			variableOwner.Identity = processIdentity;
			// A version of 0.0 means none was given; it is replaced by the latest version across
			// all statuses, and the change is written back into the caller's identity object.
			if (processIdentity.Version == 0.0)
			{
				ProcessVersion latestProcessVersion = processReader.GetLatestProcessVersion(processIdentity, ProcessStatusType.All, false);

				processIdentity.Version = latestProcessVersion.LatestVersion;
			}
			variableOwner.Identity.Version = processIdentity.Version;
			variableOwner.Identity.Id = processIdentity.Id;
			// The associated case is looked up for the resolved version, so the version must be
			// fixed before this call.
			variableOwner.AssociatedCase = processReader.GetAssociatedCaseIdAndVersionOfMap(processIdentity);
			return variableReader.GetProcessVariables(variableOwner, dataFormat, true, true, true, true, false);
		}

		private VariableCollection GetServerVariables()
		{
			ServerVariablesFilter availabelServerVariablesFilter = new ServerVariablesFilter();
			// The server comes from GlobalSettings.ServerId, and the same identity is passed both
			// directly and inside the filter.
			availabelServerVariablesFilter.ServerIdentity = new ServerIdentity { Id = GlobalSettings.ServerId };
			ServerReader serverRepository = new ServerReader();
            return serverRepository.GetServerVariables(availabelServerVariablesFilter.ServerIdentity, availabelServerVariablesFilter);
		}

		/// <summary>
		/// GetEntityAttributes keeps the entity variables that have a non-blank value and
		/// deserializes each value as an EntityVariableValue. It collects the distinct definition
		/// ids, compared without regard to case, then has the definitions fetched and expanded into
		/// dotted entries. For example, values naming "Cust" and "cust" yield a single identity.
		/// </summary>
		private VariableSummaryCollection GetEntityAttributes(VariableCollection variables)
		{
			VariableCollection entityVariables = new VariableCollection();
			VariableSummaryCollection entityAttributeVariables = new VariableSummaryCollection();
			if ((variables != null) && (variables.Count > 0))
			{
				var result = variables.Where(entity => entity.VariableType == SimpleVariableType.EntityVariable);
				if (result.Count() > 0)
				{
					SPPEntityDefinitionIdentityCollection identityCollection = new SPPEntityDefinitionIdentityCollection();
					foreach (Variable item in result)
					{

						if ((item.Value != null) && (!string.IsNullOrWhiteSpace(item.Value.ToString())))
						{
							EntityVariableValue value = new EntityVariableValue();
							value = (EntityVariableValue)DeSerialize(item.Value.ToString(), value.GetType());
							entityVariables.Add(item);
							if (identityCollection.FirstOrDefault(def => def.ID.Equals(value.DefinitionID, StringComparison.OrdinalIgnoreCase)) == null)
							{
								identityCollection.Add(new Model.Entities.SPPEntityDefinitionIdentity { ID = value.DefinitionID });
							}
						}
					}
					// The third argument starts the set of already loaded definitions as empty;
					// later rounds pass in what they have loaded.
					entityAttributeVariables = GetEntityDefinitionsList(identityCollection, entityVariables, new SPPEntityDefinitionCollection());
				}
			}
			return entityAttributeVariables;
		}
		/// <summary>
		/// GetEntityDefinitionsList returns null when there are no ids. Otherwise it fetches those
		/// definitions, adds the ones loaded in earlier rounds, and expands the variables against
		/// the combined set. UpdateEntityAttributeCollection can call back here to fetch more
		/// definitions.
		/// </summary>
		private VariableSummaryCollection GetEntityDefinitionsList(SPPEntityDefinitionIdentityCollection identityCollection, VariableCollection entityVariables, SPPEntityDefinitionCollection existingEntityDefinitions)
		{
			VariableSummaryCollection entityAttributeVariables = null;
			if (identityCollection.Count > 0)
			{
				ServerReader serverDataReader = new ServerReader();
				var entityDefinitionsCollection = serverDataReader.GetEntityDefinitionsList(identityCollection);
				entityDefinitionsCollection.AddRange(existingEntityDefinitions);
				entityAttributeVariables = UpdateEntityAttributeCollection(entityDefinitionsCollection, entityVariables);
			}
			return entityAttributeVariables;
		}

		/// <summary>
		/// UpdateEntityAttributeCollection works in two phases. First it scans every field of every
		/// loaded definition for Collection or EntityList fields whose referenced definition is not
		/// loaded yet. If any is found, it fetches those definitions through
		/// GetEntityDefinitionsList and returns that deeper result. Otherwise it expands each
		/// entity variable into one entry per scalar field and one per field of each referenced
		/// definition.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
		private VariableSummaryCollection UpdateEntityAttributeCollection(SPPEntityDefinitionCollection entityDefinitions, VariableCollection entityVariables)
		{
			VariableSummaryCollection fields = new VariableSummaryCollection();
			if ((entityDefinitions != null) && (entityVariables != null))
			{
				SPPEntityDefinitionIdentityCollection entityListOrCollectionIdentityCollection = new SPPEntityDefinitionIdentityCollection();
				foreach (SPPEntityDefinition entityDefinition in entityDefinitions)
				{
					foreach (ProcessDataFieldEntity field in entityDefinition.Entity.DataFieldsEntity.Fields)
					{
						string entityDefId = string.Empty;
						if ((field.Field.Type == ProcessDataType.Collection) || (field.Field.Type == ProcessDataType.EntityList))
						{
							if (field.Field.Type == ProcessDataType.EntityList)
							{
								// An EntityList value deserializes to an array, and only its first
								// element's definition id is used, so the array must have at least
								// one element.
								EntityField[] entityListFields = (EntityField[])DeSerialize(field.Field.Value.ToString(), typeof(EntityField[]));
								if (entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entityListFields[0].EntityID.DefinitionID, StringComparison.Ordinal)) == null)
								{
									entityDefId = entityListFields[0].EntityID.DefinitionID;
								}
							}
							else
							{
								EntityField entityField = new EntityField();
								entityField = (EntityField)DeSerialize(field.Field.Value.ToString(), entityField.GetType());
								if (entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entityField.EntityID.DefinitionID, StringComparison.Ordinal)) == null)
								{
									entityDefId = entityField.EntityID.DefinitionID;
								}
							}
						}
						// Missing definition ids are collected once each, compared with ordinal
						// case.
						if (!string.IsNullOrEmpty(entityDefId) && entityListOrCollectionIdentityCollection.FirstOrDefault(def => def.ID.Equals(entityDefId, StringComparison.Ordinal)) == null)
						{
							entityListOrCollectionIdentityCollection.Add(new Model.Entities.SPPEntityDefinitionIdentity { ID = entityDefId });
						}
					}
				}
				if (entityListOrCollectionIdentityCollection.Count > 0)
				{
					// The deeper round's result replaces fields completely; this round adds no
					// entries itself.
					fields = GetEntityDefinitionsList(entityListOrCollectionIdentityCollection, entityVariables, entityDefinitions);
				}
				else
				{
					if (fields == null)
					{
						fields = new VariableSummaryCollection();
					}
					// Every entry of entityVariables is cast to EntityVariable, and its definition
					// is found by an ordinal id match.
					foreach (EntityVariable entityVariable in entityVariables)
					{
						EntityVariableValue value = new EntityVariableValue();
						value = (EntityVariableValue)DeSerialize(entityVariable.Value.ToString(), value.GetType());
						SPPEntityDefinition entityDefinition = entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(value.DefinitionID, StringComparison.Ordinal));
						foreach (ProcessDataFieldEntity field in entityDefinition.Entity.DataFieldsEntity.Fields)
						{
							if ((field.Field.Type == ProcessDataType.Collection) || (field.Field.Type == ProcessDataType.EntityList))
							{
								SPPEntityDefinition result;
								if (field.Field.Type == ProcessDataType.EntityList)
								{
									EntityField[] entityListFields = (EntityField[])DeSerialize(field.Field.Value.ToString(), typeof(EntityField[]));
									result = entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(entityListFields[0].EntityID.DefinitionID, StringComparison.Ordinal));
								}
								else
								{
									EntityField collectionField = new EntityField();
									collectionField = (EntityField)DeSerialize(field.Field.Value.ToString(), collectionField.GetType());
									result = entityDefinitions.FirstOrDefault(item => item.Identity.ID.Equals(collectionField.EntityID.DefinitionID, StringComparison.Ordinal));

								}
								// When the referenced definition is not in the loaded set, that
								// field contributes no entries.
								if (result != null)
								{
									foreach (ProcessDataFieldEntity resultField in result.Entity.DataFieldsEntity.Fields)
									{
										VariableSummary entityVariableField = new VariableSummary();
										VariableIdentity variable = new VariableIdentity();
										// For example, variable "v1" named "Order" with field
										// "addr"/"Address" referencing field "city"/"City" gives
										// the id "v1_addr_city" and the name "Order.Address.City".
										variable.Id = entityVariable.Identity.Id + "_" + field.Field.ID + "_" + resultField.Field.ID;
										variable.DisplayName = variable.Name = entityVariable.Identity.Name + "." + field.Field.Name + "." + resultField.Field.Name;
										variable.OwnerId = entityVariable.Identity.OwnerId;
										variable.Version = entityVariable.Identity.Version;
										entityVariableField.Value = resultField.Field.Value;
										entityVariableField.VariableType = ConvertToVariableFromEntityAttributeType(resultField.Field.Type);
										entityVariableField.Identity = variable;
										fields.Add(entityVariableField);
									}
								}
							}
							else
							{
								VariableSummary entityVariableField = new VariableSummary();
								VariableIdentity variable = new VariableIdentity();
								// A scalar field gives a single entry such as "v1_qty" /
								// "Order.Qty", which takes the field's value from the definition.
								variable.Id = entityVariable.Identity.Id + "_" + field.Field.ID;
								variable.DisplayName = variable.Name = entityVariable.Identity.Name + "." + field.Field.Name;
								variable.OwnerId = entityVariable.Identity.OwnerId;
								variable.Version = entityVariable.Identity.Version;
								entityVariableField.Value = field.Field.Value;
								entityVariableField.VariableType = ConvertToVariableFromEntityAttributeType(field.Field.Type);
								entityVariableField.Identity = variable;
								fields.Add(entityVariableField);
							}
						}

					}
				}
			}
			return fields;
		}

		/// <summary>
		/// GetDataModelFields puts every data model variable into the list, including those with an
		/// empty value. It gathers the distinct model identities from the values that deserialize
		/// to a DataObject. It then combines each top-level field of each model with every data
		/// model variable in the list.
		/// </summary>
		private VariableSummaryCollection GetDataModelFields(VariableCollection processVariables)
		{
			VariableCollection dataModelVariables = new VariableCollection();
			VariableSummaryCollection dataModelVariableFields = new VariableSummaryCollection();
			DataModelReader dataModelReader = new DataModelReader();
			if ((processVariables != null) && (processVariables.Count > 0))
			{
				var result = processVariables.Where(data => data.VariableType == SimpleVariableType.DataModelVariable);
				if (result.Count() > 0)
				{
					DataModelIdentityCollection dataModelIdentities = new DataModelIdentityCollection();
					foreach (Variable item in result)
					{
						dataModelVariables.Add(item);
						if ((item.Value != null) && (!string.IsNullOrWhiteSpace(item.Value.ToString())))
						{
							DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
							Model.Server.DataModelIdentity dataModelIdentity = new Model.Server.DataModelIdentity();
							DataObject dataObject = dataObjectProcessor.DeserializeDataObject(item.Value.ToString());
							if (dataObject != null)
							{
								dataModelIdentity = dataObject.ModelIdentity;
								// AddUnique stops the same model from being fetched and expanded
								// twice when several variables refer to it.
								dataModelIdentities.AddUnique(dataModelIdentity);
							}
						}
					}
					if (dataModelIdentities.Count > 0)
					{
						foreach (Model.Server.DataModelIdentity dataModelIdentity in dataModelIdentities)
						{
							Model.Server.DataModel dataModel = dataModelReader.GetDataModel(dataModelIdentity);
							if (dataModel != null)
							{
								foreach (Model.Server.DataModelField field in dataModel.Data.Fields)
								{
									GetDataModelVariableField(field, dataModelVariables, dataModelVariableFields);
								}
							}
						}
					}
				}
			}
			return dataModelVariableFields;
		}

		/// <summary>
		/// For each variable this adds an entry with the id "varId_fieldId", the name "var.field"
		/// and the display name "var.fieldDisplayName". For example, variables v1 and v2 with field
		/// f give v1_f and v2_f. The first id already present ends the loop, so the variables after
		/// it get no entry for this field. Sub-fields are then expanded from the entries built so
		/// far.
		/// </summary>
		private void GetDataModelVariableField(Model.Server.DataModelField field, VariableCollection dataModelVariables, VariableSummaryCollection dataModelFieldsVariables)
		{
			foreach (Variable variable in dataModelVariables)
			{
				VariableSummary dataModelField = new VariableSummary();
				VariableIdentity fieldIdentity = new VariableIdentity();
				fieldIdentity.Id = variable.Identity.Id + "_" + field.Identity.Id;
				fieldIdentity.Name = variable.Identity.Name + "." + field.Identity.Name;
				fieldIdentity.DisplayName = variable.Identity.Name + "." + field.Identity.DisplayName;
				dataModelField.Identity = fieldIdentity;
				var result = dataModelFieldsVariables.Where(existingField => existingField.Identity.Id == fieldIdentity.Id).Count();
				if (result > 0)
				{
					break;
				}
				dataModelFieldsVariables.Add(dataModelField);
			}
			if ((field.SubFields != null) && (field.SubFields.Count > 0))
			{
				foreach (Model.Server.DataModelField subField in field.SubFields)
				{
					GetDataModelVariableSubField(subField, dataModelFieldsVariables, field);
				}
			}
		}

		private void GetDataModelVariableSubField(Model.Server.DataModelField field, VariableSummaryCollection dataModelFieldsVariables, Model.Server.DataModelField parentField)
		{
			// ToList takes a snapshot because entries are added to the same collection inside the
			// loop, which a live enumeration would not allow.
			foreach (VariableSummary variableField in dataModelFieldsVariables.ToList())
			{
				string lastPart = variableField.Identity.Id.ToString();
				// Only ids longer than the parent's id are checked, and their ending is compared
				// to it without regard to case. For example, entry "v1_f" with parent "f" and
				// sub-field "s" gives "v1_f_s".
				if (lastPart.Length > parentField.Identity.Id.Length)
				{
					lastPart = lastPart.Substring(lastPart.Length - parentField.Identity.Id.Length);
					if (!string.IsNullOrEmpty(lastPart) && string.Equals(lastPart, parentField.Identity.Id, StringComparison.OrdinalIgnoreCase))
					{
						VariableSummary dataModelField = new VariableSummary();
						VariableIdentity dataModelVariable = new VariableIdentity();
						dataModelVariable.Id = variableField.Identity.Id + "_" + field.Identity.Id;
						dataModelVariable.Name = variableField.Identity.Name + "." + field.Identity.Name;
						dataModelVariable.DisplayName = variableField.Identity.Name + "." + field.Identity.DisplayName;
						dataModelField.Identity = dataModelVariable;
						var result = dataModelFieldsVariables.Where(existingField => existingField.Identity.Id == dataModelVariable.Id).Count();
						if (result > 0)
						{
							// The first duplicate id ends the scan of this sub-field, so entries
							// later in the snapshot are skipped.
							break;
						}
						dataModelFieldsVariables.Add(dataModelField);
					}
				}
			}
			if ((field.SubFields != null) && (field.SubFields.Count > 0))
			{
				foreach (Model.Server.DataModelField subField in field.SubFields)
				{
					// The recursion passes the current field as the parent, so each level matches
					// the ids built at the level above it.
					GetDataModelVariableSubField(subField, dataModelFieldsVariables, field);
				}
			}
		}

		/// <summary>
		/// GetFolderFields keeps the folder variables that have a non-blank value and reads each
		/// one's folder type id from its deserialized value. It fetches those types and emits one
		/// entry per capture field in each field group of the variable's type. Each entry has the
		/// id "varId_fieldId", and its type is converted from the capture field type.
		/// </summary>
		private VariableSummaryCollection GetFolderFields(VariableCollection processVariables)
		{
			VariableCollection folderVariableCollection = new VariableCollection();
			VariableSummaryCollection folderFieldsCollection = new VariableSummaryCollection();
			if ((processVariables != null) && (processVariables.Count > 0))
			{
				var result = processVariables.Where(fold => fold.VariableType == SimpleVariableType.FolderVariable);
				if (result.Count() > 0)
				{
					FolderTypeIdentityCollection folderTypeCollection = new FolderTypeIdentityCollection();
					foreach (Variable item in result)
					{
						if ((item.Value != null) && (!string.IsNullOrWhiteSpace(item.Value.ToString())))
						{
							folderVariableCollection.Add(item);
							FolderVariableValue value = new FolderVariableValue();
							value = (FolderVariableValue)DeSerialize(item.Value.ToString(), value.GetType());
							if ((value != null) && !string.IsNullOrEmpty(value.FolderType))
							{
								FolderTypeIdentity folder = new FolderTypeIdentity();
								folder.Id = value.FolderType;
								// Folder type ids are added without removing duplicates, so the
								// same type may be requested more than once.
								folderTypeCollection.Add(folder);
							}
						}
					}
					if (folderTypeCollection.Count > 0)
					{
						ClientReader clientReader = new ClientReader();
						FolderTypeSummary2Collection folderTypes = clientReader.GetFolderTypesForProcess(folderTypeCollection);
						if ((folderTypes != null) && (folderTypes != null) && (folderTypes.Count > 0))
						{
							foreach (Variable variable in folderVariableCollection)
							{
								FolderVariableValue folderValue = new FolderVariableValue();
								folderValue = (FolderVariableValue)DeSerialize(variable.Value.ToString(), folderValue.GetType());
								// The variable's folder type is matched to the fetched types by an
								// ordinal id comparison.
								FolderTypeSummary2 folderType = folderTypes.FirstOrDefault(item => item.Id.Equals(folderValue.FolderType, StringComparison.Ordinal));
								if (folderType.FieldGroups != null)
								{
									foreach (FieldGroup group in folderType.FieldGroups)
									{
										foreach (CaptureField field in group.Fields)
										{
											VariableSummary fieldVariable = new VariableSummary();
											VariableIdentity folderFieldVariable = new VariableIdentity();
											folderFieldVariable.Id = variable.Identity.Id + "_" + field.Identity.Id;
											folderFieldVariable.Name = variable.Identity.Name + "." + field.Name;
											folderFieldVariable.DisplayName = variable.Identity.Name + "." + field.DisplayName;
											fieldVariable.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(field.FieldType));
											fieldVariable.Identity = folderFieldVariable;
											var duplicateCount = folderFieldsCollection.Where(folderField => folderField.Identity.Id == folderFieldVariable.Id).Count();
											if (duplicateCount > 0)
											{
												// A duplicate id exits only the current group's
												// field loop; the next field group is still
												// processed.
												break;
											}
											folderFieldsCollection.Add(fieldVariable);
										}
									}
								}
							}
						}
					}
				}
			}
			return folderFieldsCollection;
		}
		/// <summary>
		/// GetDocumentFields follows the same steps as GetFolderFields, using document variables,
		/// their document type ids and the fetched document types' field groups.
		/// </summary>
		private VariableSummaryCollection GetDocumentFields(VariableCollection processVariables)
		{
			VariableCollection documentVariableCollection = new VariableCollection();
			VariableSummaryCollection documentFieldsCollection = new VariableSummaryCollection();
			if ((processVariables != null) && (processVariables.Count > 0))
			{
				var result = processVariables.Where(doc => doc.VariableType == SimpleVariableType.DocumentVariable);
				if (result.Count() > 0)
				{
					DocumentTypeIdentityCollection documentTypeCollection = new DocumentTypeIdentityCollection();
					foreach (Variable item in result)
					{
						if ((item.Value != null) && (!string.IsNullOrWhiteSpace(item.Value.ToString())))
						{
							documentVariableCollection.Add(item);
							DocumentVariableValue value = new DocumentVariableValue();
							value = (DocumentVariableValue)DeSerialize(item.Value.ToString(), value.GetType());
							if ((value != null) && !string.IsNullOrEmpty(value.DocumentType))
							{
								DocumentTypeIdentity document = new DocumentTypeIdentity();
								document.Id = value.DocumentType;
								documentTypeCollection.Add(document);
							}
						}
					}
					if (documentTypeCollection.Count > 0)
					{
						ClientReader clientReader = new ClientReader();
						DocumentTypeSummary2Collection documentTypes = clientReader.GetDocumentTypesForProcess(documentTypeCollection);
						if ((documentTypes != null) && (documentTypes != null) && (documentTypes.Count > 0))
						{
							foreach (Variable variable in documentVariableCollection)
							{
								DocumentVariableValue docmentValue = new DocumentVariableValue();
								docmentValue = (DocumentVariableValue)DeSerialize(variable.Value.ToString(), docmentValue.GetType());
								// The document type is matched by an ordinal id comparison, as the
								// folder type is.
								DocumentTypeSummary2 docmentType = documentTypes.FirstOrDefault(item => item.Id.Equals(docmentValue.DocumentType, StringComparison.Ordinal));
								if (docmentType.FieldGroups != null)
								{
									foreach (FieldGroup group in docmentType.FieldGroups)
									{
										foreach (CaptureField field in group.Fields)
										{
											VariableSummary fieldVariable = new VariableSummary();
											VariableIdentity docField = new VariableIdentity();
											docField.Id = variable.Identity.Id + "_" + field.Identity.Id;
											docField.Name = variable.Identity.Name + "." + field.Name;
											docField.DisplayName = variable.Identity.Name + "." + field.DisplayName;
											fieldVariable.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(field.FieldType));
											fieldVariable.Identity = docField;
											var duplicateCount = documentFieldsCollection.Where(documentField => documentField.Identity.Id == docField.Id).Count();
											if (duplicateCount > 0)
											{
												// As with folders, a duplicate id ends only the
												// current group's field loop.
												break;
											}
											documentFieldsCollection.Add(fieldVariable);
										}
									}
								}
							}
						}
					}
				}
			}
			return documentFieldsCollection;
		}
		/// <summary>
		/// GetFolderFieldsAttrubutes adds one entry for every pairing of a non-system folder field
		/// entry with a folder-type field attribute. The id is "entryId_attrId", and both the name
		/// and the display name use the attribute's Name. For example, three non-system fields and
		/// two attributes give six entries. The attributes are fetched even when the field list is
		/// empty.
		/// </summary>
		private VariableSummaryCollection GetFolderFieldsAttrubutes(VariableSummaryCollection folderFieldVariables)
		{
			CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
			FieldAttributeCollection folderAttributeCollection = captureConfigurationReader.GetFolderTypeFieldAttributes();
			VariableSummaryCollection folderTypeAttributes = new VariableSummaryCollection();
			if ((folderAttributeCollection != null) && (folderAttributeCollection.Count > 0))
			{
				foreach (VariableSummary folderVariable in folderFieldVariables)
				{
					// The system-field test is applied to the combined entry id, such as
					// "v1_fieldId".
					if (!CaptureConfigurationConstants.IsSystemField(folderVariable.Identity.Id))
					{
						foreach (FieldAttribute folderAttribute in folderAttributeCollection)
						{

							VariableSummary folderVariableAttribute = new VariableSummary();
							VariableIdentity attribute = new VariableIdentity();
							attribute.Id = folderVariable.Identity.Id + "_" + folderAttribute.Id;
							attribute.Name = folderVariable.Identity.Name + "." + folderAttribute.Name;
							attribute.DisplayName = folderVariable.Identity.Name + "." + folderAttribute.Name;
							folderVariableAttribute.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(folderAttribute.AttributeType));
							folderVariableAttribute.Identity = attribute;
							folderTypeAttributes.Add(folderVariableAttribute);
						}
					}
				}
			}
			return folderTypeAttributes;
		}
		/// <summary>
		/// GetDocumentFieldsAttrubutes builds the same field-by-attribute entries for document
		/// fields, using the document-type field attributes.
		/// </summary>
		private VariableSummaryCollection GetDocumentFieldsAttrubutes(VariableSummaryCollection documentFieldVariables)
		{
			CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
			FieldAttributeCollection documentAttributeCollection = captureConfigurationReader.GetDocumentTypeFieldAttributes();
			VariableSummaryCollection documentTypeAttributes = new VariableSummaryCollection();
			if ((documentAttributeCollection != null) && (documentAttributeCollection.Count > 0))
			{
				foreach (VariableSummary documentVariable in documentFieldVariables)
				{
					if (!CaptureConfigurationConstants.IsSystemField(documentVariable.Identity.Id))
					{
						foreach (FieldAttribute documentAttribute in documentAttributeCollection)
						{
							VariableSummary documentVariableAttribute = new VariableSummary();
							VariableIdentity attribute = new VariableIdentity();
							attribute.Id = documentVariable.Identity.Id + "_" + documentAttribute.Id;
							attribute.Name = documentVariable.Identity.Name + "." + documentAttribute.Name;
							attribute.DisplayName = documentVariable.Identity.Name + "." + documentAttribute.Name;
							documentVariableAttribute.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(documentAttribute.AttributeType));
							documentVariableAttribute.Identity = attribute;
							documentTypeAttributes.Add(documentVariableAttribute);
						}
					}

				}
			}
			return documentTypeAttributes;
		}
		private object DeSerialize(string xmlData, Type dataType)
		{
			// TrimStart with an empty array removes leading white space, which would otherwise
			// stop the reader from accepting an XML declaration at the start of the text.
			using (TextReader reader = new StringReader(xmlData.TrimStart(Array.Empty<char>())))
			{
				var serializer = new System.Xml.Serialization.XmlSerializer(dataType);
				
				// XmlSerializer throws InvalidOperationException when the XML does not match
				// dataType.
				return (serializer.Deserialize(reader));
			}
		}
		/// <summary>
		/// Collection and EntityList fields both map to EntityVariable, and the four text-like
		/// types and any value not listed map to TextVariable.
		/// </summary>
		private SimpleVariableType ConvertToVariableFromEntityAttributeType(ProcessDataType entityAttributeType)
		{
			switch (entityAttributeType)
			{
				case ProcessDataType.Undefined:
				case ProcessDataType.Custom:
				case ProcessDataType.XMLFormat:
				case ProcessDataType.XMLDocument:
					return SimpleVariableType.TextVariable;
				case ProcessDataType.Outcome:
					return SimpleVariableType.OutcomeVariable;
				case ProcessDataType.Maps:
					return SimpleVariableType.MapVariable;
				case ProcessDataType.Log:
					return SimpleVariableType.LogVariable;
				case ProcessDataType.VBScript:
					return SimpleVariableType.ScriptVariable;
				case ProcessDataType.EntityXML:
					return SimpleVariableType.FullEntity;
				case ProcessDataType.Collection:
				case ProcessDataType.EntityList:
					return SimpleVariableType.EntityVariable;
				default:
					return SimpleVariableType.TextVariable;
			}
		}
		/// <summary>
		/// GetAllSitesForDoc wraps the integration sites of the given add-in in the tag strings the
		/// caller supplies. For example, with the tags &lt;sites&gt;, &lt;site&gt;, &lt;id&gt; and
		/// &lt;name&gt; and their closing forms, one site gives
		/// &lt;sites&gt;&lt;site&gt;&lt;id&gt;1&lt;/id&gt;&lt;name&gt;X&lt;/name&gt;&lt;/site&gt;&lt;/sites&gt;.
		/// A site without an id gets only its site tags, and an empty site list gives an empty
		/// string.
		/// </summary>
		private string GetAllSitesForDoc(string addInId, string startSitesTag, string startSiteTag, string startSiteIdTag, string endSiteIdTag, string startSiteNameTag, string endSiteName, string endSiteTag, string endSitesTag)
		{
			System.Text.StringBuilder allsites = new System.Text.StringBuilder();
			IntegrationReader reader = new IntegrationReader();
			IntegrationAddInIdentity addInIdentity = new IntegrationAddInIdentity();
			addInIdentity.Id = addInId;
			IntegrationSiteCollection sites = reader.GetIntegrationSites(addInIdentity, "");
			if (sites.Count > 0)
			{
				allsites.Append(startSitesTag);
				foreach (IntegrationSite site in sites)
				{
					allsites.Append(startSiteTag);
					if (!string.IsNullOrEmpty(site.Identity.Id))
					{

						allsites.Append(startSiteIdTag);
						// The site's id and name are appended as they are, with no XML escaping.
						allsites.Append(site.Identity.Id);
						allsites.Append(endSiteIdTag);
						allsites.Append(startSiteNameTag);
						allsites.Append(site.Name);
						allsites.Append(endSiteName);
					}
					allsites.Append(endSiteTag);
				}
				allsites.Append(endSitesTag);
			}
			return allsites.ToString();
		}

		private void UpdatePageRenditionNameForCaptureActivities(XmlData existingXmlData)
		{
			System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
			xdoc.LoadXml(existingXmlData.Xml);
			// The renditions are fetched once and reused for both element names.
			PageRenditionCollection renditions = GetPageRenditions();
			UpdateRenditions(renditions, "PageRendition", xdoc);
			UpdateRenditions(renditions, "DefaultDisplayPageRendition", xdoc);
			// OuterXml writes the document back without indentation.
			existingXmlData.Xml = xdoc.OuterXml;
		}

		private void UpdateRenditions(PageRenditionCollection renditions, string tagName, System.Xml.XmlDocument existingXmlData)
		{
			System.Xml.XmlNodeList nodeList = existingXmlData.GetElementsByTagName(tagName);

			foreach (System.Xml.XmlNode renditionNode in nodeList)
			{
				// The text must be a whole number within Int16 range; other text makes Convert
				// throw FormatException or OverflowException.
				Int16 renditionId = Convert.ToInt16(renditionNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
				// Negative ids are left unchanged. For example, "3" with rendition 3 named
				// Thumbnail becomes "Thumbnail", "-1" stays, and "9" with no match becomes "<Page
				// Source Image>".
				if (renditionId > -1)
				{
					PageRendition rendition = renditions.FirstOrDefault(x => x.Id == renditionId);
					if (rendition != null)
					{
						renditionNode.InnerText = rendition.Name;
					}
					else
					{
						// The InnerText setter escapes the angle brackets, so this text is stored
						// as character data, not as markup.
						renditionNode.InnerText = "<Page Source Image>";
					}

				}

			}
		}

		private PageRenditionCollection GetPageRenditions()
		{
			ServerReader serverReader = new ServerReader();
			return serverReader.GetPageRenditions();
		}

		private void UpdateReportingTags(XmlData existingXmlData)
		{
			System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
			xdoc.LoadXml(existingXmlData.Xml);
			ServerReader serverReader = new ServerReader();
			ReportingTagCollection reportTageCollection = serverReader.GetReportingTags();
			System.Xml.XmlNodeList xmlNodeList = xdoc.GetElementsByTagName("reportingtag");
			if (xmlNodeList != null && reportTageCollection != null)
			{
				foreach (System.Xml.XmlNode item in xmlNodeList)
				{
					string reportingTagId = item.InnerText;
					// Reporting tag ids are matched with an exact ordinal comparison; an unknown
					// id leaves the element empty.
					ReportingTag reportingTag = reportTageCollection.FirstOrDefault(x => x.Id == reportingTagId);
					if (reportingTag != null)
					{
						item.InnerText = reportingTag.Name;
					}
					else
					{
						item.InnerText = string.Empty;
					}
				}
			}

			existingXmlData.Xml = xdoc.OuterXml;
		}
		#endregion
	}
}
