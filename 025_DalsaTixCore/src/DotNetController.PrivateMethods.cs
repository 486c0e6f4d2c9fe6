/*
 * Supports running .NET components by preparing parameter entities before a call and turning raw
 * call results into output rows. Calls into the platform SDK assembly are recognised by matching
 * strings on component, type and method ids, and those cases add extra rows such as logging or
 * debug info. Every output row is a 1×3 object array of name, type and value;
 * ConvertOuputsIfRequired later turns a list of these rows into one 3×N array. Other helpers
 * generate OpenAPI proxies and map their failures to user exceptions, resolve a client
 * certificate, and retry access to assembly files using configured retry settings.
 */
namespace DalsaTix.Core
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.OpenAPI;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Scripting;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.Utilities;
    using Newtonsoft.Json;
    using DalsaTix.Core.Model.Integration.Restful;
    using DalsaTix.Core.Model.Integration.Kapow;

    public partial class DotNetController
    {
        /// <summary>
        /// When the entity has a business-rule data parameter, the member goes under that parameter
        /// and never into a parameter matched by data type. If no member of type
        /// parameterMemberDataType exists there yet, a new "RuleInputs" member is created. That new
        /// member's type is the BusinessRuleInput[] string, so a later call finds it again only
        /// when parameterMemberDataType is that same string. Otherwise the member is appended to
        /// the parameter whose datatype matches, and it is dropped if none matches.
        /// </summary>
        private static void AddInputParameter(parameters parameterEntity, string parameterMemberDataType, member member)
        {
            param businessRuleParameter = parameterEntity.param.Find(x => x.datatype == "Agility.Sdk.Model.BusinessRules.EvaluateBusinessRuleData");
            if (businessRuleParameter != null)
            {
                // Check for existing parameter collection
                member existingParam = businessRuleParameter.member.Find(x => x.type == parameterMemberDataType);
                if (existingParam != null)
                {
                    existingParam.member1.Add(member);
                }
                else
                {
                    member newParameterMember = new member();
                    newParameterMember.type = "Agility.Sdk.Model.BusinessRules.BusinessRuleInput[]";
                    newParameterMember.name = "RuleInputs";
                    newParameterMember.member1 = new memberCollection();
                    newParameterMember.member1.Add(member);

                    businessRuleParameter.member.Add(newParameterMember);
                }
            }
            else
            {
                param serverServiceParameters = parameterEntity.param.Find(x => x.datatype == parameterMemberDataType);
                if (serverServiceParameters != null)
                {
                    serverServiceParameters.member.Add(member);
                }
            }
        }

        /// <summary>
        /// Reads the value from cell [2,0] of the 2-D outputs, which is the value row of the first
        /// output. Only the last item of that collection is used, and it is read as a System.Object
        /// member named "Value". The resulting row is name, parameterValue, value, so
        /// parameterValue fills the type slot; the Kapow callback passes a type name here. An empty
        /// collection adds no row.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body",
           Justification = "we need multimimensional arrays here")]
        private void AddOutputParameter(object clrCompOutputs, ArrayList listOutputParams, string parameterName, string parameterValue)
        {
            DotNetGenericCollection resultCollection = new DotNetGenericCollection(((object[,])clrCompOutputs)[2, 0]);
            if (resultCollection.Count > 0)
            {
                member memberData = new member();
                memberData.type = "System.Object";
                memberData.name = "Value";
                object memberValue = GetMemberValue(memberData, resultCollection[resultCollection.Count - 1], "Value", null);
                object[,] objArrayParameter = new object[1, 3];
                objArrayParameter[0, 0] = parameterName;
                objArrayParameter[0, 1] = parameterValue;
                objArrayParameter[0, 2] = memberValue;
                listOutputParams.Add(objArrayParameter);
            }
        }

        /// <summary>
        /// Matching is by substring, so any type id or component id that contains these texts
        /// matches. A null type id gives false before the other ids are examined.
        /// </summary>
        private bool IsBusinessRuleExecution(string clrCompId, string clrTypeId, string clrMethodId)
        {
            if (clrTypeId != null && clrTypeId.Contains("TaldeRo.Sdk.BusinessRuleService") && clrMethodId.Contains("EvaluateBusinessRule") && clrCompId.Contains("TaldeRo.Sdk.dll"))
            {
                return true;
            }

            return false;
        }

        private bool IsRestfulServiceExecution(string clrCompId, string clrTypeId, string clrMethodId)
        {
            if (clrTypeId != null && clrTypeId.Contains("TaldeRo.Sdk.ServerService") &&
                RestfulServiceHelper.IsExecuteRestfulServiceMethod(clrMethodId) && clrCompId.Contains("TaldeRo.Sdk.dll"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the business-rule check, the method id must equal the name exactly rather than
        /// contain it.
        /// </summary>
        private bool IsGenerativeAIExecution(string clrCompId, string clrTypeId, string clrMethodId)
        {
            return clrTypeId != null &&
                    clrTypeId.Contains("TaldeRo.Sdk.AIService") &&
                    clrMethodId == "ExecuteGenerativeAIPrompt" &&
                    clrCompId.Contains("TaldeRo.Sdk.dll");
        }

        /// <summary>
        /// Reflection names by-ref types with a trailing '&amp;' (for example "System.Int32&amp;").
        /// Turning each "ref" parameter into "ret" with the bare type makes its value be read back
        /// like a return output. TrimEnd removes every trailing '&amp;', not just one.
        /// </summary>
        private void UpdateRefParametersToProcessOutputs(parameters parameterEntity)
        {
            foreach (var parameter in parameterEntity.param)
            {
                if (parameter.direction == "ref")
                {
                    parameter.direction = "ret";
                    parameter.datatype = parameter.datatype.TrimEnd('&');
                }
            }
        }

        /// <summary>
        /// The incoming proxyResult is overwritten on success. If an AggregateException yields no
        /// messages, it is swallowed and the value passed in is returned unchanged. Exceptions
        /// other than AggregateException propagate as they are.
        /// </summary>
        private GenerateProxyResult InternalGenerateOpenApiProxy(WebServiceSettingsEntity webServiceSettings,
            string webServiceName, string proxyLocation, string webServiceURL, GenerateProxyResult proxyResult, NetworkCredential credentials, X509Certificate2 clientCertificate)
        {
            try
            {
                var openApiIntegrator = new OpenAPIIntegrator();

                proxyResult = openApiIntegrator.GenerateProxyDLL(webServiceSettings, webServiceName, proxyLocation,
                    webServiceURL, credentials, clientCertificate);

                // A non-empty compiler result means the generated proxy did not compile, so that
                // text is raised as a user-facing error.
                if (proxyResult.CompilerResults != null && proxyResult.CompilerResults.Length > 0)
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.ProxyGenerationFailed, null, proxyResult.CompilerResults.ToString());
                }
            }
            catch (AggregateException exception)
            {
                //This condition is for all invalid url which are not found
                if (exception.InnerExceptions.FirstOrDefault(ex => ex.GetType().FullName.Equals(JsonReaderExceptionClass, StringComparison.OrdinalIgnoreCase)) != null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProxyGenerationFailedbecauseNoValidResponse, innerException: null);
                }

                //This condition is for exceptions occured during code generation. Thus exception lists are concatenated.
                StringBuilder exceptionDetails = new StringBuilder();
                foreach (System.Exception ex in exception.InnerExceptions)
                {
                    //We want exceptopn message from actual cause. Thus checking inner exception message first.
                    if (ex.InnerException != null)
                    {
                        exceptionDetails.AppendLine(ex.InnerException.Message);
                    }
                    else
                    {
                        exceptionDetails.AppendLine(ex.Message);
                    }
                }
                // The header goes in front of the collected messages, so the user sees a title
                // followed by one line per inner failure.
                if (exceptionDetails.Length > 0)
                {
                    exceptionDetails.Insert(0, NewLineConstant + ErrorStrings.GetErrorString(ErrorCode.ProxyGenerationFailedDetailsHeader) + NewLineConstant);
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProxyGenerationAggregateFailure, innerException: null, exceptionDetails.ToString());
                }
            }

            return proxyResult;
        }

        /// <summary>
        /// Converts seconds to milliseconds and treats zero as "not set": 30 gives 30000, while 0
        /// gives the 100000 ms default.
        /// </summary>
        private int SetWebserviceTimeoutPeriod(int expectedDurationInSeconds)
        {
            int expectedDurationInMilleseconds = expectedDurationInSeconds * 1000;
            if (expectedDurationInMilleseconds == 0)
            {
                expectedDurationInMilleseconds = 100000;
            }

            return expectedDurationInMilleseconds;
        }

        /// <summary>
        /// A certificate changed in the supplied settings wins. Otherwise the stored settings for
        /// the named web service are loaded; their base64 text is decoded and the password
        /// decrypted before the certificate is built. When nothing is stored, the result is null
        /// and callers must treat that as "no client certificate".
        /// </summary>
        private X509Certificate2 GetClientCertificate(WebServiceSettingsEntity webServiceSettings, string webServiceName)
        {
            X509Certificate2 clientCertificate = null;
            if (webServiceSettings.ClientCertificate.CertificateChanged)
            {
                clientCertificate = new X509Certificate2(webServiceSettings.ClientCertificate.Certificate, webServiceSettings.ClientCertificate.CertificatePassword);
            }
            else
            {
                 ServerReader serverReader = new ServerReader();
                 WebServiceIdentity webServiceIdentity = new WebServiceIdentity()
                 {
                     Name = webServiceName,
                 };

                 CertificateSettings certificateSettingsForWebService = serverReader.GetCertificateSettingsForWebService(webServiceIdentity);
                 if (!string.IsNullOrWhiteSpace(certificateSettingsForWebService.Base64CertificateString))
                 {
                     certificateSettingsForWebService.Certificate = Convert.FromBase64String(certificateSettingsForWebService.Base64CertificateString);

                     certificateSettingsForWebService.CertificatePassword = certificateSettingsForWebService.DecryptCertificatePassword("");
                     clientCertificate = new X509Certificate2(certificateSettingsForWebService.Certificate, certificateSettingsForWebService.CertificatePassword);
                 }
            }

            return clientCertificate;
        }

        /// <summary>
        /// This callback runs when a Kapow robot finishes. The robot output is processed as the
        /// method's outputs, and the created component object is disposed and its reference
        /// cleared. The handler is then invoked with the final outputs and errorMessage, and
        /// errorMessage may be null. The handler argument must be a
        /// KapowDelegates.RobotActivityHandler, or the cast at the end throws.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        public void KapowCallbackToDotNetController(object robotOutput, object robotActivityHandler, AssemblyMethodParameters methodParameters, string errorMessage)
        {
            ArgumentValidator.ValidateForNotNull("robotOutput", robotOutput);
            ArgumentValidator.ValidateForNotNull("robotActivityHandler", robotActivityHandler);
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);

            DotNetAssemblyExecutor dotNetAssemblyExecutor = new DotNetAssemblyExecutor();
            methodParameters.ProcessedVariables.MethodOutputs = robotOutput;
            methodParameters.ProcessedVariables.NumberOfOutputs--;
            dotNetAssemblyExecutor.ProcessOutputs(methodParameters);
            AssemblyHelper.DisposeObjectIfNeeded(methodParameters.ProcessedVariables.ObjCreated);
            methodParameters.ProcessedVariables.ObjCreated = null;

            // Output rows are built only when a parameter mapping exists. For a business-rule
            // call, the last rule output is appended as a "%Logging_Data%" row, and the list then
            // replaces the raw outputs as an object[].
            if (!string.IsNullOrEmpty(methodParameters.ParametersMappingXml))
            {
                ArrayList listOutputParams = FormulateOutputParams((parameters)methodParameters.ParameterEntity, methodParameters.ClrCompOutputs,
                    methodParameters.ClrTypeId, methodParameters.ClrMethodId, methodParameters.ClrCompRefType,
                    methodParameters.ClrCompId);
                if (IsBusinessRuleExecution(methodParameters.ClrCompId, methodParameters.ClrTypeId, methodParameters.ClrMethodId))
                {
                    AddOutputParameter(methodParameters.ProcessedVariables.MethodOutputs, listOutputParams, "%Logging_Data%", "Agility.Sdk.Model.BusinessRules.BusinessRuleOutput");
                }

                methodParameters.ProcessedVariables.MethodOutputs = listOutputParams.ToArray();
            }

            // Reshaping needs the object[] of 1×3 rows built just above, so it sits under the same
            // mapping condition.
            if (!string.IsNullOrEmpty(methodParameters.ParametersMappingXml))
            {
                methodParameters.ProcessedVariables.MethodOutputs = ConvertOuputsIfRequired(methodParameters.ProcessedVariables.MethodOutputs);
            }
            ((KapowDelegates.RobotActivityHandler)robotActivityHandler).Invoke(methodParameters.ProcessedVariables.MethodOutputs, errorMessage);

        }

        /// <summary>
        /// Transposes the rows into columns. For example, rows ["a","T",1] and ["b","U",2] become a
        /// 3×2 array whose row 0 is a,b, row 1 is T,U and row 2 is 1,2. An empty input gives a 3×0
        /// array, and any entry that is not a 2-D array makes the cast throw.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        private object ConvertOuputsIfRequired(object outputs)
        {
            object[] arrayOfParameterValues = (object[])outputs;

            object[,] convertedParameterValues = new object[3, arrayOfParameterValues.Length];

            for (int index = 0; index < arrayOfParameterValues.Length; index++)
            {
                object[,] value = (object[,])arrayOfParameterValues[index];
                convertedParameterValues[0, index] = value[0, 0];//Name
                convertedParameterValues[1, index] = value[0, 1];//Type
                convertedParameterValues[2, index] = value[0, 2];//Value
            }

            return convertedParameterValues;
        }

        /// <summary>
        /// Removes every double-quote character from the string. A null input gives an empty
        /// string.
        /// </summary>
        private string DecodeBase64ResponseData(object responseString)
        {
            if (responseString != null)
            {
                string decodedString = (responseString as string).Replace("\"", string.Empty);
                return decodedString;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike AddOutputParameter, the whole value in cell [2,0] is passed to GetMemberValue
        /// without taking a collection item, and the row is always added.
        /// </summary>
        private void AddOutputParameterForRestfulServiceDebugInfo(object clrCompOutputs, ArrayList listOutputParams)
        {
            var debugInfoParameter = new object[1, 3];
            debugInfoParameter[0, 0] = "%RestfulService_Debug_Info%";
            debugInfoParameter[0, 1] = "Agility.Sdk.Model.References.WebServices.RestfulServiceDebugInfo";
            var result = ((object[,])clrCompOutputs)[2, 0];
            debugInfoParameter[0, 2] = GetMemberValue(new member { name = "RestfulServiceDebugInfo", type = "Agility.Sdk.Model.References.WebServices.RestfulServiceDebugInfo" }, result, "RestfulServiceDebugInfo", null);
            listOutputParams.Add(debugInfoParameter);
        }

        #region Generative AI

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body",
          Justification = "We need multidimentional arrays")]
        private void AddOutputParameterForGenerativeAIDebugInfo(object clrCompOutputs, ArrayList listOutputParams)
        {
            var debugInfoParameter = new object[1, 3];
            debugInfoParameter[0, 0] = "%GenerativeAI_Debug_Info%";
            debugInfoParameter[0, 1] = "Agility.Sdk.Model.Integration.GenerativeAI.GenerativeAIDebugInfo";

            var result = ((object[,])clrCompOutputs)[2, 0];
            debugInfoParameter[0, 2] = GetMemberValue(new member { name = "GenerativeAIDebugInfo", type = "Agility.Sdk.Model.Integration.GenerativeAI.GenerativeAIDebugInfo" }, result, "GenerativeAIDebugInfo", null);
            listOutputParams.Add(debugInfoParameter);
        }

        #endregion

        /// <summary>
        /// Polls until the file can be read. With a retry count of N, it makes up to N+1 checks
        /// with a configured sleep between them, then throws FileAlreadyInUse. For example, with
        /// N=2 the third failed check throws, and with N=0 the first failed check throws.
        /// </summary>
        private void IsAssemblyReadyForRead(string assemblyName)
        {
            int retryCount = ApplicationSettings.AssetDownloadRetryCount;
            while (!FileAccessor.IsFileReadyForReading(assemblyName))
            {
                Logger.LogMessage("IsAssemblyReadyForRead Retry: " + retryCount, LogCategory.Debug);
                if (retryCount == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.FileAlreadyInUse, null, assemblyName);
                }

                System.Threading.Thread.Sleep(ApplicationSettings.AssetDownloadRetryWaitTimeInMilliseconds);
                retryCount--;
            }
        }

        /// <summary>
        /// Only FileLoadException is retried, and other exceptions from GetAssemblyName propagate
        /// at once. Each failure logs, sleeps and decrements the counter, and the call throws once
        /// the counter reaches zero. For example, with a count of 3, the third consecutive failure
        /// throws FileAlreadyInUse.
        /// </summary>
        private AssemblyName GetAssemblyNameWithRetries(string assemblyName)
        {
            AssemblyName compAssemblyInfo = null;
            var numberOfRetries = ApplicationSettings.AssetDownloadRetryCount;

            while (compAssemblyInfo == null)
            {
                try
                {
                    compAssemblyInfo = AssemblyName.GetAssemblyName(assemblyName);
                }
                catch (System.IO.FileLoadException ex)
                {
                    //The Exception accessing the file is logged and if system is unable to access it within number of retries as per web.config setting,
                    // then exception is thrown.
                    Logger.LogMessage(ex.Message, LogCategory.Error);
                    Logger.LogMessage("VerifyCallFromTrustedLibrary-Exception in GetAssemblyName (Retry): " + numberOfRetries, LogCategory.Debug);
                    System.Threading.Thread.Sleep(ApplicationSettings.AssetDownloadRetryWaitTimeInMilliseconds);
                    numberOfRetries--;
                }

                if (numberOfRetries == 0)
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.FileAlreadyInUse, null, assemblyName);
                }
            }

            return compAssemblyInfo;
        }
    }
}
