/*
 * Connects the task engine to an RPA repository and robot server through the Kapow .NET API. It
 * lists projects and robots, reads robot signatures, and runs robots either synchronously or
 * through an asynchronous handler. Repository calls get their client from GetRepositoryClient, and
 * robot runs build a queued request through InternalExecuteRobot and GetQueuedRequest. Both choose
 * shared-secret authentication when an "OAuthServer" site setting names an OAuth server, and
 * otherwise use management console credentials. Input properties become RPA attributes through
 * AttributeEntrySet and GetAttributeType, and server outputs are grouped by type name in
 * PopupateRobotOutputs. Robot identities hold bare names, and ".robot" is appended again whenever
 * the server is addressed.
 */
namespace DalsaTix.Core.Integration.Zenderex
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.Kapow;
    using DalsaTix.Core.Model.Interfaces.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.QuickRPA;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Server;
    using DalsaTix.Scripting.DotNetAssembly;
    using Com.KapowTech.RoboSuite.Api;
    using Com.KapowTech.RoboSuite.Api.Repository.Construct;
    using Com.KapowTech.RoboSuite.Api.Repository.Engine;
    using GaltarixRpa = Com.KapowTech.RoboSuite.Api;

    /// <summary>
    /// The .NET communicator.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "deals with different rpa classes too")]
    public class KapowDotNetCommunicator : KapowCommunicatorBase, IKapowCommunicator
    {
        /// <summary>
        /// Checks if site is valid.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>
        /// Validation result
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public virtual bool IsValidSite(IntegrationSite site)
        {
            // This check sits outside the try block, so its failure reaches the caller instead of
            // turning into false.
            ArgumentValidator.ValidateForNotNull("site", site);
            bool result = false;
            // Any failure while connecting or listing is passed to ExceptionHandler and turned
            // into false, so callers can use this as a yes/no probe. Such failures include the
            // whitelist check, the credential or OAuth lookup, and network errors.
            try
            {
                RepositoryClient repositoryClient = GetRepositoryClient(site);
                Project[] projects = repositoryClient.GetProjects();

                // A reachable repository that reports zero projects also counts as invalid,
                // because the result stays false.
                if (projects != null && projects.Length > 0)
                {
                    result = true;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Handles GetProjects.
        /// </summary>
        /// <param name="site">Site info.</param>
        /// <returns>Projects.</returns>
        public virtual KapowProjectIdentityCollection GetProjects(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            // Only project names are copied. A null or empty array from the repository yields this
            // empty collection rather than null.
            KapowProjectIdentityCollection collection = new KapowProjectIdentityCollection();
            try
            {
                RepositoryClient repositoryClient = GetRepositoryClient(site);
                Project[] projects = repositoryClient.GetProjects();

                if (projects != null && projects.Length > 0)
                {
                    foreach (Project project in projects)
                    {
                        KapowProjectIdentity kapowProjectIdentity = new KapowProjectIdentity();
                        kapowProjectIdentity.Name = project.Name;
                        collection.Add(kapowProjectIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                // Unlike IsValidSite, failures are handed to ExceptionHandler and then rethrown
                // unchanged, keeping the original stack.
                throw;
            }

            return collection;
        }

        /// <summary>
        /// Get Robots for a Project.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="projectIdentity">Project.</param>
        /// <returns>Robot identity collection.</returns>
        public virtual KapowRobotIdentityCollection GetRobots(IntegrationSite site, KapowProjectIdentity projectIdentity)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            // The name is required because it is sent to the repository as the project key.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentityname", projectIdentity.Name);

            KapowRobotIdentityCollection collection = new KapowRobotIdentityCollection();
            try
            {
                RepositoryClient repositoryClient = GetRepositoryClient(site);
                var robots = repositoryClient.GetRobotsInProject(projectIdentity.Name);

                if (robots != null && robots.Length > 0)
                {
                    foreach (var robot in robots)
                    {
                        KapowRobotIdentity kapowRobotIdentity = new KapowRobotIdentity();
                        // The project name comes from the requested identity, not from the
                        // returned robot. Stored names lack the suffix that GetRobotSignature and
                        // GetQueuedRequest append again, so "Invoice.robot" becomes "Invoice" here
                        // and "Invoice.robot" again there.
                        kapowRobotIdentity.Project.Name = projectIdentity.Name;
                        // The ".robot" text is removed only when it appears at the end of the
                        // name.
                        kapowRobotIdentity.Name = robot.Name.EndsWith(".robot", StringComparison.Ordinal) ? robot.Name.Substring(0, robot.Name.Length - ".robot".Length) : robot.Name;
                        collection.Add(kapowRobotIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return collection;
        }

        /// <summary>
        /// Not available on .NET Client.
        /// </summary>
        /// <param name="site">Server name</param>
        /// <param name="projectIdentity">Project name</param>
        /// <param name="inputTypeName">Input Type name</param>
        /// <returns>Robot identitiy collection</returns>
        public virtual RPARobotSummaryCollection GetQuickRpaRobots(IntegrationSite site, RPAProjectIdentity projectIdentity, string inputTypeName)
        {
            // Throws at once, before any argument is checked, because Quick RPA is not available
            // through this client.
            throw ExceptionHandler.CreateUserException(ErrorCode.FeatureNotAvailableForDotNetClient);
        }

        /// <summary>
        /// Gets Robot Signature.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="projectIdentity">Project.</param>
        /// <param name="robotIdentity">Robot.</param>
        /// <returns>Robot signature.</returns>
        public KapowRobotSignature GetRobotSignature(IntegrationSite site, KapowProjectIdentity projectIdentity, KapowRobotIdentity robotIdentity)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("projectIdentityname", projectIdentity.Name);
            ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("robotIdentityname", robotIdentity.Name);

            // This object is returned even when the server gives no signature; it then has no
            // date, inputs or outputs.
            KapowRobotSignature kapowRobotSignature = new KapowRobotSignature();

            try
            {
                // Replaces the caller's site.IntegrationSiteSettings in place before the client is
                // built. The OAuth lookup in GetRepositoryClient therefore reads the replaced
                // settings, and the caller's object keeps them afterwards.
                site.IntegrationSiteSettings = new KapowIntegrationProxy().GetExternalStorageSiteSettings(site.IntegrationSiteSettings);
                var client = GetRepositoryClient(site);
                // The suffix is re-added because identities hold bare robot names (see GetRobots).
                var robotFullName = robotIdentity.Name + ".robot";
                RobotSignature robotSignature = client.GetRobotSignature(projectIdentity.Name, robotFullName);

                if (robotSignature != null)
                {
                    kapowRobotSignature.LastModifiedDate = robotSignature.LastModified;
                    if (robotSignature.InputObjects != null && robotSignature.InputObjects.Length > 0)
                    {
                        // Each input variable becomes one KapowRobotInput. Its properties carry
                        // each attribute's type name and name but no values, since a signature
                        // only describes shape.
                        foreach (InputObject inputObject in robotSignature.InputObjects)
                        {
                            KapowRobotInput kapowRobotInput = new KapowRobotInput();
                            kapowRobotInput.Name = inputObject.VariableName;
                            kapowRobotInput.KapowComplexType = inputObject.TypeName;
                            if (inputObject.Attributes != null && inputObject.Attributes.Length > 0)
                            {
                                foreach (InputAttribute attribute in inputObject.Attributes)
                                {
                                    KapowRobotProperty kapowRobotProperty = new KapowRobotProperty();
                                    kapowRobotProperty.KapowType = attribute.Type.Name;
                                    kapowRobotProperty.Name = attribute.Name;
                                    kapowRobotInput.Properties.Add(kapowRobotProperty);
                                }
                            }

                            kapowRobotSignature.Inputs.Add(kapowRobotInput);
                        }
                    }

                    if (robotSignature.ReturnedTypes != null && robotSignature.ReturnedTypes.Length > 0)
                    {
                        foreach (Com.KapowTech.RoboSuite.Api.Repository.Construct.Type type in robotSignature.ReturnedTypes)
                        {
                            KapowRobotOutput kapowRobotOutput = new KapowRobotOutput();
                            kapowRobotOutput.KapowComplexType = type.TypeName;

                            // Each returned type gets at most one instance: a property collection
                            // listing attribute names and types without values. A type with no
                            // attributes is still added, but with no instances. Real outputs from
                            // PopupateRobotOutputs use the same shape, with values filled in.
                            if (type.Attributes != null && type.Attributes.Length > 0)
                            {
                                KapowRobotPropertyCollection kapowRobotPropertyCollection = new KapowRobotPropertyCollection();

                                foreach (Com.KapowTech.RoboSuite.Api.Repository.Construct.Attribute attribute in type.Attributes)
                                {
                                    KapowRobotProperty kapowRobotProperty = new KapowRobotProperty();
                                    kapowRobotProperty.KapowType = attribute.Type.Name;
                                    kapowRobotProperty.Name = attribute.Name;
                                    kapowRobotPropertyCollection.Add(kapowRobotProperty);
                                }

                                kapowRobotOutput.Instances.Add(kapowRobotPropertyCollection);
                            }

                            kapowRobotSignature.Outputs.Add(kapowRobotOutput);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return kapowRobotSignature;
        }

        /// <summary>
        /// Not available on .NET Client.
        /// </summary>
        /// <param name="site">Site</param>
        /// <param name="projectIdentity">Project</param>
        /// <param name="robotIdentity">Robot</param>
        /// <param name="processInputDataObject">Input Data Object</param>
        /// <param name="multipleItemsReturned">Determines if multiple items are returned from Robot</param>
        /// <returns>Quick RPA Robot Signature</returns>
        public RPARobotSignature GetQuickRpaRobotSignature(IntegrationSite site, RPAProjectIdentity projectIdentity, RPARobotIdentity robotIdentity, ProcessDataObjectItem processInputDataObject, bool multipleItemsReturned)
        {
            // Like the other Quick RPA members, this throws the feature-not-available user
            // exception without using its arguments.
            throw ExceptionHandler.CreateUserException(ErrorCode.FeatureNotAvailableForDotNetClient);
        }

        /// <summary>
        /// Not available on .NET Client.
        /// </summary>
        /// <param name="robotSettings">Robot settings</param>
        /// <returns>Success or errors</returns>
        public string ExecuteRPANode(RPARobotSettings robotSettings)
        {
            // RPA node execution is not supported here either, so this throws immediately.
            throw ExceptionHandler.CreateUserException(ErrorCode.FeatureNotAvailableForDotNetClient);
        }

        /// <summary>
        /// Executes kapow robot.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <param name="robotIdentity">The kapow robot identity.</param>
        /// <param name="robotInputCollection">The robot input collection.</param>
        /// <returns>Kapow robot output collection.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Is required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for Port")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        public KapowRobotOutputCollection ExecuteRobot(IntegrationSite site, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection)
        {
            KapowRobotOutputCollection kapowRobotOutputCollection = new KapowRobotOutputCollection();

            try
            {
                QueuedRequest request;
                // InternalExecuteRobot validates the arguments, builds the queued request with the
                // cache timeout and fills its input variables.
                InternalExecuteRobot(site, robotIdentity, robotInputCollection, out request);

                // Runs the robot synchronously and waits for the full result before mapping
                // outputs.
                ExecutionResult result = request.Execute();

                // Server errors are joined by CRLF, then execution errors are appended with no
                // separator between the two groups. One server error "a" and one execution error
                // "b" give the message "ab".
                if (result.ExecutionErrors.Count > 0 || result.ServerErrors.Count > 0)
                {
                    throw new UserException(string.Join("\r\n", result.ServerErrors.Select(x => x.ErrorMessage)) + string.Join("\r\n", result.ExecutionErrors.Select(x => x.ErrorMessage)));
                }

                // Outputs are mapped only when neither error list has entries.
                kapowRobotOutputCollection = PopupateRobotOutputs(result.OutputObjects);
            }
            catch (Exception exception)
            {
                // Every exception, including the UserException built above, is converted by
                // ProcessExceptionAsFault, and the exception it returns is what gets thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return kapowRobotOutputCollection;
        }

        /// <summary>
        /// Executes kapow robot 2.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <param name="robotIdentity">The kapow robot identity.</param>
        /// <param name="robotInputCollection">The robot input collection.</param>
        /// <param name="queueTimeout">Queue Timeout</param>
        /// <param name="queuePriority">Queue Priority</param>
        /// <param name="kapowRobotSignature">Robot Signature</param>
        /// <param name="assemblyOutputHandler">Assembly Output Handler</param>
        /// <param name="robotHandler">Robot Assemled Code Handler</param>
        /// <param name="controllerHandler">Controller Handler</param>
        /// <param name="methodParameters">Method Parameters</param>
        /// <returns>Kapow robot output collection.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Is required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for Port")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        public KapowRobotOutputCollection ExecuteRobot3(IntegrationSite site, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection, int queueTimeout, int queuePriority, KapowRobotSignature kapowRobotSignature, object assemblyOutputHandler, object robotHandler, object controllerHandler, AssemblyMethodParameters methodParameters)
        {
            KapowRobotOutputCollection kapowRobotOutputCollection = new KapowRobotOutputCollection();

            try
            {
                QueuedRequest request;
                InternalExecuteRobot(site, robotIdentity, robotInputCollection, out request);

                // These settings are applied after InternalExecuteRobot, so queueTimeout replaces
                // the cache timeout set there. The priority integer is cast straight to
                // QueuedRequestPriority with no range check.
                request.StopRobotOnApiException = true;
                request.Timeout = queueTimeout;
                request.Priority = (QueuedRequestPriority)queuePriority;

                // The handler bundles MapOutputObjects as a RobotOutputHandler together with the
                // caller's handlers, signature and method parameters. Output objects therefore
                // pass through MapOutputObjects, which converts them and forwards them to
                // assemblyOutputHandler.
                ZenderexAsynchronousHandler handler = new ZenderexAsynchronousHandler(
                    new RobotOutputHandler(this.MapOutputObjects),
                    assemblyOutputHandler,
                    kapowRobotSignature,
                    robotHandler,
                    controllerHandler,
                    methodParameters);

                request.Execute(handler, null);
            }
            catch (Exception exception)
            {
                // Unlike ExecuteRobot, failures here are handed to ExceptionHandler and rethrown
                // as they are, not converted to a fault.
                ExceptionHandler.ProcessException(exception);
                throw;
            }

            // This is the empty collection created at the top; mapped outputs reach the caller
            // only through the handler chain.
            return kapowRobotOutputCollection;
        }

        /// <summary>
        /// Map output objects from RoboServer to Task Engine objects.
        /// </summary>
        /// <param name="objects">The output Objects.</param>
        /// <param name="assemblyOutputHandler">Assembly output handler.</param>
        /// <param name="signature">Robot Signature.</param>
        /// <param name="robotAssembledCodeHandler">Robot Handler.</param>
        /// <param name="controllerHandler">Control Handler.</param>
        /// <param name="methodParameters">Method parameter.</param>
        /// <param name="errorMessage">Error Message for RoboServer change.</param>
        /// <returns>Output collection for robots</returns>
        public KapowRobotOutputCollection MapOutputObjects(List<OutputObject> objects, object assemblyOutputHandler, object signature, object robotAssembledCodeHandler, object controllerHandler, AssemblyMethodParameters methodParameters, string errorMessage)
        {
            ArgumentValidator.ValidateForNotNull("objects", objects);
            // assemblyOutputHandler must be a KapowDelegates.AssemblyOutputHandler and signature a
            // KapowRobotSignature, or the casts below throw InvalidCastException. The handler
            // receives the mapped outputs, the error message and itself as an argument.
            KapowRobotOutputCollection kapowRobotOutputCollection = PopupateRobotOutputs(objects);

            ((KapowDelegates.AssemblyOutputHandler)assemblyOutputHandler)(
                kapowRobotOutputCollection,
                (KapowRobotSignature)signature,
                assemblyOutputHandler,
                robotAssembledCodeHandler,
                controllerHandler,
                methodParameters,
                errorMessage);

            // The same collection passed to the handler is returned, so the handler sees exactly
            // what the caller gets.
            return kapowRobotOutputCollection;
        }

        /// <summary>
        /// Not available on .NET Client.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>Identity Collection.</returns>
        public virtual RPAProjectIdentityCollection GetQuickRPAProjects(IntegrationSite site)
        {
            // Quick RPA project listing is not available through this client and always throws.
            throw ExceptionHandler.CreateUserException(ErrorCode.FeatureNotAvailableForDotNetClient);
        }

        /// <summary>
        /// Populates the robot output.
        /// </summary>
        /// <param name="outputObjects">The output objects.</param>
        /// <returns>Kapow robot output collection.</returns>
        private KapowRobotOutputCollection PopupateRobotOutputs(IEnumerable<OutputObject> outputObjects)
        {
            // Groups outputs by RpaObject.TypeName in first-seen order. Objects typed A, B, A give
            // two outputs: A with two instances and B with one. stringCollection records the type
            // names already emitted.
            KapowRobotOutputCollection kapowRobotOutputCollection = new KapowRobotOutputCollection();
            StringCollection stringCollection = new StringCollection();
            foreach (var outputObject in outputObjects)
            {
                // This filter is built for every object but is used only when the object's type
                // name appears for the first time.
                IEnumerable<OutputObject> outputObjectEnum = outputObjects.Where(x => x.RpaObject.TypeName == outputObject.RpaObject.TypeName);
                // A null from Find means the type name has not been recorded yet, so a new output
                // is started for it.
                if (stringCollection.Find(delegate(string x) { return x == outputObject.RpaObject.TypeName; }) == null)
                {
                    stringCollection.Add(outputObject.RpaObject.TypeName);
                    KapowRobotOutput kapowRobotOutput = new KapowRobotOutput();
                    kapowRobotOutput.KapowComplexType = outputObject.RpaObject.TypeName;

                    // Each object of the type becomes one instance, in input order. Count and
                    // ElementAt re-run the Where filter on each pass.
                    for (int z = 0; z < outputObjectEnum.Count(); z++)
                    {
                        var o = outputObjectEnum.Select(x => x).ElementAt(z);
                        KapowRobotPropertyCollection kapowRobotPropertyCollection = new KapowRobotPropertyCollection();

                        // Attribute values are copied as given, with no conversion of the server's
                        // value objects.
                        foreach (var attr in o.RpaObject.Attributes)
                        {
                            KapowRobotProperty kapowRobotProperty = new KapowRobotProperty();
                            kapowRobotProperty.KapowType = attr.Value.Type.Name;
                            kapowRobotProperty.Name = attr.Value.Name;
                            kapowRobotProperty.Value = attr.Value.Value;
                            kapowRobotPropertyCollection.Add(kapowRobotProperty);
                        }

                        kapowRobotOutput.Instances.Add(kapowRobotPropertyCollection);
                    }

                    kapowRobotOutputCollection.Add(kapowRobotOutput);
                }
            }

            return kapowRobotOutputCollection;
        }

        /// <summary>
        /// This function sets an attribute entry based up its type.
        /// </summary>
        /// <param name="inputObject">The input object.</param>
        /// <param name="kapowRobotProperty">The kapow robot property.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is simple switch case")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void AttributeEntrySet(ref RpaObject inputObject, KapowRobotProperty kapowRobotProperty)
        {
            // Type names are matched after invariant lower-casing, so "Short Text" matches "short
            // text". Names not listed fall to default, and the property is then silently left off
            // the input object.
            switch (kapowRobotProperty.KapowType.ToLower(CultureInfo.InvariantCulture))
            {
                case "character":
                    // A character property is always sent as CHARACTER, whatever the .NET type of
                    // its value, unlike the generic branch below.
                    inputObject.Attributes[kapowRobotProperty.Name] = new RpaObject.Attribute(kapowRobotProperty.Name, AttributeType.CHARACTER, kapowRobotProperty.Value);
                    break;
                case "binary":
                case "pdf":
                case "image":
                case "excel":
                    // Stream or string values become Binary. Any other value leaves binary null,
                    // and GetAttributeType(null) then returns TEXT, so the attribute is set as
                    // TEXT with a null value.
                    Binary binary = null;

                    if (kapowRobotProperty.Value is Stream)
                    {
                        binary = new Binary((Stream)kapowRobotProperty.Value);
                    }
                    else if (kapowRobotProperty.Value is string)
                    {
                        binary = new Binary((string)kapowRobotProperty.Value);
                    }

                    inputObject.Attributes[kapowRobotProperty.Name] = new RpaObject.Attribute(kapowRobotProperty.Name, this.GetAttributeType(binary), binary);
                    break;

                case "long text":
                case "refindkey":
                case "shorttext":
                case "number":
                case "xml":
                case "integer":
                case "boolean":
                case "country":
                case "date":
                case "html":
                case "json":
                case "currency":
                case "language":
                case "longtext":
                case "password":
                case "properties":
                case "refind key":
                case "short text":
                    // The attribute type comes from the value's runtime type, not the declared
                    // Kapow type. A "number" property holding a string is sent as TEXT, and one
                    // holding an Int32 throws in GetAttributeType.
                    inputObject.Attributes[kapowRobotProperty.Name] = new RpaObject.Attribute(kapowRobotProperty.Name, this.GetAttributeType(kapowRobotProperty.Value), kapowRobotProperty.Value);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// This function performs a type casting into the types known to the Robot.
        /// The .NET types are altered into Robootics Atributes types.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>Attribute type.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        private AttributeType GetAttributeType(object value)
        {
            // A null value is sent as TEXT rather than rejected.
            if (value == null)
            {
                return AttributeType.TEXT;
            }

            // Binary is tested by type before the name switch, so attachment values always map to
            // BINARY.
            if (value is Binary)
            {
                return AttributeType.BINARY;
            }

            // Matching uses the runtime type's simple name, so only these exact types pass. A long
            // gives INTEGER, but an int, float or decimal reaches default and throws a user
            // exception.
            switch (value.GetType().Name.ToLowerInvariant())
            {
                case "string":
                    return AttributeType.TEXT;
                case "int64":
                    return AttributeType.INTEGER;
                case "double":
                    return AttributeType.NUMBER;
                case "datetime":
                    return AttributeType.DATE;
                case "boolean":
                    return AttributeType.BOOLEAN;
                case "char":
                    return AttributeType.CHARACTER;
                default:
                    throw ExceptionHandler.CreateUserException(ErrorCode.ErrorMessageTypeOfSuppliedParameterIsIncorrect);
            }
        }

        /// <summary>
        /// Gets Repository Client.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <returns>Repository Client.</returns>
        private RepositoryClient GetRepositoryClient(IntegrationSite site)
        {
            // Trailing whitespace is removed first, then backslashes, then slashes. A value ending
            // in a slash and a space loses both, but a value ending in a backslash followed by a
            // slash loses only the slash. The trimmed URL builds the client, while the whitelist
            // check below uses the stored value.
            string webServiceUrl = site.WebServiceUrl;
            webServiceUrl = webServiceUrl.TrimEnd();
            webServiceUrl = webServiceUrl.TrimEnd('\\');
            webServiceUrl = webServiceUrl.TrimEnd('/');

            if (!string.IsNullOrEmpty(site.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
            }

            // A site setting named "OAuthServer" with a non-empty value selects shared-secret
            // authentication. Its value is the name of the OAuth server looked up through the core
            // service.
            IntegrationSiteSetting oAuthDataSource = site.IntegrationSiteSettings.Find(x => x.Name == "OAuthServer");

            if (oAuthDataSource != null && !string.IsNullOrEmpty(oAuthDataSource.Value))
            {
                // The channel factory is disposed when the block exits, after the client has been
                // built from the OAuth server's client id and secret.
                using (CoreServiceChannelFactory<IOAuthServerService> channel = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    OAuthServer authDataSource = channel.CreateChannel().GetOAuthServer(GlobalSettings.SystemSessionId, new OAuthServerIdentity() { Name = oAuthDataSource.Value }, true);
                    return GaltarixRpa.Ext.RepositoryClient.WithSharedSecret(webServiceUrl, authDataSource.Settings.ClientId, authDataSource.Settings.ClientSecret);
                }
            }
            else
            {
                // Without an OAuth server setting, the management console credentials from the
                // base class supply the user name and password.
                System.Net.NetworkCredential networkCredential = this.GetManagementConsoleCredentials(site);
                return GaltarixRpa.Ext.RepositoryClient.WithCredentials(webServiceUrl, networkCredential.UserName, networkCredential.Password);
            }
        }

        /// <summary>
        /// Gets Queued Request.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="robotIdentity">Robot.</param>
        /// <returns>Queued Request.</returns>
        private QueuedRequest GetQueuedRequest(IntegrationSite site, KapowRobotIdentity robotIdentity)
        {
            // Makes the same authentication choice as GetRepositoryClient, but passes
            // site.WebServiceUrl untrimmed. The robot is addressed by its project name and by its
            // bare name plus ".robot".
            if (!string.IsNullOrEmpty(site.WebServiceUrl))
            {
                WhitelistValidator.ValidateForServiceUrlWhitelist(site.WebServiceUrl);
            }

            IntegrationSiteSetting oAuthDataSource = site.IntegrationSiteSettings.Find(x => x.Name == "OAuthServer");

            if (oAuthDataSource != null && !string.IsNullOrEmpty(oAuthDataSource.Value))
            {
                using (CoreServiceChannelFactory<IOAuthServerService> channel = CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    OAuthServer authDataSource = channel.CreateChannel().GetOAuthServer(GlobalSettings.SystemSessionId, new OAuthServerIdentity() { Name = oAuthDataSource.Value }, true);
                    return GaltarixRpa.Ext.QueuedRequest.WithSharedSecret(site.WebServiceUrl, robotIdentity.Project.Name, robotIdentity.Name + ".robot", authDataSource.Settings.ClientId, authDataSource.Settings.ClientSecret);
                }
            }
            else
            {
                System.Net.NetworkCredential networkCredential = this.GetManagementConsoleCredentials(site);
                return GaltarixRpa.Ext.QueuedRequest.WithCredentials(site.WebServiceUrl, robotIdentity.Project.Name, robotIdentity.Name + ".robot", networkCredential.UserName, networkCredential.Password);
            }
        }

        /// <summary>
        /// Executes a robot input.
        /// </summary>
        /// <param name="site">The Site.</param>
        /// <param name="robotIdentity">The robot identity.</param>
        /// <param name="robotInputCollection">The robot inputs.</param>
        /// <param name="request">Queued request object.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void InternalExecuteRobot(IntegrationSite site, KapowRobotIdentity robotIdentity, KapowRobotInputCollection robotInputCollection, out QueuedRequest request)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
            ArgumentValidator.ValidateForNotNull("robotInputCollection", robotInputCollection);

            request = GetQueuedRequest(site, robotIdentity);
            // The checked cast throws OverflowException if the setting exceeds the int range.
            // ExecuteRobot3 later overwrites this timeout with its own value.
            request.Timeout = checked((int)ApplicationSettings.RobotCacheTimeoutInSeconds);

            // Each input becomes one input variable named after the input, and its properties are
            // set on it as attributes.
            foreach (KapowRobotInput kapowRobotInput in robotInputCollection)
            {
                RpaObject inputObject = request.CreateInputVariable(kapowRobotInput.Name);
                foreach (KapowRobotProperty kapowRobotProperty in kapowRobotInput.Properties)
                {
                    // Non-null values are always set. A null value throws only when its KTA type
                    // marks SQL null; any other null property is skipped and leaves the attribute
                    // unset.
                    if (kapowRobotProperty.Value != null)
                    {
                        this.AttributeEntrySet(ref inputObject, kapowRobotProperty);
                    }
                    else if (kapowRobotProperty.KapowKTAType == (int)KtaSqlDataTypes.KtaSqlNull)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.HandleRobotNullParameterNotSupportedException);
                    }
                }
            }
        }

        /// <summary>
        /// Attribute Handler.
        /// </summary>
        /// <param name="objects">Robot objects.</param>
        /// <param name="assemblyOutputHandler">Output handler.</param>
        /// <param name="signature">Signature.</param>
        /// <param name="robotAssembledCodeHandler">Attribute Handler.</param>
        /// <param name="controllerHandler">Control Handler.</param>
        /// <param name="methodParameters">Method parameters.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>Output object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is valid")]
        [CLSCompliant(false)]
        public delegate KapowRobotOutputCollection RobotOutputHandler(List<OutputObject> objects, object assemblyOutputHandler, object signature, object robotAssembledCodeHandler, object controllerHandler, AssemblyMethodParameters methodParameters, string errorMessage);
    }
}
