/*
 * Converts a legacy ready-for-review node's parameter XML into a serialized list of three .NET
 * procedure parameters. These are a fixed session id, a jobIdentity built from the first old
 * entry, and checklistVariables listing the caller's input variables. The old XML supplies only
 * the job id. The checklist comes from inputVariables, with any variable whose id matches the job
 * id left out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using System.Data.SqlClient;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Common;
using member = DalsaTix.Core.Model.DotNetController.member;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// class used to convert Old version ParameterXml of ReadyForReview node 
    /// to the new DotNetProcedure compatible xml.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
    public class ReadyForReviewNodeConvertor
    {
        /// <summary>
        /// Gets the new DotnetProcedure compatible the parameter mappings XML
        /// </summary>
        /// <param name="parameterXml">The old version parameter XML</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <returns>DotnetProcedure like parameter mappings</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
        public string GetReadyForReviewNodeParameterMappingsXml(string parameterXml, VariableCollection inputVariables)
        {
            // Only oldParams.param[0] is read, so the old XML needs at least one entry.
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

            // The old job value is copied into Value, Source and Field alike, so all three carry
            // the same text.
            jobIdentityParam.Member = new MemberCollection
            { 
                new Member { MemberType = "System.String", Name = "Id", Value = oldParams.param[0].value, Source = oldParams.param[0].value, Field = oldParams.param[0].value } ,
            };

            hardCodedParams.Add(jobIdentityParam);

            var checklistVariablesParam = new Parameter()
            {
                Direction = "in",
                DataType = "Agility.Sdk.Model.Variables.VariableIdentity[]",
                Name = "checklistVariables"
            };

            // The member collection is created before the check, so a null or empty inputVariables
            // still yields a checklistVariables parameter with no members.
            checklistVariablesParam.Member = new MemberCollection();
            if (inputVariables != null && inputVariables.Count > 0)
            {
                foreach (var variable in inputVariables)
                {
                    // Variables whose id equals the job id, ignoring case, are skipped. For
                    // example, with job id "ABC", a variable with id "abc" is left out, while
                    // every other variable is added in input order.
                    if (string.Compare(variable.Identity.Id, oldParams.param[0].value, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        var variableIdentityMember = new Member
                        {
                            SubMember = new MemberCollection(),
                            MemberType = "Agility.Sdk.Model.Variables.VariableIdentity",
                        };
                        var variableIdMo = new Member
                        {
                            MemberType = "System.String",
                            Name = "Id",
                            Source = "inline",
                            Value = variable.Identity.Id
                        };
                        variableIdentityMember.SubMember.Add(variableIdMo);

                        // Name is filled from Identity.Id, the same text as the Id member above.
                        var variableNameMo = new Member
                        {
                            MemberType = "System.String",
                            Name = "Name",
                            Source = "inline",
                            Value = variable.Identity.Id
                        };

                        variableIdentityMember.SubMember.Add(variableNameMo);
                        checklistVariablesParam.Member.Add(variableIdentityMember);
                    }
                }
            }

            hardCodedParams.Add(checklistVariablesParam);

            // Serialization is handed to UpgradeConstants, as in the other node convertors.
            return UpgradeConstants.SerializeParameters(hardCodedParams);
        }
    }
}
