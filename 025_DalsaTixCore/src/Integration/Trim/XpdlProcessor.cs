namespace DalsaTix.Core.Integration.Trim
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Groupings;
    using DalsaTix.Core.Model.Integration.Xpdl;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// Object used to Process Xpdl.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlProcessor
    {
        #region Private Member Variables
        
        /// <summary>
        /// Variable used to store XmlNamespaceManager. 
        /// </summary>
        private XmlNamespaceManager namespaceManager;

        /// <summary>
        /// Variable used to store XmlDocument;
        /// </summary>
        private XmlDocument document;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="XpdlProcessor"/> class.
        /// </summary>
        public XpdlProcessor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XpdlProcessor"/> class.
        /// </summary>
        /// <param name="xmlDocument">Xpdl Reader to be created.</param> 
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        public XpdlProcessor(string xmlDocument, XpdlPackageLevelElement packageLevelElement)
        {
            // The package element is given this processor's namespace manager, so its own
            // conversions resolve the same prefix as the queries here.
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // Initialize the XmlDocument object
            this.document = XmlHelper.GetXmlDocument(xmlDocument, null);

            // Initialize the XmlNamespaceManager object
            this.namespaceManager = new XmlNamespaceManager(this.document.NameTable);

            // Adding the namespaces
            this.AddNameSpaces();

            // Setting namespace Manager at Package level                        
            packageLevelElement.NamespaceManager = this.namespaceManager;
        }

        #region Public Methods

        /// <summary>
        /// Imports the Xpdl.
        /// </summary>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        /// <param name="documentText">XpdlDocument object.</param>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        /// <returns>XpdlImportErrorCollection object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public XpdlImportErrorCollection ImportXpdl(ResourceIdentity resourceIdentity, string documentText, XpdlPackageLevelElement packageLevelElement)
        {
            // All three arguments are required; a null one fails here before anything is written
            // to the server.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            ArgumentValidator.ValidateForNotNull("xpdlDocument", documentText);

            // Setting the packageLevelElement's resource id.
            packageLevelElement.ResourceId = resourceIdentity.Id;

            // Setting the category at the package level.
            if (this.SetCategory(packageLevelElement))
            {
                // Adding the category.
                this.AddCategory(packageLevelElement, resourceIdentity);
            }

            // This runs after the category step on both paths: when the package node is missing,
            // SetCategory has already defaulted the id to the root category, so Category.Identity
            // is never left unset here.
            packageLevelElement.InitializeOtherXpdlElements(packageLevelElement.Category.Identity.Id, Model.GlobalSettings.ServerId);

            // Setting the participants at the package level.
            if (this.SetParticipants(packageLevelElement))
            {
                // Adding the participants at the package level. 
                this.AddResources(packageLevelElement, resourceIdentity);
            }

            // Setting the variables at the package level.
            if (this.SetVariables(packageLevelElement))
            {
                // Adding the variables at the package level.
                this.AddVariables(packageLevelElement);
            }

            // Setting the message flows at the package level.
            this.SetMessageFlows(packageLevelElement);

            // Setting the pools at the package level
            this.SetPools(packageLevelElement);

            // Setting the artifacts at the package level
            this.SetArtifacts(packageLevelElement);

            // Setting the associations.
            this.SetAssociations(packageLevelElement);

            // Setting the workflow processes.
            XmlNodeList workflowProcessNodeList = this.SetWorkflowProcesses();
            // The empty string is passed in and the converted result replaces it; an empty result
            // means no process needs its data looked up from the server.
            string processIds = string.Empty;

            // Getting the list of process as a string array for getting a list of process data 
            // for updating the session data later 
            processIds = packageLevelElement.WorkflowProcessCollection.ConvertFromXpdl(workflowProcessNodeList, processIds, packageLevelElement);

            // Create the process reader
            ProcessReader reader = new ProcessReader();

            // If the processIds are there, then get the data else no need
            if (!string.IsNullOrEmpty(processIds))
            {
                // Gets the list of process data
                ProcessDataCollection processDataCollection = reader.GetProcessInfoUsingNameAndCategory(
                    packageLevelElement.Category.Identity.Id, processIds);

                // Updating the session data only
                // when there is a process that is
                // referred to in the external tool in the xpdl file
                packageLevelElement.WorkflowProcessCollection.UpdateProcessInfo(processDataCollection);
            }

            // Adding the workflow processes and its superflous items.
            foreach (XmlNode workflowNode in workflowProcessNodeList)
            {
                // Adding the Process.
                this.AddProcess(workflowNode, resourceIdentity, packageLevelElement);
            }

            // Returning the collection of warnings and errors.
            return packageLevelElement.WarningsAndErrors;
        }

        #endregion

        /// <summary>
        /// This method binds the Xpdl 2.1 namespace to the XmlNamespace manager.
        /// </summary>
        private void AddNameSpaces()
        {
            // Getting a list of attributes and getting the xml name space xpdl2.
            XmlAttributeCollection attributeCollection = this.document.DocumentElement.Attributes;
            // The namespace stays empty when the root has no attributes or neither declaration,
            // and that empty value triggers the exception below.
            string xmlNamespace = string.Empty;
            if (attributeCollection != null)
            {
                // condition to check if an xpdl file comes from a GWE one (no xmlns), 
                // a third Party Tool (xmlns=), or Bp2010 (xmlns:Xpdl2=)
                if (attributeCollection["xmlns"] != null)
                {
                    // A default namespace is checked first, so a root element that declares both a
                    // default namespace and the Xpdl2 prefix uses the default one.
                    xmlNamespace = attributeCollection["xmlns"].Value;
                }
                else if (attributeCollection["xmlns:Xpdl2"] != null)
                {
                    xmlNamespace = attributeCollection["xmlns:Xpdl2"].Value;
                }
            }

            // A root element with neither declaration is rejected here, before any node is
            // queried, because every XPath below depends on this namespace prefix.
            if (string.IsNullOrEmpty(xmlNamespace))
            {
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.XpdlAttributeIsInvalid,
                    null,
                    XpdlElementNames.Process);
            }

            // Adding a name space only if it's not there at the package level.
            if (!this.namespaceManager.HasNamespace(XpdlUtilityMethods.Xpdl2NamespaceRegisterName))
            {
                // Adding the XPDL2 namespace.
                this.namespaceManager.AddNamespace(XpdlUtilityMethods.Xpdl2NamespaceRegisterName, xmlNamespace);

                // calling a function that validates the version of the xpdl
                if (!this.ValidateVersion())
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.XpdlAttributeIsInvalid,
                        null,
                        "Activity Level WorkflowProcess");
                }
            }
        }

        /// <summary>
        /// This method gets the version of the XPDL and returns the truth/false of whether the 
        /// version is up to date or not. If the version is not supported.. then it throws an exception.
        /// </summary>
        /// <returns> Returns a boolean based on the version of the xpdl. </returns>
        private bool ValidateVersion()
        {
            XmlNode headerVersion = this.document.SelectSingleNode(
                XpdlUtilityMethods.DocumentRootNodeText + XpdlUtilityMethods.ConstructXPath(XpdlElementNames.Header,
                XpdlElementNames.HeaderVersion), this.namespaceManager);

            if (headerVersion == null)
            {
                // A missing header version is reported as false, and the caller turns that into an
                // invalid-attribute user exception, so a file without a version is rejected just
                // like one with an unsupported version.
                return false;
            }

            if (Convert.ToDouble(headerVersion.InnerText, CultureInfo.InvariantCulture) < XpdlUtilityMethods.VersionSupported)
            {
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.XpdlVersionNotSupported,
                    null,
                    XpdlUtilityMethods.VersionSupported);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Sets the participants object.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object</param>
        /// <returns> returns true/false based on whether the participants are set or not </returns>
        private bool SetParticipants(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // Setting the resources at the package level resource
            packageLevelElement.Resources = new ResourceCollection();

            // Getting the nodes of the type participant at the package level.
            XmlNodeList participantNodeList =
                    this.document.SelectNodes(
                    XpdlUtilityMethods.DocumentRootNodeText + XpdlUtilityMethods.ConstructXPath(
                    XpdlElementNames.Package, XpdlElementNames.Participants, XpdlElementNames.Participant), this.namespaceManager);
            // SelectNodes returns an empty list rather than null when nothing matches, so this
            // returns true even for a package with no participants and AddResources then runs over
            // an empty collection.
            if (participantNodeList != null)
            {
                // Participants are converted into the category already set on the package, which
                // is why the category step must run before this one.
                packageLevelElement.Resources.ConvertFromXpdl(
                    participantNodeList, packageLevelElement.Category.Identity.Id, true, packageLevelElement);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the Workflow Processes.
        /// </summary>
        /// <returns> returns a list of workflow process nodes </returns>
        private XmlNodeList SetWorkflowProcesses()
        {
            // Getting the list of workflow process at the package level.
            XmlNodeList workflowProcessNodeList =
                this.document.SelectNodes(
                XpdlUtilityMethods.DocumentRootNodeText + XpdlUtilityMethods.ConstructXPath(
                XpdlElementNames.WorkflowProcesses, XpdlElementNames.Process), this.namespaceManager);

            return workflowProcessNodeList;
        }

        /// <summary>
        /// Sets the category object.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        /// <returns> returns true/false based on whether the category is set or not </returns>
        private bool SetCategory(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            // A fresh category replaces any earlier one, so a package element reused across
            // imports does not keep the previous category.
            packageLevelElement.Category = new Category();

            // Getting the root node - package.
            XmlNode packageNode = this.document.SelectSingleNode(
                XpdlUtilityMethods.DocumentRootNodeText +
                XpdlUtilityMethods.ConstructXPath(XpdlElementNames.Package), this.namespaceManager);
            if (packageNode != null)
            {
                packageLevelElement.Category.ConvertFromXpdl(packageNode, packageLevelElement);
                // Returning false skips AddCategory, so a file without a package node adds no
                // category and its content goes under the root category.
                return true;
            }
            else
            {
                // When the package node is not there default it to the root.
                packageLevelElement.Category.Identity.Id = CategoryConstants.AllCategoriesId;
                return false;
            }
        }

        /// <summary>
        /// Sets the variables.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        /// <returns> returns true/false based on variables whether the variables are set or not. </returns>
        private bool SetVariables(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // Getting the root node - package.
            XmlNode packageNode = this.document.SelectSingleNode(
                XpdlUtilityMethods.DocumentRootNodeText +
                XpdlUtilityMethods.ConstructXPath(XpdlElementNames.Package), this.namespaceManager);

            // Server variables and intrinsic variables are read into the same collection, so both
            // are added by AddVariables.
            if (packageNode != null)
            {
                // Setting the ServerVariables and IntrinsicVariables
                packageLevelElement.ServerVariables.ConvertFromXpdl(
                    true, packageNode, XpdlVariableTagType.VariableServerVariables, packageLevelElement, null);
                packageLevelElement.ServerVariables.ConvertFromXpdl(
                    true, packageNode, XpdlVariableTagType.VariableIntrinsicVariables, packageLevelElement, null);
            }

            // Setting if the variables exit
            if (packageLevelElement.ServerVariables.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the message flows at the package level.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object</param>
        private void SetMessageFlows(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // Getting the message flows at the package level.
            XmlNodeList messageFlowNodeList =
                this.document.SelectNodes(
                XpdlUtilityMethods.DocumentRootNodeText + XpdlUtilityMethods.ConstructXPath(
                XpdlElementNames.Package, XpdlElementNames.MessageFlows, XpdlElementNames.MessageFlow), this.namespaceManager);
            // An empty node list still reaches the conversion, which then adds no message flows.
            if (messageFlowNodeList != null)
            {
                packageLevelElement.MessageFlows.ConvertFromXpdl(messageFlowNodeList, packageLevelElement);
            }
        }

        /// <summary>
        /// Sets the pools at the package level.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object</param>
        private void SetPools(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            
            // Getting the root node - package.
            XmlNode packageNode = this.document.SelectSingleNode(
                XpdlUtilityMethods.DocumentRootNodeText +
                XpdlUtilityMethods.ConstructXPath(XpdlElementNames.Package), this.namespaceManager);

            // getting the package node - only when the package node is not null
            if (packageNode != null)
            {
                // Pools are read from the package node as a whole rather than from a node list.
                packageLevelElement.Pools.ConvertFromXpdl(packageNode, packageLevelElement);    
            }
        }
        
        /// <summary>
        /// Sets the associations at the package level.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object</param>
        private void SetAssociations(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            XmlNodeList associationNodes = this.document.SelectNodes(
                    XpdlUtilityMethods.DocumentRootNodeText + (XpdlUtilityMethods.ConstructXPath(
                    XpdlElementNames.Package, XpdlElementNames.Associations, XpdlElementNames.Association)), 
                    this.namespaceManager);
            // The node list goes to the associations without a null check; with a namespace
            // manager bound, SelectNodes returns an empty list when nothing matches.
            packageLevelElement.Associations.SetAssociationsFromXpdl(associationNodes);
        }

        /// <summary>
        /// Sets the annotations and groups at the package level.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object</param>
        private void SetArtifacts(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            XmlNodeList artifactNodes = this.document.SelectNodes(
                    XpdlUtilityMethods.DocumentRootNodeText + (XpdlUtilityMethods.ConstructXPath(
                    XpdlElementNames.Package, XpdlElementNames.Artifacts, XpdlElementNames.Artifact)),
                    this.namespaceManager);
            if (artifactNodes != null)
            {
                foreach (XmlNode artifactNode in artifactNodes)
                {
                    string artifactType = XpdlUtilityMethods.GetAttributeValue(artifactNode, XpdlAttributeNames.ArtifactType);
                    // An artifact type that is not a name defined in the enum, including a missing
                    // attribute, is skipped without any warning.
                    if (Enum.IsDefined(typeof(XpdlArtifactType), artifactType))
                    {
                        XpdlArtifactType artifactTypeEnumValue = (XpdlArtifactType)Enum.Parse(typeof(XpdlArtifactType), artifactType);
                        // Enum members other than the three named here fall through the switch and
                        // are ignored.
                        switch (artifactTypeEnumValue)
                        {
                            // Data objects are stored as annotations, so they are saved the same
                            // way as text annotations.
                            case XpdlArtifactType.DataObject:
                            case XpdlArtifactType.Annotation:
                            {
                                XpdlAnnotation xpdlAnnotation = new XpdlAnnotation();
                                xpdlAnnotation.ConvertFromXpdl(artifactNode, packageLevelElement);
                                packageLevelElement.Annotations.Add(xpdlAnnotation);
                                break;   
                            }
                            case XpdlArtifactType.Group:
                            {
                                XpdlGroupArtifact group = new XpdlGroupArtifact();
                                group.ConvertFromXpdl(artifactNode, packageLevelElement);
                                packageLevelElement.Groups.Add(group);
                                break;   
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the list of variable entities.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        /// <returns> returns a collection of variable summaries </returns>
        private VariableSummaryCollection GetVariableEntities(XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();

            // One summary is built per variable, so the summary count always matches the variable
            // count.
            foreach (XpdlVariable xVar in packageLevelElement.ServerVariables)
            {
                VariableSummary variableSummary = new VariableSummary();
                variableSummary.Identity.DisplayName = xVar.Variable.Identity.DisplayName;
                variableSummary.Identity = new VariableIdentity();
                // The summary shares the variable's identity object, so setting the owner id and
                // version below also changes the identity held by that variable.
                variableSummary.Identity = xVar.Variable.Identity;
                variableSummary.VariableType = xVar.Variable.VariableType;
                variableSummary.Identity.OwnerId = xVar.OwnerId;
                // Imported variables start at version zero and take the package category, whatever
                // version the file carried.
                variableSummary.Identity.Version = 0;
                variableSummary.Category = packageLevelElement.Category.Identity;

                // Shortcut selected variables carry no value and keep their own simple variable type.
                if (xVar.Variable.VariableType != VariableType.ShortcutSelected)
                {
                    variableSummary.Value = xVar.Variable.Value;
                    // The simple type is derived from the full variable type only for variables
                    // that are not shortcut selected; those keep a fixed simple type and are given
                    // no value.
                    variableSummary.SimpleVariableType = VariableConverter.GetSimpleVariableTypeFromVariableType(variableSummary.VariableType);
                }
                else
                {
                    variableSummary.SimpleVariableType = SimpleVariableType.ShortcutSelected;
                }

                // get the grouping if it exits and pass the group object
                variableSummary.Grouping = new Grouping();
                // Every imported variable is placed in the no-grouping group, since groupings are
                // not read from the file.
                variableSummary.Grouping.Identity.Id = GroupingConstants.DefaultGroupingId;

                variableSummaryCollection.Add(variableSummary);
            }

            return variableSummaryCollection;
        }

        /// <summary>
        /// Processes the error list.
        /// </summary>
        /// <param name="errorList">ArrayList of errors.</param>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        private void ProcessErrorList(ArrayList errorList, XpdlPackageLevelElement packageLevelElement)
        {
            //// Invalid variable list
            //// This property is used to hold invalid variables
            //// as of now this code will check for variables that are already existing
            //// and are stalling the import process.
            ////// building data  for server dialog
            //// code structure data for the warning and error dialog
            //// in the import process

            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // A null or empty list adds nothing, so a clean variable import leaves no entry in the
            // warnings.
            if (errorList != null && errorList.Count > 0)
            {
                XpdlImportError xpdlError = new XpdlImportError();

                //// Adding the invalid variable names to a xpdlimporterror object.
                foreach (string invalidVariableName in errorList)
                {
                    // Empty ids are skipped so the joined list has no blank items; ids are joined
                    // with commas, giving for example "a,b" for two failures.
                    if (!string.IsNullOrEmpty(invalidVariableName))
                    {
                        if (!string.IsNullOrEmpty(xpdlError.ElementName))
                        {
                            xpdlError.ElementName += ",";
                        }

                        xpdlError.ElementName += invalidVariableName;
                    }
                }

                // The combined entry always carries the already-exists warning, whatever exception
                // made each variable fail.
                xpdlError.Warning = Strings.GetString(
                    StringName.FailedThisVariableAlreadyExists);

                // The error will appear in the warnings that the user will see.
                packageLevelElement.WarningsAndErrors.Add(xpdlError);
            }
        }

        /// <summary>
        /// Adds the variables.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement Object.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void AddVariables(XpdlPackageLevelElement packageLevelElement)
        {
            VariableSummaryCollection variableSummaryCollection = this.GetVariableEntities(packageLevelElement);

            // Adding the variables at the package level.
            ServerWriter serverWriter = new ServerWriter();

            // Invalid variable list
            //// This property is used to hold invalid variables
            //// as of now this code will check for variables that are already existing
            //// and are stalling the import process.
            //// building data  for server dialog
            //// code structure data for the warning and error dialog
            //// in the import process
            ArrayList invalidVariableList = new ArrayList();

            // Iterate through the list of variables, see if they exist
            // in the system already, and log an error if they do exist.
            foreach (VariableSummary variableSummary in variableSummaryCollection)
            {
                // A variable that fails to save is recorded by id and the loop goes on, so one
                // clashing variable does not stop the rest from being added.
                try
                {
                    serverWriter.AddServerVariable(variableSummary);
                }
                catch (Exception)
                {
                    invalidVariableList.Add(variableSummary.Identity.Id);
                }
            }

            // Processes the error list
            this.ProcessErrorList(invalidVariableList, packageLevelElement);
        }

        /// <summary>
        /// Adds the resources.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        private void AddResources(XpdlPackageLevelElement packageLevelElement, ResourceIdentity resourceIdentity)
        {
            // Adding the participants at the package level.           
            ResourceWriter resourceWriter = new ResourceWriter();
            // A null resource collection adds nothing; SetParticipants always assigns one before
            // this runs in the import flow.
            if (packageLevelElement.Resources != null)
            {
                foreach (Model.Resources.Resource resource in packageLevelElement.Resources)
                {
                    // Worker groups and workers are saved through different writer calls; anything
                    // that is not a worker group is saved as a worker.
                    if (resource.ResourceType == (short)ResourceType.WorkerGroup)
                    {
                        WorkerGroupResource groupResource = new WorkerGroupResource(resource.Identity);
                        groupResource.Category = resource.Category;
                        groupResource.EmailAddress = resource.EmailAddress;
                        groupResource.ExtensionFields = resource.ExtensionFields;
                        groupResource.GroupId = resource.GroupId;
                        groupResource.LastModified = resource.LastModifiedUser;
                        groupResource.LastModifiedDate = resource.LastModifiedDate;
                        groupResource.ResourceType = resource.ResourceType;
                        groupResource.SecurityLevel = resource.SecurityLevel;
                        groupResource.Server = resource.Server;
                        groupResource.SkillLevelMax = resource.SkillLevelMax;
                        groupResource.SkillLevelMin = resource.SkillLevelMin;
                        groupResource.Supervisor = resource.Supervisor;
                        resourceWriter.AddGroupResource(groupResource, resourceIdentity, true, true, false);
                    }
                    else
                    {
                        WorkerResource workerResource = new WorkerResource(resource.Identity);
                        // A worker's NT name comes from the identity's user id, and its working
                        // category is set equal to its category.
                        workerResource.NTName = resource.Identity.UserId;
                        workerResource.Category = resource.Category;
                        workerResource.EmailAddress = resource.EmailAddress;
                        workerResource.ExtensionFields = resource.ExtensionFields;
                        workerResource.GroupId = resource.GroupId;
                        workerResource.LastModifiedUser = resource.LastModifiedUser;
                        workerResource.LastModifiedDate = resource.LastModifiedDate;
                        workerResource.ResourceType = resource.ResourceType;
                        workerResource.SecurityLevel = resource.SecurityLevel;
                        workerResource.Server = resource.Server;
                        workerResource.SkillLevelMax = resource.SkillLevelMax;
                        workerResource.SkillLevelMin = resource.SkillLevelMin;
                        workerResource.Supervisor = resource.Supervisor;
                        workerResource.WorkingCategory = workerResource.Category;
                        resourceWriter.AddWorkerResource(workerResource, resourceIdentity, true, true, null);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the category.
        /// </summary>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        private void AddCategory(XpdlPackageLevelElement packageLevelElement, ResourceIdentity resourceIdentity)
        {
            try
            {
                // Adding the category at the package level.
                if (packageLevelElement.Category.ResourceAccessList == null || packageLevelElement.Category.ResourceAccessList.Count == 0)
                {
                    packageLevelElement.Category.ResourceAccessList = new ResourceAccessCollection();
                    ResourceAccess resourceAccess = new ResourceAccess();
                    resourceAccess.ResourceIdentity = new ResourceIdentity();
                    resourceAccess.ResourceIdentity.Id = ResourceConstants.EveryoneGroupResourceId;
                    packageLevelElement.Category.ResourceAccessList.Add(resourceAccess);
                }

                CategoryWriter categoryWriter = new CategoryWriter();
                packageLevelElement.Category.LastModifiedUser = resourceIdentity.Id;
                packageLevelElement.Category.LastModifiedUserName = resourceIdentity.Name;
                // The writer returns the stored identity, which replaces the one read from the
                // file, so later steps that read Category.Identity.Id use the server's id.
                packageLevelElement.Category.Identity = categoryWriter.AddCategory(packageLevelElement.Category, true);
            }
            catch (UserException usEx)
            {
                // Only the category-already-exists code is handled; every other code leaves the
                // category unsaved and ends the import.
                if (usEx.ErrorCode == ErrorCode.CategoryAlreadyExists)
                {
                    // If the category already exists then pull up the id and use it.
                    CategoryReader categoryReader = new CategoryReader();
                    // On a duplicate the id is looked up by the category name read from the file,
                    // so the import attaches to the existing category instead of failing; any
                    // other user exception is rethrown and stops the whole import.
                    packageLevelElement.Category.Identity.Id = categoryReader.GetCategoryId(packageLevelElement.Category.Identity.Name);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds the process.
        /// </summary>
        /// <param name="workflowNode">Xml node.</param>
        /// <param name="resourceIdentity">ResourceIdentity object.</param>
        /// <param name="packageLevelElement">XpdlPackageLevelElement object.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void AddProcess(
            XmlNode workflowNode,
            ResourceIdentity resourceIdentity,
            XpdlPackageLevelElement packageLevelElement)
        {
            Process process = new Process();
            try
            {
                // Create the process reader for reading
                ProcessReader processReader = new ProcessReader();

                // Converting the process to Xpdl data
                process.ConvertFromXpdl(workflowNode, packageLevelElement.Category.Identity.Id, packageLevelElement.ResourceId, packageLevelElement);
                // The name check is skipped at this point because the duplicate-name test below is
                // what decides whether the process is saved.
                process.Data.IgnoreDuplicateNameCheck = true;
                process.Data.IsBeingImportedFromExtendedProcessDefinitionLanguage = true;

                // Getting the process id from the packagelevelelement
                XpdlProcess xpdlProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(process.ProcessIdentity.Id);

                // Setting new ProcessId based upon overwrite or on not.
                process.ProcessIdentity.Id = xpdlProcess.Id;

                // Importing only if the process has NO validation errors and has NO duplicate names.
                if (!xpdlProcess.ValidProcess || processReader.ProcessDuplicateProcessNames(process.Data, true))
                {
                    // Error added to the list when the process has a duplicate name as an already existing process.
                    XpdlImportError xpdlError = new XpdlImportError();
                    xpdlError.Warning = Strings.GetString(StringName.FailedBecauseOfDuplicateProcessName);
                    xpdlError.ElementName = process.Data.Identity.Name;
                    packageLevelElement.WarningsAndErrors.Add(xpdlError);
                }
                else
                {
                    // Setting options for save process.
                    SaveProcessOptions saveProcessOption = new SaveProcessOptions();
                        saveProcessOption.IsImport = true;
                        saveProcessOption.IgnoreSaveWarnings = true;
                        // The process is saved as an import and released, with save warnings
                        // ignored, so it is usable as soon as the import finishes.
                        saveProcessOption.Release = true;

                    // Create the process writer for writing
                    ProcessWriter processWriter = new ProcessWriter();
                    processWriter.SaveProcess(
                            resourceIdentity,
                            process,
                            saveProcessOption,
                            false,
                            false);
                }
            }
            catch (Exception wEx)
            {
                XpdlImportError xpdlError = new XpdlImportError();
                xpdlError.FailedReason = wEx.Message;
                // The name is taken from the process object created before the try, so it holds
                // whatever had been filled in before the failure.
                xpdlError.ElementName = process.Data.Identity.Name;
                packageLevelElement.WarningsAndErrors.Add(xpdlError);
            }
        }
    }
}
