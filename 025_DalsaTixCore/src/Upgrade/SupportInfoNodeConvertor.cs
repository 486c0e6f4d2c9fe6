/*
 * Converts a legacy support-info node's parameter XML into a serialized list of four .NET
 * procedure parameters. These are a fixed session id, a jobIdentity from old entry 0, inline
 * customerData from old entry 1, and an OutputVariable array from old entry 2. Entries are read by
 * position, so the old XML needs at least three.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data.SqlClient;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Common;
using member = DalsaTix.Core.Model.DotNetController.member;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// class used to convert Old version ParameterXml of SupportInfo node 
    /// to the new DotnetProcedure compatible xml.
    /// </summary>
    public class SupportInfoNodeConvertor
    {
        /// <summary>
        /// Gets the new DotnetProcedure compatible the parameter mappings XML
        /// </summary>
        /// <param name="parameterXml">The old version parameter XML</param>
        /// <returns>DotnetProcedure like parameter mappings</returns>
        public string GetParameterMappingsXml(string parameterXml)
        {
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

            var jobIdentityParam = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Jobs.JobIdentity",
                Name = "jobIdentity"
            };

            // The job value fills Value, Source and Field alike, as in the ready-for-review
            // convertor.
            jobIdentityParam.Member = new MemberCollection
            { 
                new Member { MemberType = "System.String", Name = "Id", Value = oldParams.param[0].value, Source = oldParams.param[0].value, Field = oldParams.param[0].value } ,
            };

            hardCodedParams.Add(jobIdentityParam);

            var customDataParam = new Parameter()
            {
                Direction = "in",
                DataType = "System.String",
                Source = "inline",
                Name = "customerData"
            };

            // Null, empty or whitespace-only custom data becomes an empty string, so "   " becomes
            // ""; any other text is kept untrimmed.
            if (!string.IsNullOrWhiteSpace(oldParams.param[1].value))
            {
                customDataParam.Value = oldParams.param[1].value;
            }
            else
            {
                customDataParam.Value = string.Empty;
            }

            hardCodedParams.Add(customDataParam);

            var variablesParam = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Variables.OutputVariable[]",
                Name = "variables"
            };
            // The collection is created before the check, so a missing or empty old variable list
            // still yields a variables parameter with no members.
            variablesParam.Member = new MemberCollection();

            if (oldParams.param[2] != null && oldParams.param[2].member != null && oldParams.param[2].member.Length > 0)
            {
                // Each old variable uses member1[1] as the id and member1[3] as the value, so each
                // needs at least four entries; positions 0 and 2 are not read.
                foreach (var eachVariable in oldParams.param[2].member)
                {
                    var variableIdentityMember = new Member
                    {
                        SubMember = new MemberCollection(),
                        MemberType = "Agility.Sdk.Model.Variables.OutputVariable",
                    };
                    var variableIdMo = new Member
                    {
                        MemberType = "System.String",
                        Name = "Id",
                        Source = "inline",
                        Value = eachVariable.member1[1].value
                    };
                    variableIdentityMember.SubMember.Add(variableIdMo);

                    // The old value text fills Source, Value and Field together.
                    var variableFieldMo = new Member
                    {
                        MemberType = "System.Object",
                        Name = "Value",
                        Value = eachVariable.member1[3].value,
                        Source = eachVariable.member1[3].value,
                        Field = eachVariable.member1[3].value,
                    };

                    variableIdentityMember.SubMember.Add(variableFieldMo);
                    variablesParam.Member.Add(variableIdentityMember);
                }
            }

            hardCodedParams.Add(variablesParam);

            // Serialization goes through UpgradeConstants, as in the other convertors.
            return UpgradeConstants.SerializeParameters(hardCodedParams);
        }
    }
}
