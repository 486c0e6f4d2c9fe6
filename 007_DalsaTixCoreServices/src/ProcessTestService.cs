/*
 * Exposes the process-test operations of a service: saving, reading, copying and deleting test
 * cases, script steps, activity configurations and test suites, and running them. Each public
 * method validates its session through SessionValidator and hands the real work to
 * ProcessTestReader, ProcessTestWriter, TestProcessor or other services, rethrowing any exception
 * raised inside its try block as a fault through ExceptionHandler.ProcessExceptionAsFault.
 * Execution flows from ExecuteTestSuite or ExecuteTestPlan into InternalExecuteTestPlan, then
 * ExecuteTestCase. ExecuteTestCase first runs an Execute_Process step to create a job, then walks
 * the stored script steps in order through ExecuteTestStep and InternalExecuteTestStep. Step
 * outcomes are returned as TestScriptActionResult values rather than thrown, and when results are
 * recorded, a progress row per test case is written before and after it runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Categories;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessTest;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Security;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;



namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// The service class holds no fields and builds new readers, writers and services on every
    /// call, so calls share no in-memory state. The WCF attribute with Allowed lets the service run
    /// whether or not ASP.NET compatibility mode is turned on for the host.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ProcessTestService : DefaultServiceBehavior, IProcessTestService
    {
        #region IProcessTestService Members

        /// <summary>
        /// Saves a test case after checking Update rights on the process ACL and passing
        /// ValidateSecurityAccess. Initialization variables are turned into job variables and run
        /// through capture-variable initialization. For each Document or Folder variable, files
        /// previously uploaded for the same case and variable are deleted and the new files are
        /// stored as assets. The variable's value is then rewritten to carry the serialized XML
        /// value, and a capture data entry is added for each stored file. The writer's identity is
        /// returned and an audit entry is written.
        /// </summary>
        public TestCaseIdentity SaveTestCase(string sessionId, TestCase testCase)
        {
            // Replaced by the writer's result on success; an exception in the try block is
            // rethrown as a fault, so this default is returned only if the save completes.
            TestCaseIdentity testCaseIdentity = new TestCaseIdentity();

            // This check sits outside the try block, so a null test case raises the validator's
            // exception directly instead of being converted into a fault.
            ArgumentValidator.ValidateForNotNull("testCase", testCase);
            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                ValidateSecurityAccess(resource, testCase.ProcessIdentity);

                // The session's resource is stamped as last modifier before the writer persists
                // the test case.
                testCase.LastModifiedUser = resource;
                // Mirrors every initialization variable as a job variable with the same id and
                // value. Capture initialization fills this collection, and the document or folder
                // id is later read back from it by variable id.
                JobVariableCollection testCaseInputVariable = new JobVariableCollection();

                foreach (VariableValue variableValue in testCase.InitializationData.InitializationVariables)
                {
                    testCaseInputVariable.Add(new JobVariable
                    {
                        Id = variableValue.VarId,
                        Value = variableValue.Value
                    });
                }

                // Process variable definitions for the process under test. They are needed both
                // for capture initialization and, further down, to read each Document or Folder
                // variable's XML template value.
                var processVariables = new JobVariableProcessor().GetProcessVariables(testCase.ProcessIdentity);

                JobService jobService = new JobService();

                // The system session is used here instead of the caller's session. The call must
                // come before the upload loop, because that loop reads the document or folder id
                // from testCaseInputVariable.
                jobService.InitializeCaptureVariable(GlobalSettings.SystemSessionId, processVariables, testCaseInputVariable);


                foreach (var variable in testCase.InitializationData.InitializationVariables)
                {
                    // Only Document and Folder variables carry uploaded file content; variables of
                    // every other type are saved exactly as the client sent them.
                    if (variable.VariableType == VariableType.Document || variable.VariableType == VariableType.Folder)
                    {
                        AssetService assetService = new AssetService();

                        // Lists every Data asset in a fixed category. New uploads are added under
                        // the same category id below, so the two literals must stay identical or
                        // old uploads will no longer be found and removed.
                        AssetSummaryCollection assetSummaries = assetService.GetAssetSummaries(sessionId, new CategoryIdentity() { Id = "201F370CA5164F76ADDD8EEEFF666AF7" }, AssetType.Data);
                        if (assetSummaries != null && assetSummaries.Count > 0)
                        {
                            //if already one asset exist for this Test case Id and variable ID with the specific file name then delete that
                            List<AssetSummary> alreadyExistFile = assetSummaries.FindAll(i => i.Identity.Name.ToUpperInvariant().Contains((testCase.TestCaseIdentity.Id + "¬" + variable.VarId + "¬").ToUpperInvariant()));
                            if (alreadyExistFile != null)
                            {
                                // Removes every asset whose name contains "<testCaseId>¬<varId>¬",
                                // compared case-insensitively, so re-saving replaces earlier
                                // uploads instead of piling them up. For example, test case TC1
                                // and variable V2 match an asset named "tc1¬v2¬report.txt".
                                foreach (AssetSummary asset in alreadyExistFile)
                                {
                                    assetService.DeleteAsset(sessionId, asset.Identity);
                                }
                            }
                        }

                        // Continues only when the value is a non-null object array whose invariant
                        // string form is not empty. Each element of the array is expected to be an
                        // object array holding file text at index 0 and a file name at index 1.
                        if (variable.Value != null && !string.IsNullOrEmpty(Convert.ToString(variable.Value, System.Globalization.CultureInfo.InvariantCulture)) && variable.Value is object[])
                        {
                            // Holds the serialized document or folder variable value. When an
                            // array holds several files, the XML built for the last stored file is
                            // the one kept.
                            string encryptedValue = string.Empty;
                            // The array expression is evaluated once before the loop, so setting
                            // variable.Value to null inside the loop does not stop the remaining
                            // elements from being processed.
                            foreach (object originalVal in variable.Value as object[])
                            {
                                object[] fileData = originalVal as object[];

                                // An element that is not an object array clears variable.Value.
                                // This also prevents the final wrapping step below, even when
                                // other elements were stored as assets.
                                if (fileData != null)
                                {
                                    string text = Convert.ToString(fileData[0], System.Globalization.CultureInfo.InvariantCulture);
                                    // The text is encoded as ASCII, so any character outside the
                                    // ASCII range is stored as '?'.
                                    byte[] fileContents = System.Text.Encoding.ASCII.GetBytes(text);
                                    // The asset name is "<testCaseId>¬<varId>¬<fileName>", the
                                    // same prefix the deletion search above looks for. The
                                    // category is set through the object initializer on the
                                    // asset's existing Category instance.
                                    var newAsset = new Asset
                                    {
                                        AssetData = fileContents,
                                        Category = { Id = "201F370CA5164F76ADDD8EEEFF666AF7" },
                                        Identity = new AssetIdentity
                                        {
                                            Name = testCase.TestCaseIdentity.Id + "¬" + variable.VarId + "¬" + Convert.ToString(fileData[1], System.Globalization.CultureInfo.InvariantCulture),
                                            AssetType = AssetType.Data
                                        }
                                    };
                                    AssetIdentity assetIdentity = assetService.AddAsset(sessionId, newAsset);
                                    // When AddAsset returns null, no capture data is recorded for
                                    // this file, but the loop goes on to the next element.
                                    if (assetIdentity != null)
                                    {
                                        // The job variable collection was built from these same
                                        // initialization variables, so a matching entry is
                                        // expected. Its value, as set by capture initialization,
                                        // becomes the document or folder id.
                                        string docId = Convert.ToString(testCaseInputVariable.Find(i => i.Id == variable.VarId).Value, System.Globalization.CultureInfo.InvariantCulture);

                                        CaptureData capturedData = new CaptureData();
                                        // The file bytes are dropped and the stored identity is
                                        // swapped in, so the capture data refers to the saved
                                        // asset without carrying its content a second time.
                                        newAsset.AssetData = null;
                                        newAsset.Identity = assetIdentity;

                                        capturedData.Assets.Add(newAsset);

                                        // The process definition of the variable supplies an XML
                                        // template in its Value. That template is deserialized,
                                        // given the new document or folder id as InstanceId, and
                                        // serialized again.
                                        Variable captureVariable = processVariables.Find(i => i.Identity.Id == variable.VarId);

                                        if (variable.VariableType == VariableType.Document)
                                        {
                                            capturedData.DocumentIdentity = new DocumentIdentity() { DocumentId = docId };
                                            DocumentVariableValue documentVariableValue = XmlConverter.ConvertFromXml(captureVariable.Value.ToString(), typeof(DocumentVariableValue)) as DocumentVariableValue;
                                            documentVariableValue.InstanceId = docId;
                                            encryptedValue = XmlConverter.ConvertToXml(documentVariableValue);
                                        }
                                        else if (variable.VariableType == VariableType.Folder)
                                        {
                                            capturedData.FolderIdentity = new FolderIdentity() { FolderId = docId };

                                            FolderVariableValue folderVariableValue = XmlConverter.ConvertFromXml(captureVariable.Value.ToString(), typeof(FolderVariableValue)) as FolderVariableValue;
                                            folderVariableValue.InstanceId = docId;
                                            encryptedValue = XmlConverter.ConvertToXml(folderVariableValue);
                                        }

                                        // Capture data is created lazily, so a test case without
                                        // file uploads keeps whatever CaptureData value the client
                                        // sent.
                                        if (testCase.InitializationData.CaptureData == null)
                                        {
                                            testCase.InitializationData.CaptureData = new CaptureDataCollection();
                                        }

                                        testCase.InitializationData.CaptureData.Add(capturedData);
                                    }
                                }
                                else
                                {
                                    variable.Value = null;
                                }
                            }
                            // The value becomes a two-element array: the original file array, then
                            // the XML. For example, [["abc","a.txt"]] becomes [[["abc","a.txt"]],
                            // "<xml>"]. A value cleared by an invalid element is left null.
                            if (variable.Value != null)
                            {
                                variable.Value = new object[] { variable.Value, encryptedValue };
                            }
                        }
                    }
                }

                // The writer's returned identity supplies the name used in the audit entry below.
                testCaseIdentity = new ProcessTestWriter().SaveTestCase(testCase);

                AuditExecutor.AddTestScriptAuditLog(AuditEntryType.Script, testCaseIdentity.Name, testCase.ProcessIdentity.Name, resource);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return testCaseIdentity;
        }

        /// <summary>
        /// Returns a test case, loading the parts selected by testCaseOptions. Even this read
        /// requires Update permission on the process ACL. The caller's resource identity is passed
        /// on to the reader, but no per-process access check is made.
        /// </summary>
        public TestCase GetTestCase(string sessionId, TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                              PermissionType.Update);

                return new ProcessTestReader().GetTestCase(testCaseIdentity, testCaseOptions, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Saves a non-empty batch of activity configurations. Access is checked once, using the
        /// process id of the first configuration's node, and then the writer saves the whole
        /// collection.
        /// </summary>
        public void SaveTestActivityConfigurations(string sessionId, TestActivityConfigurationCollection testActivityConfigurations)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testActivityConfigurations", testActivityConfigurations);
                // An empty collection is rejected here, before the first element is read for the
                // access check.
                ArgumentValidator.ValidateCountGreaterThanZero("testActivityConfigurations", testActivityConfigurations.Count);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                // Only the process id is filled in, with no version or name, which is all
                // ValidateSecurityAccess uses to look up the process type, map permission and
                // lock.
                ValidateSecurityAccess(resource, new ProcessIdentity { Id = testActivityConfigurations[0].ProcessNodeIdentity.ProcessId });

                new ProcessTestWriter().SaveTestActivityConfigurations(testActivityConfigurations);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Reads the activity configurations for one node of one test case. It requires Update on
        /// the process ACL, with no per-process check.
        /// </summary>
        public TestActivityConfigurationCollection GetTestActivityConfigurations(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processNodeIdentity", processNodeIdentity);
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                return new ProcessTestReader().GetTestActivityConfigurations(testCaseIdentity, processNodeIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the summaries of every test case in a process's test plan, after the session
        /// passes the process ACL check for Update.
        /// </summary>
        public TestCaseSummaryCollection GetTestPlanSummary(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                return new ProcessTestReader().GetTestPlanSummary(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes a test case. The owning process is looked up from the test case id first, so
        /// that the process access and lock checks run before anything is removed.
        /// </summary>
        public void DeleteTestCase(string sessionId, TestCaseIdentity testCaseIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                // The reader takes a tuple of (test case identity, script step identity). Here
                // only the test case is given, and the script step methods below pass the step
                // instead.
                ProcessIdentity processIdentity = new ProcessTestReader().GetProcessIdentity((testCaseIdentity, null));
                ValidateSecurityAccess(resource, processIdentity);

                new ProcessTestWriter().DeleteTestCase(testCaseIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Builds everything a client needs to set up a test case: the process's input variables,
        /// its server variables and, when the process belongs to a case, the case variables, events
        /// and states. Types that cannot be entered as test input are filtered out of each list.
        /// </summary>
        public ProcessTestInitialization GetProcessTestInitialization(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                ProcessTestInitialization processTest = new ProcessTestInitialization();

                ProcessService processService = new ProcessService();

                // Asks the process service to evaluate XML expressions and XML variables, so that
                // input values arrive already resolved, in JSON format.
                ProcessInitializationOptions processInitializationOptions = new ProcessInitializationOptions
                {
                    EvaluateXmlExpressions = true,
                    EvaluateXmlVariables = true
                };
                ProcessInitialization processInitialization = processService.GetProcessInitialization2(sessionId, processIdentity, processInitializationOptions, DataFormat.Json, true);

                if (processInitialization != null && processInitialization.InputVariables != null && processInitialization.InputVariables.Count > 0)
                {
                    processInitialization.InputVariables.ForEach(variable =>
                    {
                        // TaskAssign, Template, ImageScan and None variables are left out, because
                        // they are not offered as editable test inputs.
                        if (variable.VariableType != VariableType.TaskAssign && variable.VariableType != VariableType.Template && variable.VariableType != VariableType.ImageScan && variable.VariableType != VariableType.None)
                        {
                            processTest.InitializationVariables.Add(new VariableValue
                            {
                                VarId = variable.Id,
                                VariableType = variable.VariableType,
                                Value = variable.Value,
                                DisplayName = variable.DisplayName,
                                VariableDisplayProperties = variable.VariableDisplayProperties
                            });
                        }
                    });
                }

                // A fresh identity carrying only id, version and name is passed to the lookup, so
                // nothing else from the caller's identity reaches it.
                VariableAssociationCollection serverVariableAssociationCollection = new ProcessService().GetAssociatedServerVariables(sessionId, new ProcessIdentity { Id = processIdentity.Id, Version = processIdentity.Version, Name = processIdentity.Name });
                if (serverVariableAssociationCollection.Count > 0)
                {
                    VariableReader variableReader = new VariableReader();
                    VariableCollection serverVariables = new VariableCollection();
                    foreach (var variableAssociation in serverVariableAssociationCollection)
                    {
                        // Each placeholder carries only id, display name and the server as owner.
                        // GetServerVariablesValues fills in type, value and display properties on
                        // these same objects.
                        Variable variable = new Variable();
                        variable.Identity = new VariableIdentity();
                        variable.Identity.Id = variableAssociation.Id;
                        variable.Identity.DisplayName = variableAssociation.Name;
                        variable.Identity.OwnerId = GlobalSettings.ServerId;
                        serverVariables.Add(variable);
                    }

                    variableReader.GetServerVariablesValues(serverVariables);

                    foreach (var currentVariable in serverVariables)
                    {
                        // Uses the same exclusions as for input variables and also drops Global
                        // variables. The FindIndex test keeps only the first variable seen for
                        // each id.
                        if (currentVariable != null && (currentVariable.VariableType != VariableType.TaskAssign && currentVariable.VariableType != VariableType.Template && currentVariable.VariableType != VariableType.ImageScan && currentVariable.VariableType != VariableType.None && currentVariable.VariableType != VariableType.Global) && processTest.ServerVariables.FindIndex(i => i.VarId == currentVariable.Identity.Id) == -1)
                        {
                            processTest.ServerVariables.Add(new VariableValue
                            {
                                VarId = currentVariable.Identity.Id,
                                IsSecure = currentVariable.IsSecure,
                                VariableType = currentVariable.VariableType,
                                Value = currentVariable.Value,
                                DisplayName = currentVariable.Identity.DisplayName,
                                VariableDisplayProperties = currentVariable.VariableDisplayProperties
                            });
                        }
                    }
                }

                // Case data is added last, after input and server variables have been filled.
                PopulateCaseTestInitialization(processIdentity, processTest);

                return processTest;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes one node's configuration from a test case. The access check uses the node's
        /// process id.
        /// </summary>
        public void DeleteTestActivityConfiguration(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testCaseIdentity", testCaseIdentity);
                ArgumentValidator.ValidateForNotNull("processNodeIdentity", processNodeIdentity);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                ValidateSecurityAccess(resource, new ProcessIdentity { Id = processNodeIdentity.ProcessId });

                new ProcessTestWriter().DeleteTestActivityConfiguration(testCaseIdentity, processNodeIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Any valid session may call this, since AclType.Any with PermissionType.None does not
        /// restrict by process ACL. Access is decided by the category check on the filter's
        /// category instead.
        /// </summary>
        public TestSuiteSummaryCollection GetTestSuitesSummary(string sessionId, Model.Processes.Test.TestSuiteFilter testSuiteFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteFilter", testSuiteFilter);

                var resource = new ResourceIdentity();

                resource = SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                new CategoryAccessor().CheckCategoryAccess(testSuiteFilter.Category, resource);

                return new ProcessTestReader().GetTestSuitesSummary(testSuiteFilter, resource);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Public entry for running one script step. ExecuteTestCase also calls it for every step
        /// after job creation, passing the job it already created. For any action other than
        /// Execute_Process, the job is loaded when it is not supplied, and its variables are
        /// reloaded so the step sees their current values.
        /// </summary>
        public TestScriptActionResult ExecuteTestStep(string sessionId, TestInputs testInputs, DataFormat dataFormat, Job createdJob)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testInputs", testInputs);

                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Any, PermissionType.None);
                // Stays null on this path, so activity assertions look up pending activities
                // through ActivityReader instead of evaluation results.
                JobEvaluationResults jobEvaluationResults = null;
                // When called from ExecuteTestCase, the current job id was set to the test case
                // id, so this assignment leaves the identity unchanged.
                testInputs.TestCaseIdentity.Id = testInputs.CurrentJobIdentity.Id;
                if (testInputs.ScriptAction.ActionType != TestActionType.Execute_Process)
                {
                    if(createdJob == null)
                    {
                        var resourceIdentity = new ResourceIdentity
                        {
                            Id = session.ResourceId,
                            Name = session.ResourceName
                        };
                        // Only reached when a client calls the service for a single step without a
                        // job; the job id comes from CurrentJobIdentity.
                        createdJob = TestDebugUtility.ReadJob(testInputs.CurrentJobIdentity.Id, resourceIdentity);
                    }

                    VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();
                    VariableReader variableReader = new VariableReader();

                    // An identity with the job as owner and version 0 selects every variable owned
                    // by the job; the result replaces the job's variable collection.
                    VariableIdentity variableIdentity = new VariableIdentity
                    {
                        OwnerId = createdJob.Id,
                        Version = 0
                    };
                    variableIdentityCollection.Add(variableIdentity);
                    createdJob.JobVariables = new JobVariableCollection(variableReader.GetVariables(variableIdentityCollection, createdJob.ProcessIdentity, false));
                }
                // Process_Instance mode makes InternalExecuteTestStep attach viewer data for the
                // job to the result.
                return InternalExecuteTestStep (session,testInputs, TestDebugMode.Process_Instance, dataFormat, ref createdJob, ref jobEvaluationResults);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Saves a test suite after a category access check, moving it to the next whole version
        /// number first.
        /// </summary>
        public void SaveTestSuite(string sessionId, TestSuite testSuite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuite", testSuite);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                     PermissionType.Update);

                new CategoryAccessor().CheckCategoryAccess(testSuite.CategoryIdentity, resource);

                // For example, version 2.3 becomes 3 and version 2 becomes 3.
                IncrementVersion(testSuite);

                new ProcessTestWriter().SaveTestSuite(testSuite, resource);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }


        /// <summary>
        /// Any valid session can read a suite. ExecuteTestSuite and CancelExecuteTestSuite also
        /// call this method with a session id they have already validated.
        /// </summary>
        public TestSuite GetTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                return new ProcessTestReader().GetTestSuite(testSuiteIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Marks the suite as locked by the caller's resource. The null and empty-id checks run
        /// outside the try block, so their exceptions are not converted into faults.
        /// </summary>
        public void LockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("testSuiteId", testSuiteIdentity.Id);

            try
            {
                ResourceIdentity resource = new ResourceIdentity();

                resource = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Update);

                new ProcessTestWriter().LockTestSuite(testSuiteIdentity, resource);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Releases the suite lock. The force flag is handed to the writer unchanged, and the
        /// writer decides what it overrides.
        /// </summary>
        public void UnlockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity, bool force)
        {
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("testSuiteId", testSuiteIdentity.Id);

            try
            {
                ResourceIdentity resource = new ResourceIdentity();

                resource = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Update);

                new ProcessTestWriter().UnlockTestSuite(testSuiteIdentity, resource, force);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Adds a script step. The owning process is found through the step's test case before the
        /// access check runs.
        /// </summary>
        public ScriptStepIdentity AddScriptStep(string sessionId, ScriptStep scriptStep)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("scriptStep", scriptStep);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);
                ProcessIdentity processIdentity = new ProcessTestReader().GetProcessIdentity((scriptStep.TestCaseIdentity,null));
                ValidateSecurityAccess(resource, processIdentity);

                return new ProcessTestWriter().AddScriptStep(scriptStep, resource);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Updates a script step, after the same process lookup and access check as AddScriptStep.
        /// </summary>
        public void UpdateScriptStep(string sessionId, ScriptStep scriptStep)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("scriptStep", scriptStep);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);

                ProcessIdentity processIdentity = new ProcessTestReader().GetProcessIdentity((scriptStep.TestCaseIdentity, null));
                ValidateSecurityAccess(resource, processIdentity);

                new ProcessTestWriter().UpdateScriptStep(scriptStep, resource);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes a script step. The owning process is resolved from the step identity alone,
        /// because no test case identity is supplied.
        /// </summary>
        public void DeleteScriptStep(string sessionId, ScriptStepIdentity stepIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("stepIdentity", stepIdentity);

                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                  PermissionType.None);

                // Find the process Identity
                ProcessIdentity processIdentity = new ProcessTestReader().GetProcessIdentity((null, stepIdentity));

                ValidateSecurityAccess(resource, processIdentity);

                new ProcessTestWriter().DeleteScriptStep(stepIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Lists the stored versions of a test suite for a session with Update on the process ACL.
        /// </summary>
        public TestSuiteVersionCollection GetTestSuiteVersions(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process,
                                                                      PermissionType.Update);
                return new ProcessTestReader().GetTestSuiteVersions(testSuiteIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Deletes a test suite. The lock check throws when another resource holds the lock, so the
        /// writer is only called once that check passes.
        /// </summary>
        public void DeleteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Update);

                IsTestSuiteLocked(resource, testSuiteIdentity);
                new ProcessTestWriter().DeleteTestSuite(testSuiteIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Copies a test case by loading it with activity configurations, initialization data and
        /// script steps. The loaded copy is renamed to a name unique within the process and saved
        /// as a one-item test plan. The identity returned by the writer is the copy's identity.
        /// </summary>
        public TestCaseIdentity CopyTestCase(string sessionId, TestCaseIdentity testCaseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testCaseIdentity);

            TestCaseIdentity testCaseIdentityCopy = null;

            try
            {
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Process, PermissionType.Update);
                ProcessIdentity processIdentity = new ProcessTestReader().GetProcessIdentity((testCaseIdentity,null));
                ValidateSecurityAccess(resource, processIdentity);

                ProcessTestReader testReader = new ProcessTestReader();

                // The loaded object is changed in place and saved as new. Its stored identity is
                // passed on to the writer, and whatever SaveProcessTestPlan returns is treated as
                // the copy.
                TestCase testCase = testReader.GetTestCase(testCaseIdentity, new TestCaseOptions { GetActivityConfiguration = true, GetInitializationData = true, GetScriptSteps = true }, resource);
                testCase.TestCaseIdentity.Name = testReader.GetUniqueTestCaseName(testCase.TestCaseIdentity, testCase.ProcessIdentity);
                TestCaseCollection testCaseCollection = new TestCaseCollection();
                testCaseCollection.Add(testCase);
                testCaseIdentityCopy = new ProcessTestWriter().SaveProcessTestPlan(testCaseCollection, testCase.ProcessIdentity, resource);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return testCaseIdentityCopy;
        }

        /// <summary>
        /// Runs every process plan of a suite in order and returns one output per process.
        /// Recording first wipes old results and seeds progress rows for all processes. Placeholder
        /// entries named with the localized empty-process label yield an Error output without
        /// running. In recording mode the loop stops after the first process whose plan result is
        /// Failed.
        /// </summary>
        public TestSuiteOutputCollection ExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity, bool recordResult)
        {
            TestSuiteOutputCollection testSuiteOutputResult = new TestSuiteOutputCollection();
            
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

            try
            {
                // A full Session is needed here because InternalExecuteTestPlan takes a Session,
                // not just a resource.
                Session session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Any, PermissionType.None);
                ResourceIdentity resourceIdentity = new ResourceIdentity
                {
                    Id = session.ResourceId,
                    Name = session.ResourceName
                };

                TestCaseCollection testCaseCollection = new TestCaseCollection();
                // The session id passed here is the one SessionValidator may have updated through
                // its ref parameter.
                TestSuite suite = GetTestSuite(sessionId, testSuiteIdentity);
                new CategoryAccessor().CheckCategoryAccess(suite.CategoryIdentity, resourceIdentity);
                // All progress rows are created before any plan runs, and the collected test cases
                // are handed to each plan below. As a result InternalExecuteTestPlan does not wipe
                // and reseed them again.
                if (recordResult)
                {
                    DeleteTestCaseResultForTestSuite(suite, resourceIdentity.Id);
                    InsertTestCaseForTestSuite(suite, resourceIdentity, testCaseCollection);
                }

                foreach (var process in suite.Processes)
                {
                    if (process.Name != Strings.GetString(StringName.s_Labl_lblEmptyProcessName))
                    {
                        TestSuiteOutput testSuiteOutput = new TestSuiteOutput();
                        testSuiteOutput.TestPlanProcessIdentity = process;

                        TestPlanOutputCollection collection = new TestPlanOutputCollection();
                        // Each plan runs with stopOnError set, and in recording mode it receives
                        // only the suite's cases for this process. Because that list is not null,
                        // the recorded branch uses it directly. The unrecorded branch ignores it.
                        collection = InternalExecuteTestPlan(session, process, true, recordResult, testCaseCollection.Where(testCase => testCase.ProcessIdentity.Id == process.Id).ToList());
                        
                        // The last case output stands for the whole plan. For example, outputs
                        // Passed then Error give the process an Error result. An empty collection
                        // falls back to a new TestPlanOutput.
                        var testPlanOutput = collection.Count > 0 ? collection[collection.Count - 1] : new TestPlanOutput();
                        testSuiteOutput.TestPlanResult = testPlanOutput.TestCaseResult;
                        testSuiteOutputResult.Add(testSuiteOutput);
                    }
                    else
                    {
                        TestSuiteOutput testSuiteOutput = new TestSuiteOutput();
                        testSuiteOutput.TestPlanProcessIdentity = process;
                        testSuiteOutput.TestPlanResult = new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = Strings.GetString(StringName.s_Err_emptyProcessTestSuite) };
                        testSuiteOutputResult.Add(testSuiteOutput);
                    }

                    // Only recorded runs stop early. The search covers every output gathered so
                    // far, and only a Failed status stops the loop: a process whose result is
                    // Error lets the next process run.
                    if (recordResult)
                    {
                        //if any of test plan status returns failed, break the loop.
                        if (testSuiteOutputResult.Find(result => result.TestPlanResult.Status == ProcessTestResultStatus.Failed) != null)
                        {
                            break;
                        }
                    }
                } 
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return testSuiteOutputResult;
        }

        /// <summary>
        /// Runs one process's test plan. Passing null for the cases makes the recorded branch wipe
        /// old results, reload the plan and seed progress rows, whatever the value of stopOnError.
        /// </summary>
        public TestPlanOutputCollection ExecuteTestPlan(string sessionId, ProcessIdentity processIdentity, bool stopOnError, bool recordResult)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                var session = SessionValidator.ValidateSession(ref sessionId, false, AclType.Any, PermissionType.None);
                
                return InternalExecuteTestPlan(session, processIdentity, stopOnError, recordResult, null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Returns the recorded results of a plan run for the caller's resource, so each resource
        /// sees only its own runs.
        /// </summary>
        public TestPlanOutputCollection GetExecuteTestPlanResult(string sessionId, ProcessIdentity process)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);

                var resource = SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                return new ProcessTestReader().GetExecuteTestPlanResult(resource.Id, process);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Marks the caller's recorded run of this plan as cancelled. A recorded run checks
        /// IsTestCaseCancelled after each case and returns early once it sees the mark.
        /// </summary>
        public void CancelExecuteTestPlan(string sessionId, ProcessIdentity process)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);

                var resource = SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);
                var testWriter = new ProcessTestWriter();

                testWriter.CancelExecuteTestPlan(resource.Id, process);

            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Condenses each process's recorded case results into one suite output. The first matching
        /// Error result is used as is. Otherwise any Failed gives Failed, all Passed gives Passed,
        /// all Ready gives Ready, and anything else gives Pending. For example, Passed and Pending
        /// give Pending. An empty result list gives Passed, because TrueForAll is true for an empty
        /// list.
        /// </summary>
        public TestSuiteOutputCollection GetExecuteTestSuiteResult(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            TestSuiteOutputCollection testSuiteOutput = new TestSuiteOutputCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                ProcessTestReader testReader = new ProcessTestReader();

                // The suite is read straight from the reader, so no category access check is made
                // on this path.
                var processCollection = testReader.GetTestSuite(testSuiteIdentity).Processes;

                foreach (var process in processCollection)
                {
                    if (process.Name != Strings.GetString(StringName.s_Labl_lblEmptyProcessName))
                    {
                        TestSuiteOutput suiteOutput = new TestSuiteOutput();
                        suiteOutput.TestPlanProcessIdentity = process;

                        TestPlanOutputCollection testCaseResults = testReader.GetExecuteTestPlanResult(resource.Id, process);
                        if (testCaseResults.Where(test => test.TestCaseResult.Status == ProcessTestResultStatus.Error).Count() > 0)
                        {
                            // The first result that is an Error and belongs to this process id is
                            // used, including its error text.
                            var result = testCaseResults.Find(test => test.TestCaseResult.Status == ProcessTestResultStatus.Error && test.TestProcessIdentity.Id == process.Id);
                            suiteOutput.TestPlanResult = result.TestCaseResult;
                        }
                        else if (testCaseResults.Where(test => test.TestCaseResult.Status == ProcessTestResultStatus.Failed).Count() > 0)
                        {
                            suiteOutput.TestPlanResult.Status = ProcessTestResultStatus.Failed;
                        }
                        else if (testCaseResults.TrueForAll(test => test.TestCaseResult.Status == ProcessTestResultStatus.Passed))
                        {
                            suiteOutput.TestPlanResult.Status = ProcessTestResultStatus.Passed;
                        }
                        else if (testCaseResults.TrueForAll(test => test.TestCaseResult.Status == ProcessTestResultStatus.Ready))
                        {
                            suiteOutput.TestPlanResult.Status = ProcessTestResultStatus.Ready;
                        }
                        else
                        {
                            suiteOutput.TestPlanResult.Status = ProcessTestResultStatus.Pending;
                        }
                        testSuiteOutput.Add(suiteOutput);
                    }
                    else
                    {
                        TestSuiteOutput suiteOutput = new TestSuiteOutput();
                        suiteOutput.TestPlanProcessIdentity = process;
                        suiteOutput.TestPlanResult = new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = Strings.GetString(StringName.s_Err_emptyProcessTestSuite) };
                        testSuiteOutput.Add(suiteOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return testSuiteOutput;
        }

        /// <summary>
        /// Marks the caller's run of every real process in the suite as cancelled. Placeholder
        /// entries are skipped because they never ran.
        /// </summary>
        public void CancelExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                var processCollection = GetTestSuite(sessionId, testSuiteIdentity).Processes;

                ProcessTestWriter testWriter = new ProcessTestWriter();
                foreach (var process in processCollection)
                {
                    if (process.Name != Strings.GetString(StringName.s_Labl_lblEmptyProcessName))
                    {
                        testWriter.CancelExecuteTestPlan(resource.Id, process);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Looks up a suite identity from a unique id through the reader, for any valid session.
        /// </summary>
        public TestSuiteIdentity GetTestSuiteToDelete(string sessionId, string uniqueId)
        {
            ArgumentValidator.ValidateForNotNull("testSuiteIdentity", uniqueId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);
                return new ProcessTestReader().GetTestSuiteToDelete(uniqueId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// ExternalDataRetrieval and SystemEvent processes are checked against the System ACL, and
        /// all other process types against the Global ACL. Only the resource id is copied into the
        /// identity handed to SecurityReader.
        /// </summary>
        private PermissionType GetACLPermission(ResourceIdentity resource, ProcessType processType)
        {
            AclType aclType = AclType.Global;

            if (ProcessType.ExternalDataRetrieval == processType || ProcessType.SystemEvent == processType)
            {
                aclType = AclType.System;
            }

            ResourceIdentity ri = new ResourceIdentity();
            ri.Id = resource.Id;

            return new SecurityReader().GetACLPermission(ri, aclType);
        }

        /// <summary>
        /// Adds case variables, events and states when the process map is linked to a case. The
        /// CaseNotAssociatedWithBP error means there is no case link and is swallowed. Any other
        /// UserException is rethrown with throw, which keeps its stack trace, and exceptions of
        /// other types are not caught here.
        /// </summary>
        private void PopulateCaseTestInitialization(ProcessIdentity processIdentity, ProcessTestInitialization processTest)
        {
            CaseIdentity caseIdentity = null;
            try
            {
                caseIdentity = new ProcessReader().GetAssociatedCaseIdAndVersionOfMap(processIdentity);
            }
            catch (UserException e)
            {
                if (e.ErrorCode != ErrorCode.CaseNotAssociatedWithBP)
                {
                    throw;
                }
            }

            // A missing or blank case id skips all case data, so the three case lists stay as they
            // were.
            if (caseIdentity != null && !string.IsNullOrWhiteSpace(caseIdentity.CaseId))
            {
                VariableAssociationCollection variableAssociations = new CaseReader().GetCaseVariableAssociations(processIdentity);

                if (variableAssociations.Count > 0)
                {
                    VariableCollection caseVariables = new VariableCollection();

                    foreach (var variableAssociation in variableAssociations)
                    {
                        // Each placeholder is owned by the case id and version, so the value
                        // lookup below reads case-scoped values.
                        Variable variable = new Variable();
                        variable.Identity.Id = variableAssociation.Identity.Id;
                        variable.Identity.OwnerId = caseIdentity.CaseId;
                        variable.Identity.Version = caseIdentity.Version;
                        caseVariables.AddUniqueVariable(variable);
                    }

                    // The filter is limited to the case's owner id and version, and its process
                    // identity is derived from the case.
                    VariableFilter filter = new VariableFilter();
                    filter.VariableIdentity = new VariableIdentity();
                    filter.VariableIdentity.OwnerId = caseIdentity.CaseId;
                    filter.VariableIdentity.Version = caseIdentity.Version;
                    filter.ProcessIdentity = caseIdentity.ConvertToProcessIdentity();

                    new VariableReader().GetValuesForVariables(filter, caseVariables, false, false, true, true, true, null);

                    // Display properties come from the business process's settings and are written
                    // onto the case variables in place.
                    var businessProcessSettings = new ProcessReader().GetProcessSettings(processIdentity);

                    new ProcessService().GetDisplayPropertiesForVariables(businessProcessSettings, caseVariables);

                    foreach (var variable in caseVariables)
                    {
                        // Uses the same type exclusions as for server variables, Global included,
                        // and skips any id already in the list.
                        if (variable != null && (variable.VariableType != VariableType.TaskAssign && variable.VariableType != VariableType.Template && variable.VariableType != VariableType.ImageScan && variable.VariableType != VariableType.None && variable.VariableType != VariableType.Global) && processTest.CaseVariables.FindIndex(i => i.VarId == variable.Identity.Id) == -1)
                        {
                            processTest.CaseVariables.Add(new VariableValue
                            {
                                VarId = variable.Identity.Id,
                                VariableType = variable.VariableType,
                                Value = variable.Value,
                                DisplayName = variable.Identity.DisplayName,
                                VariableDisplayProperties = variable.VariableDisplayProperties
                            });
                        }
                    }
                }

                // Events are read from the case's process identity, and only their name and scope
                // are kept.
                new ProcessReader()
                    .GetProcessEvents(caseIdentity.ConvertToProcessIdentity())
                    .ForEach(singleEvent => processTest.CaseEvents.Add(new EventIdentity
                    {
                        Name = singleEvent.Name,
                        Scope = singleEvent.Scope
                    }));

                // Only the state identities are copied into the initialization data.
                new CaseReader()
                    .GetCaseStates(caseIdentity.ConvertToProcessIdentity())
                    .ForEach(state => processTest.CaseStates.Add(state.Identity));
            }
        }

        /// <summary>
        /// Drops any fractional part and adds one. For example, 1.0 and 1.7 both become 2.
        /// </summary>
        private void IncrementVersion(TestSuite testSuite)
        {
            ArgumentValidator.ValidateForNotNull("testSuite", testSuite);

          testSuite.TestSuiteIdentity.Version = System.Math.Floor(testSuite.TestSuiteIdentity.Version) + 1;
        }

        /// <summary>
        /// Creates the job a test case runs against. Any job left in edit mode for the same test
        /// case is deleted first. The error whose message equals the ProcessTestCustomMessage text
        /// is ignored; any other failure is rethrown as a fault, which InternalExecuteTestStep
        /// turns into an Error step result.
        /// </summary>
        private Job ExecuteTestStepForJobCreation(Session session, TestInputs testInputs, DataFormat dataFormat)
        {
            ResourceIdentity resource = new ResourceIdentity { Id = session.ResourceId, Name = session.ResourceName };

            #region Delete the existing Job Created by Test Framewo
            try
            {
                new ProcessTestWriter().DeleteProcessTestCaseJobInEditMode(testInputs.TestCaseIdentity);
            }
            catch (Exception ex)
            {
                // The match is made on the message text, not the error code, so the ignored case
                // depends on both messages being built from the same error string.
                if (ex.Message != ErrorStrings.GetErrorString(ErrorCode.ProcessTestCustomMessage))
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex);
                }
            }
            #endregion
            return new TestProcessor().CreateTestJob(testInputs, resource, dataFormat);
        }

        /// <summary>
        /// Runs three checks in order. The caller must have Allow or AllowWithOverride on the ACL
        /// chosen by process type, and the same on the process map. The process must also not be
        /// locked by a different resource. Any other permission value throws PermissionDenied. A
        /// lock held by the caller passes, and resource ids are compared case-insensitively.
        /// </summary>
        private void ValidateSecurityAccess(ResourceIdentity resource, ProcessIdentity processIdentity)
        {
            // The process type is looked up by id only, and it decides between the System and
            // Global ACL.
            ProcessType processType = (ProcessType)new ProcessReader().GetMapProcessType(processIdentity.Id);
            PermissionType pt = GetACLPermission(resource, processType);
            if (pt == PermissionType.Allow || pt == PermissionType.AllowWithOverride)
            {
                PermissionType permissionOnMap = new ProcessReader().GetAccessPermission(processIdentity, resource.Id, AccessType.Map);
                if (permissionOnMap == PermissionType.Allow || permissionOnMap == PermissionType.AllowWithOverride)
                {
                    ResourceIdentity ri = new ProcessReader().IsProcessLocked(processIdentity);

                    if (ri != null && !string.Equals(ri.Id, resource.Id, System.StringComparison.OrdinalIgnoreCase))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProcessIsLockedByAnotherResourceError, null);
                    }
                    //same user..he has already locked the process..ignore this request
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PermissionDenied, null);
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PermissionDenied, null);
            }
        }

        /// <summary>
        /// Throws TestCaseLocked when the suite is locked by a resource other than the caller. A
        /// caller whose resource id equals the literal below is never blocked. The ids are compared
        /// with != here, which is ordinal and case-sensitive.
        /// </summary>
        private void IsTestSuiteLocked(ResourceIdentity resourceIdentity, TestSuiteIdentity testSuiteIdentity)
        {
            ResourceIdentity lockedResourceIdentity = new ProcessTestReader().IsTestSuiteLocked(testSuiteIdentity);

            if (lockedResourceIdentity != null && resourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10" &&
                (lockedResourceIdentity.Id != resourceIdentity.Id))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.TestCaseLocked, null);
            }
        }

        /// <summary>
        /// Runs one step and always returns a result instead of throwing. Execute_Process creates
        /// the job and hands it back through the ref parameter. Assertion checks that the job is
        /// still running and evaluates the assertions. Every other action goes to
        /// ExecuteScriptActions. Any exception becomes an Error output carrying the exception
        /// message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "we should return error not throw")]
        private TestScriptActionResult InternalExecuteTestStep(Session session, TestInputs testInputs, TestDebugMode testDebugMode, DataFormat dataFormat, ref Job createdJob, ref JobEvaluationResults jobEvaluationResults)
        {
            TestScriptActionResult testScriptActionResult = new TestScriptActionResult();
            // Preset to Passed, so a branch that finishes without writing an output, such as job
            // creation, reports success.
            testScriptActionResult.TestScriptActionOutput.TestResult.Status = ProcessTestResultStatus.Passed;

            try
            {
                if (testInputs.ScriptAction.ActionType == TestActionType.Execute_Process)
                {
                    createdJob = ExecuteTestStepForJobCreation(session, testInputs, dataFormat);
                }
                else if (testInputs.ScriptAction.ActionType == TestActionType.Assertion)
                {
                    // A finished job makes ValidateJobStatus throw FinishedJob; the outer catch
                    // turns that into an Error output.
                    ValidateJobStatus(testInputs, createdJob.Status);
                    ExecuteAssertion(testInputs, createdJob, jobEvaluationResults, testScriptActionResult);
                }
                else
                {
                    try
                    {
                        ExecuteScriptActions(session, testInputs, ref createdJob, ref jobEvaluationResults,
                                             testScriptActionResult, dataFormat);
                    }
                    catch (UserException e)
                    {
                        // Exception occurred while performing test operation - Ex - Event state raise with job.state = Finished
                        testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                        {
                            ScriptStepIdentity = testInputs.ScriptStepIdentity,
                            TestResult = new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = e.Message }
                        };
                    }
                }
            }
            catch (Exception e)
            {
                testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                {
                    ScriptStepIdentity = testInputs.ScriptStepIdentity,
                    TestResult = new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = e.Message }
                };
            }
            finally
            {
                // Viewer data is added only in Process_Instance mode and only for a job that has a
                // root job id. It is left out for the first step of ExecuteTestCase, which runs in
                // Test_Framework mode. Later steps of the same case go through ExecuteTestStep,
                // which uses Process_Instance.
                if (testDebugMode == TestDebugMode.Process_Instance && createdJob != null && !string.IsNullOrEmpty(createdJob.RootJobId))
                {
                    testScriptActionResult.ProcessViewerData = TestDebugUtility.GetJobViewerData(session.SessionId, createdJob, dataFormat);
                }
            }
            return testScriptActionResult;
        }

        /// <summary>
        /// Carries out Create_Node, RaiseEvent, ChangeState and UpdateVariable actions against the
        /// test job. A ScriptAssertion is built only so that GetDataOwnerId can resolve the owner
        /// id of the action's data. UserExceptions become an Error output, and all other exceptions
        /// reach InternalExecuteTestStep's catch.
        /// </summary>
        private void ExecuteScriptActions(Session session, TestInputs testInputs, ref Job createdJob, ref JobEvaluationResults jobEvaluationResults, TestScriptActionResult testScriptActionResult, DataFormat dataFormat)
        {
            TestProcessor testProcessor = new TestProcessor();
            JobService jobService = new JobService();

            ValidateJobStatus(testInputs, createdJob.Status);

            ScriptAssertion scriptAssertion = new ScriptAssertion();
            scriptAssertion.ScriptAssertionIdentity = new ScriptIdentity();
            scriptAssertion.ScriptAssertionIdentity.DataOwnerType = testInputs.ScriptAction.ScriptNodeIdentity.DataOwnerType;
            scriptAssertion.ScriptAssertionIdentity.DataOwnerId = testInputs.ScriptAction.ScriptNodeIdentity.DataOwnerId;
            scriptAssertion.ScriptAssertionIdentity.EmbeddedProcessCount = testInputs.ScriptAction.ScriptNodeIdentity.EmbeddedProcessCount;

            // For example, a Server-scoped action targets the server id, and a Process-scoped
            // action with embedded count 1 targets the job id cached under key 1.
            JobIdentity jobIdentity = new JobIdentity { Id = GetDataOwnerId(testInputs, createdJob, scriptAssertion) };

            try
            {
                // A separate if, not part of the chain below, so after ExecuteNode none of the
                // later branches match and the node's own output stands.
                if (testInputs.ScriptAction.ActionType == TestActionType.Create_Node)
                {
                    ValidateJobStatus(testInputs, createdJob.Status);
                    testProcessor.ExecuteNode(testInputs, createdJob, testScriptActionResult, ref jobEvaluationResults, dataFormat);
                }

                if (testInputs.ScriptAction.ActionType == TestActionType.RaiseEvent)
                {
                    EventScriptAction eventScriptAction = testInputs.ScriptAction as EventScriptAction;
                    // The event is raised on the resolved owner with the associated case id and
                    // the literal source "Process Test".
                    JobEvent jobEvent = new JobEvent(jobIdentity, createdJob.AssociatedCaseJob.CaseId, eventScriptAction.EventIdentity, "Process Test");
                    jobService.RaiseEvent(session.SessionId, jobEvent);

                    testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                    {
                        ScriptStepIdentity = testInputs.ScriptStepIdentity,
                        TestResult = new TestResult { Status = ProcessTestResultStatus.Passed }
                    };
                }
                else if (testInputs.ScriptAction.ActionType == TestActionType.ChangeState)
                {
                    StateScriptAction stateScriptAction = testInputs.ScriptAction as StateScriptAction;
                    // The state change is made by state name, with the action's embedded process
                    // count naming the target process.
                    jobService.ChangeJobState(session.SessionId, jobIdentity, stateScriptAction.StateIdentity.Name, true, stateScriptAction.ScriptNodeIdentity.EmbeddedProcessCount);

                    testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                    {
                        ScriptStepIdentity = testInputs.ScriptStepIdentity,
                        TestResult = new TestResult { Status = ProcessTestResultStatus.Passed }
                    };
                }
                else if (testInputs.ScriptAction.ActionType == TestActionType.UpdateVariable)
                {
                    // The variable carries the owner id resolved above. DateTime and
                    // DateTimeWithTimeZone values arrive as JSON date strings and are converted to
                    // DateTime before the update.
                    VariableValueAction stateScriptAction = testInputs.ScriptAction as VariableValueAction;

                    Variable variable = new Variable();
                    variable.Identity = new VariableIdentity();
                    variable.Identity.Id = stateScriptAction.Variable.VarId;
                    variable.Identity.DisplayName = stateScriptAction.Variable.DisplayName;
                    variable.Value = stateScriptAction.Variable.Value;
                    variable.VariableType = stateScriptAction.Variable.VariableType;
                    variable.Identity.OwnerId = jobIdentity.Id;
                    if (variable != null)
                    {
                        if ((variable.VariableType == VariableType.DateTime) || (variable.VariableType == VariableType.DateTimeWithTimeZone))
                        {
                            variable.Value = DateHelper.ConvertJsonDateStringToDateTime(variable.Value.ToString());
                        }
                    }
                    VariableCollection variableCollection = new VariableCollection();
                    variableCollection.Add(variable);
                    // The update is aimed at the created job, with the owner set to the resolved
                    // id and the job variable collection turned off. Its process identity comes
                    // from the job service.
                    VariableFilter variableFilter = new VariableFilter();
                    variableFilter.JobIdentity = createdJob.JobIdentity;
                    variableFilter.VariableIdentity = new VariableIdentity();
                    variableFilter.VariableIdentity.OwnerId = jobIdentity.Id;
                    variableFilter.UseJobVariableCollection = false;
                    variableFilter.ProcessIdentity = jobService.GetJobProcessIdentity2(session.SessionId, createdJob.JobIdentity);
                    jobService.UpdateVariables(session.SessionId, variableFilter, variableCollection);

                    testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                    {
                        ScriptStepIdentity = testInputs.ScriptStepIdentity,
                        TestResult = new TestResult { Status = ProcessTestResultStatus.Passed }
                    };
                }
            }
            catch (UserException ex)
            {
                testScriptActionResult.TestScriptActionOutput = new TestScriptActionOutput
                {
                    ScriptStepIdentity = testInputs.ScriptStepIdentity,
                    TestResult = new TestResult { Status = ProcessTestResultStatus.Error, ErrorText = ex.Message }
                };
            }
        }

        /// <summary>
        /// Server scope uses the server id, and Case scope uses the id of the job's associated
        /// case. Process scope is resolved through JobReader and cached in
        /// testInputs.OwnerIdDictionary, keyed by embedded process count. Because ExecuteTestCase
        /// reuses one TestInputs for every step, a count resolved once is reused for the rest of
        /// that case. Any other scope returns an empty string.
        /// </summary>
        private string GetDataOwnerId(TestInputs testInputs, Job createdJob, ScriptAssertion assertion)
        {
            string dataOwnerId = string.Empty;
            switch (assertion.ScriptAssertionIdentity.DataOwnerType)
            {
                case VariableScope.Server:
                    dataOwnerId = GlobalSettings.ServerId;
                    break;
                case VariableScope.Case:
                    dataOwnerId = createdJob.AssociatedCaseJob.CaseId;
                    break;
                case VariableScope.Process:
                    if (!testInputs.OwnerIdDictionary.ContainsKey(assertion.ScriptAssertionIdentity.EmbeddedProcessCount))
                    {
                        dataOwnerId = new JobReader().GetDataOwnerIdUsingEmbeddedProcessCount(createdJob, assertion.ScriptAssertionIdentity.EmbeddedProcessCount);
                        testInputs.OwnerIdDictionary.Add(assertion.ScriptAssertionIdentity.EmbeddedProcessCount, dataOwnerId);
                    }
                    else
                    {
                        dataOwnerId = testInputs.OwnerIdDictionary[assertion.ScriptAssertionIdentity.EmbeddedProcessCount];
                    }
                    break;
            }
            return dataOwnerId;
        }

        /// <summary>
        /// Evaluates the assertions in order, and each result overwrites the output. The loop stops
        /// at the first result that is not Passed. For example, Passed, Failed, Passed stops after
        /// the second assertion and reports Failed. An empty list leaves the preset Passed, and an
        /// unknown assertion type leaves the previous output in place.
        /// </summary>
        private void ExecuteAssertion(TestInputs testInputs, Job createdJob, JobEvaluationResults jobEvaluationResults, TestScriptActionResult testScriptActionResult)
        {
            ScriptAssertionAction scriptAssertionAction = testInputs.ScriptAction as ScriptAssertionAction;
            TestProcessor testProcessor = new TestProcessor();
            foreach (var assertion in scriptAssertionAction.Assertions)
            {
                string dataOwnerId = GetDataOwnerId(testInputs, createdJob, assertion);
                switch (assertion.AssertionType)
                {
                    case TestAssertionType.VariableValue:
                        testScriptActionResult.TestScriptActionOutput = testProcessor.ExecuteVariableValueAssertion(testInputs, createdJob, dataOwnerId, assertion as VariableScriptAssertion);
                        break;
                    case TestAssertionType.State:
                        testScriptActionResult.TestScriptActionOutput = testProcessor.ExecuteStateAssertion(testInputs, createdJob, dataOwnerId, assertion as StateScriptAssertion);
                        break;
                    case TestAssertionType.Event:
                        testScriptActionResult.TestScriptActionOutput = testProcessor.ExecuteEventAssertion(testInputs, createdJob, dataOwnerId, assertion as EventScriptAssertion);
                        break;
                    case TestAssertionType.ActivityScriptAssertion:
                        LiveActivity testActivity = null;
                        // Pending activities from evaluation results are tried first and matched
                        // on node id and embedded process count. When there are none, the job's
                        // pending activities are read from ActivityReader with the same match.
                        if (jobEvaluationResults != null && jobEvaluationResults.PendingActivities != null && jobEvaluationResults.PendingActivities.Count > 0)
                        {
                            testActivity = jobEvaluationResults.PendingActivities.FirstOrDefault(pendingActivity => pendingActivity.Identity.NodeId == assertion.ScriptAssertionIdentity.NodeId && pendingActivity.Identity.EmbeddedProcessCount == assertion.ScriptAssertionIdentity.EmbeddedProcessCount);
                        }

                        if (testActivity == null)
                        {
                            testActivity = new ActivityReader().GetPendingActivities(createdJob.Id).FirstOrDefault(pendingActivity => pendingActivity.Identity.NodeId == assertion.ScriptAssertionIdentity.NodeId && pendingActivity.Identity.EmbeddedProcessCount == assertion.ScriptAssertionIdentity.EmbeddedProcessCount);
                        }

                        if (testActivity != null)
                        {
                            testScriptActionResult.TestScriptActionOutput = testProcessor.ExecuteActivityAssertion(testInputs, testActivity, assertion as ActivityScriptAssertion, dataOwnerId);
                        }
                        else
                        {
                            // A missing activity throws ActivityNotAvailableForTestPlan, which
                            // InternalExecuteTestStep reports as an Error output.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ActivityNotAvailableForTestPlan, null);
                        }
                        break;
                }

                if (testScriptActionResult.TestScriptActionOutput.TestResult.Status != ProcessTestResultStatus.Passed)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Finished and FinishedWithError jobs accept no more steps. The error carries the step's
        /// order number, read from the reader, for the message.
        /// </summary>
        private void ValidateJobStatus(TestInputs testInputs, JobStatus jobStatus)
        {
            if (jobStatus == JobStatus.FinishedWithError || jobStatus == JobStatus.Finished)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.FinishedJob, null, new ProcessTestReader().GetScriptStepOrder(testInputs.TestCaseIdentity, testInputs.ScriptStepIdentity));
            }
        }

        /// <summary>
        /// Runs one test case and adds exactly one output to the collection. The case's job is
        /// created first, and if that passes, the stored steps run in order from 1 until none is
        /// left or a step ends in Error. The output is the job-creation result, Passed when there
        /// are no steps, or the last executed step's result. Returns true only when stopOnError is
        /// set and that output is Error.
        /// </summary>
        private bool ExecuteTestCase(TestCase testCase, ProcessIdentity processIdentity, Session session, ResourceIdentity resourceIdentity, TestPlanOutputCollection collection, bool stopOnError)
        {
            TestInputs testInputs = new TestInputs();
            Job createdJob = null;
            JobEvaluationResults jobEvaluationResults = null;
            testInputs.TestCaseIdentity = testCase.TestCaseIdentity;
            testInputs.TestInitData = testCase.InitializationData;
            testInputs.ScriptAction = new ScriptAction() { ActionType = TestActionType.Execute_Process };
            testInputs.ScriptAction.ScriptNodeIdentity = new ScriptIdentity() { DataOwnerId = processIdentity.Id, Version = processIdentity.Version };
            testInputs.CurrentJobIdentity = new JobIdentity { Id = testCase.TestCaseIdentity.Id };

            // Document and Folder values stored as a JSON array are reduced to their first element
            // before job creation. For example, '["abc","x"]' becomes "abc".
            foreach (VariableValue variableValue in testInputs.TestInitData.InitializationVariables)
            {
                if (variableValue.Value != null)
                {
                    if (variableValue.VariableType == VariableType.Document || variableValue.VariableType == VariableType.Folder)
                    {
                        string values = Convert.ToString(variableValue.Value, System.Globalization.CultureInfo.InvariantCulture);
                        if (JsonConverter.IsJsonFormat(values))
                        {
                            object[] convertedValue = (object[])JsonSerializer.ConvertFromJson(values, typeof(object[]));
                            if (convertedValue != null)
                            {
                                object[] actualValue = new object[] { convertedValue[0] };
                                variableValue.Value = actualValue[0];
                            }
                        }
                    }
                }
            }

            // The job is created in Test_Framework mode, and the new job comes back through
            // createdJob.
            TestScriptActionResult testScriptActionResult = InternalExecuteTestStep(session, testInputs, TestDebugMode.Test_Framework, DataFormat.Json, ref createdJob, ref jobEvaluationResults);

            TestPlanOutput testPlanCase = new TestPlanOutput();
            testPlanCase.TestCaseIdentity = testCase.TestCaseIdentity;
            testPlanCase.TestCaseResult = new TestResult();
            if (testScriptActionResult.TestScriptActionOutput.TestResult.Status == ProcessTestResultStatus.Passed)
            {
                ScriptStep nextScriptStep = new ScriptStep();
                int scriptStepOrder = 1;
                TestScriptActionResult testActionResult = null;
                
                // Capture data and initialization variables are cleared after job creation, so the
                // step calls below do not carry the initialization payload.
                testInputs.TestInitData.CaptureData = new CaptureDataCollection();
                testInputs.TestInitData.InitializationVariables = new VariableValueCollection();

                while (nextScriptStep != null)
                {
                    // Step orders are read one by one. The first missing order ends the loop, so
                    // orders are expected to run 1, 2, 3 without gaps.
                    nextScriptStep = new ProcessTestReader().GetScriptStepByOrder(testCase.TestCaseIdentity, scriptStepOrder, resourceIdentity);

                    if (nextScriptStep != null)
                    {
                        testInputs.ScriptStepIdentity = nextScriptStep.ScriptStepIdentity;
                        testInputs.ScriptAction = nextScriptStep.ActionData;
                        testInputs.TestCaseIdentity = testCase.TestCaseIdentity;
                        // ExecuteTestStep receives the job by value, so a reassignment inside it
                        // is not seen here, but its reload of the same job's variables is. Each
                        // call starts with fresh, null evaluation results.
                        testActionResult = ExecuteTestStep(session.SessionId, testInputs, DataFormat.Json, createdJob);
                        scriptStepOrder++;

                        // Only Error stops the steps. For example, steps Passed, Failed, Passed
                        // all run, and the last one's Passed becomes the case result.
                        if (testActionResult.TestScriptActionOutput.TestResult.Status == ProcessTestResultStatus.Error)
                        {
                            break;
                        }
                    }
                }
                // The order is still 1 only when no step was found, so the case passes on job
                // creation alone.
                if (scriptStepOrder == 1)
                {
                    //steps are 0 so mark the testcase passed and save data
                    testPlanCase.TestCaseResult.Status = ProcessTestResultStatus.Passed;
                    collection.Add(testPlanCase);
                }
                else
                {
                    testPlanCase.TestCaseResult = testActionResult.TestScriptActionOutput.TestResult;
                    collection.Add(testPlanCase);
                }
            }
            else
            {
                testPlanCase.TestCaseResult = testScriptActionResult.TestScriptActionOutput.TestResult;
                collection.Add(testPlanCase);
            }

            // The collection's last output is the one this call just added, so the check reflects
            // this case's result alone.
            if (stopOnError && collection.Count > 0 &&
                collection[collection.Count - 1].TestCaseResult.Status == ProcessTestResultStatus.Error)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When recordResult is set and stopOnError is false, or testCases is null, this method
        /// discards the caller's testCases and reloads the whole plan, after wiping the old results
        /// and seeding one progress row per case. When stopOnError is true and a non-null testCases
        /// list is passed, the recorded branch walks it directly. The unrecorded branch
        /// ignores testCases altogether and pulls cases one at a time with GetNextProcessTestCase.
        /// </summary>
        private TestPlanOutputCollection InternalExecuteTestPlan(Session session, ProcessIdentity processIdentity, bool stopOnError, bool recordResult, List<TestCase> testCases)
        {
            // Both arguments are checked before anything is deleted or run.
            ArgumentValidator.ValidateForNotNull("session", session);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            var testReader = new ProcessTestReader();
            TestPlanOutputCollection collection = new TestPlanOutputCollection();
            var pendingTestIdCheck = string.Empty;
            var testCase = new TestCase();

            // Only the resource id is set. It keys the progress rows and the per-resource results.
            ResourceIdentity resourceIdentity = new ResourceIdentity { Id = session.ResourceId };

            if (recordResult)
            {
                // delete the existing progress data
                if (!stopOnError || testCases == null)
                {
                    // Old results for this resource and process are wiped before the plan is
                    // reloaded, and then one progress row is added for each case.
                    new ProcessTestWriter().DeleteTestCaseResult(resourceIdentity.Id, processIdentity);

                    testCases = new ProcessTestReader().GetProcessTestPlan(processIdentity, resourceIdentity);
                    foreach (TestCase test in testCases)
                    {
                        new ProcessTestWriter().AddTestCaseProgress(resourceIdentity.Id, processIdentity, test.TestCaseIdentity.Id);
                    }
                }

                // For each case, the status is set to Pending, the case runs, and the status is
                // then set from the case's output. A cancellation seen after a case returns the
                // outputs so far, before that case's final status is written.
                foreach (TestCase test in testCases)
                {
                    new ProcessTestWriter().UpdateTestCaseStatus(session.ResourceId, processIdentity.Id, test.TestCaseIdentity.Id,
                                                 ProcessTestResultStatus.Pending, null);

                    bool stopPreviousTests = ExecuteTestCase(test, processIdentity, session, resourceIdentity, collection, stopOnError);
                    if (new ProcessTestReader().IsTestCaseCancelled(session.ResourceId, processIdentity))
                    {
                        return collection;
                    }

                    // ExecuteTestCase always adds exactly one output, so Last is the output of the
                    // case that just ran.
                    TestResult testResult = collection.Last().TestCaseResult;
                    new ProcessTestWriter().UpdateTestCaseStatus(session.ResourceId, processIdentity.Id, test.TestCaseIdentity.Id,
                                                       testResult.Status, testResult.ErrorText);
                    if (stopPreviousTests)
                    {
                        break;
                    }
                }
            }
            else
            {
                // The unrecorded path asks the reader for one case at a time. pendingTestIdCheck
                // is passed by ref so the reader can carry its position from one call to the next.
                // The loop ends on a null case or when ExecuteTestCase asks to stop.
                do
                {
                    testCase = testReader.GetNextProcessTestCase(processIdentity, ref pendingTestIdCheck);
                    if (testCase != null && ExecuteTestCase(testCase, processIdentity, session, resourceIdentity, collection,
                                                          stopOnError))
                    {
                        break;
                    }

                } while (testCase != null);
            }
            return collection;
        }

        /// <summary>
        /// Wipes this resource's recorded results for every real process in the suite and skips
        /// placeholder entries.
        /// </summary>
        private void DeleteTestCaseResultForTestSuite(TestSuite testSuite, string resourceId)
        {
            ArgumentValidator.ValidateForNotNull("testSuite", testSuite);

            testSuite.Processes.ForEach(process =>
            {
                if (process.Name != Strings.GetString(StringName.s_Labl_lblEmptyProcessName))
                {
                    new ProcessTestWriter().DeleteTestCaseResult(resourceId, process);
                }
            });
        }

        /// <summary>
        /// For every real process, a progress row is added for each plan case and the case is
        /// appended to the shared collection. ExecuteTestSuite later filters that collection by
        /// process id for each plan run.
        /// </summary>
        private void InsertTestCaseForTestSuite(TestSuite testSuite, ResourceIdentity resourceIdentity, TestCaseCollection testCases)
        {
            testSuite.Processes.ForEach(process =>
            {
                if (process.Name != Strings.GetString(StringName.s_Labl_lblEmptyProcessName))
                {
                    var tcCollection = new ProcessTestReader().GetProcessTestPlan(process, resourceIdentity);
                    foreach (TestCase tc in tcCollection)
                    {
                        new ProcessTestWriter().AddTestCaseProgress(resourceIdentity.Id, process, tc.TestCaseIdentity.Id);
                        testCases.Add(tc);
                    }
                }
            });
        }
        #endregion
    }
}
