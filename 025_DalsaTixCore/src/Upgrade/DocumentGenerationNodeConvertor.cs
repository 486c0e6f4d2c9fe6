/*
 * Rebuilds a legacy document-generation node's parameter XML as a new parameter collection. The
 * method deserializes the legacy XML and reads its entries by position, from index 0 to 6. It maps
 * them into eight fixed Parameter objects: a session id, three path and name strings, an overwrite
 * flag, a list of document fields, a document type and a return parameter. The finished collection
 * is then serialized back to XML through UpgradeConstants.
 */
namespace DalsaTix.Core.Upgrade
{
	using System;
	using DalsaTix.Core.Model.DotNet;
	using DalsaTix.Core.Model.Document;
    using System.Collections.Generic;
    using member = DalsaTix.Core.Model.DotNetController.member;
    using parameters = DalsaTix.Core.Model.DotNetController.parameters;

	/// <summary>
	/// The class holds no state, so each call builds its whole output from scratch and calls never
	/// affect one another.
	/// </summary>
	public class DocumentGenerationNodeConvertor
	{
        /// <summary>
        /// Converts the Legacy Node DOC__GENERATION Parameter xml to v8.2 Parameters xml
        /// </summary>
        /// <param name="parameterXml">the legacy node settings xml</param>
        /// <returns>the converted v8.2 Parameters xml</returns>
        public string GetParameterMappingsXml(string parameterXml)
        {
            // Legacy entries are read strictly by position, so the input must list at least six
            // entries in the expected order, and a seventh when the document type is "1"; with
            // fewer, the indexing below fails.
            parameters parameter = UpgradeConstants.DeserializeParameterXml(parameterXml);
            var parameterCollections = new ParameterCollection();
            Parameter param0 = new Parameter();
            param0.Direction = "in";
            param0.DataType = "System.String";
            param0.Name = "sessionId";
            // The session id has no legacy counterpart, so the chained assignment gives source,
            // value and field the same fixed token.
            param0.Source = param0.Value = param0.Field = "SPP_SYSTEM_SESSION_ID";
            param0.Selection = false;
            Parameter param1 = new Parameter();
            param1.Direction = "in";
            param1.Name = "TemplatePath";
            param1.DataType = "System.String";
            // Entries 0 to 2 keep their source, value and field unchanged and only gain new names
            // and a string type.
            param1.Source = parameter.param[0].source;
            param1.Value = parameter.param[0].value;
            param1.Field = parameter.param[0].field;
            Parameter param2 = new Parameter();
            param2.Direction = "in";
            param2.Name = "OutFilePath";
            param2.DataType = "System.String";
            param2.Source = parameter.param[1].source;
            param2.Value = parameter.param[1].value;
            param2.Field = parameter.param[1].field;
            Parameter param3 = new Parameter();
            param3.Direction = "in";
            param3.Name = "OutFileName";
            param3.DataType = "System.String";
            param3.Source = parameter.param[2].source;
            param3.Value = parameter.param[2].value;
            param3.Field = parameter.param[2].field;            

            Parameter param4 = new Parameter();
            param4.Direction = "in";
            param4.Name = "OverWrite";
            param4.DataType = "System.Boolean";
            // Only the value of the overwrite flag carries over; the source is forced to inline
            // and the field is never set.
            param4.Source = "inline";
            param4.Value = parameter.param[3].value;
            
            Parameter param5 = new Parameter();
            param5.Direction = "in";
            param5.Name = "docFields";
            param5.DataType = "Agility.Sdk.Model.Document.DocumentFieldCollection[]";
            param5.Member = new MemberCollection();
            // When entry 4 has no member list, docFields is still added, but with an empty member
            // collection.
            if (parameter.param[4].member != null)
            {
                foreach (var field in parameter.param[4].member) 
                {
                    // Each legacy field needs at least two sub-members: the first gives the name
                    // as an inline literal, and the second gives the value with its original
                    // source and field.
                    var fieldMember = new DalsaTix.Core.Model.DotNet.Member();
                    fieldMember.MemberType = "Agility.Sdk.Model.Document.DocumentField";
                    fieldMember.SubMember = new MemberCollection();
                    var nameMember = new Member();
                    nameMember.Source = "inline";
                    nameMember.Name = "Name";
                    nameMember.MemberType = "System.String";
                    nameMember.Value = field.member1[0].value;
                    var valueMember = new Member();
                    valueMember.Name = "Value";
                    valueMember.MemberType = "System.Object";
                    valueMember.Value = field.member1[1].value;
                    valueMember.Source = field.member1[1].source;
                    valueMember.Field = field.member1[1].field;                    
                    ((List<Member>)fieldMember.SubMember).Add(nameMember);
                    ((List<Member>)fieldMember.SubMember).Add(valueMember);
                    ((List<Member>)param5.Member).Add(fieldMember);
                }
            }
            Parameter param6 = new Parameter();
            param6.Direction = "in";
            param6.Name = "documentType";
            param6.DataType = "System.Int16";
            param6.Source = "inline";
            param6.Value = parameter.param[5].value;
            Parameter param7 = new Parameter();
            param7.Direction = "ret";
            param7.Name = "Return Parameter";
            param7.DataType = "System.String";
            // Only document type "1", compared ignoring case, reads entry 6 and copies it into
            // value, field and source; a type such as "2" leaves entry 6 unread and the return
            // source empty.
            if (param6.Value.Equals("1", StringComparison.OrdinalIgnoreCase))
            {
                param7.Value = param7.Field = param7.Source = parameter.param[6].value;                                
            }
            else
            {
                param7.Source = string.Empty;
            }
            ((List<Parameter>)parameterCollections).Add(param0);
            ((List<Parameter>)parameterCollections).Add(param1);
            ((List<Parameter>)parameterCollections).Add(param2);
            ((List<Parameter>)parameterCollections).Add(param3);
            ((List<Parameter>)parameterCollections).Add(param4);
            ((List<Parameter>)parameterCollections).Add(param5);
            ((List<Parameter>)parameterCollections).Add(param6);
            ((List<Parameter>)parameterCollections).Add(param7);

            // The parameters were added in the fixed order param0 to param7, and that collection
            // is what gets serialized.
            return UpgradeConstants.SerializeParameters(parameterCollections);            
        }
		
    }
}
