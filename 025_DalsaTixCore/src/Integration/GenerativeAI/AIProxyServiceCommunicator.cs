#if TaldeRo

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.AI;
using DalsaTix.Core.Model.Integration.AI.JsonClasses.ProxyService;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Configuration;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Licensing;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Globalization;
using StringCollection = DalsaTix.Core.Model.StringCollection;
using Enumerations = DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Integration.GenerativeAI
{
   /// <summary>Represents a structure that is used to communicate with the AI proxy service.</summary>
   public class AIProxyServiceCommunicator : IAICommunicator
   {
      /// <summary>
      /// Gets the temperature that was set for the model
      /// </summary>
      /// <param name="aiSettings"></param>
      /// <returns></returns>
      public double GetTemperature(AIProviderSettings aiSettings)
      {
         ArgumentValidator.ValidateForNotNull(nameof(aiSettings), aiSettings);

         TungstenAIProviderSettings generalPurposeSettings = aiSettings as TungstenAIProviderSettings;
         double aiTemperature = generalPurposeSettings.Temperatures[0].Temperature; //will always be static temperature for annotation/generation
         return aiTemperature;
      }

      /// <summary>
      /// Get the TokenLimit based on the AI provider
      /// </summary>
      /// <param name="aiSettings"></param>
      /// <returns></returns>
      public int GetTokenLimit(AIProviderSettings aiSettings)
      {
         ArgumentValidator.ValidateForNotNull(nameof(aiSettings), aiSettings);

         TungstenAIProviderSettings generalPurposeSettings = aiSettings as TungstenAIProviderSettings;
         return generalPurposeSettings.TokenLimit;
      }

      /// <summary>
      /// Method used to get the JSON of the activity, with activity specific fields populated/masked
      /// </summary>
      /// <param name="aiProvider"></param>
      /// <param name="aiSettings"></param>
      /// <param name="inputPrompts"></param>
      /// <param name="existingItemJSON"></param>
      /// <param name="aiGroupingType"></param>
      /// <returns></returns>
      public ItemToGenerate GetItemToGenerate(AIProvider aiProvider, AISettings aiSettings, StringCollection inputPrompts, string existingItemJSON, Enumerations.AIGrouping aiGroupingType)
      {
         ArgumentValidator.ValidateForNotNull(nameof(inputPrompts), inputPrompts);
         ArgumentValidator.ValidateForNotNull(nameof(aiSettings), aiSettings);
         ArgumentValidator.ValidateForNotNull(nameof(aiProvider), aiProvider);

         ItemToGenerate result = null;
         try
         {
            Logger.LogMessage("Start GetItemToGenerate", LogCategory.Application);
            result = InternalGetItemToGenerate(aiProvider, aiSettings, inputPrompts, existingItemJSON, aiGroupingType, false);

            if (result.ErrorCode == ErrorCode.AIProxyServiceApiKeyMismatch)
            {
               result = InternalGetItemToGenerate(aiProvider, aiSettings, inputPrompts, existingItemJSON, aiGroupingType, true);
            }

            Logger.LogMessage("End GetItemToGenerate", LogCategory.Application);

         }
         catch (UserException ex)
         {
            result = new ItemToGenerate();
            result.Status = Enumerations.GeneratedItemStatus.Failed;
            result.ErrorCode = ex.ErrorCode;
            result.ErrorMessage = ex.Message;

         }
         catch (System.Exception ex)
         {
            result = new ItemToGenerate();
            result.Status = Enumerations.GeneratedItemStatus.Failed;
            result.ErrorMessage = ex.Message;
         }

         return result;
      }

      /// <summary>
      /// Method used to get output of the general ai service
      /// </summary>
      /// <param name="executePromptInputs">execute prompt inputs</param>
      /// <returns>ai output</returns>
      public GenerativeAIOutput ExecutePrompt(ExecutePromptInputs executePromptInputs)
      {
         ArgumentValidator.ValidateForNotNull(nameof(executePromptInputs), executePromptInputs);

         GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();

         Logger.LogMessage("ExecutePrompt start", LogCategory.Application);
         generativeAIOutput = InternalExecutePrompt(executePromptInputs, false);

         if (generativeAIOutput.ErrorCode == ErrorCode.AIProxyServiceApiKeyMismatch)
         {
            generativeAIOutput = InternalExecutePrompt(executePromptInputs, true);
         }
         Logger.LogMessage("ExecutePrompt end", LogCategory.Application);

         return generativeAIOutput;
      }

      /// <summary>
      /// Method used to get output of the general ai service
      /// </summary>
      /// <param name="executePromptInputs">execute prompt inputs</param>
      /// <param name="outputStream">stream that receives the streamed output</param>
      /// <param name="cancellationToken">cancellation token</param>
      /// <returns>ai output</returns>
      [SuppressMessage("Microsoft.Design", "CS1998", Justification = "This method is a placeholder and will be implemented asynchronously in the future.")]
      public async Task<GenerativeAIOutput> ExecutePromptAsync(ExecutePromptInputs executePromptInputs, Stream outputStream, CancellationToken cancellationToken)
      {
         ArgumentValidator.ValidateForNotNull(nameof(executePromptInputs), executePromptInputs);

         GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();

         if (!GlobalSettings.AIProxyServiceUseAsyncCalls || executePromptInputs.GetBodyInputs.UseMCPServers)
         {
            generativeAIOutput = await InternalExecutePromptAsync(executePromptInputs, false, cancellationToken, outputStream);

            //The api key from TA core may be stale, need to rerun and generate new key
            if (generativeAIOutput.ErrorCode == ErrorCode.AIProxyServiceApiKeyMismatch)
            {
               generativeAIOutput = await InternalExecutePromptAsync(executePromptInputs, true, cancellationToken, outputStream);
            }
         }
         else
         {
            //With async calls on the proxy service the prompt is executed and polled synchronously.
            generativeAIOutput = ExecutePrompt(executePromptInputs);
         }

         await Task.CompletedTask;
         return generativeAIOutput;
      }

      public GenerativeAIOutput GetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs, AIProvider aiProvider, bool suspendJobOnError = false)
      {
         ArgumentValidator.ValidateForNotNull(nameof(aiProvider), aiProvider);
         ArgumentValidator.ValidateForNotNull(nameof(generativeAIResultInputs), generativeAIResultInputs);

         GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();

         generativeAIOutput = InternalGetGenerativeAIResult(generativeAIResultInputs, aiProvider, false, suspendJobOnError);

         //The api key from TA core may be stale, need to rerun and generate new key
         if (generativeAIOutput.ErrorCode == ErrorCode.AIProxyServiceApiKeyMismatch)
         {
            generativeAIOutput = InternalGetGenerativeAIResult(generativeAIResultInputs, aiProvider, true, suspendJobOnError);
         }
         return generativeAIOutput;
      }

      private GenerativeAIOutput InternalGetGenerativeAIResult(GenerativeAIResultInputs generativeAIResultInputs, AIProvider aiProvider, bool generateNewKey, bool suspendJobOnError)
      {
         GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();
         AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey);
         TungstenAIProviderSettings generalPurposeSettings = aiProvider.Settings as TungstenAIProviderSettings;

         NameValueCollection headers = new NameValueCollection();
         headers.Add("Authorization", aiProxyServiceInfo.APIKey);

         //append the API command to get the result
         string apiUrl = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute/getresult", generalPurposeSettings.Url);

         GetBodyInputs getBodyInputs = new GetBodyInputs();
         if (generativeAIResultInputs.UseDashboardInsights)
         {
            getBodyInputs.DashboardPrompts = new DashboardPrompts();
            getBodyInputs.DashboardPrompts.WebsiteUrl = generativeAIResultInputs.WebsiteUrl;
         }

         generativeAIOutput = AICommunicatorUtility.ProcessPrompt(
            new ProcessPromptInputs
            {
               AIProvider = aiProvider,
               SuspendJobOnError = suspendJobOnError,
               GetBodyInputs = getBodyInputs,
               Content = GetExecutePromptResultInput(generativeAIResultInputs.ResultId, aiProxyServiceInfo.APIKey),
               APIUrl = apiUrl,
               Headers = headers,
               Timeout = generalPurposeSettings.Timeout,
               RetryCount = generalPurposeSettings.RetryCount
            }, false);

         //Capture the tokens of a finished request that was made with async calls.
         if (string.IsNullOrEmpty(generativeAIOutput.ResultId) && generativeAIOutput.UsedTokens > 0)
         {
            UpdateLLMVolumeLicenses(generativeAIOutput.UsedTokens);
         }
         return generativeAIOutput;
      }

      /// <summary>
      /// Get the general ai output from the ai proxy service
      /// </summary>
      /// <param name="executePromptInputs">execute prompt inputs</param>
      /// <param name="generateNewKey"></param>
      /// <returns>generative ai output</returns>
      private GenerativeAIOutput InternalExecutePrompt(ExecutePromptInputs executePromptInputs, bool generateNewKey)
      {
         GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();

         Logger.LogMessage("Before GetAIProxyServiceInfo", LogCategory.Application);
         AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey);

         Logger.LogMessage("After GetAIProxyServiceInfo", LogCategory.Application);

         executePromptInputs.GetBodyInputs.RemainingTokenAllocation = aiProxyServiceInfo.RemainingTokensForDevelopment;
         executePromptInputs.GetBodyInputs.AIProxyServiceApiKey = aiProxyServiceInfo.APIKey;

         Logger.LogMessage("Before GetBody", LogCategory.Application);

         string jsonBody = AICommunicatorUtility.GetBody(executePromptInputs.GetBodyInputs, executePromptInputs.AIProvider.Summary.AIProviderType, CancellationToken.None);

         Logger.LogMessage("After GetBody", LogCategory.Application);


         TungstenAIProviderSettings generalPurposeSettings = executePromptInputs.AIProvider.Settings as TungstenAIProviderSettings;

         NameValueCollection headers = new NameValueCollection();
         headers.Add("Authorization", aiProxyServiceInfo.APIKey);
         string apiUrl = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute", generalPurposeSettings.Url);

         if (GlobalSettings.AIProxyServiceUseAsyncCalls)
            apiUrl = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute/async", generalPurposeSettings.Url);

         ProcessPromptInputs processPromptInputs = new ProcessPromptInputs
         {
            AIProvider = executePromptInputs.AIProvider,
            SuspendJobOnError = executePromptInputs.SuspendJobOnError,
            Content = jsonBody,
            APIKey = aiProxyServiceInfo.APIKey,
            APIUrl = apiUrl,
            Headers = headers,
            Timeout = generalPurposeSettings.Timeout,
            RetryCount = generalPurposeSettings.RetryCount,
            GetBodyInputs = executePromptInputs.GetBodyInputs,
            RetryIfResponseIsEmpty = executePromptInputs.RetryIfResponseIsEmpty
         };

         if (!GlobalSettings.AIProxyServiceUseAsyncCalls)
         {
            Logger.LogMessage("Before ProcessPrompt", LogCategory.Application);
            generativeAIOutput = AICommunicatorUtility.ProcessPrompt(processPromptInputs, false);
            Logger.LogMessage("After ProcessPrompt", LogCategory.Application);
         }
         else
         {
            generativeAIOutput = AICommunicatorUtility.ProcessPrompt(processPromptInputs, true);

            //Chat control calls are not polled here; other calls poll until the final result is available.
            if (generativeAIOutput.ErrorCode != ErrorCode.AIProxyServiceApiKeyMismatch && !executePromptInputs.IsChatControlCall && !string.IsNullOrEmpty(generativeAIOutput.ResultId))
            {
               generativeAIOutput = PollForFinalGenerativeAIResult(executePromptInputs, generativeAIOutput.ResultId);
            }
         }

         //Track licensing for the api whether it succeeds or fails
         UpdateLLMVolumeLicenses(generativeAIOutput.UsedTokens);
         Logger.LogMessage("After UpdateLLMVolumeLicenses", LogCategory.Application);

         return generativeAIOutput;
      }

      private GenerativeAIOutput PollForFinalGenerativeAIResult(ExecutePromptInputs executePromptInputs, string resultId)
      {
         GenerativeAIOutput result = new GenerativeAIOutput();
         GenerativeAIResultInputs generativeAIResultInputs = new GenerativeAIResultInputs();
         generativeAIResultInputs.ResultId = resultId;
         bool gettingResult = true;

         while (gettingResult)
         {
            GenerativeAIOutput temporaryResult = GetGenerativeAIResult(generativeAIResultInputs, executePromptInputs.AIProvider, executePromptInputs.SuspendJobOnError);

            if (temporaryResult.ErrorCode != ErrorCode.GenerativeAIPromptStillProcessingOnTheService && string.IsNullOrEmpty(temporaryResult.ResultId))
            {
               gettingResult = false;
               result = temporaryResult;
            }
            else
            {
               //Sleep for the specified polling interval in application configuration settings.
               //This is to to give a chance to the executed Prompt on LLM Proxy to finish and
               //send back the response as needed for LLM Proxy.
               DalsaTix.Common.Threading.Thread.Sleep(ApplicationSettings.AiProxyGetPromptResultPollIntervalInMilliseconds);
            }
         }
         return result;
      }

      /// <summary>
      /// Method used to get general ai output - functions used to get item response
      /// </summary>
      /// <param name="aiProvider">ai prover to use</param>
      /// <param name="aiSettings">ai settings to use</param>
      /// <param name="inputPrompts">collection of the input prompts</param>
      /// <param name="existingItemJSON">json of the existing item</param>
      /// <param name="aiGroupingType">ai grouping type</param>
      /// <param name="generateNewKey"></param>
      /// <returns>item to generate json</returns>
      private ItemToGenerate InternalGetItemToGenerate(AIProvider aiProvider, AISettings aiSettings, StringCollection inputPrompts, string existingItemJSON, Enumerations.AIGrouping aiGroupingType, bool generateNewKey)
      {
         Logger.LogMessage("Before GetAIProxyServiceInfo", LogCategory.Application);
         AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey);

         Logger.LogMessage("After GetAIProxyServiceInfo", LogCategory.Application);

         bool usingFunction;
         TungstenAIProviderSettings generalPurposeSettings = aiProvider.Settings as TungstenAIProviderSettings;
         string imageBase64 = AICommunicatorUtility.GetImageBase64(inputPrompts);
         aiGroupingType = AICommunicatorUtility.GetGroupingType(imageBase64, aiGroupingType);
         bool isPromptAsyncCall = false;
         string apiUrl = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute", generalPurposeSettings.Url);

         if (GlobalSettings.AIProxyServiceUseAsyncCalls)
         {
            apiUrl = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute/async", generalPurposeSettings.Url);
            isPromptAsyncCall = true;
         }

         short requestTimeoutSeconds = AICommunicatorUtility.GetTimeout(imageBase64, generalPurposeSettings);
         short retryCount = AICommunicatorUtility.GetRetryCount(imageBase64, generalPurposeSettings);

         Logger.LogMessage("Before GetBodyForItem", LogCategory.Application);
         string jsonBody = AICommunicatorUtility.GetBodyForItem(aiSettings, generalPurposeSettings.Temperatures, inputPrompts, existingItemJSON, aiGroupingType, generalPurposeSettings.TokenLimit, string.Empty, out usingFunction, false, aiProxyServiceInfo.RemainingTokensForDevelopment, aiProxyServiceInfo.APIKey, CancellationToken.None);
         Logger.LogMessage("After GetBodyForItem", LogCategory.Application);

         NameValueCollection headers = new NameValueCollection();
         headers.Add("Authorization", aiProxyServiceInfo.APIKey);

         Logger.LogMessage("Before GetResponse", LogCategory.Application);
         OpenAIOutput openAIOutput = InternalGetItemToGenerateResponse(aiProvider, inputPrompts, aiGroupingType, jsonBody, usingFunction, aiProxyServiceInfo.APIKey, apiUrl, isPromptAsyncCall);
         Logger.LogMessage("After GetResponse", LogCategory.Application);

         if (GlobalSettings.AIProxyServiceUseAsyncCalls)
         {
            if (openAIOutput.ErrorCode != ErrorCode.AIProxyServiceApiKeyMismatch && !string.IsNullOrEmpty(openAIOutput.ResultId))
            {
               PollForGetItemGenerateResponse(aiProvider, inputPrompts, aiGroupingType, generalPurposeSettings, aiProxyServiceInfo, usingFunction, ref jsonBody, ref apiUrl, ref openAIOutput);
            }
         }
         ItemToGenerate itemToGenerate = new ItemToGenerate();
         itemToGenerate.ItemJson = openAIOutput.ResponseText;
         itemToGenerate.InputPrompts = inputPrompts;
         itemToGenerate.AIGroupingType = aiGroupingType;

         if (openAIOutput.StatusCode == 200)
         {
            itemToGenerate.Status = Enumerations.GeneratedItemStatus.Success;

         }
         else
         {
            itemToGenerate.Status = Enumerations.GeneratedItemStatus.Failed;
            itemToGenerate.ErrorCode = openAIOutput.ErrorCode;
            itemToGenerate.ErrorMessage = openAIOutput.ErrorMessage;
         }
         Logger.LogMessage("Before UpdateLLMVolumeLicenses", LogCategory.Application);

         //Track licensing for the api whether it succeeds or fails
         UpdateLLMVolumeLicenses(openAIOutput.UsedTokens);
         Logger.LogMessage("After UpdateLLMVolumeLicenses", LogCategory.Application);
         return itemToGenerate;
      }

      private void PollForGetItemGenerateResponse(AIProvider aiProvider, StringCollection inputPrompts, Enumerations.AIGrouping aiGroupingType, TungstenAIProviderSettings settings, AIProxyServiceInfo aiProxyServiceInfo, bool usingFunction, ref string encryptedJsonBody, ref string url, ref OpenAIOutput result)
      {
         bool gettingResult = true;
         while (gettingResult)
         {

            //append the API command to get the result
            TungstenAIProviderSettings generalPurposeSettings = settings as TungstenAIProviderSettings;
            url = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute/getresult", generalPurposeSettings.Url);
            encryptedJsonBody = GetExecutePromptResultInput(result.ResultId, aiProxyServiceInfo.APIKey);

            OpenAIOutput temporaryResult = InternalGetItemToGenerateResponse(aiProvider, inputPrompts, aiGroupingType, encryptedJsonBody, usingFunction, aiProxyServiceInfo.APIKey, url, false);

            if (temporaryResult.ErrorCode != ErrorCode.GenerativeAIPromptStillProcessingOnTheService && string.IsNullOrEmpty(temporaryResult.ResultId))
            {
               gettingResult = false;
               result = temporaryResult;
            }
            else
            {
               //Sleep for the specified polling interval in application configuration settings.
               //This is to to give a chance to the executed Prompt on LLM Proxy to finish and
               //send back the response as needed for LLM Proxy.
               DalsaTix.Common.Threading.Thread.Sleep(ApplicationSettings.AiProxyGetPromptResultPollIntervalInMilliseconds);
            }
         }
      }

      private OpenAIOutput InternalGetItemToGenerateResponse(AIProvider aiProvider, StringCollection inputPrompts, Enumerations.AIGrouping aiGroupingType, string encryptedJsonBody, bool usingFunction, string APIKey, string url, bool isPromptAsyncCall)
      {
         TungstenAIProviderSettings settings = aiProvider.Settings as TungstenAIProviderSettings;
         string imageBase64 = AICommunicatorUtility.GetImageBase64(inputPrompts);
         aiGroupingType = AICommunicatorUtility.GetGroupingType(imageBase64, aiGroupingType);
         short timeout = AICommunicatorUtility.GetTimeout(imageBase64, settings);
         short retryCount = AICommunicatorUtility.GetRetryCount(imageBase64, settings);
         NameValueCollection headers = new NameValueCollection();
         headers.Add("Authorization", APIKey);

         OpenAIOutput result = new RequestResponse().GetResponse(aiProvider, encryptedJsonBody, headers, false, usingFunction, AICommunicatorUtility.GetGroupingTypeForPostProcessing(aiGroupingType, imageBase64), APIKey, url, true, timeout, retryCount, null, false, isPromptAsyncCall);
         return result;
      }

      private AIProxyServiceInfo GetAIProxyServiceInfo(bool generateNewKey)
      {
         AIProxyServiceInfo aiProxyServiceInfo = null;
         using (CoreServiceChannelFactory<IServerService> csf = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
         {
            IServerService proxy = csf.CreateChannel();
            aiProxyServiceInfo = proxy.GetAIProxyServiceInfo(GlobalSettings.SystemSessionId, generateNewKey, true, false);
         }

         return aiProxyServiceInfo;
      }

      private void UpdateLLMVolumeLicenses(long tokens)
      {
         ProductLicenseHelper helper = new ProductLicenseHelper();
         long tokenCount = Convert.ToInt64(Math.Floor(((double)tokens / 100)));
         helper.RequestVolumeLicense(GeneralConstants.LLMLicenseID, tokenCount, 0);
      }

      private async Task<GenerativeAIOutput> InternalExecutePromptAsync(ExecutePromptInputs executePromptInputs, bool generateNewKey, CancellationToken cancellationToken, Stream outputStream)
      {
         GenerativeAIOutput generativeAIOutput = new GenerativeAIOutput();

         AIProxyServiceInfo aiProxyServiceInfo = GetAIProxyServiceInfo(generateNewKey);

         executePromptInputs.GetBodyInputs.RemainingTokenAllocation = aiProxyServiceInfo.RemainingTokensForDevelopment;
         executePromptInputs.GetBodyInputs.AIProxyServiceApiKey = aiProxyServiceInfo.APIKey;

         string jsonBody = AICommunicatorUtility.GetBody(executePromptInputs.GetBodyInputs, executePromptInputs.AIProvider.Summary.AIProviderType, cancellationToken);

         TungstenAIProviderSettings generalPurposeSettings = executePromptInputs.AIProvider.Settings as TungstenAIProviderSettings;

         NameValueCollection headers = new NameValueCollection();
         headers.Add("Authorization", aiProxyServiceInfo.APIKey);
         string apiUrl = string.Format(CultureInfo.InvariantCulture, "{0}/api/v1/prompts/execute/stream", generalPurposeSettings.Url);

         generativeAIOutput = await AICommunicatorUtility.ProcessPromptAsync(new ProcessPromptInputs
         {
            AIProvider = executePromptInputs.AIProvider,
            SuspendJobOnError = executePromptInputs.SuspendJobOnError,
            Content = jsonBody,
            APIKey = aiProxyServiceInfo.APIKey,
            APIUrl = apiUrl,
            Headers = headers,
            Timeout = generalPurposeSettings.Timeout,
            RetryCount = generalPurposeSettings.RetryCount,
            GetBodyInputs = executePromptInputs.GetBodyInputs
         }, outputStream, cancellationToken);

         UpdateLLMVolumeLicenses(generativeAIOutput.UsedTokens);
         return generativeAIOutput;
      }
      private string GetExecutePromptResultInput(string resultId, string aiProxyServiceApiKey)
      {
         ExecutePromptResultInput input = new ExecutePromptResultInput();
         input.ProductLine = "TaldeRo";
         input.ProductFeature = string.Empty;
         input.ResultId = resultId;
         input.UtcTimestamp = DateTime.UtcNow;

         ProductLicenseHelper lh = new ProductLicenseHelper();
         ProductLicenseSettings licenseSettings = lh.GetProductLicense((LicenseServer)null);
         string resS = licenseSettings.SerialNumber + licenseSettings.ProductCode;

         string jsonBody = input.GetAsJson();
         AIProxyEncryptor encryptor = new AIProxyEncryptor();

         return encryptor.EncryptDataForProxyService(jsonBody, aiProxyServiceApiKey, resS);
      }
   }
}
#endif
