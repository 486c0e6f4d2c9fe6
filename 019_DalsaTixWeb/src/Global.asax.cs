using DalsaTix.Azure.Common.Configuration;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CrossOrigin;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using Agility.Sdk.Services.Rest;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.SessionState;

namespace DalsaTix.Web
{
	/// <summary>
	/// Represents an ASP.NET application.
	/// </summary>
	public class Global : HttpApplication
	{
		/// <summary>
		/// An object to manage refreshing of Trace Logging based on the TenantTraceLoggingRefreshInterval.
		/// </summary>
		private static Timer refreshTraceLoggingTimer;

		#region Global.asax methods

		/// <summary>
		/// Called when [Init] event is fired.
		/// </summary>
		public override void Init()
		{
			base.Init();

			try
			{
				////to avoid loading these components for SaaS
				if (ApplicationSettings.IsMultitenantDeployment || GlobalSettings.ServerSettings.UseFederatedSecurity)
				{
					//// DIS Code - Front-end authentication and front to back authentication.
					this.InitFederationModule();
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Called when [Application_Start] event is fired.
		/// Application_Start - Raised when the first user callname the application.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors must be caught")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogErrorMessage(System.String,System.Exception)", Justification = "its for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TriggerWarmUpJobForRTTS", Justification = "For Logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For Logging")]
		protected void Application_Start(Object sender, EventArgs e)
		{
			// Initialize Web Api (REST)
			GlobalConfiguration.Configure(WebApiConfig.Register);
			new Bootstrapper(true, false, true, true).Run(initializeWorkflow: false);

			// Configure application insights for azure if needed
			if (ConfigSettings.IsAzure())
			{
				ApplicationInsightsConfiguration appInsightConfig = new ApplicationInsightsConfiguration();
				appInsightConfig.Configure();
			}

			this.InitializeLogging();

			if (ApplicationSettings.IsMultitenantDeployment)
			{
				int timerPeriod = (int)TimeSpan.FromMinutes(ApplicationSettings.TenantTraceLoggingRefreshIntervalInMins).TotalMilliseconds;

				// Create a Timer object that knows to call our RefreshLogging
				// method every timerPeriod amount of time
				refreshTraceLoggingTimer = new Timer(this.RefreshLogging, null, 0, timerPeriod);
			}

			Logger.LogMessage("starting of the new code changes---", LogCategory.Debug);

			if (ApplicationSettings.IsRtts || ApplicationSettings.IsRttsMultitenantDeployment)
			{
				Logger.LogMessage("Before TriggerWarmUpJobForRTTS();", LogCategory.Debug);
				// Pass in the ThreadStart delegate and the method to execute
				var thread = new Thread(() =>
				{
					this.TriggerWarmUpJobForRTTS();
				});
				Logger.LogMessage("After TriggerWarmUpJobForRTTS();", LogCategory.Debug);
				// Start the thread
				thread.Start();
			}

			Logger.LogMessage("End of the new code changes---", LogCategory.Debug);
		}

		/// <summary>
		/// Called when [Session_Start] event is fired.
		/// Session_Start - Raised when the new user session starts.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Session_Start(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when [Application_BeginRequest] event is fired.
		/// Application_BeginRequest - Raised for every request. HttpApplication pipeline will stat processing requests soon.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			if (Context.Request.Path.EndsWith("CaptureRuntimeService.svc/SavePageImages", false, null)
				|| Context.Request.Path.EndsWith("CaptureRuntimeService.svc/GetPageImage", false, null))
			{
				// Resolves a race condition where the setting the Context.Request.Get/PutBytes will throw an
				// error that the session is locked if other thread is accessing the same session data object.
				// This has been fixed in .Net 4.0.
				// reference link - http://stackoverflow.com/questions/2507770/cannot-get-session-content-in-globaajax-asax
				Context.SetSessionStateBehavior(SessionStateBehavior.ReadOnly);
			}

			// Process Cross Origin Resource Sharing (CORS)
			CrossOriginResourceSharing.ProcessRequest();
		}

		/// <summary>
		/// Called when [Application_AuthenticateRequest] event is fired.
		/// Application_AuthenticateRequest - Raised when a security modules establishes the identity of the user. 
		/// Authetication for that request has been validated.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
		}

		/// <summary>
		///  Called when [Application_Error] event is fired.
		///  Application_Error - Raised when an unhandled exception occurs.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Application_Error(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Called when [Session_End] event is fired.
		/// Session_End - Raised when the user session ends.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
		protected void Session_End(Object sender, EventArgs e)
		{
		}

		/// <summary>
		///  Called when [Application_End] event is fired.
		///  Application_End - Raised when the last user closes the session and when IIS app pool is stopped or recycled.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Application_End(Object sender, EventArgs e)
		{
			// Clean up anything left in the Bootstrapper.
			new Bootstrapper().Shutdown();
		}

		/// <summary>
		/// Application_PreSendRequestHeaders - It is added to remove the ASP.NET version header 
		/// which servers as part of default http header.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected void Application_PreSendRequestHeaders(Object sender, EventArgs e)
		{
			if (HttpContext.Current != null && HttpContext.Current.Response != null
				&& HttpContext.Current.Response != null
				&& HttpContext.Current.Response.Headers != null)
			{
				HttpContext.Current.Response.Headers.Remove("X-AspNet-Version");
				HttpContext.Current.Response.Headers.Remove("Server");
			}

			// If existing application returne 404 - Http not found, Return HttpException 404 as well.
			if (HttpContext.Current != null && HttpContext.Current.Response != null
				&& HttpContext.Current.Response.StatusCode == 404
				&& !HttpContext.Current.Request.ContentType.StartsWith("text/xml", StringComparison.OrdinalIgnoreCase))
			{
				HttpContext.Current.Response.ClearContent();

				// Set response as json
				HttpContext.Current.Response.Headers["Content-Type"] = "application/json";
				// Throw exception - "The requested resource is not found"
				HttpContext.Current.Response.Write(
					ErrorStrings.GetErrorString(ErrorCode.e_ResourceNotFoundException));
			}
		}

		#endregion

		#region Private Helpers

		/// <summary>
		/// Adds the WS-Federation module (its own method, so that Init runs where its framework assembly is missing).
		/// </summary>
		private void InitFederationModule()
		{
			WSFederationAuthenticationModuleExtended wsFederationHttpModule =
			new WSFederationAuthenticationModuleExtended();
			wsFederationHttpModule.Init(this);
		}

		/// <summary>
		/// Invokes the methods of bootstrapper and jobservice
		/// So that DA RT Ths app will be in memory and the rules will be compile directly without any delay.
		/// It will  helps to reduce the interval time b/w server start and runtime execution in case of RTTS/RThot.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It will cause paent process to crash")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "jobService", Justification = "For Logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CreateJobSyncWithDocument", Justification = "For Logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For Logging")]
		private void TriggerWarmUpJobForRTTS()
		{
			try
			{

			Logger.LogMessage("Before getting session id;", LogCategory.Debug);
				string sessionId = GlobalSettings.ServerSettings.SystemSessionId;
			Logger.LogMessage("After getting session id;", LogCategory.Debug);
			Logger.LogMessage("Before getting warm-up settings;", LogCategory.Debug);
			Core.Model.Server.RTTSWarmUpSettings warmUpSetting = GlobalSettings.ServerSettings.ServerEntity.RTTSWarmUpSettings;
			Logger.LogMessage("After getting warm-up settings;", LogCategory.Debug);
			if (warmUpSetting != null && !string.IsNullOrEmpty(warmUpSetting.TestImage))
			{
				Logger.LogMessage("Before getting asset;", LogCategory.Debug);
				//// Get TestFile
				AssetService assetsrv = new AssetService();
				var assetIdentity = new Core.Model.Assets.AssetIdentity() { Id = "DA5B4C07963C434B88F6CA52D606C288" };
				var asset = assetsrv.GetAsset(sessionId, assetIdentity);
				Logger.LogMessage("After getting asset;", LogCategory.Debug);
				//// Mime Type
				string mimeType = Galtarix.CEBPM.ThinClient.DocumentServices.Utils.ToMimeType(System.IO.Path.GetExtension(warmUpSetting.TestImage));
				Logger.LogMessage("Before initialization of job service", LogCategory.Debug);
				//// Trigger Job
					JobService jobService = new JobService();
					var filterProcess = warmUpSetting.ProcessIdentity;                  
					ProcessWithDocumentInitialization processWithDoc = new ProcessWithDocumentInitialization();
				processWithDoc.IsWarmUpJob = true;
				processWithDoc.Document = new RuntimeDocument() { Data = asset.AssetData, MimeType = mimeType };
				Logger.LogMessage("After initialization of job service", LogCategory.Debug);
				Logger.LogMessage("Before jobService.CreateJobSyncWithDocument();", LogCategory.Debug);
				jobService.CreateJobSyncWithDocument(sessionId, filterProcess, processWithDoc, (VariableIdentityCollection)null, DataFormat.Json);
				Logger.LogMessage("After jobService.CreateJobSyncWithDocument();", LogCategory.Debug);
			}
			}
			catch (Exception exception)
			{
				Logger.LogMessage("Inside catch block with exception --- " + exception.Message, LogCategory.Debug);
				ExceptionHandler.ProcessException(exception);
			}

		}
		
		private static DateTime traceLoggingLastCheckedTime = DateTime.Now;

		/// <summary>
		/// Determine whether Trace Logging needs to be refreshed based on TenantTraceLoggingRefreshInterval setting.
		/// </summary>
		/// <param name="state">The state of timer object.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It will cause parent process to crash")]
		private void RefreshLogging(object state)
		{
			Bootstrapper bootstrapper = new Bootstrapper();

			try
			{
				Logger.LogMessage("CheckForTraceLoggingRefresh --- ", LogCategory.Debug);
				if (bootstrapper.CheckForTraceLoggingRefresh(traceLoggingLastCheckedTime))
				{
					Logger.LogMessage("Before InitializeLogging --- ", LogCategory.Debug);
					traceLoggingLastCheckedTime = DateTime.Now;
					this.InitializeLogging();
					Logger.LogMessage("After InitializeLogging --- ", LogCategory.Debug);
				}
			}
			catch (Exception exception)
			{
				Logger.LogMessage("Inside catch block with exception --- " + exception.Message, LogCategory.Debug);
				ExceptionHandler.ProcessException(exception);
			}
		}

		/// <summary>
		/// Initializes logging for the currently loaded tenants.
		/// </summary>
		private void InitializeLogging()
		{
			using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.ITenantService> coreTenantServiceChannelFactory = CoreServicesCommunicator.CreateCoreTenantServiceChannelFactory())
			{
				coreTenantServiceChannelFactory.CreateChannel().InitializeTraceLogging();
			}
		}

		#endregion
	}
}
