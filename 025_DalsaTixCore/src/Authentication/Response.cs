namespace DalsaTix.Core.Authentication
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.ServiceModel;
    using System.Text;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using Errors = DalsaTix.Common.ErrorHandling.ErrorCode;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Integration.Common.ErrorHandling;
    using Microsoft.IdentityModel.Tokens;

    /// <summary>
    /// This class holds logic for handling xml response (manipulation, errors, etc.)
    /// </summary>
    public class Response
    {
        /// <summary>
        /// Xml document object for storing xml data
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// Gets the xml - representation of response
        /// </summary>
        public string Xml
        {
            get
            {
                if (this.xmlDoc != null)
                {
                    return this.xmlDoc.InnerXml;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Loads response from specified xml
        /// </summary>
        /// <param name="xml">Response - xml</param>
        public void LoadXml(string xml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.PreserveWhitespace = true;

            // XML External Entity (XXE) disabled
            this.xmlDoc.XmlResolver = null;

            if (!System.Text.RegularExpressions.Regex.IsMatch(xml, @"<!ENTITY\s"))
            {
                this.xmlDoc.LoadXml(xml);
            }
            else
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)Errors.IDS_INVALID_XML_MESSAGE, null);
            }
        }

        /// <summary>
        /// Loads response from specified xml
        /// </summary>
        /// <param name="response">Base64 converted string from the browser</param>
        public void LoadXmlFromBase64(string response)
        {
#pragma warning disable SCS0009
            UTF8Encoding encoding1 = new UTF8Encoding();
            this.LoadXml(encoding1.GetString(Convert.FromBase64String(response)));
        }

        /// <summary>
        /// Validate user claims data and its validity period
        /// </summary>
        /// <param name="issuer">Erroneoius issuer specified in the configuration
        /// This is handled to support single ERM federation provider with several DM sites
        /// When each site is configured to use a different issuer name in the its configuration,
        /// but there is only single federated provider configured to manage this identity store (ERM DB)
        /// Issuer names from sites configurations and certificates are checked in the VaidateIssuer() method
        /// </param>
        /// <returns>Logged on user settings</returns>
        public LoggedOnUserSettings Validate(string issuer)
        {
            LoggedOnUserSettings loggedOnUserSettings = this.ValidateIssuer(issuer, this.xmlDoc);

            // The Response building block MUST verify that the Assertion element contains one Conditions element whose NotBefore and NotOnOrAfter attributes specify limits on the validity
            DateTime? dateTimeNotBeforeConditions = this.GetNotBeforeConditionsAttribute();
            if (dateTimeNotBeforeConditions != null && dateTimeNotBeforeConditions > DateTime.Now)
            {
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage((ErrorCode)Errors.IDS_SAML_RESPONSE_FAILED_TEST, null, ErrorStringResources.SamlResponseBeforeAfterValidationFailed);
            }

            DateTime? dateTimeNotOnOrAfterConditions = this.GetNotOnOrAfterConditionsAttribute();
            if (dateTimeNotOnOrAfterConditions != null && dateTimeNotOnOrAfterConditions <= DateTime.Now)
            {
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage((ErrorCode)Errors.IDS_SAML_RESPONSE_FAILED_TEST, null, ErrorStringResources.SamlResponseBeforeAfterValidationFailed);
            }

            return loggedOnUserSettings;
        }

        /// <summary>
        /// Validates response signature
        /// </summary>
        /// <param name="certificates">Signature verification Certificates</param>
        public void ValidateSignature(StringCollection certificates)
        {
            ArgumentValidator.ValidateForNotNull("certificates", certificates);

            bool signatureVerified = false;
            foreach (string cert in certificates)
            {
                SignatureValidation signatureValidation = new SignatureValidation(cert);
                if (signatureValidation.IsValid(this.xmlDoc))
                {
                    signatureVerified = true;
                    break;
                }
            }

            if (!signatureVerified)
            {
                throw ExceptionHandler.CreateUserExceptionWithErrorMessage((ErrorCode)Errors.IDS_SAML_RESPONSE_FAILED_TEST, null, ErrorStringResources.SamlResponseSignatureVerificationFailed);
            }
        }

        /// <summary>
        /// Retrieves all user claims
        /// </summary>
        /// <returns>List of user claim</returns>
        public DalsaTix.Core.Model.Authentication.UserClaimCollection RetrieveAllClaims()
        {
            UserClaimCollection loggedOnUserClaims = new UserClaimCollection();

            XmlNamespaceManager ns = new XmlNamespaceManager(this.xmlDoc.NameTable);
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            ns.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");
            foreach (XmlNode n in this.xmlDoc.SelectNodes("/samlp:Response/saml:Assertion/saml:AttributeStatement/saml:Attribute", ns))
            {
                UserClaim userClaim = new UserClaim();
                foreach (XmlAttribute att in n.Attributes)
                {
                    if (att.Name == "Name")
                    {
                        userClaim.ClaimType = att.Value;

                        XmlNodeList claimValues = n.SelectNodes("saml:AttributeValue", ns);
                        if (claimValues.Count > 0)
                        {
                            userClaim.ClaimValues = new Model.StringCollection(claimValues.Cast<XmlNode>().Select(x => x.InnerText));
                        }
                        else
                        {
                            userClaim.ClaimValues = new Model.StringCollection();
                            userClaim.ClaimValues.Add(n.InnerText);
                        }

                        loggedOnUserClaims.Add(userClaim);
                    }
                }
            }

            return loggedOnUserClaims;
        }

        /// <summary>
        /// Verifies and decrypts assertion if needed
        /// </summary>
        /// <param name="providerIdentity">Provider identity</param>
        /// <param name="areResponseDecryptionCertsSpecified">Indicates whether response decryption certificates are specified</param>
        /// <returns>Response with decrypted assertion as a base64 string, or an empty string in case of unencryptd assertion</returns>
        public string VerifyAndDecryptAssertionIfNeeded(AuthenticationProviderIdentity providerIdentity, bool areResponseDecryptionCertsSpecified)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(this.xmlDoc.NameTable);
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            ns.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");
            ns.AddNamespace("xenc", "http://www.w3.org/2001/04/xmlenc#");

            XmlNode encryptedAssertionsRootNode = this.xmlDoc.SelectSingleNode("/samlp:Response/saml:Assertion", ns);
            if (encryptedAssertionsRootNode == null)
            {
                // no unencrypted assertion in saml response
                XmlNodeList encryptedAssertionsNodes = this.xmlDoc.SelectNodes("/samlp:Response/saml:EncryptedAssertion", ns);

                if (encryptedAssertionsNodes != null && !areResponseDecryptionCertsSpecified)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)Errors.IDS_NO_SHARED_RESPONSE_ENCRYPTION_CERTS, null);
                }

                ResponseDecryption decryptionSettings = new ResponseDecryption();

                using (CoreServiceChannelFactory<Model.Interfaces.Services.ISecurityService> proxyFactory = CoreServicesCommunicator.CreateCoreSecurityServiceChannelFactory())
                {
                    decryptionSettings = proxyFactory.CreateChannel().GetSamlResponseDecryptionSettings(GlobalSettings.SystemSessionId, providerIdentity);
                }

                XmlDocument decryptedXml = new XmlDocument();

                var responseRootElement = decryptedXml.CreateElement("samlp", "Response", "urn:oasis:names:tc:SAML:2.0:protocol");
                decryptedXml.AppendChild(responseRootElement);

                RSA rsaPrivateKey = null;

                foreach (XmlNode encryptedAssertionNode in encryptedAssertionsNodes.Cast<XmlNode>().ToList())
                {
                    responseRootElement.AppendChild(decryptedXml.ImportNode(encryptedAssertionNode, true));

                    var certCounter = 1;
                    foreach (ResponseDecryptionSettings responseDecryptionSettings in decryptionSettings.AssertionDecryptionSettings)
                    {
                        try
                        {
                            XmlNode encryptedDataNode = encryptedAssertionNode.SelectSingleNode("//xenc:EncryptedData", ns);
                            EncryptedData encryptedData = new EncryptedData();
                            encryptedData.LoadXml((XmlElement)encryptedDataNode);

                            if (rsaPrivateKey == null)
                            {
                                rsaPrivateKey = responseDecryptionSettings.GetCertificateData();
                            }

                            // Decrypt assertion
                            byte[] decryptedAesKey = this.GetDecryptedKey(ns, responseDecryptionSettings, encryptedDataNode, rsaPrivateKey);
                            byte[] decryptedAssertion = GetDecryptedAssertion(encryptedAssertionNode, encryptedData, decryptedAesKey);

                            // Convert decrypted assertion to string
                            string decryptedAssertionString = System.Text.Encoding.UTF8.GetString(decryptedAssertion);

                            // Create XML document
                            XmlDocument decryptedAssertionDocument = new XmlDocument();
                            decryptedAssertionDocument.LoadXml(decryptedAssertionString);

                            // Import decrypted node in current document
                            XmlNode importedNode = this.xmlDoc.ImportNode(decryptedAssertionDocument.DocumentElement, true);

                            // Replace encrypted node with decrypted one
                            encryptedAssertionNode.ParentNode.ReplaceChild(importedNode, encryptedAssertionNode);

                            break;
                        }
                        catch (CryptographicException ex)
                        {
                            rsaPrivateKey = null;

                            if (certCounter == decryptionSettings.AssertionDecryptionSettings.Count)
                            {
                                throw ExceptionHandler.CreateUserException((ErrorCode)Errors.IDS_BAD_AUTHENTICATION_RESPONSE_CERTS, (Exception)ex);
                            }

                            certCounter++;
                        }
                    }
                }

                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(decryptedXml.OuterXml));
            }

            if (areResponseDecryptionCertsSpecified)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)Errors.IDS_NO_ENCRYPTED_ASSERTION_FOUND, null);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the decrypted key from the assertion file
        /// </summary>
        /// <param name="manager">XML document namespace manager</param>
        /// <param name="decryptionSettings">Response decryption settings</param>
        /// <param name="encryptedDataNode">Encrypted assertion node</param>
        /// <param name="rsaPrivateKey">RSA private key</param>
        /// <returns>Decrypted key</returns>
        private byte[] GetDecryptedKey(XmlNamespaceManager manager, ResponseDecryptionSettings decryptionSettings, XmlNode encryptedDataNode, RSA rsaPrivateKey)
        {
            EncryptedKey encryptedKey = new EncryptedKey();
            XmlNode encryptedKeyNode = encryptedDataNode.SelectSingleNode("//ds:KeyInfo/xenc:EncryptedKey", manager);
            encryptedKey.LoadXml((XmlElement)encryptedKeyNode);
            bool oaepOption = this.isOAEPAlgorithm(encryptedKey.EncryptionMethod.KeyAlgorithm);

            return EncryptedXml.DecryptKey(encryptedKey.CipherData.CipherValue, rsaPrivateKey, oaepOption);
        }

        /// <summary>
        /// Gets the decrypted assertion
        /// </summary>
        /// <param name="encryptedAssertionNode">Encrypted assertion node</param>
        /// <param name="encryptedData">Encrypted data</param>
        /// <param name="decryptedAesKey">Decrypted AES key</param>
        /// <returns>Decrypted assertion content</returns>
        private static byte[] GetDecryptedAssertion(XmlNode encryptedAssertionNode, EncryptedData encryptedData, byte[] decryptedAesKey)
        {
            byte[] decryptedAssertion = null;

            XmlDocument xmlSamlAssertion = new XmlDocument { PreserveWhitespace = true };
            xmlSamlAssertion.LoadXml(encryptedAssertionNode.OuterXml);

            EncryptedXml encryptedXml = new EncryptedXml(xmlSamlAssertion);

            if (CryptoConfig.CreateFromName(encryptedData.EncryptionMethod.KeyAlgorithm) is SymmetricAlgorithm symmetricKey)
            {
                symmetricKey.Key = decryptedAesKey;
                decryptedAssertion = encryptedXml.DecryptData(encryptedData, symmetricKey);
            }
            else
            {
                // AES 256 / GCM Mode Custom Algorithm
                AesEncryptor decryptObj = new AesEncryptor();

                // Extract encryptionIV from the XML
                byte[] decryptionIV = encryptedXml.GetDecryptionIV(encryptedData, encryptedData.EncryptionMethod.KeyAlgorithm);
                
                decryptedAssertion = decryptObj.DecryptMessage(encryptedData.CipherData.CipherValue, decryptedAesKey, decryptionIV);
            }

            return decryptedAssertion;
        }

        /// <summary>
        /// Checks if OAEP algorithm is used (strong one)
        /// </summary>
        /// <param name="keyAlgorithmName">Key algorithm name</param>
        /// <returns>TRUE if OAEP is used, FALSE otherwise</returns>
        private bool isOAEPAlgorithm(string keyAlgorithmName)
        {
            return this.GetAlgorithmNameFromURI(keyAlgorithmName) != "rsa-1_5";
        }

        /// <summary>
        /// Gets algorithm name from specified string
        /// </summary>
        /// <param name="algorithmValue">Value of an algorithm which string representation included into XML</param>
        /// <returns>An algorithm name for specified URI</returns>
        private string GetAlgorithmNameFromURI(string algorithmValue)
        {
            return algorithmValue.Substring(algorithmValue.LastIndexOf('#') + 1);
        }

        /// <summary>
        /// Validates an issuer specified in the SAML response to be equal to Provider Identity
        /// </summary>
        /// <param name="issuer">Issuer name</param>
        /// <param name="samlResponse">XmlDocument with SAMl response</param>
        /// <returns>Provider logoff settings</returns>
        private LoggedOnUserSettings ValidateIssuer(string issuer, XmlDocument samlResponse)
        {
            LoggedOnUserSettings loggedOnUserSettings = new LoggedOnUserSettings();

            FederatedProviderLogOffSettings providerLogOffSettings = new FederatedProviderLogOffSettings();

            XmlNamespaceManager ns = new XmlNamespaceManager(samlResponse.NameTable);
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");

            XmlNode issueNode = samlResponse.SelectSingleNode("//saml:Issuer", ns);

            if (issueNode != null)
            {
                string expectedIssuer = !string.IsNullOrEmpty(issuer) ? issuer.ToUpperInvariant() : string.Empty;
                string erroneousIssuer = !string.IsNullOrEmpty(issueNode.InnerText) ? issueNode.InnerText.ToUpperInvariant() : string.Empty;

                if (expectedIssuer != erroneousIssuer)
                {
                    throw ExceptionHandler.CreateUserException((ErrorCode)Errors.IDS_INVALID_AUTH_ISSUER_SETTINGS, null);
                }
            }

            XmlNode nameID = samlResponse.SelectSingleNode("//saml:NameID", ns);
            if (nameID != null)
            {
                providerLogOffSettings.NameId = nameID.InnerText;
            }

            XmlNode assertion = samlResponse.SelectSingleNode("//saml:Assertion/saml:AuthnStatement", ns);
            if (assertion != null)
            {
                XmlNode sessionIndex = assertion.Attributes["SessionIndex"];
                if (sessionIndex != null)
                {
                    providerLogOffSettings.SessionIndex = sessionIndex.InnerText;
                }
            }

            loggedOnUserSettings.ProviderLogOffDetails = providerLogOffSettings;

            return loggedOnUserSettings;
        }

        /// <summary>
        /// Validates response date conditions
        /// </summary>
        /// <returns>Response date</returns>
        private DateTime? GetNotBeforeConditionsAttribute()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(this.xmlDoc.NameTable);
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            ns.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");

            XmlNodeList nodes = this.xmlDoc.SelectNodes("/samlp:Response/saml:Assertion/saml:Conditions", ns);
            string notBeforeString = null;
            if (nodes != null && nodes.Count > 0 && nodes[0] != null && nodes[0].Attributes != null && nodes[0].Attributes["NotBefore"] != null)
            {
                notBeforeString = nodes[0].Attributes["NotBefore"].Value;
            }

            // Return DateTime
            return notBeforeString != null ? DateTime.Parse(notBeforeString, CultureInfo.InvariantCulture) : (DateTime?)null;
        }

        /// <summary>
        /// Validates response date conditions
        /// </summary>
        /// <returns>Response date</returns>
        private DateTime? GetNotOnOrAfterConditionsAttribute()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(this.xmlDoc.NameTable);
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            ns.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");

            XmlNodeList nodes = this.xmlDoc.SelectNodes("/samlp:Response/saml:Assertion/saml:Conditions", ns);
            string notOnOrAfterString = null;
            if (nodes != null && nodes.Count > 0 && nodes[0] != null && nodes[0].Attributes != null && nodes[0].Attributes["NotOnOrAfter"] != null)
            {
                notOnOrAfterString = nodes[0].Attributes["NotOnOrAfter"].Value;
            }

            // Return DateTime
            return notOnOrAfterString != null ? DateTime.Parse(notOnOrAfterString, CultureInfo.InvariantCulture) : (DateTime?)null;
        }
    }
}
