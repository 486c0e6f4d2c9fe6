/*
 * Forwards SharePoint integration requests from SDK callers to a remote WCF service, with one
 * public method per service operation. Every method runs the same sequence: assert an unrestricted
 * permission set, build a fresh channel factory from SdkServicesCommunicator with the stored
 * binding, open a channel, pass every argument through unchanged, and return the service's result.
 * The factory is disposed when its using block ends, and the assertion is reverted in a finally
 * block, so both happen whether the remote call returns or throws. The only shared state is the
 * binding chosen at construction; no result is cached and no channel is kept between calls.
 */
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.SharePoint;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Holds no connection between calls, so each method call pays the cost of creating and
	/// disposing its own channel factory.
	/// </summary>
	public class SharepointIntegrationService
	{
		/// <summary>
		/// Binding handed to every channel factory; it stays null when the parameterless
		/// constructor is used, and no method assigns it after construction.
		/// </summary>
		private Binding binding;

		/// <summary>
		/// Runs WcfUtilities.SetSecurityProtocol before any service call can be made and leaves the
		/// binding null, which is passed as is to
		/// CreateSdkSharepointIntegrationServiceChannelFactory.
		/// </summary>
		public SharepointIntegrationService()
		{
			WcfUtilities.SetSecurityProtocol();
		}

		/// <summary>
		/// Runs the same setup step as the parameterless constructor, then stores the caller's
		/// Binding reference, so the same object is handed to every factory created later.
		/// </summary>
		public SharepointIntegrationService(Binding binding)
		{
			WcfUtilities.SetSecurityProtocol();

			this.binding = binding;
		}

		/// <summary>
		/// SecuritySafeCritical lets transparent callers reach this method while it performs the
		/// critical Assert. This overload takes a local file path; AddItem2 takes a SourceDocument
		/// and AddItem3 a single SharepointAddItemInput.
		/// </summary>
		[SecuritySafeCritical]
		public string AddItem(string sessionId, IntegrationSite integrationSite, IntegrationEventCategory integrationEventCategory, IntegrationDataCollection integrationDataCollection, string sourceDocFilePath, IntegrationEventCategoryCollection parentCategories, string relativePath, bool checkInDocument, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online, bool overwrite)
		{
			try
			{
				// Assert stops code access security stack walks at this frame, so demands raised
				// while creating the factory and calling the service succeed even when callers
				// above lack those permissions. It sits inside try so that finally reverts it on
				// every exit path.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				// A new factory is created for every call and disposed at the end of the using
				// block. The return statement inside the block still disposes the factory before
				// finally runs, so disposal also happens under the assertion.
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					// The channel is a proxy for ISharepointIntegrationService. Arguments are
					// forwarded exactly as received, with no null checks or validation here, so
					// any fault comes from the service or the communication layer and propagates
					// to the caller.
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.AddItem(sessionId, integrationSite, integrationEventCategory, integrationDataCollection, sourceDocFilePath, parentCategories, relativePath, checkInDocument, declareAsRecord, isUniqueIdentifierMapped, online, overwrite);
				}
			}
			finally
			{
				// Removes the assertion from this frame on both normal return and exception,
				// keeping the unrestricted grant confined to the lines between Assert and this
				// call.
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Upload that takes a local file path for the source. UploadDocument2 takes a
		/// SourceDocument and UploadDocument3 a single SharepointUploadDocumentInput, and each
		/// follows the same assert, factory, forward and revert steps.
		/// </summary>
		[SecuritySafeCritical]
		public string UploadDocument(string sessionId, IntegrationSite integrationSite, string sourceDocFilePath, string targetDocUrl, string docContentType, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.UploadDocument(sessionId, integrationSite, sourceDocFilePath, targetDocUrl, docContentType, declareAsRecord, isUniqueIdentifierMapped, online);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Returns whatever string the service produces; isAlreadyExists and the other flags are
		/// not interpreted here, only forwarded.
		/// </summary>
		[SecuritySafeCritical]
		public string CreateSite(string sessionId, IntegrationSite integrationSite, string webUrl, string title, string description, string template, bool useUniquePermissions, bool sharedNavigation, bool isAlreadyExists, bool isUniqueIdentifierMapped)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.CreateSite(sessionId, integrationSite, webUrl, title, description, template, useUniquePermissions, sharedNavigation, isAlreadyExists, isUniqueIdentifierMapped);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Takes an IntegrationSiteIdentity rather than a full IntegrationSite. CreateFolder2 is
		/// identical except that it takes IntegrationSiteIdentity2 and calls the service's
		/// CreateFolder2.
		/// </summary>
		[SecuritySafeCritical]
		public string CreateFolder(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string relativeFolderUrl, string folderName, bool isAlreadyExists, bool isUniqueIdentifierMapped)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.CreateFolder(sessionId, integrationSiteIdentity, relativeFolderUrl, folderName, isAlreadyExists, isUniqueIdentifierMapped);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Kept as a separately named method because the service contract exposes CreateFolder2 as
		/// its own operation rather than as an overload.
		/// </summary>
		[SecuritySafeCritical]
		public string CreateFolder2(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string relativeFolderUrl, string folderName, bool isAlreadyExists, bool isUniqueIdentifierMapped)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.CreateFolder2(sessionId, integrationSiteIdentity, relativeFolderUrl, folderName, isAlreadyExists, isUniqueIdentifierMapped);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Takes an IntegrationSiteSummary, and the template collection is returned as received
		/// from the service.
		/// </summary>
		[SecuritySafeCritical]
		public IntegrationTemplateDataCollection GetTemplates(string sessionId, IntegrationSiteSummary integrationSite)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					// The result is held in a local only so it can be returned from inside the
					// using block; the factory is disposed after the value has been obtained.
					IntegrationTemplateDataCollection templates_ = channel.GetTemplates(sessionId, integrationSite);
					return templates_;
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Returns nothing. documentSavePath, checkout and mappedGuid go to the service, and any
		/// effect of the call is decided there rather than in this method.
		/// </summary>
		[SecuritySafeCritical]
		public void GetDocument(string sessionId, Agility.Sdk.Model.Integration.IntegrationSite site, IntegrationEventCategory list, IntegrationEventCategoryCollection parentCategories, string relativePath, string documentName, string documentSavePath, bool checkout, string mappedGuid)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					channel.GetDocument(sessionId, site, list, parentCategories, relativePath, documentName, documentSavePath, checkout, mappedGuid);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Bundles its parameters in one GetDocumentInput and, unlike GetDocument, returns the
		/// service's string result to the caller.
		/// </summary>
		[SecuritySafeCritical]
		public string GetDocument2(string sessionId, GetDocumentInput getDocumentInput)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					string result = channel.GetDocument2(sessionId, getDocumentInput);
					return result;
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Void call, so success is signalled only by the absence of an exception from the channel.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteItem(string sessionId, IntegrationSite integrationSite, IntegrationEventCategory sharepointList, string itemName, IntegrationEventCategoryCollection parentCategories, string relativePath, string mappedGuid, bool deleteFolder)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					channel.DeleteItem(sessionId, integrationSite, sharepointList, itemName, parentCategories, relativePath, mappedGuid, deleteFolder);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Forwards the source and target arguments in the order the service contract expects.
		/// Several parameters share types (two IntegrationEventCategory values, two relative path
		/// strings, two category collections), so swapping them at a call site still compiles.
		/// </summary>
		[SecuritySafeCritical]
		public void MoveItem(string sessionId, IntegrationSite integrationSite, IntegrationDataCollection fields, IntegrationEventCategory integrationEventCategory, string relativePath, IntegrationEventCategoryCollection sourceCategories, IntegrationEventCategory targetIntegrationEventCategory, string targetRelativePath, IntegrationEventCategoryCollection targetCategories, string itemName, string mappedGuid, bool checkInDocument, bool declareAsRecord, bool overwrite)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					channel.MoveItem(sessionId, integrationSite, fields, integrationEventCategory, relativePath, sourceCategories, targetIntegrationEventCategory, targetRelativePath, targetCategories, itemName, mappedGuid, checkInDocument, declareAsRecord, overwrite);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Same shape as MoveItem, with every argument except sessionId carried in a single
		/// SharepointMoveItemInput.
		/// </summary>
		[SecuritySafeCritical]
		public void MoveItem2(string sessionId, SharepointMoveItemInput moveItemInput)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					channel.MoveItem2(sessionId, moveItemInput);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Differs from UploadDocument only in taking a SourceDocument in place of
		/// sourceDocFilePath.
		/// </summary>
		[SecuritySafeCritical]
		public string UploadDocument2(string sessionId, IntegrationSite integrationSite, SourceDocument sourceDocument, string targetDocUrl, string docContentType, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.UploadDocument2(sessionId, integrationSite, sourceDocument, targetDocUrl, docContentType, declareAsRecord, isUniqueIdentifierMapped, online);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Differs from AddItem only in taking a SourceDocument in place of sourceDocFilePath;
		/// every other argument is forwarded in the same order.
		/// </summary>
		[SecuritySafeCritical]
		public string AddItem2(string sessionId, IntegrationSite integrationSite, IntegrationEventCategory integrationEventCategory, IntegrationDataCollection integrationDataCollection, SourceDocument sourceDocument, IntegrationEventCategoryCollection parentCategories, string relativePath, bool checkInDocument, bool declareAsRecord, bool isUniqueIdentifierMapped, bool online, bool overwrite)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.AddItem2(sessionId, integrationSite, integrationEventCategory, integrationDataCollection, sourceDocument, parentCategories, relativePath, checkInDocument, declareAsRecord, isUniqueIdentifierMapped, online, overwrite);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Single input object form; only sessionId travels as a separate argument.
		/// </summary>
		[SecuritySafeCritical]
		public string AddItem3(string sessionId, SharepointAddItemInput addItemInput)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.AddItem3(sessionId, addItemInput);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Single input object form of the upload; only sessionId travels as a separate argument.
		/// </summary>
		[SecuritySafeCritical]
		public string UploadDocument3(string sessionId, SharepointUploadDocumentInput uploadDocumentInput)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.UploadDocument3(sessionId, uploadDocumentInput);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Takes the same IntegrationSiteIdentity type as CreateFolder, and the
		/// RetentionLabelCollection is returned straight from the service.
		/// </summary>
		[SecuritySafeCritical]
		public RetentionLabelCollection GetRetentionLabels(string sessionId, IntegrationSiteIdentity integrationSiteIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<ISharepointIntegrationService> sdkSharepointIntegrationServiceChannelFactory = SdkServicesCommunicator.CreateSdkSharepointIntegrationServiceChannelFactory(binding))
				{
					ISharepointIntegrationService channel = sdkSharepointIntegrationServiceChannelFactory.CreateChannel();
					return channel.GetRetentionLabels(sessionId, integrationSiteIdentity);
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}
	}
}
