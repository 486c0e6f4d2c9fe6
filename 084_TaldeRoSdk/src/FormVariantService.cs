using System.Linq;
using System.Security;
using System.Security.Permissions;

using System.ServiceModel.Channels;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Forms.FormVariants;
using Agility.Sdk.Model.Interfaces.Services;

using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Client wrapper for form variant operations. Every method asserts permissions, opens a fresh
	/// form variant channel factory, calls once, and reverts the assert in finally.
	/// </summary>
	public class FormVariantService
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
		public FormVariantService()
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
		public FormVariantService(System.ServiceModel.Channels.Binding binding)
		{
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();

			// Null when built with the parameterless constructor; it is passed unchanged to the
			// factory helper on every call.
			this.binding = binding;
		}

		#endregion

		/// <summary>
		/// Get a set of form elements that make up this form.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="formName">The name of the form</param>
		/// <returns>A FormElements object containing the form elements.</returns>
		[SecuritySafeCriticalAttribute()]
		public FormElements GetFormElements(string sessionId, string formName)
		{
			// The try starts before the Assert so RevertAssert in the finally always runs.
			try
			{
				// Unrestricted permissions stay asserted only until the finally block.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory(binding))
				{
					// The factory is disposed by the using block after the result is obtained.
					return SdkServiceChannelFactory.CreateChannel().GetFormElements(sessionId, formName);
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
		/// Add a new server-side form variant based on a form.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="formVariantName">The name of the new form variant</param>
		/// <param name="formName">The name of the form.</param>
		/// <param name="formVariantDescription">Optionally, a description for this form variant</param>
		/// <param name="formElements">A collection of elements that should be included in this variant</param>
		/// <returns>A variant identity indicating the name and version of the newly added form variant.</returns>
		[SecuritySafeCriticalAttribute()]
		public VariantIdentity AddFormVariant(string sessionId, string formVariantName, string formName, string formVariantDescription, FormVariantElements formElements)
		{
			// Same assert, call and revert pattern as GetFormElements.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory(binding))
				{
					// The returned identity carries the name and version the server assigned,
					// which may not be exactly what was requested.
					return SdkServiceChannelFactory.CreateChannel().AddFormVariant(sessionId, formVariantName, formName, formVariantDescription, formElements);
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
		/// Update the structure and details of an existing form variant.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="formVariantName">The name of the form variant to update</param>
		/// <param name="formName">The name of the form.</param>
		/// <param name="newFormVariantName">If the form variant should be renamed, the new name</param>
		/// <param name="formVariantDescription">Optionally, a description for this form variant</param>
		/// <param name="formElements">A collection of elements that should be included in this variant</param>
		[SecuritySafeCriticalAttribute()]
		public void UpdateFormVariant(string sessionId, string formVariantName, string formName, string newFormVariantName, string formVariantDescription, FormVariantElements formElements)
		{
			// Same assert, call and revert pattern as GetFormElements.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory(binding))
				{
					// Arguments are forwarded unchanged; the server interprets newFormVariantName
					// and the optional description.
					SdkServiceChannelFactory.CreateChannel().UpdateFormVariant(sessionId, formVariantName, formName, newFormVariantName, formVariantDescription, formElements);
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
		/// Delete an existing form variant
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="formVariantName">The name of the form variant to update</param>
		/// <param name="formName">The name of the form.</param>
		[SecuritySafeCriticalAttribute()]
		public void DeleteFormVariant(string sessionId, string formVariantName, string formName)
		{
			// Same assert, call and revert pattern as GetFormElements.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory(binding))
				{
					// Nothing is returned; a missing variant or other failure shows up only as an
					// exception from the channel.
					SdkServiceChannelFactory.CreateChannel().DeleteFormVariant(sessionId, formVariantName, formName);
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
		/// Get a collection of the form variants for the specified form. This will include the full path if the form variant is in a folder.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="formName">The name of the form. If empty all form variants are returned.</param>
		/// <returns>A collection of summary information on any task variants for this form.</returns>
		[SecuritySafeCriticalAttribute()]
		public VariantSummaryCollection GetFormVariants(string sessionId, string formName)
		{
			// Same assert, call and revert pattern as GetFormElements.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory(binding))
				{
					// Per the summary, an empty formName returns the variants of all forms, not
					// none.
					return SdkServiceChannelFactory.CreateChannel().GetFormVariants(sessionId, formName);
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
		/// Get an existing form variant.
		/// Specify only a variant name to get the latest version of a variant.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="formVariantName">The name of the form variant to get. If this includes a folder path, everything left of the slash is the name of the variant, everything after the slash is the folder path.</param>
		/// <param name="formName">The name of the form.</param>
		/// <returns>A form variant containing information on the form.</returns>
		[SecuritySafeCriticalAttribute()]
		public FormVariant GetFormVariant(string sessionId, string formVariantName, string formName)
		{
			// Same assert, call and revert pattern as GetFormElements.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormVariantServiceChannelFactory(binding))
				{
					// formVariantName may carry a folder path; the server splits it, not this
					// wrapper.
					return SdkServiceChannelFactory.CreateChannel().GetFormVariant(sessionId, formVariantName, formName);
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
