/*
 * Resolves the folder type named by an imported Folder and maps the folder's index field values
 * onto that type's fields, using a capture configuration service channel that the constructor
 * opens. FindFolderType finds the type by the folder class name, or builds it from a folder-name
 * job variable, and stores it in a field. The one-argument MapFolderFields reads that field, so
 * FindFolderType has to run first. MapFolderFields matches XML fields and then process-mapped
 * fields against the type's non-System fields, ignoring case. FindChildFolderType searches a
 * folder type tree depth first, and the import mode decides whether misses throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.MessageConnector
{
    public class ImportFolder
    {
        private Folder folderObject;
        /// <summary>
        /// Holds a freshly constructed FolderType until FindFolderType replaces it. The
        /// one-argument MapFolderFields maps against whatever this field holds at the time of the
        /// call.
        /// </summary>
        private FolderType folderType;
        private GaltarixXmlImportMode galtarixXmlImportMode;

        private ICaptureConfigurationService captureConfigurationService;
        private CoreServiceChannelFactory<ICaptureConfigurationService> channelFactoryConfiguration;

        /// <summary>
        /// Batch Import Job Folder Constructor
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="galtarixXmlImportMode"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "galtarix", Justification = "OK")]
        public ImportFolder(Folder folder, GaltarixXmlImportMode galtarixXmlImportMode)
        {
            folderObject = folder;
            this.folderType = new FolderType();
            this.galtarixXmlImportMode = galtarixXmlImportMode;

            // Opens the configuration service channel that every lookup in this class uses.
            Initialization();
        } 

        /// <summary>
        ///  Destructor
        /// </summary>
        ~ImportFolder()
        {
            // Runs on the finalizer thread and disposes the factory whenever one was created.
            if (channelFactoryConfiguration != null)
            {
                channelFactoryConfiguration.Dispose();
            }
        } 

        /// <summary>
        /// Find Child Folder Type
        /// </summary>
        /// <param name="parent">Parent FolderType</param>
        /// <param name="folderTypeName">folderTypeName</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportFolder.ThrowXmlMappingException(System.String)", Justification = "OK")]
        public FolderType FindChildFolderType(FolderType parent, string folderTypeName)
        { 
            try
            {
                // In NoFieldMapping mode, or when the name is empty, the search is skipped and
                // null is returned with no error.
                if (this.galtarixXmlImportMode != GaltarixXmlImportMode.NoFieldMapping &&
                    !string.IsNullOrEmpty(folderTypeName))
                {
                    // A null parent skips the search and falls through to the mismatch handling
                    // below.
                    if (parent != null)
                    {
                        // Depth first: each child is tested, then its whole subtree, before the
                        // next sibling. For example, with children A (which holds X) and B, the
                        // order is A, X, B.
                        foreach (FolderType ft in parent.ChildFolderTypes)
                        {
                            // Names are compared with ==, which is case-sensitive, unlike the
                            // field matching in MapFolderFields, which ignores case.
                            if (ft.Identity.Name == folderTypeName)
                            {
                                return ft;
                            }
                            if (ft.ChildFolderTypes != null && ft.ChildFolderTypes.Count > 0)
                            {
                                // Searches this child's subtree and returns only on a match, so
                                // sibling types after that child are still checked.
                                FolderType found = SearchChildFolderTypes(ft, folderTypeName);
                                if (found != null)
                                {
                                    return found;
                                }
                            }
                        }
                    }
                    // Reached only when nothing matched. In a mode that ThrowXmlMappingException
                    // does not check, it returns, and null is returned to the caller.
                    ThrowXmlMappingException("Cannot find folder type: " + folderTypeName);
                }

                return null;
            }
            catch (UserException)
            {
                // UserExceptions, including the reject-mode one, are rethrown as they are.
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other exception is logged with the folder class name, wrapped in a
                // UserException, passed to ExceptionHandler and rethrown.
                StringBuilder text = new StringBuilder("An exception has been thrown during folder look up. FolderClassName: " + folderObject.FolderClassName + ", " + ex.Message);
                Logger.LogMessage(text.ToString(), LogCategory.Error);
                UserException newEx = ExceptionHandler.CreateUserException(text.ToString());
                ExceptionHandler.ProcessException(true, newEx);
                throw newEx;
            }
        }

        /// <summary>
        /// Find Folder Type
        /// </summary>
        /// <param name="jobVariable">jobVariable</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportFolder.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public FolderType FindFolderType(JobVariable jobVariable)
        {
            try
            {
                // Skipped in NoFieldMapping mode or when the folder has no class name. In that
                // case folderType keeps whatever it already holds.
                if (this.galtarixXmlImportMode != GaltarixXmlImportMode.NoFieldMapping &&
                    !string.IsNullOrEmpty(folderObject.FolderClassName))
                {
                    string exception = string.Empty;
                    FolderTypeIdentity identity = new FolderTypeIdentity();
                    identity.Name = folderObject.FolderClassName;
                    try
                    {
                        // A service fault is caught here so its message can be appended to the
                        // mismatch message. folderType then keeps its previous value, which is
                        // either the constructor's FolderType or an earlier lookup result.
                        folderType = captureConfigurationService.GetFolderType(GlobalSettings.SystemSessionId, identity);
                    }
                    catch (System.ServiceModel.FaultException fex)
                    {
                        exception = fex.Message;
                    }

                    ////
                    //// check the imported folder type and batch class type 
                    ////
                    if (folderType == null || string.IsNullOrEmpty(folderType.Name))
                    {
                        // Reject mode throws here. In the other modes execution continues to the
                        // job-variable fallback below.
                        ThrowXmlMappingException("Cannot find folder type: " + folderObject.FolderClassName + ";" + exception);
                    }
                }

                ////
                //// Please note that the following logic assumes that the folderType exists if the mode is reject on mismatch.
                //// That should be the case, as we have checked it above, i.e. mode == MapFieldsAndRejectOnMismatch will necessarily imply that the above condition folderType  is not null
                //// UPDATE:  This was NOT the case, for MapFieldsAndNotRejectOnMismatch and MapFieldsAndRejectOnMismatch. We are updating the code here to be safe.
                ////
                if (jobVariable != null && jobVariable.VariableType == JobVariableType.VariableFolderName)
                {
                    // This fallback runs only for folder-name variables whose folder type is still
                    // missing. The variable's value is parsed as XML into a FolderVariableValue,
                    // which supplies the type id and name.
                    if (folderType == null || string.IsNullOrEmpty(folderType.Name))
                    {
                        // we have a misconfiguration, we are trying to set a value for a Folder type that does not exist.
                        // We do not know which one it is (because we do not know who to fetch it)
                        // so we fetch it here.
                        FolderVariableValue folderValue = (FolderVariableValue)XmlConverter.ConvertFromXml(jobVariable.Value.ToString(), typeof(FolderVariableValue));
                        // If folderType is null here, a new FolderType is created to hold the
                        // values.
                        if (folderType == null)
                        {
                            folderType = new FolderType();
                        }

                        // The id comes from the parsed FolderType value and the name from
                        // FolderName, overwriting whatever the lookup left.
                        folderType.Identity.Id = folderValue.FolderType;
                        folderType.Name = folderValue.FolderName;
                    }
                }
            }
            catch (UserException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                StringBuilder text = new StringBuilder("An exception has been thrown during folder look up. FolderClassName: " + folderObject.FolderClassName + ", " + ex.Message);
                Logger.LogMessage(text.ToString(), LogCategory.Error);
                UserException newEx = ExceptionHandler.CreateUserException(text.ToString());
                ExceptionHandler.ProcessException(true, newEx);
                throw newEx;
            }

            // Returns the field itself, so later calls and the one-argument MapFolderFields share
            // this same object.
            return folderType;
        }

        /// <summary>
        /// Map Folder Fields 
        /// </summary>
        /// <param name="mappedFolderFieldsFromProcess"></param>
        /// <returns>mapped folder fields</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportFolder.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public RuntimeFieldCollection MapFolderFields(RuntimeFieldCollection mappedFolderFieldsFromProcess)
        {
            // Uses the folder given to the constructor and the folderType field, so the result
            // depends on an earlier FindFolderType call.
            return MapFolderFields(mappedFolderFieldsFromProcess, this.folderObject, this.folderType);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportFolder.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public RuntimeFieldCollection MapFolderFields(RuntimeFieldCollection mappedFolderFieldsFromProcess, Folder xmlFolder, FolderType ft)
        {
            RuntimeFieldCollection fieldCollection = new RuntimeFieldCollection();
            List<string> warningMessages = new List<string>();

            // Each early exit returns an empty collection without calling the service and leaves
            // the caller's process field list untouched.
            if (galtarixXmlImportMode == GaltarixXmlImportMode.NoFieldMapping)
            {
                return fieldCollection;
            }

            // A type without a name is treated as not found, which is the state FindFolderType
            // leaves after a failed lookup.
            if (ft == null || string.IsNullOrEmpty(ft.Name))
            {
                return fieldCollection;
            }

            if (xmlFolder == null)
            {
                return fieldCollection;
            }

            try
            {
                // Get folder type field groups
                FieldGroupSummaryCollection fieldGroupSummaryCollection = captureConfigurationService.GetFolderTypeFieldGroups(GlobalSettings.SystemSessionId, ft.Identity);
                FieldSummaryCollection fsCollection = new FieldSummaryCollection();

                // Get folder type fields
                foreach (FieldGroupSummary fieldGroup in fieldGroupSummaryCollection)
                {
                    // Groups named "System", in any letter case, are left out, so their fields can
                    // never be matched by XML or process fields.
                    if (!string.Equals(fieldGroup.Name, "System", StringComparison.OrdinalIgnoreCase))
                    {
                        FieldGroupIdentity fieldGroupIdentity = new FieldGroupIdentity();
                        fieldGroupIdentity.Id = fieldGroup.Id;

                        // Fields of all other groups are merged into one list, so when a name
                        // appears in two groups, the field from the group listed first is matched.
                        fsCollection.AddRange(captureConfigurationService.GetFolderTypeFields(GlobalSettings.SystemSessionId, ft.Identity, fieldGroupIdentity));
                    }
                }

                // xmlFolder is already known to be non-null here. Without a class name the XML
                // index fields are skipped, but process fields below are still mapped.
                if (xmlFolder != null && xmlFolder.IndexFields != null && !string.IsNullOrEmpty(xmlFolder.FolderClassName))
                {
                    foreach (var folderXmlFieldInfo in xmlFolder.IndexFields)
                    {
                        // The match is ordinal and ignores case, and the field's own Id and Name
                        // are copied, so the result carries the type's spelling of the name.
                        FieldSummary foundField = fsCollection.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, folderXmlFieldInfo.Name));

                        if (foundField == null)
                        {
                            warningMessages.Add("Cannot find folder field: " + folderXmlFieldInfo.Name);
                        }
                        else
                        {
                            RuntimeField runtimeField = new RuntimeField();
                            runtimeField.Id = foundField.Id;
                            runtimeField.Name = foundField.Name;
                            runtimeField.Value = folderXmlFieldInfo.Value;
                            fieldCollection.Add(runtimeField);
                        }
                    }
                }

                if (warningMessages.Count > 0)
                {
                    // For example, two misses give "Cannot find folder field: A,Cannot find folder
                    // field: B".
                    string message = string.Join(",", warningMessages.ToArray());

                    Logger.LogMessage(message, LogCategory.Warning);
                    // In ignore mode the method goes on to map process fields. In reject mode it
                    // throws before that step, so the caller's list is not changed.
                    if (galtarixXmlImportMode != GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
                    {
                        ThrowXmlMappingException(message);
                    }
                }

                //// mapping processField to FolderField
                if (mappedFolderFieldsFromProcess != null)
                {
                   // in reverse order so we remove last printed entries first
                   for (int i = mappedFolderFieldsFromProcess.Count - 1; i >= 0; i--)
                   {
                        // For example, with input [A, B, C], B already set from XML, and A and C
                        // defined on the type: C is added and removed, B is skipped, then A is
                        // added and removed. The input is left as [B].
                        RuntimeField mappedProcessField = mappedFolderFieldsFromProcess[i];

                        // lets check if we have a field which already exists here and we can simply skip it as redudant.
                        var foundDuplicateField = fieldCollection.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, mappedProcessField.Name));

                        // An XML value takes precedence: a process field whose name is already in
                        // the result is skipped and stays in the caller's list.
                        if (foundDuplicateField == null)
                        {
                            // Only fields defined on the folder type are taken. Any others stay in
                            // the list for the caller to place elsewhere.
                            FieldSummary foundFolderField = fsCollection.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, mappedProcessField.Name));

                            if (foundFolderField != null)
                            {
                                RuntimeField runtimeField = new RuntimeField();
                                runtimeField.Id = foundFolderField.Id;
                                runtimeField.Name = foundFolderField.Name;
                                runtimeField.Value = mappedProcessField.Value;
                                fieldCollection.Add(runtimeField);
                                // This changes the caller's collection, so afterwards it holds
                                // only the process fields that were not placed on this folder.
                                mappedFolderFieldsFromProcess.Remove(mappedProcessField);
                            }
                        }
                    }
                }

                return fieldCollection;
            }
            catch (UserException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // xmlFolder is non-null here because of the earlier check. Unlike the lookups
                // above, the message includes the full exception text rather than only its
                // message.
                StringBuilder text = new StringBuilder("An exception has been thrown during folder mapping. FolderClassName: " + xmlFolder.FolderClassName + ", " + ex.ToString());
                Logger.LogMessage(text.ToString(), LogCategory.Error);
                UserException newEx = ExceptionHandler.CreateUserException(text.ToString());
                ExceptionHandler.ProcessException(true, newEx);
                throw newEx;
            }
        }

        private void ThrowXmlMappingException(string message)
        {
            // Same rule as the lookup methods: reject mode throws a UserException, and an
            // unchecked mode returns without throwing.
            if (galtarixXmlImportMode == GaltarixXmlImportMode.MapFieldsAndRejectOnMismatch)
            {
                throw new UserException(message);
            }

            if (galtarixXmlImportMode == GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
            {
                throw new XmlMappingException(message);
            }
        }

        /// <summary>
        /// Recursive depth-first search with case-sensitive names. It returns null only after the
        /// whole subtree under parent has been checked, and its recursion depth equals the tree's
        /// depth.
        /// </summary>
        private static FolderType SearchChildFolderTypes(FolderType parent, string folderTypeName)
        {
            foreach (FolderType ft in parent.ChildFolderTypes)
            {
                if (ft.Identity.Name == folderTypeName)
                {
                    return ft;
                }

                if (ft.ChildFolderTypes != null && ft.ChildFolderTypes.Count > 0)
                {
                    FolderType found = SearchChildFolderTypes(ft, folderTypeName);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Called once, from the constructor. The factory is kept in a field so the finalizer can
        /// dispose it.
        /// </summary>
        private void Initialization()
        {
            this.channelFactoryConfiguration = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory();
            this.captureConfigurationService = channelFactoryConfiguration.CreateChannel();
        }
    }
}
