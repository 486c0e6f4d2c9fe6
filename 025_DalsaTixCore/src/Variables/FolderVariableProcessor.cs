/*
 * Merges an incoming folder variable's identity into the existing folder variable value.
 * CheckForFolderVariableInstanceId acts only for Folder variables with a non-null new value, which
 * it reduces to an id read from its XML folder identity or else taken as the whole string.
 * UpdateInstanceIdInFolderVariable then writes the id into the existing XML's InstanceId element,
 * or the id alone is returned when there is no existing value.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;

namespace DalsaTix.Core.Variables
{
    public class FolderVariableProcessor
    {
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string UpdateInstanceIdInFolderVariable(string documentVariableXml, string instanceId)
        {
            // The unparsed input stays the result if the navigator or its value comes back null.
            var returnValue = documentVariableXml;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentVariableXml", documentVariableXml);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);

            var docVarData = new Common.Xml.XmlData(documentVariableXml);
            XPathNavigator xpn = docVarData.XmlDocument.CreateNavigator();
            if (xpn != null && xpn.Value != null)
            {
                // Only the first InstanceId element in document order is changed; without one, the
                // re-serialized XML comes back with no edits.
                XPathNavigator xpnID = xpn.SelectSingleNode("//InstanceId");
                if (xpnID != null)
                    xpnID.SetValue(instanceId);
                // InnerXml on the root navigator serializes the whole edited document, not only
                // the InstanceId node.
                returnValue = xpn.InnerXml;
            }

            return returnValue;
        }

        public string CheckForFolderVariableInstanceId(VariableType variableType, object newVariableValue, object exitingVariableValue)
        {
            // Starts as the existing value cast to string, or null for a non-string, and is
            // returned as is when the type is not Folder, the new value is null or no id is found.
            string folderVarXml = exitingVariableValue as string;

            if (variableType == VariableType.Folder)
            {
                if (newVariableValue != null)
                {
                    var borrowCompressedID = string.Empty;
                    var strNewFolderVarValue = (string)VariableConverter.ConvertVariableValue(newVariableValue, VariableType.Folder);

                    // XML input yields the folder identity through
                    // CaptureVariableType.FolderIdentity; any other string is used directly as the
                    // id.
                    if (Common.Xml.XmlValidation.IsXml(strNewFolderVarValue))
                        borrowCompressedID = Model.Variables.CaptureVariableProcessor.GetInstanceIdFromCaptureVariable(CaptureVariableType.FolderIdentity, strNewFolderVarValue);
                    else
                        borrowCompressedID = strNewFolderVarValue;

                    var reusedKey = (string)VariableConverter.ConvertVariableValue(exitingVariableValue, VariableType.Folder);

                    if (!string.IsNullOrEmpty(borrowCompressedID))
                    {
                        // With existing XML holding an InstanceId element and an extracted id F1,
                        // the result is that XML with the element's content set to F1; with an
                        // empty existing value, the result is just F1.
                        if (!string.IsNullOrEmpty(reusedKey))
                        {
                            folderVarXml = UpdateInstanceIdInFolderVariable(reusedKey, borrowCompressedID);
                            newVariableValue = folderVarXml;
                        }
                        else
                        {
                            newVariableValue = borrowCompressedID;
                            folderVarXml = borrowCompressedID;
                        }
                    }
                }
            }

            return folderVarXml;
        }
    }
}
