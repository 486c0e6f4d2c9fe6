/*
 * Checks the parameter-mapping XML of a SharePoint create-site activity. It adds a formatted error
 * naming the node to the caller's list for each missing site Id, web URL or title. After the base
 * checks, it deserializes the XML into a parameters object and reads the site Id through the
 * nested path integrationSite > Identity > Id. It reads webUrl and title as top-level parameters
 * matched by exact name. Empty or whitespace XML skips all of these checks.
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
   public class SharePointCreateSiteNodeValidator : CustomNodeValidator
   {
      public SharePointCreateSiteNodeValidator(DotNetActivity node, ProcessSummary process)
         : base(node, process)
      {
      }
      #region ICustomNodeValidator Members
      /// <summary>
      /// above method is part of the CustomActivityValidator class and is used to validate the fields of shareppoint create site 
      /// manual activity.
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
            parameters parameterEntity = null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
            // The reader has no external resolver and prohibits DTDs, so a DOCTYPE in the mapping
            // makes Deserialize throw.
            using (StringReader reader = new StringReader(paramsMappingXML))
            { XmlTextReader xmlReader = new XmlTextReader(reader); xmlReader.XmlResolver = null; xmlReader.DtdProcessing = DtdProcessing.Prohibit; parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader); }

            // SingleOrDefault returns null when no parameter matches and throws
            // InvalidOperationException if the name appears more than once.
            var integrationSiteIdenity = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "integrationSite"; });
            Member integrationSite = integrationSiteIdenity?.Member.SingleOrDefault((Member member) => { return member.Name == "Identity"; });
            // A missing integrationSite, Identity or Id at any level leaves this null through the
            // ?. chain.
            Member integrationSiteId = integrationSite?.SubMember.SingleOrDefault((Member subMember) => { return subMember.Name == "Id"; });
            // Only a null or empty Id is reported; an Id made only of spaces passes.
            if (integrationSiteId == null || string.IsNullOrEmpty(integrationSiteId.Value))
            {
               // Uses the same site-Id error code as the add-item and create-folder validators, so
               // the message text is shared.
               errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHARE_POINT_ADD_ITEM_SITE_ID_REQUIRED), this.Node.Identity.Name);
               errorsList.Add(errorText);
            }
            Parameter webUrl = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "webUrl"; });
            // A null parameter, or a value that is null, empty or only whitespace, adds the web
            // URL error; the URL's format is not checked.
            if (webUrl == null || string.IsNullOrWhiteSpace(webUrl.Value) || string.IsNullOrEmpty(webUrl.Value))
            {
               errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_SITE_WEBURL_REQUIRED), this.Node.Identity.Name);
               errorsList.Add(errorText);
            }
            Parameter title = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "title"; });
            // The title follows the same rule: a missing, empty or all-whitespace value adds an
            // error.
            if (title == null || string.IsNullOrEmpty(title.Value) || string.IsNullOrWhiteSpace(title.Value))
            {
               errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_SITE_TITLE_REQUIRED), this.Node.Identity.Name);
               errorsList.Add(errorText);
            }
         }
      }
      #endregion
   }
}
