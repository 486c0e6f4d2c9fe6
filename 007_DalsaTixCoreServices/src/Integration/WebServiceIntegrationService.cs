/*
 * Adds, edits, updates and reads web service references for a session, acting as a WCF service.
 * Each public operation follows the same steps. It checks its arguments, then checks the session's
 * ACL and permission through the user service and tests the reference's URLs against the
 * whitelist. It then prepares the password and client certificate and generates a proxy assembly:
 * Update always does this, while Add and Edit do it only for non-RESTful references. Finally it
 * hands the reference to the core server service. Calls to the core services go through channel
 * factories that are created and disposed in using blocks. Exceptions thrown inside the try blocks
 * reach the caller as faults from ExceptionHandler, while the argument checks before each try
 * throw directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.OpenAPI;
using DalsaTix.Core.Server;
using Agility.Common.Validation;
using Session = DalsaTix.Core.Model.Users.Session;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Services.Integration;
using Exception = System.Exception;

/// <summary>
///     Web Service integration
/// </summary>
/// <exclude/>
[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
public class WebServiceIntegrationService : DefaultServiceBehavior, IWebServiceIntegrationService
{
    /// <summary>
    ///     Edits the web service reference.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="webService">The web service.</param>
    public void EditWebServiceReference(string sessionId, WebService webService)
    {
        // These checks run before the try, so a null reference or a bad URL throws without being
        // turned into a fault.
        ArgumentValidator.ValidateForNotNull(nameof(webService), webService);
        ArgumentValidator.ValidateUrl(webService.Url.OriginalString);

        try
        {
            // Editing requires write permission on the Design ACL.
            ValidateSession(sessionId, false, AclType.Design, PermissionType.Write);
            ValidateWebServiceUrlForWhiteList(webService);
            // Certificate settings are resolved before proxy generation, so the settings
            // serialized for the proxy carry the loaded certificate.
            webService.WebServiceSettingsEntity.ClientCertificate = GetCertificateSettings(webService);
            GenerateProxyResult generateProxyResult;
            // A blank password with a user name and PasswordChanged false means the existing
            // password is kept. The stored reference is fetched with isDecryptPassword false,
            // which needs only read access. Because PasswordChanged stays false, the copied value
            // is not passed through EncryptPassword again.
            if (!webService.WebServiceSettingsEntity.PasswordChanged &&
                string.IsNullOrEmpty(webService.WebServiceSettingsEntity.Password) &&
                !string.IsNullOrEmpty(webService.WebServiceSettingsEntity.UserName))
            {
                WebService originalWebServiceReference = new WebService();
                originalWebServiceReference = GetWebServiceReference(
                    sessionId,
                    webService.WebServiceIdentity, false);

                webService.WebServiceSettingsEntity.Password = originalWebServiceReference.WebServiceSettingsEntity.Password;
            }

            // This encrypts a changed password and builds the proxy for non-RESTful references
            // before the server stores the reference. That way the identity sent carries the new
            // proxy name.
            generateProxyResult = InternalUpdateWebServiceReference(webService);

            using (CoreServiceChannelFactory<IServerService> serverChannelFactory =
                   CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                serverChannelFactory.CreateChannel().EditWebServiceReference(webService);
            }

            // OpenAPI validation runs after the server call, so a missing GET schema raises a
            // fault even though the server has already been sent the edit.
            if (webService.WebServiceSettingsEntity.OpenAPIEnabled)
            {
                ValidateOpenApiSpec(generateProxyResult);
            }
        }
        catch (Exception ex)
        {
            // Any exception raised in the try, including user exceptions from validation, reaches
            // the caller as the fault built here.
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    ///     Updates the web service reference.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="webService">The web service.</param>
    public void UpdateWebServiceReference(string sessionId, WebService webService)
    {
        ArgumentValidator.ValidateForNotNull(nameof(webService), webService);
        ArgumentValidator.ValidateUrl(webService.Url.OriginalString);

        try
        {
            ValidateSession(sessionId, false, AclType.Design, PermissionType.Write);
            ValidateWebServiceUrlForWhiteList(webService);

            // The security key is fetched first because this method always encrypts the password
            // further down.
            string securityKey = string.Empty;

            using (CoreServiceChannelFactory<IServerService> serverChannelFactory =
                   CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                securityKey = serverChannelFactory.CreateChannel().GetSecurityKey();
            }

            // Unlike Edit, this fetches the kept password with decryption (the default). That
            // requires Design write access, and the plain value is then encrypted by the
            // unconditional call that follows.
            if (!webService.WebServiceSettingsEntity.PasswordChanged &&
                string.IsNullOrEmpty(webService.WebServiceSettingsEntity.Password) &&
                !string.IsNullOrEmpty(webService.WebServiceSettingsEntity.UserName))
            {
                WebService originalWebServiceReference = new WebService();
                originalWebServiceReference = GetWebServiceReference(
                    sessionId,
                    webService.WebServiceIdentity);

                webService.WebServiceSettingsEntity.Password = originalWebServiceReference.WebServiceSettingsEntity.Password;
            }

            // Encryption runs whether or not PasswordChanged is set, so the password is expected
            // to be plain text at this point.
            webService.WebServiceSettingsEntity.Password = webService.EncryptPassword(
                webService.WebServiceSettingsEntity,
                securityKey);
            // The certificate is resolved after the password is encrypted and before the proxy is
            // generated, so the serialized settings hold both.
            webService.WebServiceSettingsEntity.ClientCertificate = GetCertificateSettings(webService);
            // A proxy is generated here even for RESTful references.
            // InternalUpdateWebServiceReference skips RESTful references, but this path does not
            // use it.
            string proxyDllName = this.GenerateProxyDLL(webService, string.Empty).ProxyDllName;
            // The new identity copies Name, Id and AutomaticallyPopulate and records the new proxy
            // name. Any other identity fields are left at their defaults.
            WebServiceIdentity updatedIdentity = new WebServiceIdentity();
            updatedIdentity.Name = webService.WebServiceIdentity.Name;
            updatedIdentity.Id = webService.WebServiceIdentity.Id;
            updatedIdentity.LatestProxyDllName = proxyDllName;
            updatedIdentity.AutomaticallyPopulate = webService.WebServiceIdentity.AutomaticallyPopulate;
            webService.WebServiceIdentity = updatedIdentity;
            // The reference is sent to the server with OverwriteExisting set to true.
            webService.OverwriteExisting = true;
            using (CoreServiceChannelFactory<IServerService> serverChannelFactory =
                   CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                serverChannelFactory.CreateChannel().UpdateWebServiceReference(webService);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    ///     Adds the web service reference.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="webService">The web service.</param>
    public void AddWebServiceReference(string sessionId, WebService webService)
    {
        ArgumentValidator.ValidateForNotNull(nameof(webService), webService);
        ArgumentValidator.ValidateUrl(webService.Url.OriginalString);

        try
        {
            Session session = null;

            // When the validated session has a ResourceId, it is passed to the server along with
            // the new reference. Otherwise the identity sent keeps its default Id.
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            session = ValidateSession(sessionId, false, AclType.Design, PermissionType.Write);

            if (session != null && !string.IsNullOrEmpty(session.ResourceId))
            {
                resourceIdentity.Id = session.ResourceId;
            }

            ValidateWebServiceUrlForWhiteList(webService);
            // Unlike Edit, Add does not restore a kept password or resolve certificate settings
            // before generating the proxy.
            GenerateProxyResult generateProxyResult = this.InternalUpdateWebServiceReference(webService);

            using (CoreServiceChannelFactory<IServerService> serverChannelFactory =
                   CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // A fresh ResourceIdentity is built for the call, carrying only the Id taken from
                // the session.
                serverChannelFactory.CreateChannel()
                    .AddWebServiceReference(webService, new ResourceIdentity { Id = resourceIdentity.Id });
            }

            if (webService.WebServiceSettingsEntity.OpenAPIEnabled)
            {
                ValidateOpenApiSpec(generateProxyResult);
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    /// <summary>
    ///     Gets the web service reference.
    /// </summary>
    /// <param name="sessionId">The session id.</param>
    /// <param name="webServiceIdentity">The web service identity.</param>
    /// <param name="isDecryptPassword"> </param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
    public WebService GetWebServiceReference(string sessionId, WebServiceIdentity webServiceIdentity, bool isDecryptPassword = true, bool maskPassword = false)
    {
        ArgumentValidator.ValidateForNotNull(nameof(webServiceIdentity), webServiceIdentity);
        WebService webService = new WebService();
        try
        {
            // The password leaves decrypted and unmasked only to a session that may edit the reference.
            bool passwordShown = isDecryptPassword && !maskPassword;
            // With the defaults (decrypt true, mask false), the session needs Design write access.
            // Edit's call with decrypt false, or any call with mask true, needs only read access
            // on any ACL.
            ValidateSession(sessionId, false, passwordShown ? AclType.Design : AclType.All, passwordShown ? PermissionType.Write : PermissionType.Read);
            using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                var channel = serverChannelFactory.CreateChannel();
                webService = channel.GetWebServiceReference(webServiceIdentity, isDecryptPassword);
                if (webService != null && webService.WebServiceSettingsEntity != null)
                {
                    // A non-RESTful reference with no recorded proxy name is sent to the server's
                    // edit operation before it is returned.
                    if (!webService.WebServiceSettingsEntity.RestfulWebService &&
                        string.IsNullOrWhiteSpace(webService.WebServiceIdentity.LatestProxyDllName))
                    {
                        channel.EditWebServiceReference(webService);
                    }

                    // Masking changes only the returned object, after the server calls. An empty
                    // or null password is left as it is rather than being replaced by asterisks.
                    if (maskPassword && !string.IsNullOrEmpty(webService.WebServiceSettingsEntity.Password))
                    {
                        webService.WebServiceSettingsEntity.Password = "***************";
                    }
                }
                else
                {
                    // A null reference and null settings are both reported as not found. The catch
                    // below turns that user exception into a fault.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ExceptionWebServiceReferenceNotFound, null);
                }
            }
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
        return webService;
    }

    /// <summary>
    /// Get certificate settings for web service
    /// </summary>
    /// <param name="webService">Web Service</param>
    /// <returns>Certificate Settings</returns>
    private CertificateSettings GetCertificateSettings(WebService webService)
    {
        // Settings that already hold certificate bytes, or a reference that does not use a client
        // certificate, are returned unchanged.
        CertificateSettings certificateSettings = webService.WebServiceSettingsEntity.ClientCertificate;
        if (webService.WebServiceSettingsEntity.UseClientCertificate && certificateSettings.Certificate == null)
        {
            ServerReader serverReader = new ServerReader();
            // Otherwise the stored settings are loaded through ServerReader, and the base64 string
            // is decoded into the certificate bytes. The password is decrypted, and both Changed
            // flags are set to true.
            certificateSettings = serverReader.GetCertificateSettingsForWebService(webService.WebServiceIdentity);
            certificateSettings.Certificate = Convert.FromBase64String(certificateSettings.Base64CertificateString);
            certificateSettings.CertificateChanged = true;
            certificateSettings.CertificatePassword = certificateSettings.DecryptCertificatePassword(string.Empty);
            certificateSettings.PasswordChanged = true;
        }

        return certificateSettings;
    }

    /// <summary>
    ///     Internals the update web service reference.
    /// </summary>
    private GenerateProxyResult InternalUpdateWebServiceReference(WebService webService)
    {
        string securityKey = string.Empty;
        using (CoreServiceChannelFactory<IServerService> serverChannelFactory =
               CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
        {
            securityKey = serverChannelFactory.CreateChannel().GetSecurityKey();
        }

        GenerateProxyResult generateProxyResult = new GenerateProxyResult();
        // Only a changed password is encrypted here. When PasswordChanged is false, the value is
        // left as it is.
        if (webService.WebServiceSettingsEntity.PasswordChanged)
        {
            webService.WebServiceSettingsEntity.Password = webService.EncryptPassword(
                webService.WebServiceSettingsEntity,
                securityKey);
        }

        // RESTful references get no proxy and return a GenerateProxyResult with default values.
        // The identity's proxy name is then left untouched.
        if (webService != null && webService.WebServiceSettingsEntity != null &&
            !webService.WebServiceSettingsEntity.RestfulWebService)
        {
            generateProxyResult = this.GenerateProxyDLL(webService, string.Empty);
            // The new proxy name is written onto the identity, so the server call that follows
            // receives it.
            webService.WebServiceIdentity.LatestProxyDllName = generateProxyResult.ProxyDllName;
        }

        return generateProxyResult;
    }

    /// <summary>
    ///     Generates the proxy DLL.
    /// </summary>
    /// <param name="webService">The web service.</param>
    /// <param name="proxyDLLName">Name of the proxy DLL pass in empty if it doesn't matter what it is.</param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DLL",
        Justification = "This is Ok")]
    private GenerateProxyResult GenerateProxyDLL(WebService webService, string proxyDLLName)
    {
        ArgumentValidator.ValidateForNotNull(nameof(webService), webService);

        try
        {
            // Output goes under the Generated Assemblies\Webservice Proxies subfolder of the
            // output folder, which is created when missing. A non-empty proxyDLLName is appended
            // as a file name, and both callers shown pass an empty string.
            string outputPath = FileAccessor.GetOutputFolder;
            outputPath += @"\Generated Assemblies\Webservice Proxies";
            if (!FileAccessor.DoesDirectoryExists(outputPath))
            {
                Directory.CreateDirectory(outputPath);
            }

            if (!string.IsNullOrEmpty(proxyDLLName))
            {
                outputPath = outputPath + @"\" + proxyDLLName;
            }

            string configurationEntityXml = string.Empty;
            // Missing settings are replaced by default settings, so the controller always receives
            // settings XML.
            if (webService.WebServiceSettingsEntity != null)
            {
                configurationEntityXml = XmlConverter.ConvertToXml(webService.WebServiceSettingsEntity);
            }
            else
            {
                configurationEntityXml =
                    XmlConverter.ConvertToXml(new WebServiceSettingsEntity());
            }

            DotNetController controller = new DotNetController();
            // AbsoluteUri is used, and Uri throws InvalidOperationException for a relative
            // address.
            string webServiceUrl = webService.Url.AbsoluteUri;
            return controller.GenerateWebServiceProxy(
                webService.WebServiceIdentity.Name,
                outputPath,
                webServiceUrl,
                configurationEntityXml,
                false);
        }
        catch (Exception e)
        {
            // When the failure wraps an inner exception, that inner exception is thrown instead,
            // so the caller sees the underlying cause. Otherwise `throw` rethrows the original
            // exception with its stack trace.
            if (e.InnerException != null)
            {
                throw e.InnerException;
            }

            throw;
        }
    }

    /// <summary>
    /// Asks the user service to validate the session over HTTP for the given ACL and permission,
    /// and returns the session it reports. Callers that ignore the result rely only on the
    /// validation call itself.
    /// </summary>
    private Session ValidateSession(
        string sessionId,
        bool validateWithDataCenterSystemSessionId = false,
        AclType aclType = AclType.All,
        PermissionType permissionToCheck = PermissionType.Read)
    {
        Session returningSession;

        using (CoreServiceChannelFactory<IUserService> userServiceChannelFactory =
               CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
        {
            returningSession = userServiceChannelFactory.CreateChannel().ValidateSession(
                sessionId,
                validateWithDataCenterSystemSessionId,
                aclType,
                permissionToCheck,
                LogOnProtocol.Http,
                false);
        }

        return returningSession;
    }

    /// <summary>
    /// Validate whether Web Service URL is valid in whitelist
    /// </summary>
    /// <param name="webService">The webservice to validate.</param>
    private void ValidateWebServiceUrlForWhiteList(WebService webService)
    {
        ArgumentValidator.ValidateForNotNull(nameof(webService), webService);
        // The reference's main URL and, when set, its separate endpoint URL must both pass the
        // whitelist.
        WhitelistValidator.ValidateForServiceUrlWhitelist(webService.Url.AbsoluteUri);
        if (!string.IsNullOrWhiteSpace(webService.WebServiceSettingsEntity.EndPointUrl))
        {
            WhitelistValidator.ValidateForServiceUrlWhitelist(webService.WebServiceSettingsEntity.EndPointUrl);
        }
    }

    private void ValidateOpenApiSpec(GenerateProxyResult proxyResult)
    {
        // A null ValidationResult, or one not flagged for missing GET schemas, passes silently.
        // Otherwise a user exception is thrown whose message lists the APIs reported without a
        // schema.
        if (proxyResult.ValidationResult != null && proxyResult.ValidationResult.IsSchemaAbsentForGetApis)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(string.Empty);
            foreach (string api in proxyResult.ValidationResult.NoSchemaApis)
            {
                if (!string.IsNullOrEmpty(stringBuilder.ToString()))
                {
                    stringBuilder.Append(", ");
                }

                stringBuilder.Append(api);
            }

            throw ExceptionHandler.CreateUserException(ErrorCode.OpenApiSchemaAbsentForGetRequest, null, stringBuilder.ToString());
        }
    }
}
