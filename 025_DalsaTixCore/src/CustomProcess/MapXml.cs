/*
 * Builds the process-maps XML used to create, copy, customise or edit a process map, working in
 * two steps on one instance. First, a VerifyInputs overload checks the session's access and the
 * arguments. It resolves ids through a MapXmlCommon helper, stores the results in fields and
 * records which operation was chosen. ConvertToMapXml then switches on that stored operation. It
 * either builds a fresh document or loads the stored map's XML, edits the matching processmap
 * element and returns the document's outer XML. Failures surface through
 * ExceptionHandler.CreateUserException, and the add-nodes path leaves its loaded document in a
 * field for the conversion step to reuse.
 */
#define CODE_ANALYSIS

using System;
using System.Xml;
using System.Security.Cryptography;
using System.Collections;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.ErrorHandling;
using CPErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Integration.Common.Xml;
using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;

namespace DalsaTix.Core.CustomProcess

{
    /// <summary>
    /// This class is used to generate the ProcessMapsXML data 
    /// required to create a process map
    /// </summary>
    public class MapXml
    {
        /// <summary>
        /// Working document. For the add-nodes operations it is loaded during VerifyInputs by
        /// GenerateNodeListForXML and edited later by ReplaceNodeListInMapXML, so both calls must
        /// use the same instance. The update and copy paths load it again themselves and set it
        /// back to null when done.
        /// </summary>
        private XmlDocument mainDoc;

        /// <summary>
        /// Map details for the create, add-nodes and update paths. The CreateMap and AddNodes
        /// overloads create it fresh, and the XML builders read it.
        /// </summary>
        private InternalMapInfo mapInfo;

        private MapXmlCommon mapXmlCommon;

        #region Properties

        /// <summary>
        /// Read only by GenerateNodeListForXML, which the add-nodes overload calls, so it has to be
        /// set before that overload runs. The other paths take the session id as a parameter
        /// instead.
        /// </summary>
        public string SessionId { get; set; }

        #endregion

        /// <summary>
        /// Set only by the customizable-map overload. GetNewMapFromBaseMapXML uses it as the new
        /// map id when it is set, and generates a fresh GUID with version 1 when it is null.
        /// </summary>
        private string globalJobId;

        /// <summary>
        /// Id of the existing map that the delete, customise and copy paths load and edit. The
        /// overloads resolve it from a name, an identity or a job id.
        /// </summary>
        private string baseMapProcessId;

        /// <summary>
        /// Decimal text of the access level returned by VerifyAccess, stored by the customise and
        /// copy overloads.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "It is used in verify inputs")]
        private string accessType = string.Empty;

        /// <summary>
        /// Version reported for the job's map by GetProcessIDVerForJobID, filled in by reference in
        /// the customise and delete-from-job overloads.
        /// </summary>
        private double mapVersion;

        /// <summary>
        /// Trimmed name for the copied or customised map, written into procdata/mapname by
        /// GetNewMapFromBaseMapXML.
        /// </summary>
        private string newMapProcessName;

        /// <summary>
        /// Resource of the session user. Its name and id become the author, author id and
        /// last-modified values of a copied map.
        /// </summary>
        private WorkerResource resource;

        /// <summary>
        /// When empty, the copied map keeps its base map's category id; otherwise the category is
        /// looked up by this name and its id is written into the copy.
        /// </summary>
        private string globalCategoryName;

        /// <summary>
        /// Chosen by the last VerifyInputs call and read by ConvertToMapXml. On a new instance it
        /// holds CreateMap, the zero value.
        /// </summary>
        private OperationTypes operationType;

        /// <summary>
        /// Names of the nodes to delete, kept as a reference to the caller's array rather than a
        /// copy.
        /// </summary>
        private string[] nodeNames;

        /// <summary>
        /// When set, this field must hold an object[,]; VerifyNodeForDelete casts it into
        /// pendingActivitiesArray, and the same holds for the other three activity fields and their
        /// arrays.
        /// </summary>
        private object pendingActivities;

        /// <summary>
        /// Typed view of pendingActivities: in each column, row 4 holds a node id as a short and
        /// row 5 is compared with zero.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member",
            Justification = "ported as it is")]
        private object[,] pendingActivitiesArray;

        private object activeActivities;

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member",
            Justification = "Ported as it is")]
        private object[,] activeActivitiesArray;

        private object suspendedActivities;

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member",
            Justification = "ported as it is")]
        private object[,] suspendedActivitiesArray;

        private object onHoldActivities;

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Member",
            Justification = "Ported as it is")]
        private object[,] onHoldActivitiesArray;

        /// <summary>
        /// Enum to indicate the type of map update operation
        /// </summary>
        private enum OperationTypes
        {
            /// <summary>
            /// ConvertToMapXml sends CreateMap to a freshly built document and the two node-adding
            /// values to a node-list replacement. The two deleting values go to node removal, the
            /// two update values to procdata edits, and the remaining two to a copy of a base map.
            /// </summary>
            CreateMap = 0,
            CreateMapBasedOnExisting = 1,
            UpdateMap = 2,
            AddNodes = 3,
            DeleteNodes = 4,
            CreateCustomizableMap = 5,
            UpdateMapWithJob = 6,
            AddNodesToJob = 7,
            DeleteNodesFromJob = 8
        }

        #region Constructors

        /// <summary>
        /// Parameterless constructor
        /// </summary>
		public MapXml()
		{
           // Only the helper is created here; the operation and its data come from a later
           // VerifyInputs call, which must run before ConvertToMapXml.
           mapXmlCommon = new MapXmlCommon();
		}

        #endregion

		#region VerifyInputs Method Overloads

        /// <overloads> <summary> 
        /// Used to <b>create a customizable process map</b>, by verifying inputs 
        /// for sessionId, jobId, categoryName and newProcessName. 
        /// </summary> </overloads>
        /// 
        /// <summary> This method is used to create a new process map, 
        /// by verifying the inputs for create a customizable map. 
        /// </summary> 
        /// <param name="sessionId"> The session id of the client request. </param>
        /// <param name="jobId"> The id for the new process map to be created. </param>
        /// <param name="categoryName"> The category name for the new process map. 
        /// If this is not specified, then the new process map is placed in the same category 
        /// as the base process map. </param>
        /// <param name="allowDuplicateNames"> <c>true</c>, to allow duplicate names for the new process map; otherwise <c>false</c>. </param> 
        /// <param name="newProcessName"> The name for the new process map. </param>
        /// <returns> <c>true</c>, if the inputs are valid otherwise <c>false</c> </returns>
        /// <exception cref="UserException">
        /// if the session id is null or empty, 
        /// if the current user does not have create process maps permissions, 
        /// if the job id is null or empty, 
        /// if a job with the specified id does not exist, 
        /// if the process map state is invalid, 
        /// if the specified new name is null or empty, 
        /// if the new name is more than 40 chars in length, <br /></exception>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "version", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dVersion", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Ported as it is", MessageId = "4#")]
        public bool VerifyInputs(string sessionId,
                                 string jobId, 
                                 string categoryName,
                                 bool allowDuplicateNames,
                                 ref string newProcessName)
        {
            // Every exception inside the try, including the specific user exceptions raised below,
            // is rewrapped as KCC_ERR_CREATING_PROCESS_MAP with the original as the inner
            // exception. Callers therefore see that one code on the outside.
            try
            {
                operationType = OperationTypes.CreateCustomizableMap;

                string resourceId = string.Empty;
                string strAccessType = string.Empty;

                // VerifyAccess throws for a missing or blank session and returns false when the
                // access level is above 1, which is reported here as InvalidEncryptedPassword.
                if (VerifyAccess(sessionId, ref resourceId, ref strAccessType))
                {
                    resource = mapXmlCommon.GetResourceForID(resourceId);            
                    accessType = strAccessType;
                    
                    if (jobId == null)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidJobId); 
                    }

                    if (jobId.Trim().Length == 0)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidJobId); 
                    }

                    // The trimmed job id is kept in globalJobId, which later makes the customised
                    // map take the job id as its own map id.
                    globalJobId = jobId.Trim();
                    // Resolves the job's map id and version into the fields by reference. Both the
                    // base map and the job must pass their status checks before any name is looked
                    // at.
                    mapXmlCommon.GetProcessIDVerForJobID(globalJobId, ref baseMapProcessId, ref mapVersion);					
                    if (!mapXmlCommon.IsMapStatusValid(baseMapProcessId))
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.MapNotValid); 
                    }

                    if (!mapXmlCommon.IsJobStatusValid(globalJobId))
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_JOB_NOT_VALID); 
                    }

                    // A null name is treated like a blank one, and the ref parameter lets the
                    // caller see the name that was finally chosen.
                    if (newProcessName == null)
                    {
                        newProcessName = string.Empty;
                    }

                    if (newProcessName.Trim().Length == 0)
                    {
                        string baseProcessName = string.Empty;
                        ProcessIdentity processIdentity = mapXmlCommon.GetProcessNameVerForID(baseMapProcessId);
                        double version = processIdentity.Version;
                        baseProcessName = processIdentity.Name;

                        // For a base map named "Invoice" the result is "Customised Invoice". This
                        // generated name is not put through the 40-character check below.
                        newProcessName = "Customised " + baseProcessName.Trim();
                    }
                    else
                    {
                        // The limit applies to the trimmed name, so 42 characters with one leading
                        // and one trailing space pass as 40.
                        if (newProcessName.Trim().Length > 40)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.MapNameTooLong); 
                        }
                    }

                    newMapProcessName = newProcessName.Trim();

                    // The duplicate check runs on the trimmed name, and only when duplicates are
                    // not allowed.
                    if (!allowDuplicateNames)
                    {
                        if (mapXmlCommon.GetProcessIDForName(newMapProcessName) != null)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.DuplicateMapName, null, newMapProcessName); 
                        }
                    }

                    // A null category becomes empty, which makes GetNewMapFromBaseMapXML keep the
                    // base map's category.
                    if (categoryName == null)
                    {
                        globalCategoryName = string.Empty;
                    }
                    else
                    {
                        globalCategoryName = categoryName.Trim();
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidEncryptedPassword); 
                }
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_CREATING_PROCESS_MAP, exception); 
            }

            return true;
        }

        /// <summary> 
        /// This method is used to create a new process map or update an existing process map,
        /// by verifying the inputs for these methods.
        /// </summary>
        /// <param name="sessionId"> The session id of the client request. </param>
        /// <param name="newMapInfo"> Map information. </param>
        /// <param name="allowDuplicates"> <c>true</c>, to allow duplicate names; otherwise <c>false</c>. </param>
        /// <returns> <c>true</c>, if the inputs are valid otherwise <c>false</c> </returns>
        /// <exception cref="UserException">
        /// if the session id is null or empty, 
        /// if the current user does not have create process maps permissions, 
        /// if the specified new name is null or empty, 
        /// if the new name is more than 40 chars in length, 
        /// if a process map with the specified name already exists, <br /></exception>
        public bool VerifyInputs(string sessionId, NewMapInfo newMapInfo, bool allowDuplicates)
        {
            try
            {
                // Starts the create path, where ConvertToMapXml builds a document from mapInfo
                // rather than loading a stored one.
                operationType = OperationTypes.CreateMap;
                string resourceId = string.Empty;
                string strAccessType = string.Empty;

                if (VerifyAccess(sessionId, ref resourceId, ref strAccessType))
                {
                    mapInfo = new InternalMapInfo(newMapInfo);

                    //Validation for process map name.     
                    if (newMapInfo.MapName.Trim().Length == 0)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_PROCESS_IDENTITY); 
                    }

                    // Length is measured after trimming, so padding never counts toward the
                    // 40-character limit.
                    if (newMapInfo.MapName.Trim().Length > 40)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.MapNameTooLong); 
                    }		

                    // This lookup serves only the duplicate test, because InitializeNewMapData
                    // below replaces ProcessId with a fresh GUID.
                    mapInfo.ProcessId = mapXmlCommon.GetProcessIDForName(newMapInfo.MapName);
                                
                    if (!allowDuplicates)
                    {
                        if (mapInfo.ProcessId != null)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.DuplicateMapName, null, newMapInfo.MapName); 
                        }

                    }

                    // Runs after the name checks, so a rejected name never reaches the category,
                    // exception-process and work-queue lookups it performs.
                    InitializeNewMapData();

                    mapInfo.AccessType = strAccessType;
                    // Author name and id come from the session's resource, not from newMapInfo.
                    mapInfo.Resource = mapXmlCommon.GetResourceForID(resourceId);            
                    mapInfo.MapAuthor = mapInfo.Resource.Identity.Name;
                    mapInfo.MapAuthorId = mapInfo.Resource.Identity.Id;
                
                    string strErrorInfo = string.Empty;
                    // VerifyNodes never writes strErrorInfo, so a rejection there is thrown with
                    // the empty string set just above. For a new map, 0 is passed as the highest
                    // existing node id.
                    if (VerifyNodes(newMapInfo.Nodes.ToArray(), ref strErrorInfo))
                    {
                        if (!mapInfo.AddNewNodesToNodeList(newMapInfo.Nodes.ToArray(), 0, ref strErrorInfo))
                        {
                            throw ExceptionHandler.CreateUserException(strErrorInfo); 
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(strErrorInfo);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidEncryptedPassword);
                }
            }
            catch (System.Exception exception)
            {
                // Unlike the first overload, this keeps only the message of the caught exception,
                // not the exception itself.
                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_CREATING_PROCESS_MAP, null, exception.Message); 
            }

            return true;
        }

        /// <summary>
        /// This method is used to update an existing process map or 
        /// an existing job, by verifying the inputs for these methods.
        /// </summary>
        /// <param name="sessionId"> The session id of the client request. </param>
        /// <param name="processNameOrJobId"> The name of the process map or a job id. 
        /// If it is modifying a job, then specify the job id here. </param>
        /// <param name="nodeName"> Node names of nodes to be deleted. </param>
        /// <param name="withJob"> <c>true</c> to update a job as well; otherwise <c>false</c> 
        /// to update the process map only. </param>
        /// <returns> <c>true</c>, if the inputs are valid otherwise <c>false</c> </returns>
        /// <exception cref="UserException">
        /// if the session id is null or empty, 
        /// if the current user does not have create process maps permissions, 
        /// if the name of the existing process map is null, 
        /// if the required process map does not exist, 
        /// if the process map state is invalid, 
        /// if the node name to be deleted is null, 
        /// if a node is found with its name equal to null, empty or only blank spaces, <br /></exception>
        public bool VerifyInputs(string sessionId, string processNameOrJobId, string[] nodeName, bool withJob)
        {
            try
            {
              
                // With a job, processNameOrJobId holds the job id, and baseMapProcessId is
                // resolved from it.
                if (withJob)
                {
                    // Only job deletions later check, during conversion, the activity arrays for
                    // entries on the nodes being deleted.
                    operationType = OperationTypes.DeleteNodesFromJob;
                }
                else
                {
                    operationType = OperationTypes.DeleteNodes;
                }

                string resourceId = string.Empty;
                string strAccessType = string.Empty;

                if (VerifyAccess(sessionId, ref resourceId, ref strAccessType))
                {
                    if (!withJob)
                    {
                        // Only the map-name path checks for a null or blank argument; the job path
                        // trims the value directly.
                        if (processNameOrJobId == null || processNameOrJobId.Trim().Length == 0)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_PROCESS_IDENTITY); 
                        }

                        // The name is resolved to an id here, and an unknown name stops the
                        // request.
                        baseMapProcessId = mapXmlCommon.GetProcessIDForName(processNameOrJobId);
                        if (baseMapProcessId == null)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_PROCESS_MAP_DOES_NOT_EXIST); 
                        }
                    }
                    else
                    {
                        // With a job, the map id and version are resolved from the trimmed job id
                        // by reference.
                        mapXmlCommon.GetProcessIDVerForJobID(processNameOrJobId.Trim(), ref baseMapProcessId, ref mapVersion);
                    }

                    if (!mapXmlCommon.IsMapStatusValid(baseMapProcessId))
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.MapNotValid); 
                    }

                    // Each name must be non-null and non-blank here. Whether the nodes exist and
                    // may be deleted is checked only during ConvertToMapXml.
                    if (nodeName == null)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_NODE_NAME); 
                    }

                    foreach (string name in nodeName)
                    {
                        if (name == null)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_NODE_NAME); 
                        }

                        if (name.Trim().Length == 0)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_NODE_NAME); 
                        }
                    }
                
                    // The array reference is kept, not copied, so edits to it before
                    // ConvertToMapXml change which nodes are deleted.
                    nodeNames = nodeName;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidEncryptedPassword); 
                }
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_CREATING_PROCESS_MAP, null, exception.Message); 
            }
            return true;
        }

        /// <summary> 
        /// This method is used to replace an existing node list of a process map 
        /// or an existing job, by verifying the inputs for this methods.
        /// </summary>
        /// <param name="sessionId"> The session id of the client request. </param>
        /// <param name="processIdentity"> The process identity of the required process map. 
        /// If it is updating a job, then pass the job id as a value for process identity name here. </param>
        /// <param name="newNodesInfo"> An array of new nodes to replace the existing node list. </param>
        /// <param name="withJob"> <c>true</c> to update a job as well; otherwise <c>false</c> 
        /// to update the process map only. </param>
        /// <returns> <c>true</c>, if the inputs are valid otherwise <c>false</c> </returns>
        /// <exception cref="UserException">
        /// if the session id is null or empty, 
        /// if the current user does not have create process maps permissions, 
        /// if the name of the existing process map is null or empty, 
        /// if the required process map does not exist, 
        /// if the process map state is invalid, 
        /// if new nodes collection is null or empty, 
        /// if a node in the collection is null, 
        /// if a process map based on the new nodes is not valid, 
        /// if the updation of the node list fails, 
        /// if there is no process map with the particular matching process identity, 
        /// if the required access for the modification to the process map 
        /// is not granted to the user, <br /></exception>
        public bool VerifyInputs(string sessionId, 
                                 ProcessIdentity processIdentity,
                                 ActivityNode[] newNodesInfo, 
                                 bool withJob)
        {
            try
            {
                // If this throws for a null identity, the catch below wraps it as
                // KCC_ERR_CREATING_PROCESS_MAP like every other failure.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                string processName = processIdentity.Name;

                if (withJob)
                {
                    operationType = OperationTypes.AddNodesToJob;
                }
                else
                {
                    operationType = OperationTypes.AddNodes;
                }

                string strResourceId = string.Empty;
                string strAccessType = string.Empty;

                if (VerifyAccess(sessionId, ref strResourceId, ref strAccessType))
                {
                    // InitializeNewMapData assigns a fresh GUID as the process id. The real id is
                    // set only afterwards, so this order matters.
                    mapInfo = new InternalMapInfo();

                    InitializeNewMapData();
	                
                    // Author data come from the session's resource and overwrite the defaults just
                    // set up.
                    mapInfo.AccessType = strAccessType;
                    mapInfo.Resource = mapXmlCommon.GetResourceForID(strResourceId);            
                    mapInfo.MapAuthor = mapInfo.Resource.Identity.Name;
                    mapInfo.MapAuthorId = mapInfo.Resource.Identity.Id;
                
                    if (!withJob)
                    {
                        if (processName == null || processName.Trim().Length == 0)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_PROCESS_IDENTITY); 
                        }

                        mapInfo.MapName = processName.Trim();

                        // An explicit id wins over the name; a name-only identity is looked up,
                        // and either way the result must be non-null.
                        if (processIdentity.Id == null)
                        {
                            mapInfo.ProcessId = mapXmlCommon.GetProcessIDForName(mapInfo.MapName);
                        }
                        else
                        {
                            mapInfo.ProcessId = processIdentity.Id;
                        }

                        if (mapInfo.ProcessId == null)
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_PROCESS_MAP_DOES_NOT_EXIST); 
                        }
                    }
                    else
                    {
                        string jobProcessId = null;
                        double jobMapVersion = 0;
                        // The job id is passed as the identity name, and the version returned
                        // alongside the map id is discarded.
                        mapXmlCommon.GetProcessIDVerForJobID(processName.Trim(), ref jobProcessId, ref jobMapVersion);
                        mapInfo.ProcessId = jobProcessId;
                    }

                    // In the job branch the process id is resolved from the job id given as the
                    // identity name.
                    if (!mapXmlCommon.IsMapStatusValid(mapInfo.ProcessId))
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.MapNotValid); 
                    }

                    // Maps reported as asynchronous refuse added nodes.
                    if (mapXmlCommon.IsAsynchronousMap(mapInfo.ProcessId))
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_ADD_NODES_ON_ASYNCHRONOUS_MAP);
                    }

                    // Filled by reference with the highest node id in the existing list, then
                    // handed to AddNewNodesToNodeList together with the new nodes.
                    short maxNodeID = new short();
                    // Loads the map XML into mainDoc, which ReplaceNodeListInMapXML later edits,
                    // and replaces mapInfo.Nodes with the existing nodes. It also restores the
                    // map's stored creation date.
                    mapInfo.Nodes = GenerateNodeListForXML(ref maxNodeID);
                
                    string strErrorInfo = string.Empty;

                    if (VerifyNodes(newNodesInfo, ref strErrorInfo))
                    {
                        if (!mapInfo.AddNewNodesToNodeList(newNodesInfo, maxNodeID, ref strErrorInfo))
                        {
                            throw ExceptionHandler.CreateUserException(strErrorInfo);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(strErrorInfo);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidEncryptedPassword); 
                }
            }
            catch (System.Exception exception)
            {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_CREATING_PROCESS_MAP, null, exception.Message);
            }
            return true;
        }

		/// <summary>
		/// Checks inputs for copying an existing map under a new name. When globalJobId is null,
		/// GetNewMapFromBaseMapXML gives the copy a new GUID and version 1.
		/// </summary>
		public bool VerifyInputs(string sessionId, 
            ProcessIdentity baseMapProcessIdentity, 
            string newProcessName)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("newProcessName", newProcessName);

				operationType = OperationTypes.CreateMapBasedOnExisting;

				string resourceId = string.Empty;
				string strAccessType = string.Empty;

				if (VerifyAccess(sessionId, ref resourceId, ref strAccessType))
				{
					resource = mapXmlCommon.GetResourceForID(resourceId);            
					accessType = strAccessType;

					// Copies made through this overload keep the base map's category, since no
					// category name is taken here.
					globalCategoryName = string.Empty;

                    // With a null identity or an empty name, baseMapProcessId keeps whatever value
                    // it already had on this instance.
                    if (baseMapProcessIdentity != null)
                    {
                        // The emptiness test uses the untrimmed name, while the lookup uses the
                        // trimmed one.
                        if (baseMapProcessIdentity.Name.Length != 0)
                        {
                            if (baseMapProcessIdentity.Id == null)
                            {
                                baseMapProcessId = mapXmlCommon.GetProcessIDForName(baseMapProcessIdentity.Name.Trim());
                            }
                            else
                            {
                                baseMapProcessId = baseMapProcessIdentity.Id;
                            }

                            if (baseMapProcessId == null)
                            {
                                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_BASE_PROCESS_MAP_DOES_NOT_EXIST, null, baseMapProcessIdentity); 
                            }

                            if (!mapXmlCommon.IsMapStatusValid(baseMapProcessId))
                            {
                                throw ExceptionHandler.CreateUserException(CPErrorCode.MapNotValid); 
                            }
                        }
                    }

					if (newProcessName != null)
					{
						if (newProcessName.Trim().Length != 0)
						{
							if (newProcessName.Trim().Length > 40)
							{
								throw ExceptionHandler.CreateUserException(CPErrorCode.MapNameTooLong); 
							}

							// Unlike the other overloads, this one always refuses a name that
							// already exists, with no option to allow duplicates.
							if (mapXmlCommon.GetProcessIDForName(newProcessName.Trim()) != null)
							{
								throw ExceptionHandler.CreateUserException(CPErrorCode.DuplicateMapName); 
							}
						}
						else
						{
							throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_PROCESS_IDENTITY); 
						}
					}

					newMapProcessName = newProcessName.Trim(); 

				}
				else
				{
					throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidEncryptedPassword); 
				}
			}
			catch (System.Exception exception)
			{
				throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_CREATING_PROCESS_MAP, null, exception.Message); 
			}

			return true;
		}

        #endregion

        #region ConvertToMapXml Method

        /// <summary>
        /// This method is used to convert the map info values 
        /// and the existing process map xml to a new map xml.
        /// </summary>
        /// <param name="sessionId">The session id of the client request.</param>
        /// <returns> xml with the converted data. </returns>
        public string ConvertToMapXml(string sessionId)
        {
            string processMapXml = string.Empty;

            try
            {
                // Dispatches on the operation recorded by the last VerifyInputs call. The
                // add-nodes cases rely on mainDoc and mapInfo prepared there, while the others
                // load or build their document themselves.
                switch (operationType)
                {
                    case OperationTypes.CreateMap:
                         processMapXml = GetNewProcessMapsXML(sessionId);
                        break;
                    case OperationTypes.AddNodes:
                         processMapXml = ReplaceNodeListInMapXML();
                        break;
                    case OperationTypes.DeleteNodes:
                         processMapXml = DeleteNodesInMapXML(false, sessionId);
                        break;
                    case OperationTypes.CreateMapBasedOnExisting:
                         processMapXml = GetNewMapFromBaseMapXML(sessionId);
                        break;
                    case OperationTypes.UpdateMap:
                         processMapXml = UpdateWithMapInfoXML(sessionId);
                        break;
                    case OperationTypes.CreateCustomizableMap:
                         processMapXml = GetNewMapFromBaseMapXML(sessionId);
                        break;
					case OperationTypes.UpdateMapWithJob:
						processMapXml = UpdateWithMapInfoXML(sessionId);
						break;
					case OperationTypes.AddNodesToJob:
						processMapXml = ReplaceNodeListInMapXML();
						break;
					case OperationTypes.DeleteNodesFromJob:
						processMapXml = DeleteNodesInMapXML(true, sessionId);
						break;
				}
            }
            catch (System.Exception exception)
            {
                // Wraps any failure as InvalidMapData with the original as the inner exception, so
                // the specific codes raised by the builders appear only inside it.
                throw ExceptionHandler.CreateUserException(CPErrorCode.InvalidMapData, exception); 
            }
 
            return processMapXml;
        }

        #endregion


        #region VerifyInputs Verification methods

        #region VerifyNode Method

        /// <summary>
        /// Returns false for a null or empty array or any null entry. Each usable resource name is
        /// passed to GetResourceIDForName with its result ignored. strErrorInfo is never written
        /// here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "strErrorInfo", Justification = "ok for now")]
        private bool VerifyNodes(ActivityNode[] newNodesInfo, ref string strErrorInfo)
        {
            if (newNodesInfo == null)
            {
                return false;
            }

            if (newNodesInfo.Length == 0)
            {
                return false;
            }

            foreach (Node newNode in newNodesInfo)
            {
                if (newNode == null)
                {
                    return false;
                }

                ActivityNode newActivityNode = newNode as ActivityNode;
                if (newActivityNode.UsableResources != null)
                {
                    foreach (string resourceName in newActivityNode.UsableResources)
                    {
                        mapXmlCommon.GetResourceIDForName(resourceName);
                    }              
                }
            }

            return true;
        }

        #endregion

        #region GenerateNodeListForXML

        /// <summary>
        /// Loads the map XML for mapInfo.ProcessId into mainDoc and converts the nodelist of the
        /// processmap whose procdata/mapid equals that id into a sorted list. The highest node id
        /// is returned through maxNodeID.
        /// </summary>
        private SortedList GenerateNodeListForXML(ref short maxNodeID)
        {
            SortedList slRetVal = null;

            string strMapXml = mapXmlCommon.GetXMLForProcessID(mapInfo.ProcessId, SessionId);
            mainDoc = XmlHelper.GetXmlDocument(strMapXml);

            XmlNode nodeList = null;

            foreach (XmlNode processmap in mainDoc.GetElementsByTagName("processmap"))
            {
                // The creation date is read from each processmap visited until the loop stops. The
                // value kept is therefore the matched map's, replacing the current date that
                // InitializeNewMapData set.
                XmlNode xmlnode = processmap.SelectSingleNode("procdata/creationdate");
                mapInfo.CreationDate = xmlnode.InnerText;

                xmlnode = processmap.SelectSingleNode("procdata/mapid");

                if (xmlnode.InnerText == mapInfo.ProcessId)
                {
                    // mapid sits under procdata, which sits under processmap, so two ParentNode
                    // steps reach the processmap that owns the nodelist.
                    nodeList = xmlnode.ParentNode.ParentNode.SelectSingleNode("nodelist");
                    break;
                }
            }

            if (nodeList != null)
            {
                NodesListXml nodesListXml = new NodesListXml();

                slRetVal = nodesListXml.GetNodeListForXml(nodeList, ref maxNodeID);
            }
            else
            {
                // No matching processmap, or a match without a nodelist, is reported as invalid
                // map XML.
                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_INVALID_CP_XML); 
            }

            return slRetVal;
        } 

        #endregion

        #endregion

        #region MapXml Methods

        #region VerifyAccess method overloads

        /// <summary>
        /// Verifies whether the client request has service access for the 
        /// method or not. 
        /// </summary>
        /// <param name="strSessionId">The session id of the client request.</param>
        /// <param name="strResourceId"> The resource id is returned by the method.</param>
        /// <param name="strAccessType"> The user access type is returned by the method.</param>
        /// <returns> <c>true</c>, if the access verification is successful; 
        /// otherwise <c>false</c>.</returns>
        /// <exception cref="UserException">
        /// If strSessionId is null, empty or contains only blank spaces.<br />
        /// If a user is not logged on with the supplied session id.<br />
        /// If the user is not granted service access for the particular 
        /// service method. </exception>
        private bool VerifyAccess(string strSessionId, ref string strResourceId, ref string strAccessType)
        {
            // A null or blank session id is reported as NotLoggedOn before any lookup.
            if (strSessionId == null)
            {
                throw ExceptionHandler.CreateUserException(CPErrorCode.NotLoggedOn); 
            }

            if (strSessionId.Trim().Length == 0)
            {
                throw ExceptionHandler.CreateUserException(CPErrorCode.NotLoggedOn); 
            }

            strResourceId = mapXmlCommon.GetResourceIDForSession(strSessionId);

            // Levels 0 and 1 pass. Anything higher returns false instead of throwing, and every
            // caller in this class turns that into InvalidEncryptedPassword.
            short userAccessType = mapXmlCommon.HasReadWritePermissions(strResourceId);

            if (userAccessType > 1)
            {
                return false;
            }

            // Stored as plain decimal text, so level 1 becomes "1".
            strAccessType = userAccessType.ToString("D", CultureInfo.InvariantCulture);

            return true;
        } 

        #endregion

        #region XML creation methods

        /// <summary>
        /// Method that returns ProcessMapsXML.
        /// </summary>
        private string GetNewProcessMapsXML(string sessionId)
        {
            // Always starts from an empty document, so nothing loaded by an earlier operation on
            // this instance is kept.
            this.mainDoc = new XmlDocument();

            // Create the process_maps node in the ProcessMapsXml document.
            ProcessMapsXml processMapsXml = new ProcessMapsXml();
            XmlElement processMapsNode = processMapsXml.GetXML(this.mainDoc, mapInfo);
            this.mainDoc.AppendChild(processMapsNode);

            ProcessMapXml processMapXml;

            // Create the due override processmap node in the ProcessMapsXml document.
            if (mapInfo.DueOverExceptionProcessName.Length != 0)
            {
                // The exception process's stored XML becomes the inner XML of a new processmap
                // element. It is placed before the new map's own processmap, which is appended
                // below.
                processMapsNode = this.mainDoc.CreateElement("processmap");
                this.mainDoc.DocumentElement.AppendChild(processMapsNode);
                string strXMLMap = this.mapXmlCommon.RetrieveProcessXMLForMap(mapInfo.DueOverExceptionProcessName, sessionId);
                processMapsNode.InnerXml = strXMLMap;
            }

            processMapXml = new ProcessMapXml();
            // Create the process_map node in the ProcessMapsXml document.
            this.mainDoc.DocumentElement.AppendChild(processMapXml.GetXML(this.mainDoc, mapInfo));

            return this.mainDoc.OuterXml;
        }

        private string ReplaceNodeListInMapXML()
        {
            // Works on the document GenerateNodeListForXML loaded, so the add-nodes overload must
            // have run first on this same instance.
            XmlNode xmlNode = mainDoc.SelectSingleNode("processmaps");
            // The new version is the root's parentprocessmapversion plus one: "3.000000" parses as
            // 3 and is written back as "4.000000". The same value goes into the matching map's
            // procdata/version.
            mapInfo.Version = double.Parse(xmlNode.Attributes["parentprocessmapversion"].Value, CultureInfo.InvariantCulture) + 1;
            xmlNode.Attributes["parentprocessmapversion"].Value = mapInfo.Version.ToString("0.000000", CultureInfo.InvariantCulture);

            foreach (XmlNode processmap in mainDoc.GetElementsByTagName("processmap"))
            {
                xmlNode = processmap.SelectSingleNode("procdata/mapid");

                if (xmlNode.InnerText == mapInfo.ProcessId)
                {
                    processmap.SelectSingleNode("procdata/version").InnerText = mapInfo.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                    // This is the change date that InitializeNewMapData set during verification.
                    processmap.SelectSingleNode("procdata/changedate").InnerText = mapInfo.ChangeDate;

                    XmlNode nodeList = xmlNode.ParentNode.ParentNode.SelectSingleNode("nodelist");

                    NodesListXml nodesListXml = new NodesListXml();
                    // The whole nodelist is rebuilt from mapInfo, which holds the existing nodes
                    // plus the new ones, and swapped in place of the old element.
                    nodeList.ParentNode.ReplaceChild(nodesListXml.GetXML(mainDoc, mapInfo), nodeList);
                }
            }

            return mainDoc.OuterXml;
        }

        #region DeleteNodes related methods
        /// <summary>
        /// Finds a child of the nodelist by activitydata/taskname, ignoring case and surrounding
        /// spaces, and skips children without a taskname. The first match must have tasktype 2 or
        /// it is refused as a special node. No match throws KCC_ERR_NODE_DOES_NOT_EXIST, so the
        /// result is never null.
        /// </summary>
        private XmlNode GetXmlNodeForName(XmlNode xmlNodeList, string strNodeName)
        {
            XmlNode xmlNodeToBeRemoved = null;

            foreach (XmlNode node in xmlNodeList.ChildNodes)
            {
                XmlNode taskNameNode = node.SelectSingleNode("activitydata/taskname");

                if (taskNameNode != null)
                {
                    if (taskNameNode.InnerText.Trim().ToUpper(CultureInfo.InvariantCulture) == strNodeName.Trim().ToUpper(CultureInfo.InvariantCulture))
                    {
                        if (node.SelectSingleNode("activitydata/tasktype").InnerText != "2")
                        {
                            throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_CAN_NOT_DELETE_SPECIAL_NODE, null, strNodeName); 
                        }

                        xmlNodeToBeRemoved = node;
                        break;
                    }
                }
            }

            if (xmlNodeToBeRemoved == null)
            {
                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_NODE_DOES_NOT_EXIST, null, strNodeName); 
            }

            return xmlNodeToBeRemoved;
        }

        /// <summary>
        /// Returns the first child whose nodedata/nodeid text equals the id exactly, or null when
        /// none does. Unlike the name search, it neither throws nor checks the node type.
        /// </summary>
        private XmlNode GetXmlNodeForId(XmlNode xmlNodeList, string strNodeId)
        {
            XmlNode xmlNodeToBeRemoved = null;

            foreach (XmlNode node in xmlNodeList.ChildNodes)
            {
                if (node.SelectSingleNode("nodedata/nodeid").InnerText == strNodeId)
                {
                    xmlNodeToBeRemoved = node;
                    break;
                }
            }

            return xmlNodeToBeRemoved;
        }

        /// <summary>
        /// Casts each activity field that is set into its typed array. Then, for each name to
        /// delete, it finds the node, which throws if the node is absent or special, and scans
        /// every column of every array that is present.
        /// </summary>
        private bool VerifyNodeForDelete(XmlNode xmlNodeList, string[] strNodeNames)
        {
            if (pendingActivities != null)
            {
                pendingActivitiesArray = (object[,])pendingActivities;
            }

            if (activeActivities != null)
            {
                activeActivitiesArray = (object[,])activeActivities;
            }

            if (suspendedActivities != null)
            {
                suspendedActivitiesArray = (object[,])suspendedActivities;
            }

            if (onHoldActivities != null)
            {
                onHoldActivitiesArray = (object[,])onHoldActivities;
            }

            foreach (string strNodeName in strNodeNames)
            {
                XmlNode xmlNodeToBeRemoved = GetXmlNodeForName(xmlNodeList, strNodeName);
                XmlNode nodeIDNode = xmlNodeToBeRemoved.SelectSingleNode("nodedata/nodeid");
                string strNodeId = nodeIDNode.InnerText;

                if (pendingActivitiesArray != null)
                {
                    // Columns run from 0 to GetUpperBound(1). Row 4 is compared with the node id
                    // as decimal text, so a short 12 matches "12" but not "012".
                    for (int i = 0; i <= pendingActivitiesArray.GetUpperBound(1); i++)
                    {
                        if (((short)pendingActivitiesArray[4, i]).ToString("D", CultureInfo.InvariantCulture) == strNodeId)
                        {
                            // A matching column whose row 5 is zero blocks the deletion; a nonzero
                            // row 5 lets it pass.
                            if ((short)pendingActivitiesArray[5, i] == 0)
                            {
                                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_PENDING_ACTIVITIES_EXIST_FOR_NODE, null, strNodeName); 
                            }
                        }
                    }
                }

                if (activeActivitiesArray != null)
                {
                    for (int i = 0; i <= activeActivitiesArray.GetUpperBound(1); i++)
                    {
                        if (((short)activeActivitiesArray[4, i]).ToString("D", CultureInfo.InvariantCulture) == strNodeId)
                        {
                            if ((short)activeActivitiesArray[5, i] == 0)
                            {
                                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_ACTIVE_ACTIVITIES_EXIST_FOR_NODE, null, strNodeName); 
                            }
                        }
                    }
                }

                if (suspendedActivitiesArray != null)
                {
                    for (int i = 0; i <= suspendedActivitiesArray.GetUpperBound(1); i++)
                    {
                        if (((short)suspendedActivitiesArray[4, i]).ToString("D", CultureInfo.InvariantCulture) == strNodeId)
                        {
                            if ((short)suspendedActivitiesArray[5, i] == 0)
                            {
                                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_SUSPENDED_ACTIVITIES_EXIST_FOR_NODE, null, strNodeName); 
                            }
                        }
                    }
                }

                if (onHoldActivitiesArray != null)
                {
                    for (int i = 0; i <= onHoldActivitiesArray.GetUpperBound(1); i++)
                    {
                        if (((short)onHoldActivitiesArray[4, i]).ToString("D", CultureInfo.InvariantCulture) == strNodeId)
                        {
                            if ((short)onHoldActivitiesArray[5, i] == 0)
                            {
                                throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_ON_HOLD_ACTIVITIES_EXIST_FOR_NODE, null, strNodeName); 
                            }
                        }
                    }
                }
            }

            // The method either throws or returns true.
            return true;
        }
        /// <summary>
        /// Deletes each named node and relinks its neighbours. In each originnodes or
        /// destinationnodes entry, child 0 is the adjacent node id and child 1 its node type. For A
        /// -&gt; B -&gt; C, deleting B removes B from A's destinations and adds C there. C gains
        /// origin A and loses origin B, then B is dropped, leaving A -&gt; C.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification="porting as it is")]
        private void DeleteNodesFromNodeListXML(XmlNode xmlNodeList, string[] strNodeNames)
        {
            
            foreach (string strNodeName in strNodeNames)
            {

                // Names are processed in order against the already edited list, so each later name
                // sees the links rewired for the earlier ones.
                XmlNode xmlNodeToBeRemoved = GetXmlNodeForName(xmlNodeList, strNodeName);

                string strNodeId = xmlNodeToBeRemoved.SelectSingleNode("nodedata/nodeid").InnerText;
                XmlNode originNodesNode = xmlNodeToBeRemoved.SelectSingleNode("nodedata/originnodes");
                XmlNode destinationNodesNode = xmlNodeToBeRemoved.SelectSingleNode("nodedata/destinationnodes");

                // Counts destinations whose type is not the end node; a node with more than one
                // such destination is refused.
                int activityNodeCount = 0;

                foreach (XmlNode destinationNode in destinationNodesNode.ChildNodes)
                {
                    if (destinationNode.ChildNodes[1].InnerText != ((int)NodeTypes.EndNode).ToString("D"))
                    {
                        activityNodeCount++;
                    }
                }

                if (activityNodeCount > 1)
                {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_NODE_WITH_MULTIPLE_ACTIVITY_PATHS_CANT_BE_DELETE, null, strNodeName);
                }

                // A node without origins is handled as a start node: each of its non-end
                // successors becomes a start node with its origin list cleared.
                if (originNodesNode.ChildNodes.Count == 0)
                {
                    // A node with only end destinations is refused as the last one when the list
                    // has exactly two children.
                    if (activityNodeCount == 0 && xmlNodeList.ChildNodes.Count == 2)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_LAST_NODE_CANT_BE_DELETE, null, strNodeName);
                    }
                    
                    foreach (XmlNode destinationNode in destinationNodesNode.ChildNodes)
                    {
                        if (destinationNode.ChildNodes[1].InnerText == ((int)NodeTypes.EndNode).ToString("D"))
                        {
                            continue;
                        }
                        
                        XmlNode nodeToHaveUpdatedNodes = GetXmlNodeForId(xmlNodeList, destinationNode.ChildNodes[0].InnerText);
                    
                        nodeToHaveUpdatedNodes.SelectSingleNode("nodedata/isstartnode").InnerText = "1";
                        nodeToHaveUpdatedNodes.SelectSingleNode("nodedata/originnodes").InnerXml = "";
                    
                    }
                }
                else
                {
                    // Otherwise each predecessor first loses its link to the deleted node.
                    foreach (XmlNode originNode in originNodesNode.ChildNodes)
                    {
                        XmlNode nodeToHaveUpdatedNodes = GetXmlNodeForId(xmlNodeList, originNode.ChildNodes[0].InnerText);

                        XmlNode destinationNodesOfTheNodeToHaveUpdatedNodes = nodeToHaveUpdatedNodes.SelectSingleNode("nodedata/destinationnodes");

                        foreach (XmlNode destinationNode in destinationNodesOfTheNodeToHaveUpdatedNodes.ChildNodes)
                        {
                            if (destinationNode.ChildNodes[0].InnerText == strNodeId)
                            {
                                destinationNodesOfTheNodeToHaveUpdatedNodes.RemoveChild(destinationNode);
                            }
                        }


                        // The predecessor inherits the deleted node's destinations when the
                        // deleted node had a non-end successor, or when the predecessor has no
                        // destination left. Ids it already holds are not added twice, and the
                        // added entries are deep clones.
                        if (activityNodeCount > 0 || destinationNodesOfTheNodeToHaveUpdatedNodes.ChildNodes.Count <= 0)
                        {
                            foreach (XmlNode destinationNode in destinationNodesNode.ChildNodes)
                            {
                                bool bDestinationNodeAlreadyExists = false;

                                if (destinationNodesOfTheNodeToHaveUpdatedNodes.ChildNodes.Count > 0)
                                {
                                    foreach (XmlNode existingAdjacentNode in destinationNodesOfTheNodeToHaveUpdatedNodes.ChildNodes)
                                    {
                                        if (existingAdjacentNode.ChildNodes[0].InnerText == destinationNode.ChildNodes[0].InnerText)
                                        {
                                            bDestinationNodeAlreadyExists = true;
                                            break;
                                        }
                                    }
                                }

                                if (!bDestinationNodeAlreadyExists)
                                {
                                    destinationNodesOfTheNodeToHaveUpdatedNodes.AppendChild(destinationNode.CloneNode(true));
                                }
                            }
                        }
                    
                    }
                
                    // Each successor takes over the start flag if the deleted node was a start
                    // node. It gains the deleted node's origins without duplicates and finally
                    // loses the origin entry pointing at the deleted node.
                    foreach (XmlNode destinationNode in destinationNodesNode.ChildNodes)
                    {
                        XmlNode nodeToHaveUpdatedNodes = GetXmlNodeForId(xmlNodeList, destinationNode.ChildNodes[0].InnerText);

                        if (xmlNodeToBeRemoved.SelectSingleNode("nodedata/isstartnode").InnerText == "1")
                        {
                            nodeToHaveUpdatedNodes.SelectSingleNode("nodedata/isstartnode").InnerText = "1";
                        }

                        XmlNode originNodesOfTheNodeToHaveUpdatedNodes = nodeToHaveUpdatedNodes.SelectSingleNode("nodedata/originnodes");

                        foreach (XmlNode originNode in originNodesNode.ChildNodes)
                        {
                            bool bOriginNodeAlreadyExists = false;

                            if (originNodesOfTheNodeToHaveUpdatedNodes.ChildNodes.Count > 0)
                            {
                                foreach (XmlNode existingAdjacentNode in originNodesOfTheNodeToHaveUpdatedNodes.ChildNodes)
                                {
                                    if (existingAdjacentNode.ChildNodes[0].InnerText == originNode.ChildNodes[0].InnerText)
                                    {
                                        bOriginNodeAlreadyExists = true;
                                        break;
                                    }
                                }
                            }

                            if (!bOriginNodeAlreadyExists)
                            {
                                originNodesOfTheNodeToHaveUpdatedNodes.AppendChild(originNode.CloneNode(true));
                            }
                        }

                        foreach (XmlNode originNode in originNodesOfTheNodeToHaveUpdatedNodes.ChildNodes)
                        {
                            if (originNode.ChildNodes[0].InnerText == strNodeId)
                            {
                                originNodesOfTheNodeToHaveUpdatedNodes.RemoveChild(originNode);
                            }
                        }
                    }
                }
                // Removal comes last because the relinking above reads the deleted node's own
                // origin and destination lists.
                xmlNodeList.RemoveChild(xmlNodeToBeRemoved);

            }

        }

        /// <summary>
        /// Loads the base map, raises the root version by one, and applies the deletion only to the
        /// processmap whose mapid equals baseMapProcessId. The activity checks run only for job
        /// deletions.
        /// </summary>
        private string DeleteNodesInMapXML(bool withJob, string sessionId)
        {
            string strMapXml = mapXmlCommon.GetXMLForProcessID(baseMapProcessId, sessionId);
            mainDoc = XmlHelper.GetXmlDocument(strMapXml);

            // The change date is local time in the invariant yyyy-MM-ddTHH:mm:ss pattern with a
            // 24-hour clock.
            string strChangeDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            XmlNode xmlNode = mainDoc.SelectSingleNode("processmaps");
            double parentMapVersion = double.Parse(xmlNode.Attributes["parentprocessmapversion"].Value, CultureInfo.InvariantCulture) + 1;
            xmlNode.Attributes["parentprocessmapversion"].Value = parentMapVersion.ToString("0.000000", CultureInfo.InvariantCulture);

            foreach (XmlNode processmap in mainDoc.GetElementsByTagName("processmap"))
            {
                xmlNode = processmap.SelectSingleNode("procdata/mapid");

                if (xmlNode.InnerText == baseMapProcessId)
                {
                    XmlNode nodeListOfTheProcessMap = xmlNode.ParentNode.ParentNode.SelectSingleNode("nodelist");

                    // For jobs, all names are checked against the activity arrays before any node
                    // is removed, so a blocked name stops the request before the node list is
                    // edited.
                    if (withJob && !VerifyNodeForDelete(nodeListOfTheProcessMap, nodeNames))
                    {

                        throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_ACTIVITIES_EXIST_FOR_NODES); 
                    }
                    
                    DeleteNodesFromNodeListXML(nodeListOfTheProcessMap, nodeNames);

                    processmap.SelectSingleNode("procdata/version").InnerText = parentMapVersion.ToString("0.000000", CultureInfo.InvariantCulture);
                    processmap.SelectSingleNode("procdata/changedate").InnerText = strChangeDate;
                }
            }

            return mainDoc.OuterXml;
        }

        #endregion
        /// <summary>
        /// Loads the map for mapInfo.ProcessId, bumps its version and rewrites the matching
        /// processmap's procdata from mapInfo. It also repoints that map's EVT0005 exception entry
        /// at the due-over exception process and embeds that process's map when it is a different
        /// one.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "strProcessName",
            Justification = "porting as it is")]
        private string UpdateWithMapInfoXML(string sessionId)
        {
            string strMapXml = mapXmlCommon.GetXMLForProcessID(mapInfo.ProcessId, sessionId);
            mainDoc = XmlHelper.GetXmlDocument(strMapXml);

            // A fresh change date replaces any set earlier, and the new version goes both to the
            // root attribute and to procdata/version.
            mapInfo.ChangeDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            XmlNode xmlNode = mainDoc.SelectSingleNode("processmaps");
            mapInfo.Version = double.Parse(xmlNode.Attributes["parentprocessmapversion"].Value, CultureInfo.InvariantCulture) + 1;
            xmlNode.Attributes["parentprocessmapversion"].Value = mapInfo.Version.ToString("0.000000", CultureInfo.InvariantCulture);

            if (mapInfo.DueOverExceptionProcessName.Trim().Length != 0)
            {
                // When the exception process is this map itself, the entry points at the map's own
                // id and the version being written now.
                if (mapInfo.DueOverExceptionProcessName.Trim() == mapInfo.MapName)
                {
                    mapInfo.DueOverExceptionProcessId = mapInfo.ProcessId;
                    mapInfo.DueOverExceptionProcessVersion = mapInfo.Version;
                }
                else
                {
                    string strProcessName = string.Empty;
                    // Otherwise the version comes from the stored exception process id.
                    ProcessIdentity processIdentity = mapXmlCommon.GetProcessNameVerForID(mapInfo.DueOverExceptionProcessId);
                    strProcessName = processIdentity.Name;
                    mapInfo.DueOverExceptionProcessVersion = processIdentity.Version;

                    if (mapInfo.DueOverExceptionProcessId == null)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.ExceptionProcessNotFound, null, mapInfo.DueOverExceptionProcessName); 
                    }
                }
            }

            foreach (XmlNode processmap in mainDoc.GetElementsByTagName("processmap"))
            {
                xmlNode = processmap.SelectSingleNode("procdata/mapid");

                if (xmlNode.InnerText == mapInfo.ProcessId)
                {
                    XmlNode childNode = processmap.SelectSingleNode("procdata/version");
                    childNode.InnerText = mapInfo.Version.ToString("0.000000", CultureInfo.InvariantCulture);

                    childNode = processmap.SelectSingleNode("procdata/description");
                    childNode.InnerText = mapInfo.Description;

                    childNode = processmap.SelectSingleNode("procdata/lastmodified");
                    childNode.InnerText = mapInfo.MapAuthorId;

                    childNode = processmap.SelectSingleNode("procdata/changedate");
                    childNode.InnerText = mapInfo.ChangeDate;

                    childNode = processmap.SelectSingleNode("procdata/cost");
                    childNode.InnerText = mapInfo.ExpectedCost.ToString("0.000000", CultureInfo.InvariantCulture);

                    childNode = processmap.SelectSingleNode("procdata/targetdays");
                    // The duration is split into TimeSpan components: 1 day 2 hours 30 minutes
                    // gives targetdays 1, targethours 2, targetmins 30 and targetsecs 0.
                    childNode.InnerText = mapInfo.ExpectedDuration.Days.ToString("0", CultureInfo.InvariantCulture);

                    childNode = processmap.SelectSingleNode("procdata/targethours");
                    childNode.InnerText = mapInfo.ExpectedDuration.Hours.ToString("0", CultureInfo.InvariantCulture);

                    childNode = processmap.SelectSingleNode("procdata/targetmins");
                    childNode.InnerText = mapInfo.ExpectedDuration.Minutes.ToString("0", CultureInfo.InvariantCulture);

                    childNode = processmap.SelectSingleNode("procdata/targetsecs");
                    childNode.InnerText = mapInfo.ExpectedDuration.Seconds.ToString("0", CultureInfo.InvariantCulture);

                    // The XPath starts with //, so it searches the whole document. The test below
                    // keeps only entries whose enclosing procdata has this map's id as its first
                    // child, and only the first such entry is changed.
                    foreach (XmlNode eventCodeNode in processmap.SelectNodes("//processmap/procdata/exceptions/exception/exceptioncode[text()='EVT0005']"))
                    {
                        XmlNode exceptionNode = eventCodeNode.ParentNode;

                        if (exceptionNode.ParentNode.ParentNode.ChildNodes[0].InnerText == mapInfo.ProcessId)
                        {
                            childNode = exceptionNode.SelectSingleNode("processmapid");
                            childNode.InnerText = mapInfo.DueOverExceptionProcessId;

                            childNode = exceptionNode.SelectSingleNode("processmapname");
                            string strMapName = childNode.InnerText;               

                            // When the entry named an earlier process that is neither the new
                            // exception process nor this map, the first processmap with that name,
                            // compared case-insensitively, is removed from the document.
                            if (strMapName.Length != 0 && strMapName != mapInfo.DueOverExceptionProcessName && strMapName != mapInfo.MapName)
                            {
                                XmlNodeList temp = mainDoc.GetElementsByTagName("processmap");
                                int i = 0;

                                foreach (XmlNode mapNode in temp)
                                {
                                    xmlNode = mapNode.SelectSingleNode("procdata/mapname");

                                    if (xmlNode.InnerText.ToUpper(CultureInfo.InvariantCulture) == strMapName.ToUpper(CultureInfo.InvariantCulture))
                                    {
                                        mapNode.ParentNode.RemoveChild(mapNode);             
                                        break;
                                    }
                                    i++;
                                }
                            }

                            childNode.InnerText = mapInfo.DueOverExceptionProcessName;

                            childNode = exceptionNode.SelectSingleNode("version");
                            childNode.InnerText = mapInfo.DueOverExceptionProcessVersion.ToString("0.000000", CultureInfo.InvariantCulture);

                            break;
                        }
                    }

                    // Only the first processmap with this id is updated.
                    break;
                }
            }

            // A separate exception process has its stored XML embedded as a new processmap placed
            // right after the first processmap in the document.
            if (mapInfo.DueOverExceptionProcessName.Trim().Length != 0 && mapInfo.DueOverExceptionProcessName.Trim() != mapInfo.MapName)
            {
                xmlNode = mainDoc.SelectSingleNode("//processmaps/processmap");
                strMapXml = mapXmlCommon.RetrieveProcessXMLForMap(mapInfo.DueOverExceptionProcessName, sessionId);
                XmlNode doNode = mainDoc.CreateElement("processmap");
                doNode.InnerXml = strMapXml;
                xmlNode.ParentNode.InsertAfter(doNode, xmlNode);
            }

            strMapXml = mainDoc.OuterXml;
            // mainDoc is cleared once its text has been taken.
            mainDoc = null;

            return strMapXml;
        }

        /// <summary>
        /// Copies the base map's XML and turns its processmap into the new map. The copy gets a new
        /// id and version on the root attributes and in procdata, the new name, the session user as
        /// author and last modifier, current creation and change dates, and optionally a new
        /// category id.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "strCategoryDesc",
            Justification = "porting as it is")]
        private string GetNewMapFromBaseMapXML(string sessionId)
        {
            string strMapXml = mapXmlCommon.GetXMLForProcessID(baseMapProcessId, sessionId);
            mainDoc = XmlHelper.GetXmlDocument(strMapXml);

            string strMapId, strMapVersion;
            string strCreationDate;
            string strChangeDate = strCreationDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            XmlNode xmlNode = mainDoc.SelectSingleNode("processmaps");

            // Without a job, the copy gets a fresh GUID and version 1.000000. With a job, the job
            // id becomes the map id and the version is the base root version plus one, so
            // "2.000000" becomes "3.000000".
            if (globalJobId == null)
            {
                strMapId = BinaryConverter.GenerateGuid();
                strMapVersion = "1.000000";
            }
            else
            {
                strMapId = globalJobId;
                strMapVersion = (double.Parse(xmlNode.Attributes["parentprocessmapversion"].Value, CultureInfo.InvariantCulture) + 1).ToString("0.000000", CultureInfo.InvariantCulture);
            }

            xmlNode.Attributes["parentprocessmapid"].Value = strMapId;
            xmlNode.Attributes["parentprocessmapversion"].Value = strMapVersion;


            foreach (XmlNode processmap in mainDoc.GetElementsByTagName("processmap"))
            {
                xmlNode = processmap.SelectSingleNode("procdata/mapid");

                // Only processmaps whose id equals the base map's are rewritten; any other
                // processmap in the document stays as it is.
                if (xmlNode.InnerText == baseMapProcessId)
                {
                    xmlNode.InnerText = strMapId;
                    processmap.SelectSingleNode("procdata/mapname").InnerText = newMapProcessName;
                    processmap.SelectSingleNode("procdata/version").InnerText = strMapVersion;
                    processmap.SelectSingleNode("procdata/mapauthor").InnerText = resource.Identity.Name;
                    processmap.SelectSingleNode("procdata/mapauthorid").InnerText = resource.Identity.Id;
                    processmap.SelectSingleNode("procdata/lastmodified").InnerText = resource.Identity.Id;
                    processmap.SelectSingleNode("procdata/creationdate").InnerText = strCreationDate;
                    processmap.SelectSingleNode("procdata/changedate").InnerText = strChangeDate;

                    if (globalCategoryName.Length != 0)
                    {
                        string strCategoryId = string.Empty;
                        string strCategoryDesc = string.Empty;
                        // The category is looked up by the stored name, and only its id is written
                        // into procdata.
                        Category category = mapXmlCommon.GetCategoryIDDescForName(globalCategoryName);
                        strCategoryId = category.Identity.Id;
                        strCategoryDesc = category.Description;
                   		
                        processmap.SelectSingleNode("procdata/categoryid").InnerText = strCategoryId;
                    }
                }
            }

            strMapXml = mainDoc.OuterXml;
            mainDoc = null;

            return strMapXml;
        }
        #endregion

       #endregion

        #region InitializeNewMapData Method

        /// <summary>
        /// Method that constructs Map Information and the xml for client.
        /// </summary>
        private void InitializeNewMapData()
        {

            // Every new map gets a fresh GUID as both its id and its parent id, version 1, and
            // equal creation and change dates.
            mapInfo.ProcessId = BinaryConverter.GenerateGuid();
            mapInfo.Version = 1;
            mapInfo.ParentMapId = mapInfo.ProcessId;
            mapInfo.CreationDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            mapInfo.ChangeDate = mapInfo.CreationDate;

            // A category id, when given, decides the name; otherwise the name already in mapInfo
            // is used.
            if (!String.IsNullOrEmpty(mapInfo.CategoryId))
            {
                mapInfo.CategoryName = mapXmlCommon.GetCategoryNameForId(mapInfo.CategoryId);
            }                
            
            mapInfo.Category.Identity.Name = mapInfo.CategoryName;
            
            // An empty name falls back to fixed default category values. A non-empty one replaces
            // the whole Category object with the one looked up by name.
            if (mapInfo.Category.Identity.Name.Trim().Length == 0)
            {
                mapInfo.Category.Identity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                mapInfo.Category.Identity.Name = "Default Category";
                mapInfo.Category.Identity.Description = "Default Category";
            }
            else
            {
                mapInfo.Category  = mapXmlCommon.GetCategoryIDDescForName(mapInfo.Category.Identity.Name);	
            }

            // A name without an id is first looked up and must exist. Neither name nor id leaves
            // the id empty and skips the final lookup. In every other case, the name, id and
            // version are then taken from GetProcessNameVerForID, overwriting what the caller
            // passed.
            bool bDueOverExceptionProcessFound = true;

            if (!string.IsNullOrEmpty(mapInfo.DueOverExceptionProcessName))
            {
                if (string.IsNullOrEmpty(mapInfo.DueOverExceptionProcessId))
                {
                    mapInfo.DueOverExceptionProcessId = mapXmlCommon.GetProcessIDForName(mapInfo.DueOverExceptionProcessName);

                    if (mapInfo.DueOverExceptionProcessId == null)
                    {
                        throw ExceptionHandler.CreateUserException(CPErrorCode.ExceptionProcessNotFound, null, mapInfo.DueOverExceptionProcessName); 
                    }
                }
            }
            else if (string.IsNullOrEmpty(mapInfo.DueOverExceptionProcessId))
            {
                bDueOverExceptionProcessFound = false;
                mapInfo.DueOverExceptionProcessId = string.Empty;
            }

            if (bDueOverExceptionProcessFound)
            {
                ProcessIdentity processIdentity = mapXmlCommon.GetProcessNameVerForID(mapInfo.DueOverExceptionProcessId);
                mapInfo.DueOverExceptionProcessName = processIdentity.Name;
                mapInfo.DueOverExceptionProcessId = processIdentity.Id;
                mapInfo.DueOverExceptionProcessVersion = processIdentity.Version;
            }

            try
            {
                // A work-queue id, when given, decides the name. A non-empty name then loads the
                // full definition and copies its category identity.
                if (!string.IsNullOrEmpty(mapInfo.WorkQDefId))
                {
                    mapInfo.WorkQDefName = mapXmlCommon.GetWorkQueueDefNameForId(mapInfo.WorkQDefId);
                }

                if (mapInfo.WorkQDefName.Trim().Length != 0)
                {
                    WorkQueueDefinition workQueueDefinition = mapXmlCommon.GetWorkQueueDefDetails(mapInfo.WorkQDefName);
                    mapInfo.WorkQueueDefinition = workQueueDefinition;
                    mapInfo.WorkQueueCategory.Identity = workQueueDefinition.CategoryIdentity;
                }
            }
            catch (UserException exception)
            {
                // Only the missing-definition code is translated into a different code; any other
                // user exception is rethrown unchanged with its original stack trace.
                if (exception.ErrorCode == ErrorCode.KCC_ERR_WORKQUEUEDEF_DOES_NOT_EXIST)
                {
                    throw ExceptionHandler.CreateUserException(CPErrorCode.KCC_ERR_ASSIGNED_WORK_QUEUE_DOESNOT_EXISTS); 
                }
                throw;
            }
        }

        #endregion
    }
}
