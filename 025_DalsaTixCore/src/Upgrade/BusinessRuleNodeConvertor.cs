/*
 * Turns a legacy rule node's parameter xml into a new parameter list and serializes it back to
 * xml. The list is built in a fixed sequence: an injected session id, a rule identity from the
 * legacy rule id (plus version when present), the input collection, an inline verifyReleasedStatus
 * of true, and the output collection. GetParameterMappingsXml picks which legacy parameters are
 * the inputs and outputs, and ConvertCollectionParameter rebuilds each of them as a typed
 * collection.
 */
namespace DalsaTix.Core.Upgrade
{
    using System;
    using DalsaTix.Core.Model.DotNet;
    using member = DalsaTix.Core.Model.DotNetController.member;
    using param = DalsaTix.Core.Model.DotNetController.param;

    /// <summary>
    /// Converts the parameter xml of a legacy business rule node (SPPRuntimeManager EvaluateRule,
    /// EvaluateRule2 or EvaluateRule3) to the parameters of BusinessRuleService.EvaluateBusinessRule.
    /// </summary>
    public class BusinessRuleNodeConvertor
    {
        /// <summary>
        /// Gets the EvaluateBusinessRule parameter mappings xml. Legacy parameters: [0] rule id,
        /// then for EvaluateRule3 [1] version; then the rule inputs, and the outputs as return
        /// parameter.
        /// </summary>
        /// <param name="parameterXml">The legacy parameter xml.</param>
        /// <param name="methodName">The legacy method name.</param>
        /// <returns>The converted parameter mappings xml.</returns>
        public string GetParameterMappingsXml(string parameterXml, string methodName)
        {
            var oldParams = UpgradeConstants.DeserializeParameterXml(parameterXml);
            // The method name is compared case-insensitively, so any casing of the constant counts
            // as the versioned form that carries a version at index 1.
            bool hasVersion = string.Compare(methodName, UpgradeConstants.SppBusinessRuleMethod, StringComparison.OrdinalIgnoreCase) == 0;
            int firstInputIndex = hasVersion ? 2 : 1;
            var parameters = new ParameterCollection();

            // The session id parameter has no legacy counterpart, so it is always added first with
            // its source, value and field all set to the system session id.
            parameters.Add(new Parameter
            {
                Direction = UpgradeConstants.InParameterDirection,
                DataType = "System.String",
                Name = UpgradeConstants.SessionIdXmlTag,
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
                Field = "SPP_SYSTEM_SESSION_ID",
                Selection = false
            });

            // The rule id is read from index 0 without a count check, so the legacy list must hold
            // at least one parameter.
            var ruleIdParam = oldParams.param[0];
            var ruleIdentityParam = new Parameter
            {
                Direction = UpgradeConstants.InParameterDirection,
                DataType = UpgradeConstants.EvaluateBusinessRuleIdentityDataType,
                Name = UpgradeConstants.EvaluateBusinessRuleIdentityParameter,
                Selection = false,
                Member = new MemberCollection()
            };
            ruleIdentityParam.Member.Add(new Member { Name = "Id", MemberType = "System.String", Source = ruleIdParam.source, Value = ruleIdParam.value, Field = ruleIdParam.field });
            // Name is always an inline empty string, so the identity carries only the legacy rule
            // id and, when present, its version.
            ruleIdentityParam.Member.Add(new Member { Name = "Name", MemberType = "System.String", Source = UpgradeConstants.InlineParameterSource, Value = string.Empty });
            // The version member is added only for the versioned method and only when a second
            // legacy parameter exists; otherwise the identity has just Id and Name.
            if (hasVersion && oldParams.param.Count > 1)
            {
                var versionParam = oldParams.param[1];
                ruleIdentityParam.Member.Add(new Member { Name = "Version", MemberType = "System.Double", Source = versionParam.source, Value = versionParam.value, Field = versionParam.field });
            }

            parameters.Add(ruleIdentityParam);

            // The first non-return parameter after the rule id (and version) holds the inputs; the
            // return parameter holds the outputs.
            param inputsParam = null;
            param outputsParam = null;
            // Example: the legacy list [id, version, A, B, R(return)] for the versioned method
            // starts at index 2. A becomes the inputs and B the outputs, and then R replaces B
            // because a return parameter always wins. For [id, A, B] the inputs are A and the
            // outputs are B.
            for (int index = firstInputIndex; index < oldParams.param.Count; index++)
            {
                var oldParam = oldParams.param[index];
                if (string.Compare(oldParam.direction, UpgradeConstants.ReturnParameterDirection, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    outputsParam = oldParam;
                }
                else if (inputsParam == null)
                {
                    inputsParam = oldParam;
                }
                else if (outputsParam == null)
                {
                    outputsParam = oldParam;
                }
            }

            // If no inputs were found, inputsParam is null and an empty input collection is still
            // added, so the parameter count stays the same.
            parameters.Add(ConvertCollectionParameter(inputsParam, UpgradeConstants.InParameterDirection, UpgradeConstants.BusinessRuleInputCollectionTag, UpgradeConstants.BusinessRuleInputTag, UpgradeConstants.BusinessRuleInputsName));

            parameters.Add(new Parameter
            {
                Direction = UpgradeConstants.InParameterDirection,
                DataType = "System.Boolean",
                Name = "verifyReleasedStatus",
                Source = UpgradeConstants.InlineParameterSource,
                Value = "true",
                Selection = false
            });

            // The outputs are added with the return direction even when the chosen legacy
            // parameter was a non-return fallback.
            parameters.Add(ConvertCollectionParameter(outputsParam, UpgradeConstants.ReturnParameterDirection, UpgradeConstants.BusinessRuleOutputCollectionTag, UpgradeConstants.BusinessRuleOutputTag, UpgradeConstants.BusinessRuleOutputsName));

            return UpgradeConstants.SerializeParameters(parameters);
        }

        /// <summary>
        /// Converts a legacy input or output list: each legacy member becomes an item whose
        /// sub-members (name, type, value) keep their legacy source, value and field.
        /// </summary>
        private static Parameter ConvertCollectionParameter(param oldParam, string direction, string collectionType, string itemType, string name)
        {
            var parameter = new Parameter
            {
                Direction = direction,
                DataType = collectionType,
                Name = name,
                Source = string.Empty,
                Value = string.Empty,
                Field = string.Empty,
                Selection = false,
                Member = new MemberCollection()
            };

            // With a null parameter or no members, the collection comes back with an empty member
            // list rather than null.
            if (oldParam != null && oldParam.member != null)
            {
                foreach (member oldMember in oldParam.member)
                {
                    // Items get no Name of their own; only their sub-members carry names, which
                    // are copied from the legacy nested members.
                    var item = new Member { MemberType = itemType, SubMember = new MemberCollection() };
                    if (oldMember.member1 != null)
                    {
                        foreach (member oldSubMember in oldMember.member1)
                        {
                            // The source, value and field are copied unchanged, so each item keeps
                            // the same legacy data binding.
                            item.SubMember.Add(new Member { Name = oldSubMember.name, MemberType = oldSubMember.type, Source = oldSubMember.source, Value = oldSubMember.value, Field = oldSubMember.field });
                        }
                    }

                    parameter.Member.Add(item);
                }
            }

            return parameter;
        }
    }
}
