/*
 * Rewrites process-map XML in place during an upgrade, retargeting .NET activity nodes to new SDK
 * service classes and methods. Both public update methods walk every activitydata element under
 * the process map nodes, read each dotnetactivity child, and write new values back through the
 * XPathNavigator, so the caller's document is edited directly. UpdateCustomNodesFrom55To60 copies
 * each activity into a detached DotNetActivity, asks Updated55DotNetMethodTo60 for a replacement,
 * and that method hands the parameter mapping XML to a converter class for the matched node kind.
 * The static importWarnings collection is recreated by each update method and returned, and
 * GetIntegrationSite adds to whichever collection was created last, so one of those methods must
 * run before it.
 */
namespace DalsaTix.Core.Upgrade
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml.XPath;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Integration;

    using Model.Nodes;

    /// <summary>
    /// CustomNodesConverter class provides functions to convert custom nodes.
    /// </summary>
    public class CustomNodesConverter
    {
        #region Fields (1) 

        /// <summary>
        /// Collection of import warnings.
        /// </summary>
        private static StringCollection importWarnings;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomNodesConverter"/> class.
        /// </summary>
        public CustomNodesConverter()
        {
        }

        #endregion Constructors 

        #region Methods (5) 

        #region Public Methods (3) 

        /// <summary>
        /// Gets the integration site.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>Integration site.</returns>
        public static IntegrationSite GetIntegrationSite(IntegrationSiteIdentity siteIdentity)
        {
            // The reader is created per call; no state is kept between calls apart from the shared
            // warnings collection.
            var reader = new IntegrationReader();
            // Starts as an empty instance so that, when the tolerated error below is caught, the
            // caller still receives a non-null site instead of an exception and the import can go
            // on.
            var integrationSite = new IntegrationSite();

            try
            {
                // Any exception that is not a UserException passes straight through to the caller,
                // because only UserException is caught here.
                integrationSite = reader.GetIntegrationSite(siteIdentity);
            }
            catch (UserException userException)
            {
                // Only this single error code is turned into a warning and swallowed; every other
                // UserException is rethrown by the bare throw, which keeps its original stack
                // trace.
                if ((int)userException.ErrorCode == -2147199458)
                {
                    // Writes to the shared static collection, so UpdateCreateZipActivity or
                    // UpdateCustomNodesFrom55To60 must have run earlier; the message then appears
                    // in the collection that call returned, since the returned reference and this
                    // field point to the same instance until the next reset.
                    importWarnings.Add(userException.Message);
                }
                else
                {
                    throw;
                }
            }

            // Either the site read by IntegrationReader or the empty instance, when the tolerated
            // error was caught.
            return integrationSite;
        }

        /// <summary>
        /// Updates the parameter mappings of the create export zip activities.
        /// </summary>
        /// <param name="processMapsXmlNode">The process maps XML node.</param>
        /// <returns>Collection of import warnings.</returns>
        public StringCollection UpdateCreateZipActivity(XPathNavigator processMapsXmlNode)
        {
            // The navigator is changed in place through SetValue, so it has to come from an
            // editable source such as an XmlDocument; a read-only navigator cannot accept these
            // writes.
            ArgumentValidator.ValidateForNotNull("processMapsXmlNode", processMapsXmlNode);

            // A fresh collection per call; this method adds nothing to it, so its entries can only
            // come from GetIntegrationSite calls made while this instance is current.
            importWarnings = new StringCollection();

            // The expression begins with //, so it searches from the document root whatever node
            // processMapsXmlNode points at, and the descendant steps match activitydata at any
            // depth beneath node, nodelist and processmap, in document order.
            var processMapsXmlIterator = processMapsXmlNode.Select("//processmap//nodelist//node//activitydata");

            // Browse through each processmap element.

            while (processMapsXmlIterator.MoveNext())
            {
                // Each match is an activitydata element; a dotnet child is assumed to be present
                // under it.
                var processMapXmlNodeNavigator = processMapsXmlIterator.Current;


                // Browse through each node element.
                var dotNetActivitiesNodeIterator = processMapXmlNodeNavigator.SelectSingleNode("dotnet").Select("dotnetactivity");
                // One activitydata may contain several dotnetactivity elements, and each is
                // checked on its own, so more than one activity per node can be rewritten.
                while (dotNetActivitiesNodeIterator.MoveNext())
                {
                    // The current navigator is used directly for edits, so writes made through it
                    // land in the caller's document.
                    var currentDotNetActivityNodeIteratorNode = dotNetActivitiesNodeIterator.Current;

                    // classname, methodname and assemblyid are each read through Value on the
                    // selected node, so all three elements must exist on every visited activity.
                    var className = currentDotNetActivityNodeIteratorNode.SelectSingleNode("classname").Value;
                    var methodName = currentDotNetActivityNodeIteratorNode.SelectSingleNode("methodname").Value;

                    // All three values must match while ignoring case; for example an assemblyid
                    // written in lower case still qualifies, while the same class and method
                    // coming from any other assembly are left untouched.
                    if (string.Compare(currentDotNetActivityNodeIteratorNode.SelectSingleNode("assemblyid").Value, "TaldeRo.Sdk.dll", StringComparison.OrdinalIgnoreCase) == 0
                        && string.Compare(methodName, "CreateExportZip", StringComparison.OrdinalIgnoreCase) == 0
                        && string.Compare(className, "TaldeRo.Sdk.CaptureSolutionService", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The whole mapping is overwritten with a fixed set: a sessionId input
                        // bound to SPP_SYSTEM_SESSION_ID, a folderId input bound to FOLDER, and a
                        // return value whose Id member is stored in ASSETID. Because the text is
                        // constant, running the method a second time on the same document produces
                        // the same result, and no input variables are added.
                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("paramsmappingxmltag").SetValue("<parameters><param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" /><param direction=\"in\" source=\"FOLDER\" field=\"FOLDER\" datatype=\"System.String\" value=\"FOLDER\" name=\"folderId\" selection=\"false\" /><param direction=\"ret\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"Return Parameter\" selection=\"false\"><member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" /></param></parameters>");
                    }
                }
            }

            // The same instance stays in the static field, so later GetIntegrationSite warnings
            // still appear in it until another update call replaces it.
            return importWarnings;
        }

        /// <summary>
        /// Updates the custom nodes from 5.5 to 6.0.
        /// </summary>
        /// <param name="processMapsXmlNode">The process maps XML node.</param>
        /// <returns>Collection of import warnings.</returns>
        public StringCollection UpdateCustomNodesFrom55To60(XPathNavigator processMapsXmlNode)
        {
            // The navigator must be editable here as well, because activity elements and input
            // variables are written back through it.
            ArgumentValidator.ValidateForNotNull("processMapsXmlNode", processMapsXmlNode);

            // Reset exactly as in UpdateCreateZipActivity; the caller receives this instance at
            // the end.
            importWarnings = new StringCollection();

            // Same selection as UpdateCreateZipActivity, so both methods visit the same
            // activitydata elements in the same order.
            var processMapsXmlIterator = processMapsXmlNode.Select("//processmap//nodelist//node//activitydata");

            // Browse through each processmap element.

            while (processMapsXmlIterator.MoveNext())
            {
                // Each activitydata supplies both the activities to convert and the inputvariables
                // element they share.
                var processMapXmlNodeNavigator = processMapsXmlIterator.Current;


                // Browse through each node element.
                var dotNetActivitiesNodeIterator = processMapXmlNodeNavigator.SelectSingleNode("dotnet").Select("dotnetactivity");
                // Built once per activitydata and shared by every dotnetactivity beneath it; among
                // the conversions shown, only the ReadyForReview one reads it.
                var variableCollection = new VariableCollection();

                // inputvariables must exist under every visited activitydata; this same navigator
                // is used later to append new variables, so appended entries land in this element.
                var inputVariables = processMapXmlNodeNavigator.SelectSingleNode("inputvariables");
                var inputVariablesIterator = inputVariables.Select("inputvariable");

                Variable variable = null;
                // Only each varid is copied into a new Variable identity; any other content of an
                // inputvariable is ignored.
                while (inputVariablesIterator.MoveNext())
                {
                    variable = new Variable();
                    var varId = inputVariablesIterator.Current.SelectSingleNode("varid");
                    variable.Identity = new VariableIdentity();
                    variable.Identity.Id = varId.Value;
                    // The collection holds the variables as they stood before this method appends
                    // any, so a session or server variable added for an earlier activity in the
                    // same activitydata is not included for later ones.
                    variableCollection.Add(variable);
                }

                // Activities are handled one at a time, and every one of them is passed through
                // the conversion rules regardless of assembly.
                while (dotNetActivitiesNodeIterator.MoveNext())
                {
                    // Edits for this activity go through this navigator; the DotNetActivity built
                    // below is only used to choose and build the replacement.
                    var currentDotNetActivityNodeIteratorNode = dotNetActivitiesNodeIterator.Current;

                    var className = currentDotNetActivityNodeIteratorNode.SelectSingleNode("classname").Value;
                    var methodName = currentDotNetActivityNodeIteratorNode.SelectSingleNode("methodname").Value;

                    // A detached snapshot of the XML values; changing it does not reach the
                    // document, which is why each target element is written back one by one
                    // further down.
                    var dotNetActivity = new DotNetActivity();

                    dotNetActivity.ClassName = className;
                    dotNetActivity.MethodName = methodName;
                    // assemblyname and paramsmappingxmltag are read here too, so they must exist
                    // even on activities that end up not being converted.
                    dotNetActivity.AssemblyId = currentDotNetActivityNodeIteratorNode.SelectSingleNode("assemblyid").Value;
                    dotNetActivity.AssemblyName = currentDotNetActivityNodeIteratorNode.SelectSingleNode("assemblyname").Value;
                    dotNetActivity.ParamsMappingXML = currentDotNetActivityNodeIteratorNode.SelectSingleNode("paramsmappingxmltag").Value;

                    // The same collection object goes to every activity under this activitydata.
                    dotNetActivity.InputVariables = variableCollection;


                    // A null result means no conversion rule matched, and the activity XML is then
                    // left exactly as it was.
                    var modified = Updated55DotNetMethodTo60(dotNetActivity);

                    // Update the node only if there is a change.
                    if (modified != null)
                    {
                        // Append session id variable.
                        if (inputVariables.SelectSingleNode("inputvariable[varid='SPP_SYSTEM_SESSION_ID']") == null)
                        {
                            // Added at most once per activitydata: the lookup runs on the live
                            // document, so a second converted activity under the same element
                            // finds this entry and skips the append.
                            inputVariables.AppendChild("<inputvariable><varid>SPP_SYSTEM_SESSION_ID</varid></inputvariable>");
                        }

                        // Append SPP_SMTP_SERVER if Email.SendEmail used
                        if (string.Compare(className, "Singularity.Spp.Email", StringComparison.OrdinalIgnoreCase) == 0
                            && string.Compare(methodName, "SendEmail3", StringComparison.OrdinalIgnoreCase) == 0
                            && inputVariables.SelectSingleNode("inputvariable[varid='SPP_SMTP_SERVER']") == null)
                        {                           
                            // Only the SendEmail3 source method triggers this; SendEmail and
                            // SendEmail2 are converted as well but get no SPP_SMTP_SERVER
                            // variable. The test uses the original className and methodName, which
                            // are still the source values at this point.
                            inputVariables.AppendChild("<inputvariable><varid>SPP_SMTP_SERVER</varid></inputvariable>");
                        }



                        // Every converted activity gets all seven target fields overwritten from
                        // the replacement; for example assemblyid and assemblyname both become the
                        // SDK assembly, assemblyloadtype becomes 0, duplicatemethodno 1 and
                        // noofparams 0, because Updated55DotNetMethodTo60 sets those the same way
                        // for every rule.
                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("assemblyid")
                        .SetValue(modified.AssemblyId);

                        // Numbers are written with the invariant culture so the XML text does not
                        // depend on the machine locale; assemblyloadtype, duplicatemethodno and
                        // noofparams must already exist, since SetValue is called on the selected
                        // element.
                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("assemblyloadtype")
                            .SetValue(modified.AssemblyLoadType.ToString(CultureInfo.InvariantCulture));

                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("assemblyname")
                        .SetValue(modified.AssemblyName);
                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("duplicatemethodno")
                        .SetValue(modified.DuplicateMethodNo.ToString(CultureInfo.InvariantCulture));

                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("noofparams")
                                        .SetValue(modified.NumberOfParameters.ToString(CultureInfo.InvariantCulture));
                        // The class and method are written only after the variable checks above
                        // have finished using the original values.
                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("classname").SetValue(modified.ClassName);
                        currentDotNetActivityNodeIteratorNode.SelectSingleNode("methodname").SetValue(modified.MethodName);

                        // The replacement carries no mapping when the source mapping was null or
                        // empty, and the existing tag is then kept rather than cleared.
                        if (modified.ParamsMappingXML != null)
                        {
                            currentDotNetActivityNodeIteratorNode.SelectSingleNode("paramsmappingxmltag").SetValue(modified.ParamsMappingXML);
                        }
                    }
                }
            }

            // Returns the collection created at the start of this call.
            return importWarnings;
        }

        #endregion Public Methods 

        #region Private Methods (2) 

        /// <summary>
        /// Updates the 5.5 dot net method to 6.0.
        /// </summary>
        /// <param name="dotNetActivity">The dot net activity.</param>
        /// <returns>updated DotNetActivity</returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "To be refactored later")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        private DotNetActivity Updated55DotNetMethodTo60(DotNetActivity dotNetActivity)
        {
            // Returns a new DotNetActivity instead of changing the argument; the caller copies its
            // fields into the XML.
            ArgumentValidator.ValidateForNotNull("dotNetActivity", dotNetActivity);
            var dotNetActivity60 = new DotNetActivity();

            // These five defaults are identical for every matching rule; each branch below sets
            // only the class, the method and, when a source mapping exists, the new mapping.
            dotNetActivity60.AssemblyName = "TaldeRo.Sdk.dll";
            dotNetActivity60.AssemblyId = "TaldeRo.Sdk.dll";
            dotNetActivity60.AssemblyLoadType = 0;
            dotNetActivity60.DuplicateMethodNo = 1;
            dotNetActivity60.NumberOfParameters = 0;

            //// Email       
            if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.Email", StringComparison.OrdinalIgnoreCase) == 0
                && (string.Compare(dotNetActivity.MethodName, "SendEmail3", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(dotNetActivity.MethodName, "SendEmail", StringComparison.OrdinalIgnoreCase) == 0
                    || string.Compare(dotNetActivity.MethodName, "SendEmail2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // All three email source methods go to one target method; only the mapping
                // conversion differs between them.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.ServerService";
                dotNetActivity60.MethodName = "SendEmail";
                // A null or empty source mapping skips conversion and leaves ParamsMappingXML
                // unset, which the caller treats as keeping the existing tag.
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var emailNodeConvertor = new EmailNodeConvertor();
                    // Every branch passes the source mapping through
                    // ConvertInvalidFormattedXmlIfRequired before handing it to a node converter,
                    // so converters receive the result of that call and never the raw text.
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    // SendEmail3 and SendEmail2 are tested explicitly; anything else reaching this
                    // branch can only be SendEmail, which falls to the last converter call.
                    if (string.Compare(dotNetActivity.MethodName, "SendEmail3", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        var newParamsMappingXML = emailNodeConvertor.GetEmailNodeParameterMappingsXml(formattedXmlNodeString);
                        dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                    }
                    else if (string.Compare(dotNetActivity.MethodName, "SendEmail2", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        var newParamsMappingXML = emailNodeConvertor.GetEmailNodeParameterMappingsXmlForSendEmail2(formattedXmlNodeString);
                        dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                    }
                    else
                    {
                        var newParamsMappingXML = emailNodeConvertor.GetEmailNodeParameterMappingsXmlForSendEmail(formattedXmlNodeString);
                        dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                    }
                }
            }

            //// Rest Node
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "ExecuteRestfulWebService", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Chain order matters only where one source class serves several rules: this class
                // also owns the loop, customer data, attachment, site, folder, list item, upload,
                // move, get document and business rule rules below, each told apart by method name
                // alone.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.ServerService";
                dotNetActivity60.MethodName = "ExecuteRestfulWebService";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var restNodeConvertor = new RestNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    // The converted mapping is stored as returned, without a second normalization
                    // pass.
                    var newParamsMappingXML = restNodeConvertor.GetRestNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// ReadyForReview Node
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.PlatformManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "ReviewChecklistVariables", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.ChecklistService";
                dotNetActivity60.MethodName = "ReviewChecklistVariables";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var readyForReviewNodeConvertor = new ReadyForReviewNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    // The only converter given the input variables gathered by the caller, so its
                    // output can depend on which variables the activitydata declares.
                    var newParamsMappingXML = readyForReviewNodeConvertor.GetReadyForReviewNodeParameterMappingsXml(formattedXmlNodeString, dotNetActivity.InputVariables);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// DocumentGenerator Node
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.DocGenerationManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "CreateDocument", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.DocumentGenerationService";
                dotNetActivity60.MethodName = "CreateDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var documentGenerationNodeConvertor = new DocumentGenerationNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    // This branch and the next seven pass the converter output through
                    // ConvertInvalidFormattedXmlIfRequired a second time; the remaining branches
                    // store the converter output as returned.
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(documentGenerationNodeConvertor.GetParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            #region TrimNodesConvertor

            //// TRIMNode
            //// TRIMNode - CreateFolder
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.TrimManager", StringComparison.OrdinalIgnoreCase) == 0
                    && string.Compare(dotNetActivity.MethodName, "CreateFolder", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The same source class has three rules below, and the method name picks both the
                // target method and which converter method builds the mapping.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.TrimIntegrationService";
                dotNetActivity60.MethodName = "CreateFolder";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var trimNodesConvertor = new TrimNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(trimNodesConvertor.GetCreateFolderParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// TRIMNode - AddDocument
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.TrimManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "AddDocument", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Target class and method keep the source method name; only the class changes.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.TrimIntegrationService";
                dotNetActivity60.MethodName = "AddDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var trimNodesConvertor = new TrimNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(trimNodesConvertor.GetAddDocumentParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// TRIMNode - CheckoutDocument
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.TrimManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "CheckoutDocumentFromTRIM", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.TrimIntegrationService";
                // The source and target method names differ here, and the mapping is built by
                // GetGetDocumentParameterMappingsXml.
                dotNetActivity60.MethodName = "CheckoutDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var trimNodesConvertor = new TrimNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(trimNodesConvertor.GetGetDocumentParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            #endregion TrimNodesConvertor
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.DynamicsCRMManager", StringComparison.OrdinalIgnoreCase) == 0
                       && (string.Compare(dotNetActivity.MethodName, "ProcessCRM", StringComparison.OrdinalIgnoreCase) == 0
                           || string.Compare(dotNetActivity.MethodName, "RetrieveCRMRecord", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Both source methods share this target class and one mapping converter; only the
                // target method name differs.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.DynamicsCrmIntegrationService";
                // The target method comes from ConvertToCorrectCRMAction, so ProcessCRM becomes
                // ProcessCrmNode and RetrieveCRMRecord becomes GetCrmRecord.
                dotNetActivity60.MethodName = this.ConvertToCorrectCRMAction(dotNetActivity.MethodName);
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var dynamicsCRMNodeConvertor = new DynamicsCRMNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dynamicsCRMNodeConvertor.GetParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// Loop
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "ExecuteLoop", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The loop rule keeps the method name and moves it to the server service class.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.ServerService";
                dotNetActivity60.MethodName = "ExecuteLoop";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var loopNodeConvertor = new LoopNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(loopNodeConvertor.ConvertParameterMappingsToXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// Support Info Node
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "UpdateCustomerData", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.JobService";
                // Both the class and the method name change for this rule, so the caller writes
                // two new values.
                dotNetActivity60.MethodName = "UpdateJobCustomerData";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var supportInfoNodeConvertor = new SupportInfoNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(supportInfoNodeConvertor.GetParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// ExchangeServerGetAttachments
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "GetAttachments", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.ExchangeIntegrationService";
                // The method is renamed to GetEmailAttachments when retargeted.
                dotNetActivity60.MethodName = "GetEmailAttachments";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var exchangeServerGetAttachmentsNodeConvertor = new ExchangeServerGetAttachmentsNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = XmlConverter.ConvertInvalidFormattedXmlIfRequired(exchangeServerGetAttachmentsNodeConvertor.GetParameterMappingsXml(formattedXmlNodeString));
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            #region SharePointNodesConvertor

            //// SharePointNode
            //// SharePointNode - CreateSite
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                && (string.Compare(dotNetActivity.MethodName, "CreateSharePointSite", StringComparison.OrdinalIgnoreCase) == 0
                 || string.Compare(dotNetActivity.MethodName, "CreateSharePointSite2", StringComparison.OrdinalIgnoreCase)== 0))
            {
                // Two source method names collapse into one target CreateSite, and the converter
                // is not told which one was used.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                dotNetActivity60.MethodName = "CreateSite";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetCreateSiteNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// SharePointNode - CreateFolder
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "CreateFolder", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // CreateFolder also names a rule under another source class above; the class test
                // keeps the two apart, so each goes to its own service and converter.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                dotNetActivity60.MethodName = "CreateFolder";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetCreateFolderNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }


            ////SharePointNode  - AddItem

            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "AddSharepointListItem", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                // The target is the numbered AddItem2 method, not AddItem.
                dotNetActivity60.MethodName = "AddItem2";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetAddSiteItemParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// SharePointNode  - DeleteSiteItem
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && (string.Compare(dotNetActivity.MethodName, "DeleteSharepointItem", StringComparison.OrdinalIgnoreCase) == 0
                     || string.Compare(dotNetActivity.MethodName, "DeleteSharepointItem2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                // Both delete variants map to DeleteItem and share one converter call.
                dotNetActivity60.MethodName = "DeleteItem";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetDeleteItemParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// SharePointNode  - Uploader
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "UploadSharepointDocument", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                // The target is the numbered UploadDocument2 method.
                dotNetActivity60.MethodName = "UploadDocument2";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetUploaderItemParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// SharePointNode  - Move
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "MoveSharepointItem", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                // The move rule maps to MoveItem with its own converter method.
                dotNetActivity60.MethodName = "MoveItem";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetMoveItemParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// SharePointNode  - Get
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                     && (string.Compare(dotNetActivity.MethodName, "SharePointGetDocument", StringComparison.OrdinalIgnoreCase) == 0
                     || string.Compare(dotNetActivity.MethodName, "SharePointGetDocument2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.SharepointIntegrationService";
                // Both get document variants map to GetDocument and share one converter call.
                dotNetActivity60.MethodName = "GetDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var sharePointNodesConvertor = new SharePointNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = sharePointNodesConvertor.GetGetDocumentParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            #endregion SharePointNodesConvertor

            #region CMISNodesConvertor

            //// CMISNode
            //// CMISNode - AddDocument 
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && (string.Compare(dotNetActivity.MethodName, "AddCMISDocument", StringComparison.OrdinalIgnoreCase) == 0
                      || string.Compare(dotNetActivity.MethodName, "AddCMISDocument2", StringComparison.OrdinalIgnoreCase) == 0
                      || string.Compare(dotNetActivity.MethodName, "AddCMISDocument3", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Three numbered variants of the add method collapse into one target AddDocument
                // and are converted the same way.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                dotNetActivity60.MethodName = "AddDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetAddDocumentNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// CMISNode - UpdateMetaData
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && (string.Compare(dotNetActivity.MethodName, "UpdateCMISMetaData", StringComparison.OrdinalIgnoreCase) == 0
                      || string.Compare(dotNetActivity.MethodName, "UpdateCMISMetaData2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                // The target name uses a different casing than the source, and the caller writes
                // this casing into methodname.
                dotNetActivity60.MethodName = "UpdateMetadata";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))

                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetUpdateDocumentNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// CMISNode - GetDocument
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "GetCMISDocument", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                // A single source method maps to GetDocument here.
                dotNetActivity60.MethodName = "GetDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetGetDocumentNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// CMISNode - FindDocument
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "FindCMISDocuments", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                // The source name is plural and so is the target FindDocuments.
                dotNetActivity60.MethodName = "FindDocuments";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetFindDocumentNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// CMISNode - CancelCheckOut
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "CancelCheckOut", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                // CancelCheckOut becomes CancelCheckout; since the caller writes methodname from
                // this value, the XML takes the new casing.
                dotNetActivity60.MethodName = "CancelCheckout";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetCancelCheckOutNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// CMISNode - CheckInDocument
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && (string.Compare(dotNetActivity.MethodName, "CheckInDocument", StringComparison.OrdinalIgnoreCase) == 0
                     || string.Compare(dotNetActivity.MethodName, "CheckInDocument2", StringComparison.OrdinalIgnoreCase) == 0))
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                // Both check-in variants map to CheckinDocument and share one converter call.
                dotNetActivity60.MethodName = "CheckinDocument";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetCheckInNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            //// CMISNode - CreateFolder
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager35.CMISManager", StringComparison.OrdinalIgnoreCase) == 0
                     && string.Compare(dotNetActivity.MethodName, "CreateCMISFolder", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dotNetActivity60.ClassName = "TaldeRo.Sdk.CmisIntegrationService";
                // The content repository CreateFolder target, distinct from the two other
                // CreateFolder rules above by its source class.
                dotNetActivity60.MethodName = "CreateFolder";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var cmisNodesConvertor = new CMISNodesConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    var newParamsMappingXML = cmisNodesConvertor.GetCreateFolderNodeParameterMappingsXml(formattedXmlNodeString);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            #endregion CMISNodesConvertor

            #region BusinessRuleNodeConvertor

            //// BusinessRuleNode - EvaluateRule
            else if (string.Compare(dotNetActivity.ClassName, "Singularity.Spp.RuntimeManager.SPPRuntimeManager", StringComparison.OrdinalIgnoreCase) == 0
                    && (string.Compare(dotNetActivity.MethodName, "EvaluateRule3", StringComparison.OrdinalIgnoreCase) == 0
                     || string.Compare(dotNetActivity.MethodName, "EvaluateRule2", StringComparison.OrdinalIgnoreCase) == 0
                     || string.Compare(dotNetActivity.MethodName, "EvaluateRule", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // All three rule evaluation variants map to EvaluateBusinessRule.
                dotNetActivity60.ClassName = "TaldeRo.Sdk.BusinessRuleService";
                dotNetActivity60.MethodName = "EvaluateBusinessRule";
                if (!string.IsNullOrEmpty(dotNetActivity.ParamsMappingXML))
                {
                    var businessRuleNodeConvertor = new BusinessRuleNodeConvertor();
                    var formattedXmlNodeString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(dotNetActivity.ParamsMappingXML);
                    // Unlike the other multi-variant branches, this converter receives the
                    // original method name, so EvaluateRule, EvaluateRule2 and EvaluateRule3
                    // mappings can be converted differently.
                    var newParamsMappingXML = businessRuleNodeConvertor.GetParameterMappingsXml(formattedXmlNodeString, dotNetActivity.MethodName);
                    dotNetActivity60.ParamsMappingXML = newParamsMappingXML;
                }
            }

            #endregion BusinessRuleNodeConvertor

            else
            {
                // Any class and method pair not listed, including a known class with an unknown
                // method, yields null so the caller skips the activity entirely; the defaults set
                // above therefore never reach an unconverted node.
                dotNetActivity60 = null;
            }

            // Either the filled replacement or null when no rule matched.
            return dotNetActivity60;
        }

        /// <summary>
        /// Convert to correct CRM action if no longer supported
        /// </summary>
        /// <param name="methodName">crm action/method name</param>
        /// <returns>new method name</returns>
        private string ConvertToCorrectCRMAction(string methodName)
        {
            // Matching here ignores case. Any other method name returns an empty
            // string.
            switch(methodName.ToUpperInvariant())
            {
                // Reached from the CRM branch only after its method test matched one of these two
                // names while ignoring case, so the upper-cased value always hits one of these
                // cases there.
                case "RETRIEVECRMRECORD":
                    return "GetCrmRecord";
                case "PROCESSCRM":
                    return "ProcessCrmNode";
            }
            // Only returned for method names other than the two handled above.
            return string.Empty;
        }

        #endregion Private Methods 

        #endregion Methods 
    }
}
