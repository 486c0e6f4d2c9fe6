/*
 * Merges an incoming document variable's instance id into the existing document variable value.
 * CheckForDocumentVariableInstanceId reduces the new value to an id, read from its XML or else
 * taken as the whole string. It then writes that id into the existing XML through
 * UpdateInstanceIdInDocumentVariable, or returns the id alone when there is no existing value.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Xml.XPath;

namespace DalsaTix.Core.Variables
{
    public class DocumentVariableProcessor
    {
        public string UpdateInstanceIdInDocumentVariable(string documentVariableXml, string instanceId)
        {
            // The unparsed input stays the result if the navigator or its value comes back null.
            var returnValue = documentVariableXml;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariableXml", documentVariableXml);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);

            var docVarData = new Common.Xml.XmlData(documentVariableXml);
            XPathNavigator xpn = docVarData.XmlDocument.CreateNavigator();
            if (xpn != null && xpn.Value != null)
            {
                // The descendant search picks the first InstanceId element anywhere in the
                // document; if there is none, the XML is still re-serialized below, unchanged.
                XPathNavigator xpnID = xpn.SelectSingleNode("//InstanceId");
                if (xpnID != null)
                    xpnID.SetValue(instanceId);
                returnValue = xpn.InnerXml;
            }

            return returnValue;
        }

        public string CheckForDocumentVariableInstanceId(VariableType variableType, object newVariableValue, object exitingVariableValue)
        {
            // Starts as the existing value cast to string, or null if it is not a string, and is
            // returned as is whenever a branch below is skipped.
            var docVarXml = exitingVariableValue as string;
            if (variableType == VariableType.Document)
            {
                if (newVariableValue != null)
                {
                    var borrowCompressedID = string.Empty;
                    var strNewDocVarValue = (string)VariableConverter.ConvertVariableValue(newVariableValue, VariableType.Document);
                    if (Common.Xml.XmlValidation.IsXml(strNewDocVarValue))
                        borrowCompressedID = Model.Variables.CaptureVariableProcessor.GetInstanceIdFromCaptureVariable(CaptureVariableType.InstanceId, strNewDocVarValue);
                    else
                        borrowCompressedID = strNewDocVarValue;

                    var reusedKey = (string)VariableConverter.ConvertVariableValue(exitingVariableValue, VariableType.Document);
                    // An empty id keeps the existing value. For example, a new value ABC that is
                    // not treated as XML, with existing XML holding an InstanceId element, returns
                    // that XML with the element's content set to ABC.
                    if (!string.IsNullOrEmpty(borrowCompressedID))
                    {
                        if (!string.IsNullOrEmpty(reusedKey))
                        {
                            docVarXml = UpdateInstanceIdInDocumentVariable(reusedKey, borrowCompressedID);
                            newVariableValue = docVarXml;
                        }
                        else
                        {
                            newVariableValue = borrowCompressedID;
                            docVarXml = borrowCompressedID;
                        }
                    }
                }
            }

            return docVarXml;
        }
    }
}
