/*
 * Builds a SAML 2.0 AuthnRequest and encodes it for one of the two HTTP bindings. GetRequestXml
 * assembles the request from the app settings and the caller's options; GetRequestForRedirect
 * deflates and Base64-encodes that XML, and GetRequestForPost Base64-encodes it after an optional
 * enveloped signature. The request id and issue time are fixed when the object is created, so
 * every encoding from one instance carries the same ID and IssueInstant.
 */
namespace DalsaTix.Core.Authentication
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;
    using System.Text;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Authentication.Saml;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// A SAML 2.0 AuthnRequest that a service provider sends to an identity provider, written for
    /// the redirect binding (deflated) or the POST binding (optionally signed).
    /// </summary>
    public class AuthenticationRequest
    {
        private const string ProtocolNamespace = "urn:oasis:names:tc:SAML:2.0:protocol";
        private const string AssertionNamespace = "urn:oasis:names:tc:SAML:2.0:assertion";

        /// <summary>
        /// Read on every GetRequestXml call, so changes to these settings after construction show
        /// up in later requests.
        /// </summary>
        private readonly AppSettings appSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationRequest"/> class.
        /// </summary>
        /// <param name="appSettings">The issuer, callback and destination of the request.</param>
        public AuthenticationRequest(AppSettings appSettings)
        {
            ArgumentValidator.ValidateForNotNull("appSettings", appSettings);
            this.appSettings = appSettings;
            // A GUID string can start with a digit, which an XML ID may not, so the underscore
            // prefix keeps the value valid as the ID that the signature reference points to.
            this.Id = "_" + Guid.NewGuid().ToString();
            this.IssueInstant = DateTime.UtcNow;
        }

        /// <summary>
        /// Gets the request id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the time the request was issued (UTC).
        /// </summary>
        public DateTime IssueInstant { get; private set; }

        /// <summary>
        /// Gets the request for the HTTP redirect binding: the XML deflated, then Base64.
        /// </summary>
        public string GetRequestForRedirect(AuthRequestFormat format, SAMLAuthContextType authContextType, bool forceAuthentication, string nameIdFormat)
        {
            byte[] xml = Encoding.UTF8.GetBytes(this.GetRequestXml(authContextType, forceAuthentication, nameIdFormat).OuterXml);
            using (MemoryStream output = new MemoryStream())
            {
                // leaveOpen true keeps the MemoryStream usable after the inner using ends.
                // Disposing the DeflateStream there flushes the last compressed block, so ToArray
                // must come after that block closes.
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflate.Write(xml, 0, xml.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// Gets the request for the HTTP POST binding: the XML, enveloped-signed when signature
        /// settings are given, then Base64.
        /// </summary>
        public string GetRequestForPost(AuthRequestFormat format, SignatureSettings signatureSettings, SAMLAuthContextType authContextType, bool forceAuthentication, string nameIdFormat)
        {
            XmlDocument document = this.GetRequestXml(authContextType, forceAuthentication, nameIdFormat);
            // A null settings object, a null certificate or a zero-length certificate each leave
            // the request unsigned rather than failing.
            if (signatureSettings != null && signatureSettings.Certificate != null && signatureSettings.Certificate.Length > 0)
            {
                Sign(document, signatureSettings);
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(document.OuterXml));
        }

        private static void Sign(XmlDocument document, SignatureSettings signatureSettings)
        {
            // The certificate bytes must contain a private key, since that key signs the document.
            X509Certificate2 certificate = new X509Certificate2(signatureSettings.Certificate, signatureSettings.CertificatePassword, X509KeyStorageFlags.Exportable);
            SignedXml signedXml = new SignedXml(document);
            signedXml.SigningKey = certificate.PrivateKey;
            signedXml.SignedInfo.SignatureMethod = Enums.GetXmlDsigUri(signatureSettings.SigningAlgorithm);
            // The reference targets the root element through its ID attribute, so GetRequestXml
            // must have set ID before signing.
            Reference reference = new Reference("#" + document.DocumentElement.GetAttribute("ID"));
            // The enveloped transform leaves the Signature element out of the digest, which allows
            // the signature to be placed inside the element it signs.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);
            KeyInfo keyInfo = new KeyInfo();
            // The X509 data carries the signing certificate, so the receiver can check the
            // signature without a separate key lookup.
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;
            signedXml.ComputeSignature();

            // The signature goes right after the Issuer, as the SAML schema orders it.
            XmlNode issuer = document.DocumentElement.FirstChild;
            // FirstChild is the Issuer only because GetRequestXml appends it first and adds no
            // whitespace nodes before it.
            document.DocumentElement.InsertAfter(document.ImportNode(signedXml.GetXml(), true), issuer);
        }

        private static string GetAuthContextClass(SAMLAuthContextType authContextType)
        {
            string name;
            switch (authContextType)
            {
                case SAMLAuthContextType.PublicKeyX509:
                    name = "X509";
                    break;
                case SAMLAuthContextType.PublicKeyPGP:
                    name = "PGP";
                    break;
                case SAMLAuthContextType.PublicKeySPKI:
                    name = "SPKI";
                    break;
                case SAMLAuthContextType.PublicKeyXMLDigitalSignature:
                    name = "XMLDSig";
                    break;
                default:
                    // Any member without a case uses its own enum name as the class suffix, so
                    // such names must match the URN suffix exactly. For example, PublicKeyX509
                    // maps to "...ac:classes:X509" instead.
                    name = authContextType.ToString();
                    break;
            }

            return "urn:oasis:names:tc:SAML:2.0:ac:classes:" + name;
        }

        private XmlDocument GetRequestXml(SAMLAuthContextType authContextType, bool forceAuthentication, string nameIdFormat)
        {
            XmlDocument document = new XmlDocument();
            // With whitespace preserved, serialization keeps the document's content as it was
            // built, so OuterXml gives the same content that was signed.
            document.PreserveWhitespace = true;
            XmlElement request = document.CreateElement("samlp", "AuthnRequest", ProtocolNamespace);
            document.AppendChild(request);
            request.SetAttribute("ID", this.Id);
            request.SetAttribute("Version", "2.0");
            // The T and Z here are literal characters, and IssueInstant is already UTC. For
            // example, 14:05:09 UTC is written as "...T14:05:09Z".
            request.SetAttribute("IssueInstant", this.IssueInstant.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
            // The response is always asked for over HTTP-POST, even when this request itself goes
            // out through the redirect binding.
            request.SetAttribute("ProtocolBinding", "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST");
            if (!string.IsNullOrEmpty(this.appSettings.CallbackLocation))
            {
                request.SetAttribute("AssertionConsumerServiceURL", this.appSettings.CallbackLocation);
            }

            if (!string.IsNullOrEmpty(this.appSettings.DestinationUrl))
            {
                request.SetAttribute("Destination", this.appSettings.DestinationUrl);
            }

            if (forceAuthentication)
            {
                request.SetAttribute("ForceAuthn", "true");
            }

            XmlElement issuer = document.CreateElement("saml", "Issuer", AssertionNamespace);
            issuer.InnerText = this.appSettings.Issuer;
            request.AppendChild(issuer);

            XmlElement nameIdPolicy = document.CreateElement("samlp", "NameIDPolicy", ProtocolNamespace);
            // A null or empty format falls back to the SAML 1.1 unspecified name-ID format.
            nameIdPolicy.SetAttribute("Format", string.IsNullOrEmpty(nameIdFormat) ? "urn:oasis:names:tc:SAML:1.1:nameid-format:unspecified" : nameIdFormat);
            nameIdPolicy.SetAttribute("AllowCreate", "true");
            request.AppendChild(nameIdPolicy);

            // Any lets the identity provider choose how the user authenticates.
            if (authContextType != SAMLAuthContextType.Any)
            {
                XmlElement requestedContext = document.CreateElement("samlp", "RequestedAuthnContext", ProtocolNamespace);
                // With "exact", the identity provider must use the named class itself, not a
                // stronger or weaker one.
                requestedContext.SetAttribute("Comparison", "exact");
                XmlElement classRef = document.CreateElement("saml", "AuthnContextClassRef", AssertionNamespace);
                classRef.InnerText = GetAuthContextClass(authContextType);
                requestedContext.AppendChild(classRef);
                request.AppendChild(requestedContext);
            }

            return document;
        }
    }
}
