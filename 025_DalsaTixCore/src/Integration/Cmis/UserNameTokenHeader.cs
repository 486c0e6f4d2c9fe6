/*
 * SOAP message header that carries a WS-Security UsernameToken. It names itself Security in the
 * WS-Security extension namespace and writes the user name and password as child elements when the
 * message is serialized. The password's Type attribute is built from the PasswordType enum, so the
 * enum member names become the fragment of the profile URI.
 */
using System;
using System.Globalization;
using System.ServiceModel.Channels;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.Cmis
{
    public class UserNameTokenHeader : MessageHeader
    {
        public UserNameTokenHeader(string userName, string password, PasswordType passwordType)
        {
            this.UserName = userName;
            this.Password = password;
            this.PasswordType = passwordType;
        }

        public override string Name
        {
            get
            {
                return "Security";
            }
        }

        public override string Namespace
        {
            get
            {
                return "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
            }
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public PasswordType PasswordType { get; set; }

        protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            // A null writer is skipped silently rather than rejected, so nothing is written inside
            // the header.
            if (writer != null)
            {
                writer.WriteStartElement("UsernameToken");
                writer.WriteElementString("Username", this.UserName);
                writer.WriteStartElement("Password");
                // The Type attribute must be written before the password text, because attributes
                // have to come before element content.
                writer.WriteAttributeString("Type", this.GetPasswordTypeString());
                writer.WriteValue(this.Password);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private string GetPasswordTypeString()
        {
            // Enum ToString gives the member name, so a member named X produces the profile URI
            // followed by #X. The invariant culture keeps the result independent of the thread
            // culture.
            return string.Format(CultureInfo.InvariantCulture, "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#{0}", this.PasswordType.ToString());
        }
    }
}
