namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// XmlVariable.
    /// </summary>
    [DataContract()]
    public class XmlVariable : Variable
    {
        #region Public Methods

        /// <summary>
        /// Update XML variable contents.
        /// </summary>
        /// <param name="newVariable">Type Variable newVariable.</param>
        /// <param name="existingVariableValue">Type string existingVariableValue.</param>
        public static void UpdateXMLVariableContents(Variable newVariable, string existingVariableValue)
        {
            ArgumentValidator.ValidateForNotNull("newVariable", newVariable);
            XmlData existingVar = null;

            try
            {
                existingVar = new XmlData(newVariable.Value.ToString());
            }
            catch (System.Xml.XmlException)
            {
                // Catch error to see if the XML is Valid, if it is not valid re throw the error
                if (newVariable.VariableType != VariableType.Entity && !string.IsNullOrEmpty(newVariable.Value.ToString()))
                {
                    throw;
                }
            }
            catch (UserException)
            {
                throw;
            }
            catch (Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.EmptyXMLSource, null, new object[] { newVariable.Identity.Name });
            }

            if (existingVar != null && !string.IsNullOrEmpty(existingVariableValue) && !existingVariableValue.Contains("<") && newVariable.VariableType != VariableType.DataBackbone)
            {
                existingVar.Document.Save(existingVariableValue);
            }
        }

        /// <summary>
        /// Convert From XML
        /// </summary>
        /// <param name="xmlData">Type XmlData XML data.</param>
        /// <param name="converterFilter">Converter filter.</param>
        /// <returns>Object as a result of the conversion.</returns>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            return base.ConvertFromXml(xmlData, converterFilter);
        }

        /// <summary>
        /// Converts the XML from to type.
        /// </summary>
        /// <param name="existingXmlData">Type XmlData existing XML data.</param>
        /// <param name="options">Type Object options.</param>
        /// <returns>Type XmlData as a result of the conversion.</returns>
        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            base.ConvertToXml(existingXmlData, options);

            return existingXmlData;
        }

        /// <summary>
        /// Save To Repository.
        /// </summary>
        public override void SaveToRepository()
        {
            base.SaveToRepository();
        }
        #endregion
    }
}
