/*
 * Checks the parameter-mapping XML of a SharePoint create-folder activity. It adds a formatted
 * error naming the node to the caller's list for a missing site Id, relative folder URL or folder
 * name. After the base checks, it deserializes the XML into a parameters object and looks each
 * value up as a top-level parameter matched by exact name. When the XML is non-empty, it also sets
 * the node's MethodName, so validation changes the activity it checks.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Validations
{
   public class SharePointCreateFolderNodeValidator : CustomNodeValidator
   {
      #region Constructors
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="node"></param>
      /// <param name="process"></param>
      public SharePointCreateFolderNodeValidator(DotNetActivity node, ProcessSummary process)
         : base(node, process)
      {
      }
      #endregion

      #region ICustomNodeValidator Members
      /// <summary>
      /// Validates the fields of the SharePoint create folder activity.
      /// </summary>
      /// <param name="errorsList"></param>
      /// <param name="secureServerVariables"></param>
      /// <param name="caseVariables"></param>
      /// <param name="processVariables"></param>
      /// <param name="paramsMappingXML"></param>
      /// <param name="inputVariables"></param>
      public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables,
         VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
      {
         ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
         base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
         string errorText = String.Empty;
         // Find the SharePoint Site Id.
         if (!string.IsNullOrWhiteSpace(paramsMappingXML))
         {
            // Kept local, so nothing from this call is stored on the validator between calls.
            parameters parameterEntity = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
            // The reader has no external resolver and prohibits DTDs, so a DOCTYPE in the mapping
            // makes Deserialize throw.
            using (StringReader reader = new StringReader(paramsMappingXML))
            { XmlTextReader xmlReader = new XmlTextReader(reader); xmlReader.XmlResolver = null; xmlReader.DtdProcessing = DtdProcessing.Prohibit; parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader); }
            // Set on every non-empty validation before any check, so the node carries this method
            // name whether or not errors are found; with empty XML it is left unchanged.
            this.Node.MethodName = "CreateFolder2";
            // Here the Id is a direct member of the integrationSiteIdentity parameter;
            // SingleOrDefault throws if that name appears twice.
            var integrationSiteIdenity = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "integrationSiteIdentity"; });
            // A missing parameter yields null, which is reported the same way as an empty Id.
            Member integrationSiteId = integrationSiteIdenity == null ? null : integrationSiteIdenity.Member.SingleOrDefault((Member member) => { return member.Name == "Id"; });
            // Only a null or empty Id is reported; an Id made only of spaces passes this check.
            if (integrationSiteId == null || string.IsNullOrEmpty(integrationSiteId.Value))
            {
               errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHARE_POINT_ADD_ITEM_SITE_ID_REQUIRED), this.Node.Identity.Name);
               errorsList.Add(errorText);
            }
            Parameter relativeFolderUrl = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "relativeFolderUrl"; });
            // A null parameter, or a value that is null, empty or only whitespace, is reported;
            // the URL's format is not checked.
            if (relativeFolderUrl == null || string.IsNullOrEmpty(relativeFolderUrl.Value) || string.IsNullOrWhiteSpace(relativeFolderUrl.Value))
            {
               errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_ADD_ITEM_RELATIVE_FOLDER_URL_REQUIRED), this.Node.Identity.Name);
               errorsList.Add(errorText);
            }
            Parameter folderName = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "folderName"; });
            // The folder name follows the same rule: a missing, empty or all-whitespace value adds
            // an error.
            if (folderName == null || string.IsNullOrEmpty(folderName.Value) || string.IsNullOrWhiteSpace(folderName.Value))
            {
               errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_ADD_ITEM_FOLDER_NAME_REQUIRED), this.Node.Identity.Name);
               errorsList.Add(errorText);
            }
         }
      }
      #endregion
   }
}
