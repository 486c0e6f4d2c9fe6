/*
 * Converts a legacy REST node's parameter XML into a serialized list of .NET procedure parameters.
 * The old XML is read by position: entry 0 holds the service settings, entry 1 the inputs, entry 2
 * the request expressions and entry 3 the output mapping. Each becomes one new parameter after the
 * fixed session id. Text names for the HTTP verb and request format are turned into their enum
 * numbers, and output members keep their old source so results still reach the mapped variables.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Data.SqlClient;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// class used to convert Old version Parameter Xml of Rest node 
    /// to the new DotnetProcedure compatible Xml.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
    public class RestNodeConvertor
    {
        /// <summary>
        /// Gets the new DotnetProcedure compatible the parameter mappings XML
        /// </summary>
        /// <param name="parameterXml">The old version parameter XML</param>
        /// <returns>DotnetProcedure like parameter mappings</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetRestNodeParameterMappingsXml(string parameterXml)
        {
            // oldParams.param must hold at least four entries, and entry 0 at least seven members,
            // because they are indexed directly; fewer makes indexing throw.
            var oldParams = UpgradeConstants.DeserializeParameterXml(parameterXml);
            
            var hardCodedParams = new ParameterCollection();
            var sessionIdParam = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Name = "sessionId",
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID"
            };

            hardCodedParams.Add(sessionIdParam);

            // Service members are read from old entry 0 by position: 0 category, 1 web service, 2
            // verb, 3 uri, 4 request body, 5 request format, 6 suspend-on-error flag.
            Parameter restfulServiceParam = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.References.WebServices.RestfulService",
                Name = "restfulService"
            };

            // The verb text is compared case-insensitively with GET, POST, PUT and DELETE in turn
            // and stored as that enum's Int16 in invariant text. For example, "post" gives the
            // POST number, and unmatched text gives the GET number. The request format becomes
            // Json's number only on a case-insensitive match with "Json", and Xml's number
            // otherwise.
            restfulServiceParam.Member = new MemberCollection
            {
                new Member { MemberType="System.String", Name = "CategoryId",
                    Source = "inline", Value = oldParams.param[0].member[0].value,
                },
                
                new Member { MemberType="System.String", Name = "WebServiceId",
                    Source = "inline", Value = oldParams.param[0].member[1].value  },
                
                new Member { MemberType="System.Int16", Name = "HttpVerb",
                    Source = "inline", Value = (
                        (string.Compare(oldParams.param[0].member[2].value, (HttpVerb.GET).ToString(), StringComparison.OrdinalIgnoreCase) == 0) ? ((Int16)HttpVerb.GET).ToString(CultureInfo.InvariantCulture) : 
                        ((string.Compare(oldParams.param[0].member[2].value, (HttpVerb.POST).ToString(), StringComparison.OrdinalIgnoreCase) == 0) ? ((Int16)HttpVerb.POST).ToString(CultureInfo.InvariantCulture) :  
                        ((string.Compare(oldParams.param[0].member[2].value, (HttpVerb.PUT).ToString(), StringComparison.OrdinalIgnoreCase) == 0) ? ((Int16)HttpVerb.PUT).ToString(CultureInfo.InvariantCulture) : 
                        ((string.Compare(oldParams.param[0].member[2].value, (HttpVerb.DELETE).ToString(), StringComparison.OrdinalIgnoreCase) == 0) ? ((Int16)HttpVerb.DELETE).ToString(CultureInfo.InvariantCulture) : ((Int16)HttpVerb.GET).ToString(CultureInfo.InvariantCulture) ))))
                            },
                 
                new Member { MemberType="System.String", Name = "Uri",
                    Source = "inline", Value = oldParams.param[0].member[3].value  },
                
                new Member { MemberType="System.String", Name = "Request",
                    Source = "inline", Value = oldParams.param[0].member[4].value },

                new Member { MemberType="System.Int16", Name = "RequestType",
                    Source = "inline", Value = ((string.Compare(oldParams.param[0].member[5].value, (DataFormat.Json).ToString(), StringComparison.OrdinalIgnoreCase) == 0) ? 
                                                       ((Int16)DataFormat.Json).ToString(CultureInfo.InvariantCulture) : ((Int16)DataFormat.Xml).ToString(CultureInfo.InvariantCulture) )},

                 new Member { MemberType="System.Boolean", Name = "SuspendJobOnError",
                    Source = "inline", Value =oldParams.param[0].member[6].value },
            };

            hardCodedParams.Add(restfulServiceParam);

            // Inputs come from old entry 1; if it or its member array is null, the parameter is
            // still added with an empty member list.
            var restfulServiceInputParams = new Parameter
            {
                DataType = "Agility.Sdk.Model.References.WebServices.RestfulServiceInput[]",
                Name = "inputs",
                Direction = "in"
            };

            restfulServiceInputParams.Member = new MemberCollection();
            if (oldParams.param[1] != null && oldParams.param[1].member != null)
            {
                foreach (var eachInputParam in oldParams.param[1].member)
                {
                    Member variableIdentityMember = new Member
                    {
                        MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceInput"
                    };

                    // Each input reads member1 positions 0 to 2, so each old input needs at least
                    // three entries; position 2's text fills Source, Value and Field of the Value
                    // member alike.
                    MemberCollection membersCollection = new MemberCollection()
                    {
                        { new Member { MemberType = "System.String", Name = "Name", Source = "inline", Value = eachInputParam.member1[0].value } },
                        { new Member { MemberType = "System.Int16", Name = "WebServiceType", Source = "inline", Value = eachInputParam.member1[1].value }},
                        { new Member { MemberType = "System.Object", Name = "Value", Source = eachInputParam.member1[2].value, Value = eachInputParam.member1[2].value, Field = eachInputParam.member1[2].value} },
                    };

                    variableIdentityMember.SubMember = membersCollection;
                    restfulServiceInputParams.Member.Add(variableIdentityMember);
                }
            }

            hardCodedParams.Add(restfulServiceInputParams);

            // Expressions from old entry 2 follow the same pattern as inputs, with Path from
            // member1[0] and Value from member1[1].
            var restfulServiceExpressionParams = new Parameter
            {
                DataType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression[]",
                Name = "expressions",
                Direction = "in"
            };

            restfulServiceExpressionParams.Member = new MemberCollection();
            if (oldParams.param[2] != null && oldParams.param[2].member != null)
            {
                foreach (var eachInputParam in oldParams.param[2].member)
                {
                    Member variableIdentityMember = new Member
                    {
                        MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression",
                    };

                    MemberCollection membersCollection = new MemberCollection()
                    {
                        { new Member { MemberType = "System.String", Name = "Path", Source = "inline", Value = eachInputParam.member1[0].value } },
                        { new Member { MemberType = "System.Object", Name = "Value", Source = eachInputParam.member1[1].value, Value = eachInputParam.member1[1].value, Field = eachInputParam.member1[1].value} },
                    };

                    variableIdentityMember.SubMember = membersCollection;
                    restfulServiceExpressionParams.Member.Add(variableIdentityMember);
                }
            }

            hardCodedParams.Add(restfulServiceExpressionParams);
            
            // The output entity is the return parameter. Response and ErrorCode come from old
            // entry 3's members 0 and 1 and keep their old source.
            var restfulServiceOutputEntity = new Parameter
            {
                Direction = "ret",
                DataType = "Agility.Sdk.Model.References.WebServices.RestfulServiceOutput",
                Name = "restfulServiceOutputEntity",
            };
            restfulServiceOutputEntity.Member = new MemberCollection
            { 
                new Member { 
                    MemberType = "System.String", 
                    Name = "Response",
                    Source = oldParams.param[3].member[0].source,
                    Value = oldParams.param[3].member[0].value,
                    Field  = oldParams.param[3].member[0].value },
                new Member { 
                    MemberType = "System.Int16", 
                    Name = "ErrorCode",
                    Source = oldParams.param[3].member[1].source, 
                    Value = oldParams.param[3].member[1].value,
                    Field = oldParams.param[3].member[1].value },
                new Member { 
                    MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression[]", 
                    Name = "Expressions",
                    Source = "inline"},
            };

            // When the old output has no expression list, the Expressions member gets an empty
            // Field and Value instead of staying unset.
            if (oldParams.param[3].member[2].member1 == null)
            {
                restfulServiceOutputEntity.Member[2].Field = restfulServiceOutputEntity.Member[2].Value = string.Empty ;
            }

            // SubMember is set to an empty collection in every case, so Expressions holds no
            // children when there are no old output expressions.
            restfulServiceOutputEntity.Member[2].SubMember = new MemberCollection();
            if (oldParams.param[3] != null && oldParams.param[3].member[2] != null && oldParams.param[3].member[2].member1 != null)
            {
                // Each old output expression adds one RestfulServiceExpression with a single Value
                // member built from its member1[0]; no Path is copied for outputs.
                foreach (var eachInputParam in oldParams.param[3].member[2].member1)
                {
                    Member variableIdentityMember = new Member
                    {
                        MemberType = "Agility.Sdk.Model.References.WebServices.RestfulServiceExpression",
                    };

                    MemberCollection membersCollection = new MemberCollection()
                    {
                        { new Member { MemberType = "System.Object", Name = "Value", Source = eachInputParam.member1[0].source, Value = eachInputParam.member1[0].value, Field = eachInputParam.member1[0].value} },
                    };

                    variableIdentityMember.SubMember = membersCollection;
                    restfulServiceOutputEntity.Member[2].SubMember.Add(variableIdentityMember);
                }
            }

            hardCodedParams.Add(restfulServiceOutputEntity);

            // The parameter order is sessionId, restfulService, inputs, expressions,
            // restfulServiceOutputEntity.
            return UpgradeConstants.SerializeParameters(hardCodedParams);
        }
    }
}
