/*
 * Compiles script source into assemblies, loads .NET assemblies and picks types from them, and
 * runs a method on a created object, turning failures into user or system exceptions.
 * ExecuteInParentDomain drives a call in this order: rewrite web service references to generated
 * proxy assemblies, load the assembly and resolve the type, create the object (OpenAPI, web
 * service or default constructor), read method information, fill inputs, apply proxy settings, and
 * execute. The assemblyFullPath field is shared state: VerifyCallFromTrustedLibrary stores the
 * path of an assembly written from the store, and LoadAssemblyFromStore reuses it instead of
 * writing the assembly again. The contextScope field is passed by reference to the web service
 * header processor. UpdateOutputParams and ConvertJaggedArrayTo2DArray copy named results back
 * into a 2D array, transposing jagged arrays on the way.
 */
namespace DalsaTix.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.Text;
    using System.Web.Services.Protocols;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.ProcessAssembly;
    using DalsaTix.Core.Server;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.ScriptAssembly;
    using DalsaTix.Scripting.Utilities;

    /// <summary>
    ///  .NET controller includes all functionality associated with the .NET control mechanism.. includes working with both external.NET class libraries as well as scripts
    /// </summary>
    public partial class DotNetController
    {
        /// <summary>
        /// Compiles the script.
        /// </summary>
        /// <param name="scriptMethodParameters">The script method parameters.</param>
        /// <param name="compilerResults">The compiler results.</param>
        /// <param name="throwExceptionOnCompileError">Indicates whether to throw Exception on Compile Error or not</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
        private void CompileScript(ScriptMethodParameters scriptMethodParameters, out CompilationResults compilerResults, bool throwExceptionOnCompileError)
        {
            // The CompilerParameters object only carries the output assembly path here; that path
            // comes from AssemblyNameAndLocation and later decides both the temp file name and the
            // in-memory flag.
            System.CodeDom.Compiler.CompilerParameters compilerParameters = new System.CodeDom.Compiler.CompilerParameters();
            compilerParameters.OutputAssembly = scriptMethodParameters.ScriptMethodVariables.AssemblyNameAndLocation;
            System.CodeDom.Compiler.CodeDomProvider codeDomCompiler = null;

            // The CodeDom provider depends on the script type and is handed unchanged to
            // CompileWithRetries below.
            codeDomCompiler = this.GetCompiler(scriptMethodParameters.ScriptType);
            // The out parameter gets an empty result first, so it has a value before compilation;
            // a successful CompileWithRetries call replaces it.
            compilerResults = new CompilationResults();
            // The namespace-updated source is written back onto the parameters object, so the
            // caller sees the rewritten script after this call, not only the compiler.
            scriptMethodParameters.ScriptSource = this.UpdateNamespacesInScript(scriptMethodParameters.ScriptType, scriptMethodParameters.ScriptSource);
            var sourceCode = new StringBuilder();
            sourceCode.Append(scriptMethodParameters.ScriptSource);

            var assemblyCompiler = new AssemblyCompiler();

            // These three references go into every compilation: two resolved through FileAccessor
            // and System.Runtime.Serialization.dll by plain name.
            string[] additionlReferences = new string[] { FileAccessor.GetAssemblyReferencePath("Agility.Sdk.Model.dll"), FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.Model.dll"), "System.Runtime.Serialization.dll" };

            // For C# scripts, Microsoft.CSharp.dll and System.Core.dll are put in front, so the
            // list grows from three to five entries in that order, followed by the three base
            // references.
            if (scriptMethodParameters.ScriptType == DotNetScript.DotNetScriptType.CSharp)
            {
                List<string> csharpList = new List<string>() { "Microsoft.CSharp.dll", "System.Core.dll" };
                csharpList.AddRange(additionlReferences);
                additionlReferences = csharpList.ToArray();
            }

            // The built-in references are appended only when the caller already supplied a
            // reference array; the combined array is stored back on the parameters object, so the
            // caller sees the longer list afterwards.
            if (scriptMethodParameters.ScriptMethodVariables.AssemblyReferences != null)
            {
                scriptMethodParameters.ScriptMethodVariables.AssemblyReferences = scriptMethodParameters.ScriptMethodVariables.AssemblyReferences.Concat(additionlReferences).ToArray();
            }

            // This value is what reaches the compiler; when AssemblyReferences was null it stays
            // null and the built-in list is not passed.
            assemblyCompiler.AdditionalReferencedAssemblies = scriptMethodParameters.ScriptMethodVariables.AssemblyReferences;

            try
            {
                // Temporary compiler output goes to a "Temp\" subfolder of the process script
                // assembly folder, which is created on first use.
                var outputAssemblyName = ProcessAssemblyGenerator.ProcessScriptAssemblyFolderPath + @"Temp\";
                if (!System.IO.Directory.Exists(outputAssemblyName))
                {
                    System.IO.Directory.CreateDirectory(outputAssemblyName);
                }

                // The "N" format gives 32 hex digits with no hyphens, so each compile gets its own
                // temp file name in the shared Temp folder.
                var tempAssemblyFileName = Guid.NewGuid().ToString("N");

                string tempFileName = outputAssemblyName + tempAssemblyFileName + ".dll";
                // The temp file name is kept only when an output path was given; with a blank
                // OutputAssembly it becomes null.
                tempFileName = !string.IsNullOrWhiteSpace(compilerParameters.OutputAssembly) ? tempFileName : null;
                // The flag passed as generateInMemory is true exactly when OutputAssembly is
                // non-blank, the same condition that keeps tempFileName.
                bool generateInMemory = !string.IsNullOrWhiteSpace(compilerParameters.OutputAssembly);
                // The caller's throwExceptionOnCompileError is passed as the last argument;
                // CompileScriptAssembly passes false so it can inspect the error list itself.
                compilerResults = AssemblyGeneration.AssemblyGenerator.Instance.CompileWithRetries(sourceCode, compilerParameters.OutputAssembly, generateInMemory, tempFileName, assemblyCompiler.AdditionalReferencedAssemblies, false, null, codeDomCompiler, false, throwExceptionOnCompileError);
            }
            catch (NotImplementedException ex)
            {
                // A NotImplementedException is rethrown to the caller as a user exception.
                throw Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.UnknownErrorOccurredCallAdministrator, ex);
            }
        }

        /// <summary>
        /// update the output parameters from the parameter collections
        /// </summary>
        /// <param name="outputParameters">The output parameters.</param>
        /// <param name="parameterOutputParams">The parameter output params.</param>
        private void UpdateOutputParams(object outputParameters, ParameterCollection parameterOutputParams)
        {
            // Only a 2D object array is filled: row 0 holds parameter names and row 2 receives
            // values, so any other output shape leaves this method doing nothing.
            var retParams = outputParameters as object[,];
            if (retParams != null)
            {
                // Dimension 1 is the column count, one column per output parameter; for a 3x4
                // array four parameters are visited.
                int paramLength = retParams.GetLength(1);
                for (int index = 0; index < paramLength; index++)
                {
                    // Columns whose name cell is not a string are skipped and keep their current
                    // value.
                    var retParamName = retParams[0, index] as string;
                    if (retParamName != null)
                    {
                        // The value is looked up by the name from row 0 in the collection of
                        // produced outputs.
                        var value = parameterOutputParams[retParamName];
                        // A plain object[] is stored as it is; any other array is treated as
                        // object[][] and transposed into a 2D array before storing.
                        if (value is Array)
                        {
                            if (value.GetType() == typeof(object[]))
                            {
                                value = value as object[];
                            }
                            else
                            {
                                value = this.ConvertJaggedArrayTo2DArray(value as object[][]);
                            }
                        }

                        // Handle64BitLongData may replace the value by reference, so the adjusted
                        // value, not the raw one, lands in row 2.
                        AssemblyHelper.Handle64BitLongData(ref value);
                        retParams[2, index] = value;
                    }
                }
            }
        }

        /// <summary>
        /// converts the jagged array to 2 D array.
        /// </summary>
        /// <param name="jaggedArray">new value of the jagged array.</param>
        /// <returns>jagged array.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        private object[,] ConvertJaggedArrayTo2DArray(object[][] jaggedArray)
        {
            // The outer length becomes the column count and the first inner array's length becomes
            // the row count, so every inner array must be at least as long as the first; an empty
            // outer array makes GetValue(0) throw.
            int intfirstDim = jaggedArray.GetLength(0);
            int intsecondDim = ((object[])jaggedArray.GetValue(0)).GetLength(0);
            // The result is transposed: jagged[i][j] goes to [j, i]. For three inner arrays of two
            // items, {{a,b},{c,d},{e,f}}, the result is 2x3 with [0,2] = e and [1,0] = b.
            object[,] array = new object[intsecondDim, intfirstDim];
            for (int i = 0; i < intfirstDim; i++)
            {
                for (int j = 0; j < intsecondDim; j++)
                {
                    array.SetValue(jaggedArray[i][j], j, i);
                }
            }

            return array;
        }

        /// <summary>
        /// Gets the CLR component class.
        /// </summary>
        /// <param name="addInEntity">The AddIn entity.</param>
        /// <returns>System type</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:Remove the call to Assembly.LoadFrom", Justification = "this call is valid for us.")]
        private Type GetClrComponentClass(Core.Model.Server.AddIn addInEntity)
        {
            // A null AddIn entity is rejected before any assembly is loaded.
            ArgumentValidator.ValidateForNotNull("AddInEntity", addInEntity);

            System.Reflection.Assembly assembly = null;
            // Load type 0 makes AssemblyId a file path for LoadFrom; any other value makes it an
            // assembly name for Assembly.Load.
            if (addInEntity.AssemblyLoadType == 0)
            {
                assembly = System.Reflection.Assembly.LoadFrom(addInEntity.AssemblyId);
            }
            else
            {
                assembly = System.Reflection.Assembly.Load(addInEntity.AssemblyId);
            }

            // The class is matched by full name, so ClassName must include the namespace; no match
            // gives null.
            return this.GetTypeFromAssembly(assembly, addInEntity.ClassName);
        }

        /// <summary>
        /// Gets the CLR class type.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="className">Name of the class.</param>
        /// <returns>The Type of the Class</returns>
        private Type GetTypeFromAssembly(Assembly assembly, string className)
        {
            ArgumentValidator.ValidateForNotNull("assembly", assembly);

            Type classType = null;
            // GetTypes can throw ReflectionTypeLoadException when some types in the assembly
            // cannot load; this method does not catch it.
            Type[] types = assembly.GetTypes();
            // The whole array is scanned without stopping, so if several valid types share the
            // full name the last one wins.
            for (int index = 0; index < types.GetLength(0); index++)
            {
                Type type = types[index];
                // Types that fail EnsureTypeIsValid are never matched, even when their full name
                // equals className.
                if (type.EnsureTypeIsValid())
                {
                    if (type.FullName == className)
                    {
                        classType = type;
                    }
                }
            }

            return classType;
        }

        /// <summary>
        /// Gets the hidden property methods.
        /// </summary>
        /// <param name="propertyInfo">The property information.</param>
        /// <returns>list of hidden method informations.</returns>
        private List<MethodInfo> GetHiddenPropertyMethods(PropertyInfo[] propertyInfo)
        {
            // The list holds the base-class methods that are hidden, not the derived accessors
            // that hide them.
            List<MethodInfo> hiddenMethodInformations = new List<MethodInfo>();
            for (int index = 0; index < propertyInfo.GetLength(0); index++)
            {
                // Only the first accessor returned (non-public accessors included) is checked for
                // each property.
                MethodInfo item1 = propertyInfo[index].GetAccessors(true)[0];
                MethodInfo hiddenMethod = null;
                if (this.IsHiding(item1, ref hiddenMethod))
                {
                    hiddenMethodInformations.Add(hiddenMethod);
                }
            }

            return hiddenMethodInformations;
        }

        /// <summary>
        /// Determines whether the specified method info is hiding.
        /// </summary>
        /// <param name="methodInfo">The method info.</param>
        /// <param name="hiddenBaseMethodInfo">The hidden base method information.</param>
        /// <returns>  <c>true</c> if the specified method info is hiding; otherwise, <c>false</c>.  </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is Ok")]
        private bool IsHiding(MethodInfo methodInfo, ref MethodInfo hiddenBaseMethodInfo)
        {
            // The output is cleared first, so a false result always leaves hiddenBaseMethodInfo
            // null, even when a private base match was found.
            hiddenBaseMethodInfo = null;
            if (methodInfo == null)
            {
                throw new ArgumentNullException("methodInfo");
            }

            // Equal declaring types mean the method is not an override; only such methods can hide
            // a base member, so overrides return false here.
            if (methodInfo.DeclaringType == methodInfo.GetBaseDefinition().DeclaringType)
            {
                // A declaring type with no base type, such as Object, cannot hide anything and
                // falls through to false.
                Type baseType = methodInfo.DeclaringType.BaseType;
                if (baseType != null)
                {
                    // Base methods are searched with public, non-public, instance and static
                    // flags, so a hiding candidate is found whatever its kind.
                    foreach (MethodInfo baseMethod in baseType.GetMethods(BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                    {
                        if (baseMethod.Name == methodInfo.Name)
                        {
                            ParameterInfo[] baseParams = baseMethod.GetParameters();
                            ParameterInfo[] methodParams = methodInfo.GetParameters();
                            // Methods whose names match but whose parameter counts differ are
                            // overloads, not hidden members, and are passed over.
                            if (baseParams.Length == methodParams.Length)
                            {
                                int methodParamCounter = 0;
                                for (; methodParamCounter < baseParams.Length; methodParamCounter++)
                                {
                                    // A position fails when the parameter types differ or only one
                                    // side is an out parameter; the return type is never compared.
                                    if (baseParams[methodParamCounter].ParameterType != methodParams[methodParamCounter].ParameterType || ((baseParams[methodParamCounter].Attributes.HasFlag(ParameterAttributes.Out) &&
                                        !methodParams[methodParamCounter].Attributes.HasFlag(ParameterAttributes.Out)) || (!baseParams[methodParamCounter].Attributes.HasFlag(ParameterAttributes.Out) &&
                                        methodParams[methodParamCounter].Attributes.HasFlag(ParameterAttributes.Out))))
                                    {
                                        break;
                                    }
                                }

                                // The counter reaches the length only when no position failed; a
                                // method with no parameters matches at once.
                                if (methodParamCounter == baseParams.Length)
                                {
                                    // we found a match
                                    hiddenBaseMethodInfo = baseMethod;
                                    // The first matching base method found ends the search.
                                    break;
                                }
                            }
                        }
                    }

                    // A matching base method that is private is not counted as hidden, so the
                    // method returns false.
                    if (hiddenBaseMethodInfo != null && !hiddenBaseMethodInfo.IsPrivate)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates proxy.
        /// </summary>
        /// <param name="parameterMappingXml">The parameter mapping XML.</param>
        /// <param name="clrCompleteReferenceType">Type of the CLR complete reference.</param>
        /// <param name="clrCompId">The CLR comp id.</param>
        /// <param name="settingsXml">The settings XML.</param>
        /// <param name="webServiceName">Name of the web service.</param>
        /// <param name="webServiceUrl">The web service URL.</param>
        /// <param name="webServiceSettings">The web service settings.</param>
        /// <param name="credentials">The credentials.</param>
        private void GetWebServiceProxyDetailsIfRequired(string parameterMappingXml, ref short clrCompleteReferenceType, ref string clrCompId, ref string settingsXml, ref string webServiceName, ref Uri webServiceUrl, ref WebServiceSettingsEntity webServiceSettings, ref System.Net.NetworkCredential credentials)
        {
            // Only the two web service reference kinds change anything; for every other kind all
            // ref arguments come back unchanged.
            if (clrCompleteReferenceType == (short)CompleteReferenceType.WebServiceReference || clrCompleteReferenceType == (short)CompleteReferenceType.OpenApiWebServiceReference)
            {
                var type = string.Empty;
                // The details fill the proxy assembly location (type), settings XML, service name
                // and URL by reference; the URL must be set before the whitelist check reads
                // AbsoluteUri.
                this.GetWebServiceDetails(clrCompId, parameterMappingXml, ref type, ref settingsXml, ref webServiceName, ref webServiceUrl);
                // The service URL is checked against the whitelist before credentials are read or
                // any proxy is generated.
                WhitelistValidator.ValidateForServiceUrlWhitelist(webServiceUrl.AbsoluteUri);

                // From here clrCompId is the proxy assembly location taken from the service
                // details, not the original reference id.
                clrCompId = type;

                //// Since We already know it is a web service, If use default proxy is true we need to set the type of clrCompleteReference is as default type (External .NET Assembly)
                if (clrCompleteReferenceType == (short)CompleteReferenceType.WebServiceReference)
                {
                    // A plain web service reference is turned into an external .NET assembly
                    // reference so the generated proxy loads like any other assembly; an OpenAPI
                    // reference keeps its own kind.
                    clrCompleteReferenceType = Convert.ToInt16(CompleteReferenceType.ExternalDotNetAssembly, System.Globalization.CultureInfo.InvariantCulture);
                }

                // The settings XML gives both the credentials returned to the caller and the
                // settings entity, which is filled by reference.
                credentials = this.GetWebServiceSettings(settingsXml, webServiceName, ref webServiceSettings);
                // A proxy is generated only when no file exists at clrCompId, so an existing proxy
                // assembly is reused.
                if (!System.IO.File.Exists(clrCompId))
                {
                    var generatedWebServiceData = this.GenerateWebServiceProxy(webServiceName, clrCompId, webServiceUrl.AbsoluteUri, settingsXml, true);

                    var dllName = generatedWebServiceData.ProxyDllName;
                    // A clrCompId that does not end in .dll is treated as a location prefix, and
                    // the generated proxy DLL name is appended to form the full file name.
                    if (!clrCompId.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                    {
                        clrCompId = clrCompId + dllName;
                    }
                }
            }
        }

        /// <summary>
        /// Checks for potential web service xp dll execution.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Ok")]
        private void CheckForPotentialWebServiceProxyDLLExecution(AssemblyMethodParameters methodParameters)
        {
            // Runs before the assembly is loaded, because it replaces ClrCompId and, for plain web
            // services, ClrCompRefType, which the load step reads.
            if (methodParameters.ClrCompRefType == (int)CompleteReferenceType.WebServiceReference)
            {
                var type = string.Empty;
                // The current name is passed in as the starting value because GetWebServiceDetails
                // takes it by reference and may replace it.
                var webServiceName = methodParameters.WebServiceName;
                var xml = string.Empty;
                Uri webServiceUrl = null;
                this.GetWebServiceDetails(methodParameters.ClrCompId, methodParameters.ParametersMappingXml, ref type, ref xml, ref webServiceName, ref webServiceUrl);
                // The URL is checked against the whitelist before settings, credentials or proxy
                // generation are touched.
                WhitelistValidator.ValidateForServiceUrlWhitelist(webServiceUrl.AbsoluteUri);
                methodParameters.WebServiceName = webServiceName;
                methodParameters.SettingsXml = xml;
                methodParameters.ClrCompId = type;
                // Switching to ExternalDotNetAssembly makes the later LoadAssembly call treat the
                // proxy as an ordinary assembly file.
                methodParameters.ClrCompRefType = (short)CompleteReferenceType.ExternalDotNetAssembly;
                // The stored settings may be null or of another type; the entity filled by
                // GetWebServiceSettings is written back so CreateObjectForWebService and
                // InitializeWebServiceSettings see it.
                var webServiceSettings = methodParameters.WebServiceSettings as WebServiceSettingsEntity;
                methodParameters.Credentials = this.GetWebServiceSettings(methodParameters.SettingsXml, methodParameters.WebServiceName, ref webServiceSettings);
                methodParameters.WebServiceSettings = webServiceSettings;
                if (!System.IO.File.Exists(methodParameters.ClrCompId))
                {
                    // The proxy is generated only when its file is missing; the generator's
                    // returned data is not used here.
                    this.GenerateWebServiceProxy(methodParameters.WebServiceName, methodParameters.ClrCompId, webServiceUrl.AbsoluteUri, methodParameters.SettingsXml, true);
                    return;
                }
            }
            else if (methodParameters.ClrCompRefType == (int)CompleteReferenceType.OpenApiWebServiceReference)
            {
                var type = string.Empty;
                var webServiceName = methodParameters.WebServiceName;
                var xml = string.Empty;
                Uri webServiceUrl = null;
                this.GetWebServiceDetails(methodParameters.ClrCompId, methodParameters.ParametersMappingXml, ref type, ref xml, ref webServiceName, ref webServiceUrl);
                WhitelistValidator.ValidateForServiceUrlWhitelist(webServiceUrl.AbsoluteUri);
                methodParameters.WebServiceName = webServiceName;
                methodParameters.SettingsXml = xml;
                methodParameters.ClrCompId = type;
                var webServiceSettings = methodParameters.WebServiceSettings as WebServiceSettingsEntity;
                methodParameters.Credentials = this.GetWebServiceSettings(methodParameters.SettingsXml, methodParameters.WebServiceName, ref webServiceSettings);
                methodParameters.WebServiceSettings = webServiceSettings;
                // The OpenAPI update runs after settings are resolved and before the file check,
                // so the check sees whatever ClrCompId it leaves.
                OpenAPI.OpenAPIIntegrator.UpdateAssemblyMethodParametersForOpenAPIExecution(methodParameters, webServiceSettings, webServiceUrl);

                if (!System.IO.File.Exists(methodParameters.ClrCompId))
                {
                    this.GenerateWebServiceProxy(methodParameters.WebServiceName, methodParameters.ClrCompId, webServiceUrl.AbsoluteUri, methodParameters.SettingsXml, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Created web service object if it has the web service settings.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void CreateObjectForWebService(AssemblyMethodParameters methodParameters)
        {
            // The settings may be null, in which case only the plain default-constructor path is
            // taken.
            var webServiceSettings = methodParameters.WebServiceSettings as WebServiceSettingsEntity;
            var webServiceHeaderProcessor = new WebServiceHeaderProcessor();
            try
            {
                // if it has the web service settings, then only proceed with the web service object creation
                if (webServiceSettings != null && webServiceSettings.WcfEnabled)
                {
                    Type processedAssemblyType = methodParameters.ProcessedVariables.AssemblyType;
                    methodParameters.ProcessedVariables.ObjCreated = this.CreateObject(methodParameters, webServiceSettings, ref processedAssemblyType);
                    methodParameters.ProcessedVariables.AssemblyType = processedAssemblyType;
                }
                else
                {
                    // For a non-WCF service with settings, the certificate check is applied before
                    // the proxy object is constructed.
                    if (webServiceSettings != null)
                    {
                        Common.Security.CertificateHelper.ApplyCertificateCheck();
                    }

                    // Non-WCF proxies need a public parameterless constructor on the resolved
                    // type.
                    methodParameters.ProcessedVariables.ObjCreated = Activator.CreateInstance(methodParameters.ProcessedVariables.AssemblyType);
                }

                // The shared contextScope field is passed by reference so the header processor can
                // set it for the following call.
                webServiceHeaderProcessor.PopulateWebServiceHeaders(methodParameters, webServiceSettings, ref this.contextScope, webServiceSettings.WcfEnabled);
            }
            catch (System.Exception ex)
            {
                // Exceptions that wrap another, such as those from reflection-based construction,
                // are replaced by their inner exception; others are rethrown unchanged.
                if (ex.InnerException != null)
                {
                    throw ex.InnerException;
                }

                throw;
            }
        }

        /// <summary>
        /// Initializes the web service settings.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        private void InitializeWebServiceSettings(AssemblyMethodParameters methodParameters)
        {
            // Proxy settings are applied only when the default proxy is used and the service is
            // not WCF-enabled.
            if (methodParameters.UseDefaultProxy)
            {
                var settingsEntity = methodParameters.WebServiceSettings as WebServiceSettingsEntity;

                // check if it is a web service
                if (settingsEntity != null && !settingsEntity.WcfEnabled)
                {
                    // WebRequest.DefaultWebProxy is static, so these default credentials apply to
                    // every later web request in the AppDomain, not just this call.
                    System.Net.WebRequest.DefaultWebProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;

                    // set the credentials and, if one is given, the EndPoint Url
                    var endPointurl = settingsEntity.EndPointUrl;

                    // The property setters are called by reflected name, so the proxy type must
                    // expose public set_Credentials, set_Url and set_Timeout methods; a missing
                    // one makes GetMethod return null and the Invoke call throw.
                    methodParameters.ProcessedVariables.AssemblyType.GetMethod("set_Credentials").Invoke(methodParameters.ProcessedVariables.ObjCreated, new object[] { methodParameters.Credentials });
                    // The proxy's own URL is overridden only when the settings give a non-empty
                    // endpoint URL.
                    if (!string.IsNullOrEmpty(endPointurl))
                    {
                        methodParameters.ProcessedVariables.AssemblyType.GetMethod("set_Url").Invoke(methodParameters.ProcessedVariables.ObjCreated, new object[] { endPointurl });
                    }

                    // for setting the timeout period of web service.
                    methodParameters.ProcessedVariables.AssemblyType.GetMethod("set_Timeout").Invoke(methodParameters.ProcessedVariables.ObjCreated, new object[] { this.SetWebserviceTimeoutPeriod(methodParameters.ExpectedDurationInSeconds) });

                    // A client certificate is added only when the settings ask for one and one is
                    // found; the object is then used as an HttpWebClientProtocol.
                    if (settingsEntity.UseClientCertificate)
                    {
                        var clientCertificate = this.GetClientCertificate(settingsEntity, methodParameters.WebServiceName);
                        if (clientCertificate != null)
                        {
                            (methodParameters.ProcessedVariables.ObjCreated as HttpWebClientProtocol).ClientCertificates.Add(clientCertificate);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the invokable assembly in parent domain (or) in current AppDomain.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns>AssemblyOutput with all output values</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "We are calling dispose method only in case of exception")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We will be dealing with the type of InnerExceptions; so, we are catching the general exception")]
        private AssemblyOutput ExecuteInParentDomain(AssemblyMethodParameters methodParameters)
        {
            // Stays null unless ExecuteMethod or the OpenAPI exception handler produces a result.
            AssemblyOutput output = null;

            // Must run before loading, since it can replace ClrCompId and ClrCompRefType with
            // those of a generated proxy assembly.
            this.CheckForPotentialWebServiceProxyDLLExecution(methodParameters);

            // One executor handles load errors, method lookup, input processing and execution for
            // this call.
            var executor = new DotNetAssemblyExecutor();

            try
            {
                // The reference kind decides how ClrCompId is loaded; all of the assembly's types
                // are read for the lookup below.
                methodParameters.ProcessedVariables.Assembly = this.LoadAssembly((CompleteReferenceType)methodParameters.ClrCompRefType, methodParameters.ClrCompId);
                methodParameters.ProcessedVariables.AssemblyTypes = methodParameters.ProcessedVariables.Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException excep) when (excep.Types.Any(type => type != null && type.FullName == methodParameters.ClrTypeId))
            {
                // The class to run loaded (the library holds types that Mono can't load): its types that load serve.
                methodParameters.ProcessedVariables.AssemblyTypes = excep.Types.Where(type => type != null).ToArray();
            }
            catch (System.Exception excep)
            {
                // Any other load failure, including a partial load that lacks the requested type,
                // is passed to the executor together with the UseDefaultProxy flag.
                executor.ProcessAssemblyLoadException(excep, methodParameters.UseDefaultProxy);
            }

            // Getting method from Any type
            Type assemblyType = methodParameters.ProcessedVariables.AssemblyType;
            // The type is picked by ClrTypeId from the loaded types; the current AssemblyType is
            // passed in because the helper fills it by reference.
            AssemblyHelper.GetAssemblyType(methodParameters.ClrTypeId, methodParameters.ProcessedVariables.AssemblyTypes, ref assemblyType);
            // A type id that matches nothing becomes a user-facing NoProcessWithNameFound error
            // carrying that id.
            if (assemblyType == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoProcessWithNameFound, null, methodParameters.ClrTypeId);
            }

            methodParameters.ProcessedVariables.AssemblyType = assemblyType;
            // Object creation is chosen in order: OpenAPI references first, then any web service
            // settings, otherwise a default constructor.
            if (methodParameters.ClrCompRefType == (int)CompleteReferenceType.OpenApiWebServiceReference)
            {
                OpenAPI.OpenAPIIntegrator.CreateObjectForOpenAPIService(methodParameters);
            }
            else if (methodParameters.WebServiceSettings != null)
            {
                this.CreateObjectForWebService(methodParameters);
            }
            else
            {
                methodParameters.ProcessedVariables.ObjCreated = Activator.CreateInstance(methodParameters.ProcessedVariables.AssemblyType);
            }

            // Method information is read only once the object and its type are fixed.
            executor.GetMethodInformation(methodParameters);

            try
            {
                // Robot calls get the live parameters object put into their inputs before the
                // inputs are processed.
                this.ProcessAsyncRobotCall(ref methodParameters);

                executor.ProcessMethodInputs(methodParameters);

                // Proxy credentials, URL and timeout are set after inputs are processed and before
                // the method runs.
                if (methodParameters.UseDefaultProxy)
                {
                    this.InitializeWebServiceSettings(methodParameters);
                }

                output = executor.ExecuteMethod(methodParameters);
            }
            catch (System.Exception x)
            {
                // The created object is disposed on any failure before the exception is
                // translated.
                AssemblyHelper.DisposeObjectIfNeeded(methodParameters.ProcessedVariables.ObjCreated);
                // For OpenAPI calls, a wrapped failure is turned into output by the OpenAPI
                // handler instead of being thrown; an unwrapped one is rethrown as is.
                if (methodParameters.ClrCompRefType == (int)CompleteReferenceType.OpenApiWebServiceReference)
                {
                    if (x.InnerException != null)
                    {
                        output = OpenAPI.OpenAPIIntegrator.HandleOpenAPIServiceException(x, methodParameters);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    // Other failures are logged, and the inner exception is preferred; anything
                    // that is not a UserException is wrapped as ReferencedScriptFailed, while a
                    // UserException passes through unchanged.
                    ExceptionHandler.LogException(x);

                    if (x.InnerException != null)
                    {
                        if (!(x.InnerException is UserException))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ReferencedScriptFailed, x.InnerException);
                        }

                        throw x.InnerException;
                    }
                    else
                    {
                        if (!(x is UserException))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ReferencedScriptFailed, x);
                        }

                        throw;
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Process the Async Kapow Robot call.
        /// Applicable only for NativX/Kapow External .NET Robot Assemblies.
        /// </summary>
        /// <param name="methodParameters">The Method Parameters.</param>
        private void ProcessAsyncRobotCall(ref AssemblyMethodParameters methodParameters)
        {
            // Only the ExecuteRobot3 method on a type whose id contains the robot type name is
            // affected; all other calls leave inputs untouched.
            if (methodParameters.ClrTypeId != null && methodParameters.ClrTypeId.Contains("DalsaTix.Integration.Kapow.Robot") && methodParameters.ClrMethodId == "ExecuteRobot3")
            {
                // The direct cast throws InvalidCastException when inputs are not a 2D array; null
                // passes the cast and is skipped.
                object[,] clrCompInputs = (object[,])methodParameters.ClrCompInputs;
                if (clrCompInputs != null)
                {
                    // Length divided by 3 assumes three rows (name, type, value): a 3x4 input has
                    // Length 12 and gives 4 columns.
                    var length = clrCompInputs.Length / 3;
                    for (int index = 0; index < length; index++)
                    {
                        // Any column whose row-1 type name is AssemblyMethodParameters gets the
                        // current parameters object in row 2, replacing what the caller put there.
                        if ((string)clrCompInputs[1, index] == typeof(AssemblyMethodParameters).FullName)
                        {
                            clrCompInputs[2, index] = methodParameters;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compiles the script assembly.
        /// </summary>
        /// <param name="scriptMethodParameters">The script method parameters.</param>
        /// <returns>true if compilation failed due to file access error, false otherwise</returns>
        /// <exception cref="System.Exception">
        /// if the script did not compile
        /// </exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "This should be a system exception as we dont know which error will be raised.")]
        private bool CompileScriptAssembly(ScriptMethodParameters scriptMethodParameters)
        {
            bool isFileAccessError = false;
            CompilationResults compilationResults;
            // Compilation errors are not thrown here, so the error list can be checked for file
            // access problems first.
            this.CompileScript(scriptMethodParameters, out compilationResults, false);

            if (compilationResults.Errors != null)
            {
                // The first error whose trimmed number is found in the file access error constant
                // marks the failure as a file access error and stops the scan.
                foreach (CompilationErrorInfo error in compilationResults.Errors)
                {
                    if (DalsaTix.Common.Constants.GeneralConstants.FileAccessError.Contains(error.ErrorNumber.Trim()))
                    {
                        isFileAccessError = true;
                        break;
                    }
                }
            }

            // On a file access error nothing is thrown and ScriptAssembly stays unset; the caller
            // only gets true back.
            if (!isFileAccessError)
            {
                // Any non-zero native compiler return value becomes a FailedToCompileScript system
                // exception carrying the error text.
                if (compilationResults.CompilerResults.NativeCompilerReturnValue != 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToCompileScript, null, compilationResults.Errors.ErrorsAsText);
                }

                // The compiled assembly is kept on the parameters object for the later script
                // execution.
                scriptMethodParameters.ScriptMethodVariables.ScriptAssembly = compilationResults.CompilerResults.CompiledAssembly;
            }

            return isFileAccessError;
        }

        /// <summary>
        /// Loads the assembly from the store.
        /// </summary>
        /// <param name="clrCompId">The CLR comp identifier.</param>
        /// <returns>The Loaded Assembly</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "o")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "ok")]
        private Assembly LoadAssemblyFromStore(string clrCompId)
        {
            // A path cached by VerifyCallFromTrustedLibrary is reused so the store assembly is not
            // written twice; the path written here is not cached.
            var assemblyFullPath = this.assemblyFullPath;
            if (string.IsNullOrEmpty(assemblyFullPath))
            {
                string assemblyName = string.Empty;
                assemblyFullPath = this.WriteAssemblyFromStore(clrCompId, null, ref assemblyName);
            }

            return Assembly.LoadFrom(assemblyFullPath);
        }

        /// <summary>
        /// Determines whether [is kapow robot execution].
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns>  <c>true</c> if [is kapow robot execution] [the specified method parameters]; otherwise, <c>false</c>.  </returns>
        private bool IsKapowRobotExecution(AssemblyMethodParameters methodParameters)
        {
            // The component id must contain the robot assemblies folder, with backslash and case
            // as written; a null parameters object gives false.
            if (methodParameters != null && methodParameters.ClrCompId.Contains("Generated Assemblies\\Robot Assemblies"))
            {
                // Only these three method names, compared ordinally, count as robot execution.
                if (string.Equals(methodParameters.ClrMethodId, "ExecuteRobot2", StringComparison.Ordinal) || string.Equals(methodParameters.ClrMethodId, "ExecuteRobot", StringComparison.Ordinal) || string.Equals(methodParameters.ClrMethodId, "ExecuteRobot3", StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the stored .NET assembly full path.
        /// </summary>
        /// <param name="clrCompId">The CLR comp ID.</param>
        /// <returns>The full path of the Assembly.</returns>
        private string GetStoredDotNetAssemblyFullPath(string clrCompId)
        {
            // Store assemblies live in a fixed subfolder of the output folder.
            var fullPath = FileAccessor.GetOutputFolder + @"\Generated Assemblies\.NET Assemblies";

            // Everything from the first ".DLL", matched case-insensitively through upper-casing,
            // is cut off: "Orders.dll" gives the folder path plus separator plus "Orders". An id
            // with no ".DLL" makes IndexOf return -1 and Remove throw.
            var dllPath = fullPath + System.IO.Path.DirectorySeparatorChar + clrCompId.Remove(clrCompId.ToUpperInvariant().IndexOf(".DLL", StringComparison.CurrentCulture));

            // Only the folder is created; the returned path has no extension and may not exist
            // yet.
            if (!FileAccessor.DoesDirectoryExists(fullPath))
            {
                System.IO.Directory.CreateDirectory(fullPath);
            }

            return dllPath;
        }

        /// <summary>
        /// Verifies the call from trusted library.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <param name="actualAssemblyName">Actual name of the assembly.</param>
        /// <param name="dllName">Name of the DLL.</param>
        /// <returns>true if it is trusted; false otherwise</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We will be dealing with the type of InnerExceptions; so, we are catching the general exception")]
        private bool VerifyCallFromTrustedLibrary(AssemblyMethodParameters methodParameters, ref string actualAssemblyName, ref string dllName)
        {
            Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary Start", Common.Logging.LogCategory.Debug);

            AssemblyName assemblyName = null;
            var shortAssemblyName = string.Empty;
            var strDotNetAssemblyFullPath = methodParameters.ClrCompId;

            // The reference kind decides which file's assembly name is checked; kinds not listed
            // use ClrCompId as the path unchanged.
            switch ((CompleteReferenceType)methodParameters.ClrCompRefType)
            {
                case CompleteReferenceType.BuiltInAssembly:
                    // For built-in assemblies the check reads the executing assembly's full name,
                    // not the referenced one.
                    if (AssemblyHelper.DoesAssemblyContainTAPublicKey(System.Reflection.Assembly.GetExecutingAssembly().FullName))
                    {
                        return true;
                    }

                    return false;

                case CompleteReferenceType.DotNetAssemblyFromStore:
                    // The store assembly is written to disk and its path cached in the field that
                    // LoadAssemblyFromStore reuses; shortAssemblyName is filled here and enables
                    // the renaming step below.
                    this.assemblyFullPath = this.WriteAssemblyFromStore(strDotNetAssemblyFullPath, null, ref shortAssemblyName);
                    strDotNetAssemblyFullPath = this.assemblyFullPath;
                    break;

                case CompleteReferenceType.ExternalDotNetAssembly:

                    // A path without a colon is treated as relative and resolved against the
                    // executing assembly's folder; if no file is found there the call is
                    // untrusted.
                    if (!strDotNetAssemblyFullPath.Contains(":"))
                    {
                        var path = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + System.IO.Path.DirectorySeparatorChar + strDotNetAssemblyFullPath;
                        if (!System.IO.File.Exists(path))
                        {
                            return false;
                        }

                        strDotNetAssemblyFullPath = path;
                    }

                    break;
            }

            Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary-GetAssemblyName With Retry: " + strDotNetAssemblyFullPath, Common.Logging.LogCategory.Debug);
            // The assembly name is read from the resolved file, with retries, so its public key
            // token can be checked.
            assemblyName = this.GetAssemblyNameWithRetries(strDotNetAssemblyFullPath);

            // An assembly carrying the expected public key is trusted and is not renamed.
            if (AssemblyHelper.DoesAssemblyContainTAPublicKey(assemblyName.FullName))
            {
                Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary-DoesAssemblyContainTAPublicKey", Common.Logging.LogCategory.Debug);
                return true;
            }

            // Only assemblies written from the store reach this step; actualAssemblyName, dllName
            // and ClrCompId are rewritten through the short name.
            if (!string.IsNullOrEmpty(shortAssemblyName))
            {
                Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary-GetAssemblyNameFromAssemblyFullName", Common.Logging.LogCategory.Debug);
                actualAssemblyName = AssemblyHelper.GetAssemblyNameFromAssemblyFullName(assemblyName.FullName).Trim();

                Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary-GetModifiedDotNetAssemblyName", Common.Logging.LogCategory.Debug);
                dllName = AssemblyNameGenerator.GetModifiedDotNetAssemblyName(actualAssemblyName, shortAssemblyName).Trim();
                methodParameters.ClrCompId = AssemblyNameGenerator.GetDotNetAssemblyName(methodParameters.ClrCompId, shortAssemblyName.Trim());

                Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary-New dll Name: " + methodParameters.ClrCompId, Common.Logging.LogCategory.Debug);
            }

            Common.Logging.Logger.LogMessage("VerifyCallFromTrustedLibrary End", Common.Logging.LogCategory.Debug);
            // Untrusted libraries return false, even after renaming; the renamed values reach the
            // caller through the ref parameters and ClrCompId.
            return false;
        }

        /// <summary>
        /// returns Scriptmethodparameters from script.
        /// </summary>
        /// <param name="script">script parameter</param>
        /// <returns>scriptmethodparams</returns>
        private ScriptMethodParameters ReturnScriptMethodParameters(object script)
        {
            ScriptMethodParameters scriptMethodParameters = null;
            // Exact type checks mean a subclass of either script type matches neither branch and
            // the method returns null; a null script throws on GetType.
            if (script.GetType() == typeof(DotNetScript))
            {
                var dotNetScript = (DotNetScript)script;

                // passing reference of DC as null because Processes does not require DC to run
                // reference of Data objects in DC will have fully qualified path to DC so not required anyway
                List<string> processreferences = this.GetProcessReferences(null, dotNetScript.References);
                // DotNetScript references come from GetProcessReferences with no data container.
                scriptMethodParameters = new ScriptMethodParameters();
                scriptMethodParameters.ScriptMethodVariables = new ScriptMethodVariables();
                scriptMethodParameters.ScriptType = dotNetScript.ScriptType;
                scriptMethodParameters.ScriptSource = dotNetScript.ScriptText;
                scriptMethodParameters.ScriptMethodVariables.AssemblyReferences = processreferences.ToArray();
            }

            if (script.GetType() == typeof(Script))
            {
                var dotNetScript = (Script)script;
                scriptMethodParameters = new ScriptMethodParameters();
                scriptMethodParameters.ScriptMethodVariables = new ScriptMethodVariables();
                scriptMethodParameters.ScriptType = dotNetScript.ScriptType;
                scriptMethodParameters.ScriptSource = dotNetScript.ScriptSource;
                // Script references come from a 2D array instead of a flat list.
                scriptMethodParameters.ScriptMethodVariables.AssemblyReferences = this.GetReferencesFrom2dArray(dotNetScript.References);
            }

            return scriptMethodParameters;
        }

        /// <summary>
        /// Adds the Dynamic Type additional parameter.
        /// </summary>
        /// <param name="parameterEntity">parameter entity</param>
        /// <param name="paramterName">parameter name</param>
        /// <param name="memberClassName">member class name</param>
        /// <param name="parameterMemberDataType">parameter member data type</param>
        private void AddAdditionalParameter(parameters parameterEntity, string paramterName, string memberClassName, string parameterMemberDataType)
        {
            // The Name member is an inline string holding the parameter name.
            member name = new member();
            name.type = "System.String";
            name.source = "inline";
            name.name = "Name";
            name.value = paramterName;

            // The Type member is an inline Int16 with the fixed value "2".
            member paramType = new member();
            paramType.type = "System.Int16";
            paramType.source = "inline";
            paramType.name = "Type";
            paramType.value = "2";
            // Unlike the inline members, the Value member takes its source, value and field from
            // the parameter name.
            member paramValue = new member();
            paramValue.type = "System.Object";
            paramValue.source = paramterName;
            paramValue.value = paramterName;
            paramValue.field = paramterName;
            paramValue.name = "Value";

            // The wrapper member has the given class name as its type and holds Name, Type and
            // Value as children in that order.
            member paramDef = new member();
            paramDef.member1 = new memberCollection();
            paramDef.member1.Add(name);
            paramDef.member1.Add(paramType);
            paramDef.member1.Add(paramValue);
            paramDef.type = memberClassName;

            // The assembled definition is added to the parameter entity as an input with the given
            // member data type.
            AddInputParameter(parameterEntity, parameterMemberDataType, paramDef);
        }
    }
}
