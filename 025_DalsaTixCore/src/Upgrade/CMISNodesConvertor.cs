/*
 * Rebuilds the parameter mapping XML of document and folder workflow nodes: it reads entries from
 * an input layout by fixed position and writes them out as a tree of named, typed Parameter and
 * Member objects. Each public method deserializes its argument with
 * UpgradeConstants.DeserializeParameterXml and, when the first entry's first member is typed
 * System.String, looks up the site through CustomNodesConverter.GetIntegrationSite to recover its
 * location and category id. It then builds a ParameterCollection in a fixed order and returns the
 * trimmed output of UpgradeConstants.SerializeParameters. Every method opens with the same
 * sessionId and siteIdentity parameters. The class keeps no state, so the methods are independent
 * and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Integration;
using member = DalsaTix.Core.Model.DotNetController.member;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// The class declares no fields; every method works only on its string argument and static
    /// helpers, so a single instance can serve any number of calls, including concurrent ones, as
    /// far as the helpers allow.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "This is Ok")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
    public class CMISNodesConvertor
    {
        /// <summary>
        /// Maps the add-document node. The input is read by position: entry 0 holds the site id in
        /// its first member, 1 the list id and type, 2 the field list, 3 the source file path, 4
        /// the parent categories and 5 the relative path. Entries 6 and 7 are optional versioning
        /// and document type values, and the last entry is always the return mapping, so at least
        /// seven entries are needed. Fewer entries, or a missing first member, make the fixed
        /// indexing throw before any XML is produced.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetAddDocumentNodeParameterMappingsXml(string parameterXml)
        {
            // Every later read indexes the param array of this deserialized object directly; there
            // are no bounds checks, so the input's shape is a precondition rather than something
            // validated here.
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            // Both start empty and stay empty unless the site lookup below succeeds, so the
            // Category Id and Location members are still written, just with empty values.
            string categoryId = string.Empty, location = string.Empty;
            // The lookup runs only when the site member is typed System.String; for any other type
            // the lookup is skipped, yet the raw value is still copied into the siteIdentity Id
            // member further down.
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                // The add-in id used for the lookup is the same fixed string later written into
                // the AddInId member, so the two must be changed together or the lookup and the
                // emitted identity would disagree.
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                // The lookup result and its Identity are both null-checked; either being null
                // leaves location and categoryId as empty strings instead of throwing.
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }

            // The order of Add calls on this collection, done together at the end, fixes the order
            // of parameters in the serialized XML.
            ParameterCollection modifiedObj = new ParameterCollection();

            // The session parameter is identical in every method: Value, Source and Field all
            // carry the same session token literal, and nothing from the input is used.
            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Value = "SPP_SYSTEM_SESSION_ID",
                Source = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            // siteIdentity is built as a nested tree: Id, then AddInId with its own Id child, then
            // Category with its own Id child, then Location. In this method and the find method Id
            // is added first; the other methods add it after Category.
            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member idMember1 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Source = "inline",
                Field = string.Empty,
                Value = parameterXmlObj.param[0].member[0].value,
                Selection = false
            };
            param2.Member.Add(idMember1);

            // AddInId and Category are container members: their own Value, Source and Field stay
            // empty and their content lives only in SubMember, which must be created here because
            // children are added to it right after.
            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            // The category id comes from the site lookup, not from the input, so it is empty
            // whenever the lookup was skipped or found nothing.
            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            // The list parameter takes entry 1's first two members as Id and Type, by position;
            // entry 1 must therefore have at least two members.
            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Name = "list",
                Member = new MemberCollection()
            };

            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[1].value,
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            // Parent categories come from entry 4, not entry 3; the index order in the input
            // differs from the order of the output parameters.
            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };

            // A null member array on entry 4 leaves parentCategories with an empty Member
            // collection instead of failing.
            if (parameterXmlObj.param[4].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[4].member)
                {
                    // memberChildObj refers to the same object as memberObj, so assigning its
                    // SubMember and adding it to param4 act on one instance; each loop pass makes
                    // a fresh one.
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObjParam3 = new MemberCollection();
                    memberCollectionObjParam3.Add(new Member() { Name = "Id", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty, Source = "inline" });
                    // Only the Id is taken from the input member's first child; Type is always
                    // written as "0" whatever the input held, so each parent category needs at
                    // least one child entry.
                    memberCollectionObjParam3.Add(new Member() { Name = "Type", MemberType = "System.String", Value = "0", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObjParam3;
                    param4.Member.Add(memberChildObj);
                }
            }

            // The fields parameter is filled from entry 2. Each input member becomes an
            // IntegrationData member with a Name child and a Value child.
            Parameter param5 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationData[]",
                Source = string.Empty,
                Field = string.Empty,
                Name = "fields",
                Member = new MemberCollection()
            };

            if (parameterXmlObj.param[2].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[2].member)
                {
                    Member memberObj = new Member() { Source = string.Empty, Field = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationData" };
                    // subMember and memberChildObj are both aliases of memberObj, so the Value
                    // child added through memberChildObj lands in the same collection that was set
                    // through subMember, after the Name child.
                    Member subMember = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    // Name copies only the value of the input member's first child and is always
                    // inline, while Value below copies field, source and value of the second
                    // child. Every field member therefore needs at least two children.
                    memberCollectionObj.Add(new Member() { Name = "Name", Source = "inline", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty });
                    subMember.SubMember = memberCollectionObj;
                    Member memberChildObj = memberObj;
                    Member memberChildObjValue = new Member() { Name = "Value", Source = "inline", MemberType = "System.Object" };
                    memberChildObjValue.Field = parameterObj.member1[1].field;
                    memberChildObjValue.Source = parameterObj.member1[1].source;
                    memberChildObjValue.Value = parameterObj.member1[1].value;
                    memberChildObj.SubMember.Add(memberChildObjValue);
                    param5.Member.Add(memberChildObj);
                }
            }

            // sourceDocFilePath copies field, source and value unchanged from entry 3, so a
            // mapping to a workflow field stays a field mapping.
            Parameter param6 = new Parameter()
            {
                Name = "sourceDocFilePath",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = parameterXmlObj.param[3].field,
                Source = parameterXmlObj.param[3].source,
                Value = parameterXmlObj.param[3].value
            };

            // relativePath comes from entry 5, after the parent categories at entry 4.
            Parameter param7 = new Parameter()
            {
                Name = "relativePath",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = parameterXmlObj.param[5].field,
                Source = parameterXmlObj.param[5].source,
                Value = parameterXmlObj.param[5].value
            };

            Parameter param8 = new Parameter()
            {
                Name = "versioningState",
                DataType = "System.Int16",
                Direction = "in",
                Selection = false,
                Field = string.Empty,
                Source = "inline"
            };
            // With 8 or 9 entries, entry 6 holds the versioning state. With 7 entries there is no
            // versioning entry, so the default is written: the short value of
            // VersioningState.Major, formatted with the invariant culture so the digits match the
            // System.Int16 data type on any machine culture.
            if (parameterXmlObj.param.Length > 7)
            {
                param8.Value = parameterXmlObj.param[6].value;
            }
            else
            {
                param8.Value = ((short)DalsaTix.Core.Model.Enumerations.VersioningState.Major).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            Parameter param9 = new Parameter()
            {
                Name = "documentType",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = string.Empty,
                Source = "inline"
            };
            // Only with 9 entries is entry 7 the document type; with 7 or 8 entries the literal
            // cmis:document is written instead.
            if (parameterXmlObj.param.Length > 8)
            {
                param9.Value = parameterXmlObj.param[7].value;
            }
            else
            {
                param9.Value = "cmis:document";
            }

            Parameter param10 = new Parameter()
            {
                Direction = "ret",
                DataType = "System.String",
                Name = "Return Value",
                Selection = false,
                Value = string.Empty,
                Field = string.Empty,
                Source = string.Empty

            };
            // The return mapping is always the last entry: with 7 entries it is entry 6, with 8
            // entry 7, with 9 entry 8. Its value is copied into Value, Field and Source alike. Any
            // other count leaves all three empty.
            if (parameterXmlObj.param.Length == 7)
            {
                param10.Value = parameterXmlObj.param[6].value;
                param10.Field = parameterXmlObj.param[6].value;
                param10.Source = parameterXmlObj.param[6].value;
            }
            else if (parameterXmlObj.param.Length == 8)
            {
                param10.Value = parameterXmlObj.param[7].value;
                param10.Field = parameterXmlObj.param[7].value;
                param10.Source = parameterXmlObj.param[7].value;
            }
            else if (parameterXmlObj.param.Length == 9)
            {
                param10.Value = parameterXmlObj.param[8].value;
                param10.Field = parameterXmlObj.param[8].value;
                param10.Source = parameterXmlObj.param[8].value;
            }


            // Ten parameters are added in the output order: session, site, list, parent
            // categories, fields, source path, relative path, versioning, document type and
            // return.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);
            modifiedObj.Add(param6);
            modifiedObj.Add(param7);
            modifiedObj.Add(param8);
            modifiedObj.Add(param9);
            modifiedObj.Add(param10);

            // The serialized text is trimmed so that leading or trailing whitespace from the
            // serializer does not end up in the stored mapping.
            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();

        }

        /// <summary>
        /// Maps the update-document node. Input positions: 0 site, 1 list id and type, 2 fields, 3
        /// parent categories, 4 document id, then an optional document type and finally the return
        /// mapping. At least six entries are needed. The site lookup and session and site
        /// parameters follow the same steps as in the add-document method.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetUpdateDocumentNodeParameterMappingsXml(string parameterXml)
        {
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            string categoryId = string.Empty, location = string.Empty;
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }
            ParameterCollection modifiedObj = new ParameterCollection();

            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Value = "SPP_SYSTEM_SESSION_ID",
                Source = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            // This siteIdentity sets no Value of its own, and its Id member is added after AddInId
            // and Category rather than first.
            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            // The site id member is written even when the lookup was skipped, because it copies
            // the raw input value directly.
            Member idMember2 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[0].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(idMember2);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            // The list parameter here is named with a capital L, unlike the add and find methods;
            // the name is written as is into the XML.
            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Field = string.Empty,
                Name = "List",
                Member = new MemberCollection()
            };

            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[1].value,
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };
            // Parent categories are read from entry 3 in this method; as in the add method, Type
            // is always written as "0".
            if (parameterXmlObj.param[3].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[3].member)
                {
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Id", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty, Source = "inline" });
                    memberCollectionObj.Add(new Member() { Name = "Type", MemberType = "System.String", Value = "0", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObj;
                    param4.Member.Add(memberChildObj);
                }
            }

            Parameter param5 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationData[]",
                Source = string.Empty,
                Field = string.Empty,
                Name = "fields",
                Member = new MemberCollection()
            };

            // Fields are read from entry 2 and built like in the add method: Name takes the first
            // child's value and Value copies the second child's field, source and value.
            if (parameterXmlObj.param[2].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[2].member)
                {
                    Member memberObj = new Member() { Source = string.Empty, Field = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationData" };
                    Member subMember = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Name", Source = "inline", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty });
                    subMember.SubMember = memberCollectionObj;
                    Member memberChildObj = memberObj;
                    Member memberChildObjValue = new Member() { Name = "Value", Source = "inline", MemberType = "System.Object" };
                    memberChildObjValue.Field = parameterObj.member1[1].field;
                    memberChildObjValue.Source = parameterObj.member1[1].source;
                    memberChildObjValue.Value = parameterObj.member1[1].value;
                    memberChildObj.SubMember.Add(memberChildObjValue);
                    param5.Member.Add(memberChildObj);
                }
            }

            // documentId is taken from entry 4 with field, source and value preserved.
            Parameter param6 = new Parameter(); ;
            param6.Name = "documentId";
            param6.DataType = "System.String";
            param6.Direction = "in";
            param6.Selection = false;

            param6.Field = parameterXmlObj.param[4].field;
            param6.Source = parameterXmlObj.param[4].source;
            param6.Value = parameterXmlObj.param[4].value;

            Parameter param7 = new Parameter()
            {
                Name = "documentType",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = string.Empty,
                Source = "inline"
            };
            // With 7 entries, entry 5 is the document type; with 6 entries it is absent and
            // cmis:document is written.
            if (parameterXmlObj.param.Length > 6)
            {
                param7.Value = parameterXmlObj.param[5].value;
            }
            else
            {
                param7.Value = "cmis:document";
            }

            Parameter param8 = new Parameter()
            {
                Direction = "ret",
                DataType = "System.String",
                Name = "Return Value",
                Selection = false,
                Value = string.Empty,
                Field = string.Empty,
                Source = string.Empty
            };
            // The return mapping is the last entry: entry 5 with 6 entries, entry 6 with 7. Unlike
            // the add method, field, source and value are copied separately. Any other count
            // leaves it empty.
            if (parameterXmlObj.param.Length == 6)
            {

                param8.Field = parameterXmlObj.param[5].field;
                param8.Source = parameterXmlObj.param[5].source;
                param8.Value = parameterXmlObj.param[5].value;
            }
            else if (parameterXmlObj.param.Length == 7)
            {
                param8.Field = parameterXmlObj.param[6].field;
                param8.Source = parameterXmlObj.param[6].source;
                param8.Value = parameterXmlObj.param[6].value;
            }

            // Eight parameters in output order: session, site, list, parent categories, fields,
            // document id, document type and return.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);
            modifiedObj.Add(param6);
            modifiedObj.Add(param7);
            modifiedObj.Add(param8);


            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();
        }

        /// <summary>
        /// Maps the get-document node. It has no optional entries and no fields parameter: 0 site,
        /// 1 list, 2 parent categories, 3 relative path, 4 document name, 5 document id, 6 save
        /// path, 7 checkout flag, 8 return mapping. Nine entries are required, and any fewer throws
        /// on the fixed indexing.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetGetDocumentNodeParameterMappingsXml(string parameterXml)
        {
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            string categoryId = string.Empty, location = string.Empty;
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }
            ParameterCollection modifiedObj = new ParameterCollection();

            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            // siteIdentity is built the same way as in the update method, with Id after Category.
            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            Member idMember2 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[0].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(idMember2);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Field = string.Empty,
                Name = "List",
                Member = new MemberCollection()
            };

            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[1].value,
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };
            // Parent categories come from entry 2 here, since this node has no field list before
            // them.
            if (parameterXmlObj.param[2].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[2].member)
                {
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Id", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty, Source = "inline" });
                    memberCollectionObj.Add(new Member() { Name = "Type", MemberType = "System.String", Value = "0", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObj;
                    param4.Member.Add(memberChildObj);
                }
            }

            // relativePath, documentName and documentId copy entries 3, 4 and 5 one to one, each
            // keeping field, source and value.
            Parameter param5 = new Parameter();
            param5.Name = "relativePath";
            param5.DataType = "System.String";
            param5.Direction = "in";
            param5.Selection = false;

            param5.Field = parameterXmlObj.param[3].field;
            param5.Source = parameterXmlObj.param[3].source;
            param5.Value = parameterXmlObj.param[3].value;

            Parameter param6 = new Parameter();
            param6.Name = "documentName";
            param6.DataType = "System.String";
            param6.Direction = "in";
            param6.Selection = false;

            param6.Field = parameterXmlObj.param[4].field;
            param6.Source = parameterXmlObj.param[4].source;
            param6.Value = parameterXmlObj.param[4].value;

            Parameter param7 = new Parameter();
            param7.Name = "documentId";
            param7.DataType = "System.String";
            param7.Direction = "in";
            param7.Selection = false;

            param7.Field = parameterXmlObj.param[5].field;
            param7.Source = parameterXmlObj.param[5].source;
            param7.Value = parameterXmlObj.param[5].value;

            // documentSavePath keeps entry 6's field, source and value.
            Parameter param8 = new Parameter()
            {
                Name = "documentSavePath",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = parameterXmlObj.param[6].field,
                Source = parameterXmlObj.param[6].source,
                Value = parameterXmlObj.param[6].value
            };

            // checkout is always written as an inline Boolean: only entry 7's value is copied, and
            // any field or source that entry held is dropped.
            Parameter param9 = new Parameter()
            {
                Name = "checkout",
                DataType = "System.Boolean",
                Source = "inline",
                Field = string.Empty,
                Direction = "in",
                Value = parameterXmlObj.param[7].value
            };

            // The return mapping is fixed at entry 8 and keeps its field, source and value
            // separately.
            Parameter param10 = new Parameter()
            {
                Direction = "ret",
                DataType = "System.String",
                Name = "Return Value",
                Selection = false,
                Value = parameterXmlObj.param[8].value,
                Field = parameterXmlObj.param[8].field,
                Source = parameterXmlObj.param[8].source
            };


            // Ten parameters in output order: session, site, list, parent categories, relative
            // path, name, id, save path, checkout and return.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);
            modifiedObj.Add(param6);
            modifiedObj.Add(param7);
            modifiedObj.Add(param8);
            modifiedObj.Add(param9);
            modifiedObj.Add(param10);

            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();
        }

        /// <summary>
        /// Maps the find-document node. Input positions: 0 site, 1 list, 2 fields, 3 parent
        /// categories, 4 query, 5 return mapping, so six entries are required. Its field entries
        /// have a different shape from the other methods: three children per field instead of two.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetFindDocumentNodeParameterMappingsXml(string parameterXml)
        {
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            string categoryId = string.Empty, location = string.Empty;
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }
            ParameterCollection modifiedObj = new ParameterCollection();

            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            // As in the add method, siteIdentity has an empty Value and the Id member is added
            // first.
            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member idMember1 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Source = "inline",
                Field = string.Empty,
                Value = parameterXmlObj.param[0].member[0].value,
                Selection = false
            };
            param2.Member.Add(idMember1);

            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Name = "list",
                Member = new MemberCollection()
            };

            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[1].value,
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };
            // Parent categories come from entry 3, after the fields at entry 2; Type is again
            // fixed at "0".
            if (parameterXmlObj.param[3].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[3].member)
                {
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Id", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty, Source = "inline" });
                    memberCollectionObj.Add(new Member() { Name = "Type", MemberType = "System.String", Value = "0", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObj;
                    param4.Member.Add(memberChildObj);
                }
            }

            Parameter param5 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationData[]",
                Source = string.Empty,
                Field = string.Empty,
                Name = "fields",
                Member = new MemberCollection()
            };
            if (parameterXmlObj.param[2].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[2].member)
                {
                    Member memberObj = new Member() { Source = string.Empty, Field = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationData" };
                    Member subMember = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    // Unlike the other methods, Name keeps the type declared on the input's first
                    // child instead of forcing System.String.
                    memberCollectionObj.Add(new Member() { Name = "Name", Source = "inline", MemberType = parameterObj.member1[0].type, Value = parameterObj.member1[0].value, Field = string.Empty });
                    subMember.SubMember = memberCollectionObj;
                    Member memberChildObj = memberObj;
                    Member memberChildObjValue = new Member() { Name = "Value", Source = "inline", MemberType = "System.Object" };
                    // The Value child is copied from the third child, not the second, so every
                    // field member here needs at least three children or indexing throws.
                    memberChildObjValue.Field = parameterObj.member1[2].field;
                    memberChildObjValue.Source = parameterObj.member1[2].source;
                    memberChildObjValue.Value = parameterObj.member1[2].value;
                    memberChildObj.SubMember.Add(memberChildObjValue);
                    param5.Member.Add(memberChildObj);
                }
            }

            // query is always inline: only entry 4's value is kept and Field is blank, so a query
            // bound to a workflow field in the input is written as its literal value.
            Parameter param6 = new Parameter();
            param6.Name = "query";
            param6.DataType = "System.String";
            param6.Direction = "in";
            param6.Selection = false;

            param6.Field = string.Empty;
            param6.Value = parameterXmlObj.param[4].value;
            param6.Source = "inline";

            // The return mapping is typed as a string array and copies entry 5's value into Value,
            // Field and Source alike.
            Parameter param7 = new Parameter()
            {
                Direction = "ret",
                DataType = "System.String[]",
                Name = "Return Value",
                Selection = false,
                Value = parameterXmlObj.param[5].value,
                Field = parameterXmlObj.param[5].value,
                Source = parameterXmlObj.param[5].value
            };


            // Seven parameters in output order: session, site, list, parent categories, fields,
            // query and return.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);
            modifiedObj.Add(param6);
            modifiedObj.Add(param7);

            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();
        }

        /// <summary>
        /// Maps the cancel-checkout node. Input positions: 0 site, 1 list, 2 parent categories, 3
        /// document id, so four entries are required. It is the only method here that writes no
        /// return parameter and no fields.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckOut", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetCancelCheckOutNodeParameterMappingsXml(string parameterXml)
        {
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            string categoryId = string.Empty, location = string.Empty;
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }
            ParameterCollection modifiedObj = new ParameterCollection();

            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            // siteIdentity follows the update method's layout, with Id after Category.
            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            Member idMember2 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[0].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(idMember2);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Field = string.Empty,
                Name = "List",
                Member = new MemberCollection()
            };

            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[1].value,
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };
            // Parent categories come from entry 2; a null member array leaves them empty.
            if (parameterXmlObj.param[2].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[2].member)
                {
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Id", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty, Source = "inline" });
                    memberCollectionObj.Add(new Member() { Name = "Type", MemberType = "System.String", Value = "0", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObj;
                    param4.Member.Add(memberChildObj);
                }
            }

            // documentId keeps entry 3's field, source and value.
            Parameter param5 = new Parameter()
            {
                Name = "documentId",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = parameterXmlObj.param[3].field,
                Source = parameterXmlObj.param[3].source,
                Value = parameterXmlObj.param[3].value
            };
            // Five parameters in output order: session, site, list, parent categories and document
            // id.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);

            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();
        }

        /// <summary>
        /// Maps the check-in node. Input positions: 0 site, 1 list, 2 parent categories, 3 fields,
        /// 4 private working copy id, 5 source file path, 6 comment, 7 major version flag, 8 return
        /// mapping and an optional 9 document type. At least nine entries are required. Unlike the
        /// add and update methods, the return sits at a fixed index before the optional entry.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckOut", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetCheckInNodeParameterMappingsXml(string parameterXml)
        {
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            string categoryId = string.Empty, location = string.Empty;
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }
            ParameterCollection modifiedObj = new ParameterCollection();

            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            Member idMember2 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[0].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(idMember2);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Field = string.Empty,
                Name = "List",
                Member = new MemberCollection()
            };

            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[1].value,
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };
            // Parent categories come from entry 2 and fields from entry 3, the reverse of the find
            // method's order.
            if (parameterXmlObj.param[2].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[2].member)
                {
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Id", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty, Source = "inline" });
                    memberCollectionObj.Add(new Member() { Name = "Type", MemberType = "System.String", Value = "0", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObj;
                    param4.Member.Add(memberChildObj);
                }
            }

            Parameter param5 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationData[]",
                Source = string.Empty,
                Field = string.Empty,
                Name = "fields",
                Member = new MemberCollection()
            };
            // Fields are built like in the add method, with two children per input member.
            if (parameterXmlObj.param[3].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[3].member)
                {
                    Member memberObj = new Member() { Source = string.Empty, Field = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationData" };
                    Member subMember = memberObj;
                    MemberCollection memberCollectionObj = new MemberCollection();
                    memberCollectionObj.Add(new Member() { Name = "Name", Source = "inline", MemberType = "System.String", Value = parameterObj.member1[0].value, Field = string.Empty });
                    subMember.SubMember = memberCollectionObj;
                    Member memberChildObj = memberObj;
                    Member memberChildObjValue = new Member() { Name = "Value", Source = "inline", MemberType = "System.Object" };
                    memberChildObjValue.Field = parameterObj.member1[1].field;
                    memberChildObjValue.Source = parameterObj.member1[1].source;
                    memberChildObjValue.Value = parameterObj.member1[1].value;
                    memberChildObj.SubMember.Add(memberChildObjValue);
                    param5.Member.Add(memberChildObj);
                }
            }

            // pwcCopyId keeps entry 4's field, source and value.
            Parameter param6 = new Parameter(); ;
            param6.Name = "pwcCopyId";
            param6.DataType = "System.String";
            param6.Direction = "in";
            param6.Selection = false;

            param6.Field = parameterXmlObj.param[4].field;
            param6.Source = parameterXmlObj.param[4].source;
            param6.Value = parameterXmlObj.param[4].value;

            // sourceDocFilePath and checkinComment copy entries 5 and 6 one to one.
            Parameter param7 = new Parameter()
            {
                Name = "sourceDocFilePath",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = parameterXmlObj.param[5].field,
                Source = parameterXmlObj.param[5].source,
                Value = parameterXmlObj.param[5].value
            };

            Parameter param8 = new Parameter()
            {
                Name = "checkinComment",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = parameterXmlObj.param[6].field,
                Source = parameterXmlObj.param[6].source,
                Value = parameterXmlObj.param[6].value
            };

            // majorVersion is always written inline from entry 7's value, dropping any field or
            // source.
            Parameter param9 = new Parameter()
            {
                Name = "majorVersion",
                DataType = "System.Boolean",
                Source = "inline",
                Field = string.Empty,
                Direction = "in",
                Value = parameterXmlObj.param[7].value
            };

            Parameter param10 = new Parameter()
            {
                Name = "documentType",
                DataType = "System.String",
                Direction = "in",
                Selection = false,
                Field = string.Empty,
                Source = "inline"
            };
            // With 10 entries, entry 9 supplies the document type. With 9 entries the value is an
            // empty string, not cmis:document as in the add and update methods.
            if (parameterXmlObj.param.Length > 9)
            {
                param10.Value = parameterXmlObj.param[9].value;
            }
            else
            {
                param10.Value = string.Empty;
            }

            // The return is always read from entry 8, whether or not the optional document type
            // follows it.
            Parameter param11 = new Parameter()
            {
                Direction = "ret",
                DataType = "System.String",
                Name = "Return Value",
                Selection = false,
                Value = parameterXmlObj.param[8].value,
                Field = parameterXmlObj.param[8].field,
                Source = parameterXmlObj.param[8].source
            };

            // Eleven parameters in output order: session, site, list, parent categories, fields,
            // working copy id, source path, comment, major version, document type and return.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);
            modifiedObj.Add(param6);
            modifiedObj.Add(param7);
            modifiedObj.Add(param8);
            modifiedObj.Add(param9);
            modifiedObj.Add(param10);
            modifiedObj.Add(param11);

            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();
        }

        /// <summary>
        /// Maps the create-folder node. Input positions: 0 site, 1 folder data, 2 return mapping, 3
        /// parent categories, so four entries are required. Entry 1 must have at least four
        /// members: its members 0 to 3 are read as name, path, parent folder id and repository id.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "CheckOut", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetCreateFolderNodeParameterMappingsXml(string parameterXml)
        {
            var parameterXmlObj = UpgradeConstants.DeserializeParameterXml(parameterXml);
            string categoryId = string.Empty, location = string.Empty;
            if (parameterXmlObj.param[0].member[0].type == "System.String")
            {
                var id = new IntegrationSiteIdentity
                {
                    AddInId = new IntegrationAddInIdentity { Id = "C4D19F8FADF94857BE17748E04745A2D" },
                    Id = parameterXmlObj.param[0].member[0].value
                };
                var integrationSite = CustomNodesConverter.GetIntegrationSite(id);
                if (integrationSite != null && integrationSite.Identity != null)
                {
                    location = integrationSite.Identity.Location;
                    categoryId = integrationSite.Identity.CategoryId;
                }
            }
            ParameterCollection modifiedObj = new ParameterCollection();

            Parameter param1 = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            };

            Parameter param2 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationSiteIdentity",
                Source = string.Empty,
                Field = string.Empty,
                Name = "siteIdentity",
                Member = new MemberCollection()
            };

            Member addInId = new Member()
            {
                Name = "AddInId",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationAddInIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(addInId);

            Member addInIdMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = "C4D19F8FADF94857BE17748E04745A2D",
                Field = string.Empty,
                Source = "inline"
            };

            addInId.SubMember.Add(addInIdMember);

            Member category = new Member()
            {
                Name = "Category",
                MemberType = "Agility.Sdk.Model.Categories.CategoryIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection(),
                Selection = false
            };

            param2.Member.Add(category);

            Member categoryMember = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = categoryId,
                Field = string.Empty,
                Source = "inline"
            };

            category.SubMember.Add(categoryMember);

            Member idMember2 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[0].member[0].value,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(idMember2);

            Member locationMember = new Member()
            {
                Name = "Location",
                MemberType = "System.String",
                Value = location,
                Field = string.Empty,
                Source = "inline"
            };
            param2.Member.Add(locationMember);

            Parameter param3 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Name = "List",
                Member = new MemberCollection()
            };

            // The list Id is taken from the folder entry's fourth member, and its Type is always
            // "0"; this method has no separate list entry.
            Member idMember3 = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Value = parameterXmlObj.param[1].member[3].value,
                Field = string.Empty,
                Source = "inline"
            };
            Member typeMember3 = new Member()
            {
                Name = "Type",
                MemberType = "System.String",
                Value = "0",
                Field = string.Empty,
                Source = "inline"
            };
            param3.Member.Add(idMember3);
            param3.Member.Add(typeMember3);

            Parameter param4 = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.IntegrationEventCategory[]",
                Name = "parentCategories",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Member = new MemberCollection()
            };
            // Parent categories come from entry 3. Unlike the other methods, both Id and Type are
            // copied from the input's first two children, so each member needs two children.
            if (parameterXmlObj.param[3].member != null)
            {
                foreach (member parameterObj in parameterXmlObj.param[3].member)
                {
                    Member memberObj = new Member() { Field = string.Empty, Source = string.Empty, Value = string.Empty, MemberType = "Agility.Sdk.Model.Integration.IntegrationEventCategory" };
                    Member memberChildObj = memberObj;
                    MemberCollection memberCollectionObjParam3 = new MemberCollection();
                    // The Id and Type children are created without values, then filled by index
                    // once SubMember is assigned; those index writes depend on Id being added
                    // before Type.
                    memberCollectionObjParam3.Add(new Member() { Name = "Id", MemberType = "System.String", Field = string.Empty, Source = "inline" });
                    memberCollectionObjParam3.Add(new Member() { Name = "Type", MemberType = "System.String", Field = string.Empty, Source = "inline" });
                    memberChildObj.SubMember = memberCollectionObjParam3;
                    memberChildObj.SubMember[0].Value = parameterObj.member1[0].value;
                    memberChildObj.SubMember[1].Value = parameterObj.member1[1].value;
                    param4.Member.Add(memberChildObj);
                }
            }

            // The folder parameter nests an Identity member with Id, Name and RepositoryId
            // children, followed by ParentFolderId and Path members.
            Parameter param5 = new Parameter()
            {
                Name = "folder",
                DataType = "Agility.Sdk.Model.Integration.IntegrationRepositoryFolder",
                Source = string.Empty,
                Field = string.Empty,
                Direction = "in",
                Selection = false,
                Member = new MemberCollection()
            };

            Member sourceMember = new Member()
            {
                Name = "Identity",
                MemberType = "Agility.Sdk.Model.Integration.IntegrationRepositoryFolderIdentity",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                SubMember = new MemberCollection()
            };

            // The folder identity Id is always written empty; nothing from the input feeds it.
            Member sourceMemberId = new Member()
            {
                Name = "Id",
                MemberType = "System.String",
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty
            };
            // Name keeps field, source and value from the folder entry's first member, so a name
            // bound to a workflow field stays bound.
            Member sourceMemberName = new Member()
            {
                Name = "Name",
                MemberType = "System.String",
                Field = parameterXmlObj.param[1].member[0].field,
                Source = parameterXmlObj.param[1].member[0].source,
                Value = parameterXmlObj.param[1].member[0].value
            };
            // RepositoryId reuses the list Id built above. Both therefore carry the same value
            // from member 3, and it is always inline.
            Member sourceMemberRepositoryId = new Member()
            {
                Name = "RepositoryId",
                MemberType = "System.String",
                Source = "inline",
                Value = idMember3.Value,
                Field = string.Empty
            };
            // Path comes from member 1 and ParentFolderId from member 2; each keeps field, source
            // and value.
            Member pathMember = new Member()
            {
                Name = "Path",
                MemberType = "System.String",
                Field = parameterXmlObj.param[1].member[1].field,
                Source = parameterXmlObj.param[1].member[1].source,
                Value = parameterXmlObj.param[1].member[1].value
            };
            Member parentFolderIdMember = new Member()
            {
                Name = "ParentFolderId",
                MemberType = "System.String",
                Field = parameterXmlObj.param[1].member[2].field,
                Source = parameterXmlObj.param[1].member[2].source,
                Value = parameterXmlObj.param[1].member[2].value
            };

            // The add order, not the declaration order, fixes the output layout: Identity children
            // Id, Name, RepositoryId, then ParentFolderId before Path.
            sourceMember.SubMember.Add(sourceMemberId);
            sourceMember.SubMember.Add(sourceMemberName);
            sourceMember.SubMember.Add(sourceMemberRepositoryId);
            param5.Member.Add(sourceMember);
            param5.Member.Add(parentFolderIdMember);
            param5.Member.Add(pathMember);

            // The return mapping is read from entry 2, which sits before the parent categories in
            // the input.
            Parameter param6 = new Parameter()
            {
                Direction = "ret",
                DataType = "System.String",
                Name = "Return Value",
                Selection = false,
                Value = parameterXmlObj.param[2].value,
                Field = parameterXmlObj.param[2].field,
                Source = parameterXmlObj.param[2].source
            };

            // Six parameters in output order: session, site, list, parent categories, folder and
            // return.
            modifiedObj.Add(param1);
            modifiedObj.Add(param2);
            modifiedObj.Add(param3);
            modifiedObj.Add(param4);
            modifiedObj.Add(param5);
            modifiedObj.Add(param6);

            string returnXml = UpgradeConstants.SerializeParameters(modifiedObj);
            return returnXml.Trim();
        }
    }
}
