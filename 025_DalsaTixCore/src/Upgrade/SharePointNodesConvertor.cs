/*
 * Converts saved parameter XML for seven site, folder and document operations into a fresh
 * parameter collection and returns it serialized as trimmed text. Each public method deserializes
 * its input with UpgradeConstants.DeserializeParameterXml and reads the resulting param array by
 * fixed position, so the entry order of the saved XML decides what each value means. All methods
 * except the folder one first resolve a stored integration site from a location, then build the
 * site parameter from that site's identity, settings and status. The methods share no fields and
 * each creates its own reader and collection, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Upgrade;
using member = DalsaTix.Core.Model.DotNetController.member;
using parameters = DalsaTix.Core.Model.DotNetController.parameters;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// Class SharePointNodesConvertor.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
    public class SharePointNodesConvertor
    {
        /// <summary>
        /// Gets the CreateSiteNode parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetCreateSiteNodeParameterMappingsXml(string parameterXml)
        {
            // Every later read indexes this array by fixed position: entry 0 is the web service
            // URL, 1 the site location, 2 to 4 the web URL, title and description, 5 the template,
            // 6 and 7 two booleans, and 8 to 10 are optional. An input with fewer than eight
            // entries makes one of the unguarded reads below index past the end and throw.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            // The reader is used only for the single location lookup below; nothing else in this
            // method touches it.
            IntegrationReader reader = new IntegrationReader();

            // The lookup key pairs the fixed add-in id string with a location; only the location
            // varies per call, and here it is the value of saved entry 1.
            var id = new IntegrationSiteIdentity();
            id.AddInId = new IntegrationAddInIdentity() { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            id.Location = result.param[1].value;
            // The lookup result replaces id. It can come back null or with an empty Id, and the
            // check below treats both cases the same way.
            id = reader.GetIntegrationSiteIdUsingLocation(id);
            // The default-constructed site stays in use when the lookup finds nothing, so the Id
            // member below is then filled from this default object instead of a stored site.
            IntegrationSite integrationSite = new IntegrationSite();
            if (id != null && !string.IsNullOrEmpty(id.Id))
            {
                // Only a lookup that produced a non-empty Id leads to loading the full stored
                // site.
                integrationSite = CustomNodesConverter.GetIntegrationSite(id);
            }

            // Parameters are serialized in the order of the Add calls at the end of the method,
            // not in the order they are built or numbered.
            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            // The session parameter is not read from the saved XML; the same constant string is
            // written into Value, Source and Field, in every method here.
            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            // The site parameter is a container: its own Source and Field are empty and its
            // content lives in the Member collection filled below.
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSite";
            param2.Source = param2.Field = string.Empty;
            param2.Name = "integrationSite";
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            // Identity is itself a container whose values are empty; its Id and Location are
            // carried as sub-members.
            var memberParam21 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam21.Name = "Identity";
            memberParam21.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            memberParam21.Value = memberParam21.Source = memberParam21.Field = string.Empty;
            memberParam21.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection(); //identity submember
            memberParam21.Selection = false;

            var memberParam211 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam211.Name = "Id";
            memberParam211.MemberType = "System.String";
            // The site Id comes from the looked-up site, so the converted mapping points at the
            // site stored for this location rather than at any id in the saved XML.
            memberParam211.Value = integrationSite.Identity.Id;
            memberParam211.Field = string.Empty;
            memberParam211.Source = "inline";

            memberParam21.SubMember.Add(memberParam211);
            var memberParam212 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam212.Name = "Location";
            memberParam212.MemberType = "System.String";
            // Location is taken straight from saved entry 1, the same value used as the lookup
            // key, instead of from the loaded site as the other site-based methods do.
            memberParam212.Value = result.param[1].value;
            memberParam212.Field = string.Empty;
            memberParam212.Source = "inline";

            memberParam21.SubMember.Add(memberParam212);
            var memberParam22 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam22.Name = "WebServiceUrl";
            memberParam22.MemberType = "System.String";
            // WebServiceUrl is read from saved entry 0, not from the looked-up site.
            memberParam22.Value = result.param[0].value;
            memberParam22.Source = "inline";
            memberParam22.Field = string.Empty;
            var memberParam23 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam23.Name = "Name";
            memberParam23.MemberType = "System.String";
            // The site Name is written as an empty inline value.
            memberParam23.Value = string.Empty;
            memberParam23.Field = string.Empty;
            memberParam23.Source = "inline";

            // Members go in as Identity, Name, WebServiceUrl, so the output order differs from the
            // variable numbering.
            param2.Member.Add(memberParam21);
            param2.Member.Add(memberParam23);
            param2.Member.Add(memberParam22);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Name = "webUrl";
            param3.DataType = "System.String";
            param3.Direction = "in";
            param3.Selection = false;
            // Web URL, title and description copy field, source and value from entries 2 to 4 as a
            // whole, so whatever binding each saved entry had carries over unchanged.
            param3.Field = result.param[2].field;
            param3.Source = result.param[2].source;
            param3.Value = result.param[2].value;
            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Name = "title";
            param4.DataType = "System.String";
            param4.Direction = "in";
            param4.Selection = false;
            param4.Field = result.param[3].field;
            param4.Source = result.param[3].source;
            param4.Value = result.param[3].value;
            DalsaTix.Core.Model.DotNet.Parameter param5 = new DalsaTix.Core.Model.DotNet.Parameter();
            param5.Name = "description";
            param5.DataType = "System.String";
            param5.Direction = "in";
            param5.Selection = false;
            param5.Field = result.param[4].field;
            param5.Source = result.param[4].source;
            param5.Value = result.param[4].value;
            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Name = "template";
            param6.DataType = "System.String";
            // The template is forced to an inline literal; only the value of entry 5 is kept and
            // that entry's own field and source are not read.
            param6.Source = "inline";
            param6.Field = string.Empty;
            param6.Direction = "in";
            param6.Selection = false;
            param6.Value = result.param[5].value;

            // There is no param7 in this method; the numbering jumps from 6 to 8, and the Add
            // calls below follow the same gap.
            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "useUniquePermissions";
            param8.DataType = "System.Boolean";
            param8.Field = string.Empty;
            param8.Source = "inline";
            param8.Direction = "in";
            // Boolean settings are copied as text with no parsing, so whatever string entries 6
            // and 7 hold passes through as is.
            param8.Value = result.param[6].value;
            DalsaTix.Core.Model.DotNet.Parameter param9 = new DalsaTix.Core.Model.DotNet.Parameter();
            param9.Name = "sharedNavigation";
            param9.DataType = "System.Boolean";
            param9.Source = "inline";
            param9.Field = string.Empty;
            param9.Direction = "in";
            param9.Value = result.param[7].value;
            DalsaTix.Core.Model.DotNet.Parameter param10 = new DalsaTix.Core.Model.DotNet.Parameter();
            param10.Name = "isAlreadyExists";
            param10.DataType = "System.Boolean";
            param10.Field = string.Empty;
            param10.Source = "inline";
            param10.Direction = "in";
            // Entry 8 is optional. With eight entries in the array the flag defaults to the
            // literal "true"; with nine or more it takes entry 8's value.
            if (result.param.Length > 8)
            {
                param10.Value = result.param[8].value;
            }
            else
            {
                param10.Value = "true";
            }

            DalsaTix.Core.Model.DotNet.Parameter param11 = new DalsaTix.Core.Model.DotNet.Parameter();
            param11.Name = "isUniqueIdentifierMapped";
            param11.DataType = "System.Boolean";
            param11.Source = "inline";
            param11.Field = string.Empty;
            param11.Direction = "in";
            // Entry 9 is optional. With nine entries the flag defaults to "false"; with ten or
            // more it takes entry 9's value.
            if (result.param.Length > 9)
            {
                param11.Value = result.param[9].value;
            }
            else
            {
                param11.Value = "false";
            }

            DalsaTix.Core.Model.DotNet.Parameter param12 = new DalsaTix.Core.Model.DotNet.Parameter();
            param12.Name = "Return Value";
            param12.Direction = "ret";
            param12.DataType = "System.String";
            param12.Selection = false;
            // Only the value of entry 10 is read, and it is written into Field, Value and Source
            // alike; with ten or fewer entries all three become empty strings.
            if (result.param.Length > 10)
            {
                param12.Field = param12.Value = param12.Source = result.param[10].value;
            }
            else
            {
                param12.Field = param12.Value = param12.Source = string.Empty;
            }

            // This Add order, sessionId first and the return parameter last, is the order the
            // serialized parameters appear in.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param5);
            parameterCollection.Add(param6);
            parameterCollection.Add(param8);
            parameterCollection.Add(param9);
            parameterCollection.Add(param10);
            parameterCollection.Add(param11);
            parameterCollection.Add(param12);

            // The collection is serialized once and leading and trailing whitespace is trimmed
            // before returning.
            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }

        /// <summary>
        /// Gets the CreateFolderNode parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetCreateFolderNodeParameterMappingsXml(string parameterXml)
        {
            // No site lookup happens here. The saved XML needs at least six entries: 0 the site
            // id, 1 the folder URL, 2 the folder name, 3 and 4 two booleans, 5 the return value.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            // Unlike the other methods, the site is passed as an identity only, not as a full site
            // object, so just an Id member is built.
            param2.Name = "integrationSiteIdentity";
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            param2.Value = param2.Field = param2.Source = string.Empty;
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            param2.Selection = false;

            var param2Member1 = new DalsaTix.Core.Model.DotNet.Member();
            param2Member1.Name = "Id";
            param2Member1.MemberType = "System.String";
            // The site Id comes straight from saved entry 0, so a missing or stale id in the input
            // is carried into the output unchanged.
            param2Member1.Value = result.param[0].value;
            param2Member1.Field = string.Empty;
            param2Member1.Source = "inline";
            param2.Member.Add(param2Member1);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Name = "relativeFolderUrl";
            param3.DataType = "System.String";
            param3.Direction = "in";
            param3.Selection = false;
            // Folder URL and folder name copy the full field, source and value triple from entries
            // 2 and 3's predecessors, entries 1 and 2.
            param3.Field = result.param[1].field;
            param3.Source = result.param[1].source;
            param3.Value = result.param[1].value;
            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Name = "folderName";
            param4.DataType = "System.String";
            param4.Direction = "in";
            param4.Selection = false;
            param4.Field = result.param[2].field;
            param4.Source = result.param[2].source;
            param4.Value = result.param[2].value;

            // The flags are forced inline and take only the value of their entries; param5 does
            // not exist and the Add order skips it.
            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Name = "isAlreadyExists";
            param6.DataType = "System.Boolean";
            param6.Source = "inline";
            param6.Field = string.Empty;
            param6.Direction = "in";
            // Entries 3 and 4 are read without a length check here, unlike the optional trailing
            // entries in the create-site method.
            param6.Value = result.param[3].value;
            DalsaTix.Core.Model.DotNet.Parameter param7 = new DalsaTix.Core.Model.DotNet.Parameter();
            param7.Name = "isUniqueIdentifierMapped";
            param7.DataType = "System.Boolean";
            param7.Source = "inline";
            param7.Field = string.Empty;
            param7.Direction = "in";
            param7.Value = result.param[4].value;
            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "Return Value";
            param8.Direction = "ret";
            param8.DataType = "System.String";
            param8.Selection = false;
            // The return parameter puts the value of entry 5 into all three of Field, Value and
            // Source.
            param8.Field = param8.Value = param8.Source = result.param[5].value;

            // Seven parameters are added in this order; the serialized output follows it.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param6);
            parameterCollection.Add(param7);
            parameterCollection.Add(param8);

            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }

        /// <summary>
        /// Gets the AddSiteItem parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetAddSiteItemParameterMappingsXml(string parameterXml)
        {
            // The saved XML needs at least twelve entries. Entry 0 carries the site location as
            // its first member, entry 1 a category id and type as its first two members, entries 2
            // and 4 optional member lists, entry 3 the document path, entries 5 to 10 plain values
            // and entry 11 the return triple.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            IntegrationReader reader = new IntegrationReader();

            var id = new IntegrationSiteIdentity();
            id.AddInId = new IntegrationAddInIdentity() { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            // The location is the first member of entry 0 rather than the entry's own value, so
            // entry 0 must have at least one member or this read fails.
            id.Location = result.param[0].member[0].value;
            // Same lookup as in the create-site method; a null or empty-Id result leaves the
            // default site in place for every site-derived value below.
            id = reader.GetIntegrationSiteIdUsingLocation(id);
            IntegrationSite integrationSite = new IntegrationSite();
            if (id != null && !string.IsNullOrEmpty(id.Id))
            {
                integrationSite = CustomNodesConverter.GetIntegrationSite(id);
            }

            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSite";
            param2.Field = param2.Source = string.Empty;
            param2.Name = "integrationSite";
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            var memberParam21 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam21.Name = "Identity";
            memberParam21.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            memberParam21.Field = memberParam21.Value = memberParam21.Source = string.Empty;
            // The identity sub-tree is filled in the order AddInId, Category, Id, Location.
            memberParam21.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection(); //identity submember
            memberParam21.Selection = false;

            //AddInId subMember
            var memberParam211 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam211.Name = "AddInId";
            memberParam211.MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity";
            memberParam211.Value = memberParam211.Source = memberParam211.Field = string.Empty;
            memberParam211.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam211.Selection = false;
            //AddInId subMember 2
            var memberParam2111 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2111.Name = "Id";
            memberParam2111.MemberType = "System.String";
            // The add-in Id sub-member is the same fixed string used as the lookup key above.
            memberParam2111.Value = "31F6C9E4B1624B77983D8D3C136667E3";
            memberParam2111.Field = string.Empty;
            memberParam2111.Source = "inline";

            memberParam211.SubMember.Add(memberParam2111);
            memberParam21.SubMember.Add(memberParam211);

            //category subMember
            var memberParam212 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam212.Name = "Category";
            // Category is a nested identity whose only sub-member is the Id taken from the
            // looked-up site.
            memberParam212.MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity";
            memberParam212.Value = memberParam212.Source = memberParam212.Field = string.Empty;
            memberParam212.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam212.Selection = false;
            //category subMember->Id
            var memberParam2121 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2121.Name = "Id";
            memberParam2121.MemberType = "System.String";
            // CategoryId, Id and Location below all come from the looked-up site, not from the
            // saved XML.
            memberParam2121.Value = integrationSite.Identity.CategoryId;
            memberParam2121.Field = string.Empty;
            memberParam2121.Source = "inline";

            memberParam212.SubMember.Add(memberParam2121);
            memberParam21.SubMember.Add(memberParam212);

            var memberParam213 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam213.Name = "Id";
            memberParam213.MemberType = "System.String";
            memberParam213.Value = integrationSite.Identity.Id;
            memberParam213.Field = string.Empty;
            memberParam213.Source = "inline";

            memberParam21.SubMember.Add(memberParam213);
            var memberParam214 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam214.Name = "Location";
            memberParam214.MemberType = "System.String";
            // Unlike the create-site method, Location here is the stored site's location, not the
            // input value that was used for the lookup.
            memberParam214.Value = integrationSite.Identity.Location;
            memberParam214.Field = string.Empty;
            memberParam214.Source = "inline";

            memberParam21.SubMember.Add(memberParam214);
            var memberParam22 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam22.Name = "WebServiceUrl";
            memberParam22.MemberType = "System.String";
            // WebServiceUrl and Name are both read from the looked-up site.
            memberParam22.Value = integrationSite.WebServiceUrl;
            memberParam22.Source = "inline";
            memberParam22.Field = string.Empty;
            var memberParam23 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam23.Name = "Name";
            memberParam23.MemberType = "System.String";
            memberParam23.Value = integrationSite.Name;
            memberParam23.Field = string.Empty;
            memberParam23.Source = "inline";

            var memberParam24 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam24.Name = "IntegrationSiteSettings";
            memberParam24.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting[]";
            memberParam24.Value = memberParam24.Source = memberParam24.Field = string.Empty;
            // The settings array container receives at most two items, one for a user-name setting
            // and one for a password setting, each only if found.
            memberParam24.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam24.Selection = false;

            // Both top-level members are created before the search so they can be added to the
            // site parameter further down whether or not a matching setting exists.
            var memberParam25 = new DalsaTix.Core.Model.DotNet.Member();
            var memberParam26 = new DalsaTix.Core.Model.DotNet.Member();

            // The user-name setting is matched with an ordinal, case-insensitive compare, so a
            // setting named "USERNAME" matches; the password setting needs an exact,
            // case-sensitive name match. With duplicates, FirstOrDefault takes the first match in
            // list order.
            var currentUserSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(u => string.Compare(u.Name, "UserName", StringComparison.OrdinalIgnoreCase) == 0);
            var passwordSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(item => item.Name == "EncryptedPassword");
            if (currentUserSetting != null)
            {
                // Each setting item has empty values of its own and carries the setting's Name and
                // Value as two sub-members.
                var mpar25 = new DalsaTix.Core.Model.DotNet.Member();
                mpar25.Value = mpar25.Source = mpar25.Field = string.Empty;
                mpar25.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar25.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();

                var mSs1 = new DalsaTix.Core.Model.DotNet.Member();
                mSs1.Name = "Name";
                mSs1.MemberType = "System.String";
                mSs1.Value = currentUserSetting.Name;
                mSs1.Field = string.Empty;
                mSs1.Source = "inline";
                mpar25.SubMember.Add(mSs1);

                var mSs2 = new DalsaTix.Core.Model.DotNet.Member();
                mSs2.Name = "Value";
                mSs2.MemberType = "System.String";
                mSs2.Value = currentUserSetting.Value;
                mSs2.Field = string.Empty;
                mSs2.Source = "inline";

                mpar25.SubMember.Add(mSs2);

                memberParam24.SubMember.Add(mpar25);

                // The user name is written twice: once inside the settings array and once as a
                // top-level UserName member on the site.
                memberParam25.Name = "UserName";
                memberParam25.MemberType = "System.String";
                memberParam25.Value = currentUserSetting.Value;
                memberParam25.Field = string.Empty;
                memberParam25.Source = "inline";
            }

            // The password setting follows the same shape: an item in the settings array plus a
            // top-level Password member with the same value.
            if (passwordSetting != null)
            {
                var mpar26 = new DalsaTix.Core.Model.DotNet.Member();
                mpar26.Value = mpar26.Source = mpar26.Field = string.Empty;
                mpar26.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar26.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                var mbr26 = new DalsaTix.Core.Model.DotNet.Member();
                mbr26.Name = "Name";
                mbr26.MemberType = "System.String";
                mbr26.Value = passwordSetting.Name;
                mbr26.Field = string.Empty;
                mbr26.Source = "inline";
                mpar26.SubMember.Add(mbr26);
                var mbr262 = new DalsaTix.Core.Model.DotNet.Member();
                mbr262.Name = "Value";
                mbr262.MemberType = "System.String";
                mbr262.Value = passwordSetting.Value;
                mbr262.Field = string.Empty;
                mbr262.Source = "inline";

                mpar26.SubMember.Add(mbr262);
                memberParam24.SubMember.Add(mpar26);

                memberParam26.Name = "Password";
                memberParam26.MemberType = "System.String";
                memberParam26.Value = passwordSetting.Value;
                memberParam26.Field = string.Empty;
                memberParam26.Source = "inline";
            }

            var memberParam27 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam27.Name = "Online";
            memberParam27.MemberType = "System.Boolean";
            memberParam27.Source = "inline";
            memberParam27.Field = string.Empty;
            // Convert.ToString with the invariant culture renders the flag as "True" or "False".
            memberParam27.Value = Convert.ToString(integrationSite.Online, CultureInfo.InvariantCulture);

            // The final site member order is Identity, Name, WebServiceUrl,
            // IntegrationSiteSettings, Online, UserName, Password, which does not follow the
            // variable numbering.
            param2.Member.Add(memberParam21);
            param2.Member.Add(memberParam23);
            param2.Member.Add(memberParam22);
            param2.Member.Add(memberParam24);
            param2.Member.Add(memberParam27);
            param2.Member.Add(memberParam25);
            param2.Member.Add(memberParam26);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Direction = "in";
            param3.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory";
            param3.Field = param3.Source = string.Empty;
            param3.Name = "integrationEventCategory";
            param3.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            var memberParam31 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam31.Name = "Id";
            memberParam31.MemberType = "System.String";
            // The event category takes its Id and Type from the first two members of entry 1;
            // fewer than two members there makes these reads fail.
            memberParam31.Value = result.param[1].member[0].value;
            memberParam31.Field = string.Empty;
            memberParam31.Source = "inline";

            var memberParam32 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam32.Name = "Type";
            memberParam32.MemberType = "System.String";
            memberParam32.Value = result.param[1].member[1].value;
            memberParam32.Field = string.Empty;
            memberParam32.Source = "inline";

            param3.Member.Add(memberParam31);
            param3.Member.Add(memberParam32);

            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Direction = "in";
            param4.DataType = "Agility.Sdk.Model.Integration.IntegrationData[]";
            param4.Field = param4.Source = string.Empty;
            param4.Name = "integrationDataCollection";
            param4.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            // Entry 2's member list is optional; when it is null the data collection parameter is
            // emitted with no members.
            if (result.param[2].member != null)
            {
                // Each saved member must hold at least two items in member1: item 0 supplies the
                // runtime name and item 1 the value binding. Example: three saved members produce
                // three data items, in the same order.
                foreach (member mbr in result.param[2].member)
                {
                    var memberParam4 = new DalsaTix.Core.Model.DotNet.Member();
                    memberParam4.Source = string.Empty;
                    memberParam4.Field = string.Empty;
                    memberParam4.Value = string.Empty;
                    memberParam4.MemberType = "Agility.Sdk.Model.Integration.IntegrationData";

                    memberParam4.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    // The Name sub-member is always an empty inline string; items are identified
                    // only by RuntimeName.
                    memberParam4.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member()
                    {
                        Name = "Name",
                        Source = "inline",
                        MemberType = "System.String",
                        Value = string.Empty,
                        Field = string.Empty
                    });

                    // RuntimeName takes the value of member1[0]; its Field is not set in this
                    // method.
                    memberParam4.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member()
                    {
                        Name = "RuntimeName",
                        Source = "inline",
                        MemberType = "System.String",
                        Value = mbr.member1[0].value
                    });

                    var memberParam42 = new DalsaTix.Core.Model.DotNet.Member();
                    memberParam42.Name = "Value";
                    memberParam42.Source = "inline";
                    memberParam42.MemberType = "System.Object";
                    // The Value sub-member's field, source and value all come from member1[1], so
                    // the saved binding carries over, and its type name is the generic object
                    // type.
                    memberParam42.Field = mbr.member1[1].field;
                    memberParam42.Source = mbr.member1[1].source;
                    memberParam42.Value = mbr.member1[1].value;

                    memberParam4.SubMember.Add(memberParam42);
                    param4.Member.Add(memberParam4);
                }
            }

            // The source document parameter has three members: Path copied as a triple from entry
            // 3, an empty DocumentId, and FileType.
            DalsaTix.Core.Model.DotNet.Parameter param5 = new DalsaTix.Core.Model.DotNet.Parameter();
            param5.Name = "sourceDocument";
            param5.DataType = "Agility.Sdk.Model.Integration.SourceDocument";
            param5.Direction = "in";
            var memberParam51 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam51.Name = "Path";
            memberParam51.MemberType = "System.String";
            memberParam51.Field = result.param[3].field;
            memberParam51.Source = result.param[3].source;
            memberParam51.Value = result.param[3].value;
            param5.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            param5.Member.Add(memberParam51);
            var member15 = new DalsaTix.Core.Model.DotNet.Member();
            member15.Name = "DocumentId";
            member15.MemberType = "System.String";
            member15.Field = member15.Value = member15.Source = string.Empty;
            param5.Member.Add(member15);

            var member16 = new DalsaTix.Core.Model.DotNet.Member();
            member16.Name = "FileType";
            // typeof(short).ToString() yields "System.Int16", and the FileType value is fixed at
            // "0".
            member16.MemberType = typeof(short).ToString();
            member16.Source = "inline";
            member16.Value = "0";
            param5.Member.Add(member16);

            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Direction = "in";
            param6.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]";
            param6.Field = param6.Source = string.Empty;
            param6.Name = "parentCategories";
            param6.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            // Parent categories come from entry 4's optional member list; each saved member
            // becomes a category whose Id is member1[0]'s value and whose Type is always the
            // literal "101", whatever the saved member held. Example: two saved members give two
            // categories, both with Type "101".
            if (result.param[4].member != null)
            {
                foreach (var mbr in result.param[4].member)
                {
                    var member = new DalsaTix.Core.Model.DotNet.Member { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    member.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Id", MemberType = "System.String", Value = mbr.member1[0].value, Field = string.Empty, Source = "inline" });
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Type", MemberType = "System.String", Value = "101", Field = string.Empty, Source = "inline" });

                    param6.Member.Add(member);
                }
            }

            DalsaTix.Core.Model.DotNet.Parameter param7 = new DalsaTix.Core.Model.DotNet.Parameter();
            param7.Name = "relativeFolderUrl";
            param7.DataType = "System.String";
            param7.Direction = "in";
            param7.Selection = false;
            param7.Field = string.Empty;
            param7.Source = "inline";
            // The folder URL is forced inline and takes only the value of entry 5.
            param7.Value = result.param[5].value;
            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "checkInDocument";
            param8.DataType = "System.Boolean";
            param8.Source = "inline";
            param8.Field = string.Empty;
            param8.Direction = "in";
            // The five booleans read the values of entries 6 to 10 in order, as unparsed text.
            param8.Value = result.param[6].value;
            DalsaTix.Core.Model.DotNet.Parameter param9 = new DalsaTix.Core.Model.DotNet.Parameter();
            param9.Name = "declareAsRecord";
            param9.DataType = "System.Boolean";
            param9.Source = "inline";
            param9.Field = string.Empty;
            param9.Direction = "in";
            param9.Value = result.param[7].value;
            DalsaTix.Core.Model.DotNet.Parameter param10 = new DalsaTix.Core.Model.DotNet.Parameter();
            param10.Name = "isUniqueIdentifierMapped";
            param10.DataType = "System.Boolean";
            param10.Source = "inline";
            param10.Field = string.Empty;
            param10.Direction = "in";
            param10.Value = result.param[8].value;
            DalsaTix.Core.Model.DotNet.Parameter param11 = new DalsaTix.Core.Model.DotNet.Parameter();
            param11.Name = "online";
            param11.DataType = "System.Boolean";
            param11.Source = "inline";
            param11.Field = string.Empty;
            param11.Direction = "in";
            param11.Value = result.param[9].value;
            DalsaTix.Core.Model.DotNet.Parameter param12 = new DalsaTix.Core.Model.DotNet.Parameter();
            param12.Name = "overwrite";
            param12.DataType = "System.Boolean";
            param12.Source = "inline";
            param12.Field = string.Empty;
            param12.Direction = "in";
            param12.Value = result.param[10].value;
            DalsaTix.Core.Model.DotNet.Parameter param13 = new DalsaTix.Core.Model.DotNet.Parameter();
            param13.Name = "Return Value";
            param13.Direction = "ret";
            param13.DataType = "System.String";
            param13.Selection = false;
            // Here the return parameter copies entry 11's field, source and value separately,
            // unlike the create-site method, which spreads one value over all three.
            param13.Source = result.param[11].source;
            param13.Field = result.param[11].field;
            param13.Value = result.param[11].value;

            // Thirteen parameters are added in this order, from sessionId to the return value.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param5);
            parameterCollection.Add(param6);
            parameterCollection.Add(param7);
            parameterCollection.Add(param8);
            parameterCollection.Add(param9);
            parameterCollection.Add(param10);
            parameterCollection.Add(param11);
            parameterCollection.Add(param12);
            parameterCollection.Add(param13);

            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }

        /// <summary>
        /// Gets the DeleteItem parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetDeleteItemParameterMappingsXml(string parameterXml)
        {
            // The saved XML needs at least six entries and may have a seventh: 0 holds the
            // location as its first member, 1 a category id and type, 2 the item name, 3 optional
            // parent categories, 4 the folder URL, 5 the mapped guid, and 6 the optional
            // delete-folder flag.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            IntegrationReader reader = new IntegrationReader();

            var id = new IntegrationSiteIdentity();
            id.AddInId = new IntegrationAddInIdentity() { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            // As in the add method, the location is the first member of entry 0 and must be
            // present.
            id.Location = result.param[0].member[0].value;
            // A null or empty-Id lookup result leaves the default site, so the site-derived values
            // below then come from that default object.
            id = reader.GetIntegrationSiteIdUsingLocation(id);
            IntegrationSite integrationSite = new IntegrationSite();
            if (id != null && !string.IsNullOrEmpty(id.Id))
            {
                integrationSite = CustomNodesConverter.GetIntegrationSite(id);
            }

            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSite";
            param2.Field = param2.Source = string.Empty;
            param2.Name = "integrationSite";
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            var memberParam21 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam21.Name = "Identity";
            memberParam21.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            memberParam21.Value = memberParam21.Source = memberParam21.Field = string.Empty;
            memberParam21.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection(); //identity submember
            memberParam21.Selection = false;

            //AddInId subMember
            var memberParam211 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam211.Name = "AddInId";
            memberParam211.MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity";
            memberParam211.Value = memberParam211.Source = memberParam211.Field = string.Empty;
            memberParam211.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam211.Selection = false;
            //AddInId subMember 2
            var memberParam2111 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2111.Name = "Id";
            memberParam2111.MemberType = "System.String";
            memberParam2111.Value = "31F6C9E4B1624B77983D8D3C136667E3";
            memberParam2111.Field = string.Empty;
            memberParam2111.Source = "inline";

            memberParam211.SubMember.Add(memberParam2111);
            memberParam21.SubMember.Add(memberParam211);

            //category subMember
            var memberParam212 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam212.Name = "Category";
            memberParam212.MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity";
            memberParam212.Value = memberParam212.Source = memberParam212.Field = string.Empty;
            memberParam212.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam212.Selection = false;
            //category subMember->Id
            var memberParam2121 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2121.Name = "Id";
            memberParam2121.MemberType = "System.String";
            // The category id, site id and location are copied from the looked-up site, in that
            // order after the add-in id.
            memberParam2121.Value = integrationSite.Identity.CategoryId;
            memberParam2121.Field = string.Empty;
            memberParam2121.Source = "inline";

            memberParam212.SubMember.Add(memberParam2121);
            memberParam21.SubMember.Add(memberParam212);

            //site id
            var memberParam213 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam213.Name = "Id";
            memberParam213.MemberType = "System.String";
            memberParam213.Value = integrationSite.Identity.Id;
            memberParam213.Field = string.Empty;
            memberParam213.Source = "inline";

            memberParam21.SubMember.Add(memberParam213);
            var memberParam214 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam214.Name = "Location";
            memberParam214.MemberType = "System.String";
            memberParam214.Value = integrationSite.Identity.Location;
            memberParam214.Field = string.Empty;
            memberParam214.Source = "inline";

            memberParam21.SubMember.Add(memberParam214);
            var memberParam22 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam22.Name = "WebServiceUrl";
            memberParam22.MemberType = "System.String";
            memberParam22.Value = integrationSite.WebServiceUrl;
            memberParam22.Source = "inline";
            memberParam22.Field = string.Empty;
            var memberParam23 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam23.Name = "Name";
            memberParam23.MemberType = "System.String";
            memberParam23.Value = integrationSite.Name;
            memberParam23.Field = string.Empty;
            memberParam23.Source = "inline";

            var memberParam24 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam24.Name = "IntegrationSiteSettings";
            memberParam24.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting[]";
            memberParam24.Value = memberParam24.Source = memberParam24.Field = string.Empty;
            memberParam24.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam24.Selection = false;

            var memberParam25 = new DalsaTix.Core.Model.DotNet.Member();
            var memberParam26 = new DalsaTix.Core.Model.DotNet.Member();

            // The same settings search as in the add method: case-insensitive for the user name,
            // exact match for the password name.
            var currentUserSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(u => string.Compare(u.Name, "UserName", StringComparison.OrdinalIgnoreCase) == 0);
            var passwordSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(item => item.Name == "EncryptedPassword");
            if (currentUserSetting != null)
            {
                var mpar25 = new DalsaTix.Core.Model.DotNet.Member();
                mpar25.Value = mpar25.Source = mpar25.Field = string.Empty;
                mpar25.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar25.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();

                var mSs1 = new DalsaTix.Core.Model.DotNet.Member();
                mSs1.Name = "Name";
                mSs1.MemberType = "System.String";
                mSs1.Value = currentUserSetting.Name;
                mSs1.Field = string.Empty;
                mSs1.Source = "inline";
                mpar25.SubMember.Add(mSs1);

                var mSs2 = new DalsaTix.Core.Model.DotNet.Member();
                mSs2.Name = "Value";
                mSs2.MemberType = "System.String";
                mSs2.Value = currentUserSetting.Value;
                mSs2.Field = string.Empty;
                mSs2.Source = "inline";

                mpar25.SubMember.Add(mSs2);

                // The user-name setting appears both as a settings array item and as the top-level
                // UserName member.
                memberParam24.SubMember.Add(mpar25);

                memberParam25.Name = "UserName";
                memberParam25.MemberType = "System.String";
                memberParam25.Value = currentUserSetting.Value;
                memberParam25.Field = string.Empty;
                memberParam25.Source = "inline";
            }

            if (passwordSetting != null)
            {
                var mpar26 = new DalsaTix.Core.Model.DotNet.Member();
                mpar26.Value = mpar26.Source = mpar26.Field = string.Empty;
                mpar26.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar26.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                var mbr26 = new DalsaTix.Core.Model.DotNet.Member();
                mbr26.Name = "Name";
                mbr26.MemberType = "System.String";
                mbr26.Value = passwordSetting.Name;
                mbr26.Field = string.Empty;
                mbr26.Source = "inline";
                mpar26.SubMember.Add(mbr26);
                var mbr262 = new DalsaTix.Core.Model.DotNet.Member();
                mbr262.Name = "Value";
                mbr262.MemberType = "System.String";
                mbr262.Value = passwordSetting.Value;
                mbr262.Field = string.Empty;
                mbr262.Source = "inline";

                mpar26.SubMember.Add(mbr262);
                // The password setting is added to the settings array and mirrored in the
                // top-level Password member.
                memberParam24.SubMember.Add(mpar26);

                memberParam26.Name = "Password";
                memberParam26.MemberType = "System.String";
                memberParam26.Value = passwordSetting.Value;
                memberParam26.Field = string.Empty;
                memberParam26.Source = "inline";
            }

            var memberParam27 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam27.Name = "Online";
            memberParam27.MemberType = "System.Boolean";
            memberParam27.Source = "inline";
            memberParam27.Field = string.Empty;
            // bool.ToString() gives "True" or "False", the same text as the invariant conversion
            // used in the add method.
            memberParam27.Value = integrationSite.Online.ToString();

            // Site members are added as Identity, Name, WebServiceUrl, IntegrationSiteSettings,
            // Online, UserName, Password, matching the add method's order.
            param2.Member.Add(memberParam21);
            param2.Member.Add(memberParam23);
            param2.Member.Add(memberParam22);
            param2.Member.Add(memberParam24);
            param2.Member.Add(memberParam27);
            param2.Member.Add(memberParam25);
            param2.Member.Add(memberParam26);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Direction = "in";
            param3.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory";
            param3.Field = param3.Source = string.Empty;
            param3.Name = "sharepointList";
            param3.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            var memberParam31 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam31.Name = "Id";
            memberParam31.MemberType = "System.String";
            // The list parameter is typed as an event category and takes Id and Type from entry
            // 1's first two members.
            memberParam31.Value = result.param[1].member[0].value;
            memberParam31.Field = string.Empty;
            memberParam31.Source = "inline";

            var memberParam32 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam32.Name = "Type";
            memberParam32.MemberType = "System.String";
            memberParam32.Value = result.param[1].member[1].value;
            memberParam32.Field = string.Empty;
            memberParam32.Source = "inline";

            param3.Member.Add(memberParam31);
            param3.Member.Add(memberParam32);

            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Name = "itemName";
            param4.DataType = "System.String";
            param4.Direction = "in";
            param4.Selection = false;
            // The item name copies the field, source and value triple of entry 2.
            param4.Field = result.param[2].field;
            param4.Source = result.param[2].source;
            param4.Value = result.param[2].value;

            DalsaTix.Core.Model.DotNet.Parameter param5 = new DalsaTix.Core.Model.DotNet.Parameter();
            param5.Direction = "in";
            param5.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]";
            param5.Field = param5.Source = string.Empty;
            param5.Name = "parentCategories";
            param5.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // Parent categories read entry 3's optional member list here, one position earlier
            // than in the add method; each gets Id from member1[0] and the fixed Type "101".
            if (result.param[3].member != null)
            {
                foreach (member mbr in result.param[3].member)
                {
                    var member = new DalsaTix.Core.Model.DotNet.Member { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    member.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Id", MemberType = "System.String", Value = mbr.member1[0].value, Field = string.Empty, Source = "inline" });
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Type", MemberType = "System.String", Value = "101", Field = string.Empty, Source = "inline" });

                    param5.Member.Add(member);
                }
            }

            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Name = "relativeFolderUrl";
            param6.DataType = "System.String";
            param6.Direction = "in";
            param6.Selection = false;
            // Unlike the add method, the folder URL here keeps entry 4's full triple instead of
            // being forced inline.
            param6.Field = result.param[4].field;
            param6.Source = result.param[4].source;
            param6.Value = result.param[4].value;
            DalsaTix.Core.Model.DotNet.Parameter param7 = new DalsaTix.Core.Model.DotNet.Parameter();
            param7.Name = "mappedGuid";
            param7.DataType = "System.String";
            param7.Direction = "in";
            param7.Selection = false;
            // The mapped guid copies the field, source and value triple of entry 5.
            param7.Field = result.param[5].field;
            param7.Source = result.param[5].source;
            param7.Value = result.param[5].value;

            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "deleteFolder";
            param8.DataType = "System.Boolean";
            param8.Direction = "in";
            param8.Selection = false;
            // deleteFolder takes the seventh saved entry's value when that entry exists.
            if (result.param.Length > 6)
            {
                param8.Value = result.param[6].value;
            }
            else
            {
                // bool.ToString() gives "False" with a capital F, unlike the lowercase literal
                // defaults in the create-site method.
                param8.Value = false.ToString();
            }

            // Field and Source are set after the branch, so both the copied and the default value
            // end up marked inline.
            param8.Field = string.Empty;
            param8.Source = "inline";

            // Eight parameters are added and none of them has the "ret" direction.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param5);
            parameterCollection.Add(param6);
            parameterCollection.Add(param7);
            parameterCollection.Add(param8);

            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }

        /// <summary>
        /// Gets the UploaderItem parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Uploader", Justification = "this is Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetUploaderItemParameterMappingsXml(string parameterXml)
        {
            // Reads entries 1 to 8 of the saved XML: 1 the site location, 2 the document path, 3
            // the target URL, 4 the content type, 5 to 7 three booleans, and 8 the return value.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            IntegrationReader reader = new IntegrationReader();

            var id = new IntegrationSiteIdentity();
            id.AddInId = new IntegrationAddInIdentity() { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            // Like the create-site method, the location is the value of entry 1 itself rather than
            // a member of it.
            id.Location = result.param[1].value;
            // When the lookup yields null or an empty Id, the default site supplies every site
            // value below.
            id = reader.GetIntegrationSiteIdUsingLocation(id);
            IntegrationSite integrationSite = new IntegrationSite();
            if (id != null && !string.IsNullOrEmpty(id.Id))
            {
                integrationSite = CustomNodesConverter.GetIntegrationSite(id);
            }

            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSite";
            param2.Field = param2.Source = string.Empty;
            param2.Name = "integrationSite";
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            var memberParam21 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam21.Name = "Identity";
            memberParam21.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            // The identity here carries only Id and Location, with no AddInId or Category
            // sub-members.
            memberParam21.Value = memberParam21.Source = memberParam21.Field = string.Empty;
            memberParam21.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection(); //identity submember
            memberParam21.Selection = false;

            var memberParam211 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam211.Name = "Id";
            memberParam211.MemberType = "System.String";
            memberParam211.Value = integrationSite.Identity.Id;
            memberParam211.Field = string.Empty;
            memberParam211.Source = "inline";

            var memberParam212 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam212.Name = "Location";
            memberParam212.MemberType = "System.String";
            memberParam212.Value = integrationSite.Identity.Location;
            memberParam212.Field = string.Empty;
            memberParam212.Source = "inline";

            // Id is added before Location, so they serialize in that order.
            memberParam21.SubMember.Add(memberParam211);
            memberParam21.SubMember.Add(memberParam212);
            var memberParam22 = new DalsaTix.Core.Model.DotNet.Member();
            // In this method Name is memberParam22 and WebServiceUrl is memberParam23, and both
            // come from the looked-up site.
            memberParam22.Name = "Name";
            memberParam22.MemberType = "System.String";
            memberParam22.Value = integrationSite.Name;
            memberParam22.Field = string.Empty;
            memberParam22.Source = "inline";
            var memberParam23 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam23.Name = "WebServiceUrl";
            memberParam23.MemberType = "System.String";
            memberParam23.Value = integrationSite.WebServiceUrl;
            memberParam23.Field = string.Empty;
            memberParam23.Source = "inline";
            var memberParam24 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam24.Name = "Online";
            memberParam24.MemberType = "System.Boolean";
            // The online flag renders as "True" or "False".
            memberParam24.Value = integrationSite.Online.ToString();
            memberParam24.Field = string.Empty;
            memberParam24.Source = "inline";
            var memberParam25 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam25.Name = "UserName";
            memberParam25.MemberType = "System.String";

            // Settings are picked by position, not by name: the first setting's value becomes the
            // user name when the list has one or more items, and the second setting's value
            // becomes the password when it has two or more. Example: a site with one setting gets
            // a UserName value and a Password member with no Value assigned.
            if (integrationSite.IntegrationSiteSettings.Count > 0)
            {
                memberParam25.Value = integrationSite.IntegrationSiteSettings[0].Value;
            }

            memberParam25.Field = string.Empty;
            memberParam25.Source = "inline";
            var memberParam26 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam26.Name = "Password";
            memberParam26.MemberType = "System.String";
            if (integrationSite.IntegrationSiteSettings.Count > 1)
            {
                memberParam26.Value = integrationSite.IntegrationSiteSettings[1].Value;
            }

            memberParam26.Field = string.Empty;
            memberParam26.Source = "inline";

            // Site members are added as Identity, Name, WebServiceUrl, Online, UserName, Password;
            // there is no settings array member in this method.
            param2.Member.Add(memberParam21);
            param2.Member.Add(memberParam22);
            param2.Member.Add(memberParam23);
            param2.Member.Add(memberParam24);
            param2.Member.Add(memberParam25);
            param2.Member.Add(memberParam26);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Name = "sourceDocument";
            param3.DataType = "Agility.Sdk.Model.Integration.SourceDocument";
            param3.Direction = "in";
            var memberParam31 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam31.Name = "Path";
            memberParam31.MemberType = "System.String";
            memberParam31.Field = memberParam31.Value = memberParam31.Source = string.Empty;
            // The document path copies the full triple of entry 2.
            memberParam31.Field = result.param[2].field;
            memberParam31.Source = result.param[2].source;
            memberParam31.Value = result.param[2].value;
            param3.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            param3.Member.Add(memberParam31);
            // DocumentId is empty and FileType is the fixed "0" typed as "System.Int16", the same
            // shape as in the add method.
            var member16 = new DalsaTix.Core.Model.DotNet.Member();
            member16.Name = "DocumentId";
            member16.MemberType = "System.String";
            member16.Field = member16.Value = member16.Source = string.Empty;
            param3.Member.Add(member16);

            var member17 = new DalsaTix.Core.Model.DotNet.Member();
            member17.Name = "FileType";
            member17.MemberType = typeof(short).ToString();
            member17.Source = "inline";
            member17.Value = "0";
            param3.Member.Add(member17);

            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Name = "targetDocUrl";
            param4.DataType = "System.String";
            param4.Direction = "in";
            param4.Selection = false;
            param4.Field = result.param[3].field;
            param4.Source = result.param[3].source;
            // The target URL and content type copy the triples of entries 3 and 4.
            param4.Value = result.param[3].value;
            DalsaTix.Core.Model.DotNet.Parameter param5 = new DalsaTix.Core.Model.DotNet.Parameter();
            param5.Name = "docContentType";
            param5.DataType = "System.String";
            param5.Direction = "in";
            param5.Selection = false;
            param5.Field = result.param[4].field;
            param5.Source = result.param[4].source;
            param5.Value = result.param[4].value;
            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Name = "declareAsRecord";
            param6.DataType = "System.Boolean";
            param6.Field = string.Empty;
            param6.Source = "inline";
            param6.Direction = "in";
            // The three booleans take the values of entries 5, 6 and 7 and are forced inline.
            param6.Value = result.param[5].value;
            DalsaTix.Core.Model.DotNet.Parameter param7 = new DalsaTix.Core.Model.DotNet.Parameter();
            param7.Name = "isUniqueIdentifierMapped";
            param7.DataType = "System.Boolean";
            param7.Field = string.Empty;
            param7.Source = "inline";
            param7.Direction = "in";
            param7.Value = result.param[6].value;
            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "online";
            param8.DataType = "System.Boolean";
            param8.Field = string.Empty;
            param8.Source = "inline";
            param8.Direction = "in";
            param8.Value = result.param[7].value;
            DalsaTix.Core.Model.DotNet.Parameter param9 = new DalsaTix.Core.Model.DotNet.Parameter();
            param9.Name = "Return Value";
            param9.Direction = "ret";
            param9.DataType = "System.String";
            param9.Selection = false;
            // The return parameter puts the value of entry 8 into Field, Value and Source.
            param9.Field = param9.Value = param9.Source = result.param[8].value;

            // Nine parameters are added in this order, ending with the return value.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param5);
            parameterCollection.Add(param6);
            parameterCollection.Add(param7);
            parameterCollection.Add(param8);
            parameterCollection.Add(param9);

            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }

        /// <summary>
        /// Gets the MoveItem parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This is Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetMoveItemParameterMappingsXml(string parameterXml)
        {
            // The saved XML needs at least thirteen entries: 0 the location as its first member, 1
            // optional field data, 2 the source category, 3 the source path, 4 optional source
            // categories, 5 the target category, 6 the target path, 7 optional target categories,
            // 8 the item name, 9 the mapped guid, 10 to 12 booleans.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            IntegrationReader reader = new IntegrationReader();

            var id = new IntegrationSiteIdentity();
            id.AddInId = new IntegrationAddInIdentity() { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            // The location is the first member of entry 0, as in the add and delete methods.
            id.Location = result.param[0].member[0].value;
            // A null or empty-Id result keeps the default site for all site-derived values that
            // follow.
            id = reader.GetIntegrationSiteIdUsingLocation(id);
            IntegrationSite integrationSite = new IntegrationSite();
            if (id != null && !string.IsNullOrEmpty(id.Id))
            {
                integrationSite = CustomNodesConverter.GetIntegrationSite(id);
            }

            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSite";
            param2.Field = param2.Source = string.Empty;
            param2.Name = "integrationSite";
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            var memberParam21 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam21.Name = "Identity";
            memberParam21.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            memberParam21.Value = memberParam21.Source = memberParam21.Field = string.Empty;
            memberParam21.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection(); //identity submember
            memberParam21.Selection = false;

            //AddInId subMember
            var memberParam211 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam211.Name = "AddInId";
            memberParam211.MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity";
            memberParam211.Value = memberParam211.Source = memberParam211.Field = string.Empty;
            memberParam211.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam211.Selection = false;
            //AddInId subMember 2
            var memberParam2111 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2111.Name = "Id";
            memberParam2111.MemberType = "System.String";
            memberParam2111.Value = "31F6C9E4B1624B77983D8D3C136667E3";
            memberParam2111.Field = string.Empty;
            memberParam2111.Source = "inline";

            memberParam211.SubMember.Add(memberParam2111);
            memberParam21.SubMember.Add(memberParam211);

            //category subMember
            var memberParam212 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam212.Name = "Category";
            memberParam212.MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity";
            memberParam212.Value = memberParam212.Source = memberParam212.Field = string.Empty;
            memberParam212.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam212.Selection = false;
            //category subMember->Id
            var memberParam2121 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2121.Name = "Id";
            memberParam2121.MemberType = "System.String";
            memberParam2121.Value = integrationSite.Identity.CategoryId;
            memberParam2121.Field = string.Empty;
            memberParam2121.Source = "inline";

            memberParam212.SubMember.Add(memberParam2121);
            memberParam21.SubMember.Add(memberParam212);

            var memberParam213 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam213.Name = "Id";
            memberParam213.MemberType = "System.String";
            memberParam213.Value = integrationSite.Identity.Id;
            memberParam213.Field = string.Empty;
            memberParam213.Source = "inline";

            memberParam21.SubMember.Add(memberParam213);
            var memberParam214 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam214.Name = "Location";
            memberParam214.MemberType = "System.String";
            memberParam214.Value = integrationSite.Identity.Location;
            memberParam214.Field = string.Empty;
            memberParam214.Source = "inline";

            memberParam21.SubMember.Add(memberParam214);
            var memberParam22 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam22.Name = "WebServiceUrl";
            memberParam22.MemberType = "System.String";
            memberParam22.Value = integrationSite.WebServiceUrl;
            memberParam22.Source = "inline";
            memberParam22.Field = string.Empty;
            var memberParam23 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam23.Name = "Name";
            memberParam23.MemberType = "System.String";
            memberParam23.Value = integrationSite.Name;
            memberParam23.Field = string.Empty;
            memberParam23.Source = "inline";

            var memberParam24 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam24.Name = "IntegrationSiteSettings";
            memberParam24.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting[]";
            memberParam24.Value = memberParam24.Source = memberParam24.Field = string.Empty;
            memberParam24.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam24.Selection = false;

            var memberParam25 = new DalsaTix.Core.Model.DotNet.Member();
            var memberParam26 = new DalsaTix.Core.Model.DotNet.Member();

            // User name and password are found by setting name, with the user-name compare
            // case-insensitive and the password compare exact.
            var currentUserSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(u => string.Compare(u.Name, "UserName", StringComparison.OrdinalIgnoreCase) == 0);
            var passwordSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(item => item.Name == "EncryptedPassword");
            if (currentUserSetting != null)
            {
                var mpar25 = new DalsaTix.Core.Model.DotNet.Member();
                mpar25.Value = mpar25.Source = mpar25.Field = string.Empty;
                mpar25.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar25.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();

                var mSs1 = new DalsaTix.Core.Model.DotNet.Member();
                mSs1.Name = "Name";
                mSs1.MemberType = "System.String";
                mSs1.Value = currentUserSetting.Name;
                mSs1.Field = string.Empty;
                mSs1.Source = "inline";
                mpar25.SubMember.Add(mSs1);

                var mSs2 = new DalsaTix.Core.Model.DotNet.Member();
                mSs2.Name = "Value";
                mSs2.MemberType = "System.String";
                mSs2.Value = currentUserSetting.Value;
                mSs2.Field = string.Empty;
                mSs2.Source = "inline";

                mpar25.SubMember.Add(mSs2);

                memberParam24.SubMember.Add(mpar25);

                memberParam25.Name = "UserName";
                memberParam25.MemberType = "System.String";
                memberParam25.Value = currentUserSetting.Value;
                memberParam25.Field = string.Empty;
                memberParam25.Source = "inline";
            }

            if (passwordSetting != null)
            {
                var mpar26 = new DalsaTix.Core.Model.DotNet.Member();
                mpar26.Value = mpar26.Source = mpar26.Field = string.Empty;
                mpar26.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar26.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                var mbr26 = new DalsaTix.Core.Model.DotNet.Member();
                mbr26.Name = "Name";
                mbr26.MemberType = "System.String";
                mbr26.Value = passwordSetting.Name;
                mbr26.Field = string.Empty;
                mbr26.Source = "inline";
                mpar26.SubMember.Add(mbr26);
                var mbr262 = new DalsaTix.Core.Model.DotNet.Member();
                mbr262.Name = "Value";
                mbr262.MemberType = "System.String";
                mbr262.Value = passwordSetting.Value;
                mbr262.Field = string.Empty;
                mbr262.Source = "inline";

                mpar26.SubMember.Add(mbr262);
                memberParam24.SubMember.Add(mpar26);

                memberParam26.Name = "Password";
                memberParam26.MemberType = "System.String";
                memberParam26.Value = passwordSetting.Value;
                memberParam26.Field = string.Empty;
                memberParam26.Source = "inline";
            }

            var memberParam27 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam27.Name = "Online";
            memberParam27.MemberType = "System.Boolean";
            memberParam27.Source = "inline";
            memberParam27.Field = string.Empty;
            // The online flag renders as "True" or "False".
            memberParam27.Value = integrationSite.Online.ToString();

            // The site member order matches the add and delete methods.
            param2.Member.Add(memberParam21);
            param2.Member.Add(memberParam23);
            param2.Member.Add(memberParam22);
            param2.Member.Add(memberParam24);
            param2.Member.Add(memberParam27);
            param2.Member.Add(memberParam25);
            param2.Member.Add(memberParam26);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Direction = "in";
            param3.DataType = "Agility.Sdk.Model.Integration.IntegrationData[]";
            param3.Field = param3.Source = string.Empty;
            param3.Name = "fields";
            param3.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            // The fields list is optional. Each saved member needs two member1 items: item 0's
            // value becomes RuntimeName and item 1's triple becomes Value; Name stays empty.
            if (result.param[1].member != null)
            {
                foreach (member mbr in result.param[1].member)
                {
                    var memberParam3 = new DalsaTix.Core.Model.DotNet.Member();
                    memberParam3.Source = string.Empty;
                    memberParam3.Field = string.Empty;
                    memberParam3.Value = string.Empty;
                    memberParam3.MemberType = "Agility.Sdk.Model.Integration.IntegrationData";

                    memberParam3.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    memberParam3.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member()
                    {
                        Name = "Name",
                        Source = "inline",
                        MemberType = "System.String",
                        Value = string.Empty,
                        Field = string.Empty
                    });

                    // Unlike the add method, RuntimeName here also gets an explicitly empty Field.
                    memberParam3.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member()
                    {
                        Name = "RuntimeName",
                        Source = "inline",
                        MemberType = "System.String",
                        Value = mbr.member1[0].value,
                        Field = string.Empty
                    });

                    var memberParam32 = new DalsaTix.Core.Model.DotNet.Member();
                    memberParam32.Name = "Value";
                    memberParam32.Source = "inline";
                    memberParam32.MemberType = "System.Object";
                    memberParam32.Field = mbr.member1[1].field;
                    memberParam32.Source = mbr.member1[1].source;
                    memberParam32.Value = mbr.member1[1].value;

                    memberParam3.SubMember.Add(memberParam32);
                    param3.Member.Add(memberParam3);
                }
            }

            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Direction = "in";
            param4.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory";
            param4.Field = param4.Source = string.Empty;
            param4.Name = "integrationEventCategory";
            param4.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            var memberParam41 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam41.Name = "Id";
            memberParam41.MemberType = "System.String";
            // The source category takes Id and Type from the first two members of entry 2.
            memberParam41.Value = result.param[2].member[0].value;
            memberParam41.Field = string.Empty;
            memberParam41.Source = "inline";

            var memberParam42 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam42.Name = "Type";
            memberParam42.MemberType = "System.String";
            memberParam42.Value = result.param[2].member[1].value;
            memberParam42.Field = string.Empty;
            memberParam42.Source = "inline";

            param4.Member.Add(memberParam41);
            param4.Member.Add(memberParam42);

            DalsaTix.Core.Model.DotNet.Parameter param5 = new DalsaTix.Core.Model.DotNet.Parameter();
            param5.Name = "relativePath";
            param5.DataType = "System.String";
            param5.Direction = "in";
            param5.Selection = false;
            param5.Field = result.param[3].field;
            param5.Source = result.param[3].source;
            param5.Value = result.param[3].value;

            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Direction = "in";
            param6.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]";
            param6.Field = param6.Source = string.Empty;
            param6.Name = "sourceCategories";
            param6.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // Source categories come from entry 4's optional list, each with Id from member1[0]
            // and the fixed Type "101".
            if (result.param[4].member != null)
            {
                foreach (member mbr in result.param[4].member)
                {
                    var member = new DalsaTix.Core.Model.DotNet.Member { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    member.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Id", MemberType = "System.String", Value = mbr.member1[0].value, Field = string.Empty, Source = "inline" });
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Type", MemberType = "System.String", Value = "101", Field = string.Empty, Source = "inline" });

                    param6.Member.Add(member);
                }
            }

            DalsaTix.Core.Model.DotNet.Parameter param7 = new DalsaTix.Core.Model.DotNet.Parameter();
            param7.Direction = "in";
            param7.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory";
            param7.Field = param7.Source = string.Empty;
            param7.Name = "targetIntegrationEventCategory";
            param7.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            var memberParam71 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam71.Name = "Id";
            memberParam71.MemberType = "System.String";
            // The target category reads Id and Type from entry 5's first two members; fewer
            // members make these reads fail.
            memberParam71.Value = result.param[5].member[0].value;
            memberParam71.Field = string.Empty;
            memberParam71.Source = "inline";

            var memberParam72 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam72.Name = "Type";
            memberParam72.MemberType = "System.String";
            memberParam72.Value = result.param[5].member[1].value;
            memberParam72.Field = string.Empty;
            memberParam72.Source = "inline";

            param7.Member.Add(memberParam71);
            param7.Member.Add(memberParam72);

            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "targetRelativePath";
            param8.DataType = "System.String";
            param8.Direction = "in";
            param8.Selection = false;
            param8.Field = result.param[6].field;
            param8.Source = result.param[6].source;
            // The target path copies entry 6's full triple.
            param8.Value = result.param[6].value;

            DalsaTix.Core.Model.DotNet.Parameter param9 = new DalsaTix.Core.Model.DotNet.Parameter();
            param9.Direction = "in";
            param9.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]";
            param9.Field = param9.Source = string.Empty;
            param9.Name = "targetCategories";
            param9.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // Target categories are built from entry 7 the same way as the source categories, with
            // Type fixed at "101".
            if (result.param[7].member != null)
            {
                foreach (member mbr in result.param[7].member)
                {
                    var memberParam9 = new DalsaTix.Core.Model.DotNet.Member { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    memberParam9.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    memberParam9.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Id", MemberType = "System.String", Value = mbr.member1[0].value, Field = string.Empty, Source = "inline" });
                    memberParam9.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Type", MemberType = "System.String", Value = "101", Field = string.Empty, Source = "inline" });

                    param9.Member.Add(memberParam9);
                }
            }

            DalsaTix.Core.Model.DotNet.Parameter param10 = new DalsaTix.Core.Model.DotNet.Parameter();
            param10.Name = "itemName";
            param10.DataType = "System.String";
            param10.Direction = "in";
            param10.Selection = false;
            // The item name copies entry 8's triple and the mapped guid copies entry 9's.
            param10.Field = result.param[8].field;
            param10.Source = result.param[8].source;
            param10.Value = result.param[8].value;

            DalsaTix.Core.Model.DotNet.Parameter param11 = new DalsaTix.Core.Model.DotNet.Parameter();
            param11.Name = "mappedGuid";
            param11.DataType = "System.String";
            param11.Direction = "in";
            param11.Selection = false;
            param11.Field = result.param[9].field;
            param11.Source = result.param[9].source;
            param11.Value = result.param[9].value;
            DalsaTix.Core.Model.DotNet.Parameter param12 = new DalsaTix.Core.Model.DotNet.Parameter();
            param12.Name = "checkInDocument";
            param12.DataType = "System.Boolean";
            param12.Source = "inline";
            param12.Field = string.Empty;
            param12.Direction = "in";
            // The three booleans take the values of entries 10, 11 and 12, forced inline.
            param12.Value = result.param[10].value;
            DalsaTix.Core.Model.DotNet.Parameter param13 = new DalsaTix.Core.Model.DotNet.Parameter();
            param13.Name = "declareAsRecord";
            param13.DataType = "System.Boolean";
            param13.Source = "inline";
            param13.Field = string.Empty;
            param13.Direction = "in";
            param13.Value = result.param[11].value;
            DalsaTix.Core.Model.DotNet.Parameter param14 = new DalsaTix.Core.Model.DotNet.Parameter();
            param14.Name = "overwrite";
            param14.DataType = "System.Boolean";
            param14.Source = "inline";
            param14.Field = string.Empty;
            param14.Direction = "in";
            param14.Value = result.param[12].value;

            // Fourteen parameters are added in this order; none has the "ret" direction.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param5);
            parameterCollection.Add(param6);
            parameterCollection.Add(param7);
            parameterCollection.Add(param8);
            parameterCollection.Add(param9);
            parameterCollection.Add(param10);
            parameterCollection.Add(param11);
            parameterCollection.Add(param12);
            parameterCollection.Add(param13);
            parameterCollection.Add(param14);

            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }

        /// <summary>
        /// Gets the GetDocument parameter mappings XML.
        /// </summary>
        /// <param name="parameterXml">The parameter XML.</param>
        /// <returns>System.String.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetGetDocumentParameterMappingsXml(string parameterXml)
        {
            // The saved XML needs at least seven entries and may have an eighth: 0 the location as
            // its first member, 1 the list category, 2 optional parent categories, 3 the relative
            // path, 4 the document name, 5 the save path, 6 the checkout flag, 7 the optional
            // mapped guid.
            parameters result = UpgradeConstants.DeserializeParameterXml(parameterXml);

            IntegrationReader reader = new IntegrationReader();

            var id = new IntegrationSiteIdentity();
            id.AddInId = new IntegrationAddInIdentity() { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            // The location is the first member of entry 0, so entry 0 must carry at least one
            // member.
            id.Location = result.param[0].member[0].value;
            // When this lookup finds nothing usable, the default site object feeds the identity,
            // name, URL, settings and online values.
            id = reader.GetIntegrationSiteIdUsingLocation(id);
            IntegrationSite integrationSite = new IntegrationSite();
            if (id != null && !string.IsNullOrEmpty(id.Id))
            {
                integrationSite = CustomNodesConverter.GetIntegrationSite(id);
            }
            DalsaTix.Core.Model.DotNet.ParameterCollection parameterCollection = new DalsaTix.Core.Model.DotNet.ParameterCollection();

            DalsaTix.Core.Model.DotNet.Parameter param1 = new DalsaTix.Core.Model.DotNet.Parameter();
            param1.Direction = "in";
            param1.DataType = "System.String";
            param1.Name = "sessionId";
            param1.Value = param1.Source = param1.Field = "SPP_SYSTEM_SESSION_ID";
            param1.Selection = false;
            DalsaTix.Core.Model.DotNet.Parameter param2 = new DalsaTix.Core.Model.DotNet.Parameter();
            param2.Direction = "in";
            param2.DataType = "Agility.Sdk.Model.Integration.IntegrationSite";
            param2.Field = param2.Source = string.Empty;
            param2.Name = "integrationSite";
            param2.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();

            var memberParam21 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam21.Name = "Identity";
            memberParam21.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity";
            memberParam21.Value = memberParam21.Source = memberParam21.Field = string.Empty;
            memberParam21.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection(); //identity submember
            memberParam21.Selection = false;

            //AddInId subMember
            var memberParam211 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam211.Name = "AddInId";
            memberParam211.MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity";
            memberParam211.Value = memberParam211.Source = memberParam211.Field = string.Empty;
            memberParam211.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam211.Selection = false;
            //AddInId subMember 2
            var memberParam2111 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2111.Name = "Id";
            memberParam2111.MemberType = "System.String";
            memberParam2111.Value = "31F6C9E4B1624B77983D8D3C136667E3";
            memberParam2111.Field = string.Empty;
            memberParam2111.Source = "inline";

            memberParam211.SubMember.Add(memberParam2111);
            memberParam21.SubMember.Add(memberParam211);

            //category subMember
            var memberParam212 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam212.Name = "Category";
            memberParam212.MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity";
            memberParam212.Value = memberParam212.Source = memberParam212.Field = string.Empty;
            memberParam212.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam212.Selection = false;
            //category subMember->Id
            var memberParam2121 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam2121.Name = "Id";
            memberParam2121.MemberType = "System.String";
            memberParam2121.Value = integrationSite.Identity.CategoryId;
            memberParam2121.Field = string.Empty;
            memberParam2121.Source = "inline";

            memberParam212.SubMember.Add(memberParam2121);
            memberParam21.SubMember.Add(memberParam212);

            var memberParam213 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam213.Name = "Id";
            memberParam213.MemberType = "System.String";
            memberParam213.Value = integrationSite.Identity.Id;
            memberParam213.Field = string.Empty;
            memberParam213.Source = "inline";

            memberParam21.SubMember.Add(memberParam213);
            var memberParam214 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam214.Name = "Location";
            memberParam214.MemberType = "System.String";
            memberParam214.Value = integrationSite.Identity.Location;
            memberParam214.Field = string.Empty;
            memberParam214.Source = "inline";

            memberParam21.SubMember.Add(memberParam214);
            var memberParam22 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam22.Name = "WebServiceUrl";
            memberParam22.MemberType = "System.String";
            memberParam22.Value = integrationSite.WebServiceUrl;
            memberParam22.Source = "inline";
            memberParam22.Field = string.Empty;
            var memberParam23 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam23.Name = "Name";
            memberParam23.MemberType = "System.String";
            memberParam23.Value = integrationSite.Name;
            memberParam23.Field = string.Empty;
            memberParam23.Source = "inline";

            var memberParam24 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam24.Name = "IntegrationSiteSettings";
            memberParam24.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting[]";
            memberParam24.Value = memberParam24.Source = memberParam24.Field = string.Empty;
            memberParam24.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
            memberParam24.Selection = false;

            var memberParam25 = new DalsaTix.Core.Model.DotNet.Member();
            var memberParam26 = new DalsaTix.Core.Model.DotNet.Member();

            // The same by-name settings search as the other site-object methods; a missing setting
            // adds no settings array item.
            var currentUserSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(u => string.Compare(u.Name, "UserName", StringComparison.OrdinalIgnoreCase) == 0);
            var passwordSetting = integrationSite.IntegrationSiteSettings.FirstOrDefault(item => item.Name == "EncryptedPassword");
            if (currentUserSetting != null)
            {
                var mpar25 = new DalsaTix.Core.Model.DotNet.Member();
                mpar25.Value = mpar25.Source = mpar25.Field = string.Empty;
                mpar25.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar25.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();

                var mSs1 = new DalsaTix.Core.Model.DotNet.Member();
                mSs1.Name = "Name";
                mSs1.MemberType = "System.String";
                mSs1.Value = currentUserSetting.Name;
                mSs1.Field = string.Empty;
                mSs1.Source = "inline";
                mpar25.SubMember.Add(mSs1);

                var mSs2 = new DalsaTix.Core.Model.DotNet.Member();
                mSs2.Name = "Value";
                mSs2.MemberType = "System.String";
                mSs2.Value = currentUserSetting.Value;
                mSs2.Field = string.Empty;
                mSs2.Source = "inline";

                mpar25.SubMember.Add(mSs2);

                memberParam24.SubMember.Add(mpar25);

                memberParam25.Name = "UserName";
                memberParam25.MemberType = "System.String";
                memberParam25.Value = currentUserSetting.Value;
                memberParam25.Field = string.Empty;
                memberParam25.Source = "inline";
            }

            if (passwordSetting != null)
            {
                var mpar26 = new DalsaTix.Core.Model.DotNet.Member();
                mpar26.Value = mpar26.Source = mpar26.Field = string.Empty;
                mpar26.MemberType = "Agility.Sdk.Model.Integration.IntegrationSiteSetting";
                mpar26.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                var mbr26 = new DalsaTix.Core.Model.DotNet.Member();
                mbr26.Name = "Name";
                mbr26.MemberType = "System.String";
                mbr26.Value = passwordSetting.Name;
                mbr26.Field = string.Empty;
                mbr26.Source = "inline";
                mpar26.SubMember.Add(mbr26);
                var mbr262 = new DalsaTix.Core.Model.DotNet.Member();
                mbr262.Name = "Value";
                mbr262.MemberType = "System.String";
                mbr262.Value = passwordSetting.Value;
                mbr262.Field = string.Empty;
                mbr262.Source = "inline";

                mpar26.SubMember.Add(mbr262);
                memberParam24.SubMember.Add(mpar26);

                memberParam26.Name = "Password";
                memberParam26.MemberType = "System.String";
                memberParam26.Value = passwordSetting.Value;
                memberParam26.Field = string.Empty;
                memberParam26.Source = "inline";
            }

            var memberParam27 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam27.Name = "Online";
            memberParam27.MemberType = "System.Boolean";
            memberParam27.Source = "inline";
            memberParam27.Field = string.Empty;
            // The online flag renders as "True" or "False".
            memberParam27.Value = integrationSite.Online.ToString();

            // Site members are added as Identity, Name, WebServiceUrl, IntegrationSiteSettings,
            // Online, UserName, Password.
            param2.Member.Add(memberParam21);
            param2.Member.Add(memberParam23);
            param2.Member.Add(memberParam22);
            param2.Member.Add(memberParam24);
            param2.Member.Add(memberParam27);
            param2.Member.Add(memberParam25);
            param2.Member.Add(memberParam26);

            DalsaTix.Core.Model.DotNet.Parameter param3 = new DalsaTix.Core.Model.DotNet.Parameter();
            param3.Direction = "in";
            param3.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory";
            param3.Field = param3.Source = string.Empty;
            param3.Name = "List";
            param3.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            var memberParam31 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam31.Name = "Id";
            memberParam31.MemberType = "System.String";
            // The list parameter takes Id and Type from the first two members of entry 1.
            memberParam31.Value = result.param[1].member[0].value;
            memberParam31.Field = string.Empty;
            memberParam31.Source = "inline";

            var memberParam32 = new DalsaTix.Core.Model.DotNet.Member();
            memberParam32.Name = "Type";
            memberParam32.MemberType = "System.String";
            memberParam32.Value = result.param[1].member[1].value;
            memberParam32.Field = string.Empty;
            memberParam32.Source = "inline";

            param3.Member.Add(memberParam31);
            param3.Member.Add(memberParam32);

            DalsaTix.Core.Model.DotNet.Parameter param4 = new DalsaTix.Core.Model.DotNet.Parameter();
            param4.Direction = "in";
            param4.DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]";
            param4.Field = param4.Source = string.Empty;
            param4.Name = "parentCategories";
            param4.Member = new DalsaTix.Core.Model.DotNet.MemberCollection();
            // Parent categories come from entry 2's optional list, each with Id from member1[0]
            // and the fixed Type "101".
            if (result.param[2].member != null)
            {
                foreach (member mbr in result.param[2].member)
                {
                    var member = new DalsaTix.Core.Model.DotNet.Member { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    member.SubMember = new DalsaTix.Core.Model.DotNet.MemberCollection();
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Id", MemberType = "System.String", Value = mbr.member1[0].value, Field = string.Empty, Source = "inline" });
                    member.SubMember.Add(new DalsaTix.Core.Model.DotNet.Member() { Name = "Type", MemberType = "System.String", Value = "101", Field = string.Empty, Source = "inline" });

                    param4.Member.Add(member);
                }
            }

            DalsaTix.Core.Model.DotNet.Parameter param5 = new DalsaTix.Core.Model.DotNet.Parameter();
            param5.Name = "relativePath";
            param5.DataType = "System.String";
            param5.Direction = "in";
            param5.Selection = false;
            // The relative path, document name and save path copy the full triples of entries 3, 4
            // and 5.
            param5.Field = result.param[3].field;
            param5.Source = result.param[3].source;
            param5.Value = result.param[3].value;
            DalsaTix.Core.Model.DotNet.Parameter param6 = new DalsaTix.Core.Model.DotNet.Parameter();
            param6.Name = "documentName";
            param6.DataType = "System.String";
            param6.Direction = "in";
            param6.Selection = false;
            param6.Field = result.param[4].field;
            param6.Source = result.param[4].source;
            param6.Value = result.param[4].value;
            DalsaTix.Core.Model.DotNet.Parameter param7 = new DalsaTix.Core.Model.DotNet.Parameter();
            param7.Name = "documentSavePath";
            param7.DataType = "System.String";
            param7.Direction = "in";
            param7.Selection = false;
            param7.Field = result.param[5].field;
            param7.Source = result.param[5].source;
            param7.Value = result.param[5].value;
            DalsaTix.Core.Model.DotNet.Parameter param8 = new DalsaTix.Core.Model.DotNet.Parameter();
            param8.Name = "checkout";
            param8.DataType = "System.Boolean";
            param8.Source = "inline";
            param8.Field = string.Empty;
            param8.Direction = "in";
            // The checkout flag is forced inline and takes the value of entry 6.
            param8.Value = result.param[6].value;
            DalsaTix.Core.Model.DotNet.Parameter param9 = new DalsaTix.Core.Model.DotNet.Parameter();
            param9.Name = "mappedGuid";
            param9.DataType = "System.String";
            param9.Direction = "in";
            param9.Selection = false;
            // The mapped guid is optional. With exactly seven entries, Field, Source and Value are
            // all empty strings; with eight or more, entry 7's triple is copied.
            if (result.param.Length > 7)
            {
                param9.Field = result.param[7].field;
                param9.Source = result.param[7].source;
                param9.Value = result.param[7].value;
            }
            else
            {
                param9.Field = string.Empty;
                param9.Source = string.Empty;
                param9.Value = string.Empty;
            }

            // Nine parameters are added in this order and none is a return parameter.
            parameterCollection.Add(param1);
            parameterCollection.Add(param2);
            parameterCollection.Add(param3);
            parameterCollection.Add(param4);
            parameterCollection.Add(param5);
            parameterCollection.Add(param6);
            parameterCollection.Add(param7);
            parameterCollection.Add(param8);
            parameterCollection.Add(param9);

            // Serialization and trimming are the same final step as in every other method here.
            string xml = UpgradeConstants.SerializeParameters(parameterCollection);
            return xml.Trim();
        }
    }
}
