/*
 * Builds the parameter-mapping XML that tells a DotNet activity how to call a complex-variable
 * update, and stores it on that activity. The public entry point assembles a `parameters` object
 * holding three parameters in order: a session id input, an `updateComplexVariableAction` input,
 * and an `OUTPUTS` return value. The action input carries five members: Action,
 * ComplexVariableValue, ColumnData, VariableId and CurrentProcessIdentity. ColumnData is taken
 * from the decision table condition's outputs, and the process identity comes from the process.
 * Each tree node is built through one shared member factory, then serialized, trimmed to its root
 * node, and assigned to `ParamsMappingXML`.
 */
using System.Collections.Generic;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Integration.Common.Xml;
using Agility.Sdk.Model.DotNet;

namespace DalsaTix.Core.Nodes
{
    public sealed class ComplexVariableNodeParameterXmlGenerator
    {
        /// <summary>
        /// The private constructor stops instances from being created, since every member is
        /// static.
        /// </summary>
        private ComplexVariableNodeParameterXmlGenerator()
        {

        }

        /// <summary>
        /// Replaces whatever mapping XML the node held before. The output depends only on the
        /// condition's outputs and the process identity.
        /// </summary>
        public static void GenerateParameterMapXmlForComplexVariableNode(Process process, DecisionTableCondition condition, DotNetActivity complexVariableNode)
        {
            // All three arguments are checked for null before any XML is built, but
            // `condition.ConditionOutputs` itself is not checked.
            ArgumentValidator.ValidateForNotNull("process", process);
            ArgumentValidator.ValidateForNotNull("complexVariableNode", complexVariableNode);
            ArgumentValidator.ValidateForNotNull("condition", condition);

            parameters parameters = new parameters();
            ParameterCollection parameterCollection = new ParameterCollection();
            parameters.param = parameterCollection;

            var sessionIdParam = GenerateSessionIdParam();
            var updateComplexVariableActionParam = GenerateComplexVariableActionParam();
            // Members are added in a fixed order, and that order is the order they appear in the
            // serialized XML.
            MemberCollection memberCollection = new MemberCollection();
            memberCollection.Add(GenerateComplexVariableActionMember());
            memberCollection.Add(GenerateComplexVariableValueMember());
            memberCollection.Add(GenerateComplexVariableColumnDataMember(condition.ConditionOutputs));
            memberCollection.Add(GenerateVariableIdMember());
            memberCollection.Add(GenerateProcessIdentityMember(process.ProcessIdentity));
            updateComplexVariableActionParam.Member = memberCollection;
            var parameterOutputRet = GenerateReturnParam();

            // Parameters are added in sequence, so the XML lists sessionId, then
            // updateComplexVariableAction, then OUTPUTS.
            parameters.param.Add(sessionIdParam);
            parameters.param.Add(updateComplexVariableActionParam);
            parameters.param.Add(parameterOutputRet);

            // Only the `parameters` element's outer XML is kept.
            complexVariableNode.ParamsMappingXML = ConvertToXml(parameters, "//parameters");
        }

        /// <summary>
        /// Maps the system session id field into the `sessionId` string input. Field, Source and
        /// Value all name the same field.
        /// </summary>
        private static Parameter GenerateSessionIdParam()
        {
            return new Parameter
            {
                DataType = "System.String",
                Direction = "in",
                Field = "SPP_SYSTEM_SESSION_ID",
                FieldType = null,
                Name = "sessionId",
                ParameterDirection = 0,
                Selection = false,
                Source = "SPP_SYSTEM_SESSION_ID",
                Value = "SPP_SYSTEM_SESSION_ID",
            };
        }

        private static Parameter GenerateComplexVariableActionParam()
        {
            var parameter = new Parameter();
            parameter.Selection = false;
            parameter.Member = new MemberCollection();
            parameter.Direction = "in";
            parameter.DataType = typeof(Agility.Sdk.Model.Variables.UpdateComplexVariableAction).FullName;
            parameter.Name = "updateComplexVariableAction";
            parameter.Field = string.Empty;
            parameter.Source = string.Empty;
            parameter.Value = null;
            parameter.Selection = false;

            return parameter;
        }

        private static Member GenerateComplexVariableActionMember()
        {
            // The action code 0 is formatted with the invariant culture, so the value is always
            // the text "0". Its source is "inline".
            return GenerateMember("System.Short", "Action", "inline", ((short)0).ToString(CultureInfo.InvariantCulture), string.Empty);
        }

        private static Member GenerateComplexVariableValueMember()
        {
            // The same constant is also used by the VariableId member and the return parameter.
            const string field = "dynamic25729DC609414B96B77FD94D93EFEE16";
            return GenerateMember(typeof(object).FullName, "ComplexVariableValue", field, field, field);
        }

        /// <summary>
        /// Emits three submembers per output, in the order Value, Size, ColumnType. Two outputs
        /// give six submembers, and an empty collection gives an empty SubMember list.
        /// </summary>
        private static Member GenerateComplexVariableColumnDataMember(BusinessRuleOutputCollection outputs)
        {
            var memberComplexVariableColumnData = GenerateMember(typeof(Agility.Sdk.Model.Variables.ComplexVarColumn[]).FullName, "ColumnData", string.Empty, string.Empty, string.Empty);
            memberComplexVariableColumnData.SubMember = new MemberCollection();

            short index = 0;
            outputs.ForEach(output =>
            {
                // A TableOutput is typed System.String and any other output System.Object. In both
                // cases the output's name is used as source, value and field.
                var member1 = GenerateMember(output is TableOutput ? typeof(string).FullName : typeof(object).FullName, "Value", output.Name, output.Name, output.Name);
                var member2 = GenerateMember(typeof(int).FullName, "Size", "inline", string.Empty, string.Empty);
                // Only a TableOutput gets a ColumnType value, namely its `Type` cast to short. For
                // other outputs the value is left empty.
                var member3 = output is TableOutput
                                  ? GenerateMember(typeof(short).FullName, "ColumnType", "inline", ((short)output.Type).ToString(CultureInfo.InvariantCulture), string.Empty)
                                  : GenerateMember(typeof(short).FullName, "ColumnType", "inline", string.Empty, string.Empty);

                memberComplexVariableColumnData.SubMember.Add(member1);
                memberComplexVariableColumnData.SubMember.Add(member2);
                memberComplexVariableColumnData.SubMember.Add(member3);
            });

            return memberComplexVariableColumnData;
        }

        private static Member GenerateVariableIdMember()
        {
            const string fieldAndSource = "dynamic25729DC609414B96B77FD94D93EFEE16";
            // Here the constant is passed as the value, not as the source, because the source is
            // "inline".
            return GenerateMember(typeof(object).FullName, "VariableId", "inline", fieldAndSource, string.Empty);
        }

        private static Member GenerateProcessIdentityMember(ProcessIdentity processIdentity)
        {
            var member = GenerateMember(typeof(Agility.Sdk.Model.Processes.ProcessIdentity).FullName, "CurrentProcessIdentity", string.Empty, string.Empty, string.Empty);
            member.SubMember = new MemberCollection();
            var memberId = GenerateMember("System.String", "Id", "inline", processIdentity.Id, string.Empty);
            var memberName = GenerateMember("System.String", "Name", "inline", processIdentity.Name, string.Empty);
            // The version written is one higher than the process's current version, formatted
            // invariantly. For example, 3 becomes "4" and 2.5 becomes "3.5".
            var memberVersion = GenerateMember("System.Double", "Version", "inline", (processIdentity.Version + 1).ToString(CultureInfo.InvariantCulture), string.Empty);

            member.SubMember.Add(memberId);
            member.SubMember.Add(memberName);
            member.SubMember.Add(memberVersion);
            return member;
        }

        /// <summary>
        /// Declares the "ret" direction parameter named OUTPUTS, typed System.Object.
        /// </summary>
        private static Parameter GenerateReturnParam()
        {
            const string field = "dynamic25729DC609414B96B77FD94D93EFEE16";

            return new Parameter
            {
                Direction = "ret",
                Name = "OUTPUTS",
                DataType = typeof(object).FullName,
                Field = field,
                Source = field,
                Value = field,
            };
        }

        /// <summary>
        /// Argument order is type, name, source, value, field, and callers depend on it. Every
        /// member is created unselected with Index 0.
        /// </summary>
        private static Member GenerateMember(string memberType, string name, string source, string value, string field)
        {
            return new Member
            {
                MemberType = memberType,
                Name = name,
                Source = source,
                Value = value,
                Field = field,
                Selection = false,
                Index = 0
            };
        }

        /// <summary>
        /// Serializes the object, then selects the node given by the XPath argument.
        /// </summary>
        private static string ConvertToXml(object parameters, string xmlNode)
        {
            var document = XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters), null);
            var node = document.SelectSingleNode(xmlNode);
            // The xsd and xsi namespace declarations are removed from the selected node, so they
            // are left out of the returned XML.
            var xmlns = node.Attributes["xmlns:xsd"];
            var xmlns2 = node.Attributes["xmlns:xsi"];
            node.Attributes.Remove(xmlns);
            node.Attributes.Remove(xmlns2);


            return node.OuterXml.ToString();
        }
    }
}
