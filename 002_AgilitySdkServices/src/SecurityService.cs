using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using Agility.Sdk.Model.Authentication;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Common.ErrorHandling;


namespace Agility.Sdk.Services
{
 /// <summary>
 /// Security SDK Service Class
 /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SecurityService : DefaultSdkServiceBehavior, ISecurityService
    {
        /// <summary>
        /// Return the permission from  SecurityToken based on the Resource identity and permissionType
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="resourceIdentity">SecurityToken based on Resource identity is select from securityTokensForResource List </param>
        /// <param name="aclType">AccessControlListType is an enumeration indicating the type of permissions the ACL is describing.</param>
        /// <returns><para>
        /// It returns an instance of short.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read SecurityToken.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1709:ACL Naming", Justification="in sdk Service the Name is given like this only")]
        public short GetACLPermission(string sessionId, ResourceIdentity resourceIdentity, short aclType)
        {

            // Returned only if the core call never assigns it. Any failure before that point is
            // rethrown as a fault, so callers never see this value on error.
            short permission = 3;

             DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                // Validation sits inside the try, so a null argument is reported through the same
                // fault path as core failures.
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                
                // Each call builds and disposes its own channel factory. The channel must not be
                // used after this using block ends.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();
                    // Conversion happens only after the channel is created. A conversion failure
                    // still disposes the factory through the using block.
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    // The core's short permission value is passed through to the caller unchanged.
                    permission = securityService.GetACLPermission(sessionId, coreResourceIdentity, aclType);

                }
            }
            catch (Exception ex)
            {
                // Every exception, including validation errors, is turned into a service fault
                // here. Callers of the service only ever see faults, never raw exceptions.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
          return permission;
        }  
 
        /// <summary>
        /// Returns the security role
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityRoleIdentity">GetSecurityRoleSecurityRoleIdentity List is select from identities of SecurityRoleCollection</param>
        /// <returns><para>
        /// It returns an instance of Agility.Sdk.Model.Security.SecurityRole.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read security role.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityRole  GetSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity)
        {
            Agility.Sdk.Model.Security.SecurityRole securityRole = new Agility.Sdk.Model.Security.SecurityRole();

            try
            {
                ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityRoleIdentity coreSecurityRoleIdentity = new DalsaTix.Core.Model.Security.SecurityRoleIdentity();
                    // This overwrites the instance created on the line above. The converted
                    // identity is the one sent to the core.
                    coreSecurityRoleIdentity = securityRoleIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Security.SecurityRole coreSecurityRole = securityService.GetSecurityRole(sessionId, coreSecurityRoleIdentity);
                    // If the core finds nothing, the caller gets a default-constructed role, not
                    // null. This can't be told apart from an empty role by reference alone.
                    if (coreSecurityRole != null)
                    {
                        securityRole.ConvertFromCoreModel(coreSecurityRole);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityRole;
        }
        
        /// <summary>
        /// Used to fetch complete security token information based on the Identity
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityTokenIdentity">GetSecurityTokenSecurityTokenIdentity List is select from identities of SecurityTokenCollectionSecurityTokenIdentity</param>
        /// <returns><para>
        /// It returns an instance of Agility.Sdk.Model.Security.SecurityToken.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read SecurityToken.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityToken GetSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            Agility.Sdk.Model.Security.SecurityToken securityToken = new Agility.Sdk.Model.Security.SecurityToken();

            try
            {
                ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityTokenIdentity coreSecurityTokenIdentity = new DalsaTix.Core.Model.Security.SecurityTokenIdentity();
                    coreSecurityTokenIdentity = securityTokenIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Security.SecurityToken coreSecurityToken = securityService.GetSecurityToken(sessionId, coreSecurityTokenIdentity);
                    // If the core returns null, a default-constructed token is returned instead of
                    // null.
                    if (coreSecurityToken != null)
                    {
                        securityToken.ConvertFromCoreModel(coreSecurityToken);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityToken;
        }

         /// <summary>
        /// Used to fetch complete Authentication Provider information based on the Identity
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="authenticationProviderIdentity">GetAuthenticationProvider is select from AuthenticationProviderCollection by AuthenticationProviderIdentity</param>
        /// <returns><para>
        /// It returns an instance of Agility.Sdk.Model.Authentication.AuthenticationProvider.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read Authentication Provider.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
       

        public Agility.Sdk.Model.Authentication.AuthenticationProvider GetAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            Agility.Sdk.Model.Authentication.AuthenticationProvider authenticationProvider = new Agility.Sdk.Model.Authentication.AuthenticationProvider();

            try
            {
                ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                   DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity coreAuthenticationProviderIdentity = new DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity();
                    coreAuthenticationProviderIdentity = authenticationProviderIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Authentication.AuthenticationProvider coreAuthenticationProvider = securityService.GetAuthenticationProvider(sessionId, coreAuthenticationProviderIdentity);
                    // If the core returns null, a default-constructed provider is returned instead
                    // of null.
                    if (coreAuthenticationProvider != null)
                    {
                        authenticationProvider.ConvertFromCoreModel(coreAuthenticationProvider);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return authenticationProvider;
        }

       /// <summary>
        /// Returns the available  Security Tokens in the system.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="securityTokenFilter">GetSecurityTokensFilter By defines which should be searched in security token entity.</param>
        /// <returns><para>
        /// It returns an instance of SecurityTokenIdentity from which we get the SecurityTokenId.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read securitytoken.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityTokenCollection GetSecurityTokens(string sessionId, SecurityTokenFilter securityTokenFilter)
        {
            Agility.Sdk.Model.Security.SecurityTokenCollection securityTokenCollection = new Agility.Sdk.Model.Security.SecurityTokenCollection();

           DalsaTix.Core.Model.Security.SecurityTokenFilter coreSecurityTokenFilter = null;

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    // The filter is optional here. A null filter is passed to the core as null
                    // rather than rejected, unlike GetSecurityRoles, which requires its filter.
                    if (securityTokenFilter != null)
                    {
                        coreSecurityTokenFilter = securityTokenFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Security.SecurityTokenCollection coreSecurityTokenCollection = securityService.GetSecurityTokens(sessionId, coreSecurityTokenFilter);
                    // An empty or null core collection leaves the pre-built empty SDK collection,
                    // so callers get an empty collection rather than null.
                    if (coreSecurityTokenCollection != null && coreSecurityTokenCollection.Count > 0)
                    {
                        securityTokenCollection.ConvertFromCoreModel(coreSecurityTokenCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityTokenCollection;
        }

        /// <summary>
        /// Used to fetch complete Authentication Provider Collection models information for each Authentication Providers
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <returns><para>
        /// It returns an instance of Agility.Sdk.Model.Authentication.AuthenticationProviderCollection.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read Authentication Providers.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Authentication.AuthenticationProviderCollection GetAuthenticationProviders(string sessionId)
        {
            Agility.Sdk.Model.Authentication.AuthenticationProviderCollection authenticationProviderCollection = new Agility.Sdk.Model.Authentication.AuthenticationProviderCollection();

            try
            {
           
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Authentication.AuthenticationProviderCollection coreAuthenticationProviderCollection = securityService.GetAuthenticationProviders(sessionId);
                    // An empty or null core result returns the empty collection created above,
                    // never null.
                    if (coreAuthenticationProviderCollection != null && coreAuthenticationProviderCollection.Count > 0)
                    {
                        authenticationProviderCollection.ConvertFromCoreModel(coreAuthenticationProviderCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return authenticationProviderCollection;
        }

           /// <summary>
        /// used to get the identity and  types
        /// </summary>
        /// <param name="sessionId">SessionId is unique Key to Manage the Web Session.</param>
        /// <returns><para>
        /// It returns an Summary of Authentication Providers.
        /// </para> </returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read Authentication Providers.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Authentication.AuthenticationProviderIdentityCollection GetAuthenticationProvidersSummary(string sessionId)
        {
            Agility.Sdk.Model.Authentication.AuthenticationProviderIdentityCollection authenticationProviderCollection = new Agility.Sdk.Model.Authentication.AuthenticationProviderIdentityCollection();

            try
            {

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentityCollection coreAuthenticationProviderIdentityCollection = securityService.GetAuthenticationProvidersSummary(sessionId);
                    // An empty or null core result returns the empty collection created above,
                    // never null.
                    if (coreAuthenticationProviderIdentityCollection != null && coreAuthenticationProviderIdentityCollection.Count > 0)
                    {
                        authenticationProviderCollection.ConvertFromCoreModel(coreAuthenticationProviderIdentityCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return authenticationProviderCollection;
        }

        /// <summary>
        ///  Returns the available security token ids in the system occupied by the solution types such as Custom  solution, APIs
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <returns><para>
        /// It returns an instance of SecurityTokenIdentityCollection for which we get the SecurityTokenId.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read securitytoken.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityTokenIdentityCollection GetSecurityTokensForResource(string sessionId)
        {
            Agility.Sdk.Model.Security.SecurityTokenIdentityCollection securityTokenCollection = new Agility.Sdk.Model.Security.SecurityTokenIdentityCollection();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SolutionSecurityTokenIdentityCollection coreSecurityTokenCollection = securityService.GetSecurityTokensForResource(sessionId);

                    // No null check on the core result here, unlike the other collection methods.
                    // A null collection throws inside the try and reaches the caller as a fault,
                    // not as an empty result.
                    foreach (DalsaTix.Core.Model.Security.SolutionSecurityTokenIdentity coreSecurityTokenId in coreSecurityTokenCollection)
                    {
                        // Only the Id is carried over from each core entry. Any other data the
                        // core identity holds is dropped from the SDK result.
                        Agility.Sdk.Model.Security.SecurityTokenIdentity fecurityTokenIdentity = new Agility.Sdk.Model.Security.SecurityTokenIdentity();
                        fecurityTokenIdentity.Id = coreSecurityTokenId.Id;
                        securityTokenCollection.Add(fecurityTokenIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityTokenCollection;
        }

        /// <summary>
        ///  Returns the available security roles based on filter option .
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="securityRoleFilter">securityRoleFilter By defines which should be searched in security role entity.</param>
        /// <returns><para>
        /// It returns an instance of SecurityRole for which we get the SecurityToken /Role.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to read securitytoken.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityRoleCollection GetSecurityRoles(string sessionId, SecurityRoleFilter securityRoleFilter)
        {
            Agility.Sdk.Model.Security.SecurityRoleCollection securityRoleCollection = new Agility.Sdk.Model.Security.SecurityRoleCollection();

            try
            {
                // The filter is mandatory here. A null filter raises a validation error, which the
                // catch below turns into a fault.
                ArgumentValidator.ValidateForNotNull("securityRoleFilter", securityRoleFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityRoleFilter coreSecurityRoleFilter = new DalsaTix.Core.Model.Security.SecurityRoleFilter();
                    coreSecurityRoleFilter = securityRoleFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Security.SecurityRoleCollection coreSecurityRoleCollection = securityService.GetSecurityRoles(sessionId, coreSecurityRoleFilter);
                    // An empty or null core result returns the empty collection created above,
                    // never null.
                    if (coreSecurityRoleCollection != null && coreSecurityRoleCollection.Count > 0)
                    {
                        securityRoleCollection.ConvertFromCoreModel(coreSecurityRoleCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityRoleCollection;
        }
        /// <summary>
        /// Used to Add a  security role custom solution
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityRole">AddSecurityRoleAdd a new security role</param>
        /// <returns><para>
        /// It returns an instance of SecurityRole for added roles.
        /// </para> </returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Add security  Role.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityRoleIdentity AddSecurityRole(string sessionId, SecurityRole securityRole)
        {
            Agility.Sdk.Model.Security.SecurityRoleIdentity securityRoleIdentity = new Agility.Sdk.Model.Security.SecurityRoleIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("securityRole", securityRole);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityRole coreSecurityRole = new DalsaTix.Core.Model.Security.SecurityRole();
                    coreSecurityRole = securityRole.ConvertToCoreModel();

                    DalsaTix.Core.Model.Security.SecurityRoleIdentity coreSecurityRoleIdentity = securityService.AddSecurityRole(sessionId, coreSecurityRole);
                    
                    // The core identity is converted without a null check, so the caller gets
                    // whatever ConvertFromCoreModel makes of a null identity.
                    securityRoleIdentity.ConvertFromCoreModel(coreSecurityRoleIdentity);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityRoleIdentity;
        }
         
        /// <summary>
        ///  Add a new security token.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="securityToken">AddSecurityToken to Add securitytoken.</param>
        /// <returns><para>
        /// It returns an instance of SecurityTokenIdentity for added security Token.
        /// </para> </returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Add securitytoken.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Security.SecurityTokenIdentity AddSecurityToken(string sessionId, SecurityToken securityToken)
        {
            Agility.Sdk.Model.Security.SecurityTokenIdentity securityTokenIdentity = new Agility.Sdk.Model.Security.SecurityTokenIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("securityToken", securityToken);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityToken coreSecurityToken = new DalsaTix.Core.Model.Security.SecurityToken();
                    coreSecurityToken = securityToken.ConvertToCoreModel();

                    DalsaTix.Core.Model.Security.SecurityTokenIdentity coreSecurityTokenIdentity = securityService.AddSecurityToken(sessionId, coreSecurityToken);
                    
                    // The core identity is converted without a null check, the same as in
                    // AddSecurityRole.
                    securityTokenIdentity.ConvertFromCoreModel(coreSecurityTokenIdentity);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return securityTokenIdentity;
        }
      

       	/// <summary>
        /// Used to Add a new Authentication Provider custom solution
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="authenticationProvider">AuthenticationProvider Add a new Authentication Provider</param>
        /// <returns><para>
        /// It returns an instance of AuthenticationProviderIdentity for added Authentication Provider.
        /// </para> './></returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Add Authentication Provider.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>

        public Agility.Sdk.Model.Authentication.AuthenticationProviderIdentity AddAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider)
        {
            Agility.Sdk.Model.Authentication.AuthenticationProviderIdentity authenticationProviderIdentity = new Agility.Sdk.Model.Authentication.AuthenticationProviderIdentity();

            try
            {
               ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                   DalsaTix.Core.Model.Authentication.AuthenticationProvider coreAuthenticationProvider = new DalsaTix.Core.Model.Authentication.AuthenticationProvider();
                    coreAuthenticationProvider = authenticationProvider.ConvertToCoreModel();

                    DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity coreAuthenticationProviderIdentity = securityService.AddAuthenticationProvider(sessionId, coreAuthenticationProvider);
                    
                    // The core identity is converted without a null check, the same as in
                    // AddSecurityRole.
                    authenticationProviderIdentity.ConvertFromCoreModel(coreAuthenticationProviderIdentity);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return authenticationProviderIdentity;
        }
        
        /// <summary>
        /// Used to Delete the security role
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityRoleIdentity">DeleteSecurityRoleSecurityRoleIdentity List is select from identities of SecurityRoleCollection</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Delete security role.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void DeleteSecurityRole(string sessionId, SecurityRoleIdentity securityRoleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("securityRoleIdentity", securityRoleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityRoleIdentity coreSecurityRoleIdentity = new DalsaTix.Core.Model.Security.SecurityRoleIdentity();
                    coreSecurityRoleIdentity = securityRoleIdentity.ConvertToCoreModel();
                    // Deletion returns nothing. Any core failure, including a missing role,
                    // surfaces only as a fault from the catch.
                    securityService.DeleteSecurityRole(sessionId, coreSecurityRoleIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Used to Delete the security token
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityTokenIdentity">DeleteSecurityTokenDeleteSecurityTokenIdentity List is select from identities of SecurityTokenCollectionDeleteSecurityTokenIdentity</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Delete security token.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void DeleteSecurityToken(string sessionId, SecurityTokenIdentity securityTokenIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("securityTokenIdentity", securityTokenIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityTokenIdentity coreSecurityTokenIdentity = new DalsaTix.Core.Model.Security.SecurityTokenIdentity();
                    coreSecurityTokenIdentity = securityTokenIdentity.ConvertToCoreModel();
                    securityService.DeleteSecurityToken(sessionId, coreSecurityTokenIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        
        /// <summary>
        /// Used to Delete the Authentication Provider
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="authenticationProviderIdentity">DeleteAuthenticationProvider is select from AuthenticationProviderCollection by AuthenticationProviderIdentity</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Delete Authentication Provider.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void DeleteAuthenticationProvider(string sessionId, AuthenticationProviderIdentity authenticationProviderIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("authenticationProviderIdentity", authenticationProviderIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                   DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity coreAuthenticationProviderIdentity = new DalsaTix.Core.Model.Authentication.AuthenticationProviderIdentity();
                    coreAuthenticationProviderIdentity = authenticationProviderIdentity.ConvertToCoreModel();
                    securityService.DeleteAuthenticationProvider(sessionId, coreAuthenticationProviderIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Used to Update the security role
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityRole">UpdateSecurityRoleUpdate role</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Update security  Role.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void UpdateSecurityRole(string sessionId, SecurityRole securityRole)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("securityRole", securityRole);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityRole coreSecurityRole = new DalsaTix.Core.Model.Security.SecurityRole();
                    coreSecurityRole = securityRole.ConvertToCoreModel();
                    // The whole converted role is sent to the core. This layer does not merge
                    // fields, so unset fields are passed on as converted.
                    securityService.UpdateSecurityRole(sessionId, coreSecurityRole);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///  Used to Update the security token
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="securityToken">UpdateSecurityTokenUpdate securityToken</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Update security token.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void UpdateSecurityToken(string sessionId, SecurityToken securityToken)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("securityToken", securityToken);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Security.SecurityToken coreSecurityToken = new DalsaTix.Core.Model.Security.SecurityToken();
                    coreSecurityToken = securityToken.ConvertToCoreModel();
                    securityService.UpdateSecurityToken(sessionId, coreSecurityToken);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Used to Update the Authentication Provider
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user</param>
        /// <param name="authenticationProvider">UpdateAuthenticationProviderUpdate AuthenticationProvider</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Update Authentication Provider.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void UpdateAuthenticationProvider(string sessionId, AuthenticationProvider authenticationProvider)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("authenticationProvider", authenticationProvider);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                   DalsaTix.Core.Model.Authentication.AuthenticationProvider coreAuthenticationProvider = new DalsaTix.Core.Model.Authentication.AuthenticationProvider();
                    coreAuthenticationProvider = authenticationProvider.ConvertToCoreModel();
                    securityService.UpdateAuthenticationProvider(sessionId, coreAuthenticationProvider);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the ACLs of each of the permissions of the IObject.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="resourceIdentity">Reource Identity is select from aclInfo of IObject</param>
        /// <returns><para>
        /// It returns an instance of ResourceAclCollection.
        /// </para></returns>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACLs", Justification="ACL is a technology platform")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification="For Now no change in method name")]
        public Agility.Sdk.Model.Resources.ResourceAclCollection GetResourceACLs(string sessionId, ResourceIdentity resourceIdentity)
        {
            Agility.Sdk.Model.Resources.ResourceAclCollection sdkResourceAclInfoCollection = new Agility.Sdk.Model.Resources.ResourceAclCollection();

            try
            {
                // The name passed for validation differs in case from the parameter name, so the
                // reported argument name reads "ResourceIdentity".
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Resources.ResourceAclCollection coreAclInfo = securityService.GetResourceACLs(sessionId, coreResourceIdentity);

                    // This converts the core result without a null or count check. What an empty
                    // or null core collection yields depends on ConvertFromCoreModel.
                    sdkResourceAclInfoCollection.ConvertFromCoreModel(coreAclInfo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return sdkResourceAclInfoCollection;
        }

        /// <summary>
        /// Gets the ACLs, default or modules specific, used to enforce permissions on resources.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="aclType">AcessControlListType is used to request the type of ACL.</param>
        /// <returns><para>
        /// It returns an instance of ResouceAclCollection.
        /// </para> </returns>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Resources.ResourceAclCollection GetACLInfo(string sessionId, short aclType)
        {
            Agility.Sdk.Model.Resources.ResourceAclCollection resourceAclCollection = new Agility.Sdk.Model.Resources.ResourceAclCollection();
            try
            {

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Resources.ResourceAclCollection coreResourceAclCollection = securityService.GetACLInfo(sessionId, aclType);
                    // This converts the core result directly with no null guard, unlike
                    // GetSecurityTokens and GetSecurityRoles.
                    resourceAclCollection.ConvertFromCoreModel(coreResourceAclCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceAclCollection;
        }

        /// <summary>
        /// Sets the ACLs, default or modules specific, used to enforce permissions on resources.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="aclInfo">AclInfo is collection of each ACLs of a specific type.</param>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have permissions to Save ACL information.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public void SaveAclInfo(string sessionId, Agility.Sdk.Model.Resources.ResourceAclCollection aclInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("aclInfo", aclInfo);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Resources.ResourceAclCollection coreAclCollection = new DalsaTix.Core.Model.Resources.ResourceAclCollection();
                    // This fills the pre-created core collection in place, which is why the
                    // instance must exist before the call. The other methods assign the result of
                    // ConvertToCoreModel instead.
                    aclInfo.ConvertCollectionToCoreModel(coreAclCollection);
                    securityService.SaveAclInfo(sessionId, coreAclCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the ACLs used on captured documents.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <returns><para>
        /// It returns an instance of ResourceAclCollection.
        /// </para> </returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have the permissions to Get the captured ACL information.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Resources.ResourceAclCollection GetCaptureACLInfo(string sessionId)
        {
            Agility.Sdk.Model.Resources.ResourceAclCollection resourceAclCollection = new Agility.Sdk.Model.Resources.ResourceAclCollection();

            try
            {

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Resources.ResourceAclCollection coreResourceAclCollection = securityService.GetCaptureACLInfo(sessionId);
                    // This converts the core result directly with no null guard, like GetACLInfo.
                    resourceAclCollection.ConvertFromCoreModel(coreResourceAclCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceAclCollection;
        }

      /// <summary>
        /// Gets the encrypted value of the input string.
        /// </summary>
        /// <param name="sessionId">SessionId is the unique key that maintains the session of the user.</param>
        /// <param name="unencryptedData">The String in unencrypted format.</param>
        /// <returns><para>
        /// It returns an instance of encrypted Stirng based on the input string.    
        /// </para> </returns>
        /// <exception cref="SecurityAccessDeniedException">Thrown if user don't have the permissions to Encrypt the strings.</exception>
        /// <exception cref="ItemUnavailableForUserException">Thrown if requested item except SESSION is unavailable in session repository.</exception>
        /// <exception cref="SessionExpiredException">Thrown if user’s session has expired.</exception>
        /// <exception cref="AuthenticationFailureException">Thrown if user authentication is failed.</exception>
        /// <exception cref="InsufficientSecurityRoleException">Thrown if user don't have the Security Role to access the SDK api.</exception>
        public Agility.Sdk.Model.Server.StringCollection EncryptStrings(string sessionId, Agility.Sdk.Model.Server.StringCollection unencryptedData)
        {
            Agility.Sdk.Model.Server.StringCollection encryptedDataCollection = new Agility.Sdk.Model.Server.StringCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("unencryptedData", unencryptedData);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISecurityService> channelFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISecurityService securityService = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.StringCollection coreStringCollection = new DalsaTix.Core.Model.StringCollection();
                    // Strings are copied one by one into the core collection type because the SDK
                    // and core StringCollection are distinct types. Order is preserved, so output
                    // positions can line up with input positions.
                    foreach (string unencryptedValue in unencryptedData)
                    {
                        coreStringCollection.Add(unencryptedValue);

                    }
                    DalsaTix.Core.Model.StringCollection encryptedStrings = securityService.EncryptStrings(sessionId, coreStringCollection);
                    // Encrypted values are appended in the order the core returns them. A caller
                    // matching them to inputs relies on the core keeping the input order and
                    // count.
                    foreach (string encryptedValue in encryptedStrings)
                    {
                        encryptedDataCollection.Add(encryptedValue);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return encryptedDataCollection;
        }
    }
}
