/*
 * Wraps a remote capture solution service so callers can list, load, save, publish, delete, lock
 * and export capture solutions, look up barcode types, recognition languages and predefined
 * document types, and run classification and extraction training and tests. Every public method
 * follows one pattern: assert unrestricted code access permissions, build a new channel factory
 * from the stored binding, create a channel, make one call with the arguments unchanged, dispose
 * the factory when the using block ends, and revert the assertion in a finally block. No state
 * passes between calls except the binding set at construction, so each call sets up and tears down
 * its own factory.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.CaptureSolutions.Classification;
using Agility.Sdk.Model.CaptureSolutions.Extraction;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk;

public class CaptureSolutionService
{
    /// <summary>
    /// Binding used for every channel factory this class creates; it is assigned only in the
    /// binding constructor, so after the parameterless constructor it stays null and null is what
    /// each call passes on.
    /// </summary>
    private Binding binding;

    /// <summary>
    /// Calls SetSecurityProtocol here as well, so it has run before any method below opens a
    /// channel, whichever constructor is used.
    /// </summary>
    public CaptureSolutionService()
    {
        WcfUtilities.SetSecurityProtocol();
    }

    /// <summary>
    /// Stores the caller's binding without checking it, so passing null here leaves the object in
    /// the same state as the parameterless constructor.
    /// </summary>
    public CaptureSolutionService(Binding binding)
    {
        WcfUtilities.SetSecurityProtocol();
        this.binding = binding;
    }

    /// <summary>
    /// Returns the summaries the service selects with the filter; the filter is sent as given, and
    /// this method adds no defaults of its own.
    /// </summary>
    [SecuritySafeCritical]
    public CaptureSolutionSummaryCollection GetCaptureSolutions(string sessionId, CaptureSolutionFilter captureSolutionFilter)
    {
        // Declared outside the try so it can be returned after the finally block; it is definitely
        // assigned by then because any failure inside the try leaves the method by an exception.
        CaptureSolutionSummaryCollection result;
        try
        {
            // Asserting an unrestricted set stops code access security stack walks at this frame,
            // so permission demands made while the factory and channel are built succeed even when
            // callers higher up the stack lack those permissions.
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            // A new factory per call means no factory outlives the method; the using block
            // disposes it after the call returns or throws.
            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.GetCaptureSolutions(sessionId, captureSolutionFilter);
            }
        }
        finally
        {
            // Runs whether the call succeeds or throws, so the assertion never stays in force
            // after the remote operation is done.
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Loads one full capture solution by its identity, whereas the listing method above returns
    /// only summaries.
    /// </summary>
    [SecuritySafeCritical]
    public CaptureSolution GetCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
    {
        CaptureSolution result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.GetCaptureSolution(sessionId, identity);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Sends the whole solution object and hands back only the summary the service returns for it.
    /// </summary>
    [SecuritySafeCritical]
    public CaptureSolutionSummary SaveCaptureSolution(string sessionId, CaptureSolution captureSolution)
    {
        CaptureSolutionSummary result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.SaveCaptureSolution(sessionId, captureSolution);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Asks the service to build an export archive for a folder id and returns the identity of the
    /// resulting asset, not its contents.
    /// </summary>
    [SecuritySafeCritical]
    public AssetIdentity CreateExportZip(string sessionId, string folderId)
    {
        AssetIdentity result;

        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.CreateExportZip(sessionId, folderId);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Same shape as CreateExportZip, but passes a single ExportZipInput object instead of a folder
    /// id; both return an AssetIdentity.
    /// </summary>
    [SecuritySafeCritical]
    public AssetIdentity CreateExportZip2(string sessionId, ExportZipInput exportZipInput)
    {
        AssetIdentity result;

        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.CreateExportZip2(sessionId, exportZipInput);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Passes both an identity and a solution object; this class does not check that the two refer
    /// to the same solution.
    /// </summary>
    [SecuritySafeCritical]
    public CaptureSolutionPublishResult PublishCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, CaptureSolution captureSolution)
    {
        CaptureSolutionPublishResult result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.PublishCaptureSolution(sessionId, captureSolutionIdentity, captureSolution);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// The deleteAllVersions flag is forwarded unchanged; with no return value, failures reach the
    /// caller only as exceptions from the channel.
    /// </summary>
    [SecuritySafeCritical]
    public void DeleteCaptureSolution(string sessionId, CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions)
    {
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                channel.DeleteCaptureSolution(sessionId, captureSolutionIdentity, deleteAllVersions);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }
    }

    /// <summary>
    /// Lock, unlock and force unlock each open their own factory, so nothing in this class ties a
    /// lock to a later unlock except the session id and identity the caller passes again.
    /// </summary>
    [SecuritySafeCritical]
    public void LockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
    {
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                channelFactory.CreateChannel().LockCaptureSolution(sessionId, identity);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }
    }

    [SecuritySafeCritical]
    public void UnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
    {
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                channelFactory.CreateChannel().UnlockCaptureSolution(sessionId, identity);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }
    }

    /// <summary>
    /// Takes the same arguments as UnlockCaptureSolution and differs only in the remote operation
    /// it invokes.
    /// </summary>
    [SecuritySafeCritical]
    public void ForceUnlockCaptureSolution(string sessionId, CaptureSolutionIdentity identity)
    {
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                channelFactory.CreateChannel().ForceUnlockCaptureSolution(sessionId, identity);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }
    }

    /// <summary>
    /// Sends only the session id and returns the service's barcode type names as strings.
    /// </summary>
    [SecuritySafeCritical]
    public StringCollection GetBarcodeTypes(string sessionId)
    {
        StringCollection result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                result = channelFactory.CreateChannel().GetBarcodeTypes(sessionId);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Like GetBarcodeTypes, a lookup that needs only the session id and returns names as strings.
    /// </summary>
    [SecuritySafeCritical]
    public StringCollection GetRecognitionLanguages(string sessionId)
    {
        StringCollection result;

        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                result = channelFactory.CreateChannel().GetRecognitionLanguages(sessionId);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Sends the whole solution object rather than an identity, so the service analyses exactly the
    /// data the caller holds.
    /// </summary>
    [SecuritySafeCritical]
    public ClassificationTrainingResultCollection AnalyzeClassificationTraining(string sessionId, CaptureSolution captureSolution)
    {
        ClassificationTrainingResultCollection result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.AnalyzeClassificationTraining(sessionId, captureSolution);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Looks the artefacts up by identity alone; no solution object is sent.
    /// </summary>
    [SecuritySafeCritical]
    public CaptureSolutionArtefacts GetAssociatedArtefacts(string sessionId, CaptureSolutionIdentity captureSolutionIdentity)
    {
        CaptureSolutionArtefacts result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.GetAssociatedArtefacts(sessionId, captureSolutionIdentity);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Takes a capture project id and a collection of document types rather than a capture
    /// solution, and returns the service's result collection unchanged.
    /// </summary>
    [SecuritySafeCritical]
    public ExtractionTrainingResultCollection TrainAndExtract(string sessionId, string captureProjectId, DocumentTypeCollection documentTypes)
    {
        ExtractionTrainingResultCollection result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(this.binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.TrainAndExtract(sessionId, captureProjectId, documentTypes);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Returns the service's answer as a plain bool; nothing here catches exceptions, so a failed
    /// call throws instead of returning false.
    /// </summary>
    [SecuritySafeCritical]
    public bool IsTransformationServerInstanceAvailable(string sessionId)
    {
        bool result;

        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(binding))
            {
                result = channelFactory.CreateChannel().IsTransformationServerInstanceAvailable(sessionId);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Another lookup that needs only the session id, returning the service's predefined document
    /// types.
    /// </summary>
    [SecuritySafeCritical]
    public PredefinedDocumentTypeCollection GetPredefinedDocumentTypes(string sessionId)
    {
        PredefinedDocumentTypeCollection result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(binding))
            {
                result = channelFactory.CreateChannel().GetPredefinedDocumentTypes(sessionId);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Runs classification of the given test documents against the supplied solution object, not a
    /// stored identity.
    /// </summary>
    [SecuritySafeCritical]
    public ClassificationTestResultCollection TestClassification(string sessionId, CaptureSolution captureSolution, CaptureDocumentCollection testDocuments)
    {
        ClassificationTestResultCollection result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(binding))
            {
                result = channelFactory.CreateChannel().TestClassification(sessionId, captureSolution, testDocuments);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Tests extraction for a single document type against the test documents and returns a
    /// collection of the same result type that DetectTables returns singly.
    /// </summary>
    [SecuritySafeCritical]
    public DocumentTrainAndExtractResultCollection TestExtraction(string sessionId, DocumentType documentType, CaptureDocumentCollection testDocuments)
    {
        DocumentTrainAndExtractResultCollection result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(binding))
            {
                result = channelFactory.CreateChannel().TestExtraction(sessionId, documentType, testDocuments);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    /// <summary>
    /// Works on one document id and returns a single DocumentTrainAndExtractResult rather than a
    /// collection.
    /// </summary>
    [SecuritySafeCritical]
    public DocumentTrainAndExtractResult DetectTables(string sessionId, string documentId)
    {
        DocumentTrainAndExtractResult result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureSolutionServiceChannelFactory(binding))
            {
                ICaptureSolutionService channel = channelFactory.CreateChannel();
                result = channel.DetectTables(sessionId, documentId);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }
}
