/*
 * Rewrites legacy parameter-mapping XML for three integration operations (creating a folder,
 * adding a document and getting a document) into the current parameter-collection format. Each
 * public method reads the old XML through UpgradeConstants.DeserializeParameterXml, builds a new
 * ParameterCollection in a fixed order and writes it back through
 * UpgradeConstants.SerializeParameters, trimming the result. Every output starts with a session-id
 * parameter that the legacy entries do not supply, so legacy entry i usually ends up at new
 * position i+1. The Location of the integration site identity is filled by a lookup through
 * CustomNodesConverter.GetIntegrationSite, but only when the legacy site id is a plain string. The
 * two private AddMember overloads build the nested identity members.
 */
using DalsaTix.Common;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Common;
using DalsaTix.Scripting;
using Agility.Sdk.Model.Integration;
using DalsaTix.Integration.Model;
using DalsaTix.Core.Upgrade;

using System;
using System.Security.Cryptography;
using System.Transactions;

using System.Net.Mail;
using DalsaTix.Core.Model;
using member = DalsaTix.Core.Model.DotNetController.member;
using parameters = DalsaTix.Core.Model.DotNetController.parameters;

#region Upgrade2024SL1.10
namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// The class has no fields, so one instance can serve any number of calls, and each method
    /// depends only on its argument and the integration-site lookup.
    /// </summary>
    public class TrimNodesConvertor
    {
        /// <summary>
        /// Builds eight parameters from legacy entries param[0] through param[6]: sessionId,
        /// integrationSiteIdentity, relativePath, mainFolderTitle, folderTitle, recordType,
        /// documentFields and the return value. Legacy XML with fewer than seven entries makes the
        /// indexing below throw.
        /// </summary>
        public string GetCreateFolderParameterMappingsXml(string parameterXml)
        {
            // Legacy entries are read only by index, never by name, so their order in the XML
            // decides which value goes into which new parameter.
            parameters parameter = UpgradeConstants.DeserializeParameterXml(parameterXml);
            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            #region param[0].value
            DalsaTix.Core.Model.DotNet.Parameter sessionIdParam = new DalsaTix.Core.Model.DotNet.Parameter();
            sessionIdParam.Direction = "in";
            sessionIdParam.DataType = "System.String";
            sessionIdParam.Name = "sessionId";
            // The chained assignment gives Source, Value and Field the same constant, so the
            // session id is bound to the system session and takes nothing from the legacy XML.
            sessionIdParam.Source = sessionIdParam.Value = sessionIdParam.Field = "SPP_SYSTEM_SESSION_ID";
            sessionIdParam.Selection = false;
            parameterCollection.Add(sessionIdParam);
            #endregion

            #region param[1].value

            // The identity parameter carries no value of its own, because Source, Value and Field
            // are all empty. Its content lives entirely in the Id and Location members added
            // below.
            DalsaTix.Core.Model.DotNet.Parameter integrationSiteIdentity = new DalsaTix.Core.Model.DotNet.Parameter();
            integrationSiteIdentity.Name = "integrationSiteIdentity";
            integrationSiteIdentity.Direction = "in";
            integrationSiteIdentity.DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            integrationSiteIdentity.Source = integrationSiteIdentity.Value = integrationSiteIdentity.Field = string.Empty;
            integrationSiteIdentity.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            integrationSiteIdentity.Selection = false;

            DalsaTix.Core.Model.DotNet.Member memberId = new DalsaTix.Core.Model.DotNet.Member();
            memberId.Name = "Id";
            memberId.MemberType = "System.String";
            // Legacy param[0] holds the site id and is copied as an inline literal. Its legacy
            // source and field are not carried over.
            memberId.Value = parameter.param[0].value;
            memberId.Field = string.Empty;
            memberId.Source = "inline";
            integrationSiteIdentity.Member.Add(memberId);


            DalsaTix.Core.Model.DotNet.Member memberLocation = new DalsaTix.Core.Model.DotNet.Member();
            memberLocation.Name = "Location";
            memberLocation.MemberType = "System.String";

            var memberLocationValue = string.Empty;
            // Location is looked up only when the legacy site id was typed System.String, and
            // stays empty for any other data type. For example, an id "S1" of type System.String
            // whose site has Location "Archive" gives "Archive". An unknown id, or a site with an
            // empty location, gives the empty string.
            if (parameter.param[0].datatype == "System.String")
            {
                // The lookup receives a fresh identity that carries only the Id, taken from the
                // member built just above.
                var integrationSite = CustomNodesConverter.GetIntegrationSite(new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity { Id = memberId.Value });
                // Each check guards the dereference after it. A missing site, a missing identity
                // or an empty location all leave the empty default, so an unknown id does not
                // throw at this step.
                if (integrationSite != null && integrationSite.Identity != null && !string.IsNullOrEmpty(integrationSite.Identity.Location))
                {
                    memberLocationValue = integrationSite.Identity.Location;
                }
            }

            memberLocation.Field = string.Empty;
            memberLocation.Source = "inline";
            memberLocation.Value = memberLocationValue;
            integrationSiteIdentity.Member.Add(memberLocation);
            parameterCollection.Add(integrationSiteIdentity);

            #endregion
            #region param[2].value

            // From here on, legacy param[i] feeds the parameter in the region numbered i+1.
            // relativePath copies source, field and value unchanged, so a legacy binding to a
            // field stays a binding.
            DalsaTix.Core.Model.DotNet.Parameter relativePath = new DalsaTix.Core.Model.DotNet.Parameter();
            relativePath.Name = "relativePath";
            relativePath.DataType = "System.String";
            relativePath.Direction = "in";
            relativePath.Selection = false;
            relativePath.Source = parameter.param[1].source;
            relativePath.Field = parameter.param[1].field;
            relativePath.Value = parameter.param[1].value;
            parameterCollection.Add(relativePath);

            #endregion
            #region param[3].value
            DalsaTix.Core.Model.DotNet.Parameter mainFolderTitle = new DalsaTix.Core.Model.DotNet.Parameter();
            mainFolderTitle.Name = "mainFolderTitle";
            mainFolderTitle.DataType = "System.String";
            mainFolderTitle.Direction = "in";
            mainFolderTitle.Selection = false;
            mainFolderTitle.Source = parameter.param[2].source;
            mainFolderTitle.Field = parameter.param[2].field;
            mainFolderTitle.Value = parameter.param[2].value;
            parameterCollection.Add(mainFolderTitle);
            #endregion
            #region param[4].value
            DalsaTix.Core.Model.DotNet.Parameter folderTitle = new DalsaTix.Core.Model.DotNet.Parameter();
            folderTitle.Name = "folderTitle";
            folderTitle.DataType = "System.String";
            folderTitle.Direction = "in";
            folderTitle.Selection = false;
            folderTitle.Source = parameter.param[3].source;
            folderTitle.Field = parameter.param[3].field;
            folderTitle.Value = parameter.param[3].value;
            parameterCollection.Add(folderTitle);

            #endregion
            #region param[5].value

            // recordType is forced to an inline source and takes only the legacy value. Any legacy
            // source or field binding of param[4] is dropped, and Field is left unset.
            DalsaTix.Core.Model.DotNet.Parameter recordType = new DalsaTix.Core.Model.DotNet.Parameter();
            recordType.Name = "recordType";
            recordType.DataType = "System.String";
            recordType.Direction = "in";
            recordType.Selection = false;
            recordType.Source = "inline";
            recordType.Value = parameter.param[4].value;
            parameterCollection.Add(recordType);

            #endregion
            #region param[6].value
            // The DataType string names the SDK array type. Each element member below is instead
            // typed with the full name that typeof(...).ToString() gives for
            // DalsaTix.Core.Model.Integration.DocumentField.
            DalsaTix.Core.Model.DotNet.Parameter documentFields = new DalsaTix.Core.Model.DotNet.Parameter();
            documentFields.Name = "documentFields";
            documentFields.Direction = "in";
            documentFields.DataType = "Agility.Sdk.Model.Document.DocumentField[]";
            documentFields.Selection = false;

            DalsaTix.Core.Model.DotNet.MemberCollection documentFieldMemberCollection = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // A legacy entry without a member list gives an empty collection. The parameter is
            // still added, so the positions of the later parameters do not shift.
            if (parameter.param[5].member != null)
            {

                // Each legacy member must carry at least two member1 entries, [0] for the field
                // name and [1] for the field value; fewer makes the indexing throw.
                foreach (member childMember in parameter.param[5].member)
                {
                    DalsaTix.Core.Model.DotNet.Member documentFieldMember = new DalsaTix.Core.Model.DotNet.Member();
                    DalsaTix.Core.Model.DotNet.Member subMember = new DalsaTix.Core.Model.DotNet.Member();
                    DalsaTix.Core.Model.DotNet.Member subMember2 = new DalsaTix.Core.Model.DotNet.Member();
                    // The wrapper member has no name, value, field or source of its own. Only its
                    // two sub-members carry data.
                    documentFieldMember.MemberType = typeof(DalsaTix.Core.Model.Integration.DocumentField).ToString();
                    documentFieldMember.Value = documentFieldMember.Field = documentFieldMember.Source = string.Empty;
                    documentFieldMember.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();

                    subMember.Name = "Name";
                    subMember.MemberType = "System.String";
                    subMember.Source = "inline";
                    // The field name is always written as an inline literal, while the Value
                    // sub-member keeps its legacy source and field. For example, member1[0].value
                    // "Title" plus member1[1] bound to field "DocTitle" gives Name = "Title"
                    // (inline) and Value bound to "DocTitle".
                    subMember.Value = childMember.member1[0].value;


                    subMember2.Name = "Value";
                    subMember2.MemberType = "System.Object";
                    subMember2.Source = childMember.member1[1].source;
                    subMember2.Field = childMember.member1[1].field;
                    subMember2.Value = childMember.member1[1].value;


                    // Name is added before Value, and this is the order the two sub-members take
                    // in the serialized output.
                    documentFieldMember.SubMember.Add(subMember);
                    documentFieldMember.SubMember.Add(subMember2);
                    documentFieldMemberCollection.Add(documentFieldMember);
                }
            }

            documentFields.Member = documentFieldMemberCollection;
            parameterCollection.Add(documentFields);

            #endregion
            #region param[7].value
            // The return value takes legacy param[6], the highest index this method reads, with
            // its binding intact. The "ret" direction marks it as the output rather than an input.
            DalsaTix.Core.Model.DotNet.Parameter output = new DalsaTix.Core.Model.DotNet.Parameter();
            output.Name = "Return Value";
            output.Direction = "ret";
            output.DataType = "System.String";
            output.Selection = false;
            output.Source = parameter.param[6].source;
            output.Field = parameter.param[6].field;
            output.Value = parameter.param[6].value;
            parameterCollection.Add(output);
            #endregion
            // Trim drops leading and trailing whitespace from the serialized text before it is
            // returned.
            return UpgradeConstants.SerializeParameters(parameterCollection).Trim();
        }

        /// <summary>
        /// Builds ten parameters from legacy entries param[0] through param[8], so at least nine
        /// legacy entries are needed. Unlike the create-folder mapping, the site identity gets four
        /// members, in the order AddInId, Category, Id, Location.
        /// </summary>
        public string GetAddDocumentParameterMappingsXml(string parameterXml)
        {
            // Index use matches the create-folder method up to param[3]. After that, this method
            // inserts filePath and declareAsRecord, so the later legacy indexes differ between the
            // two methods.
            parameters parameter = UpgradeConstants.DeserializeParameterXml(parameterXml);
            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            #region param[0].value
            DalsaTix.Core.Model.DotNet.Parameter sessionIdParam = new DalsaTix.Core.Model.DotNet.Parameter();
            sessionIdParam.Direction = "in";
            sessionIdParam.DataType = "System.String";
            sessionIdParam.Name = "sessionId";
            sessionIdParam.Source = sessionIdParam.Value = sessionIdParam.Field = "SPP_SYSTEM_SESSION_ID";
            sessionIdParam.Selection = false;
            parameterCollection.Add(sessionIdParam);
            #endregion

            #region param[1].value

            DalsaTix.Core.Model.DotNet.Parameter integrationSiteIdentity = new DalsaTix.Core.Model.DotNet.Parameter();
            integrationSiteIdentity.Name = "integrationSiteIdentity";
            integrationSiteIdentity.Direction = "in";
            integrationSiteIdentity.DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            integrationSiteIdentity.Source = integrationSiteIdentity.Value = integrationSiteIdentity.Field = string.Empty;
            integrationSiteIdentity.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            integrationSiteIdentity.Selection = false;

            // Member AddInId
            var addInIdMember = AddMember("AddInId", "Agility.Sdk.Model.Integration.IntegrationAddInIdentity");
            addInIdMember.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // AddInId carries no value itself. Its single Id sub-member is a fixed inline literal,
            // the same one GetGetDocumentParameterMappingsXml writes.
            addInIdMember.SubMember.Add(AddMember("Id", "System.String", "9CABF9D14886442488EC9359570F0034", string.Empty, "inline"));
            integrationSiteIdentity.Member.Add(addInIdMember);

            // Member Category
            var categoryMember = AddMember("Category", "Agility.Sdk.Model.Categories.CategoryIdentity");
            categoryMember.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // The Category member works like AddInId: a valueless container whose one Id
            // sub-member is a fixed inline literal, shared with the get-document mapping.
            categoryMember.SubMember.Add(AddMember("Id", "System.String", "201F370CA5164F76ADDD8EEEFF666AF7", string.Empty, "inline"));
            integrationSiteIdentity.Member.Add(categoryMember);

            //Member Id
            integrationSiteIdentity.Member.Add(AddMember("Id", "System.String", parameter.param[0].value, string.Empty, "inline"));

            //Member Location
            DalsaTix.Core.Model.DotNet.Member location = new DalsaTix.Core.Model.DotNet.Member();
            location.Name = "Location";
            location.MemberType = "System.String";

            var memberLocationValue = string.Empty;
            // The Location rule is the same as in the create-folder mapping. It is looked up only
            // for a string-typed legacy site id, and otherwise stays empty.
            if (parameter.param[0].datatype == "System.String")
            {
                // The lookup id is read from param[0] directly. This is the same string that the
                // Id member above received.
                var integrationSite = CustomNodesConverter.GetIntegrationSite(new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity { Id = parameter.param[0].value });
                if (integrationSite != null && integrationSite.Identity != null && !string.IsNullOrEmpty(integrationSite.Identity.Location))
                {
                    memberLocationValue = integrationSite.Identity.Location;
                }
            }

            location.Field = string.Empty;
            location.Source = "inline";
            location.Value = memberLocationValue;
            integrationSiteIdentity.Member.Add(location);

            parameterCollection.Add(integrationSiteIdentity);

            #endregion
            #region param[2].value
            DalsaTix.Core.Model.DotNet.Parameter relativePath = new DalsaTix.Core.Model.DotNet.Parameter();
            relativePath.Name = "relativePath";
            relativePath.DataType = "System.String";
            relativePath.Direction = "in";
            relativePath.Selection = false;
            relativePath.Source = parameter.param[1].source;
            relativePath.Field = parameter.param[1].field;
            relativePath.Value = parameter.param[1].value;
            parameterCollection.Add(relativePath);

            #endregion
            #region param[3].value
            DalsaTix.Core.Model.DotNet.Parameter folderTitle = new DalsaTix.Core.Model.DotNet.Parameter();
            folderTitle.Name = "folderTitle";
            folderTitle.DataType = "System.String";
            folderTitle.Direction = "in";
            folderTitle.Selection = false;
            folderTitle.Source = parameter.param[2].source;
            folderTitle.Field = parameter.param[2].field;
            folderTitle.Value = parameter.param[2].value;
            parameterCollection.Add(folderTitle);

            #endregion
            #region param[4].value

            // filePath keeps the legacy source, field and value of param[3], so a path bound to a
            // field is still resolved from that field.
            DalsaTix.Core.Model.DotNet.Parameter filePath = new DalsaTix.Core.Model.DotNet.Parameter();
            filePath.Name = "filePath";
            filePath.DataType = "System.String";
            filePath.Direction = "in";
            filePath.Selection = false;
            filePath.Source = parameter.param[3].source;
            filePath.Field = parameter.param[3].field;
            filePath.Value = parameter.param[3].value;
            parameterCollection.Add(filePath);

            #endregion
            #region param[5].value
            DalsaTix.Core.Model.DotNet.Parameter documentTitle = new DalsaTix.Core.Model.DotNet.Parameter();
            documentTitle.Name = "documentTitle";
            documentTitle.DataType = "System.String";
            documentTitle.Direction = "in";
            documentTitle.Selection = false;
            documentTitle.Source = parameter.param[4].source;
            documentTitle.Field = parameter.param[4].field;
            documentTitle.Value = parameter.param[4].value;
            parameterCollection.Add(documentTitle);

            #endregion
            #region param[6].value
            // declareAsRecord is declared Boolean but takes legacy param[5].value as an inline
            // string, copied without parsing. Like recordType, it drops any legacy binding.
            DalsaTix.Core.Model.DotNet.Parameter declareAsRecord = new DalsaTix.Core.Model.DotNet.Parameter();
            declareAsRecord.Name = "declareAsRecord";
            declareAsRecord.DataType = "System.Boolean";
            declareAsRecord.Direction = "in";
            declareAsRecord.Selection = false;
            declareAsRecord.Source = "inline";
            declareAsRecord.Value = parameter.param[5].value;
            parameterCollection.Add(declareAsRecord);

            #endregion
            #region param[7].value
            DalsaTix.Core.Model.DotNet.Parameter recordType = new DalsaTix.Core.Model.DotNet.Parameter();
            recordType.Name = "recordType";
            recordType.DataType = "System.String";
            recordType.Direction = "in";
            recordType.Selection = false;
            recordType.Source = "inline";
            recordType.Value = parameter.param[6].value;
            parameterCollection.Add(recordType);

            #endregion
            #region param[8].value
            // Document fields come from legacy param[7] and are converted member by member,
            // exactly as in the create-folder mapping: an inline Name plus a Value that keeps its
            // binding.
            DalsaTix.Core.Model.DotNet.Parameter documentFields = new DalsaTix.Core.Model.DotNet.Parameter();
            documentFields.Name = "documentFields";
            documentFields.Direction = "in";
            documentFields.DataType = "Agility.Sdk.Model.Document.DocumentField[]";
            documentFields.Selection = false;

            DalsaTix.Core.Model.DotNet.MemberCollection documentFieldMemberCollection = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // A null member list again yields an empty documentFields parameter, so the return
            // value still lands in the last position.
            if (parameter.param[7].member != null)
            {
                foreach (member childMember in parameter.param[7].member)
                {
                    DalsaTix.Core.Model.DotNet.Member documentFieldMember = new DalsaTix.Core.Model.DotNet.Member();
                    DalsaTix.Core.Model.DotNet.Member subMember = new DalsaTix.Core.Model.DotNet.Member();
                    DalsaTix.Core.Model.DotNet.Member subMember2 = new DalsaTix.Core.Model.DotNet.Member();
                    documentFieldMember.MemberType = typeof(DalsaTix.Core.Model.Integration.DocumentField).ToString();
                    documentFieldMember.Value = documentFieldMember.Field = documentFieldMember.Source = string.Empty;
                    documentFieldMember.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();

                    subMember.Name = "Name";
                    subMember.MemberType = "System.String";
                    subMember.Source = "inline";
                    subMember.Value = childMember.member1[0].value;


                    subMember2.Name = "Value";
                    subMember2.MemberType = "System.Object";
                    subMember2.Source = childMember.member1[1].source;
                    subMember2.Field = childMember.member1[1].field;
                    subMember2.Value = childMember.member1[1].value;


                    documentFieldMember.SubMember.Add(subMember);
                    documentFieldMember.SubMember.Add(subMember2);
                    documentFieldMemberCollection.Add(documentFieldMember);
                }
            }

            documentFields.Member = documentFieldMemberCollection;
            parameterCollection.Add(documentFields);

            #endregion
            #region param[9].value
            // The return value reads param[8], the highest index used here, and this is what sets
            // the nine-entry minimum for this method.
            DalsaTix.Core.Model.DotNet.Parameter output = new DalsaTix.Core.Model.DotNet.Parameter();
            output.Name = "Return Value";
            output.Direction = "ret";
            output.DataType = "System.String";
            output.Selection = false;
            output.Source = parameter.param[8].source;
            output.Field = parameter.param[8].field;
            output.Value = parameter.param[8].value;
            parameterCollection.Add(output);
            #endregion
            // As in the other methods, the collection is serialized in the order the parameters
            // were added, and then trimmed.
            return UpgradeConstants.SerializeParameters(parameterCollection).Trim();
        }

        /// <summary>
        /// Builds nine parameters from legacy entries param[0] through param[6], so at least seven
        /// legacy entries are needed. The site identity gets the same four members as in the
        /// add-document mapping. There is no document-field parameter and no return-value
        /// parameter.
        /// </summary>
        public string GetGetDocumentParameterMappingsXml(string parameterXml)
        {
            // Legacy order here is site id, relative path, folder title, document title, checkout
            // location, checkout flag and record number. Each one moves one position later in the
            // output.
            parameters parameter = UpgradeConstants.DeserializeParameterXml(parameterXml);
            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            #region param[0].value
            DalsaTix.Core.Model.DotNet.Parameter sessionIdParam = new DalsaTix.Core.Model.DotNet.Parameter();
            sessionIdParam.Direction = "in";
            sessionIdParam.DataType = "System.String";
            sessionIdParam.Name = "sessionId";
            sessionIdParam.Source = sessionIdParam.Value = sessionIdParam.Field = "SPP_SYSTEM_SESSION_ID";
            sessionIdParam.Selection = false;
            parameterCollection.Add(sessionIdParam);
            #endregion

            #region param[1].value

            DalsaTix.Core.Model.DotNet.Parameter integrationSiteIdentity = new DalsaTix.Core.Model.DotNet.Parameter();
            integrationSiteIdentity.Name = "integrationSiteIdentity";
            integrationSiteIdentity.Direction = "in";
            integrationSiteIdentity.DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            integrationSiteIdentity.Source = integrationSiteIdentity.Value = integrationSiteIdentity.Field = string.Empty;
            integrationSiteIdentity.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            integrationSiteIdentity.Selection = false;

            // Member AddInId
            var addInIdMember = AddMember("AddInId", "Agility.Sdk.Model.Integration.IntegrationAddInIdentity");
            addInIdMember.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // These are the same fixed AddInId and Category literals as in the add-document
            // mapping. Changing one without the other would make the two operations refer to
            // different add-ins or categories.
            addInIdMember.SubMember.Add(AddMember("Id", "System.String", "9CABF9D14886442488EC9359570F0034", string.Empty, "inline"));
            integrationSiteIdentity.Member.Add(addInIdMember);

            // Member Category
            var categoryMember = AddMember("Category", "Agility.Sdk.Model.Categories.CategoryIdentity");
            categoryMember.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            categoryMember.SubMember.Add(AddMember("Id", "System.String", "201F370CA5164F76ADDD8EEEFF666AF7", string.Empty, "inline"));
            integrationSiteIdentity.Member.Add(categoryMember);

            //Member Id
            integrationSiteIdentity.Member.Add(AddMember("Id", "System.String", parameter.param[0].value, string.Empty, "inline"));

            //Member Location
            DalsaTix.Core.Model.DotNet.Member location = new DalsaTix.Core.Model.DotNet.Member();
            location.Name = "Location";
            location.MemberType = "System.String";
            var memberLocationValue = string.Empty;
            // Location is again resolved only for a string-typed legacy site id. Any other data
            // type leaves it empty.
            if (parameter.param[0].datatype == "System.String")
            {
                var integrationSite = CustomNodesConverter.GetIntegrationSite(new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity { Id = parameter.param[0].value });
                if (integrationSite != null && integrationSite.Identity != null && !string.IsNullOrEmpty(integrationSite.Identity.Location))
                {
                    memberLocationValue = integrationSite.Identity.Location;
                }
            }

            location.Field = string.Empty;
            location.Source = "inline";
            location.Value = memberLocationValue;
            integrationSiteIdentity.Member.Add(location);

            parameterCollection.Add(integrationSiteIdentity);

            #endregion
            #region param[2].value
            DalsaTix.Core.Model.DotNet.Parameter relativePath = new DalsaTix.Core.Model.DotNet.Parameter();
            relativePath.Name = "relativePath";
            relativePath.DataType = "System.String";
            relativePath.Direction = "in";
            relativePath.Selection = false;
            relativePath.Source = parameter.param[1].source;
            relativePath.Field = parameter.param[1].field;
            relativePath.Value = parameter.param[1].value;
            parameterCollection.Add(relativePath);

            #endregion
            #region param[3].value
            DalsaTix.Core.Model.DotNet.Parameter folderTitle = new DalsaTix.Core.Model.DotNet.Parameter();
            folderTitle.Name = "folderTitle";
            folderTitle.DataType = "System.String";
            folderTitle.Direction = "in";
            folderTitle.Selection = false;
            folderTitle.Source = parameter.param[2].source;
            folderTitle.Field = parameter.param[2].field;
            folderTitle.Value = parameter.param[2].value;
            parameterCollection.Add(folderTitle);

            #endregion
            #region param[4].value

            DalsaTix.Core.Model.DotNet.Parameter documentTitle = new DalsaTix.Core.Model.DotNet.Parameter();
            documentTitle.Name = "documentTitle";
            documentTitle.DataType = "System.String";
            documentTitle.Direction = "in";
            documentTitle.Selection = false;
            documentTitle.Source = parameter.param[3].source;
            documentTitle.Field = parameter.param[3].field;
            documentTitle.Value = parameter.param[3].value;
            parameterCollection.Add(documentTitle);

            #endregion
            #region param[5].value
            // checkoutLocation keeps the legacy binding of param[4], so a location bound to a
            // field still resolves at run time.
            DalsaTix.Core.Model.DotNet.Parameter checkoutLocation = new DalsaTix.Core.Model.DotNet.Parameter();
            checkoutLocation.Name = "checkoutLocation";
            checkoutLocation.DataType = "System.String";
            checkoutLocation.Direction = "in";
            checkoutLocation.Selection = false;
            checkoutLocation.Source = parameter.param[4].source;
            checkoutLocation.Field = parameter.param[4].field;
            checkoutLocation.Value = parameter.param[4].value;
            parameterCollection.Add(checkoutLocation);

            #endregion
            #region param[6].value
            // isCheckout is declared Boolean and takes legacy param[5].value as an inline string,
            // without parsing. Unlike recordType and declareAsRecord, it sets Field to empty
            // explicitly.
            DalsaTix.Core.Model.DotNet.Parameter isCheckout = new DalsaTix.Core.Model.DotNet.Parameter();
            isCheckout.Name = "isCheckout";
            isCheckout.DataType = "System.Boolean";
            isCheckout.Direction = "in";
            isCheckout.Selection = false;
            isCheckout.Source = "inline";
            isCheckout.Field = string.Empty;
            isCheckout.Value = parameter.param[5].value;
            parameterCollection.Add(isCheckout);

            #endregion
            #region param[7].value
            // recordNumber is the last entry and keeps the binding of legacy param[6]. It is an
            // input ("in"), so no parameter in this mapping carries the "ret" direction.
            DalsaTix.Core.Model.DotNet.Parameter recordNumber = new DalsaTix.Core.Model.DotNet.Parameter();
            recordNumber.Name = "recordNumber";
            recordNumber.Direction = "in";
            recordNumber.DataType = "System.String";
            recordNumber.Selection = false;
            recordNumber.Source = parameter.param[6].source;
            recordNumber.Field = parameter.param[6].field;
            recordNumber.Value = parameter.param[6].value;
            parameterCollection.Add(recordNumber);
            #endregion
            return UpgradeConstants.SerializeParameters(parameterCollection).Trim();
        }

        /// <summary>
        /// Builds a container member with empty Field, Value and Source and with Selection false.
        /// SubMember is left unset, so callers assign a new MemberCollection before adding
        /// children.
        /// </summary>
        private DalsaTix.Core.Model.DotNet.Member AddMember(string name, string memberType)
        {
            DalsaTix.Core.Model.DotNet.Member member = new DalsaTix.Core.Model.DotNet.Member()
            {
                Name = name,
                MemberType = memberType,
                Field = string.Empty,
                Value = string.Empty,
                Source = string.Empty,
                Selection = false
            };
            return member;
        }

        /// <summary>
        /// Copies the given strings as they are, with no null or empty checks, and does not set
        /// Selection or SubMember. Both keep whatever the Member type starts with.
        /// </summary>
        private DalsaTix.Core.Model.DotNet.Member AddMember(string name, string memberType, string value, string field, string source)
        {
            DalsaTix.Core.Model.DotNet.Member member = new DalsaTix.Core.Model.DotNet.Member()
            {
                Name = name,
                MemberType = memberType,
                Value = value,
                Field = field,
                Source = source,
            };
            return member;
        }
    }
}
#endregion
