/*
 * Exposes OCR provider management as an SDK service by forwarding each call to a core OCR service
 * channel. Each method builds a new channel factory for the call, converts SDK provider objects or
 * identities to the core model, invokes the matching core operation with the session id, and
 * converts any returned provider back into the SDK model. When the core side returns null, the
 * single-provider lookups return null and the list returns an empty collection. Exceptions are
 * handed to ExceptionHandler.ProcessExceptionAsFault and its result is thrown.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using DalsaTix.Common.CustomAttributes;
using Agility.Sdk.Model.Integration.OCR;
using CoreIntegrationOCR = DalsaTix.Core.Model.Integration.OCR;


namespace Agility.Sdk.Services
{
  public class OCRService : DefaultSdkServiceBehavior, IOCRService
  {
    #region IOCRService Members

    public void AddOCRProvider(string sessionId, OCRProvider OCRProvider)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("OCRProvider", OCRProvider);

        using (var factory = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
        {
          var channel = factory.CreateChannel();
          
          // Conversion happens inside the try, so a conversion error is still reported through the
          // fault handler below.
          var Provider = OCRProvider.ConvertToCoreModel();
          channel.AddOCRProvider(sessionId, Provider);
        }
      }
      catch (Exception exception)
      {
        // Throws the value ProcessExceptionAsFault builds from the caught exception; every method
        // in this class ends this way.
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public void UpdateOCRProvider(string sessionId, OCRProvider OCRProvider)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("OCRProvider", OCRProvider);

        using (var factory = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
        {
          var channel = factory.CreateChannel();
         
          var Provider = OCRProvider.ConvertToCoreModel();
          channel.UpdateOCRProvider(sessionId, Provider);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public void DeleteOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("OCRProviderIdentity", OCRProviderIdentity);

        using (var factory = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          var Provider = OCRProviderIdentity.ConvertToCoreModel();
          // Only the converted identity is sent, and nothing comes back, so success means only
          // that no fault was thrown.
          channel.DeleteOCRProvider(sessionId, Provider);
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public OCRProvider GetOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity)
    {
      OCRProvider result = null;

      try
      {
        ArgumentValidator.ValidateForNotNull("OCRProviderIdentity", OCRProviderIdentity);

        using (var factory = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          var provider = OCRProviderIdentity.ConvertToCoreModel();
          // The core lookup is given a fixed true as its third argument.
          var Provider = channel.GetOCRProvider(sessionId, provider, true);

          // A null core result leaves result null, so callers of GetOCRProvider must handle a
          // missing provider rather than expect an empty object.
          if (Provider != null)
          {
            result = new OCRProvider();
            result.ConvertFromCoreModel(Provider);
          }

          return result;
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public OCRProviderCollection GetOCRProviders(string sessionId)
    {
      // Created before the call so it can be returned empty when the core side has nothing.
      OCRProviderCollection result = new OCRProviderCollection();

      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
        {
          var channel = factory.CreateChannel();

          var provider = channel.GetOCRProviders(sessionId);

          // When the core service returns null, the empty collection created above is returned
          // instead of null.
          if (provider != null)
          {
            result.ConvertFromCoreModel(provider);
          }

          return result;
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    public OCRProvider GetOCRProviderForExtraction(string sessionId, OCRProviderIdentity providerIdentity)
    {
      OCRProvider result = null;
      // This check runs before the try, so a null identity raises the validator's exception
      // directly instead of passing through ProcessExceptionAsFault as in the other methods.
      ArgumentValidator.ValidateForNotNull("OCRProviderIdentity", providerIdentity);
      try
      {
        using (var factory = CoreServicesCommunicator.CreateCoreOCRServiceChannelFactory())
        {
          var channel = factory.CreateChannel();
          var provider = providerIdentity.ConvertToCoreModel();
          var Provider = channel.GetOCRProviderForExtraction(sessionId, provider);

          // As in GetOCRProvider, a null core result gives a null return rather than an empty
          // provider.
          if (Provider != null)
          {
            result = new OCRProvider();
            result.ConvertFromCoreModel(Provider);
          }

          return result;
        }
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(exception);
      }
    }

    #endregion
  }
}
