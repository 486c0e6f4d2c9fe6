/*
 * Rewrites a legacy CRM node's parameter XML into a serialized parameter list for a .NET procedure
 * call. GetParameterMappingsXml deserializes the old XML through UpgradeConstants and reads the
 * old entries by fixed position. It builds three parameters in order: a fixed session id, a
 * crmAction object, and a return parameter. The crmAction members carry the action code, site,
 * business unit, entity name, instance id and field list. The return parameter's shape depends on
 * the action code, which ConvertToEnum produces from the old action text and the later branches
 * compare as a string.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using System.Data.SqlClient;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Common;
using member = DalsaTix.Core.Model.DotNetController.member;
using parameters = DalsaTix.Core.Model.DotNetController.parameters;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// class used to convert Old version ParameterXml of DynamicsCRM node 
    /// to the new DotNetProcedure compatible xml.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "this is valid")]
    public class DynamicsCRMNodeConvertor
    {
        /// <summary>
        /// Gets the new DotnetProcedure compatible the parameter mappings XML
        /// </summary>
        /// <param name="parameterXml">The old version parameter XML</param>
        /// <returns>DotnetProcedure like parameter mappings</returns>
        public string GetParameterMappingsXml(string parameterXml)
        {
            
            //Assigning old params to the new Hard coded params
            parameters oldParams = UpgradeConstants.DeserializeParameterXml(parameterXml);
            
            // Parameters are added in the order sessionId, crmAction, return parameter. The old
            // layout is read from oldParams.param[0] through param[5], so the old XML must hold at
            // least six entries or indexing throws.
            ParameterCollection hardCodedCrmParams = new ParameterCollection();
            // The session id is not taken from the old XML; Source, Value and Field all name the
            // same system value for every converted node.
            Parameter sessionIdParam = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID"
            };
            
            hardCodedCrmParams.Add(sessionIdParam);

            Parameter crmActionParam = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Integration.CrmAction",
                Name = "crmAction"
            };
            // The action text is trimmed before ConvertToEnum, so " update " reaches it as
            // "update", is uppercased to "UPDATE" and maps to CrmActionType.Update. The Int16 is
            // written with the invariant culture so the stored text does not depend on the machine
            // culture. A null action value throws on Trim.
            crmActionParam.Member = new MemberCollection
            {
                new Member { MemberType = "System.Int16", Name = "Action" ,Value = ConvertToEnum(oldParams.param[0].value.Trim()).ToString(CultureInfo.InvariantCulture), Source = "inline" }
            };

            // Site, business unit and entity name are copied as inline literals from old positions
            // 1 to 3; only their value is kept, and any old source or field is dropped.
            crmActionParam.Member.Add(new Member { MemberType = "System.String", Name="SiteId", Source ="inline", Value = oldParams.param[1].value});
            crmActionParam.Member.Add(new Member { MemberType = "System.String", Name="BusinessUnit", Source ="inline", Value = oldParams.param[2].value});
            crmActionParam.Member.Add(new Member { MemberType = "System.String", Name="LogicalEntityName", Source ="inline", Value = oldParams.param[3].value});

            // Instance id keeps the old source and field, so a mapping to a variable carries over
            // instead of becoming an inline literal.
            Member instanceIdMember = new Member() { MemberType = "System.String", Name="InstanceId", Source =oldParams.param[4].source,
                    Value=oldParams.param[4].value, Field = oldParams.param[4].field};
            
            crmActionParam.Member.Add(instanceIdMember);

             
            // CrmFields is always added to crmAction, even when it ends up with no sub-members.
            Member crmFieldsMember = new Member 
            { 
                MemberType = "Agility.Sdk.Model.Integration.CrmField[]", 
                Name="CrmFields",
            };

            // Fields are copied only when old position 5 has members and the action code is not
            // "2"; for code "2" CrmFields stays empty. Each old field is read by position from
            // member1: 0 name, 1 type, 2 value, 3 variable id, so each needs at least four
            // entries.
            if (oldParams.param[5] != null && oldParams.param[5].member != null && oldParams.param[5].member.Length > 0 && crmActionParam.Member[0].Value != "2")
            {
                //at least one crm field
                foreach (member eachCrmField in oldParams.param[5].member)
                {
                    Member crmFieldMember = new Member
                    {
                        MemberType = "Agility.Sdk.Model.Integration.CrmField",
                    };

                    Member attributeName = new Member
                    {
                        MemberType = "System.String",
                        Name = "AttributeName",
                        Source = "inline",
                        Value = eachCrmField.member1[0].value
                    };

                    crmFieldMember.SubMember.Add(attributeName);

                    // Attribute value keeps its old source and field so it can still be bound to a
                    // variable, while name and type are inline literals.
                    Member attributeValueMember = new Member
                    {
                        MemberType = "System.Object",
                        Name = "AttributeValue",
                        Value = eachCrmField.member1[2].value,
                        Source = eachCrmField.member1[2].source,
                        Field = eachCrmField.member1[2].field
                    };
                    crmFieldMember.SubMember.Add(attributeValueMember);

                    // Type is added after AttributeValue, so the sub-member order here is name,
                    // value, type, variable id, which differs from the old positional order.
                    Member typeMember = new Member
                    {
                        MemberType = "System.String",
                        Name = "Type",
                        Source = "inline",
                        Value = eachCrmField.member1[1].value
                    };

                    crmFieldMember.SubMember.Add(typeMember);

                    Member variableIdMember = new Member
                    {
                        MemberType = "System.String",
                        Name = "VariableId",
                        Value = eachCrmField.member1[3].value,
                        Source = eachCrmField.member1[3].source,
                        Field = eachCrmField.member1[3].field
                    };
                    crmFieldMember.SubMember.Add(variableIdMember);

                    crmFieldsMember.SubMember.Add(crmFieldMember);
                }
            }

            crmActionParam.Member.Add(crmFieldsMember);

            hardCodedCrmParams.Add(crmActionParam);

            // The return parameter's data type and contents are chosen from the action code
            // string; a code matching none of the branches leaves DataType, Source, Value and
            // Field unset.
            Parameter returnParameter = new Parameter()
            {
                Direction = "ret",
                Name = "Return Parameter",
            };
            
            // For code "0" the return value goes wherever the old instance id pointed, reusing old
            // position 4's source, value and field.
            if (crmActionParam.Member[0].Value == "0")
            {
                returnParameter.DataType = "System.String";
                returnParameter.Source = oldParams.param[4].source;
                returnParameter.Value = oldParams.param[4].value;
                returnParameter.Field = oldParams.param[4].field;

            }
            else if(crmActionParam.Member[0].Value == "1" || crmActionParam.Member[0].Value == "2")
            {
                returnParameter.DataType = "System.String";
            }
            else if (crmActionParam.Member[0].Value == "3")
            {
                // For code "3" the return is an array with one IntegrationVariable per old CRM
                // field, built from the same old entries as CrmFields above: Name from member1[0],
                // Type from member1[1] and Value from member1[2].
                returnParameter.DataType = "Agility.Sdk.Model.Integration.IntegrationVariable[]";
                returnParameter.Member = new MemberCollection();
                if (oldParams.param[5] != null && oldParams.param[5].member != null && oldParams.param[5].member.Length > 0)
                {
                    //at least one crm field
                    foreach (member eachCrmField in oldParams.param[5].member)
                    {
                        Member integrationVariableMember = new Member
                        {
                            SubMember = new MemberCollection(),
                            MemberType = "Agility.Sdk.Model.Integration.IntegrationVariable",
                        };

                        Member nameMember = new Member
                        {
                            MemberType = "System.String",
                            Name = "Name",
                            Source = "inline",
                            Value = eachCrmField.member1[0].value
                        };

                        integrationVariableMember.SubMember.Add(nameMember);

                       
                        Member typeMember = new Member
                        {
                            MemberType = "System.Int16",
                            Name = "Type",
                            Source = "inline",
                            Value = eachCrmField.member1[1].value
                        };

                        integrationVariableMember.SubMember.Add(typeMember);

                        // Source, Value and Field all receive the text of member1[2].value.
                        Member fieldValueMember = new Member
                        {
                            MemberType = "System.Object",
                            Name = "Value",
                            Source = eachCrmField.member1[2].value,
                            Value = eachCrmField.member1[2].value,
                            Field = eachCrmField.member1[2].value
                        };
                        
                        integrationVariableMember.SubMember.Add(fieldValueMember);
                        returnParameter.Member.Add(integrationVariableMember);
                    }
                }
            }
            

            hardCodedCrmParams.Add(returnParameter);

  

            // UpgradeConstants does the serialization, and its result is returned as the new
            // mappings XML.
            return UpgradeConstants.SerializeParameters(hardCodedCrmParams);            
        }

        /// <summary>
        /// Converts to enum.
        /// </summary>
        /// <param name="value">The value.</param>
        private Int16 ConvertToEnum(string value)
        {
            // Matching is case-insensitive through ToUpperInvariant, so "Delete" and "DELETE" give
            // the same code. Any other text, including an empty string, falls to Create.
            switch (value.ToUpperInvariant())
            {
                case "CREATE":
                    return (Int16)CrmActionType.Create;
                case "UPDATE":
                    return (Int16)CrmActionType.Update;
                case "DELETE":
                    return (Int16)CrmActionType.Delete;
                case "RETRIEVE":
                    return (Int16)CrmActionType.Retrieve;
                default:
                    return (Int16)CrmActionType.Create;
            }
        }
    }
}
