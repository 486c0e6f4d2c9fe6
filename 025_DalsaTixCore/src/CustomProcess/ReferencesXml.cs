namespace DalsaTix.Core.CustomProcess
{
    using System.Xml;

    using Agility.Common.Validation;

    /// <summary>
    /// Assembles the MapXML document fragment for a process map.
    /// </summary>    
    public class ReferencesXml
    {
        #region Public Methods
        /// <summary>
        /// Returns the MapXML document fragment for a process map.
        /// </summary>
        /// <param name="xmlMainDoc">Main xml document to which the returned fragment will be added.</param>
        /// <returns>The mapXML document fragment describing the specified map.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc)
        {
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);

            // The element is always returned empty and has not yet been added to the document.
            XmlElement referencesTag = xmlMainDoc.CreateElement("references");

            return referencesTag;
        }
        #endregion Public Methods
    }
}
