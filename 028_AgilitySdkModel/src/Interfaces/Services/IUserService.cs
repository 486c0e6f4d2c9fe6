using Agility.Sdk.Model.Authentication;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Users;

using DalsaTix.Integration.Common.ErrorHandling;

using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// Service contract for the User service.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IUserService")]
	public interface IUserService
	{
		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session LogOn(UserIdentity userIdentity);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session LogOnWithWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void LogOff(string sessionId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string FederatedLogOff(string sessionId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session ValidateSession(string sessionId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		LoggedOnUserCollection GetLoggedOnUsers(string sessionId);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		LoggedOnUser2Collection GetLoggedOnUsers2(string sessionId);
		
		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void LogOffUsers(string sessionId, StringCollection sessionIds);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void LogOffUsers2(string sessionId, StringCollection resourceIds);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session GetSession(UserIdentity2 userIdentity);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session GetSessionWithPassword(UserIdentityWithPassword userIdentity);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session LogOnWithEmailAddress(UserEmailIdentity userEmailIdentity);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session2 LogOn2(UserIdentity userIdentity);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session2 LogOnWithPassword2(UserIdentityWithPassword userIdentityWithPassword);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session2 LogOnWithWindowsAuthentication2(short logOnProtocol, bool unconditionalLogOn);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session2 LogOnWithEmailAddress2(UserEmailIdentity userEmailIdentity);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1024:UsePropertiesWhereAppropriate",
			Justification = "Properties not required.")]	
		[OperationContract]
		string GetWindowsUser();

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		LogonState ChangePassword(string sessionId, string oldPassword, string newPassword);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			Justification = "This is the intended parameter type")]
		[SuppressMessage(
			"Microsoft.Design",
			"CA1055:UriReturnValuesShouldNotBeStrings",
			Justification = "This is the intended return type")]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string GetFederatedAuthenticationSignInUrl(
			string callbackUrl,
			AuthenticationProviderIdentity authenticationProviderIdentity,
			short callbackProtocol,
			string origin);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			Justification = "This is the intended parameter type")]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AuthenticationProvidersForSignIn GetFederatedAuthenticationProvidersForSignIn(
			string callbackUrl,
			short callbackProtocol,
			string origin);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Design",
			"CA1054:UriParametersShouldNotBeStrings",
			Justification = "This is the intended parameter type")]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AuthenticationProvidersForSignIn2 GetFederatedAuthenticationProvidersForSignIn2(
			string callbackUrl,
			short callbackProtocol,
			string origin);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void ForgotPassword(string emailAddress);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void ChangeForgottenPassword(string sessionId, string newPassword);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		LogonState SupplyPasscode(string sessionId, string passcode);

		/// <remarks/>
		[SuppressMessage(
			"Microsoft.Naming",
			"CA1726:UsePreferredTerms",
			MessageId = "SignOn",
			Justification = "SignOn is a better term than SignIn")]
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Session GetSingleSignOnSession(string systemSessionId, UserIdentity2 userIdentity);

		/// <remarks/>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string GetHomePageUrl(string sessionId);
	}
}
