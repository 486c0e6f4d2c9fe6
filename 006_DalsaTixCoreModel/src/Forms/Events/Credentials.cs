using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract()]
    public class Credentials : IXmlConvertible
    {
        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Credentials()
        {
        }
        #endregion

        #region UserName Property
        /// <summary>
        ///UserName used to connect
        /// </summary>
        [DataMember()]
        public string UserName { get; set; }
        #endregion

        #region Password Property
        /// <summary>
        ///Password used to connect
        /// </summary>
        [DataMember()]
        public string Password { get; set; }
        #endregion

        #region IXmlConvertible Members

        /// <summary>
        ///  Populates the property values of this class based on the xml definition of this object (xmlData)
        /// </summary>
        /// <param name="xmlData"> </param>
        /// <param name="converterFilter"> A filter used to indicate what behavior is to be applied during the conversion </param>
        /// <returns> Always null. </returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Reads the "username" and "password" children into the properties. Always returns
            // null.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            var xPathNavigator = xmlData.XmlNode;
            if (xPathNavigator != null)
            {
                // Get the user name
                var navigator = xPathNavigator.SelectSingleNode("username");
                // SelectSingleNode returns null when "username" is absent, and this line has no
                // null check, unlike the field collection.
                UserName = navigator.Value as string;

                // Get the password
                navigator = xPathNavigator.SelectSingleNode("password");
                // The same applies to a missing "password" element.
                Password = navigator.Value as string;
            }
            return null;
        }

        /// <summary>
        /// Converts the object to an XML description of this object.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Writes a "credentials" element holding "username" and "password" children, in that
            // order, and replaces the Xml of the passed XmlData with it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            var mappedCredentialsElement = existingXmlData.Document.CreateElement("credentials");

            var usernameElement = existingXmlData.Document.CreateElement("username");
            // Convert.ToString of a null string gives null, and setting InnerText to that leaves
            // the element empty, so a null round-trips as an empty string.
            usernameElement.InnerText = Convert.ToString(UserName, System.Globalization.CultureInfo.InvariantCulture);
            mappedCredentialsElement.AppendChild(usernameElement);

            var passwordElement = existingXmlData.Document.CreateElement("password");
            passwordElement.InnerText = Convert.ToString(Password, System.Globalization.CultureInfo.InvariantCulture);
            mappedCredentialsElement.AppendChild(passwordElement);

            // Only the element's markup is kept; it is not appended to the document.
            existingXmlData.Xml = mappedCredentialsElement.OuterXml;
            return existingXmlData;
        }
        #endregion
    }
}
