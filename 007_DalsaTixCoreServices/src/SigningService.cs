/*
 * SigningService is a WCF service that first checks each caller's session with the core user
 * service and then works through a new GarrotixIntegrationProxy per call: it lists templates,
 * reads one template's settings, reads a site's e-mail settings or deletes a signing package.
 * Every public method wraps its work in a try block, so any exception from that work is passed
 * through ExceptionHandler.ProcessExceptionAsFault. Argument checks run before the try and are not
 * converted. GetGeneratedDocumentTemplate combines a site's e-mail subject and body with signer
 * recipients read from a Word template asset fetched from the core asset service.
 * MSWordDocHelperSignatureFields adds a GetSignatureFields extension on MSWordDocHelper. It opens
 * a .docx as a package, follows the officeDocument relationship to the main part and collects its
 * signature lines.
 */
namespace DalsaTix.Core.Services {
  using System;
  using System.Linq;
  using Agility.Common;
  using Agility.Common.Validation;
  using DalsaTix.Common.CustomAttributes;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Core.Integration.Garrotix;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Factories;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Integration;
  using DalsaTix.Core.Model.Integration.Garrotix;
  using DalsaTix.Core.Model.Interfaces.Services;
  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using DalsaTix.Core.Model.Assets;
  using System.Collections.Generic;
  using DalsaTix.Core.Model.Rules;
  using DalsaTix.Core.Model.Users;

  /// <summary>
  /// Provides ability to fetch different properties related to Signings.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class SigningService : DefaultServiceBehavior, ISigningService {

    /// <summary>
    /// Gets SignDoc Templates identities.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Microsoft.Design",
         "CA1024:UsePropertiesWhereAppropriate",
         Justification = "This should be a method not a property")]
    public SignDocTemplateIdentityCollection GetSignDocTemplates(string sessionId, IntegrationSiteIdentity signDocSite) {
      // This check sits outside the try, so whatever it raises reaches the caller without going
      // through ProcessExceptionAsFault.
      ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
      var result = new SignDocTemplateIdentityCollection();
      try {
        // The returned Session is discarded. Anything ValidateSession raises stops the call before
        // the proxy is contacted and is turned into a fault below.
        this.ValidateSession(sessionId);
        result = new GarrotixIntegrationProxy().GetGarrotixTemplates(signDocSite);
      } catch (Exception ex) {
        // The exception produced by ProcessExceptionAsFault is what callers see, not the original
        // ex.
        throw ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return result;
    }

    /// <summary>
    /// Gets SignDoc Template settings.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1024:UsePropertiesWhereAppropriate",
        Justification = "This should be a method not a property")]
    public SignDocTemplateSettings GetSignDocTemplate(
      string sessionId, 
      IntegrationSiteIdentity signDocSite, 
      SignDocTemplateIdentity templateIdentity) {
      // Only the site is checked here; templateIdentity is passed to the proxy exactly as
      // received.
      ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
      var result = new SignDocTemplateSettings();
      try {
        this.ValidateSession(sessionId);
        result = new GarrotixIntegrationProxy().GetGarrotixTemplate(signDocSite, templateIdentity);
      } catch (Exception ex) {
        throw ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return result;
    }

    /// <summary>
    /// Gets GeneratedDocument Template settings.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Microsoft.Design",
         "CA1024:UsePropertiesWhereAppropriate",
         Justification = "This should be a method not a property")]
    public GeneratedDocumentTemplateSettings GetGeneratedDocumentTemplate(
      string sessionId,
      IntegrationSiteIdentity signDocSite,
      string documentTemplateName) {
      // At least one of site and template name must be given. With a null site and the name "X"
      // both checks pass. With a null site and an empty name, the name check at this line applies.
      if (signDocSite == null) {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTemplateName", documentTemplateName);
      }

      if (string.IsNullOrEmpty(documentTemplateName)) {
        ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
      }

      var result = new GeneratedDocumentTemplateSettings();
      // The name is copied into the result even when it is null or empty, in which case only the
      // e-mail rules get filled.
      result.DocumentTemplateName = documentTemplateName;
      try {
        this.ValidateSession(sessionId);
        if (signDocSite != null) {
          GarrotixUserSettings garrotixUserSettingsResult = new GarrotixUserSettings();
          // The settings object created on the previous line is replaced straight away by the
          // proxy's result.
          garrotixUserSettingsResult = new GarrotixIntegrationProxy().GetGarrotixUserSettings(signDocSite);
          // Body
          result.EmailBodyRule = new Rule() {
            Script = garrotixUserSettingsResult.EmailMessage,
            RuleType = RuleEditorType.General
          };

          // Subject
          result.EmailSubjectRule = new Rule() {
            Script = garrotixUserSettingsResult.EmailSubject,
            RuleType = RuleEditorType.General
          };
        }

        // Recipients are read only when a template name is given. Without one, the result carries
        // just the e-mail rules.
        if (!string.IsNullOrEmpty(documentTemplateName)) {
          byte[] assetData = null;
          // The factory is disposed when the using block ends, so the asset bytes are copied into
          // a local before then.
          using (var factory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory()) {
            IAssetService assetServiceChannel = factory.CreateChannel();
            AssetIdentity assetId =
              new AssetIdentity() {
                Name = documentTemplateName,
                AssetType = AssetType.WordTemplate,
                AutomaticallyPopulate = true,
              };
            Asset result1 = assetServiceChannel.GetAsset(sessionId, assetId);

            // A missing asset becomes an AssetNotFound user exception. The catch below then passes
            // it through ProcessExceptionAsFault like any other error.
            if (result1 == null) {
              throw ExceptionHandler.CreateUserException(ErrorCode.AssetNotFound, null);
            }

            assetData = result1.AssetData;
          }

          // Each signature field becomes a Signer recipient, in the order the fields are returned.
          List<DocumentField> signatureFields = new MSWordDocHelper().GetSignatureFields(assetData).ToList();
          signatureFields.ForEach(
            x => result.Recipients.Add(new DocumentRecipient() {
              Name = x.Name,
              Id = x.Id,
              RoleType = (short)SignDocRecipientRoleType.Signer
            })
            );
        }
      } catch (Exception ex) {
        throw ExceptionHandler.ProcessExceptionAsFault(ex);
      }
      return result;
    }

    /// <summary>
    /// Deletes signing package.
    /// </summary>
    /// <param name="sessionId">Valid user session id.</param>
    /// <param name="packageId">package id.</param>
    /// <remarks>
    /// Access: Logged in users
    /// </remarks>
    public void DeleteSigningPackage(string sessionId, IntegrationSiteDetails signDocSite, string packageId) {
      ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageId);
      try {
        ValidateSession(sessionId);
        // Only Id and Name are copied from the site details into the identity the proxy expects.
        var iss = new IntegrationSiteIdentity();
        iss.Id = signDocSite.Id;
        iss.Name = signDocSite.Name;
        new GarrotixIntegrationProxy().DeleteSigningPackage(iss, packageId);
      } catch (Exception ex) {
        throw ExceptionHandler.ProcessExceptionAsFault(ex);
      }
    }

    /// <summary>
    /// Validates the session associated with the request
    /// </summary>
    /// <param name="sessionId">Session to validate</param>
    /// <returns>The validated session</returns>
    private Session ValidateSession(string sessionId) {
      // A channel factory is created for each validation and disposed once the call returns.
      using (var factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory()) {
        IUserService userServiceChannel = factory.CreateChannel();
        // The user service does the actual check; AclType.Any and PermissionType.None are passed,
        // and the session it returns goes back to the caller.
        return userServiceChannel.ValidateSession(sessionId, false, AclType.Any, PermissionType.None, LogOnProtocol.Any, false);
      }
    }
  }
  /// <summary>
  /// Reads the signature lines of a Word (.docx) document for the signing service.
  /// </summary>
  internal static class MSWordDocHelperSignatureFields {
    /// <summary>
    /// This is the package-level relationship type that points at a Word document's main part.
    /// </summary>
    private const string OfficeDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
    /// <summary>
    /// Signature lines and their suggested-signer attributes live in this namespace.
    /// </summary>
    private static readonly System.Xml.Linq.XNamespace Office = "urn:schemas-microsoft-com:office:office";

    /// <summary>
    /// The signature lines (Word's o:signatureline elements) of the document: each as a field
    /// whose id is the line's id and whose name is its suggested signer (else the signer's e-mail,
    /// else the id).
    /// </summary>
    internal static IEnumerable<DocumentField> GetSignatureFields(this MSWordDocHelper helper, byte[] document) {
      ArgumentValidator.ValidateForNotNull("document", document);
      var fields = new List<DocumentField>();
      using (var stream = new System.IO.MemoryStream(document))
      using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(stream, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
        // Only the first such relationship is used. A package without one yields an empty list
        // rather than an error.
        System.IO.Packaging.PackageRelationship relationship = package.GetRelationshipsByType(OfficeDocumentRelationshipType).FirstOrDefault();
        if (relationship == null) {
          return fields;
        }

        // The relationship target is resolved against the package root to get the main part's URI.
        System.IO.Packaging.PackagePart main = package.GetPart(System.IO.Packaging.PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri));
        System.Xml.Linq.XDocument xml;
        using (System.IO.Stream partStream = main.GetStream(System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
          // The part stream is closed as soon as the XML is loaded; the scan below works on the
          // in-memory document.
          xml = System.Xml.Linq.XDocument.Load(partStream);
        }

        // Descendants finds signature lines anywhere in the main part, in document order.
        foreach (System.Xml.Linq.XElement line in xml.Descendants(Office + "signatureline")) {
          // The id is read as an unprefixed attribute, so a line without one gives a null id.
          string id = (string)line.Attribute("id");
          // If a line has no suggested signer but has a suggested e-mail, the name is that e-mail.
          // If it has neither, the name is the id, which may itself be null.
          string name = (string)line.Attribute(Office + "suggestedsigner") ?? (string)line.Attribute(Office + "suggestedsigneremail") ?? id;
          fields.Add(new DocumentField { Id = id, Name = name });
        }
      }

      return fields;
    }
  }
}
