/*
 * Does three separate jobs. First, it rewrites document conversion profiles so that their flat
 * extension, operator and size fields become lists of SkipFileInfo rules. Second, it walks a
 * process's activity nodes and collects the ids of the business rules, custom services and sub-job
 * processes they reference, each tagged with a ProcessType. Third, it saves one text code during a
 * package import and records any failure on the import result instead of throwing. In the second
 * job, GetAssociatedItemsUsedInProcess makes a fresh AllowedProcess for each node and passes it,
 * with the shared result list, to AddCustomServicesReference, which fills it in and adds it.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Common;
using DalsaTix.Scripting;
using Ionic.Zip;
using Microsoft.CodeDom.Providers.DotNetCompilerPlatform;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using NSwag;
using NSwag.CodeGeneration.CSharp;
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.ImportExport
{
    public partial class ImportExportHelper
    {
        /// <summary>
        /// Changes the profiles in place and returns the same collection. Each semicolon-separated
        /// extension becomes one SkipFileInfo that shares the profile's operator and size. For
        /// example, AllowedFileExtensions ".pdf;.tif;" gives two entries, because the empty piece
        /// after the trailing semicolon is skipped. Allowed and skipped rules are built the same
        /// way but from their own fields.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Required")]
        public DocConversionProfileCollection UpdateDocumentConversionProfileWithConversionFiles(DocConversionProfileCollection docConversionProfiles)
        {
            foreach (DocumentConversionProfile profileData in docConversionProfiles)
            {
                if (!string.IsNullOrEmpty(profileData.AllowedFileExtensions))
                {
                    foreach (string fileExtensionVal in profileData.AllowedFileExtensions.Split(';'))
                    {
                        if (!string.IsNullOrEmpty(fileExtensionVal))
                        {
                            profileData.AllowConversionFiles.Add(
                                        new SkipFileInfo() { FileExtension = fileExtensionVal, OperatorValue = profileData.AllowedOperatorType, Size = (long)profileData.AllowedFileSize });
                        }
                    }
                }
                else
                {
                    // With no extensions listed, a size limit alone becomes one wildcard ".*"
                    // entry. If the extensions are empty and the size is 0, no entry is added.
                    if (profileData.AllowedFileSize > 0)
                    {
                        profileData.AllowConversionFiles.Add(
                                    new SkipFileInfo() { FileExtension = ".*", OperatorValue = profileData.AllowedOperatorType, Size = (long)profileData.AllowedFileSize });
                    }
                }

                // Clearing the flat fields means a second call finds empty strings and a zero
                // size, so it adds no duplicate entries.
                profileData.AllowedFileExtensions = string.Empty;
                profileData.AllowedFileSize = 0;

                // The skipped list follows the same rules as the allowed list above: one entry per
                // non-empty extension, or one ".*" entry when only a positive size is set.
                if (!string.IsNullOrEmpty(profileData.SkippedFileExtensions))
                {
                    foreach (string fileExtensionVal in profileData.SkippedFileExtensions.Split(';'))
                    {
                        if (!string.IsNullOrEmpty(fileExtensionVal))
                        {
                            profileData.SkipConversionFiles.Add(
                                        new SkipFileInfo() { FileExtension = fileExtensionVal, OperatorValue = profileData.SkippedOperatorType, Size = (long)profileData.SkippedFileSize });
                        }
                    }
                }
                else
                {
                    if (profileData.SkippedFileSize > 0)
                    {
                        profileData.SkipConversionFiles.Add(
                                    new SkipFileInfo() { FileExtension = ".*", OperatorValue = profileData.SkippedOperatorType, Size = (long)profileData.SkippedFileSize });
                    }
                }

                profileData.SkippedFileExtensions = string.Empty;
                profileData.SkippedFileSize = 0;
            }

            return docConversionProfiles;
        }

        /// <summary>
        /// Throws through the validator when process is null. Only activity nodes are inspected.
        /// Business-rule .NET activities yield RULE ids, .NET activities at or above CustomService
        /// yield CUSTOM_SERVICE ids, and sub-job creation nodes yield PROCESS ids. Any other node
        /// adds nothing, and an empty process returns an empty collection.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2200:Do not dispose objects multiple times", Justification = "ok")]
        public AllowedProcessCollection GetAssociatedItemsUsedInProcess(Process process)
        {
            ArgumentValidator.ValidateForNotNull("process", process);

            AllowedProcessCollection allowedProcesses = new AllowedProcessCollection();

            foreach (Node node in process.Nodes)
            {
                if (node is ActivityNode)
                {
                    ActivityNode activityNode = (ActivityNode)node;
                    // One AllowedProcess is created per node and added at most once. Because of
                    // the duplicate checks, each id appears only once per process.
                    AllowedProcess allowedProcess = new AllowedProcess();

                    switch (activityNode.NodeType)
                    {
                        case DalsaTix.Core.Model.Enumerations.NodeType.DotNetActivity:

                            // Any other .NET activity design-time type is ignored, and its mapping
                            // XML is never parsed.
                            if (activityNode.DesignTimeType == (int)DotNetActivityDesignTimeType.BusinessRule || activityNode.DesignTimeType >= (int)DotNetActivityDesignTimeType.CustomService)
                            {
                                DotNetActivity dotNetActivityRequest = (DotNetActivity)node;

                                // The node's parameter-mapping XML is deserialized into a
                                // parameters object. The rule and custom-service branches below
                                // both read from it.
                                XmlSerializer paramSerializer = new XmlSerializer(typeof(parameters));
                                parameters paramEntity = null;

                                using (StringReader stringReader = new StringReader(dotNetActivityRequest.ParamsMappingXML))
                                using (XmlTextReader xmlReader = new XmlTextReader(stringReader))
                                {
                                    // With a null XmlResolver, the reader does not fetch external
                                    // resources that the XML refers to.
                                    xmlReader.XmlResolver = null;
                                    paramEntity = (parameters)paramSerializer.Deserialize(xmlReader);
                                }

                                if (activityNode.DesignTimeType == (int)DotNetActivityDesignTimeType.BusinessRule)
                                {
                                    // SingleOrDefault throws if more than one parameter has this
                                    // name. In this layout, the rule id is the Value of the first
                                    // sub-member of a first member named businessRuleIdentity,
                                    // matched case-insensitively.
                                    Parameter businessRuleDataParameter = paramEntity.param.SingleOrDefault(delegate (Parameter param) { return param.Name == "evaluateBusinessRuleData"; });

                                    // The fallback below runs only when evaluateBusinessRuleData
                                    // is missing or has no members. If it is present but its first
                                    // member has another name or no sub-members, no rule id is
                                    // added.
                                    if (businessRuleDataParameter != null && businessRuleDataParameter.Member != null && businessRuleDataParameter.Member.Count > 0)
                                    {
                                        if (businessRuleDataParameter.Member[0].Name.ToUpperInvariant() == ("businessRuleIdentity".ToUpperInvariant()) &&
                                            businessRuleDataParameter.Member[0].SubMember != null &&
                                            businessRuleDataParameter.Member[0].SubMember.Count > 0 &&
                                            allowedProcesses.Find(delegate (AllowedProcess item) { return item.Id == businessRuleDataParameter.Member[0].SubMember[0].Value; }) == null)
                                        {
                                            allowedProcess.Id = businessRuleDataParameter.Member[0].SubMember[0].Value;
                                            allowedProcess.ProcessType = (short)ProcessType.RULE;
                                            allowedProcesses.Add(allowedProcess);
                                        }
                                    }
                                    else
                                    {
                                        // In the fallback layout, the id is the Value of the first
                                        // member of a top-level businessRuleIdentity parameter. As
                                        // above, SingleOrDefault throws when that name appears
                                        // twice.
                                        Parameter businessRuleParameter = paramEntity.param.SingleOrDefault(delegate (Parameter param) { return param.Name == "businessRuleIdentity"; });

                                        if (businessRuleParameter != null && businessRuleParameter.Member != null && businessRuleParameter.Member.Count > 0 &&
                                            allowedProcesses.Find(delegate (AllowedProcess item) { return item.Id == businessRuleParameter.Member[0].Value; }) == null)
                                        {
                                            allowedProcess.Id = businessRuleParameter.Member[0].Value;
                                            allowedProcess.ProcessType = (short)ProcessType.RULE;
                                            allowedProcesses.Add(allowedProcess);
                                        }
                                    }
                                }
                                else if (activityNode.DesignTimeType >= (int)DotNetActivityDesignTimeType.CustomService)
                                {
                                    // The node's still-empty AllowedProcess is handed to the
                                    // helper, which sets its id and type and adds it only if that
                                    // id is new.
                                    this.AddCustomServicesReference(paramEntity, allowedProcesses, allowedProcess);
                                }
                            }

                            break;
                        case DalsaTix.Core.Model.Enumerations.NodeType.CreateSubJobActivity:
                            CreateSubJobActivity createSubJobActivity = (CreateSubJobActivity)node;

                            // The id comes from the sub-job activity's target process. Several
                            // nodes that create the same sub-job contribute one entry.
                            if (allowedProcesses.Find(delegate (AllowedProcess item) { return item.Id == createSubJobActivity.CreateSubJobProcess.Id; }) == null)
                            {
                                allowedProcess.Id = createSubJobActivity.CreateSubJobProcess.Id;
                                allowedProcess.ProcessType = (short)ProcessType.PROCESS;
                                allowedProcesses.Add(allowedProcess);
                            }

                            break;
                    }
                }
            }

            return allowedProcesses;
        }

        /// <summary>
        /// Reads the custom service id from the parsed parameters and adds it to allowedProcesses
        /// through the caller's AllowedProcess object. The identity parameter's first member is
        /// tried first. The execution-data path runs only when that parameter is missing or empty.
        /// So if the identity parameter holds an id that is already listed, nothing is added and
        /// the execution-data path is not tried.
        /// </summary>
        private void AddCustomServicesReference(parameters parameterEntity, AllowedProcessCollection allowedProcesses, AllowedProcess allowedProcess)
        {
            Parameter customServiceIdentityParameter = parameterEntity.param.FirstOrDefault(item => item.Name == "customServiceIdentity");

            // Older nodes doesn't have customServiceExecutionData, so add support for older nodes.
            if (customServiceIdentityParameter != null && customServiceIdentityParameter.Member != null && customServiceIdentityParameter.Member.Count > 0)
            {
                if (allowedProcesses.Find(delegate (AllowedProcess item) { return item.Id == customServiceIdentityParameter.Member[0].Value; }) == null)
                {
                    allowedProcess.Id = customServiceIdentityParameter.Member[0].Value;
                    allowedProcess.ProcessType = (short)ProcessType.CUSTOM_SERVICE;
                    allowedProcesses.Add(allowedProcess);

                    return;
                }
            }
            else
            {
                // Assumes a "customServiceExecutionData" parameter is present when
                // "customServiceIdentity" is absent or has no members; Find returns null otherwise
                // and the Member access throws. Like the branch above, this path adds the id
                // only when it is not already in the list.
                Member customServiceRequestMember = parameterEntity.param.Find(x => x.Name == "customServiceExecutionData").Member.Find(x => x.Name == "CustomServiceIdentity");
                if (customServiceRequestMember != null)
                {
                    // Inside CustomServiceIdentity, the id is the Value of the sub-member named
                    // "Id". A second "Id" sub-member makes SingleOrDefault throw, and an empty or
                    // null Value adds nothing.
                    Member customServiceSubMember = customServiceRequestMember.SubMember.SingleOrDefault(delegate (Member param) { return param.Name == "Id"; });
                    if (customServiceSubMember != null && !string.IsNullOrEmpty(customServiceSubMember.Value) &&
                        allowedProcesses.Find(delegate (AllowedProcess item) { return item.Id == customServiceSubMember.Value; }) == null)
                    {
                        allowedProcess.Id = customServiceSubMember.Value;
                        allowedProcess.ProcessType = (short)ProcessType.CUSTOM_SERVICE;
                        allowedProcesses.Add(allowedProcess);
                    }
                }
            }
        }

        /// <summary>
        /// Saves one text code through serverWriter, which also receives the rollback log. No
        /// exception leaves this method: a failure becomes a SpaPackageItemImportError on
        /// spaPackageImportResult.TextCodes, keyed by the text code itself. A successful save adds
        /// nothing to the result.
        /// </summary>
        private void SaveTextCode(SpaPackageImportResult spaPackageImportResult, bool overwriteNonVersionedItems, ResourceIdentity resource, ServerWriter serverWriter, RollbackLog rollbackLog, TextCode textCode)
        {
            try
            {
                serverWriter.SaveTextCode(textCode, resource, overwriteNonVersionedItems, true, ref rollbackLog);
            }
            catch (UserException ex)
            {
                SpaPackageItemImportError<TextCode> error = new SpaPackageItemImportError<TextCode>();
                error.Identity = textCode;
                // An existing item is reported as a warning whose message is formatted with the
                // text code's name. Every other UserException code is reported as an error
                // carrying the exception message.
                if (ex.ErrorCode == ErrorCode.ProcessErrorItemAlreadyExists)
                {
                    error.Warning = new ImportWarningsInfo();
                    error.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessErrorItemAlreadyExists2), error.Identity.Name));
                    spaPackageImportResult.TextCodes.Add(error);
                }
                else
                {
                    error.Error = new ImportErrorsInfo();
                    error.Error.Errors.Add(ex.Message);
                    spaPackageImportResult.TextCodes.Add(error);
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception type is recorded as an error with its message, in the same
                // shape as a failed UserException.
                SpaPackageItemImportError<TextCode> error = new SpaPackageItemImportError<TextCode>();
                error.Identity = textCode;
                error.Error = new ImportErrorsInfo();
                error.Error.Errors.Add(ex.Message);
                spaPackageImportResult.TextCodes.Add(error);
            }
        }
    }
}
