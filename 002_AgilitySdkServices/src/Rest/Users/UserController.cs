using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Rest.Users;
using Agility.Sdk.Model.Users;
using Newtonsoft.Json;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using ICoreUserService = DalsaTix.Core.Model.Interfaces.Services.IUserService;
using UserSession = Agility.Sdk.Model.Rest.Users.UserSession;

namespace Agility.Sdk.Services.Rest.Users
{
	/// <summary>
	/// Handles user related actions
	/// </summary>
	[JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
	public class UserController : BaseApiController
	{
		#region Authentication APIs

		/// <summary>
		/// Performs a logon operation with password authentication.
		/// </summary>
		/// <remarks>
		/// 		/// Request Sample:
		///   Accept application/json
		///   
		/// 	 {
		/// 	   "UserName": "int1",
		/// 	   "Password": "xyz"
		/// 	 }
		///   	 
		/// </remarks>
		/// <param name="basicAuthLogOn">login details contain user name as string and password as string</param>
		/// <returns>This function returns user session object.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
		[HttpPost]
		[Route("services/sdk/v1/users/sessions")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "User successfully logged on", Type = typeof(UserSession))]
		[SwaggerResponse(HttpStatusCode.BadRequest, Description = "User not found")]
		public HttpResponseMessage LogOnWithPassword(BasicAuthLogOn basicAuthLogOn)
		{
			UserSession userSession = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("basicAuthLogOn", basicAuthLogOn);

				using (SdkServiceChannelFactory<IUserService> userServiceFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory())
				{
					var sdkUserIdentityWithPassword = new UserIdentityWithPassword();
					sdkUserIdentityWithPassword.UserId = basicAuthLogOn.UserName;
					sdkUserIdentityWithPassword.Password = basicAuthLogOn.Password;
					sdkUserIdentityWithPassword.UnconditionalLogOn = basicAuthLogOn.UnconditionalLogOn;
					sdkUserIdentityWithPassword.LogOnProtocol = (short)LogOnProtocol.Http;

					var sdkSession = userServiceFactory.CreateChannel().LogOnWithPassword2(sdkUserIdentityWithPassword);
					userSession = new UserSession();
					userSession.ReserveLicenseUsed = sdkSession.ReserveLicenseUsed;

					userSession.SessionId = sdkSession.SessionId;
					userSession.ResourceId = sdkSession.ResourceId;
					userSession.DisplayName = sdkSession.DisplayName;
					userSession.UsingExistingSession = sdkSession.UsingExistingSession;
					userSession.LogOnStateType = sdkSession.LogonState.LogonStateType;
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

			return CreateResponse(userSession, false);
		}

		/// <summary>
		/// Performs a logoff operation. If the session ID is invalid or not specified then the logoff operation will fail
		/// </summary>
		/// <request>
		/// Request Sample:
		///  
		///  Accept application/json
		///  
		///  {
		///   "SessionId": "ADBBBCCCC"
		/// }
		/// 
		/// </request>
		/// <param name="sessionId">ID of the session to log off.</param>
		/// <returns>Flag indicating whether the user session was logged off successfully.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
		[HttpDelete]
		[Route("services/sdk/v1/users/sessions/{sessionId}")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "Logoff successful")]
		[SwaggerResponse(HttpStatusCode.BadRequest, Description = "User not found")]
		[SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized")]
		public HttpResponseMessage LogOff(string sessionId)
		{
			try
			{
				using (SdkServiceChannelFactory<IUserService> userServiceFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory())
				{
				IUserService service = userServiceFactory.CreateChannel();
				service.LogOff(sessionId);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

            return CreateResponse("User logged off succesfully", false);
        }

		/// <summary>
		/// Performs a logon operation with transparent Windows authentication.
		/// </summary>
		/// <request>
		/// Request Sample:
		///  
		///  Accept application/json
		///  
		///  {
		///   "UseSystemLogOnSettings": true,
		///   "UnconditionalLogOn": false
		///  }
		///  
		/// </request>
		/// <param name="windowsAuthLogOn">Flag specifying whether to use system log on settings and flag indicating whether
		/// to unconditionally log on if there is another user already logged on.</param>
		/// <returns>A trimmed down version of the session object created as result of the log on.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
		[HttpPost]
		[Authorize]
		[Route("services/sdk/v1/users/sessions/windows")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "User successfully logged on", Type = typeof(UserSession))]
		[SwaggerResponse(HttpStatusCode.BadRequest, Description = "User not found")]
		[SwaggerResponse(HttpStatusCode.Unauthorized, Description = "User not authorized")]
		public HttpResponseMessage LogOnWithWindowsAuthentication([FromBody] WindowsAuthLogOn windowsAuthLogOn)
		{
			UserSession userSession = null;
			try
			{

				ArgumentValidator.ValidateForNotNull("windowsAuthLogOn", windowsAuthLogOn);

				using (CoreServiceChannelFactory<ICoreUserService> userServiceFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
				{
					ICoreUserService userService = userServiceFactory.CreateChannel();
					var userIdentity = new DalsaTix.Core.Model.Users.UserIdentity();
					userIdentity.LogOnProtocol = DalsaTix.Core.Model.Enumerations.LogOnProtocol.Http;
					userIdentity.UnconditionalLogOn = windowsAuthLogOn.UnconditionalLogOn;

					// Get the username from HTTP context
					userIdentity.UserId = HttpContext.Current.User.Identity.Name;
					var session = userService.LogOn(userIdentity, null, false, false, null);
					userSession = new UserSession();
					userSession.ConvertFromCoreModel(session);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

			return CreateResponse(userSession, false);
		}

		/// <summary>
		/// Performs a logon operation with the provided email address.
		/// </summary>
		/// <request>
		/// Request Sample:
		///  
		///  Accept application/json
		///  
		///  {
		///    "EmailAddress": "&lt;email address&gt;",
		///  }
		/// </request>
		/// <param name="emailAuthLogOn">User email address</param>
		/// <returns>Resource identity and golonstate created as a result of the log on.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are processed as error response")]
		[HttpPost]
		[Route("services/sdk/v1/users/sessions/email")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "User successfully logged on", Type = typeof(UserSession))]
		[SwaggerResponse(HttpStatusCode.BadRequest, Description = "User not found")]
		public HttpResponseMessage LogOnWithEmailId([FromBody] EmailAuthLogOn emailAuthLogOn)
		{
			UserSession userSession = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("emailAuthLogOn", emailAuthLogOn);

				using (SdkServiceChannelFactory<IUserService> userServiceFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory())
				{
					var sdkUserEmailIdentity = new UserEmailIdentity();
					sdkUserEmailIdentity.EmailAddress = emailAuthLogOn.EmailAddress;
					sdkUserEmailIdentity.LogOnProtocol = (short)LogOnProtocol.Http;

					var sdkSession = userServiceFactory.CreateChannel().LogOnWithEmailAddress2(sdkUserEmailIdentity);
					userSession = new UserSession();
					userSession.ConvertToRestSdk(sdkSession);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

            return CreateResponse(userSession, false);
        }

		/// <summary>
		/// Validates a user session
		/// </summary>
		/// <request>
		/// Request Sample:
		///  
		///  Accept application/json
		///  
		///  {
		///   "sessionId": "somesessiontext"  
		/// }
		/// </request>
		/// <param name="sessionId">Session Identification text</param>
		/// <response>A trimmed down version of the session object created as result of the successful log on
		///  </response>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are processed as error response")]
		[HttpPost]
		[Route("services/sdk/v1/users/sessions/{sessionId}/validate")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "Session is valid", Type = typeof(UserSessionValidation))]
		public HttpResponseMessage ValidateSession([FromUri] string sessionId)
		{
			UserSessionValidation userSession = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

				using (SdkServiceChannelFactory<IUserService> userServiceFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory())
				{
					var sdkSession = userServiceFactory.CreateChannel().ValidateSession(sessionId);
					userSession = new UserSessionValidation();
					userSession.ConvertToRestSdk(sdkSession);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

            return CreateResponse(userSession, false);
        }

        /// <summary> 
        /// Obtain a single sign on session using OAUTH based authentication
        /// </summary>
        /// <request>
        /// Request Sample:
        ///   
        ///   Accept application/json
        ///   
        /// 	 {
        /// 	   "UserId": "int1"
        /// 	 }
        ///   	 
        /// </request>
        /// <param name="singleSignOn">user information</param> 
        /// <returns>This function returns user session object containing the sessionId </returns> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are processed as error response")]
		[HttpPost]
		[Route("services/sdk/v1/users/sessions/single-sign-on")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "User successfully logged on", Type = typeof(SingleSignOnSession))]
		[SwaggerResponse(HttpStatusCode.BadRequest, Description = "User not found")]
		[SwaggerResponse(HttpStatusCode.Forbidden, Description = "User not authorized")]
		[SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error")]
        public HttpResponseMessage GetSingleSignOnSession([FromBody] SingleSignOn singleSignOn)
		{
            SingleSignOnSession singleSignOnSession = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("singleSignOn", singleSignOn);
				string apiKey = RetrieveApiKeyFromHeader("Authorization");

				using (SdkServiceChannelFactory<IUserService> userServiceFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory())
				{
					var sdkUserIdentity = new UserIdentity2();
					sdkUserIdentity.UserId = singleSignOn.UserId;
                    sdkUserIdentity.LogOnProtocol = (short)LogOnProtocol.Http;

                    var sdkSession = userServiceFactory.CreateChannel().GetSingleSignOnSession(apiKey, sdkUserIdentity);
					singleSignOnSession = new SingleSignOnSession();
                    singleSignOnSession.ConvertToRestSdk(sdkSession);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

			return CreateResponse(singleSignOnSession, false);
		}

        /// <summary> 
        /// Verify the passcode for the user session if the passcode verification is enabled in system settings.
        /// </summary>
        /// <notes>
        /// This is a public facing service which is directly called by the users external to the system. The purpose is to verify the passcode 
        /// for users who have registered multi-factor authenticator e.g. Google authenticator and are enabled for passcode verification.  
        /// After verification user receives a verified user session. 
        /// </notes>
        /// <request>
        ///  Request Body Sample:
        ///   Accept application/json
        ///   {
        ///   	"Passcode": 123456
        ///   }
        ///	Request Header URL - API_URL/services/sdk/v1/users/sessions/passcode
        ///	Request Header - Authorization - SessionId or Application ApiKey
        ///   	 
        /// </request>
        /// <param name="userPasscode">A class that contains passcode as an integer value</param> 
        /// <returns>This function returns user verified user session object containing the sessionId </returns> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are processed as error response")]
		[HttpPost]
		[Route("services/sdk/v1/users/sessions/passcode")]
		[SwaggerResponse(HttpStatusCode.OK, Description = "Passcode successfully verified", Type = typeof(UserLogOnState))]
		[SwaggerResponse(HttpStatusCode.BadRequest, Description = "Passcode verification failed")]
		[SwaggerResponse(HttpStatusCode.InternalServerError, Description = "Internal server error")]
        public HttpResponseMessage SupplyPasscode([FromBody] UserPasscode userPasscode)
		{
            UserLogOnState userLogOnState = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("userPasscode", userPasscode);
				string apiKey = RetrieveApiKeyFromHeader("Authorization");

				using (SdkServiceChannelFactory<IUserService> userServiceFactory = SdkServicesCommunicator.CreateSdkUserServiceChannelFactory())
				{
                   
					var sdkLogonState = userServiceFactory.CreateChannel().SupplyPasscode(apiKey, userPasscode.Passcode);
                    userLogOnState = new UserLogOnState();
                    userLogOnState.ConvertToRestSdk(sdkLogonState);
				}
			}
			catch (Exception ex)
			{
				return CreateErrorResponse(ex);
			}

			return CreateResponse(userLogOnState, false);
		}
		#endregion // Authentication APIs
	}
}
