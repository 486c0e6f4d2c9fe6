/*
 * Checks that a document-state activity node names what it acts on: either a
 * documentIdentityCollection parameter with members or a folderIdentity parameter with members.
 * After the base validator runs, a non-blank mapping is deserialized with DTDs prohibited. The
 * collection is examined first, and the folder only when the collection is absent or has no
 * members. A single message is added when neither source has any members.
 */
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.ErrorHandling;
using System.Linq;

namespace DalsaTix.Core.Model.Validations
{
    public class DocumentStateActivityValidator : CustomNodeValidator
    {
        public DocumentStateActivityValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // Rejects a null list before the base validator or the check below can add to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                // At most one flag becomes true, because the folder is examined only when the
                // collection is not set.
                bool idCollectionSet = false;
                bool folderIdentitySet = false;

                parameters paramCollection = null;
                var xmlSerializer = new XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader xmlReader = new XmlTextReader(stringReader);
                    // With Prohibit, the reader throws an XmlException on any DTD in the mapping.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    paramCollection = (parameters)xmlSerializer.Deserialize(xmlReader);
                }

                // FirstOrDefault tolerates duplicate parameter names and takes the first match,
                // where SingleOrDefault would throw.
                var idCollectionParam = paramCollection.param.FirstOrDefault(param => param.Name == "documentIdentityCollection");

                // A parameter counts as set only when it has at least one member. Its own Value is
                // not examined.
                if (idCollectionParam != null && idCollectionParam.Member != null && idCollectionParam.Member.Count > 0)
                {
                    idCollectionSet = true;
                }
                else
                {
                    var folderIdentityParam = paramCollection.param.FirstOrDefault(param => param.Name == "folderIdentity");
                    if (folderIdentityParam != null && folderIdentityParam.Member != null && folderIdentityParam.Member.Count > 0)
                    {
                        folderIdentitySet = true;
                    }
                }

                // For example, an empty collection with a one-member folderIdentity passes, while
                // both parameters being absent adds one message.
                if (!idCollectionSet && !folderIdentitySet)
                {
                    // The node name is passed to GetErrorString directly here, not through
                    // string.Format.
                    string errorText = ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingFields_DocumentState, this.Node.Identity.Name);
                    errorsList.Add(errorText);
                }
            }
        }
    }
}
