/*
 * Adapts the Perceptive Content back end to the IIntegrationProxy contract. Each forwarding method
 * opens a new PerceptiveContentCommunicator for the given site, passes its arguments straight
 * through, and disposes the communicator in a using block before returning. No state is kept
 * between calls, so calls for different sites or in any order do not affect each other through
 * this class. Site validation is the one place that turns a CallFailedException into a result
 * object instead of letting it propagate.
 */
#define CODE_ANALYSIS
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Integration.Model.Interfaces;

namespace DalsaTix.Core.Integration.PerceptiveContent;

/// <summary>
/// The class has no fields, so one instance can serve any number of sites; all site context comes
/// in through the method arguments.
/// </summary>
public class PerceptiveContentIntegrationProxy : IIntegrationProxy
{
    /// <summary>
    /// Reports failure as data rather than by throwing, but only for CallFailedException; any other
    /// exception type still propagates to the caller.
    /// </summary>
    public Model.Integration.IntegrationSiteValidationResults
        ValidateIntegrationSite(Model.Integration.IntegrationSite integrationSite)
        {
            var ret = new Model.Integration.IntegrationSiteValidationResults();
            // Starting at false means every path that never reaches the hash check reports the
            // site as invalid.
            ret.IsValidSite = false;
            try
            {
                using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
                {
                    // Validity depends only on the session hash: a null, empty or whitespace-only
                    // hash gives an invalid site and leaves ErrorSummery unset, so no error text
                    // accompanies that outcome.
                    if (!string.IsNullOrWhiteSpace(comm.SessionHash))
                    {
                        ret.IsValidSite = true;
                    }
                }
            }
            catch (CallFailedException ex)
            {
                // The shared handler sees the exception before its message is copied into
                // ErrorSummery. The explicit reset keeps the result invalid even if the flag had
                // already been set true before the failure.
                ExceptionHandler.ProcessException(ex);
                ret.IsValidSite = false;
                ret.ErrorSummery = ex.Message;
            }            
            return ret;
        }
    /// <summary>
    /// The return value is taken from the communicator before the using block disposes it, so the
    /// caller receives the collection after the connection is released.
    /// </summary>
    public ViewIdentityCollection GetViews(Model.Integration.IntegrationSite integrationSite)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetViews();
        }
    }
    /// <summary>
    /// Returns nothing, so success is silent. Failures from the communicator are not caught here
    /// and reach the caller as exceptions, unlike in ValidateIntegrationSite.
    /// </summary>
    public void CheckoutDocument(Model.Integration.IntegrationSite integrationSite, string documentId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            comm.CheckoutDocument(documentId);
        }
    }

    /// <summary>
    /// Uses its own communicator, separate from the one CheckoutDocument used, so a checkout and
    /// its undo do not share a connection.
    /// </summary>
    public void UndoCheckoutDocument(Model.Integration.IntegrationSite integrationSite, string documentId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            comm.UndoCheckoutDocument(documentId);
        }
    }

    public PerceptivePageData GetDocument(Model.Integration.IntegrationSite integrationSite, string documentId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetDocument(documentId);
        }
    }

    public CaptureProfileIdentityCollection GetCaptureProfiles(Model.Integration.IntegrationSite integrationSite)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetCaptureProfiles();
        }
    }
    public IntegrationDataCollection GetCaptureProfile(Model.Integration.IntegrationSite integrationSite, string captureProfileId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetCaptureProfile(captureProfileId);
        }
    }

    /// <summary>
    /// The byte content and file name are forwarded unchanged. Any size, empty-array or file-name
    /// rules belong to the communicator's AddDocument.
    /// </summary>
    public AddDocumentResult AddDocument(Model.Integration.IntegrationSite integrationSite, AddDocumentInput addDocumentInput, byte[] data,
        string fileName)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.AddDocument(addDocumentInput, data, fileName);
        }
    }

    /// <summary>
    /// Applies the same non-blank session hash test as ValidateIntegrationSite but catches nothing,
    /// so a CallFailedException reaches the caller instead of producing false.
    /// </summary>
    public bool IsValidSite(Model.Integration.IntegrationSite site)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)site))
        {
            return !string.IsNullOrWhiteSpace(comm.SessionHash);
        }
    }

    /// <summary>
    /// suspendJobOnError is forwarded as given. The communicator decides what it changes about the
    /// returned CreateFolderResult.
    /// </summary>
    public CreateFolderResult CreateFolder(Model.Integration.IntegrationSite integrationSite, Model.Integration.PerceptiveContent.API.PerceptiveFolder apiFolder, bool suspendJobOnError)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.CreateFolder(apiFolder, suspendJobOnError);
        }
    }

    public DrawerCollection GetDrawers(Model.Integration.IntegrationSite integrationSite)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetDrawers();
        }
    }

    public FolderTypeIdentityCollection GetFolderTypes(Model.Integration.IntegrationSite integrationSite)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetFolderTypes();
        }
    }

    /// <summary>
    /// The parameter order here is folder type id first, then site, which is the reverse of the
    /// sibling methods; callers must match this order.
    /// </summary>
    public IntegrationDataCollection GetCustomPropertiesForFolderType(string folderTypeId, Model.Integration.IntegrationSite integrationSite)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetCustomPropertiesForFolderType(folderTypeId);
        }
    }

    /// <summary>
    /// The id passed here is named docId, and it goes to the communicator's document-type property
    /// lookup unchanged.
    /// </summary>
    public IntegrationDataCollection GetCustomPropertiesForDocumentType(Model.Integration.IntegrationSite integrationSite, string docId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetCustomPropertiesForDocumentType(docId);
        }
    }

    /// <summary>
    /// The new contents and file name replace nothing in this method itself; UpdateDocument returns
    /// no result, so only an exception signals failure.
    /// </summary>
    public void UpdateDocument(Model.Integration.IntegrationSite site, UpdateDocumentInput input, byte[] documentContents, string fileName)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)site))
        {
            comm.UpdateDocument(input, documentContents, fileName);
        }
    }

    public DocumentTypeIdentityCollection GetDocumentTypes(Model.Integration.IntegrationSite integrationSite)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetDocumentTypes();
        }
    }

    public IntegrationDataCollection GetCustomProperties(Model.Integration.IntegrationSite integrationSite, string documentTypeId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            return comm.GetCustomProperties(documentTypeId);
        }
    }
    /// <summary>
    /// This attribute is kept in the compiled output only because CODE_ANALYSIS is defined at the
    /// top of the file, since SuppressMessageAttribute is conditional on that symbol.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "vsltext is a Perceptive Server key word")]
    public Model.StringCollection FindDocuments(Model.Integration.IntegrationSite integrationSite, string viewId, string vslText)
        {
            // viewId and vslText are forwarded as given with no validation. The matches come back
            // as a plain StringCollection.
            using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
            {
                return comm.FindDocuments(viewId, vslText);
            }
        }
    public DocumentViewerUrlSettings GetDocumentViewerUrlSettings(Model.Integration.IntegrationSite integrationSite)
    {
        // This is the one method that passes passwordAlreadyEncrypted: true, so here the site's
        // password is treated as already encrypted. Every other method leaves that constructor
        // argument at its default.
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite, passwordAlreadyEncrypted: true))
        {
            return comm.GetDocumentViewerUrlSettings();
        }
    }

    /// <summary>
    /// The check-in details travel in a single CheckinDocumentInput. Whether a prior
    /// CheckoutDocument is required is decided by the communicator, not by this method.
    /// </summary>
    public void CheckinDocument(Model.Integration.IntegrationSite integrationSite, CheckinDocumentInput documentCheckIn)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            comm.CheckinDocument(documentCheckIn);
        }
    }

    /// <summary>
    /// The deletion is forwarded with the document id unchanged. As with the other void methods,
    /// any failure surfaces only as an exception from the communicator.
    /// </summary>
    public void DeleteDocument(Model.Integration.IntegrationSite integrationSite, string documentId)
    {
        using (var comm = new PerceptiveContentCommunicator((Model.Integration.IntegrationSite)integrationSite))
        {
            comm.DeleteDocument(documentId);
        }
    }

    public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
    {
        throw new System.NotImplementedException();
    }

    public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
    {
        throw new System.NotImplementedException();
    }

    public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
    {
        throw new System.NotImplementedException();
    }

    public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
    {
        throw new System.NotImplementedException();
    }

    public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
    {
        throw new System.NotImplementedException();
    }

    public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
    {
        throw new System.NotImplementedException();
    }

    public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
    {
        throw new System.NotImplementedException();
    }

    public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
    {
        throw new System.NotImplementedException();
    }

    public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
    {
        throw new System.NotImplementedException();
    }

    public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
    {
        throw new System.NotImplementedException();
    }

    public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
    {
        throw new System.NotImplementedException();
    }

    public string ExecuteCrmAction(CrmAction action)
    {
        throw new System.NotImplementedException();
    }

    public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
    {
        throw new System.NotImplementedException();
    }
}
