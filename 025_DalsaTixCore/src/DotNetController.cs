namespace DalsaTix.Core
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel;
    using System.Text;
    using System.Web.Services.Description;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Azure.Common;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Component;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.OpenAPI;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Scripting;
    using DalsaTix.Scripting.ScriptAssembly;
    using DalsaTix.Scripting.Utilities;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.DataAccess;

    /// <summary>
    /// Class that is used to expose methods those are available for DotNet Controller class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class DotNetController
    {
        /// <summary>
        /// Constant variable of type integer related to Error checking.
        /// </summary>
        private const int MaximumErrors = 10;

        /// <summary>
        /// Constant variable of type integer related to Error checking.
        /// </summary>
        private const int MaximumNumberOfErrorFields = 5;

        /// <summary>
        /// Constant variable of type integer related to Error checking.
        /// </summary>
        private const int MaximumNestedClassLevel = 9;

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string QueryReturnsMultiple = "queryreturnsmultiplerows";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string MemberType = "member";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string PropertyType = "property";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string DasReturnTypeSpResults = "Agility.Sdk.Model.DataAccess.StoredProcResults";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string QuestionMark = "?";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ConnectionString = "connectionstring";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ConnectionSecret = "connectionsecret";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ExternalStorage = "externalstorage";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ConnectionStringVariable = "connectionstringvariable";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string SQL = "sql";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string SqlOperationType = "sqloperationtype";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string Field = "field";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string RowsAffected = "RowsAffected";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ProcedureParameter = "procedureparameter";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string Parameters = "parameter";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ResultSetRowsAffected = "//resultset/rowsaffected";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string Row = "row";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ResultSetRow = "//resultset/row";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string StoredProcedureParameter = "parameter";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string StoredProcedureParameters = "procedureparameters";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string XmlType = "xml";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string GuidType = "Guid";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string SystemGuidType = "System.Guid";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ChecklistParameter = "SelectedChecklistVariables";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ChecklistParameterType = "System.String[]";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string ChecklistDatatype = "32764";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string Ampersand = "&amp;";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string LessThan = "&lt;";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string GreterThan = "&gt;";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string DropDown = "dropdown";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string JsonReaderExceptionClass = "Newtonsoft.Json.JsonReaderException";

        /// <summary>
        /// Constant variable of type string.
        /// </summary>
        private const string NewLineConstant = "\r\n";

        /// <summary>
        /// This flag for indentify dotNet controller executed from debug mode.
        /// </summary>
        private bool isTestDebugMode;

        /// <summary>
        /// This scope represents the capability to propogate the HTTP object for use by other threads
        /// </summary>
        private OperationContextScope contextScope;

        /// <summary>
        /// Is Process Node Execution
        /// </summary>
        public bool IsProcessNodeExecution { get; set; }

        /// <summary>
        /// Path of sdk interrogated assemlby used to skip interrigation of sdk assembly
        /// </summary>
        private string assemblyFullPath = string.Empty;

        /// <summary>
        /// Soap 1.2 Binding
        /// </summary>
        private string w3HttpBinding = "http://www.w3.org/2003/05/soap/bindings/HTTP";

        /// <summary>
        /// Soap 1.1 Binding
        /// </summary>
        private string xmlSoapHttpBinding = "http://schemas.xmlsoap.org/soap/http";

        /// <summary>
        /// List of complex types while formating parameter values for client call
        /// to identify reoccuring complex types which are self referencing and can
        /// cause the service to crash by executing recursively.
        /// </summary>
        private List<string> uniqueTypes = new List<string>();

        /// <summary>
        /// ArrayList contains the fq class name and it's instantiated level
        /// </summary>
        private ArrayList classesAndLevels = new ArrayList();

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetController"/> class.
        /// </summary>
        public DotNetController() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetController"/> class.
        /// </summary>
        /// <param name="isTestDebugMode">if set to <c>true</c> [is test debug mode].</param>
        public DotNetController(bool isTestDebugMode)
        {
            this.isTestDebugMode = isTestDebugMode;
        }

        /// <summary>
        /// Converts the parameters to XML.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>returns a string type value.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We want to ignore any file related IO errors.")]
        public string ConvertParametersToXml(Model.DotNetController.parameters parameters)
        {
            try
            {
                XmlNode outerNode = null;
                // Serializes with an empty default namespace and afterwards removes the xsd and
                // xsi namespace declarations so the output is a bare parameters element.
                XmlSerializer serializer = new XmlSerializer(typeof(Model.DotNetController.parameters), string.Empty);
                StringBuilder stringBuilder = new StringBuilder();

                using (StringWriter writer = new StringWriter(stringBuilder, CultureInfo.InvariantCulture))
                {
                    serializer.Serialize(writer, parameters);
                    outerNode = XmlHelper.GetXmlDocument(stringBuilder.ToString(), null).SelectSingleNode("//parameters");

                    // remove attributes
                    XmlAttribute attributeNoNamespaceSchemaLocation = outerNode.Attributes["xmlns:xsd"];
                    XmlAttribute attributeXsi = outerNode.Attributes["xmlns:xsi"];
                    outerNode.Attributes.Remove(attributeNoNamespaceSchemaLocation);
                    outerNode.Attributes.Remove(attributeXsi);
                }

                return outerNode.OuterXml.ToString();
            }
            catch (System.Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Verifies the clr component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>returns a ClrComponent type value.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Irrespective of type of exception, the exception can be ignored anyways")]
        public ClrComponent VerifyClrComponent(ClrComponent component)
        {
            ArgumentValidator.ValidateForNotNull("ClrComponent", component);

            // Cleared first so that, if LoadAssembly throws, the component does not keep a name
            // from an earlier verification.
            component.AssemblyFullName = string.Empty;
            Assembly assembly = LoadAssembly((CompleteReferenceType)component.CompleteReferenceType, component.ComponentId);
            component.AssemblyFullName = assembly.FullName;

            // Registry libraries are reloaded as plain libraries by full name to check that they
            // resolve that way; if they do not, the name is blanked but verification continues
            // with the first-loaded assembly.
            if (component.CompleteReferenceType == (short)CompleteReferenceType.RegistryLibrary)
            {
                try
                {
                    assembly = LoadAssembly(CompleteReferenceType.Library, assembly.FullName);
                }
                catch
                {
                    component.AssemblyFullName = string.Empty;
                }
            }

            // The first class found becomes the component class; an assembly without one is
            // rejected with a user error rather than returning a partly filled component.
            Type[] assemblyTypes = assembly.GetTypes();
            Type type = null;
            GetFirstAssemblyClass(assemblyTypes, ref type);

            if (type != null)
            {
                component.IsInGac = assembly.GlobalAssemblyCache;
                component.AssemblyClassFullName = type.FullName;
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ClrClassMissingFromAssembly, null);
            }

            return component;
        }

        /// <summary>
        /// Generates the web service proxy.
        /// </summary>
        /// <param name="webServiceName">The web service name.</param>
        /// <param name="webServiceProxyFilePath">The web service proxy file path.</param>
        /// <param name="webServiceUrl">The web service URL.</param>
        /// <param name="settingsXML">The settings XML.</param>
        /// <param name="ignoreFileAccessError">If true will return success proxy but do not touch the file system</param>
        /// <returns>GenerateProxyResult type value holding proxy generation result.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "needed")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1054:UriParametersShouldNotBeStrings",
            Justification = "Warning was suppressed for consistency with existing")]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        public GenerateProxyResult GenerateWebServiceProxy(string webServiceName, string webServiceProxyFilePath, string webServiceUrl, string settingsXML, bool ignoreFileAccessError = false)
        {
            // All four arguments must be non-empty before proxy generation; ignoreFileAccessError
            // skips touching the file system.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceName", webServiceName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceProxyFilePath", webServiceProxyFilePath);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceURL", webServiceUrl);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("settingsXML", settingsXML);

            return InternalGenerateWebServiceProxy(webServiceName, webServiceProxyFilePath, webServiceUrl, settingsXML, ignoreFileAccessError);
        }

        /// <summary>
        /// Validates the script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns>returns a Script type value.</returns>
        public Script ValidateScript(Script script)
        {
            ArgumentValidator.ValidateForNotNull("Script", script);

            Assembly assembly = null;
            CompilationResults compilationResults = new CompilationResults();
            CompilationErrorInfo compilationErrorInfo = null;

            ScriptMethodParameters scriptMethodParameters = new ScriptMethodParameters();
            scriptMethodParameters = ReturnScriptMethodParameters(script);

            // Compiles with the flag set to true; compiler errors stop the start-method checks
            // below.
            this.CompileScript(scriptMethodParameters, out compilationResults, true);

            // A successful compile is still rejected when the start method is missing or has the
            // wrong signature; those problems are added as extra validation errors.
            if (compilationResults.Errors.Count == 0)
            {
                assembly = compilationResults.CompilerResults.CompiledAssembly;

                MethodInfo startMethodInAssembly = FindStartMethodInAssembly(assembly);

                if (startMethodInAssembly != null)
                {
                    if (IsValidStartMethodSignature(startMethodInAssembly))
                    {
                        script.MethodName = startMethodInAssembly.Name;
                        Type type = startMethodInAssembly.DeclaringType;
                        // The class name is built from Namespace plus Name, so a type with no
                        // namespace gives a name that starts with a dot.
                        script.ClassName = type.Namespace + "." + type.Name;
                    }
                    else
                    {
                        compilationErrorInfo = new CompilationErrorInfo();
                        compilationErrorInfo.ErrorText = ErrorStrings.GetErrorString(ErrorCode.ClrInvalidStartMethodSignature);
                        compilationResults.Errors.Add(compilationErrorInfo);
                    }
                }
                else
                {
                    compilationErrorInfo = new CompilationErrorInfo();
                    compilationErrorInfo.ErrorText = ErrorStrings.GetErrorString(ErrorCode.ClrStartMethodMissing);
                    compilationResults.Errors.Add(compilationErrorInfo);
                }
            }

            script.ValidationErrors = compilationResults.Errors;

            return script;
        }

        /// <summary>
        /// Validate dot net script's syntax
        /// </summary>
        /// <param name="script">DotNetScript object</param>
        /// <returns>DotNetScriptValidationResult object with results of validation</returns>
        public DotNetScriptValidationResult ValidateDotNetScript(DotNetScript script)
        {
            ArgumentValidator.ValidateForNotNull("Script", script);

            Assembly assembly = null;
            CompilationResults compilationResults = new CompilationResults();
            DotNetScriptValidationResult dotNetScriptValidationResult = new DotNetScriptValidationResult();

            ScriptMethodParameters scriptMethodParameters = new ScriptMethodParameters();
            scriptMethodParameters = ReturnScriptMethodParameters(script);

            this.CompileScript(scriptMethodParameters, out compilationResults, true);

            // Compiler errors are converted first; start-method problems are appended later at
            // position 0.
            dotNetScriptValidationResult.ValidationErrors = DotNetScriptValidationErrorCollection.PopulateErrors(compilationResults);

            if (compilationResults.Errors.Count == 0)
            {
                assembly = compilationResults.CompilerResults.CompiledAssembly;

                MethodInfo startMethodInAssembly = FindStartMethodInAssembly(assembly);

                if (startMethodInAssembly != null)
                {
                    if (IsValidStartMethodSignature(startMethodInAssembly))
                    {
                        dotNetScriptValidationResult.MethodName = startMethodInAssembly.Name;
                        Type type = startMethodInAssembly.DeclaringType;
                        dotNetScriptValidationResult.ClassName = type.Namespace + "." + type.Name;
                    }
                    else
                    {
                        dotNetScriptValidationResult.ValidationErrors = AddErrorToErrorsClass(
                            0,
                            ErrorStrings.GetErrorString(ErrorCode.ClrInvalidStartMethodSignature),
                            dotNetScriptValidationResult.ValidationErrors);
                    }
                }
                else
                {
                    dotNetScriptValidationResult.ValidationErrors = AddErrorToErrorsClass(
                        0,
                        ErrorStrings.GetErrorString(ErrorCode.ClrStartMethodMissing),
                        dotNetScriptValidationResult.ValidationErrors);
                }
            }

            return dotNetScriptValidationResult;
        }

        /// <summary>
        /// Gets all process references. These are all the dot net components registered with the server.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="dotNetReferenceIdentityCollection">The dot net reference identity collection.</param>
        /// <returns>returns a string collection.</returns>
        public StringCollection GetProcessReferences(ProcessIdentity processIdentity, DotNetReferenceIdentityCollection dotNetReferenceIdentityCollection)
        {
            StringCollection referenceStringCollection = new StringCollection();
            if (dotNetReferenceIdentityCollection != null && dotNetReferenceIdentityCollection.Count > 0)
            {
                // if SDK.dll, convert to full path
                bool haveAlreadyAddedSdk = false;
                foreach (DotNetReferenceIdentity item in dotNetReferenceIdentityCollection)
                {
                    // Only the first case-insensitive "TaldeRo.SDK.dll" entry is expanded to
                    // a full path; any later duplicate is added as the bare name.
                    if (!haveAlreadyAddedSdk && string.Compare(item.ReferencePath, "TaldeRo.SDK.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        string sdkAssemblyReferencePath = FileAccessor.GetAssemblyReferencePath(item.ReferencePath);
                        referenceStringCollection.Add(sdkAssemblyReferencePath);
                        haveAlreadyAddedSdk = true;
                    }
                    else
                    {
                        referenceStringCollection.Add(item.ReferencePath);
                    }
                }
            }
            else
            {
                StringCollection assemblyReferences = null;

                if (processIdentity != null && !String.IsNullOrEmpty(processIdentity.Id))
                {
                    // Get references that were published for the process
                    using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                    {
                        DotNetReferenceIdentityCollection references = factory.CreateChannel().GetProcessDotNetAssemblies(GlobalSettings.SystemSessionId, processIdentity);

                        if (references != null && references.Count > 0)
                        {
                            assemblyReferences = new StringCollection();

                            foreach (DotNetReferenceIdentity item in references.Where(x => x.ReferenceType == (short)CompleteReferenceType.Library))
                            {
                                assemblyReferences.Add(item.ReferencePath);
                            }
                        }
                    }
                }

                // If we were unable to retreive the assemlies associated with a process, default back to the
                // the full list of .NET assemblies.
                if (assemblyReferences == null || assemblyReferences.Count <= 0)
                {
                    using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        assemblyReferences = factory.CreateChannel().GetReferences(GlobalSettings.SystemSessionId, true);
                    }
                }

                bool haveAlreadyAddedSdk = false;
                foreach (string referencePath in assemblyReferences)
                {
                    if (!haveAlreadyAddedSdk && string.Compare(referencePath, "TaldeRo.SDK.dll", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        string sdkAssemblyReferencePath = FileAccessor.GetAssemblyReferencePath(referencePath);
                        referenceStringCollection.Add(sdkAssemblyReferencePath);
                        haveAlreadyAddedSdk = true;
                    }
                    else
                    {
                        referenceStringCollection.Add(referencePath);
                    }
                }

                referenceStringCollection.Add("System.dll");
            }

            // We always have to add in a reference to DalsaTix.Scripting.dll because it contains the ScriptParameters class
            string scriptingAssemblyPath = Assembly.GetAssembly(typeof(ScriptParameters)).Location;
            referenceStringCollection.Add(scriptingAssemblyPath);

            return referenceStringCollection;
        }

        /// <summary>
        /// Determines whether [is das output multiple rows] [the specified DAS XML].
        /// </summary>
        /// <param name="dasXml">The DAS XML.</param>
        /// <returns>
        ///   <c>true</c> if [is das output multiple rows] [the specified DAS XML]; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:LiteralsShouldBeSpelledCorrectly",
            Justification = "this spelling is valid for us.")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "We need general exceptin here as per old code.")]
        public object IsDasOutputMultipleRows(string dasXml)
        {
            bool returnValue = true;
            try
            {
                // A missing queryreturnsmultiplerows element is an error, but any value other than
                // "0" after trimming, including an empty one, means multiple rows.
                XmlNodeList outputMultipleRowsNodes = XmlHelper.GetXmlDocument(dasXml, null).GetElementsByTagName(QueryReturnsMultiple);
                if (outputMultipleRowsNodes.Count > 0)
                {
                    if (outputMultipleRowsNodes[0].InnerText.Trim() == "0")
                    {
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = true;
                    }
                }
                else
                {
                    string message = "queryreturnsmultiplerows tag not found in DAS XML";
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DasXmlInvalid, new System.Exception(message));
                }
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ExceptionThrowMessage, ex);
            }

            return returnValue;
        }

        /// <summary>
        /// Interrogates the clr component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>returns a ClrComponent type value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1007:UseGenericsWhereAppropriate",
            Justification = "we need object types here instead generics")]
        public ClrComponent InterrogateClrComponent(ClrComponent component)
        {
            ArgumentValidator.ValidateForNotNull("ClrComponent", component);
            object componentMarkerObject = null;
            try
            {
                // Web-service components are redirected to their generated proxy assembly before
                // loading; the updated reference type and id are written back onto the component.
                if (component.CompleteReferenceType == (short)CompleteReferenceType.WebServiceLibrary ||
                    component.CompleteReferenceType == (short)CompleteReferenceType.WebServicePublicationLibrary)
                {
                    string webServiceFolderPath = string.Empty;
                    string webServiceFilePath = string.Empty;
                    Uri uri = null;
                    WebServiceSettingsEntity webServiceSettingsEntity = null;
                    NetworkCredential credential = null;

                    short completeReferenceType = component.CompleteReferenceType;
                    string componentId = component.ComponentId;

                    GetWebServiceProxyDetailsIfRequired(string.Empty, ref completeReferenceType, ref componentId, ref webServiceFolderPath, ref webServiceFilePath, ref uri, ref webServiceSettingsEntity, ref credential);

                    component.CompleteReferenceType = completeReferenceType;
                    component.ComponentId = componentId;
                }

                Type[] typeArray = LoadAssembly((CompleteReferenceType)component.CompleteReferenceType, component.ComponentId).GetTypes();
                Type clrComponentClass = null;

                // With no TypeIdToFind, the first class in the assembly is interrogated; if no
                // class is found, MethodsInfo and TypeId are left unchanged.
                if (String.IsNullOrEmpty(component.TypeIdToFind))
                {
                    GetFirstAssemblyClass(typeArray, ref clrComponentClass);
                }
                else
                {
                    AssemblyHelper.GetAssemblyType(component.TypeIdToFind, typeArray, ref clrComponentClass);
                }

                if (clrComponentClass != null)
                {
                    component.MethodsInfo = GetMethodsInfo(clrComponentClass, component);
                    component.TypeId = clrComponentClass.FullName;
                }
            }
            finally
            {
                AssemblyHelper.DisposeObjectIfNeeded(componentMarkerObject);
                componentMarkerObject = null;
            }

            return component;
        }

        /// <summary>
        /// Generates the SDK json payload for method.
        /// </summary>
        /// <param name="componentMethod">The component method.</param>
        /// <returns>returns a JsonPayload type value.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Looks ok to caller for reuse methods")]
        public Model.Server.JsonPayload GenerateSdkJsonPayloadForMethod(ClrComponentMethod componentMethod)
        {
            ArgumentValidator.ValidateForNotNull("ClrComponentMethod", componentMethod);

            Dictionary<string, object> inParams = new Dictionary<string, object>();
            Dictionary<string, object> outParams = new Dictionary<string, object>();

            Assembly assembly = LoadAssembly((CompleteReferenceType)componentMethod.CompleteReferenceType, componentMethod.ComponentId);

            Type[] typeArray = assembly.GetTypes();
            Type clrComponentClass = null;
            AssemblyHelper.GetAssemblyType(componentMethod.TypeId, typeArray, ref clrComponentClass);

            if (clrComponentClass != null)
            {
                MethodInfo methodInfo = null;
                if (componentMethod.PropertyInfo == 0)
                {
                    AssemblyHelper.GetTypeMethod(clrComponentClass, componentMethod.MethodId, componentMethod.DuplicateMethodNumber, ref methodInfo);
                }
                else
                {
                    // checked turns an out-of-range PropertyInfo into an OverflowException instead
                    // of silently truncating it to short.
                    AssemblyHelper.GetPropertyInfoMethod(clrComponentClass, componentMethod.MethodId, componentMethod.DuplicateMethodNumber, checked((short)componentMethod.PropertyInfo), ref methodInfo);
                }

                componentMethod.ParametersInfo = GetParametersInfo(methodInfo);

                if (componentMethod.ParametersInfo.Count > 0)
                {
                    // Clear array
                    uniqueTypes = new List<string>();

                    foreach (DotNetParameter parameter in componentMethod.ParametersInfo)
                    {
                        // The return value is keyed "d" in outParams. Each branch below ends the
                        // whole parameter loop with break, so any parameters that come after the
                        // return parameter in ParametersInfo are not added to inParams.
                        if (parameter.Name == "Return Parameter")
                        {
                            if (DataTypeHelper.IsSimpleType(parameter.ParameterType))
                            {
                                Type paramType = Type.GetType(parameter.ParameterTypeFullName);
                                string paramName = "d";
                                object paramValue = CreateInstance(paramType);
                                outParams.Add(paramName, paramValue);
                                break;
                            }

                            if (DataTypeHelper.IsStreamType(parameter.ParameterTypeFullName))
                            {
                                string paramName = "d";
                                object paramValue = "ReturnedStream";
                                outParams.Add(paramName, paramValue);
                                break;
                            }

                            if (DataTypeHelper.IsByteArrayType(parameter.ParameterTypeFullName))
                            {
                                string paramName = "d";
                                object paramValue = "ReturnedByteArray";
                                outParams.Add(paramName, paramValue);
                                break;
                            }

                            if (DataTypeHelper.IsDataSetType(parameter.ParameterTypeFullName))
                            {
                                string paramName = "d";
                                object paramValue = "ReturnedDataSet";
                                outParams.Add(paramName, paramValue);
                                break;
                            }

                            // For a complex return type, searches each assembly referenced by the
                            // component for the type and builds a sample instance from the first
                            // match. Every referenced assembly is loaded in turn until one yields
                            // the type.
                            Type paramValueType = null;
                            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
                            foreach (AssemblyName asmName in referencedAssemblies)
                            {
                                Type[] refTypeArray = Assembly.Load(asmName).GetTypes();

                                string refTypeId = parameter.ParameterTypeFullName;
                                // Array return types are matched by name rewriting: "Foo[]"
                                // becomes "FooCollection" for lookup, while arrays of simple types
                                // such as "System.String[]" are reported as "ReturnedStringArray"
                                // without a type search.
                                if (!String.IsNullOrEmpty(refTypeId) && refTypeId.Contains("[]"))
                                {
                                    string elementTypeId = refTypeId.Replace("[]", string.Empty);
                                    if (DataTypeHelper.IsSimpleType(elementTypeId))
                                    {
                                        string paramName = "d";
                                        object paramValue = "ReturnedStringArray";
                                        outParams.Add(paramName, paramValue);
                                        break;
                                    }

                                    refTypeId = refTypeId.Replace("[]", "Collection");
                                }

                                AssemblyHelper.GetAssemblyType(refTypeId, refTypeArray, ref paramValueType);

                                if (paramValueType != null)
                                {
                                    string paramName = "d";
                                    object paramValue = CreateInstance(paramValueType);
                                    outParams.Add(paramName, paramValue);
                                    break;
                                }
                            }

                            // A return parameter never goes into inParams; if no referenced
                            // assembly holds its type, outParams stays without a "d" entry.
                            continue;
                        }

                        string inParmName = parameter.Name;
                        object inParmValue = null;
                        // Types not supported in payloads get a null sample value, except
                        // StringCollection, which is instantiated even though the unsupported
                        // check would reject it.
                        if (!DataTypeHelper.IsUnsupportedTypeForPayload(parameter.ParameterTypeFullName) || parameter.ParameterTypeAsType.Name == typeof(StringCollection).Name)
                        {
                            inParmValue = CreateInstance(parameter.ParameterTypeAsType);
                        }

                        inParams.Add(inParmName, inParmValue);
                    }
                }
            }

            return new Model.Server.JsonPayload(inParams, outParams);
        }

        /// <summary>
        /// Interrogates the clr component method.
        /// </summary>
        /// <param name="componentMethod">The component method.</param>
        /// <returns>returns a ClrComponentMethod type value.</returns>
        public ClrComponentMethod InterrogateClrComponentMethod(ClrComponentMethod componentMethod)
        {
            ArgumentValidator.ValidateForNotNull("ClrComponentMethod", componentMethod);
            object componentMarkerObject = null;
            try
            {
                // Cleared up front so an unresolved class returns null parameter info instead of
                // stale data.
                componentMethod.ParametersInfo = null;
                Type[] typeArray = LoadAssembly((CompleteReferenceType)componentMethod.CompleteReferenceType, componentMethod.ComponentId).GetTypes();
                Type clrComponentClass = null;
                AssemblyHelper.GetAssemblyType(componentMethod.TypeId, typeArray, ref clrComponentClass);
                if (clrComponentClass != null)
                {
                    MethodInfo methodInfo = null;
                    if (componentMethod.PropertyInfo == 0)
                    {
                        AssemblyHelper.GetTypeMethod(clrComponentClass, componentMethod.MethodId, componentMethod.DuplicateMethodNumber, ref methodInfo);
                    }
                    else
                    {
                        AssemblyHelper.GetPropertyInfoMethod(clrComponentClass, componentMethod.MethodId, componentMethod.DuplicateMethodNumber, checked((short)componentMethod.PropertyInfo), ref methodInfo);
                    }

                    componentMethod.ParametersInfo = GetParametersInfo(methodInfo);
                }
            }
            finally
            {
                AssemblyHelper.DisposeObjectIfNeeded(componentMarkerObject);
                componentMarkerObject = null;
            }

            return componentMethod;
        }

        /// <summary>
        /// Interrogates the clr component class.
        /// </summary>
        /// <param name="dotNetClassIdentity">The dot net class identity.</param>
        /// <returns>returns a DotNetClass type.</returns>
        public DotNetClass InterrogateClrComponentClass(DotNetClassIdentity dotNetClassIdentity)
        {
            ArgumentValidator.ValidateForNotNull("dotNetClassIdentity", dotNetClassIdentity);

            DotNetClass dotNetClass = null;
            Assembly assembly = LoadAssembly((CompleteReferenceType)dotNetClassIdentity.ComponentReferenceType, dotNetClassIdentity.ComponentId);
            Type[] typeArray = assembly.GetTypes();
            Type clrComponentClass = null;

            AssemblyHelper.GetAssemblyType(dotNetClassIdentity.TypeId, typeArray, ref clrComponentClass);
            // The class is looked up in the component first, then in each referenced assembly; the
            // first match wins, and null is returned when none has it.
            if (clrComponentClass != null)
            {
                // First look in the component
                dotNetClass = new DotNetClass();
                dotNetClass.Members = GetDotNetMembersCollectionInfo(clrComponentClass, false);
            }
            else
            {
                // Look into associated libraries
                AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
                if (referencedAssemblies != null)
                {
                    foreach (AssemblyName asmName in referencedAssemblies)
                    {
                        Type[] refTypeArray = Assembly.Load(asmName).GetTypes();
                        AssemblyHelper.GetAssemblyType(dotNetClassIdentity.TypeId, refTypeArray, ref clrComponentClass);

                        if (clrComponentClass != null)
                        {
                            dotNetClass = new DotNetClass();
                            dotNetClass.Members = GetDotNetMembersCollectionInfo(clrComponentClass, false);
                            break;
                        }
                    }
                }
            }

            return dotNetClass;
        }

        /// <summary>
        /// Gets the dot net method info.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="clrMethodId">The CLR method id.</param>
        /// <param name="duplicateMethodNumber">The duplicate method number.</param>
        /// <returns>Returns a method info.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        public MethodInfo GetDotNetMethodInfo(AddIn assembly, string clrMethodId, short duplicateMethodNumber)
        {
            ArgumentValidator.ValidateForNotNull("assembly", assembly);
            bool isNotDuplicate = true;
            bool getMethodAsDuplicate = true;
            MethodInfo methodInfo = null;
            Type classType = GetClrComponentClass(assembly);

            // Fast path: a duplicate number of 1 means the first overload by name, so GetMethod is
            // tried directly; it throws AmbiguousMatchException when several public instance
            // overloads share the name, and the slower counting scan below is used instead.
            if (duplicateMethodNumber == 1 && clrMethodId != null)
            {
                getMethodAsDuplicate = false;
                try
                {
                    methodInfo = classType.GetMethod(clrMethodId, BindingFlags.Instance | BindingFlags.Public);
                }
                catch (AmbiguousMatchException)
                {
                    getMethodAsDuplicate = true;
                }
            }

            if (getMethodAsDuplicate)
            {
                MethodInfo[] methodInfoArray = classType.GetMethods(BindingFlags.Instance | BindingFlags.Public);

                // Walks public instance methods counting down duplicateMethodNumber on each name
                // match; the match taken is the one where the counter reaches 1. With
                // duplicateMethodNumber 3 and three overloads named "Run", the counter goes 3, 2,
                // 1, so the third "Run" in GetMethods order is returned. The loop uses the
                // non-short-circuit & but both operands are plain bools, so the result is the same
                // as &&.
                for (int count = 0; count < methodInfoArray.GetLength(0) & isNotDuplicate; ++count)
                {
                    MethodInfo methodInfoItem = methodInfoArray[count];

                    if (methodInfoItem.Name == clrMethodId)
                    {
                        if (duplicateMethodNumber == 1)
                        {
                            methodInfo = methodInfoItem;
                            isNotDuplicate = false;
                        }

                        // Guards the decrement below from wrapping short.MinValue round to
                        // short.MaxValue, which would let a later overload match unexpectedly.
                        if (duplicateMethodNumber == short.MinValue)
                        {
                            throw ExceptionHandler.CreateSystemException(ErrorCode.ClrMethodNotFound, null);
                        }

                        duplicateMethodNumber--;
                    }
                }
            }

            // Returns null when no method matches the name or the duplicate number is larger than
            // the number of overloads.
            return methodInfo;
        }
    }
}
