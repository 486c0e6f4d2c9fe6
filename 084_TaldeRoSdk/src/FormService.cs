/*
 * Wraps the remote form service as plain synchronous methods. Each public method builds a new
 * channel factory from the stored binding, creates a channel, forwards its arguments unchanged to
 * the IFormService operation of the same name, and returns the reply as is. Around every call the
 * method asserts an unrestricted permission set and reverts it in a finally block, so code-access
 * stack walks made during channel setup and the call stop at this frame, and the assert never
 * outlives the call. The only instance state is the binding chosen at construction. Every method
 * reads it and none writes it. Both constructors run WcfUtilities.SetSecurityProtocol before any
 * call can be made, and no method catches exceptions, so faults reach the caller after cleanup.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Forms.BuildForms;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Forms.FormVariants;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Package;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Keeps no per-call state, so two calls on one instance never share a factory or a channel.
	/// The price is that every operation creates and disposes its own factory.
	/// </summary>
	public class FormService
	{
		/// <summary>
		/// Passed to CreateSdkFormServiceChannelFactory on every call. It stays null when the
		/// parameterless constructor is used, and how a null binding is handled is up to that
		/// factory method.
		/// </summary>
		private Binding binding;

		/// <summary>
		/// Leaves binding at its default of null, so every later call hands null to the factory
		/// creator.
		/// </summary>
		public FormService()
		{
			// Runs in both constructors, so it has happened before the first remote call made
			// through this instance.
			WcfUtilities.SetSecurityProtocol();
		}

		/// <summary>
		/// Stores the caller's binding as given for all later calls. Nothing here validates it, so
		/// a bad binding only shows up when the first method builds a factory.
		/// </summary>
		public FormService(Binding binding)
		{
			// Runs before the binding is stored. If it throws, construction fails and no instance
			// exists to call.
			WcfUtilities.SetSecurityProtocol();
			this.binding = binding;
		}
		/// <summary>
		/// This is the pattern every method below repeats: assert, build a factory, make one call
		/// through a new channel, dispose, revert. The version arrives as a double straight from
		/// the service, with no rounding or range check here.
		/// </summary>
		[SecuritySafeCritical]
		public double GetLatestFormVersion(string sessionId, FormIdentity formIdentity)
		{
			// Declared outside the try so it can be returned after the finally block. C# only
			// reaches the return when the try finished normally, so result is always assigned by
			// then.
			double result;
			// The try opens before the assert, so the finally revert covers everything from the
			// assert onward, including a failure while building the factory.
			try
			{
				// The assert stops code-access stack walks at this frame, so callers further up
				// need not hold the permissions the WCF plumbing demands. A new set is built on
				// each call and never cached.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				// The factory lives for this single call only. The using disposes it even when the
				// remote call throws, and that happens before the finally reverts the assert.
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					// CreateChannel and the operation run in one expression, so the channel is
					// never stored in a field and no other call can reuse it.
					result = sdkServiceChannelFactory.CreateChannel().GetLatestFormVersion(sessionId, formIdentity);
				}
			}
			finally
			{
				// Removes this frame's assert on every exit path, normal or exceptional, so the
				// elevation does not carry into code that runs after the method returns.
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns whatever Form the service sends back for the identity. A null reply is passed
		/// through unchanged, because this wrapper adds no check.
		/// </summary>
		[SecuritySafeCritical]
		public Form GetForm(string sessionId, FormIdentity formIdentity)
		{
			Form result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetForm(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Looks a form up by name instead of by identity. The string goes over the wire exactly as
		/// given, with no trimming, case change or empty check here.
		/// </summary>
		[SecuritySafeCritical]
		public FormIdentity GetFormIdentity(string sessionId, string formName)
		{
			FormIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormIdentity(sessionId, formName);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes no session id. Only the variant and runtime form identities are sent, so this
		/// wrapper passes no session to the service for this lookup.
		/// </summary>
		[SecuritySafeCritical]
		public string GetFormVariantJSFileName(VariantIdentity variantIdentity, RuntimeFormIdentity runtimeFormIdentity)
		{
			string result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormVariantJSFileName(variantIdentity, runtimeFormIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns summaries of a form's variants, in whatever order and count the service
		/// supplies. This wrapper neither sorts nor filters them.
		/// </summary>
		[SecuritySafeCritical]
		public VariantSummaryCollection GetFormVariants(string sessionId, FormIdentity formIdentity)
		{
			VariantSummaryCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormVariants(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Fetches one full variant by its identity. It pairs with SaveFormVariant, which accepts
		/// such a FormVariant and returns its VariantIdentity.
		/// </summary>
		[SecuritySafeCritical]
		public FormVariant GetFormVariant(string sessionId, VariantIdentity variantIdentity)
		{
			FormVariant result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormVariant(sessionId, variantIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The reply type is FormElements2, taken from the model namespace and returned without
		/// conversion or copying in this class.
		/// </summary>
		[SecuritySafeCritical]
		public FormElements2 GetFormElements(string sessionId, FormIdentity formIdentity)
		{
			FormElements2 result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormElements(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The returned VariantIdentity is the key that GetFormVariant, LockFormVariant,
		/// UnlockFormVariant, DeleteFormVariant, CopyFormVariant and IsFormVariantLocked accept.
		/// </summary>
		[SecuritySafeCritical]
		public VariantIdentity SaveFormVariant(string sessionId, FormVariant formVariant)
		{
			VariantIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().SaveFormVariant(sessionId, formVariant);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// A void operation has no result to hold, so the try block is the whole method. Success is
		/// signalled only by returning without an exception.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteFormVariant(string sessionId, VariantIdentity variantIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().DeleteFormVariant(sessionId, variantIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Locking and unlocking are separate round trips with separate factories. Nothing in this
		/// class ties a lock to a later unlock, so the caller must keep the identity and call
		/// UnlockFormVariant itself.
		/// </summary>
		[SecuritySafeCritical]
		public void LockFormVariant(string sessionId, VariantIdentity variantIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().LockFormVariant(sessionId, variantIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Unlike SaveFormVariant, the copy comes back as a full FormVariant rather than just an
		/// identity.
		/// </summary>
		[SecuritySafeCritical]
		public FormVariant CopyFormVariant(string sessionId, VariantIdentity variantIdentity)
		{
			FormVariant result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().CopyFormVariant(sessionId, variantIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The force flag is forwarded untouched. Whatever it overrides is decided by the remote
		/// operation, not here.
		/// </summary>
		[SecuritySafeCritical]
		public void UnlockFormVariant(string sessionId, VariantIdentity variantIdentity, bool force)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().UnlockFormVariant(sessionId, variantIdentity, force);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// The answer is a ResourceIdentity rather than a bool, so callers inspect the returned
		/// object instead of testing a true or false flag.
		/// </summary>
		[SecuritySafeCritical]
		public ResourceIdentity IsFormVariantLocked(string sessionId, VariantIdentity variantIdentity)
		{
			ResourceIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().IsFormVariantLocked(sessionId, variantIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Read-only counterpart of SaveFormTemplate. It takes a FormTemplateIdentity and returns
		/// the FormTemplate the service holds for it.
		/// </summary>
		[SecuritySafeCritical]
		public FormTemplate GetFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
		{
			FormTemplate result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormTemplate(sessionId, formTemplateIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns a SavedForm object. SaveFormVariant and SaveFormTemplate, by contrast, return
		/// only an identity.
		/// </summary>
		[SecuritySafeCritical]
		public SavedForm SaveForm(string sessionId, Form form)
		{
			SavedForm result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().SaveForm(sessionId, form);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// numberOfForms is sent unchecked. A zero, negative or very large count reaches the
		/// service exactly as passed, for example -1 stays -1.
		/// </summary>
		[SecuritySafeCritical]
		public FormIdentityCollection GetRecentForms(string sessionId, int numberOfForms)
		{
			FormIdentityCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetRecentForms(sessionId, numberOfForms);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Same inputs as GetRecentForms but a distinct remote operation with a
		/// RecentFormCollection reply. The three recent-forms methods differ only in which
		/// operation they call and which reply type they return.
		/// </summary>
		[SecuritySafeCritical]
		public RecentFormCollection GetRecentForms2(string sessionId, int numberOfForms)
		{
			RecentFormCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetRecentForms2(sessionId, numberOfForms);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Third recent-forms variant. Its reply type is RecentForm2Collection, and the count again
		/// goes through unchecked.
		/// </summary>
		[SecuritySafeCritical]
		public RecentForm2Collection GetRecentForms3(string sessionId, int numberOfForms)
		{
			RecentForm2Collection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetRecentForms3(sessionId, numberOfForms);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Removes a form by identity. As with every void method here, failure reaches the caller
		/// only as an exception.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteForm(string sessionId, FormIdentity formIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().DeleteForm(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Template counterpart of DeleteForm. It takes a FormTemplateIdentity and returns nothing.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().DeleteFormTemplate(sessionId, formTemplateIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Sends no session id. The method name, event collection, both locale strings and the
		/// isMobile flag cross as given. ExecuteFormEvents2 replaces the flag with a short device
		/// code, and ExecuteFormEvents3 also adds a session id.
		/// </summary>
		[SecuritySafeCritical]
		public EventOutputDataCollection ExecuteFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, bool isMobile)
		{
			EventOutputDataCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					// All six arguments keep the order of the public signature, so reordering
					// parameters here would silently swap the two locale strings.
					result = sdkServiceChannelFactory.CreateChannel().ExecuteFormEvents(formIdentity, methodName, eventsToExecute, locale, locale2, isMobile);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Uses the older FormFilter and FormSummary2Collection types. GetForms2 and GetForms3 both
		/// take FormFilter2 and return richer summary collections.
		/// </summary>
		[SecuritySafeCritical]
		public FormSummary2Collection GetForms(string sessionId, FormFilter formFilter)
		{
			FormSummary2Collection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetForms(sessionId, formFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes a RuntimeFormIdentity rather than a FormIdentity, so it works on the same identity
		/// type the JS file-name methods use.
		/// </summary>
		[SecuritySafeCritical]
		public RuntimeFormSummary GetRuntimeFormSummary(string sessionId, RuntimeFormIdentity runtimeFormIdentity)
		{
			RuntimeFormSummary result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetRuntimeFormSummary(sessionId, runtimeFormIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns identities only. GetFormVersions2 takes the same arguments and returns
		/// FormSummary3Collection summaries.
		/// </summary>
		[SecuritySafeCritical]
		public FormIdentityCollection GetFormVersions(string sessionId, FormIdentity formIdentity)
		{
			FormIdentityCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormVersions(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The only site method that returns something besides the queries: it gives back the new
		/// SiteIdentity, which GetSite, DeleteSite and GetSiteLanguages accept.
		/// </summary>
		[SecuritySafeCritical]
		public SiteIdentity AddSite(string sessionId, Site site)
		{
			SiteIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().AddSite(sessionId, site);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes a whole Site object and returns nothing, so the caller learns of a rejected update
		/// only through an exception.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateSite(string sessionId, Site site)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().UpdateSite(sessionId, site);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Deletes by SiteIdentity. This class neither checks nor caches whether the site exists.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteSite(string sessionId, SiteIdentity siteIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().DeleteSite(sessionId, siteIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Filters sites with a SiteFilter and returns identities only. Details need a further
		/// GetSite call for each entry.
		/// </summary>
		[SecuritySafeCritical]
		public SiteIdentityCollection GetSites(string sessionId, SiteFilter filter)
		{
			SiteIdentityCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetSites(sessionId, filter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Full Site for one identity. Its fields come straight from the service reply.
		/// </summary>
		[SecuritySafeCritical]
		public Site GetSite(string sessionId, SiteIdentity siteIdentity)
		{
			Site result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetSite(sessionId, siteIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes only the session id. Unlike the recent-forms methods, there is no count to pass.
		/// </summary>
		[SecuritySafeCritical]
		public SiteIdentityCollection GetRecentSites(string sessionId)
		{
			SiteIdentityCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetRecentSites(sessionId);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Form-level counterpart of LockFormVariant. The lock is not tracked in this class.
		/// </summary>
		[SecuritySafeCritical]
		public void LockForm(string sessionId, FormIdentity formIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().LockForm(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Pairs with LockForm. The force flag is forwarded unchanged, as in UnlockFormVariant.
		/// </summary>
		[SecuritySafeCritical]
		public void UnlockForm(string sessionId, FormIdentity formIdentity, bool force)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().UnlockForm(sessionId, formIdentity, force);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Template lock. It is a separate round trip from UnlockFormTemplate, with its own
		/// factory.
		/// </summary>
		[SecuritySafeCritical]
		public void LockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().LockFormTemplate(sessionId, formTemplateIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Template unlock. force is forwarded as passed.
		/// </summary>
		[SecuritySafeCritical]
		public void UnlockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity, bool force)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().UnlockFormTemplate(sessionId, formTemplateIdentity, force);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Returns nothing, unlike AddSite, so this wrapper gives the caller no identity for the
		/// new theme.
		/// </summary>
		[SecuritySafeCritical]
		public void AddTheme(string sessionId, Theme theme)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().AddTheme(sessionId, theme);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Sends the whole Theme for an update and returns nothing.
		/// </summary>
		[SecuritySafeCritical]
		public void UpdateTheme(string sessionId, Theme theme)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().UpdateTheme(sessionId, theme);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Full Theme for one ThemeIdentity.
		/// </summary>
		[SecuritySafeCritical]
		public Theme GetTheme(string sessionId, ThemeIdentity themeIdentity)
		{
			Theme result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetTheme(sessionId, themeIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// GetThemes and GetThemeIdentities take the same ThemeFilter and return the same
		/// ThemeIdentityCollection type, yet each calls its own remote operation, so their results
		/// need not match.
		/// </summary>
		[SecuritySafeCritical]
		public ThemeIdentityCollection GetThemes(string sessionId, ThemeFilter filter)
		{
			ThemeIdentityCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetThemes(sessionId, filter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Second theme query with the same signature as GetThemes. It is routed to the
		/// GetThemeIdentities operation.
		/// </summary>
		[SecuritySafeCritical]
		public ThemeIdentityCollection GetThemeIdentities(string sessionId, ThemeFilter filter)
		{
			ThemeIdentityCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetThemeIdentities(sessionId, filter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Deletes a theme by identity and reports failure only by throwing.
		/// </summary>
		[SecuritySafeCritical]
		public void DeleteTheme(string sessionId, ThemeIdentity themeIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().DeleteTheme(sessionId, themeIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Form-level twin of IsFormVariantLocked. It also answers with a ResourceIdentity, not a
		/// bool.
		/// </summary>
		[SecuritySafeCritical]
		public ResourceIdentity IsFormLocked(string sessionId, FormIdentity formIdentity)
		{
			ResourceIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().IsFormLocked(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// fileName is forwarded as given. Any path or extension handling happens remotely.
		/// </summary>
		[SecuritySafeCritical]
		public CssClassCollection GetCssClasses(string sessionId, string fileName)
		{
			CssClassCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetCssClasses(sessionId, fileName);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes no session id, only the runtime form identity, and returns the reply string
		/// unchanged, null included.
		/// </summary>
		[SecuritySafeCritical]
		public string GetFormJSFileName(RuntimeFormIdentity runtimeFormIdentity)
		{
			string result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormJSFileName(runtimeFormIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns a CaptureFormInfo object rather than a string. The short form type, the
		/// reference id, the version double and the site identity are sent without a session id.
		/// </summary>
		[SecuritySafeCritical]
		public CaptureFormInfo GetCaptureFormJSFileName(short formType, string captureReferenceId, double version, SiteIdentity siteIdentity)
		{
			CaptureFormInfo result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetCaptureFormJSFileName(formType, captureReferenceId, version, siteIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Accepts the ExportedFormInfo type that ExportForms returns, so an export result can be
		/// passed straight back in. Problems come back as a FormImportErrorCollection rather than
		/// as exceptions from this wrapper.
		/// </summary>
		[SecuritySafeCritical]
		public FormImportErrorCollection ImportForms(string sessionId, ExportedFormInfo exportedFormInfo, FormImportOptions formImportOptions)
		{
			FormImportErrorCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().ImportForms(sessionId, exportedFormInfo, formImportOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes an ImportFormInfo, the same input as GetImportFormData2, and returns the older
		/// ImportFormData reply type.
		/// </summary>
		[SecuritySafeCritical]
		public ImportFormData GetImportFormData(string sessionId, ImportFormInfo importFormInfo)
		{
			ImportFormData result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetImportFormData(sessionId, importFormInfo);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes no session id, only the site identity.
		/// </summary>
		[SecuritySafeCritical]
		public SiteLanguageCollection GetSiteLanguages(SiteIdentity siteIdentity)
		{
			SiteLanguageCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetSiteLanguages(siteIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}

		/// <summary>
		/// formType is a short code passed through unchanged. The reply is a plain
		/// StringCollection, with no typed result per form.
		/// </summary>
		[SecuritySafeCritical]
		public StringCollection BuildForms(string sessionId, short formType, BuildFormData buildFormData)
		{
			StringCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().BuildForms(sessionId, formType, buildFormData);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns the identity of the built form. InitializeStandardForm takes the same
		/// BuildStandardFormData but returns a Form object instead.
		/// </summary>
		[SecuritySafeCritical]
		public FormIdentity BuildStandardForm(string sessionId, BuildStandardFormData buildFormData)
		{
			FormIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().BuildStandardForm(sessionId, buildFormData);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Shares its input type with BuildStandardForm. The caller gets the Form itself rather
		/// than an identity.
		/// </summary>
		[SecuritySafeCritical]
		public Form InitializeStandardForm(string sessionId, BuildStandardFormData buildFormData)
		{
			Form result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().InitializeStandardForm(sessionId, buildFormData);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Both flags travel as given. RegenerateForms2 takes the same four arguments but returns a
		/// RegenerateFormsResult instead of strings.
		/// </summary>
		[SecuritySafeCritical]
		public StringCollection RegenerateForms(string sessionId, FormIdentity formIdentity, bool overwriteExisting, bool release)
		{
			StringCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().RegenerateForms(sessionId, formIdentity, overwriteExisting, release);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Returns only the new FormIdentity, unlike CopyFormVariant, which returns the whole
		/// copied variant.
		/// </summary>
		[SecuritySafeCritical]
		public FormIdentity CopyForm(string sessionId, FormIdentity formIdentity)
		{
			FormIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().CopyForm(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Template copy. It returns the new FormTemplateIdentity.
		/// </summary>
		[SecuritySafeCritical]
		public FormTemplateIdentity CopyFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
		{
			FormTemplateIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().CopyFormTemplate(sessionId, formTemplateIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Same arguments as RegenerateForms, with a typed RegenerateFormsResult reply.
		/// </summary>
		[SecuritySafeCritical]
		public RegenerateFormsResult RegenerateForms2(string sessionId, FormIdentity formIdentity, bool overwriteExisting, bool release)
		{
			RegenerateFormsResult result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().RegenerateForms2(sessionId, formIdentity, overwriteExisting, release);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Replaces the two flags with a RegenerateFormOptions object and shares the
		/// RegenerateFormsResult reply with RegenerateForms2.
		/// </summary>
		[SecuritySafeCritical]
		public RegenerateFormsResult RegenerateForm(string sessionId, FormIdentity formIdentity, RegenerateFormOptions regenerateFormOptions)
		{
			RegenerateFormsResult result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().RegenerateForm(sessionId, formIdentity, regenerateFormOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes FormFilter2 and returns FormSummary3Collection. GetForms3 takes the same filter
		/// and returns FormSummary4Collection.
		/// </summary>
		[SecuritySafeCritical]
		public FormSummary3Collection GetForms2(string sessionId, FormFilter2 formFilter)
		{
			FormSummary3Collection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetForms2(sessionId, formFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The language string is sent as given, with no culture parsing or fallback here.
		/// </summary>
		[SecuritySafeCritical]
		public LocalisedStringCollection GetFormLocalisedStrings(string sessionId, FormIdentity formIdentity, string language)
		{
			LocalisedStringCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormLocalisedStrings(sessionId, formIdentity, language);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes ExportedFormInfo2 and FormImportOptions2. ExportForms in this class yields only
		/// the older ExportedFormInfo, so input for this method comes from elsewhere.
		/// </summary>
		[SecuritySafeCritical]
		public FormImportErrorCollection ImportForms2(string sessionId, ExportedFormInfo2 exportedFormInfo, FormImportOptions2 formImportOptions)
		{
			FormImportErrorCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().ImportForms2(sessionId, exportedFormInfo, formImportOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Same ImportFormInfo input as GetImportFormData, with the ImportFormData2 reply type.
		/// </summary>
		[SecuritySafeCritical]
		public ImportFormData2 GetImportFormData2(string sessionId, ImportFormInfo importFormInfo)
		{
			ImportFormData2 result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetImportFormData2(sessionId, importFormInfo);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Shares FormImportOptions2 and the FormImportErrorCollection reply with ImportForms2, but
		/// takes a PackageInformation2 instead of exported form info.
		/// </summary>
		[SecuritySafeCritical]
		public FormImportErrorCollection ImportLegacyPackage(string sessionId, PackageInformation2 packageInformation, FormImportOptions2 formImportOptions)
		{
			FormImportErrorCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().ImportLegacyPackage(sessionId, packageInformation, formImportOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Summary-returning counterpart of GetFormVersions.
		/// </summary>
		[SecuritySafeCritical]
		public FormSummary3Collection GetFormVersions2(string sessionId, FormIdentity formIdentity)
		{
			FormSummary3Collection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormVersions2(sessionId, formIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Sends a collection of form identities. The ExportedFormInfo it returns is the input type
		/// ImportForms accepts.
		/// </summary>
		[SecuritySafeCritical]
		public ExportedFormInfo ExportForms(string sessionId, FormIdentityCollection forms, FormExportOptions formExportOptions)
		{
			ExportedFormInfo result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().ExportForms(sessionId, forms, formExportOptions);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Like ExecuteFormEvents, with no session id, but a short formTargetDevice replaces the
		/// isMobile flag.
		/// </summary>
		[SecuritySafeCritical]
		public EventOutputDataCollection ExecuteFormEvents2(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice)
		{
			EventOutputDataCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().ExecuteFormEvents2(formIdentity, methodName, eventsToExecute, locale, locale2, formTargetDevice);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The only event method that sends a session id. It places it first, ahead of the same
		/// arguments ExecuteFormEvents2 takes.
		/// </summary>
		[SecuritySafeCritical]
		public EventOutputDataCollection ExecuteFormEvents3(string sessionId, FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice)
		{
			EventOutputDataCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().ExecuteFormEvents3(sessionId, formIdentity, methodName, eventsToExecute, locale, locale2, formTargetDevice);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Sends one FormInitializationInput and returns the FormInitializationData reply
		/// unchanged.
		/// </summary>
		[SecuritySafeCritical]
		public FormInitializationData GetFormInitializationData(string sessionId, FormInitializationInput formInitializationInput)
		{
			FormInitializationData result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormInitializationData(sessionId, formInitializationInput);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes a BuildFormInfoCollection and returns strings. BuildActivityForms takes the same
		/// collection but returns typed BuildFormResultCollection results.
		/// </summary>
		[SecuritySafeCritical]
		public StringCollection BuildForms2(string sessionId, BuildFormInfoCollection buildFormInfoCollection)
		{
			StringCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().BuildForms2(sessionId, buildFormInfoCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Third form listing. It has the same FormFilter2 input as GetForms2 and a
		/// FormSummary4Collection reply.
		/// </summary>
		[SecuritySafeCritical]
		public FormSummary4Collection GetForms3(string sessionId, FormFilter2 formFilter)
		{
			FormSummary4Collection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetForms3(sessionId, formFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Void template operation on a FormTemplateIdentity. Any failure surfaces only as an
		/// exception.
		/// </summary>
		[SecuritySafeCritical]
		public void RevertFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					sdkServiceChannelFactory.CreateChannel().RevertFormTemplate(sessionId, formTemplateIdentity);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
		/// <summary>
		/// Lists template summaries matching a FormTemplateFilter.
		/// </summary>
		[SecuritySafeCritical]
		public FormTemplateSummaryCollection GetFormTemplates(string sessionId, FormTemplateFilter formTemplateFilter)
		{
			FormTemplateSummaryCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetFormTemplates(sessionId, formTemplateFilter);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// The returned identity is the key that GetFormTemplate, LockFormTemplate,
		/// UnlockFormTemplate, CopyFormTemplate, DeleteFormTemplate and RevertFormTemplate accept.
		/// </summary>
		[SecuritySafeCritical]
		public FormTemplateIdentity SaveFormTemplate(string sessionId, FormTemplate formTemplate)
		{
			FormTemplateIdentity result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().SaveFormTemplate(sessionId, formTemplate);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Same input as BuildForms2, but each build outcome comes back in a
		/// BuildFormResultCollection instead of a StringCollection.
		/// </summary>
		[SecuritySafeCritical]
		public BuildFormResultCollection BuildActivityForms(string sessionId, BuildFormInfoCollection buildFormInfoCollection)
		{
			BuildFormResultCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().BuildActivityForms(sessionId, buildFormInfoCollection);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Input and reply share the NameValuePairCollection type. The reply is a separate object
		/// from the service, not the caller's collection updated in place by this code.
		/// </summary>
		[SecuritySafeCritical]
		public NameValuePairCollection GetDataObjectFormVariableDefaultValues(string sessionId, NameValuePairCollection dataObjectVariables)
		{
			NameValuePairCollection result;
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					result = sdkServiceChannelFactory.CreateChannel().GetDataObjectFormVariableDefaultValues(sessionId, dataObjectVariables);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
			return result;
		}
		/// <summary>
		/// Takes only a session id and returns nothing, so the check either completes silently or
		/// throws.
		/// </summary>
		[SecuritySafeCritical]
		public void ValidateCustomFormAccess(string sessionId)
		{
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				using (SdkServiceChannelFactory<IFormService> sdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkFormServiceChannelFactory(this.binding))
				{
					// With no catch anywhere, an exception from this call passes through the using
					// disposal and the finally revert unchanged to the caller.
					sdkServiceChannelFactory.CreateChannel().ValidateCustomFormAccess(sessionId);
				}
			}
			finally
			{
				PermissionSet.RevertAssert();
			}
		}
	}
}
