/*
 * Converts a loop node's parameter XML into the newer parameter model, then serializes it.
 * Positional entries 0 to 2 become scalar inputs, and entry 3's members become an array of column
 * mappings. Entry 4 becomes the return parameter: its members 0 and 1 bind UpdatedIndex and
 * RowFound, and the sub-members of its member 2 become output mappings. A fixed session-id
 * parameter is added first, so the serialized order is session, complexVariableValue,
 * numberOfColumns, startIndex, varMembers, return.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using member = DalsaTix.Core.Model.DotNetController.member;
using parameters = DalsaTix.Core.Model.DotNetController.parameters;

namespace DalsaTix.Core.Upgrade
{
	/// <summary>
	/// SuppressMessageAttribute is conditional on CODE_ANALYSIS, so the #define at the top keeps
	/// this attribute in the compiled metadata.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Ok")]
	public class LoopNodeConvertor
	{
		/// <summary>
		/// Input must hold at least five entries, and entry 4 must hold at least three members,
		/// because every index is read without a check.
		/// </summary>
		public string ConvertParameterMappingsToXml(string parameterXml)
		{
			parameters paraNode = UpgradeConstants.DeserializeParameterXml(parameterXml);

			Model.DotNet.ParameterCollection paraCollection;
			Model.DotNet.Parameter sessionParam;
			Model.DotNet.Parameter complexVariableValueParam;
			Model.DotNet.Parameter numberOfColumnsParam;
			Model.DotNet.Parameter startIndexParam;
			Model.DotNet.Parameter varMembersParam;
			Model.DotNet.Parameter returnParam;
			Model.DotNet.Member returnMember;
			Model.DotNet.Member rowFoundParam;
			Model.DotNet.Member variableMappingsParam;

			paraCollection = new Model.DotNet.ParameterCollection();
			sessionParam = new Model.DotNet.Parameter();
			sessionParam.Direction = "in";
			sessionParam.DataType = typeof(string).ToString();
			sessionParam.Name = "sessionId";
			sessionParam.Field = "SPP_SYSTEM_SESSION_ID";
			sessionParam.Source = "SPP_SYSTEM_SESSION_ID";
			sessionParam.Value = "SPP_SYSTEM_SESSION_ID";
			paraCollection.Add(sessionParam);

			complexVariableValueParam = new Model.DotNet.Parameter();
			complexVariableValueParam.Direction = "in";
			complexVariableValueParam.DataType = typeof(object).ToString();
			complexVariableValueParam.Name = "complexVariableValue";
			// The old entry's field name is copied into Field, Source and Value, binding the input
			// to that variable.
			complexVariableValueParam.Field = paraNode.param[0].field;
			complexVariableValueParam.Source = paraNode.param[0].field;
			complexVariableValueParam.Value = paraNode.param[0].field;
			paraCollection.Add(complexVariableValueParam);

			numberOfColumnsParam = new Model.DotNet.Parameter();
			numberOfColumnsParam.Direction = "in";
			// Column count is always treated as an inline constant taken from the old value. Field
			// is left unset, even if the old entry pointed at a variable.
			numberOfColumnsParam.DataType = paraNode.param[1].datatype;
			numberOfColumnsParam.Name = "numberOfColumns";
			numberOfColumnsParam.Source = "inline";
			numberOfColumnsParam.Value = paraNode.param[1].value;
			paraCollection.Add(numberOfColumnsParam);

			startIndexParam = new Model.DotNet.Parameter();
			startIndexParam.Direction = "in";
			startIndexParam.DataType = paraNode.param[2].datatype;
			startIndexParam.Name = "startIndex";
			// An inline start index keeps its literal value. Otherwise the old field name fills
			// Value, Source and Field so the index is read from that variable.
			if (paraNode.param[2].source == "inline")
			{
				startIndexParam.Value = paraNode.param[2].value;
				startIndexParam.Source = "inline";
			}
			else
			{
				startIndexParam.Value = paraNode.param[2].field;
				startIndexParam.Source = paraNode.param[2].field;
				startIndexParam.Field = paraNode.param[2].field;
			}
			paraCollection.Add(startIndexParam);

			varMembersParam = new Model.DotNet.Parameter();
			// One ComplexVarColumnMapping member is added per member of entry 3, so an empty list
			// yields an empty array.
			varMembersParam.DataType = "Agility.Sdk.Model.Variables.ComplexVarColumnMapping[]";
			varMembersParam.Name = "varMembers";
			varMembersParam.Source = string.Empty;
			varMembersParam.Field = string.Empty;
			varMembersParam.Value = string.Empty;
			varMembersParam.Direction = "in";
			varMembersParam.Member = new Model.DotNet.MemberCollection();

			// loop the member collection
			foreach (member m in paraNode.param[3].member)
			{
				Model.DotNet.Member arrayOfComplexVariableMapping = new Model.DotNet.Member();
				arrayOfComplexVariableMapping.MemberType = "Agility.Sdk.Model.Variables.ComplexVarColumnMapping";
				arrayOfComplexVariableMapping.SubMember = new Model.DotNet.MemberCollection();

				Model.DotNet.Member colIndex = new Model.DotNet.Member();
				colIndex.Name = "ColumnIndex";
				colIndex.Source = "inline";
				colIndex.MemberType = "System.Int32";
				// [member][0] - columnIndex [member][1] - fromVar
				colIndex.Value = m.member1[0].value;
				arrayOfComplexVariableMapping.SubMember.Add(colIndex);

				Model.DotNet.Member value = new Model.DotNet.Member();
				value.Name = "Value";
				value.MemberType = "System.Object";
				// The mapped variable's field name serves as Field, Value and Source. For a member
				// with member1[0].value "2" and member1[1].field "Total", the mapping becomes
				// ColumnIndex 2, Value bound to Total.
				value.Field = value.Value = m.member1[1].field;
				value.Source = value.Value;
				arrayOfComplexVariableMapping.SubMember.Add(value);

				Model.DotNet.Member variableId = new Model.DotNet.Member();
				variableId.Name = "VariableId";
				variableId.MemberType = "System.String";
				variableId.Source = "inline";
				// VariableId holds the same field name as an inline string, e.g. "Total" from the
				// example above.
				variableId.Value = value.Value;
				arrayOfComplexVariableMapping.SubMember.Add(variableId);

				varMembersParam.Member.Add(arrayOfComplexVariableMapping);
			}
			paraCollection.Add(varMembersParam);

			returnParam = new Model.DotNet.Parameter();
			returnParam.DataType = "Agility.Sdk.Model.Server.LoopOutput";
			returnParam.Field = string.Empty;
			returnParam.Source = string.Empty;
			returnParam.Value = string.Empty;
			returnParam.Name = "Return Parameter";
			// Direction "ret" marks this as the return value. Its members describe the properties
			// of the loop output.
			returnParam.Direction = "ret";
			returnParam.Member = new Model.DotNet.MemberCollection();

			returnMember = new Model.DotNet.Member();
			returnMember.Name = "UpdatedIndex";
			returnMember.MemberType = "System.Int32";
			// Member 0 of entry 4 names the variable that receives the updated index, and member 1
			// names the one that receives the row-found flag.
			returnMember.Field = returnMember.Value = paraNode.param[4].member[0].field;
			returnMember.Source = returnMember.Value;
			returnParam.Member.Add(returnMember);

			rowFoundParam = new Model.DotNet.Member();
			rowFoundParam.Name = "RowFound";
			rowFoundParam.MemberType = "System.Boolean";
			rowFoundParam.Field = rowFoundParam.Value = paraNode.param[4].member[1].field;
			rowFoundParam.Source = rowFoundParam.Value;
			returnParam.Member.Add(rowFoundParam);

			variableMappingsParam = new Model.DotNet.Member();
			variableMappingsParam.MemberType = "Agility.Sdk.Model.Variables.ComplexVarColumnMapping[]";
			variableMappingsParam.Name = "VariableMappings";
			variableMappingsParam.Field = variableMappingsParam.Value = string.Empty;
			variableMappingsParam.Source = variableMappingsParam.Value;
			variableMappingsParam.SubMember = new Model.DotNet.MemberCollection();

			// loop the member collection
			foreach (member m in paraNode.param[4].member[2].member1)
			{
				Model.DotNet.Member p1 = new Model.DotNet.Member();
				p1.Name = string.Empty;
				p1.MemberType = "Agility.Sdk.Model.Variables.ComplexVarColumnMapping";
				p1.Value = p1.Field = string.Empty;
				p1.Source = p1.Value;
				p1.SubMember = new Model.DotNet.MemberCollection();

				Model.DotNet.Member value = new Model.DotNet.Member();
				value.Name = "Value";
				value.MemberType = "System.Object";
				value.Field = value.Value = m.member1[0].field;
				value.Source = value.Value;
				p1.SubMember.Add(value);

				variableMappingsParam.SubMember.Add(p1);
			}
			returnParam.Member.Add(variableMappingsParam);

			paraCollection.Add(returnParam);

			// The collection is serialized in insertion order, with the return parameter last.
			return UpgradeConstants.SerializeParameters(paraCollection);
		}
	}
}
