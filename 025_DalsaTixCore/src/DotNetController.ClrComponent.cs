/*
 * Runs external .NET components, web service proxies and scripts. ExecuteClrComponent3 delegates
 * to ExecuteClrComponent2. That method may first swap a robot type for a generated robot assembly,
 * resolve web service proxy details and decrypt a RESTful certificate password. It then turns the
 * parameter-mapping XML plus the raw inputs into an input array, calls InternalExecuteClrComponent
 * and rebuilds the outputs from the same mapping. InternalExecuteClrComponent chooses between
 * SafeAssemblyExecutor and ExecuteInParentDomain, and its finally block clears the
 * assemblyFullPath and contextScope fields it shares with the rest of the partial class.
 * CreateObject builds a WCF channel from a proxy DLL, and ExecuteScript compiles or reuses a
 * script assembly before running it.
 */
namespace DalsaTix.Core
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.Xml;
    using System.Xml.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Integration.Factories;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.Kapow;
    using DalsaTix.Core.Model.Integration.Restful;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Interfaces.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.References;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Model;
    using DalsaTix.Scripting;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.ScriptAssembly;
    using DalsaTix.Scripting.Utilities;
    using Model.Integration.Restful;

    using DataOutputParameter = System.Data.OleDb.OleDbParameter;
    using DataSet = System.Data.DataSet;
    using DateTime = System.DateTime;

    /// <summary>
    /// Dot Net Controller.
    /// </summary>
    public partial class DotNetController
    {
        #region WCF external call

        /// <summary>
        /// Execute CLR Component - 3.
        /// </summary>
        /// <param name="useDefaultProxy">Default proxy required value.</param>
        /// <param name="clrCompleteReferenceType">Reference type.</param>
        /// <param name="clrCompId">CLR id.</param>
        /// <param name="clrTypeId">Type id.</param>
        /// <param name="clrMethodId">Method id.</param>
        /// <param name="parameterMappingXml">Parameter Mapping XML.</param>
        /// <param name="duplicateMethodNo">Duplicate method number.</param>
        /// <param name="propertyInfo">Property Info.</param>
        /// <param name="generateOutputsAs2DArray">Indicates if outputs should be generated as a 2D Array.</param>
        /// <param name="clrCompInputs">Inputs.</param>
        /// <param name="clrCompOutputs">Returns the outputs.</param>
        /// <param name="expectedDurationInSeconds">Expected duration in seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void ExecuteClrComponent3(
            bool useDefaultProxy,
            short clrCompleteReferenceType,
            string clrCompId,
            string clrTypeId,
            string clrMethodId,
            string parameterMappingXml,
            short duplicateMethodNo,
            short propertyInfo,
            bool generateOutputsAs2DArray,
            object clrCompInputs,
            ref object clrCompOutputs,
            int expectedDurationInSeconds)
        {
            // Does all of the execution work; this method only post-processes whatever
            // ExecuteClrComponent2 leaves in clrCompOutputs.
            ExecuteClrComponent2(
                useDefaultProxy,
                clrCompleteReferenceType,
                clrCompId,
                clrTypeId,
                clrMethodId,
                parameterMappingXml,
                duplicateMethodNo,
                propertyInfo,
                clrCompInputs,
                ref clrCompOutputs,
                expectedDurationInSeconds);

            // Outputs are reshaped only when a mapping was supplied, because without one
            // ExecuteClrComponent2 hands back the component's raw output rather than an array of
            // formulated output parameters.
            if (!string.IsNullOrEmpty(parameterMappingXml))
            {
                if (generateOutputsAs2DArray)
                {
                    // ConvertOuputsIfRequired receives the object array built from the formulated
                    // output parameters, and its result replaces the outputs seen by the caller.
                    clrCompOutputs = this.ConvertOuputsIfRequired(clrCompOutputs);
                }
            }
        }

        #region Robot Parameters Processing

        /// <summary>
        /// Resolves the generated robot assembly path for a robot class. It reads the site and
        /// project names from the "robotSettings" parameter of the mapping XML, loads the
        /// integration site from the core integration service, and picks the communication type
        /// from the site's settings. It then asks the matching communicator for the robot signature
        /// and assembly path. The path is written to robotAssemblyPath only at the end, and an
        /// empty mapping or one with no params returns early and leaves it unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        public void GenerateRobotAssemblyIfRequired(string paramsMappingXML, string className, ref string robotAssemblyPath)
        {
            // Captured before any parsing; it is only used for the GetIntegrationSite call below.
            string sessionId = GlobalSettings.SystemSessionId;
            IntegrationSite integrationSite = null;
            IntegrationSiteIdentity integrationSiteIdentity = new IntegrationSiteIdentity();
            KapowProjectIdentity projectIdentity = new KapowProjectIdentity();
            KapowRobotIdentity robotIdentity = new KapowRobotIdentity();
            // Default used when the site's communication-type setting is missing or its value is
            // null.
            KapowCommunicationType communicationType = KapowCommunicationType.ActiveXQuick;

            Model.DotNetController.parameters robotSettings = null;

            if (!string.IsNullOrEmpty(paramsMappingXML))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Model.DotNetController.parameters));
                using (StringReader sr = new StringReader(paramsMappingXML))
                {
                    // XmlResolver is cleared so the reader fetches no external DTDs or entities
                    // while deserializing.
                    XmlTextReader reader = new XmlTextReader(sr);
                    reader.XmlResolver = null;
                    robotSettings = (Model.DotNetController.parameters)serializer.Deserialize(reader);
                }
            }

            // Covers an empty mapping string, where robotSettings stays null, and a parameters
            // element with no param children; in both cases nothing is resolved and the caller
            // keeps its original component id.
            if (robotSettings == null || robotSettings.param == null || robotSettings.param.Count == 0)
            {
                return;
            }

            // Only the first param named "robotSettings" is read; the break below ends the scan
            // after it, so later params with the same name are ignored.
            foreach (Model.DotNetController.param parameter in robotSettings.param)
            {
                if (parameter.name == "robotSettings")
                {
                    foreach (Model.DotNetController.member member in parameter.member)
                    {
                        // Members are matched by exact, case-sensitive name; an unmatched name
                        // leaves the corresponding identity field at its constructor default.
                        if (member.name == "IntegrationSiteIdentity")
                        {
                            foreach (Model.DotNetController.member innerMember in member.member1)
                            {
                                if (innerMember.name == "Name")
                                {
                                    integrationSiteIdentity.Name = innerMember.value;
                                }

                                if (innerMember.name == "AddInId")
                                {
                                    // AddInId must already exist on the identity, since only its
                                    // Id property is assigned here.
                                    foreach (Model.DotNetController.member innerMostMember in innerMember.member1)
                                    {
                                        if (innerMostMember.name == "Id")
                                        {
                                            integrationSiteIdentity.AddInId.Id = innerMostMember.value;
                                        }
                                    }
                                }
                            }
                        }

                        // Only the Name member of the project identity is read; any other members
                        // are skipped.
                        if (member.name == "ProjectIdentity")
                        {
                            foreach (Model.DotNetController.member innerMember in member.member1)
                            {
                                if (innerMember.name == "Name")
                                {
                                    projectIdentity.Name = innerMember.value;
                                }
                            }
                        }
                    }

                    break;
                }
            }

            // The robot name is the class name without its namespace prefix, e.g.
            // "DalsaTix.Integration.Kapow.Robot.Orders" becomes "Orders".
            robotIdentity.Name = className.Replace("DalsaTix.Integration.Kapow.Robot.", string.Empty);
            // The same project identity object is attached to the robot and also passed separately
            // to GetRobotSignature.
            robotIdentity.Project = projectIdentity;

            // The factory lives only for this one call; the returned site object is used after the
            // factory is disposed.
            using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                integrationSite = serviceChannelFactory.CreateChannel().GetIntegrationSite(sessionId, integrationSiteIdentity, false);
            }

            // Find matches the setting name exactly; a missing setting keeps the default
            // communication type.
            var integrationSiteCommunicationSetting = integrationSite.IntegrationSiteSettings.Find(x => x.Name == "Kapow Communication Type");
            if (integrationSiteCommunicationSetting != null && integrationSiteCommunicationSetting.Value != null)
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a value that names
                // no member of the communication-type enum, so a mistyped site setting fails the
                // whole execution.
                communicationType = (KapowCommunicationType)Enum.Parse(typeof(KapowCommunicationType), integrationSiteCommunicationSetting.Value);
            }

            // The cast two lines below requires the communicator returned by the factory to derive
            // from the communicator base class; otherwise it throws InvalidCastException.
            IKapowCommunicator kapowCommunicator = KapowCommunicatorFactory.CreateCommunicator(communicationType);
            KapowRobotSignature robotSignature = kapowCommunicator.GetRobotSignature(integrationSite, projectIdentity, robotIdentity);
            // The resulting path overwrites the caller's component id, which is how
            // ExecuteClrComponent2 redirects execution to the generated robot assembly.
            robotAssemblyPath = ((KapowCommunicatorBase)kapowCommunicator).GetRobotAssemblyFullPath(integrationSite, robotIdentity, robotSignature, communicationType);
        }

        #endregion

        /// <summary>
        /// Execute CLR Component - 2.
        /// </summary>
        /// <param name="useDefaultProxy">Default proxy required value.</param>
        /// <param name="clrCompleteReferenceType">Reference type.</param>
        /// <param name="clrCompId">CLR id.</param>
        /// <param name="clrTypeId">Type id.</param>
        /// <param name="clrMethodId">Method id.</param>
        /// <param name="parameterMappingXml">Parameter Mapping XML.</param>
        /// <param name="duplicateMethodNo">Duplicate method number.</param>
        /// <param name="propertyInfo">Property Info.</param>
        /// <param name="clrCompInputs">Inputs.</param>
        /// <param name="clrCompOutputs">Returns the outputs.</param>
        /// <param name="expectedDurationInSeconds">Expected duration in seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Porting old code as it is.")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void ExecuteClrComponent2(
            bool useDefaultProxy,
            short clrCompleteReferenceType,
            string clrCompId,
            string clrTypeId,
            string clrMethodId,
            string parameterMappingXml,
            short duplicateMethodNo,
            short propertyInfo,
            object clrCompInputs,
            ref object clrCompOutputs,
            int expectedDurationInSeconds)
        {
            // Remembers the user exception created for a RESTful mapping failure, so the outer
            // catch rethrows it as is instead of unwrapping it to its inner exception.
            System.Exception restfulUserException = null;
            try
            {
                // When ExecutionEventOnApplicationServer returns true, the whole body is skipped:
                // nothing executes and clrCompOutputs keeps whatever the caller passed in.
                if (!this.ExecutionEventOnApplicationServer())
                {
                    string serviceNameSpaceEndpointName = string.Empty;
                    // A robot call is recognized by the type name containing the robot namespace
                    // together with IsZenderexRobotMethod. clrCompId is then replaced with the
                    // generated assembly path and the type with the generic robot class, so later
                    // steps load that assembly instead of the one the caller named.
                    if (clrTypeId != null && clrTypeId.Contains("DalsaTix.Integration.Kapow.Robot") && this.IsZenderexRobotMethod(clrMethodId))
                    {
                        this.GenerateRobotAssemblyIfRequired(parameterMappingXml, clrTypeId, ref clrCompId);
                        clrTypeId = "DalsaTix.Integration.Kapow.Robot.KapowRobot";
                    }

                    string protocol = string.Empty;
                    System.Uri endpointLocation = null;
                    WebServiceSettingsEntity webServiceSettings = null;
                    NetworkCredential credentials = null;
                    // Receives the reference type and component id by ref, along with the proxy
                    // outputs, which all start empty or null; whatever it leaves in them is passed
                    // on to InternalExecuteClrComponent.
                    this.GetWebServiceProxyDetailsIfRequired(parameterMappingXml, ref clrCompleteReferenceType, ref clrCompId, ref serviceNameSpaceEndpointName, ref protocol, ref endpointLocation, ref webServiceSettings, ref credentials);

                    // Certificate passwords are decrypted only for process-node runs of
                    // ExecuteRestfulWebService2 outside test/debug mode. The mapping XML is
                    // deserialized, decrypted with the global security key and serialized back, so
                    // every later step parses the decrypted value.
                    if (this.IsRestfulServiceExecution(clrCompId, clrTypeId, clrMethodId) && this.IsProcessNodeExecution && !this.isTestDebugMode && clrMethodId == "ExecuteRestfulWebService2")
                    {
                        try
                        {
                            Model.DotNet.parameters parameters = null;
                            XmlSerializer serializer = new XmlSerializer(typeof(Model.DotNet.parameters));
                            using (StringReader sr = new StringReader(parameterMappingXml))
                            {
                                using (XmlTextReader reader = new XmlTextReader(sr))
                                {
                                    reader.XmlResolver = null;
                                    parameters = (Model.DotNet.parameters)serializer.Deserialize(reader);
                                }
                            }

                            // Changes the deserialized parameters in place; the next line
                            // re-serializes them into the mapping string that is parsed again
                            // below.
                            RestfulServiceHelper.DecryptRestfulActivityCertificatePassword(parameters, GlobalSettings.SecurityKey);
                            parameterMappingXml = RestfulServiceHelper.ConvertParametersToXml(parameters);
                        }
                        catch (System.Exception ex)
                        {
                            // Any failure while deserializing, decrypting or re-serializing is
                            // reported as user error AGX0001 wrapping the original exception.
                            restfulUserException = ExceptionHandler.CreateUserException(ErrorCode.AGX0001, ex);
                            throw restfulUserException;
                        }
                    }

                    // Stays null when no mapping XML is given; the raw inputs are then passed
                    // through and the outputs are not reformulated.
                    Model.DotNetController.parameters parameterEntity = null;

                    if (!string.IsNullOrEmpty(parameterMappingXml))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Model.DotNetController.parameters));
                        using (StringReader sr = new StringReader(parameterMappingXml))
                        {
                            using (XmlTextReader reader = new XmlTextReader(sr))
                            {
                                reader.XmlResolver = null;
                                parameterEntity = (Model.DotNetController.parameters)serializer.Deserialize(reader);
                            }
                        }

                        // Business rule executions get two extra input parameters for the
                        // logging-data and sync-timeout placeholders. They are added to the entity
                        // before the inputs are formulated, so the input array includes them.
                        if (IsBusinessRuleExecution(clrCompId, clrTypeId, clrMethodId))
                        {
                            this.AddAdditionalParameter(parameterEntity, "%Logging_Data%", "Agility.Sdk.Model.BusinessRules.BusinessRuleInput", "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]");
                            this.AddAdditionalParameter(parameterEntity, "%Sync_Processing_Timeout_Time%", "Agility.Sdk.Model.BusinessRules.BusinessRuleInput", "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]");
                        }

                        // ExecuteNonQueryWithMultParams takes its inputs from GetDasParamValue
                        // instead of the FormulateParameters and ConvertTo2DArray pair used by
                        // every other method.
                        if (clrMethodId != "ExecuteNonQueryWithMultParams")
                        {
                            ArrayList parameters = this.FormulateParameters(parameterEntity, clrCompleteReferenceType, clrCompId, clrCompInputs, clrMethodId, duplicateMethodNo, clrTypeId);
                            clrCompInputs = this.ConvertTo2DArray(parameters);
                        }
                        else
                        {
                            clrCompInputs = this.GetDasParamValue(clrCompInputs, parameterEntity);
                        }
                    }

                    // Cleared before the call so that a null result from
                    // InternalExecuteClrComponent leaves the outputs null rather than the caller's
                    // original value.
                    clrCompOutputs = null;

                    this.InternalExecuteClrComponent(
                    parameterEntity,
                    parameterMappingXml,
                    useDefaultProxy,
                    serviceNameSpaceEndpointName,
                    protocol,
                    clrCompleteReferenceType,
                    clrCompId,
                    clrTypeId,
                    clrMethodId,
                    duplicateMethodNo,
                    propertyInfo,
                    clrCompInputs,
                    credentials,
                    webServiceSettings,
                    ref clrCompOutputs,
                    expectedDurationInSeconds);

                    // Output processing mirrors the input side:
                    // UpdateRefParametersToProcessOutputs runs first, then FormulateOutputParams
                    // builds the list that logging and debug entries are appended to.
                    if (!string.IsNullOrEmpty(parameterMappingXml))
                    {
                        this.UpdateRefParametersToProcessOutputs(parameterEntity);
                        ArrayList outpParams = this.FormulateOutputParams(parameterEntity, clrCompOutputs, clrTypeId, clrMethodId, clrCompleteReferenceType, clrCompId);
                        // The logging output is appended for business rules in every mode, while
                        // the RESTful and generative AI debug entries are added only in test/debug
                        // mode.
                        if (IsBusinessRuleExecution(clrCompId, clrTypeId, clrMethodId))
                        {
                            this.AddOutputParameter(clrCompOutputs, outpParams, "%Logging_Data%", "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput");
                        }

                        if (this.IsRestfulServiceExecution(clrCompId, clrTypeId, clrMethodId) && this.isTestDebugMode)
                        {
                            AddOutputParameterForRestfulServiceDebugInfo(clrCompOutputs, outpParams);
                        }

                        if (this.IsGenerativeAIExecution(clrCompId, clrTypeId, clrMethodId) && this.isTestDebugMode)
                        {
                            this.AddOutputParameterForGenerativeAIDebugInfo(clrCompOutputs, outpParams);
                        }

                        // The final outputs become an object array of formulated parameters, which
                        // is the shape ExecuteClrComponent3 may convert further.
                        clrCompOutputs = outpParams.ToArray();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception that has an inner exception is unwrapped once, so callers
                // see the inner error; the RESTful user exception is exempt because its inner
                // exception is the raw cause it was built to wrap.
                if (ex.InnerException != null && !ReferenceEquals(ex, restfulUserException))
                {
                    throw ex.InnerException;
                }

                // Reached for exceptions with no inner exception and for the RESTful user
                // exception; both are rethrown themselves.
                throw ex;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Executes the specified .NET Assembly.
        /// </summary>
        /// <param name="parameterEntity">Parameter Entity.</param>
        /// <param name="parameterMappingXml">Parameter Mapping XML.</param>
        /// <param name="useDefaultProxy">Default proxy required value.</param>
        /// <param name="settingsXml">Webservice namespace and endpoint name.</param>
        /// <param name="webServiceName">Webservice communication setting.</param>
        /// <param name="clrCompRefType">Type of reference to executing CLR component.</param>
        /// <param name="clrCompId">CLR component id.</param>
        /// <param name="clrTypeId">Type name.</param>
        /// <param name="clrMethodId">Method id.</param>
        /// <param name="duplicateMethodNo">Duplicate Method Number.</param>
        /// <param name="propertyInfo">Property details.</param>
        /// <param name="clrCompInputs">CLR Component Inputs.</param>
        /// <param name="credentials">Network credentials.</param>
        /// <param name="webServiceSettings">WebService settings.</param>
        /// <param name="clrCompOutputs">CLR Component Outputs.</param>
        /// <param name="expectedDurationInSeconds">Expected duration to counter max call execution problem.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need object types here instead generics")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void InternalExecuteClrComponent(
            Model.DotNetController.parameters parameterEntity,
            string parameterMappingXml,
            bool useDefaultProxy,
            string settingsXml,
            string webServiceName,
            short clrCompRefType,
            string clrCompId,
            string clrTypeId,
            string clrMethodId,
            short duplicateMethodNo,
            short propertyInfo,
            object clrCompInputs,
            NetworkCredential credentials,
            WebServiceSettingsEntity webServiceSettings,
            ref object clrCompOutputs,
            int expectedDurationInSeconds)
        {
            // Both ids must be non-null; the component id and the mapping may still be null or
            // empty at this point.
            ArgumentValidator.ValidateForNotNull("clrMethodId", clrMethodId);
            ArgumentValidator.ValidateForNotNull("clrTypeId", clrTypeId);

            // Bundles every argument into one object, so the same state can be handed to either
            // execution path and inspected through ProcessedVariables in the finally block.
            AssemblyMethodParameters methodParameters = new AssemblyMethodParameters(parameterEntity, parameterMappingXml, useDefaultProxy, settingsXml, webServiceName, clrCompRefType, clrCompId, clrTypeId, clrMethodId, duplicateMethodNo, propertyInfo, clrCompInputs, credentials, webServiceSettings, clrCompOutputs, expectedDurationInSeconds);

            AssemblyOutput result = null;
            string allowedTypeFullName = string.Empty;
            string allowedTypeAssemblyFullName = string.Empty;

            try
            {
                // Cleared so that results reach the caller only through the ref output at the end,
                // never through the bundle's copy of the caller's value.
                methodParameters.ClrCompOutputs = null;
                // Isolated execution is considered only for multitenant deployments with safe
                // scripting on, excluding web-service execution mode and robot calls; every other
                // case runs through ExecuteInParentDomain.
                if (ApplicationSettings.IsMultitenantDeployment && ApplicationSettings.SafeScripting && !methodParameters.ProcessedVariables.WebServiceExecutionMode && !this.IsKapowRobotExecution(methodParameters))
                {
                    // VerifyCallFromTrustedLibrary also fills the allowed type and assembly names
                    // that go to the isolated executor when it returns false; when it returns true
                    // the call runs through ExecuteInParentDomain instead.
                    if (!this.VerifyCallFromTrustedLibrary(methodParameters, ref allowedTypeFullName, ref allowedTypeAssemblyFullName))
                    {
                        using (SafeAssemblyExecutor safeAssemblyExecutor = new SafeAssemblyExecutor())
                        {
                            // The second argument is false here, while ExecuteScript passes true
                            // to the same executor along with its script parameter object.
                            result = (AssemblyOutput)safeAssemblyExecutor.Execute(methodParameters, false, allowedTypeFullName, allowedTypeAssemblyFullName);
                        }
                    }
                else
                    {
                        result = this.ExecuteInParentDomain(methodParameters);
                    }
                }
            else
                {
                    result = this.ExecuteInParentDomain(methodParameters);
                }

                // A null result leaves clrCompOutputs as it was, which ExecuteClrComponent2 has
                // already set to null.
                if (result != null)
                {
                    clrCompOutputs = result.OutputVariables;
                }
            }
            finally
            {
                // Runs even when execution throws. It resets the assemblyFullPath field and
                // disposes both the object created for this call and the shared contextScope, so
                // the next call on this controller starts without leftover state.
                this.assemblyFullPath = string.Empty;
                AssemblyHelper.DisposeObjectIfNeeded(methodParameters.ProcessedVariables.ObjCreated);
                methodParameters.ProcessedVariables.ObjCreated = null;
                AssemblyHelper.DisposeObjectIfNeeded(this.contextScope);
                this.contextScope = null;
            }
        }

        /// <summary>
        /// Creates a WCF service of the specified type and populates all the required details in to it.
        /// </summary>
        /// <param name="methodParameters">Method parameters.</param>
        /// <param name="webServiceSettingsEntity">WebService settings.</param>
        /// <param name="serviceContractInterfaceType">Returns the interface used as the service contract type.</param>
        /// <returns>WCF service proxy class.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:Remove the call to Assembly.LoadFrom", Justification = "this call is valid for us.")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "we need to port old code as it is, Hnece no changes are required.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public object CreateObject(
            AssemblyMethodParameters methodParameters,
            WebServiceSettingsEntity webServiceSettingsEntity,
            ref Type serviceContractInterfaceType)
        {
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);
            ArgumentValidator.ValidateForNotNull("webServiceProxyFilePath", methodParameters.ClrCompId);
            ArgumentValidator.ValidateForNotNull("webServiceSettingsEntity", webServiceSettingsEntity);

            // For web-service calls the component id carries the proxy DLL path and the type id
            // carries the proxy class name.
            string webServiceProxyFilePath = methodParameters.ClrCompId;
            string webServiceProxyClassName = methodParameters.ClrTypeId;
            NetworkCredential credentials = methodParameters.Credentials;

            if (!webServiceProxyFilePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                // Only paths ending in .dll, in any case, are accepted, because the config path
                // below is made by cutting off the last four characters.
                throw new ArgumentException("WebServiceProxyFilePath must contain a full DLL file location", "WebServiceProxyFilePath");
            }

            // Configuration Path
            string webServiceProxyConfigPath = webServiceProxyFilePath.Substring(0, webServiceProxyFilePath.Length - 4);
            // For example, C:\Proxies\Billing.dll becomes C:\Proxies\Billing and then
            // C:\Proxies\Billing.config.
            webServiceProxyConfigPath = webServiceProxyConfigPath + ".config";

            Assembly assembly = Assembly.LoadFrom(webServiceProxyFilePath);

            Type webServiceProxyClass = assembly.GetType(webServiceProxyClassName);
            // The proxy class must exist and its direct base type must be a closed generic;
            // together with the next check, that base must be ClientBase<T> itself, so a class
            // deriving from ClientBase<T> through an intermediate class is rejected.
            if (webServiceProxyClass == null || !webServiceProxyClass.BaseType.IsGenericType)
            {
                throw new ArgumentException("WebServiceProxyClassName is not a valid WCF proxy class", "WebServiceProxyClassName");
            }

            if (webServiceProxyClass.BaseType.GetGenericTypeDefinition() != typeof(ClientBase<>))
            {
                throw new ArgumentException("WebServiceProxyClassName is not a valid WCF proxy class", "WebServiceProxyClassName");
            }

            // The first generic type of the proxy class is the service contract interface.
            Type[] genericTypes = webServiceProxyClass.BaseType.GetGenericArguments();
            serviceContractInterfaceType = genericTypes[0];
            // The factory type is closed over the contract interface by reflection, because the
            // contract is known only at runtime.
            Type channelFactoryClass = typeof(CustomisedChannelFactory<>).MakeGenericType(serviceContractInterfaceType);
            // These two properties are set with the type object as the target, before any instance
            // exists; the remaining settings go on the constructed factory instance.
            channelFactoryClass.GetProperty("ConfigurationPath").SetValue(channelFactoryClass, webServiceProxyConfigPath, null);
            channelFactoryClass.GetProperty("EndPointAddress").SetValue(channelFactoryClass, webServiceSettingsEntity.EndPointUrl, null);

            Type[] parameterTypes = new Type[0];
            ConstructorInfo channelFactoryClassConstructor = channelFactoryClass.GetConstructor(parameterTypes);
            object[] parameterValues = new object[0];
            object channelFactoryClassObject = channelFactoryClassConstructor.Invoke(parameterValues);
            channelFactoryClass.GetProperty("NetworkCredentials").SetValue(channelFactoryClassObject, credentials, null);

            // EndPointUrl is set on the instance only when it is non-empty, whereas
            // EndPointAddress above receives the value unconditionally.
            if (!string.IsNullOrEmpty(webServiceSettingsEntity.EndPointUrl))
            {
                channelFactoryClass.GetProperty("EndPointUrl").SetValue(channelFactoryClassObject, webServiceSettingsEntity.EndPointUrl, null);
            }

            if (webServiceSettingsEntity.UseClientCertificate)
            {
                // Takes the settings and the web service name; when it returns null, the factory
                // is left without a client certificate and no error is raised.
                X509Certificate2 clientCert = this.GetClientCertificate(webServiceSettingsEntity, methodParameters.WebServiceName);

                if (clientCert != null)
                {
                    channelFactoryClass.GetProperty("ClientCertificate").SetValue(channelFactoryClassObject, clientCert, null);
                }
            }

            // The empty type array reused from the constructor lookup selects the parameterless
            // CreateChannel overload; the returned channel is for the contract type written to
            // serviceContractInterfaceType.
            MethodInfo methodInfoCreateChannel = channelFactoryClass.GetMethod("CreateChannel", parameterTypes);

            return methodInfoCreateChannel.Invoke(channelFactoryClassObject, parameterValues);
        }

        /// <summary>
        /// Creates the populates the class as per the type of the clr type.
        /// </summary>
        /// <param name="clrCompRefType">Complete reference type.</param>
        /// <param name="clrCompId">CLR Component Id.</param>
        /// <param name="clrTypeId">CLR Type Id.</param>
        /// <param name="inputParams">Input parameters.</param>
        /// <param name="classObj">Returns the populated class object.</param>
        /// <param name="isSingleClass">Indicates if the required class is a single class or multiple types.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need object types here instead generics")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Param is valid for us.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        public void CreatePopulateClass(short clrCompRefType, string clrCompId, string clrTypeId, object[,] inputParams, ref object classObj, bool isSingleClass)
        {
            // Reset first, so a type found in no assembly yields null rather than the caller's
            // previous object.
            classObj = null;
            Assembly assembly = this.LoadAssembly((CompleteReferenceType)clrCompRefType, clrCompId);
            Type typeFromAssembly = assembly.GetType(clrTypeId);

            if (typeFromAssembly != (Type)null)
            {
                // GenerateClass receives the assembly that actually holds the type, which differs
                // from the component assembly in the fallback branch.
                classObj = this.GenerateClass(typeFromAssembly, inputParams, isSingleClass, clrCompId, clrCompRefType, assembly);
            }
            else
            {
                // When the requested type is not in the component assembly, each referenced
                // assembly is loaded by name and searched. The loop does not stop at a match, so
                // if several contain the type, the object from the last match is kept.
                AssemblyName[] referenceAssemblies = assembly.GetReferencedAssemblies();
                if (referenceAssemblies != null)
                {
                    foreach (AssemblyName reference in referenceAssemblies)
                    {
                        Assembly loadedAssembly = Assembly.Load(reference);
                        Type type = loadedAssembly.GetType(clrTypeId);
                        if (type != (Type)null)
                        {
                            classObj = this.GenerateClass(type, inputParams, isSingleClass, clrCompId, clrCompRefType, loadedAssembly);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the custom script.
        /// </summary>
        /// <param name="scriptType">Script type.</param>
        /// <param name="scriptAssemblyName">Assembly name.</param>
        /// <param name="className">Name of the class that contains the method.</param>
        /// <param name="startMethod">Method that to be executed.</param>
        /// <param name="inputParameter">Input to the method.</param>
        /// <param name="outputParameter">Output to return.</param>
        /// <param name="scriptSource">Complete source script.</param>
        /// <param name="references">Additional References.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2001:Remove the call to Assembly.LoadFrom", Justification = "this call is valid for us.")]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void ExecuteScript(short scriptType, string scriptAssemblyName, string className, string startMethod, object inputParameter, ref object outputParameter, string scriptSource, object references)
        {
            var compilationRequired = false;
            // The constructor receives every argument; the lines after it set the script type and
            // fill the 2D input and output arrays, the resolved references and the target assembly
            // path.
            ScriptMethodParameters methodParameters = new ScriptMethodParameters(scriptType, scriptAssemblyName, className, startMethod, inputParameter, outputParameter, scriptSource, references);
            methodParameters.ScriptType = scriptType;
            // Both parameters must be object[,] or null; any other array shape makes these casts
            // throw InvalidCastException.
            methodParameters.ScriptMethodVariables.InputParameterArray = (object[,])inputParameter;
            methodParameters.ScriptMethodVariables.OutputParameterArray = (object[,])outputParameter;
            methodParameters.ScriptMethodVariables.AssemblyReferences = this.GetReferencesFrom2dArray(references);
            methodParameters.ScriptMethodVariables.AssemblyNameAndLocation = this.GetAssemblyTargetLocation(scriptAssemblyName);

            // An existing assembly file at the target path sets the flag passed on to the
            // executors; otherwise CompileScriptAssembly builds the assembly and supplies the
            // flag.
            if (File.Exists(methodParameters.ScriptMethodVariables.AssemblyNameAndLocation))
            {
                compilationRequired = true;
            }
            else
            {
                compilationRequired = this.CompileScriptAssembly(methodParameters);
            }

            // Nothing runs when the flag is false and no ScriptAssembly was produced, which leaves
            // outputParameter untouched.
            if (compilationRequired || methodParameters.ScriptMethodVariables.ScriptAssembly != null)
            {
                if (ApplicationSettings.IsMultitenantDeployment && ApplicationSettings.SafeScripting)
                {
                    using (SafeAssemblyExecutor safeAssemblyExecutor = new SafeAssemblyExecutor())
                    {
                        // Reset is called before the parameters go to the isolated executor, whose
                        // ScriptOutput carries the output variables that are then copied into
                        // outputParameter.
                        methodParameters.Reset();
                        ScriptOutput result = (ScriptOutput)safeAssemblyExecutor.Execute(methodParameters, true, string.Empty, string.Empty);
                        ParameterCollection outputVariables = new ParameterCollection(result.OutputVariables);
                        this.UpdateOutputParams(outputParameter, outputVariables);
                    }
                }
            else
                {
                    // Outside multitenant safe-scripting mode the script runs in-process, and the
                    // outputs are read from the parameters object the executor filled.
                    ScriptExecutor scriptExecutor = new ScriptExecutor();
                    scriptExecutor.ExecuteCompiledScript(methodParameters, compilationRequired);
                    this.UpdateOutputParams(outputParameter, methodParameters.ScriptMethodVariables.ScriptParameters.OutputVariables);
                }
            }
        }

        /// <summary>
        /// Decrypt the given password.
        /// </summary>
        /// <param name="stringToDecrypt">Encrypted password.</param>
        /// <returns>Decrypted password.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "need to port")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "webservice", Justification = "need to port")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Webservice", Justification = "need to port")]
        public string DecryptWebservicePassword(string stringToDecrypt)
        {
            return DecryptPassword(stringToDecrypt);
        }

        /// <summary>
        /// Creates the required path for the webservice proxy class.
        /// </summary>
        /// <param name="path">Existing path of BM/BA.</param>
        /// <param name="webServiceInfo">Activity web service summary.</param>
        /// <returns>New path of the webservice proxy file.</returns>
        public string CreateWebServiceProxyPath(string path, WebServiceActivitySummary webServiceInfo)
        {
            // A null summary is rejected; whether the id is empty decides if a server lookup is
            // needed.
            ArgumentValidator.ValidateForNotNull("webserviceInfo", webServiceInfo);
            // Placeholder only: the lookup branch replaces it, and the no-id branch returns before
            // it would be read.
            WebService webService = new WebService();
            if (string.IsNullOrEmpty(webServiceInfo.WebServiceId))
            {
                // Without an id, the DLL name comes from the web service name; for example, path
                // C:\App\ and name Billing give C:\App\Generated Assemblies\Webservice
                // Proxies\Billing.dll. The path is concatenated as is, so it must end with a
                // separator.
                return path + "Generated Assemblies\\Webservice Proxies\\" + webServiceInfo.WebServiceName + ".dll";
            }
            else
            {
                using (var serviceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService serverService = serviceChannelFactory.CreateChannel();
                    WebServiceIdentity identity = new WebServiceIdentity();
                    identity.Id = webServiceInfo.WebServiceId;
                    identity.Name = webServiceInfo.WebServiceName;

                    // The server's reference supplies the proxy DLL name, and its id is written
                    // back into the caller's summary object as a side effect.
                    webService = serverService.GetWebServiceReference(identity, true);
                    webServiceInfo.WebServiceId = webService.WebServiceIdentity.Id;
                }
            }

            return path + @"Generated Assemblies\Webservice Proxies\" + webService.ProxyDllName;
        }
        #endregion
    }
}
