using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.References.WebServices;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.DotNetController;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.OpenAPI;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.RestfulWebService;
using DalsaTix.Core.Server;
using DalsaTix.Scripting.DotNetAssembly;
using Microsoft.CodeDom.Providers.DotNetCompilerPlatform;
using Newtonsoft.Json;
using NSwag;
using NSwag.CodeGeneration.CSharp;
using NSwag.CodeGeneration.CSharp.Models;
using NSwag.CodeGeneration.OperationNameGenerators;
using NJsonSchema.CodeGeneration.CSharp;
using HttpHeaderCollection = DalsaTix.Core.Model.References.WebServices.HttpHeaderCollection;

namespace DalsaTix.Core.OpenAPI
{
    /// <summary>
    /// This class deals with all the operations like spec validation, proxy generation etc related to
    /// OpenAPI integration.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All the OpenAPI related code is placed here. So, this can be ignored")]
    public class OpenAPIIntegrator
    {
        #region Private Constants

        private const string assemblyNameCode = "@ASSEMBLYNAME@";

        private const string dynamicClassCode = @"namespace @ASSEMBLYNAME@
                {
                    public partial class @ASSEMBLYNAME@Client
                    {
                        static partial void UpdateJsonSerializerSettings(Newtonsoft.Json.JsonSerializerSettings settings)
                        {
                            DalsaTix.Core.OpenAPI.OpenAPIIntegrator.UpdateJsonSerializerSettings(settings);
                        }
                
                        partial void ProcessResponse(System.Net.Http.HttpClient client, System.Net.Http.HttpResponseMessage response)
                        {
                            DalsaTix.Core.OpenAPI.OpenAPIIntegrator.ProcessResponse(client, response);
                        }

                        partial void PrepareRequest(System.Net.Http.HttpClient client, System.Net.Http.HttpRequestMessage request, string url)
                        {
                            DalsaTix.Core.OpenAPI.OpenAPIIntegrator.PrepareRequest(client, request, url);
                        }
                
                        partial void PrepareRequest(System.Net.Http.HttpClient client, System.Net.Http.HttpRequestMessage request, System.Text.StringBuilder urlBuilder)
                        {
                            DalsaTix.Core.OpenAPI.OpenAPIIntegrator.PrepareRequest(client, request, urlBuilder);
                        }
                    }
                }";

        private const string className = "{0}Client";

        private const string outputFileName = "{0}";

        private const string basicAuthenticationFormat = "{0}:{1}";

        private const string authorizationTokenFormat = "Basic {0}";

        private const string authorizationBearerSchemeName = "Bearer";
        #endregion

        #region Public methods

        /// <summary>
        /// This method overrides the JSON serializer settings
        /// </summary>
        /// <param name="settings">JSON serializer settings</param>
        public static void UpdateJsonSerializerSettings(JsonSerializerSettings settings)
        {
        }

        /// <summary>
        /// This method handles response processing after the OpenAPI client call
        /// </summary>
        /// <param name="client">HTTPClient object used for the call</param>
        /// <param name="response">HTTPResponse object recieved</param>
        public static void ProcessResponse(HttpClient client, HttpResponseMessage response)
        {
            if (client != null)
            {
            }
        }

        /// <summary>
        /// This method handles any customizations to the request parameters
        /// </summary>
        /// <param name="client">HTTPClient object to be used for the call</param>
        /// <param name="request">HTTPRequest parameters</param>
        /// <param name="url">URL for the call</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "url", Justification = "This is as per the signature expected from client proxy code")]
        public static void PrepareRequest(HttpClient client, HttpRequestMessage request, string url)
        {
            if (client != null && request != null)
            {
                // Remove XML as valid response content type as this creates problem when the API expects response to be returned as JSON.
                request.Headers.Accept.Remove(new MediaTypeWithQualityHeaderValue("application/xml"));
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
        }

        /// <summary>
        /// This method handles any customizations to the request parameters
        /// </summary>
        /// <param name="client">HTTPClient object to be used for the call</param>
        /// <param name="request">HTTPRequest parameters</param>
        /// <param name="urlBuilder">URL for the call</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "urlBuilder", Justification = "This is as per the signature expected from client proxy code")]
        public static void PrepareRequest(HttpClient client, HttpRequestMessage request, StringBuilder urlBuilder)
        {
            if (client != null && request != null)
            {
                // Remove XML as valid response content type as this creates problem when the API expects response to be returned as JSON.
                request.Headers.Accept.Remove(new MediaTypeWithQualityHeaderValue("application/xml"));
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
        }

        /// <summary>
        /// This method determines whether a given has some methods defined or only declared the fields.
        /// This is required during during code compilation phase
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>true is yes, otherwise false</returns>
        public static bool DoesClassContainsMethods(Type type)
        {
            TypeInfo typeInfo = type.GetTypeInfo();

            checked
            {
                if ((typeInfo.DeclaredFields.Count() * 2) != typeInfo.DeclaredMethods.Count())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method updates few config parameters that are passed to server and then refelcted in the script.
        /// </summary>
        /// <param name="methodParameters">Service call related parameters</param>
        /// <param name="webServiceSettings">WebService related settings</param>
        /// <param name="webServiceUrl">Web Url</param>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Ok")]
        public static void UpdateAssemblyMethodParametersForOpenAPIExecution(AssemblyMethodParameters methodParameters, WebServiceSettingsEntity webServiceSettings, Uri webServiceUrl)
        {
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);
            ArgumentValidator.ValidateForNotNull("webServiceUrl", webServiceUrl);

            HttpHeaderCollection customHeaders = null;

            if (webServiceSettings != null)
            {
                if (webServiceSettings.OAuthServerIdentity != null)
                {
                    methodParameters.WebServiceParameters.OAuthServer = webServiceSettings.OAuthServerIdentity.Name;
                }

                // Load the endpoint and custom headers from the web service settings.
                methodParameters.WebServiceParameters.EndpointURL = webServiceSettings.EndPointUrl;
                customHeaders = webServiceSettings.HttpHeaders;
            }

            // input and output information
            List<param> inputsOutputs = (List<param>)((parameters)methodParameters.ParameterEntity).param;

            // get output info and params of output
            param restfulServiceParameters = inputsOutputs.Find((x) => x.datatype == "Agility.Sdk.Model.References.WebServices.RestfulService");
            methodParameters.WebServiceParameters.SuspendJobOnError = Convert.ToBoolean(restfulServiceParameters.member.Find((x) => x.name == "SuspendJobOnError").value, CultureInfo.InvariantCulture);

            // remove the parameter for output related (not required in this case)
            inputsOutputs.Remove(restfulServiceParameters);

            // find the parameters for inputs in list, identified by type Agility.Sdk.Model.References.WebServices.RestfulServiceInput[]
            int inputParameterIndex = inputsOutputs.FindIndex((x) => x.datatype == "Agility.Sdk.Model.References.WebServices.RestfulServiceInput[]");

            // remove the parameter for inputs, which is not needed.
            inputsOutputs.RemoveAt(inputParameterIndex);

            // get the output parameters to process.
            param outputParameters = inputsOutputs.Find((x) => x.datatype == "Agility.Sdk.Model.References.WebServices.RestfulServiceOutput");

            // We need to keep the reference, in order to process the exception later, if any.
            methodParameters.WebServiceParameters.ErrorCodeParameterEntity = outputParameters;

            // remove the output parameters, which is not needed.
            inputsOutputs.Remove(outputParameters);

            // Handle inputs now to remove it from List
            object[,] input = (object[,])methodParameters.ClrCompInputs;

            // exclude header parameters from the input list
            object[,] inputListClone = new object[3, input.GetLength(1) - 3];

            for (int index = 0; index < input.GetLength(1) - 3; index++)
            {
                inputListClone[0, index] = input[0, index];
                inputListClone[1, index] = input[1, index];
                inputListClone[2, index] = input[2, index];
            }

            methodParameters.ClrCompInputs = inputListClone;

            UpdateCustomHeaders(methodParameters, customHeaders, inputParameterIndex, input);
        }

        /// <summary>
        /// This method creates an object, which is nothing but the client, which sits between Dalsatix
        /// and OpenApi service.
        /// </summary>
        /// <param name="methodParameters">Service call related parameters</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This should not be disposed here as the call was not made yet; it will be disposed at later stage")]
        public static void CreateObjectForOpenAPIService(AssemblyMethodParameters methodParameters)
        {
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);

            HttpClient httpClient = new();

            WebServiceSettingsEntity webServiceSettings = (WebServiceSettingsEntity)methodParameters.WebServiceSettings;

            // load certificate
            if (webServiceSettings.UseClientCertificate)
            {
                CertificateSettings certificateSettings = null;

                if (webServiceSettings.ClientCertificate.CertificateChanged)
                {
                    certificateSettings = webServiceSettings.ClientCertificate;
                }
                else
                {
                    ServerReader serverReader = new ServerReader();

                    var webServiceIdentity = new WebServiceIdentity();

                    webServiceIdentity.Name = methodParameters.WebServiceName;

                    certificateSettings = serverReader.GetCertificateSettingsForWebService(webServiceIdentity);

                    if (!string.IsNullOrWhiteSpace(certificateSettings.Base64CertificateString))
                    {
                        certificateSettings.Certificate = Convert.FromBase64String(certificateSettings.Base64CertificateString);
                        certificateSettings.CertificatePassword = certificateSettings.DecryptCertificatePassword(string.Empty);
                    }
                }

                if (certificateSettings is not null)
                {
                    if (certificateSettings.Certificate is not null)
                    {
                        httpClient = new HttpClient(new HttpClientHandler
                        {
                            ClientCertificateOptions = ClientCertificateOption.Manual,
                            ClientCertificates = { new X509Certificate2(certificateSettings.Certificate, certificateSettings.CertificatePassword) },
                        });
                    }
                }
            }

            // add authentication headers
            AddAuthenticationHeaders(methodParameters, httpClient);

            // add the custom headers to the HTTP client.
            AddCustomHeaders(methodParameters, httpClient);

            RemoveExpectContinueHeaders(methodParameters, httpClient, webServiceSettings);

            // get type of dynamic client Proxy
            Type proxyAssemblyType = methodParameters.ProcessedVariables.AssemblyType;

            // if there is a constructor which takes two parameters, string and HttpClient, then go for it
            if (proxyAssemblyType.GetConstructor(new Type[] { typeof(string), typeof(HttpClient) }) != null)
            {
                if (string.IsNullOrEmpty(methodParameters.WebServiceParameters.EndpointURL))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OpenAPIEndPointNotAvailableError, null);
                }

                methodParameters.ProcessedVariables.ObjCreated = Activator.CreateInstance(proxyAssemblyType, methodParameters.WebServiceParameters.EndpointURL, httpClient);
            }
            else if (proxyAssemblyType.GetConstructor(new Type[] { typeof(HttpClient) }) != null)
            {
                // if the proxy is created by default with just one parameter, HttpClient
                methodParameters.ProcessedVariables.ObjCreated = Activator.CreateInstance(proxyAssemblyType, httpClient);

                if (!string.IsNullOrWhiteSpace(methodParameters.WebServiceParameters.EndpointURL))
                {
                    // if we have endpoint URL, simply overwrite it.
                    methodParameters.ProcessedVariables.ObjCreated.GetType().GetProperty("BaseUrl").SetValue(methodParameters.ProcessedVariables.ObjCreated, methodParameters.WebServiceParameters.EndpointURL);
                }
            }
        }

        /// <summary>
        /// Handles the OpenAPI service exceptions.
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <param name="methodParameters">Method parameters</param>
        /// <returns>Output object</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "It is expected in this format while processing the outputs", MessageId = "Body")]
        public static AssemblyOutput HandleOpenAPIServiceException(System.Exception exception, AssemblyMethodParameters methodParameters)
        {
            ArgumentValidator.ValidateForNotNull("exception", exception);
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);

            AssemblyOutput assemblyOutput = new AssemblyOutput();
            assemblyOutput.ErrorMessage = exception.InnerException.Message;
            OpenApiException openApiException = exception.InnerException as OpenApiException;

            if (openApiException != null)
            {
                short httpStatusCode = checked((short)openApiException.StatusCode);

                if (isSuccessHttpCode(httpStatusCode))
                {
                    assemblyOutput.OutputVariables = new object[3, 1];
                    return assemblyOutput;
                }

                if (methodParameters.WebServiceParameters.SuspendJobOnError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OpenAPIServiceRequestError, exception.InnerException, exception.InnerException.Message, exception.Source, exception.InnerException.Message);
                }

                param errorCodeParameterEntity = methodParameters.WebServiceParameters.ErrorCodeParameterEntity as param;

                // If the script or view does not have outputs - add the RestfulServiceOutputEntity parameter with output variable only.
                if (errorCodeParameterEntity != null && errorCodeParameterEntity.member.Count > 0)
                {
                    if (errorCodeParameterEntity.member.Exists((x) => x.name == "ErrorCode" && !string.IsNullOrEmpty(x.field)))
                    {
                        parameters webServiceMethodParameters = methodParameters.ParameterEntity as parameters;

                        // check if there is any output parameters in the method, so that we could identify the index to add our ErrorCode one.
                        short paramsListIndex = 0;
                        if (webServiceMethodParameters.param.Exists(param => param.direction == "ret"))
                        {
                            paramsListIndex = 1;
                        }

                        webServiceMethodParameters.param.Add(errorCodeParameterEntity);

                        object[,] output = new object[3, paramsListIndex + 1];
                        output[0, paramsListIndex] = "restfulServiceOutputEntity";
                        output[1, paramsListIndex] = "Agility.Sdk.Model.References.WebServices.RestfulServiceOutput";
                        output[2, paramsListIndex] = new RestfulServiceOutput() { ErrorCode = httpStatusCode };

                        assemblyOutput.OutputVariables = output;
                    }
                    else
                    {
                        assemblyOutput.OutputVariables = new object[3, 1];
                    }
                }
                else
                {
                    assemblyOutput.OutputVariables = new object[3, 1];
                }
            }
            else
            {
                if (methodParameters.WebServiceParameters.SuspendJobOnError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.OpenAPIServiceRequestError, exception.InnerException, exception.InnerException.Message, exception.Source, exception.InnerException.Message);
                }

                assemblyOutput.OutputVariables = new object[3, 1];
            }

            return assemblyOutput;
        }

        #endregion

        #region Public API methods

        /// <summary>
        /// This method is responsible for validating the OpenAPI specification or API inconsistencies
        /// if any.
        /// ATM it has been derived based on the customer issue, so as to show a warning message.
        /// Checked cases:
        /// 1. GET API response which has no Schema
        /// </summary>
        /// <param name="document">OpenAPI document</param>
        /// <returns>Spec Validation result</returns>
        public OpenAPISpecValidator ValidateAPISpec(OpenApiDocument document)
        {
            ArgumentValidator.ValidateForNotNull("document", document);
            OpenAPISpecValidator validationResult = new OpenAPISpecValidator();

            validationResult.IsSchemaAbsentForGetApis = false;
            validationResult.NoSchemaApis = new StringCollection();

            // convert all XXX values into X00 values in the response codes as 2XX is invalid (contains X which cannot be processed)
            foreach (var path in document.Paths)
            {
                foreach (var operation in (path.Value))
                {
                    List<string> responseCodeKeys = operation.Value.Responses.Keys.ToList();

                    foreach (string responseCodeKey in responseCodeKeys)
                    {
                        if (responseCodeKey.Length == 3)
                        {
                            int outNumber;

                            if (!int.TryParse(responseCodeKey, out outNumber))
                            {
                                // this means string contains chars like "XXX", "2XX" etc
                                // replace with X00
                                // This approach will work for valid response codes even if it contains X at the end (example, 20X)
                                // however, it is unexpected to have an invalid response code unless the service contains semi/custom codes.
                                string toOutputCode = string.Concat(responseCodeKey.ToCharArray()[0].ToString(), "00");

                                OpenApiResponse response;

                                if (int.TryParse(toOutputCode, out outNumber) && operation.Value.Responses.TryGetValue(responseCodeKey, out response))
                                {
                                    // remove the existing key and value, and add the converted one.
                                    operation.Value.Responses.Remove(responseCodeKey);
                                    operation.Value.Responses.Add(toOutputCode, response);
                                }
                            }
                        }
                    }
                }
            }

            // inspect for the inconsitencies such as the media type not being assigned for an API which has response schema assigned
            // ATM only GET APIs are inspected.
            foreach (var path in document.Paths)
            {
                foreach (var operation in (path.Value))
                {
                    if (operation.Key.ToUpperInvariant() == "GET")
                    {
                        foreach (var resp in operation.Value.ActualResponses)
                        {
                            // both the conditions are not same. If the response content is not present at all, then the OpenAPI types
                            // generation throws runtime exception. If the response is empty, then it generates classes and compiles
                            // without any issue, but the runtime print is not available because of no schema - difficult to produce in
                            // the Agility console.
                            if (resp.Key == "200" && resp.Value.Content.Count == 0)
                            {
                                // if the care is there where there is no response content, then its not dependant on content type or scehma
                                validationResult.IsSchemaAbsentForGetApis = true;
                                validationResult.NoSchemaApis.Add(path.Key);
                                break;
                            }
                            else if (resp.Key == "200")
                            {
                                // if the content type is XML or JSON then we should expect schema
                                if (resp.Value.Content is not null)
                                {
                                    foreach (OpenApiMediaType mediaType in resp.Value.Content.Values)
                                    {
                                        if (mediaType.Schema is null)
                                        {
                                            // this means respose content schema is not there.
                                            // in this case print may not work.
                                            validationResult.IsSchemaAbsentForGetApis = true;
                                            validationResult.NoSchemaApis.Add(path.Key);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Generates the Proxy.
        /// </summary>
        /// <param name="webServiceSettings">Web service settings</param>
        /// <param name="serviceName">Service name</param>
        /// <param name="proxyDLLName">Proxy Name</param>
        /// <param name="serviceUrl">Service Url</param>
        /// <param name="credentials">Credentials</param>
        /// <param name="clientCertificate">Client Certificates</param>
        /// <returns>Generate proxy result</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)", Justification = "will look")]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "3#", Justification = "As designed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
        public GenerateProxyResult GenerateProxyDLL(WebServiceSettingsEntity webServiceSettings, string serviceName, string proxyDLLName, string serviceUrl, System.Net.NetworkCredential credentials, X509Certificate2 ?clientCertificate)
        {
            ArgumentValidator.ValidateForNotNull("webServiceSettings", webServiceSettings);
            ArgumentValidator.ValidateForNotNull("credentials", credentials);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serviceName", serviceName);

            // remove the spaces from a service name if it contains
            serviceName = serviceName.Replace(" ", string.Empty);

            try
            {
                string serviceDescription = GetOpenAPIDescription(new Uri(serviceUrl), clientCertificate);

                OpenApiDocument document = null;

                if (webServiceSettings.OpenAPIServiceSettings.DefinitionType == OpenAPIDefinitionType.JSON)
                {
                    document = OpenApiDocument.FromJsonAsync(serviceDescription).Result;
                }
                else
                {
                    document = OpenApiYamlDocument.FromYamlAsync(serviceDescription).Result;
                }

                // validate the spec
                OpenAPISpecValidator validationResult = ValidateAPISpec(document);

                IOperationNameGenerator operationNameGenerator = null;

                if (webServiceSettings.OpenAPIServiceSettings.MethodNameGenerationMode == MethodNameGenerationMode.APIType)
                {
                    operationNameGenerator = new OperationIdMethodNameGenerator();
                }
                else
                {
                    operationNameGenerator = new PathSegmentsMethodNameGenerator();
                }

                CSharpClientGeneratorSettings settings = new CSharpClientGeneratorSettings
                {
                    ClassName = string.Format(CultureInfo.InvariantCulture, className, serviceName),
                    OperationNameGenerator = operationNameGenerator,

                    // Global settings not related to client classes.
                    CSharpGeneratorSettings =
                    {
                        Namespace = serviceName,
                        ClassStyle = CSharpClassStyle.Poco,
                        GenerateDefaultValues = true,
                        GenerateDataAnnotations = true,
                        InlineNamedTuples = true,
                        RequiredPropertiesMustBeDefined = true,
                        GenerateOptionalPropertiesAsNullable = true,
                        TypeAccessModifier = "public",
                        AnyType = "object",
                        DateType = "System.DateTime",
                        DateTimeType = "System.DateTime",
                        TimeSpanType = "System.TimeSpan",
                        TimeType = "System.TimeSpan",
                        ArrayType = "System.Collections.Generic.List",
                        ArrayInstanceType = "System.Collections.Generic.List",
                        DictionaryType = "System.Collections.Generic.Dictionary",
                        DictionaryInstanceType = "System.Collections.Generic.Dictionary",
                        ArrayBaseType = "System.Collections.Generic.List",
                        DictionaryBaseType = "System.Collections.Generic.Dictionary"
                    },

                    // Settings related to client classes
                    GenerateExceptionClasses = false, // the common exception class below is used instead
                    ExceptionClass = "DalsaTix.Core.Model.OpenAPI.OpenApiException",
                    GenerateClientClasses = true, // true only if the exceptions are not generated
                    GenerateOptionalParameters = true,
                    ClientClassAccessModifier = "public",
                    UseBaseUrl = true,
                    GenerateBaseUrlProperty = true,
                    InjectHttpClient = true, // to inject the HttpClients
                    HttpClientType = "System.Net.Http.HttpClient", // inject client object
                    ParameterDateTimeFormat = "s", // ISO - 8601 format
                    ParameterDateFormat = "yyyy-MM-dd", // ISO - 8601 format
                    WrapDtoExceptions = true, // wrap the exceptions
                    ParameterArrayType = "System.Collections.Generic.List",
                    ParameterDictionaryType = "System.Collections.Generic.Dictionary",
                    ResponseArrayType = "System.Collections.Generic.List",
                    ResponseDictionaryType = "System.Collections.Generic.Dictionary",
                    GenerateDtoTypes = true,
                    GenerateSyncMethods = true
                };

                CSharpClientGenerator classGenerator = new (document, settings);
                string clientCode = classGenerator.GenerateFile();

                string executingAssemblyCodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                executingAssemblyCodeBase = Path.GetDirectoryName(executingAssemblyCodeBase);

                // Set up the code compiler options
                var options = new System.CodeDom.Compiler.CompilerParameters(
                    new string[]
                    {
                        "System.dll",
                        "System.Core.dll",
                        "System.Net.Http.dll",
                        "System.Runtime.Serialization.dll",
                        "System.ComponentModel.DataAnnotations.dll",
                        FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.dll"),
                        FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.Model.dll"),
                        executingAssemblyCodeBase + "\\Newtonsoft\\Newtonsoft.Json.dll"
                    }.Distinct().ToArray(),
                     string.Format(CultureInfo.InvariantCulture, outputFileName, proxyDLLName),
                    false);

                options.GenerateExecutable = false; // not executable hence, we are passing false.
                options.TempFiles.KeepFiles = false; // we don't need temp files

                // Put the service name into the partial client class code
                string runTimeAssemblyCode = dynamicClassCode.Replace(assemblyNameCode, serviceName);

                // create placeholder for compiler results
                StringBuilder compilerResult = new StringBuilder();

                // Mono starts no process from a command line given as the file name, which is how the
                // compiler-platform provider starts roslyn\csc.exe: there Mono's own C# provider compiles.
                using (System.CodeDom.Compiler.CodeDomProvider csCodeProvider = Type.GetType("Mono.Runtime") == null
                    ? new CSharpCodeProvider(new ProviderOptions(executingAssemblyCodeBase))
                    : new global::Microsoft.CSharp.CSharpCodeProvider())
                {
                    var compileResults = csCodeProvider.CompileAssemblyFromSource(options, new string[] { clientCode, runTimeAssemblyCode });

                    if (compileResults.Errors.HasErrors)
                    {
                        // Get compile errors into the string builder
                        foreach (System.CodeDom.Compiler.CompilerError error in compileResults.Errors)
                        {
                            compilerResult.AppendLine(string.Format("Line: {0} ---- Msg: {1}", error.Line, error.ErrorText));
                        }
                    }
                }

                GenerateProxyResult result = new ()
                {
                    CompilerResults = compilerResult,
                    ValidationResult = validationResult
                };

                return result;
            }
            catch (JsonReaderException)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.OpenAPIInvalidServiceError, null);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// To add the custom headers defined in webservice to the http client.
        /// </summary>
        /// <param name="methodParameters">method parameters</param>
        /// <param name="req">HttpClient</param>
        private static void AddCustomHeaders(AssemblyMethodParameters methodParameters, HttpClient req)
        {
            if (methodParameters.WebServiceParameters.CustomHeaders != null)
            {
                ((HttpHeaderCollection)methodParameters.WebServiceParameters.CustomHeaders).ForEach(x =>
                {
                    req.DefaultRequestHeaders.Add(x.Name, x.Value);
                });
            }
        }

        /// <summary>
        /// To remove the Expect: 100-Continue headers
        /// </summary>
        /// <param name="methodParameters">method parameters</param>
        /// <param name="req">HttpClient</param>
        /// <param name="webServiceSettings">WebService settings</param>
        private static void RemoveExpectContinueHeaders(AssemblyMethodParameters methodParameters, HttpClient req, WebServiceSettingsEntity webServiceSettings)
        {
            if (webServiceSettings.RemoveExpect100ContinueHeader)
            {
                req.DefaultRequestHeaders.ExpectContinue = false;
            }
            else
            {
                req.DefaultRequestHeaders.ExpectContinue = true;
            }
        }

        /// <summary>
        /// Updates the custom header values from the header inputs of the restful service call.
        /// </summary>
        /// <param name="methodParameters">method parameters</param>
        /// <param name="customHeaders">custom headers</param>
        /// <param name="inputsParamIndex">inputs parameter index</param>
        /// <param name="inputArray">input parameters array</param>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "3#", Justification = "This is required")]
        private static void UpdateCustomHeaders(AssemblyMethodParameters methodParameters, HttpHeaderCollection customHeaders, int inputsParamIndex, object[,] inputArray)
        {
            RestfulServiceInputCollection restfulServiceInputs = (RestfulServiceInputCollection)inputArray[2, inputsParamIndex + 1];

            if (customHeaders != null && customHeaders.Count > 0 && restfulServiceInputs != null && restfulServiceInputs.Count > 0)
            {
                customHeaders.ForEach(x =>
                {
                    RestfulServiceInput restfulServiceInput = restfulServiceInputs.FirstOrDefault(y => y.Name == x.Name && y.IsHeader == true);
                    if (restfulServiceInput != null)
                    {
                        x.Value = Convert.ToString(restfulServiceInput.Value, CultureInfo.InvariantCulture);
                    }
                });
            }

            methodParameters.WebServiceParameters.CustomHeaders = customHeaders;
        }

        /// <summary>
        /// To add the authentication headers defined in web service to the http client
        /// </summary>
        /// <param name="methodParameters">method parameters</param>
        /// <param name="req">Http client</param>
        private static void AddAuthenticationHeaders(AssemblyMethodParameters methodParameters, HttpClient req)
        {
            if (methodParameters.WebServiceParameters != null && !string.IsNullOrEmpty(methodParameters.WebServiceParameters.OAuthServer))
            {
                // Get the access token.
                AccessTokenInfo accessTokenInfo = RestfulWebServiceExecutor.GetAccessToken(
                    new OAuthServerIdentity { Name = methodParameters.WebServiceParameters.OAuthServer });

                /* this step to re-create creds with bearer token */
                req.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    authorizationBearerSchemeName, accessTokenInfo.AccessToken);
            }
            else if (methodParameters.Credentials != null && !string.IsNullOrEmpty(methodParameters.Credentials.UserName))
            {
                // Use Basic Authentication
                string basicCredentials = string.Format(CultureInfo.InvariantCulture, basicAuthenticationFormat, methodParameters.Credentials.UserName, methodParameters.Credentials.Password);
                var credentialsBytes = System.Text.Encoding.UTF8.GetBytes(basicCredentials);
                string token = string.Format(CultureInfo.InvariantCulture, authorizationTokenFormat, Convert.ToBase64String(credentialsBytes));
                req.DefaultRequestHeaders.Add("Authorization", token);
            }
        }

        /// <summary>
        /// Check if the http code passed falls in the success codes
        /// </summary>
        /// <param name="httpCode">Http code</param>
        /// <returns>true if success otherwise false</returns>
        private static bool isSuccessHttpCode(short httpCode)
        {
            // 200 to 208 and 226
            if (httpCode >= 200 && httpCode <= 208 || httpCode == 226)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the Service definition JSON - JSON, YAML supported.
        /// </summary>
        /// <param name="uri">Uri</param>
        /// <param name="clientCertificate">Client Certificate - Optional</param>
        /// <returns>Service description in string</returns>
        private string GetOpenAPIDescription(Uri uri, X509Certificate2 ? clientCertificate)
        {
            string response = string.Empty;

            if (clientCertificate != null)
            {
                using (CustomWebClient customClient = new (clientCertificate))
                {
                    response = customClient.DownloadString(uri.AbsoluteUri);
                }
            }
            else
            {
                using (System.Net.WebClient client = new ())
                {
                    response = client.DownloadString(uri.AbsoluteUri);
                }
            }

            return response;
        }
        #endregion
    }
}
