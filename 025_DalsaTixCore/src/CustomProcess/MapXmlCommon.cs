/*
 * Looks up and converts identifiers for resources, processes, jobs, categories and work queue
 * definitions while XML maps are handled. It does this through five reader objects that the
 * constructor creates once and that every call on the instance then reuses. Most methods wrap an
 * id or name in a fresh identity object, pass it to a reader and return one field of the result.
 * Some turn failures into user exceptions that carry XML map error codes. Process export is the
 * one path that goes beyond the readers: GetXMLForProcessID resolves the latest name and version
 * and asks the process service for the export, and RetrieveProcessXMLForMap then cuts that export
 * down to the parts of one map.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Common.ErrorHandling;
using System.Xml;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Processes;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.CustomProcess
{
    public class MapXmlCommon
    {
        /// <summary>
        /// The readers are built once per instance and shared by all the lookups below; an instance
        /// holds no other state.
        /// </summary>
        ProcessReader processReader;
        WorkQueueDefinitionReader workQueueDefinitionReader;
        CategoryReader categoryReader;
        ResourceReader resourceReader;
        JobReader jobReader;

        public MapXmlCommon()
        {
            this.processReader = new ProcessReader();
            this.resourceReader = new ResourceReader();
            this.categoryReader = new CategoryReader();
            this.workQueueDefinitionReader = new WorkQueueDefinitionReader();
            this.jobReader = new JobReader();
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        public string GetResourceIDForSession(string strSessionId)
        {
            // Validate receives the session id by ref, so any rewrite it makes changes only this
            // method's copy of the parameter; the Id of the object it returns is the resource id
            // handed back.
            return SessionValidator.Validate(ref strSessionId).Id;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        public string GetResourceIDForName( string strResourceName)
        {
            // A name that is empty or only whitespace is rejected with XMLMAPRESOURCEISINVALID
            // before any reader is called.
            if (strResourceName.Trim().Length == 0)
            {
                throw ExceptionHandler.CreateUserException(
                    DalsaTix.Common.ErrorHandling.ErrorCode.XMLMAPRESOURCEISINVALID,
                    null);
            }

            ResourceIdentity resourceIdentity = new ResourceIdentity();
            // The name is stored untrimmed; trimming is used only for the emptiness test and for
            // the error text.
            resourceIdentity.AutomaticallyPopulate = false;
            resourceIdentity.Name = strResourceName;
            try
            {
                // If this first read succeeds, its id is returned as is, without the resource type
                // check that the fallback path applies.
                resourceIdentity = resourceReader.GetResourceId(resourceIdentity);
                return resourceIdentity.Id;
            }
            catch (System.Exception)
            {
                // When the first read throws anything, the id is looked up by name instead. It is
                // accepted only for Worker or Server resources; other types raise
                // XMLMAPINVALIDRESOURCETYPE with the trimmed name, and exceptions from these calls
                // reach the caller.
                resourceIdentity = resourceReader.GetIdFromResourceName(resourceIdentity);
                WorkerResource resource = GetResourceForID(resourceIdentity.Id);
                if (resource.ResourceType != (short)ResourceType.Worker && resource.ResourceType != (short)ResourceType.Server)
                {
                    throw ExceptionHandler.CreateUserException(
                                    DalsaTix.Common.ErrorHandling.ErrorCode.XMLMAPINVALIDRESOURCETYPE,
                                    null, strResourceName.Trim());
                }
                else
                    return resourceIdentity.Id;

            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        public WorkerResource GetResourceForID(string strResourceID)
        {
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            resourceIdentity.Id = strResourceID;

            // Type and server id come from this one read. The returned object's identity is then
            // set to the requested id, and its name is filled by a second read through
            // GetResourceNameForID.
            WorkerResource resource = resourceReader.GetTypeAndServerId(resourceIdentity);

            resource.Identity.Id = strResourceID;
            resource.Identity.Name = GetResourceNameForID(strResourceID);

            return resource;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"
            , Justification = "Ported as it is")]
        public bool IsMapStatusValid(string strProcessID)
        {
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = strProcessID;
            // The version stays 0 unless the lookup below succeeds and reports one.
            Double dblVersion = 0;
            try
            {
                // The return value is not used; the version is read back from processIdentity
                // after the call. Any exception is swallowed and leaves the version at 0.
                processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.Uploaded);
                dblVersion = processIdentity.Version;
            }
            catch (System.Exception)
            {
            }

            // True means no uploaded version was found, or the lookup failed. For example, if the
            // latest uploaded version is 2.0 the method returns false.
            if (dblVersion == 0)
            {
                return true;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"
            , Justification = "Ported as it is")]
        public bool IsJobStatusValid(string jobId)
        {
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = jobId;

            object status = null;
            try
            {
                // Exceptions are swallowed, so a failed read and a null status both give false;
                // only a non-null status gives true.
                status = jobReader.GetJobStatus(jobIdentity);
            }
            catch (System.Exception)
            {
            }

            if (status != null)
            {
                return true;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ver"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#"
            , Justification = "porting as it is")]
        public void GetProcessIDVerForJobID(string strJobID, ref string strProcessID, ref double version)
        {
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = strJobID;
            object processId = null;
            object processVersion = null;
            try
            {
                // The read uses a read-only connection. Any exception here, whatever its cause, is
                // reported as XMLMAPJOBNOTFOUND.
                ProcessIdentity _process = jobReader.ReadProcessIdAndVersion(jobIdentity,DatabaseConnectionType.ReadOnly);
                processId = _process.Id;
                processVersion = _process.Version;
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(
                                    DalsaTix.Common.ErrorHandling.ErrorCode.XMLMAPJOBNOTFOUND,
                                    null);
            }

            // A job that is found but has no process id raises its own error,
            // XMLMAPNOPROCESSASSOCIATEDWITHJOB.
            if (processId == null)
            {
                throw ExceptionHandler.CreateUserException(
                                DalsaTix.Common.ErrorHandling.ErrorCode.XMLMAPNOPROCESSASSOCIATEDWITHJOB,
                                null);
            }

            // The ref outputs are written only after both checks pass, so when an exception is
            // thrown the caller's values are left unchanged. The version is unboxed from object,
            // so it must hold a double.
            strProcessID = (string)processId;
            version = (double)processVersion;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"
            , Justification = "Porting as it is and the same method is being called from other methods")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        public string GetProcessIDForName(string strProcessName)
        {
            object processId = null;
            try
            {
                // Exceptions are swallowed, so a failed lookup yields null, as does a name that
                // matches nothing; callers get null rather than an error.
                processId = processReader.GetProcessIdFromProcessName(strProcessName);
            }
            catch (System.Exception)
            {
            }
            return (string)processId;
        }

        public bool IsAsynchronousMap(string processId)
        {
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = processId;
            processIdentity.Version = 0;
            ProcessData mapSTandTXSettings = processReader.GetMapSTAndTXSettings(processIdentity, false);
            if (mapSTandTXSettings.Synchronous)
            {
                return true;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ver"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        public ProcessIdentity GetProcessNameVerForID(string strProcessId)
        {
            String strProcessName = String.Empty;
            Double dblVersion = 0;
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = strProcessId;
            //get the latest process for the processID
            processReader.GetLatestMapVersion(processIdentity, ProcessStatusType.None);
            // The version found by the latest-version read is kept here and set again after the
            // name read. The returned identity therefore pairs that version with the name.
            dblVersion = (processIdentity.Version);

            //Find the process Name for this process
            strProcessName = processReader.GetProcessNameForIdAndVersion(processIdentity);
            processIdentity.Name = strProcessName;
            processIdentity.Version = dblVersion;
            return processIdentity;
        }

        public string GetCategoryNameForId(string categoryId)
        {
            return categoryReader.GetCategoryName(categoryId);
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Desc"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        public Category GetCategoryIDDescForName(string strCategoryName)
        {
            Category category = null;

            CategoryIdentity categoryName = new CategoryIdentity();
            categoryName.Name = strCategoryName;

            category = categoryReader.GetCategory(categoryName);

            // A category that cannot be found raises XMLMAPCATEGORYERROR, naming the requested
            // category.
            if (category == null)
            {
                throw ExceptionHandler.CreateUserException(
                                    DalsaTix.Common.ErrorHandling.ErrorCode.XMLMAPCATEGORYERROR,
                                    null, strCategoryName);
            }

            return category;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID"
            , Justification = "porting as it is")]
        public String GetXMLForProcessID(string strProcessId, string sessionId)
        {
            Double dblVersion = 0;
            String strProcessName = String.Empty;
            // Name and latest version are resolved first, because the export request below carries
            // id, version and name together.
            ProcessIdentity procId = GetProcessNameVerForID(strProcessId);
            strProcessName = procId.Name;
            dblVersion = procId.Version;
            String strExportedXML = String.Empty;
            // The export includes categories, group resource members, resources and .NET
            // references with their paths, but not extraction classification data.
            ProcessExportOptions processExportOptions = new ProcessExportOptions();
            processExportOptions.ExportCategories = true;
            processExportOptions.ExportGroupResourceMembers = true;
            processExportOptions.ExportResources = true;
            processExportOptions.ExportDotNetReferencesWithPath = true;
            processExportOptions.ExportExtractionClassificationData = false;
            ProcessIdentity process = new ProcessIdentity();
            process.Id = strProcessId;
            process.Version = dblVersion;
            process.Name = strProcessName;
            // The channel factory is disposed when the using block ends. Only the Xml of the first
            // exported process in the returned list is kept.
            using (CoreServiceChannelFactory<IProcessService> coreSvcProcess =
                                CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                strExportedXML = ((List<ExportedProcess>)coreSvcProcess.CreateChannel().ExportProcess(sessionId, process, processExportOptions))[0].Xml;
            }
            return strExportedXML;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str"
            , Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML"
            , Justification = "porting as it is")]
        public string RetrieveProcessXMLForMap(string strProcessName, string sessionId)
        {
            // The id is null when the name matches nothing or its lookup fails, and it is passed
            // on unchanged.
            string strProcessId = GetProcessIDForName(strProcessName);
            string processXml = GetXMLForProcessID(strProcessId, sessionId);

            XmlDocument xmlDoc = XmlHelper.GetXmlDocument(processXml, null);

            // Every processmap element in the export is checked against the requested id through
            // its procdata/mapid child.
            foreach (XmlNode node in xmlDoc.GetElementsByTagName("processmap"))
            {
                XmlNode mapIdNode = node.SelectSingleNode("procdata/mapid");

                if (mapIdNode.InnerText == strProcessId)
                {
                    // mapIdNode.ParentNode.ParentNode is the processmap element itself, since
                    // mapid sits under procdata.
                    XmlNode procDataNode = mapIdNode.ParentNode.ParentNode.SelectSingleNode("procdata");
                    XmlNode variablesNode = mapIdNode.ParentNode.ParentNode.SelectSingleNode("variableslist");
                    XmlNode nodesNode = mapIdNode.ParentNode.ParentNode.SelectSingleNode("nodelist");

                    // The result is three sibling elements with no common root, e.g.
                    // <procdata>…</procdata><variableslist>…</variableslist><nodelist>…</nodelist>.
                    // If no processmap matches, the full export is returned; if several match, the
                    // last one wins, because the loop walks the document parsed before the string
                    // was replaced.
                    processXml = procDataNode.OuterXml + variablesNode.OuterXml + nodesNode.OuterXml;
                }
            }

            return processXml;
        }

        public string GetWorkQueueDefNameForId(string workQueueDefId)
        {
            WorkQueueDefinitionIdentity workQueue = new WorkQueueDefinitionIdentity();
            workQueue.Id = workQueueDefId;
            // Only the Name of the identity the reader returns is passed back.
            return workQueueDefinitionReader.GetWorkQueueDefinitionNameForId(workQueue).Name;
        }

        public WorkQueueDefinition GetWorkQueueDefDetails(string workQueueDefName)
        {
            WorkQueueDefinitionIdentity workQueue = new WorkQueueDefinitionIdentity();
            workQueue.Name = workQueueDefName;
            // The value this call returns is discarded. The call runs before the definition read,
            // which then uses the same identity object.
            workQueueDefinitionReader.GetWorkQueueDefinitionId(workQueue);

            return workQueueDefinitionReader.GetWorkQueueDefinition(workQueue);
        }

        /// <summary>
        /// Gets the resource's permission on business processes, as the number of its
        /// PermissionType: 0 full control, 1 read write, 2 read only, 3 no access.
        /// </summary>
        public short HasReadWritePermissions(string strResourceId)
        {
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            resourceIdentity.Id = strResourceId;
            // A new SecurityReader is created on each call instead of being held like the other
            // readers. The permission it returns is cast to short.
            return (short)new DalsaTix.Core.Security.SecurityReader().GetACLPermission(resourceIdentity, AclType.BusinessProcess);
        }

        private string GetResourceNameForID(string strResourceID)
        {
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            resourceIdentity.Id = strResourceID;
            // Used by GetResourceForID to fill in the resource name after the type and server
            // read.
            return resourceReader.GetResourceName(resourceIdentity);
        }
    }
}
