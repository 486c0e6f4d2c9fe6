using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Processes.Test;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Process test service
    /// </summary>
    public class ProcessTestService
    {
        #region Constructors

        /// <summary>
        /// Stays null unless a binding is supplied; all test-service calls build their factory from
        /// this one value.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Default constructor for process test service
        /// </summary>
        /// <remarks>This constructor will be used when the generic calls on the service methods are made</remarks>
        public ProcessTestService()
        {
            // Every instance applies the security protocol when it is built, before any test call
            // is made.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// All-purpose constructor for process test service
        /// </summary>
        /// <param name="binding">The binding type to use in creating the channel</param>
        /// <remarks>This constructor will allow the caller to specify settings that will 
        /// be used when creating the channel</remarks>
        public ProcessTestService(Binding binding)
        {
            // Same order as the default constructor, so both ways of building the service behave
            // alike.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // Stored by reference and reused for every factory this instance creates.
            this.binding = binding;
        }

        #endregion

        #region Process Test Service

        /// <summary>
        /// Saves a test case to the database
        /// </summary>
        /// <remarks>Calls the IProcessTestService SaveTestCase method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testCase">The test case to save.</param>
        /// <returns>The test case identity</returns>
        [System.Security.SecuritySafeCritical]
        public TestCaseIdentity SaveTestCase(string sessionId, TestCase testCase)
        {
            // Each method below repeats this pattern: assert, make one channel call, then revert
            // in finally. Any new method needs the same wrapping.
            try
            {
                // The assert lets callers without full trust reach the test service, and is
                // limited to this frame until the finally block runs.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // A new factory is created for every call and disposed when the using block ends,
                // so calls from one instance share no channel.
                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The identity returned by the server is what later Get, Copy and Delete calls
                    // use to refer to this test case.
                    return factory.CreateChannel().SaveTestCase(sessionId, testCase);
                }
            }
            finally
            {
                // Always reverted, so a failed save never leaves the assert in place.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a test case from the database
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetTestCase method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testCaseIdentity">The test case identity to use for the call.</param>
        /// <param name="testCaseOptions">The test case options to use for the call.</param>
        /// <returns>The matching test case</returns>
        [System.Security.SecuritySafeCritical]
        public TestCase GetTestCase(string sessionId, TestCaseIdentity testCaseIdentity, TestCaseOptions testCaseOptions)
        {
            try
            {
                // Asserted before the factory is created so that creating it also runs under full
                // trust.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The options object is sent unchanged; how it shapes the returned test case
                    // is decided by the server.
                    return factory.CreateChannel().GetTestCase(sessionId, testCaseIdentity, testCaseOptions);
                }
            }
            finally
            {
                // Removes the assert on both success and failure.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves the collection of test activity configurations
        /// </summary>
        /// <remarks>Calls the IProcessTestService SaveTestActivityConfigurations method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testActivityConfigurations">The collection of test activity configurations</param>
        [System.Security.SecuritySafeCritical]
        public void SaveTestActivityConfigurations(string sessionId, TestActivityConfigurationCollection testActivityConfigurations)
        {
            try
            {
                // Full trust is asserted for this one batch save.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The whole collection is sent in one call, so its items are saved or rejected
                    // together as the server decides.
                    factory.CreateChannel().SaveTestActivityConfigurations(sessionId, testActivityConfigurations);
                }
            }
            finally
            {
                // The revert is in finally because the save can throw from the channel.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the collection of test activity configurations for a test case and process node
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetTestActivityConfigurations method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testCaseIdentity">The test case identity to use for the call.</param>
        /// <param name="processNodeIdentity">The process node identity to use for the call.</param>
        /// <returns>Collection of test activity configurations</returns>
        [System.Security.SecuritySafeCritical]
        public TestActivityConfigurationCollection GetTestActivityConfigurations(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Configurations are selected by both the test case and the process node; both
                    // identities are needed.
                    return factory.CreateChannel().GetTestActivityConfigurations(sessionId, testCaseIdentity, processNodeIdentity);
                }
            }
            finally
            {
                // Reverts full trust whether or not the lookup succeeds.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets data that will be used to initialize a process
        /// this will allow us to show the process initialize dialog for the process we are testing
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetProcessTestInitialization method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="processIdentity">The process identity</param>
        /// <returns>The process initialize dialog, variables and reference data</returns>
        [System.Security.SecuritySafeCritical]
        public ProcessTestInitialization GetProcessTestInitialization(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Needs only the process identity; no test case has to exist yet for this
                    // call.
                    return factory.CreateChannel().GetProcessTestInitialization(sessionId, processIdentity);
                }
            }
            finally
            {
                // Undoes the assert on every exit path.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes an activity configuration for a process node and test case
        /// </summary>
        /// <remarks>Calls the IProcessTestService DeleteTestActivityConfiguration method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testCaseIdentity">The test case identity to use for the call.</param>
        /// <param name="processNodeIdentity">The process node identity to use for the call.</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteTestActivityConfiguration(string sessionId, TestCaseIdentity testCaseIdentity, ProcessNodeIdentity processNodeIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Uses the same test case and node key as GetTestActivityConfigurations, so it
                    // targets the configuration that call returns.
                    factory.CreateChannel().DeleteTestActivityConfiguration(sessionId, testCaseIdentity, processNodeIdentity);
                }
            }
            finally
            {
                // Runs even if the delete fails.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a list of tests for the process/checkpoint test plan
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetTestPlanSummary method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="processIdentity">The process identity to use for the call.</param>
        /// <returns>A collection of test cases</returns>
        [System.Security.SecuritySafeCritical]
        public TestCaseSummaryCollection GetTestPlanSummary(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The plan is looked up by process identity alone, with no filter on the
                    // client.
                    return factory.CreateChannel().GetTestPlanSummary(sessionId, processIdentity);
                }
            }
            finally
            {
                // Reverts the assert whatever the server returns or throws.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a test case
        /// </summary>
        /// <remarks>Calls the IProcessTestService DeleteTestCase method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testCaseIdentity">The test case identity to use for the call.</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteTestCase(string sessionId, TestCaseIdentity testCaseIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Only the test case identity is sent. Configurations saved for the case are
                    // handled by the server, not by this method.
                    factory.CreateChannel().DeleteTestCase(sessionId, testCaseIdentity);
                }
            }
            finally
            {
                // Always removes the assert from this frame.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a list of test suites
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetTestSuitesSummary method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteFilter">The test suite filter to use for the call.</param>
        /// <returns>A collection of test suites</returns>
        [System.Security.SecuritySafeCritical]
        public TestSuiteSummaryCollection GetTestSuitesSummary(string sessionId, TestSuiteFilter testSuiteFilter)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The filter is passed through as given; an empty or null filter is
                    // interpreted by the server.
                    return factory.CreateChannel().GetTestSuitesSummary(sessionId, testSuiteFilter);
                }
            }
            finally
            {
                // Reverted on every path out of the method.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Saves a test suite
        /// </summary>
        /// <remarks>Calls the IProcessTestService SaveTestSuite method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuite">The text suite to use for the call.</param>
        [System.Security.SecuritySafeCritical]
        public void SaveTestSuite(string sessionId, TestSuite testSuite)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Returns nothing, unlike SaveTestCase, so a caller that needs the identity
                    // must already hold it or look it up.
                    factory.CreateChannel().SaveTestSuite(sessionId, testSuite);
                }
            }
            finally
            {
                // Removes the assert even when the save is rejected.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets a test suite
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetTestSuite method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteIdentity">The test suite identity to use for the call.</param>
        /// <returns>Test suite associated with the test suite identity</returns>
        [System.Security.SecuritySafeCritical]
        public TestSuite GetTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The result is read before the factory is disposed.
                    return factory.CreateChannel().GetTestSuite(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                // Reverted whether or not the suite was found.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Locks a test suite from being edited by other users
        /// </summary>
        /// <remarks>Calls the IProcessTestService LockTestSuite method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteIdentity">Text suite identity</param>
        [System.Security.SecuritySafeCritical]
        public void LockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The lock is taken under the session passed in here, so a different session
                    // is a different holder on the server.
                    factory.CreateChannel().LockTestSuite(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                // Reverts even if the lock is refused, so the exception does not carry full trust
                // out.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Unlocks a test suite so that it can be edited by other users
        /// </summary>
        /// <remarks>Calls the IProcessTestService UnlockTestSuite method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteIdentity">The test suite identity to use for the call.</param>
        /// <param name="force">True to force and false otherwise</param>
        [System.Security.SecuritySafeCritical]
        public void UnlockTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity, bool force)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The force flag is passed straight through; this client makes no ownership
                    // check before unlocking.
                    factory.CreateChannel().UnlockTestSuite(sessionId, testSuiteIdentity, force);
                }
            }
            finally
            {
                // Always reverted, whether the unlock succeeds or fails.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes test step
        /// </summary>
        /// <remarks>Calls the IProcessTestService ExecuteTestStep method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testInputs">The test inputs</param>
        /// <returns>The script action result</returns>
        [System.Security.SecuritySafeCritical]
        public TestScriptActionResult ExecuteTestStep(string sessionId, TestInputs testInputs)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // One step per call; running several steps needs one call each, with a new
                    // factory every time.
                    return factory.CreateChannel().ExecuteTestStep(sessionId, testInputs);
                }
            }
            finally
            {
                // Reverts the assert even when the step fails on the server.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a script step
        /// </summary>
        /// <remarks>Calls the IProcessTestService AddScriptStep method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="scriptStep">The script step</param>
        /// <returns>The script step identity</returns>
        [System.Security.SecuritySafeCritical]
        public ScriptStepIdentity AddScriptStep(string sessionId, ScriptStep scriptStep)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The returned identity is the key that DeleteScriptStep expects.
                    return factory.CreateChannel().AddScriptStep(sessionId, scriptStep);
                }
            }
            finally
            {
                // Reverted on every exit path.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates a script step
        /// </summary>
        /// <remarks>Calls the IProcessTestService UpdateScriptStep method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="scriptStep">The script step</param>
        [System.Security.SecuritySafeCritical]
        public void UpdateScriptStep(string sessionId, ScriptStep scriptStep)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Takes the whole step object and returns nothing; the step is matched on the
                    // server.
                    factory.CreateChannel().UpdateScriptStep(sessionId, scriptStep);
                }
            }
            finally
            {
                // Always removes the assert.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a script step
        /// </summary>
        /// <remarks>Calls the IProcessTestService DeleteScriptStep method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="stepIdentity">The script step identity</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteScriptStep(string sessionId, ScriptStepIdentity stepIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // The identity comes from AddScriptStep.
                    factory.CreateChannel().DeleteScriptStep(sessionId, stepIdentity);
                }
            }
            finally
            {
                // Reverts whether or not the delete succeeds.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the collection of test suite versions that have been saved
        /// </summary>
        /// <remarks>Calls the IProcessTestService GetTestSuiteVersions method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteIdentity">The test suite identity to use for the call.</param>
        /// <returns>Collection of test suite versions</returns>
        [System.Security.SecuritySafeCritical]
        public TestSuiteVersionCollection GetTestSuiteVersions(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Lists saved versions by suite identity only.
                    return factory.CreateChannel().GetTestSuiteVersions(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                // Always removes the assert from this frame.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes a test suite
        /// </summary>
        /// <remarks>Calls the IProcessTestService DeleteTestSuite method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteIdentity">The test suite identity to use for the call.</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // No unlock is done first on the client; any lock is handled by the server.
                    factory.CreateChannel().DeleteTestSuite(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                // Runs even when the delete is refused.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Copies a test case
        /// </summary>
        /// <remarks>Calls the IProcessTestService CopyTestCase method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testCaseIdentity">The test case identity to use for the call.</param>
        /// <returns>Test case identity</returns>
        [System.Security.SecuritySafeCritical]
        public TestCaseIdentity CopyTestCase(string sessionId, TestCaseIdentity testCaseIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Returns the copy's new identity, which is a different value from the one
                    // passed in.
                    return factory.CreateChannel().CopyTestCase(sessionId, testCaseIdentity);
                }
            }
            finally
            {
                // Reverted on every path.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes the process test plan
        /// </summary>
        /// <remarks>Calls the IProcessTestService ExecuteTestPlan method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="processIdentity">The process identity to use for the call.</param>
        /// <returns>Collection of test plan outputs</returns>
        [System.Security.SecuritySafeCritical]
        public TestPlanOutputCollection ExecuteTestPlan(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Runs the whole plan in one call, so the call lasts as long as the plan takes
                    // and the assert stays active until it returns.
                    return factory.CreateChannel().ExecuteTestPlan(sessionId, processIdentity);
                }
            }
            finally
            {
                // The revert waits for the run to finish or fail.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Executes a test suite
        /// </summary>
        /// <remarks>Calls the IProcessTestService ExecuteTestSuite method channel service.</remarks>
        /// <param name="sessionId">The session id to use for the call.</param>
        /// <param name="testSuiteIdentity">The test suite identity to use for the call.</param>
        /// <returns>Collection of test suite outputs</returns>
        [System.Security.SecuritySafeCritical]
        public TestSuiteOutputCollection ExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                // Scoped assert, reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IProcessTestService> factory = SdkServicesCommunicator.CreateSdkProcessTestServiceChannelFactory(binding))
                {
                    // Runs the whole suite in one blocking call and returns all outputs together.
                    return factory.CreateChannel().ExecuteTestSuite(sessionId, testSuiteIdentity);
                }
            }
            finally
            {
                // Removes full trust once the suite run returns or throws.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #endregion
    }
}
