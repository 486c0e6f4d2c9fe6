using System;
using System.Linq;
using System.Security;
using System.Security.Permissions;

using System.ServiceModel.Channels;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Interfaces.Services;

using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Client wrapper for document type and activity variants. Each method asserts permissions,
	/// opens a fresh variant channel factory, calls once, and reverts the assert in finally.
	/// </summary>
	public class DocumentTypeVariantService
    {
		#region Class variables and constructors

		/// <summary>
		/// The binding used at service method invocation; set upon construction.
		/// </summary>
		private Binding binding;

		/// <summary>
		/// Constructor of Service Class.
		/// 
		/// Use the overload taking a Binding to set the binding upon construction.
		/// <remarks>This handles cases when a web service connection (for .Net 3.5 or above) or
		/// a WCF connection (for .Net 4.0 or above) is built.</remarks>
		/// </summary>
		public DocumentTypeVariantService()
        {
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();
		}

		/// <summary>
		/// Constructor of Service Class overloading binding assignment.
		/// 
		/// Use this method for early binding.
		/// <remarks>This handles cases when a web service connection (for .Net 3.5 or above) or
		/// a WCF connection (for .Net 4.0 or above) is built.</remarks>
		/// </summary>
		/// <param name="binding">WCF Binding type variable to use as connection when building connections.</param>
		public DocumentTypeVariantService(System.ServiceModel.Channels.Binding binding)
		{
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();

			// Null when built with the parameterless constructor; it is passed unchanged to the
			// factory helper on every call.
			this.binding = binding;
		}

		#endregion

		/// <summary>
		/// Retrieve a specific version of a document type variant.
		/// When searching for a specific version of a document type variant, the  server attempts to locate the specific version, but
		/// will fall back to the latest version if it cannot.  This is useful when migrating data from one version of the product to another,
		/// where the past data may need to reference new versions of variants.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant to retrieve.</param>
		/// <returns>Information about the requested variant, or null if the document type does not exist or if the document type variant does not exist.</returns>
		[SecuritySafeCriticalAttribute()]
		public DocumentVariantInfo GetDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName)
		{
			// The try starts before the Assert so RevertAssert in the finally always runs.
			try
			{
				// Unrestricted permissions stay asserted only until the finally block.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// The result is null when either the document type or the variant is missing,
					// so callers must check for null.
					return SdkServiceChannelFactory.CreateChannel().GetDocumentTypeVariant(sessionId, documentTypeId, documentVariantName);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Adds a new variant to a document type.  The actual variant name that is saved on
		/// the server will default to the value of documentVariantName.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant to add.</param>
		/// <param name="description">A description for the document type variant.</param>
		/// <param name="validFrom">A date at which the document type variant becomes valid.</param>
		/// <param name="variantFields">A list of field names and their visibility settings.</param>
		/// <returns>A VariantIdentity containing the name of the variant and revision number that was added.</returns>
		[SecuritySafeCriticalAttribute()]
		public VariantIdentity AddDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, string description, System.Nullable<System.DateTime> validFrom, VariantFieldSummaryCollection variantFields)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// validFrom is nullable and is passed as given. The returned identity holds
					// the name and revision the server actually saved.
					return SdkServiceChannelFactory.CreateChannel().AddDocumentTypeVariant(sessionId, documentTypeId, documentVariantName, description, validFrom, variantFields);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Delete a document type variant.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The unique name of the document type variant to delete.</param>
		/// <param name="version">The the specific version of the document type variant.</param>
		[SecuritySafeCriticalAttribute()]
		public void DeleteDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, double version)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// version is a double passed straight through, so the caller must supply the
					// exact version value the server stores.
					SdkServiceChannelFactory.CreateChannel().DeleteDocumentTypeVariant(sessionId, documentTypeId, documentVariantName, version);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Changes the field visibility or the name of a document type variant.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant to update.</param>
		/// <param name="newDocumentVariantName">The new name of the document variant.</param>
		/// <param name="description">A description for the document type variant.</param>
		/// <param name="validFrom">A date at which the document type variant becomes valid.</param>
		/// <param name="variantFields">A list of field names and their visibility settings.</param>
		[SecuritySafeCriticalAttribute()]
		public void UpdateDocumentTypeVariant(string sessionId, string documentTypeId, string documentVariantName, string newDocumentVariantName, string description, System.Nullable<System.DateTime> validFrom, VariantFieldSummaryCollection variantFields)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// All seven arguments are forwarded in order; changing the parameter order
					// here would silently swap the two name arguments.
					SdkServiceChannelFactory.CreateChannel().UpdateDocumentTypeVariant(sessionId, documentTypeId, documentVariantName, newDocumentVariantName, description, validFrom, variantFields);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Retrieve a specific document type variant activity variant.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant to retrieve.</param>
		/// <param name="activityVariantName">The name of the activity variant to retrieve.</param>
		/// <returns>Information about the requested variant, or null if the document type variant does not exist or if the activity variant does not exist.</returns>
		[SecuritySafeCriticalAttribute()]
		public ActivityVariantInfo GetActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// The result is null when either the document type variant or the activity
					// variant is missing.
					return SdkServiceChannelFactory.CreateChannel().GetActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Adds a new activity variant to an existing document type variant.  The actual dvariant name that is saved on
		/// the server will default to the value of documentVariantName.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant to add.</param>
		/// <param name="activityVariantName">The name of the activity variant to add.</param>
		/// <param name="variantFields">A list of field names and their visibility settings.</param>
		/// <returns>A VariantIdentity containing the name of the variant and revision number that was added.</returns>
		[SecuritySafeCriticalAttribute()]
		public ActivityVariantIdentity AddActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName, VariantFieldSummaryCollection variantFields)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// Returns ActivityVariantIdentity, not the VariantIdentity returned by
					// AddDocumentTypeVariant.
					return SdkServiceChannelFactory.CreateChannel().AddActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName, variantFields);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Delete a document type variant activity variant.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The unique name of the document type variant.</param>
		/// <param name="activityVariantName">The name of the activity variant to delete.</param>
		[SecuritySafeCriticalAttribute()]
		public void DeleteActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// No version argument here, unlike DeleteDocumentTypeVariant; the activity
					// variant is identified by name alone.
					SdkServiceChannelFactory.CreateChannel().DeleteActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Changes the field visibility or the name of a document type variant activity variant.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="documentTypeId">The unique id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant to update.</param>
		/// <param name="activityVariantName">The name of the activity variant to update.</param>
		/// <param name="newActivityVariantName">The new name of the activity variant.</param>
		/// <param name="variantFields">A list of field names and their visibility settings.</param>
		[SecuritySafeCriticalAttribute()]
		public void UpdateActivityVariant(string sessionId, string documentTypeId, string documentVariantName, string activityVariantName, string newActivityVariantName, VariantFieldSummaryCollection variantFields)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// activityVariantName and newActivityVariantName are adjacent strings of the
					// same type, so swapping them would still compile.
					SdkServiceChannelFactory.CreateChannel().UpdateActivityVariant(sessionId, documentTypeId, documentVariantName, activityVariantName, newActivityVariantName, variantFields);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Get a list of fields visible for a document type variant at a specific version.
		/// When searching for a specific version of a document type variant, the  server attempts to locate the specific version, but
		/// will fall back to the latest version if it cannot.  This is useful when migrating data from one version of the product to another,
		/// where the past data may need to reference new versions of variants.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="docTypeId">The id of the document type.</param>
		/// <param name="documentVariantName">The name of the document variant that controls the visibility of the fields. Set to empty if no document type variant exists.</param>
		/// <param name="variantVersion">The specific version of the document type variant.</param>
		/// <returns>A collection of fields rows containing the id of the fields that match the criteria specified. Returns empty list if no fields match the criteria.</returns>
		[SecuritySafeCriticalAttribute()]
		public VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string sessionId, string docTypeId, string documentVariantName, double variantVersion)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// Per the summary, the server falls back to the latest version when
					// variantVersion is not found, and returns an empty list, not null, when no
					// fields match.
					return SdkServiceChannelFactory.CreateChannel().GetVisibleDocumentTypeFieldsForVariant(sessionId, docTypeId, documentVariantName, variantVersion);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Get a list of document type fields for a document type.
		/// </summary>
		/// <param name="sessionId">The TaldeRo session id.</param>
		/// <param name="docTypeId">The identity of the document type to retrieve fields for.</param>
		/// <returns>A set of fields for the document type.</returns>
		[SecuritySafeCriticalAttribute()]
		public VariantFieldIdentityCollection GetDocumentTypeFields(string sessionId, string docTypeId)
		{
			// Same assert, call and revert pattern as GetDocumentTypeVariant.
			try
			{
				// Asserted only for this call.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentTypeVariantServiceChannelFactory(binding))
				{
					// Takes no variant name, so the fields returned are for the document type
					// itself.
					return SdkServiceChannelFactory.CreateChannel().GetDocumentTypeFields(sessionId, docTypeId);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}



    }


}
