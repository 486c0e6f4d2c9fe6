/*
 * Forwards the SDK server operations for packages, loops, email, SLA statuses, job-schedule locks,
 * calculation nodes, localisation strings, work-allocation rule import and RESTful web services to
 * a core service. Each method checks its required arguments where it has any, opens a new channel
 * factory in a using block, creates a proxy, converts SDK model objects to core model objects,
 * makes a single core call and, where there is a result, converts it back into a new SDK object.
 * Each method builds and disposes its own factory, so nothing here links one call to the next and
 * no call order is needed. Every exception, argument checks included, is replaced by the one that
 * ExceptionHandler.ProcessExceptionAsFault returns.
 */
namespace Agility.Sdk.Services
{
    using System;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using Agility.Sdk.Model.Calculations;
    using Agility.Sdk.Model.Email;
    using Agility.Sdk.Model.JobSchedulers;
    using Agility.Sdk.Model.Package;
    using Agility.Sdk.Model.References.WebServices;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Server;
    using Agility.Sdk.Model.Variables;
    using Agility.Sdk.Model.WorkAllocation;
    using Variables = DalsaTix.Core.Model.Variables;
    using WorkAllocation = DalsaTix.Core.Model.WorkAllocation;

    /// <summary>
    /// The ServerService Class.
    /// </summary>
    public partial class ServerService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IServerService
    {
        /// <summary>
        /// Exports the package.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="options">The export options.</param>
        /// <returns>Byte Array.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public byte[] ExportPackage(string sessionId, PackageExportOptions options)
        {
            // Declared outside the try so it can be returned after the using block; the compiler
            // treats it as assigned there because the catch block always throws.
            byte[] packageDataInBytes;

            try
            {
                // Only options is checked and sessionId is passed on as given; the check sits
                // inside the try, so a null options reaches the caller through the same fault
                // conversion as a failed service call.
                ArgumentValidator.ValidateForNotNull("PackageExportOptions", options);

                // IServerService here resolves to the imported core service interface, not the SDK
                // interface this class implements, so the proxy takes and returns core model
                // types; the factory is disposed when the block ends, so the proxy is used only
                // inside it.
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The core proxy accepts only the core options type, so the SDK options are
                    // converted first.
                    DalsaTix.Core.Model.Package.PackageExportOptions coreOptions = options.ConvertToCoreModel();
                    packageDataInBytes = proxy.ExportPackage(sessionId, coreOptions);
                }
            }            
            catch (Exception ex)
            {
                // The caught exception is not rethrown as is; the exception returned by
                // ProcessExceptionAsFault is thrown in its place, for every failure in the try
                // block.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Reached only when the core call returned, and the core call's array is handed back
            // without further processing.
            return packageDataInBytes;
        }

        /// <summary>
        /// Exports the package.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="options">The export options.</param>
        /// <returns>Byte Array.</returns>
        public byte[] ExportPackage2(string sessionId, PackageExportOptions2 options)
        {
            try
            {
                // A null options throws here and goes through the fault conversion below like any
                // other failure.
                ArgumentValidator.ValidateForNotNull("PackageExportOptions", options);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The cast makes the options go through the PackageExportOptions conversion,
                    // so this overload and ExportPackage end in the same core ExportPackage
                    // operation with the same core options type.
                    DalsaTix.Core.Model.Package.PackageExportOptions coreOptions = ((PackageExportOptions)options).ConvertToCoreModel();
                    // Returning from inside the using block still disposes the factory before the
                    // bytes reach the caller.
                    return proxy.ExportPackage(sessionId, coreOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="importParameter">The import parameter.</param>
        public void ImportPackage(ImportPackageParameter importParameter)
        {
            try
            {
                // A null importParameter is rejected here, before any channel is opened.
                ArgumentValidator.ValidateForNotNull("PackageExportOptions", importParameter);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The parameter is converted to its core form because the proxy accepts only
                    // core model objects.
                    DalsaTix.Core.Model.Package.ImportPackageParameter coreImportPackageParameter = importParameter.ConvertToCoreModel();

                    // The core ImportPackage takes no session ID and returns nothing, so only the
                    // converted parameter is sent and the method ends once the call completes.
                    proxy.ImportPackage(coreImportPackageParameter);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="packageData">The byte array of the package.</param>
        /// <param name="importOptions">Package Import Options.</param>
        /// <returns>ImportPackageResult.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public Sdk.Model.Package.ImportPackageResult ImportPackage2(string sessionId, byte[] packageData, PackageImportOptions2 importOptions)
        {
            // Created before the call so that, when no exception is thrown, the caller receives
            // this instance after the core result has been converted into it.
            Sdk.Model.Package.ImportPackageResult result = new Sdk.Model.Package.ImportPackageResult();

            try
            {
                // Both the package bytes and the options are required; sessionId is not checked
                // and is forwarded as given.
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The cast selects the PackageImportOptions conversion, producing the core
                    // import options that ImportPackage2 on the proxy expects.
                    DalsaTix.Core.Model.Package.PackageImportOptions coreImportOptions = ((PackageImportOptions)importOptions).ConvertToCoreModel();
                    DalsaTix.Core.Model.Package.ImportPackageResult coreResult = proxy.ImportPackage2(sessionId, packageData, coreImportOptions);
                    // The core result is converted into the SDK result created above, which is
                    // what the method returns.
                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the package information.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="packageData">The byte array of the package.</param>
        /// <returns>PackageInformation.</returns>
        public Sdk.Model.Package.PackageInformation GetPackageInformation(string sessionId, byte[] packageData)
        {
            // No argument is checked in this method, so a null or empty packageData goes to the
            // core service unchanged and the outcome depends on that service.
            Sdk.Model.Package.PackageInformation result = new Sdk.Model.Package.PackageInformation();

            try
            {
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The core information is converted into the result object created above.
                    DalsaTix.Core.Model.Package.PackageInformation packageInformation = proxy.GetPackageInformation(sessionId, packageData);
                    result.ConvertFromCoreModel(packageInformation);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the package information.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="packageData">The byte array of the package.</param>
        /// <param name="isLegacy">Identifies whether the byte array of the package to be determined as Legacy or not.</param>
        /// <returns>PackageInformation.</returns>
        public Sdk.Model.Package.PackageInformation2 GetPackageInformation2(string sessionId, byte[] packageData, bool isLegacy)
        {
            // The SDK PackageInformation2 is created here, but the core call returns the core
            // PackageInformation type.
            Sdk.Model.Package.PackageInformation2 result = new Sdk.Model.Package.PackageInformation2();

            try
            {
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // isLegacy is only forwarded; the cast on the next line makes the result take
                    // the core information through the conversion defined for PackageInformation.
                    DalsaTix.Core.Model.Package.PackageInformation packageInformation = proxy.GetPackageInformation2(sessionId, packageData, isLegacy);
                    ((Sdk.Model.Package.PackageInformation)result).ConvertFromCoreModel(packageInformation);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Execute a loop (via a script) over a given set of column value mappings.
        /// The given array and mappings will be used to populate new values for the
        /// mapped C# or Xml script variables, and the SDK service will then be called
        /// to execute each iteration of the loop.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="complexVariableValue">ComplexVariable value.</param>
        /// <param name="numberOfColumns">NumberOfColumns value.</param>
        /// <param name="startIndex">The start index value.</param>
        /// <param name="varMembers">Variable Members collection.</param>
        /// <returns>LoopOutput.</returns>
        public LoopOutput ExecuteLoop(string sessionId, object complexVariableValue, int numberOfColumns, double startIndex, ComplexVarColumnMappingCollection varMembers)
        {
            // The output object exists from the start and is returned once the core output has
            // been converted into it.
            LoopOutput result = new Sdk.Model.Server.LoopOutput();

            try
            {
                // Only varMembers is required; complexVariableValue is passed as an object, null
                // included, without inspection.
                ArgumentValidator.ValidateForNotNull("varMembers", varMembers);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The core collection is created empty here and given as the target to
                    // ConvertCollectionToCoreModel on the next line.
                    Variables.ComplexVarColumnMappingCollection coreVarMembers = new DalsaTix.Core.Model.Variables.ComplexVarColumnMappingCollection();
                    varMembers.ConvertCollectionToCoreModel(coreVarMembers);
                    // Convert.ToInt32 rounds to the nearest integer with ties going to the even
                    // value: 2.6 gives 3, 2.5 gives 2 and 3.5 gives 4; NaN or a value beyond the
                    // Int32 range throws OverflowException, which the catch turns into a fault.
                    int sIndex = Convert.ToInt32(startIndex);

                    // numberOfColumns is forwarded unchanged alongside the rounded start index and
                    // the converted mappings.
                    DalsaTix.Core.Model.Server.LoopOutput loopOutput = proxy.ExecuteLoop(sessionId, complexVariableValue, numberOfColumns, sIndex, coreVarMembers);
                    result.ConvertFromCoreModel(loopOutput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Executes a loop.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="loopInput">The loop input.</param>
        /// <returns>LoopOutput.</returns>
        public LoopOutput ExecuteLoop2(string sessionId, LoopInput loopInput)
        {
            LoopOutput result = new Sdk.Model.Server.LoopOutput();

            try
            {
                // A null loopInput throws here, inside the try, so the caller sees it as a fault.
                ArgumentValidator.ValidateForNotNull("loopInput", loopInput);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.LoopInput coreLoopInput = new DalsaTix.Core.Model.Server.LoopInput();
                    coreLoopInput = loopInput.ConvertToCoreModel();

                    // The converted loop input is sent with the session ID, and the core output is
                    // converted into the result created at the top.
                    DalsaTix.Core.Model.Server.LoopOutput loopOutput = proxy.ExecuteLoop2(sessionId, coreLoopInput);
                    result.ConvertFromCoreModel(loopOutput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="emailInfo">The email info.</param>
        /// <param name="smtpServerName">SMTP server name.</param>
        public void SendEmail(string sessionId, EmailInfo emailInfo, string smtpServerName)
        {
            try
            {
                // Only emailInfo is checked; sessionId and smtpServerName are forwarded as given.
                ArgumentValidator.ValidateForNotNull("emailInfo", emailInfo);

                // Email and RESTful calls go to the server integration service, so this factory
                // comes from CreateCoreServerIntegrationServiceChannelFactory rather than the
                // server service factory the other methods use.
                using (CoreServiceChannelFactory<IServerIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory())
                {
                    IServerIntegrationService proxy = channelFactory.CreateChannel();
                    // The SDK email info is converted before sending because the proxy takes the
                    // core EmailInfo type.
                    DalsaTix.Core.Model.Email.EmailInfo coreEmailInfo = emailInfo.ConvertToCoreModel();
                    proxy.SendEmail(sessionId, coreEmailInfo, smtpServerName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="emailInfo">The email info.</param>
        /// <param name="smtpServerName">SMTP server name.</param>
        /// <param name="inputVariables">The input variables.</param>
        public void SendEmail3(string sessionId, EmailInfo3 emailInfo, string smtpServerName, InputVariableCollection inputVariables)
        {
            try
            {
                // Only emailInfo is required; inputVariables may be null.
                ArgumentValidator.ValidateForNotNull("emailInfo", emailInfo);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory())
                {
                    IServerIntegrationService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Email.EmailInfo coreEmailInfo = emailInfo.ConvertToCoreModel();

                    // Variables are applied only when at least one is given; with a null or empty
                    // collection the email info is sent exactly as converted.
                    if (inputVariables != null && inputVariables.Count > 0)
                    {
                        // The variables are converted once and the same core collection is used
                        // for both subject and body.
                        var coreInputVariables = inputVariables.ConvertToVariableCoreModel();
                        // Subject and body are handled independently; if either one or its
                        // RuleInputs is null, that part is skipped and left as converted.
                        if (coreEmailInfo.Subject != null && coreEmailInfo.Subject.RuleInputs != null)
                        {
                            coreEmailInfo.Subject.RuleInputs.UpdateFromVariables(coreInputVariables);
                        }

                        if (coreEmailInfo.Body != null && coreEmailInfo.Body.RuleInputs != null)
                        {
                            coreEmailInfo.Body.RuleInputs.UpdateFromVariables(coreInputVariables);
                        }
                    }

                    // The same core SendEmail call as SendEmail is used, so the variable values
                    // must already be applied to the core email info before this line.
                    proxy.SendEmail(sessionId, coreEmailInfo, smtpServerName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="emailInfo">The email info.</param>
        public void SendEmail2(string sessionId, EmailInfo2 emailInfo)
        {
            try
            {
                // Unlike SendEmail and SendEmail3, this method checks the message contents itself:
                // FromField, Subject and Body must be non-empty strings.
                ArgumentValidator.ValidateForNotNull("emailInfo", emailInfo);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FromField", emailInfo.FromField);
                // ToField is checked for null before its Count is read on the next line; reversing
                // the two would throw a NullReferenceException instead of the validation error.
                ArgumentValidator.ValidateForNotNull("ToField", emailInfo.ToField);
                // A ToField with zero entries is rejected, so the core is only called with at
                // least one recipient.
                ArgumentValidator.ValidateCountGreaterThanZero("ToField", emailInfo.ToField.Count);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Subject", emailInfo.Subject);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Body", emailInfo.Body);

                using (CoreServiceChannelFactory<IServerIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory())
                {
                    IServerIntegrationService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Email.EmailInfo coreEmailInfo = emailInfo.ConvertToCoreModel();
                    // No SMTP server name is taken from the caller; an empty string is passed to
                    // the core SendEmail.
                    proxy.SendEmail(sessionId, coreEmailInfo, string.Empty);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the SLA statuses.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <returns>SLAStatusCollection.</returns>
        public SLAStatusCollection GetSLAStatuses(string sessionId)
        {
            // Created before the call so that an empty collection, not null, is returned when the
            // core service returns null.
            SLAStatusCollection slaStatuses = new SLAStatusCollection();

            try
            {
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.SLAStatusCollection coreSLAStatuses = proxy.GetSLAStatuses(sessionId);
                    // The conversion runs only for a non-null core collection; otherwise the empty
                    // collection created above is returned.
                    if (coreSLAStatuses != null)
                    {
                        slaStatuses.ConvertFromCoreModel(coreSLAStatuses);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return slaStatuses;
        }

        /// <summary>
        /// Determines whether [is job schedule locked] [the specified session identifier].
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="scheduleIdentity">The schedule identity.</param>
        /// <returns>ResourceIdentity.</returns>
        public ResourceIdentity IsJobScheduleLocked(string sessionId, JobScheduleIdentity scheduleIdentity)
        {
            // Stays null unless the core service returns a resource identity, so callers must
            // handle a null result.
            ResourceIdentity resourceIdentity = null;

            try
            {
                // A null scheduleIdentity is rejected before the channel is opened.
                ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.JobSchedulers.JobScheduleIdentity coreScheduleIdentity = scheduleIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = proxy.IsJobScheduleLocked(sessionId, coreScheduleIdentity);
                    // A null core identity leaves the method returning null; only a non-null one
                    // is converted into a new SDK ResourceIdentity.
                    if (coreResourceIdentity != null)
                    {
                        resourceIdentity = new ResourceIdentity();
                        resourceIdentity.ConvertFromCoreModel(coreResourceIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Execute calculation node.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="calculationNode">the calculation node.</param>
        /// <returns><see cref="OutputVariableCollection"/></returns>
        public OutputVariableCollection ExecuteCalculationNode(string sessionId, CalculationNode calculationNode)
        {
            // Created up front and returned once the core variables have been converted into it.
            OutputVariableCollection resultVariables = new OutputVariableCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("calculationNode", calculationNode);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // The calculation node is converted to its core form, and the core service
                    // returns a core VariableCollection for it.
                    DalsaTix.Core.Model.Calculations.CalculationNode coreCalculationNode = calculationNode.ConvertToCoreModel();
                    Variables.VariableCollection coreResultVariables = proxy.ExecuteCalculationNode(sessionId, coreCalculationNode);
                    // The core variable collection is converted into the SDK output collection
                    // that the method returns.
                    resultVariables.ConvertFromVariableCoreModel(coreResultVariables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultVariables;
        }

        /// <summary>
        /// Validate calculation node.
        /// </summary>
        /// <param name="sessionId">User session id.</param>
        /// <param name="calculationNode">the calculation node.</param>
        /// <returns><see cref="ConditionValidationResult"/></returns>
        public ConditionValidationResult ValidateCalculationNode(string sessionId, CalculationNode calculationNode)
        {
            // The result starts as invalid with an empty error message before the core result is
            // converted into it.
            ConditionValidationResult result = new ConditionValidationResult();
            result.IsValid = false;
            result.ErrorMessage = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("calculationNode", calculationNode);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Calculations.CalculationNode coreCalculationNode = calculationNode.ConvertToCoreModel();
                    // The core validation result for the converted node is converted into the
                    // result prepared above.
                    Variables.ConditionValidationResult coreConditionValidationResult = proxy.ValidateCalculationNode(sessionId, coreCalculationNode);
                    result.ConvertFromCoreModel(coreConditionValidationResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the localisation strings.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="localisationIdentity">The localisation identity.</param>
        /// <returns>LocalisationStringsCollection.</returns>
        public LocalisationStringsCollection GetLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity)
        {
            // The returned collection is created here and receives the converted core strings.
            LocalisationStringsCollection localisationStrings = new LocalisationStringsCollection();

            try
            {
                // A null localisationIdentity is rejected; sessionId is forwarded as given.
                ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.LocalisationIdentity coreLocalisationIdentity = localisationIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Server.LocalisationStringsCollection coreLocalisationStrings = proxy.GetLocalisationStrings(sessionId, coreLocalisationIdentity);
                    // The core strings are converted into the SDK collection created at the top of
                    // the method.
                    localisationStrings.ConvertFromCoreModel(coreLocalisationStrings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return localisationStrings;
        }

        /// <summary>
        /// Saves the localisation strings.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="localisationIdentity">The localisation identity.</param>
        /// <param name="localisationStrings">The localisation strings.</param>
        public void SaveLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity, LocalisationStringsCollection localisationStrings)
        {
            try
            {
                // Both the identity and the strings collection are required before anything is
                // sent.
                ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
                ArgumentValidator.ValidateForNotNull("localisationStrings", localisationStrings);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Server.LocalisationIdentity coreLocalisationIdentity = localisationIdentity.ConvertToCoreModel();
                    // The core collection is created empty and given as the target to
                    // ConvertCollectionToCoreModel on the next line.
                    DalsaTix.Core.Model.Server.LocalisationStringsCollection coreLocalisationStrings = new DalsaTix.Core.Model.Server.LocalisationStringsCollection();
                    localisationStrings.ConvertCollectionToCoreModel(coreLocalisationStrings);
                    // The session ID, converted identity and filled core collection are sent in
                    // one call; the method returns nothing.
                    proxy.SaveLocalisationStrings(sessionId, coreLocalisationIdentity, coreLocalisationStrings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves the localisation strings.
        /// </summary>
        /// <param name="sessionId">User Session ID.</param>
        /// <param name="localisationIdentity">The localisation identity.</param>
        /// <param name="localisationStrings">The localisation strings.</param>
        public void SaveLocalisationStrings2(string sessionId, LocalisationIdentity2 localisationIdentity, LocalisationStringsCollection localisationStrings)
        {
            try
            {
                // Same checks as SaveLocalisationStrings: both the identity and the strings
                // collection must be non-null.
                ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);
                ArgumentValidator.ValidateForNotNull("localisationStrings", localisationStrings);

                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    // LocalisationIdentity2 converts to the same core LocalisationIdentity type,
                    // so this overload ends in the same core SaveLocalisationStrings call as the
                    // first one.
                    DalsaTix.Core.Model.Server.LocalisationIdentity coreLocalisationIdentity = localisationIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Server.LocalisationStringsCollection coreLocalisationStrings = new DalsaTix.Core.Model.Server.LocalisationStringsCollection();
                    localisationStrings.ConvertCollectionToCoreModel(coreLocalisationStrings);
                    proxy.SaveLocalisationStrings(sessionId, coreLocalisationIdentity, coreLocalisationStrings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports the given work-allocation rules through the core service, passing overwrite
        /// through unchanged, and returns null when the core reports no errors; otherwise it
        /// returns the core errors converted into an SDK collection.
        /// </summary>
        public WorkAllocationRuleImportErrorCollection ImportWorkAllocationRules(string sessionId, ExportedWorkAllocationRuleCollection workAllocationRulesToImport, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRulesToImport", workAllocationRulesToImport);

                // Stays null unless the core returns at least one error, so a null result means
                // the core returned a null or empty collection.
                WorkAllocationRuleImportErrorCollection result = null;
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();

                    // The core rule collection is created empty and given as the target to
                    // ConvertCollectionToCoreModel.
                    var workAllocationRuleCollectionInCore = new WorkAllocation.ExportedWorkAllocationRuleCollection();

                    workAllocationRulesToImport.ConvertCollectionToCoreModel(workAllocationRuleCollectionInCore);

                    var workAllocationRuleCollectionInCoreResult = proxy.ImportWorkAllocationRules(sessionId, workAllocationRuleCollectionInCore, overwrite);

                    // Both a null and an empty core result leave the result null; only a non-empty
                    // one is converted.
                    if (workAllocationRuleCollectionInCoreResult != null && workAllocationRuleCollectionInCoreResult.Count > 0)
                    {
                        result = new WorkAllocationRuleImportErrorCollection();
                        result.ConvertFromCoreModel(workAllocationRuleCollectionInCoreResult);
                    }
                }
                // Returned from inside the try after the using block has disposed the factory.
                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Executes the rest full web service.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="restfulService">The restful service.</param>
        /// <param name="inputs">The inputs.</param>
        /// <param name="expressions">The expressions.</param>
        /// <returns>The output.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public RestfulServiceOutput ExecuteRestfulWebService(string sessionId, RestfulService restfulService, RestfulServiceInputCollection inputs, RestfulServiceExpressionCollection expressions)
        {
            try
            {
                // Only restfulService is required; inputs and expressions may be null.
                ArgumentValidator.ValidateForNotNull("restfulService", restfulService);

                RestfulServiceOutput result = null;
                using (CoreServiceChannelFactory<IServerIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    var coreRestfulService = restfulService.ConvertToCoreModel();
                    // The core input collection is always created, so the core service receives an
                    // empty collection rather than null when no inputs are given.
                    var coreInputs = new DalsaTix.Core.Model.References.WebServices.RestfulWebServiceInputCollection();
                    if (inputs != null)
                    {
                        inputs.ConvertCollectionToCoreModel(coreInputs);
                    }

                    // As with the inputs, a null expressions argument leads to an empty core
                    // collection being sent.
                    var coreExpressions = new DalsaTix.Core.Model.References.WebServices.RestfulServiceExpressionCollection();

                    if (expressions != null)
                    {
                        expressions.ConvertCollectionToCoreModel(coreExpressions);
                    }

                    // The converted service, inputs and expressions go to the integration service
                    // in a single call.
                    var coreOutput = proxy.ExecuteRestfulWebService(sessionId, coreRestfulService, coreInputs, coreExpressions);

                    // A null core output leaves the result null; otherwise it is converted into a
                    // new RestfulServiceOutput.
                    if (coreOutput != null)
                    {
                        result = new RestfulServiceOutput();
                        result.ConvertFromCoreModel(coreOutput);
                    }
                }

                // The caller receives null whenever the core service returned no output.
                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Executes the rest full web service.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="restfulServiceInput">The restful service input data.</param>
        /// <returns>The output data.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public RestfulServiceOutputData ExecuteRestfulWebService2(string sessionId, RestfulServiceInputData restfulServiceInput)
        {
            try
            {
                // A null restfulServiceInput is rejected; sessionId is forwarded as given.
                ArgumentValidator.ValidateForNotNull("restfulServiceInput", restfulServiceInput);

                RestfulServiceOutputData result = null;
                using (CoreServiceChannelFactory<IServerIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory())
                {
                    var proxy = channelFactory.CreateChannel();
                    // The whole input is converted in one step because this core operation takes a
                    // single input object.
                    var coreRestfulServiceInput = restfulServiceInput.ConvertToCoreModel();
                    var coreOutput = proxy.ExecuteRestfulWebService2(sessionId, coreRestfulServiceInput);

                    // Only a non-null core output is converted; otherwise the method returns null.
                    if (coreOutput != null)
                    {
                        result = new RestfulServiceOutputData();
                        result.ConvertFromCoreModel(coreOutput);
                    }
                }

                // Returned after the factory is disposed, as either null or the converted output
                // data.
                return result;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
}
