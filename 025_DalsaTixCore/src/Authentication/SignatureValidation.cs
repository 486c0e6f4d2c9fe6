namespace DalsaTix.Core.Authentication
{
    using System.Security.Cryptography.Xml;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using Errors = DalsaTix.Common.ErrorHandling.ErrorCode;
    using DalsaTix.Core.Model.Authentication;

    /// <summary>
    /// This class holds logic for signature validation
    /// </summary>
    public class SignatureValidation
    {
        /// <summary>
        /// Certificate
        /// </summary>
        private Certificate certificate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureValidation" /> class.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        public SignatureValidation(string certificate)
        {
            this.certificate = new Certificate();
            this.certificate.LoadCertificate(certificate);
        }

        /// <summary>
        /// Checks if the signature is valid.
        /// </summary>
        /// <param name="samlResponse">The SAML response.</param>
        /// <returns>True if SAML response is valid, false otherwise</returns>
        public bool IsValid(XmlDocument samlResponse)
        {
            ArgumentValidator.ValidateForNotNull("samlResponse", samlResponse);
            SignedXml signedXml = new SignedXml(samlResponse);

            XmlNamespaceManager ns = new XmlNamespaceManager(samlResponse.NameTable);
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            ns.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");
            XmlNodeList nodeList = samlResponse.SelectNodes("//ds:Signature", ns);

            if (nodeList.Count < 1)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)Errors.IDS_NO_SIGNATURE_ELEMENT_IN_RESPONSE, null);
            }

            XmlElement signatureElement = (XmlElement)nodeList[0];
            signedXml.LoadXml(signatureElement);
            if (!signedXml.CheckSignature(this.certificate.Certification, true))
            {
                return false;
            }

            return IsSignatureOverUsedElement(signedXml, signatureElement, samlResponse, ns);
        }

        /// <summary>
        /// Checks that the signature is placed in and references the response or the assertion that is read from the document.
        /// </summary>
        /// <param name="signedXml">Loaded signature.</param>
        /// <param name="signatureElement">The signature element.</param>
        /// <param name="samlResponse">The SAML response.</param>
        /// <param name="ns">Namespace manager.</param>
        /// <returns>True if the signature covers the used element, false otherwise</returns>
        private static bool IsSignatureOverUsedElement(SignedXml signedXml, XmlElement signatureElement, XmlDocument samlResponse, XmlNamespaceManager ns)
        {
            XmlElement signedElement = signatureElement.ParentNode as XmlElement;
            if (signedElement == null)
            {
                return false;
            }

            if (signedElement != samlResponse.DocumentElement && signedElement != samlResponse.SelectSingleNode("/samlp:Response/saml:Assertion", ns))
            {
                return false;
            }

            string id = signedElement.GetAttribute("ID");
            foreach (Reference reference in signedXml.SignedInfo.References)
            {
                string uri = reference.Uri;
                if (string.IsNullOrEmpty(uri))
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(id) && uri == "#" + id && signedXml.GetIdElement(samlResponse, id) == signedElement)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
