/*
 * Reads values out of the results of invoked .NET methods and builds typed input objects for them,
 * all by reflection. On the output side, GetActivityCurrentInstanceValue and GetInstanceValue walk
 * a dotted member path from the value in row 2 of an output array. GetMemberValue resolves a
 * mapped member by trying ProcessFields and then ProcessProperties, and turns Guid and document
 * values into strings or capture document instances. PopulateComplexMemberOutputsForInstance
 * flattens a member tree into {field, type, value} entries. On the input side, GenerateClass fills
 * new instances from name/value row pairs, creating intermediate objects along dotted names, and
 * GetDasParamValue repackages inputs into a DAS parameter collection typed from XML.
 */
namespace DalsaTix.Core
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;
    using System.Xml;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.Utilities;

    /// <summary>
    /// DotNetController provides .Net Assembly's method invocation and loading of CLR's(where a class is defined).
    /// </summary>
    public partial class DotNetController
    {
        /// <summary>
        /// Allows to capture the value of type instance member.
        /// </summary>
        /// <param name="objOutputs">3d Array - Refer Invoke method structure</param>
        /// <param name="index">Index</param>
        /// <param name="parentMember">Parent member.</param>
        /// <param name="currentInstance">Index for array</param>
        /// <param name="memberPath">Path of the member.</param>
        /// <returns>Member Value</returns>
        [SuppressMessage(
            "Microsoft.Globalization", "CA1304:SpecifyCultureInfo",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        private object GetActivityCurrentInstanceValue(object[,] objOutputs, int index, member parentMember, int currentInstance, string memberPath)
        {
            System.Type valueType;
            // With no parent member name there is nothing to navigate, so the raw value stored in
            // row 2 of this column is the result.
            if (string.IsNullOrEmpty(parentMember.name))
            {
                return objOutputs[2, index];
            }

            object objectParentMember = null;
            // Row 2 of the column holds the value; a null value ends the walk at once, before
            // GetType could be called on it.
            object objMemValue = objOutputs[2, index];
            if (objMemValue == null)
            {
                return null;
            }

            // The runtime type of the value is used, so members declared only on a derived type
            // are still found.
            valueType = objOutputs[2, index].GetType();
            // Each dotted segment is resolved on the result of the previous one. For "Order.Lines"
            // with currentInstance 1, "Order" is read from the output object, then "Lines" from
            // that Order, and if Lines is a three-element collection its element 1 comes back. A
            // null segment result leaves the current object and type in place for the next
            // segment. The value returned is the one from the last segment, so a null there yields
            // null even when earlier segments advanced.
            if (memberPath.Contains("."))
            {
                string[] splitString = memberPath.Split(new[] { '.' });
                for (int i = 0; i < splitString.Length; i++)
                {
                    objectParentMember = this.GetInstanceValue(valueType, objMemValue, splitString[i], currentInstance);
                    if (objectParentMember != null)
                    {
                        objMemValue = objectParentMember;
                        valueType = objectParentMember.GetType();
                    }
                }
            }
            else
            {
                // A path without dots uses the parent member's own name rather than memberPath.
                objectParentMember = this.GetInstanceValue(valueType, objMemValue, parentMember.name, currentInstance);
            }

            return objectParentMember;
        }

        /// <summary>
        /// Allows to capture the value of type instance member.
        /// </summary>
        /// <param name="valueType">Type</param>
        /// <param name="objOutputs">objOutputs</param>
        /// <param name="memberName">Member Name</param>
        /// <param name="currentInstance">Index for array</param>
        /// <returns>Member Value</returns>
        [SuppressMessage(
            "Microsoft.Globalization", "CA1304:SpecifyCultureInfo",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object GetInstanceValue(System.Type valueType, object objOutputs, string memberName, int currentInstance)
        {
            object objectField = null;
            object objMemValue = null;

            // Fields are tried before properties, so a public field wins over a property of the
            // same name.
            FieldInfo fieldInfo = valueType.GetField(memberName);
            if (fieldInfo != null)
            {
                // Try to get the value of field
                objectField = valueType.InvokeMember(fieldInfo.Name, BindingFlags.GetField, null, objOutputs, null);
            }
            else
            {
                PropertyInfo propertyInfo = AssemblyHelper.GetProperty(valueType, memberName);

                if (propertyInfo != null)
                {
                    // Try to get the value of property                   
                    objectField = valueType.InvokeMember(propertyInfo.Name, BindingFlags.GetProperty, null, objOutputs, null);
                }
            }

            // A found value that is a collection is indexed by currentInstance. A two-element
            // collection with currentInstance 2 fails the Count check and leaves the result null.
            // A non-collection value is returned only for a non-negative instance.
            if (objectField != null)
            {
                if (DataTypeHelper.IsCollectionType(objectField.GetType()))
                {
                    // In case of arrays
                    DotNetGenericCollection collection = new DotNetGenericCollection(objectField);
                    if (collection.Count > currentInstance)
                    {
                        // If there are more elements in an array as compared to the current instance
                        objMemValue = collection[currentInstance];
                    }
                }
                else
                {
                    // A negative currentInstance marks the caller as wanting no per-instance
                    // member value, so null is returned.
                    if (currentInstance >= 0)
                    {
                        // In other cases                       
                        objMemValue = objectField;
                    }
                    else
                    {
                        // Use the complete instance for cases like context
                        objMemValue = null;
                    }
                }
            }
            else
            {
                // When the member is not found or its value is null, the object passed in comes
                // back unchanged, so a path walk stays at the current level instead of stopping.
                objMemValue = objOutputs;
            }

            return objMemValue;
        }

        /// <summary>
        /// Populates outputs in recursive fashion
        /// </summary>
        /// <param name="complexMembers">Member Collection</param>
        /// <param name="paramType">Output Type</param>
        /// <param name="listOutputParams">Output Parameters collection</param>
        /// <param name="boolClassProcessed">Indicates whether the class has been processed</param>
        /// <param name="objMemValue">Member Value</param>
        /// <param name="memberPath">Member selection path</param>
        /// <param name="currentInstance">Index for array</param>
        [SuppressMessage(
            "Microsoft.Performance", "CA1800:DoNotCastUnnecessarily",
            Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage(
            "Microsoft.Globalization", "CA1304:SpecifyCultureInfo",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
            "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1123:DoNotPlaceRegionsWithinElements", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1408:ConditionalExpressionsMustDeclarePrecedence", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateComplexMemberOutputsForInstance(memberCollection complexMembers, string paramType, ref ArrayList listOutputParams, ref bool boolClassProcessed, object objMemValue, string memberPath, int currentInstance)
        {
            // Members are emitted or descended into in collection order, so output entries keep
            // the order of the member tree.
            foreach (member objMem in complexMembers)
            {
                // A member becomes an output entry only when MemberInUse reports false for its
                // children and it has a field mapping. Anything else is treated as a container and
                // recursed into.
                if (!this.MemberInUse(objMem.member1) && !string.IsNullOrEmpty(objMem.field))
                {
                    string fieldPath = objMem.field;
                    // The same objMemValue is passed down the whole recursion; the member's own
                    // value is resolved only when its entry is emitted.
                    object memberValue = objMemValue;
                    if (objMemValue != null)
                    {
                        // Array-typed values are resolved per instance through GetClassArrayValue.
                        // Other values go through GetMemberValue with the accumulated path as the
                        // parameter name.
                        if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(objMemValue.GetType())))
                        {
                            memberValue = this.GetClassArrayValue(objMemValue, currentInstance, objMem.name, memberPath);
                        }
                        else
                        {
                            memberValue = this.GetMemberValue(objMem, objMemValue, memberPath, null);
                        }
                    }

                    // The entry is added even when the value is null, so every mapped field gets
                    // one row shaped {field path, parameter type, value}.
                    object[,] outputParams = { { fieldPath, paramType, memberValue } };
                    listOutputParams.Add(outputParams);
                    // The flag is only ever set here, never cleared, so it stays true once any
                    // entry in the tree has been emitted.
                    boolClassProcessed = true;
                }
                else
                {
                    // The child path is built as parent path plus "." plus name, with no leading
                    // dot. Starting from "" and member "Address" gives "Address", and its child
                    // "City" then gets "Address.City".
                    this.PopulateComplexMemberOutputsForInstance(
                        objMem.member1,
                        paramType,
                        ref listOutputParams,
                        ref boolClassProcessed,
                        objMemValue,
                        memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + objMem.name,
                        currentInstance);
                }
            }
        }

        /// <summary>
        /// Allows to capture the value of member for complex type.
        /// </summary>
        /// <param name="mem">Member for which value needs to be fetched</param>
        /// <param name="clrCompOutputs">3d Array - Refer Invoke method structure</param>
        /// <param name="paramName">Parameter Name</param>
        /// <param name="index">Index</param>
        /// <param name="memberDetails">member details</param>
        /// <returns>Member Value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private object GetMemberValue(member mem, object[,] clrCompOutputs, string paramName, int index, ClassLevelDetail memberDetails = null)
        {
            // Reads the value from row 2 of the given column and delegates to the object overload.
            return this.GetMemberValue(mem, clrCompOutputs[2, index], paramName, memberDetails);
        }

        /// <summary>
        /// Allows to capture the value of member for complex type.
        /// </summary>
        /// <param name="mem">Member for which value needs to be fetched</param>
        /// <param name="outputsValue">output value of type instance</param>
        /// <param name="paramName">Parameter Name</param>
        /// <param name="memberDetails">member details</param>
        /// <returns>Member Value</returns>
        private object GetMemberValue(member mem, object outputsValue, string paramName, ClassLevelDetail memberDetails)
        {
            string memberName = mem.name;
            string memberType = mem.type;
            // A null output value always yields null; a value is returned only for a non-null
            // output.
            if (outputsValue != null)
            {
                System.Type clr = outputsValue.GetType();

                // Checks if output class doesn't contain array, or else it just returns the array type
                // member mapped to process variable.
                if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(clr)))
                {
                    return outputsValue;
                }

                // A DataSet is recognised by the full name string of its type and is passed
                // through unchanged.
                if (clr.FullName != "System.Data.DataSet")
                {
                    // Only input and export document mappings trigger Base64 decoding further
                    // down.
                    bool isDocumentMapping = mem.documentmappingtype == (int)DocumentMappingType.InputDocument ||
                                             mem.documentmappingtype == (int)DocumentMappingType.ExportDocument;
                    bool fieldMatched = false;

                    object outputFieldMemberValue = null;

                    // For non array complex type
                    int toIndex = 1;

                    // With a null member type, both the field and the property lookups are
                    // skipped, and the fallbacks at the end decide the result.
                    if (memberType != null)
                    {
                        // ProcessFields reports whether a field matched and writes its value
                        // through the ref argument.
                        fieldMatched = this.ProcessFields(clr, memberName, memberType, outputsValue, paramName, ref outputFieldMemberValue, memberDetails, toIndex, string.Empty);
                    }

                    if (fieldMatched)
                    {
                        // Guid members are handed on as invariant-culture strings, not as Guid
                        // values.
                        if (memberType == GuidType || memberType == SystemGuidType)
                        {
                            outputFieldMemberValue = Convert.ToString(outputFieldMemberValue, CultureInfo.InvariantCulture);
                        }
                        else if (DataTypeHelper.IsBinaryStreamSupportedType(
                            memberType, isDocumentMapping, mem.documentfiletype))
                        {
                            // Decode base64 values of document. When a custom dll returns the
                            // document, it is Base64 encoded.
                            if (isDocumentMapping)
                            {
                                outputFieldMemberValue = this.DecodeBase64ResponseData(outputFieldMemberValue);
                            }

                            if (string.Equals(mem.mappedvariabletype, "String", StringComparison.OrdinalIgnoreCase))
                            {
                                return outputFieldMemberValue;
                            }

                            return CaptureVariableProcessor.CreateCaptureDocumentSourceFileDataInstance(outputFieldMemberValue, mem.documentfiletype);
                        }

                        return outputFieldMemberValue;
                    }

                    // If the class is not member field. Check if it is a property
                    if (memberType != null)
                    {
                        // Properties are searched only after no field matched, using the same
                        // index and empty prefix.
                        fieldMatched = this.ProcessProperties(clr, memberName, memberType, outputsValue, paramName, ref outputFieldMemberValue, memberDetails, toIndex, string.Empty);
                    }

                    if (fieldMatched)
                    {
                        // Same post-processing as for a matched field: Guid to string, then
                        // document decoding and wrapping.
                        if (memberType == GuidType || memberType == SystemGuidType)
                        {
                            outputFieldMemberValue = Convert.ToString(outputFieldMemberValue, CultureInfo.InvariantCulture);
                        }
                        else if (DataTypeHelper.IsBinaryStreamSupportedType(
                            memberType, isDocumentMapping, mem.documentfiletype))
                        {
                            // Decode base64 values of document. When a custom dll returns the
                            // document, it is Base64 encoded.
                            if (isDocumentMapping)
                            {
                                outputFieldMemberValue = this.DecodeBase64ResponseData(outputFieldMemberValue);
                            }

                            if (string.Equals(mem.mappedvariabletype, "String", StringComparison.OrdinalIgnoreCase))
                            {
                                return outputFieldMemberValue;
                            }

                            return CaptureVariableProcessor.CreateCaptureDocumentSourceFileDataInstance(outputFieldMemberValue, mem.documentfiletype);
                        }

                        return outputFieldMemberValue;
                    }

                    // If the field doesn't match any field by name AND is of guid type,
                    // send it as string.
                    if (memberType == GuidType || memberType == SystemGuidType)
                    {
                        return Convert.ToString(outputsValue, CultureInfo.InvariantCulture);
                    }

                    // For Document parameters, no info of document type is available
                    // from service side. Hence it needs to be hardcoded.
                    if (DataTypeHelper.IsBinaryStreamSupportedType(
                        memberType,
                        isDocumentMapping,
                        mem.documentfiletype))
                    {
                        // No member matched, so the data comes from the output object itself.
                        outputFieldMemberValue = outputsValue;

                        // Decode base64 values of document. When a custom dll returns the
                        // document, it is Base64 encoded.
                        if (isDocumentMapping)
                        {
                            outputFieldMemberValue = this.DecodeBase64ResponseData(outputFieldMemberValue);
                        }

                        if (string.Equals(mem.mappedvariabletype, "String", StringComparison.OrdinalIgnoreCase))
                        {
                            return outputFieldMemberValue;
                        }

                        return CaptureVariableProcessor.CreateCaptureDocumentSourceFileDataInstance(outputFieldMemberValue, mem.documentfiletype);
                    }

                    // A member that neither matched nor has a Guid or document type gets the whole
                    // output object.
                    return outputsValue;
                }
                else
                {
                    // A DataSet is returned as it is
                    return outputsValue;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if any leaf member has table column event attached.
        /// </summary>
        /// <param name="mem">member</param>
        /// <returns>Whether table column member selected or not</returns>
        private bool IsTableColumnDropdownEvent(member mem)
        {
            bool result = false;
            // Children are inspected only when MemberInUse reports them as in use.
            if (this.MemberInUse(mem.member1))
            {
                foreach (member m in mem.member1)
                {
                    // A field with more than two dot-separated parts counts. "Table.Row.Column"
                    // splits into 3 parts and returns true, while "Table.Column" gives 2 and does
                    // not. Only direct children are checked, and the first hit stops the loop.
                    if (!string.IsNullOrEmpty(m.field) && m.field.Split(new[] { '.' }).Length > 2)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if member type is enum type
        /// </summary>
        /// <param name="clrCompRefType">CLR Ref Type</param>
        /// <param name="clrCompId">CLR Id</param>
        /// <param name="clrTypeId">Type Id</param>
        /// <param name="memberName">Member Name</param>
        /// <param name="boolSimpleVariable">If member is simple variable</param>
        /// <param name="boolComplexVariable">If member is complex variable</param>
        private void CheckForEnumType(short clrCompRefType, string clrCompId, string clrTypeId, string memberName, ref bool boolSimpleVariable, ref bool boolComplexVariable)
        {
            // The type is resolved from the assembly named by the reference type and id, as
            // CreateTypeFromAssembly does.
            System.Type t = this.CreateTypeFromAssembly(clrCompRefType, clrCompId, clrTypeId);
            // Both flags change only when the type resolves and reports an enum for the member.
            // Otherwise the caller's values are left untouched.
            if (t != null && DataTypeHelper.IsEnumType(t, memberName))
            {
                boolSimpleVariable = true;
                boolComplexVariable = false;
            }
        }

        /// <summary>
        /// Create the type object from the assembly signature information and static class full name
        /// </summary>
        /// <param name="clrCompRefType">CLR ref type</param>
        /// <param name="clrCompId">CLR ID</param>
        /// <param name="clrTypeId">CLR type ID</param>
        /// <returns>Type Object</returns>
        private System.Type CreateTypeFromAssembly(short clrCompRefType, string clrCompId, string clrTypeId)
        {
            // The short reference type is cast to CompleteReferenceType to choose how LoadAssembly
            // finds the assembly.
            Assembly assembly = this.LoadAssembly((CompleteReferenceType)clrCompRefType, clrCompId);
            // Assembly.GetType with a name only returns null instead of throwing when the type is
            // not in this assembly.
            System.Type methodType = assembly.GetType(clrTypeId);

            if (methodType != null)
            {
                return methodType;
            }

            // Assembly referenced by CLR, maybe not refereced by the Calling classes!
            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

            if (referencedAssemblies != null)
            {
                foreach (AssemblyName refAssemblyName in referencedAssemblies)
                {
                    Assembly refAssembly = Assembly.Load(refAssemblyName);
                    System.Type type = refAssembly.GetType(clrTypeId);

                    if (type != null)
                    {
                        return type;
                    }
                }
            }

            // Null means the type was found neither in the assembly nor in any direct reference.
            return null;
        }

        /// <summary>
        /// Adds the class container details into the list
        /// </summary>
        /// <param name="classType">Class name</param>
        /// <param name="level">Level - where the namespace starting point is identified</param>
        /// <param name="memberName">Member name - where the object was referred</param>
        /// <returns>Container object</returns>
        private ClassLevelDetail AddDetailsToList(string classType, int level, string memberName)
        {
            // The detail is appended to the shared classesAndLevels list and the same instance is
            // returned, so later changes by the caller show up in the list.
            ClassLevelDetail detail = new ClassLevelDetail();
            detail.ClassName = classType;
            detail.Level = level;
            detail.MemberName = memberName;
            this.classesAndLevels.Add(detail);
            return detail;
        }

        /// <summary>
        /// Get DAS parameter collection
        /// </summary>
        /// <param name="clrCompInputs">Method inputs</param>
        /// <param name="parameterEntity">Parameter Structure</param>
        /// <returns>A object Array with DAS param collection and plain params</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private object GetDasParamValue(object clrCompInputs, parameters parameterEntity)
        {
            // The inputs must be an object[,]; column 0 of each row is collected, and each
            // collected value is later cast to object[,] itself.
            object[,] inputParams = (object[,])clrCompInputs;
            ArrayList das = new ArrayList();
            DASParamValueCollection dasParamCollection = null;

            for (int i = 0; i <= inputParams.GetUpperBound(0); i++)
            {
                das.Add(inputParams[i, 0]);
            }

            // A new collection is created for every parameter that has array elements, so only the
            // collection built for the last such parameter is kept.
            for (int j = 0; j < parameterEntity.param.Count; j++)
            {
                // Where array element exists
                if (parameterEntity.param[j].arrayelement != null)
                {
                    dasParamCollection = new DASParamValueCollection();
                    for (int k = 0; k < das.Count; k++)
                    {
                        // Each collected input is read in row 2 from column 1 onward, one column
                        // per array element. With two array elements, columns 1 and 2 supply the
                        // values.
                        object[,] arrayElement = (object[,])das[k];
                        int toIndex = 1;
                        for (int l = 0; l < parameterEntity.param[j].arrayelement.Count; l++)
                        {
                            DASParamValue singleParamValue = new DASParamValue();
                            singleParamValue.Name = parameterEntity.param[j].arrayelement[l].arrayelementfield[0].field;
                            // The DAS type is looked up by field name in the XML template held in
                            // the first parameter's value, not in parameter j.
                            singleParamValue.Type = (DASDataType)this.GetDasTypeFromXml(parameterEntity.param[0].value, parameterEntity.param[j].arrayelement[l].arrayelementfield[0].field);
                            singleParamValue.Value = arrayElement[2, toIndex].ToString();
                            dasParamCollection.Add(singleParamValue);
                            toIndex++;
                        }
                    }
                }
            }

            // The result holds the parameter data types in row 1 and the template text in row 2,
            // column 0. Row 2, column 1 holds the collection, which stays null when no parameter
            // has array elements. Writing column 1 requires at least two parameters.
            object[,] result = new object[3, parameterEntity.param.Count];
            for (int i = 0; i < parameterEntity.param.Count; i++)
            {
                result[1, i] = parameterEntity.param[i].datatype;
            }

            result[2, 1] = dasParamCollection;
            result[2, 0] = parameterEntity.param[0].value;
            return result;
        }

        /// <summary>
        /// Gets the underlying type in DAS
        /// </summary>
        /// <param name="dasSqlXml">Das sql xml template</param>
        /// <param name="searchField">Search Field</param>
        /// <returns>The underlying data type for DAS Param</returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private short GetDasTypeFromXml(string dasSqlXml, string searchField)
        {
            // Get the Parameters from the XML
            XmlNode parameterDataNode = XmlHelper.GetXmlDocument(dasSqlXml, null).SelectSingleNode("//datamanipulationstmt/parameters");
            // Each child of the parameters node is read positionally: its first child's text is
            // the parameter name and its second child's text is the numeric type code. A parameter
            // named "CustomerId" with a second child "3" yields 3.
            if (parameterDataNode != null)
            {
                // Look for the parameter and return its type
                foreach (XmlNode parameter in parameterDataNode.ChildNodes)
                {
                    // Check for the parameter
                    if (parameter.ChildNodes[0].InnerText == searchField)
                    {
                        return Convert.ToInt16(parameter.ChildNodes[1].InnerText, CultureInfo.InvariantCulture);
                    }
                }
            }

            // 0 is returned when the template has no parameters node or no parameter matches the
            // field.
            return 0;
        }

        /// <summary>
        /// Generates class depending on it's representation - Single/Multiple
        /// </summary>
        /// <param name="t">Type whose instance is to be created</param>
        /// <param name="inputParams">Parameter collection</param>
        /// <param name="isSingleClass">true - Single class; false - Multiple class</param>
        /// <param name="clrCompId">CLR Compilation ID</param>
        /// <param name="clrCompRefType">CLR Compilation ref type</param>
        /// <param name="clsAssembly">Assembly on behalf of which the required class instance needs to be created</param>
        /// <returns>A instance of type t</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage(
            "Microsoft.Globalization", "CA1304:SpecifyCultureInfo",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
            "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object GenerateClass(System.Type t, object[,] inputParams, bool isSingleClass, string clrCompId, short clrCompRefType, Assembly clsAssembly)
        {
            // This first instance is replaced inside the loop. When the input array is null, the
            // method returns null instead.
            object resultObject = Activator.CreateInstance(t);

            if (inputParams != null)
            {
                // Returns lower bound of 2nd dimension of inputParams2DArray
                int colToIndex = inputParams.GetLowerBound(1);
                int colFromIndex = inputParams.GetUpperBound(1) + 1 - colToIndex;

                // paramCount is the number of rows, and each instance consumes a pair of rows, a
                // name row then a value row. A 4x3 array has Length 12, so paramCount is 4 and
                // toIndex 2, giving two instances built from rows 0/1 and 2/3. An odd last row is
                // ignored by the integer division.
                int paramCount = inputParams.Length / colFromIndex;
                int toIndex = paramCount / 2;
                int count = 0, i = 0;

                object[] multipleResult = new object[toIndex];

                // if class instance is a single class, loop would execute only once; else for MIA, it would
                // execute more than once
                for (int rowCount = 0; rowCount < toIndex; rowCount++)
                {
                    if (count < paramCount)
                    {
                        // Each row pair starts from a fresh instance, which needs a public
                        // parameterless constructor.
                        resultObject = Activator.CreateInstance(t);

                        for (int colCount = 0; colCount < colFromIndex; colCount++)
                        {
                            // Get a single instance object
                            object finalObject = resultObject;

                            // Null or empty names mark unused columns and are skipped, leaving
                            // that member at its default.
                            if (inputParams.GetValue(count, colCount) != null)
                            {
                                // Name - can be a simple member or a consolidated object path
                                string parameterName = inputParams.GetValue(count, colCount).ToString();

                                if (!string.IsNullOrEmpty(parameterName))
                                {
                                    // Object value corresponding to member
                                    object memberValue = inputParams.GetValue(count + 1, colCount);
                                    object[] pars = new object[1];
                                    pars[0] = memberValue;

                                    System.Type processType = t;
                                    // For a dotted name, each leading segment is tried as a
                                    // property and then as a field. A null intermediate object is
                                    // created and assigned back, so later columns sharing the
                                    // prefix reuse it. For "Customer.Address.City", Customer and
                                    // Address are created if needed and City is then set on the
                                    // Address object. A segment that is neither a property nor a
                                    // field is dropped without moving down.
                                    if (parameterName.Contains("."))
                                    {
                                        // Get the actual type
                                        while (parameterName.Contains("."))
                                        {
                                            string[] obSplit = parameterName.Split(new char[] { '.' });
                                            PropertyInfo propInfo = processType.GetProperty(obSplit[0]);
                                            if (propInfo != null)
                                            {
                                                // If property
                                                object propValue = propInfo.GetValue(finalObject, null);
                                                if (propValue == null)
                                                {
                                                    propValue = Activator.CreateInstance(propInfo.PropertyType);
                                                    propInfo.SetValue(finalObject, propValue, null);
                                                }

                                                processType = propInfo.PropertyType;
                                                finalObject = propValue;
                                            }
                                            else
                                            {
                                                // If Field
                                                FieldInfo fieldInfo = processType.GetField(obSplit[0]);
                                                if (fieldInfo != null)
                                                {
                                                    object fieldValue = fieldInfo.GetValue(finalObject);
                                                    if (fieldValue == null)
                                                    {
                                                        fieldValue = Activator.CreateInstance(fieldInfo.FieldType);
                                                        fieldInfo.SetValue(finalObject, fieldValue);
                                                    }

                                                    processType = fieldInfo.FieldType;
                                                    finalObject = fieldValue;
                                                }
                                            }

                                            // Removing the segment plus its dot leaves the
                                            // remaining path; the loop ends when only the final
                                            // member name is left.
                                            parameterName = parameterName.Remove(0, obSplit[0].Length + 1); // +1 is for the "."
                                        }
                                    }

                                    // The final name is set as a property when any public member
                                    // of that name is a property, and otherwise handled as a
                                    // field.
                                    if (this.IsMemberAProperty(processType, parameterName))
                                    {
                                        // If member is a property
                                        System.Type propertyType = null;
                                        // GetProperty throws AmbiguousMatchException when more
                                        // than one public property has the name, as with a
                                        // property hidden in a derived class. The retry takes the
                                        // one declared on processType itself.
                                        try
                                        {
                                            propertyType = processType.GetProperty(parameterName).PropertyType;
                                        }
                                        catch (AmbiguousMatchException)
                                        {
                                            // like for TacParameters.o property, we are resolving this exception by setting DeclaredOnly binding flag, to find one that is declared on this class.
                                            propertyType = processType.GetProperty(parameterName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).PropertyType;
                                        }

                                        // For a complex array property, the incoming value is
                                        // treated as a wrapper whose element 0 holds the real
                                        // array. When that element is an Array, its items are
                                        // copied into a new collection of the property's type, and
                                        // that collection's object is assigned.
                                        if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(propertyType)) && inputParams.GetValue(count + 1, colCount) != null)
                                        {
                                            object obValue = new DotNetGenericCollection(inputParams.GetValue(count + 1, colCount))[0];
                                            DotNetGenericCollection genericCollection = new DotNetGenericCollection(propertyType, 0);
                                            if (obValue is Array)
                                            {
                                                for (int j = 0; j < ((Array)((Array)inputParams.GetValue(count + 1, colCount)).GetValue(0)).Length; j++)
                                                {
                                                    genericCollection.Add(((Array)obValue).GetValue(j));
                                                }

                                                var objectArray = genericCollection.Object;
                                                pars[0] = objectArray;

                                                processType.InvokeMember(
                                                    parameterName,
                                                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.SetField,
                                                    null,
                                                    finalObject,
                                                    pars);
                                            }
                                            else
                                            {
                                                if (memberValue != null)
                                                {
                                                    // Enum values are parsed from their string form with
                                                    // Enum.Parse, which is case-sensitive. Other values
                                                    // are converted by DataTypeHelper.ChangeType to the
                                                    // property type.
                                                    if (propertyType == typeof(Enum) || propertyType.IsEnum)
                                                    {
                                                        pars[0] = Enum.Parse(propertyType, memberValue.ToString());
                                                    }
                                                    else
                                                    {
                                                        // Object type casting
                                                        pars[0] = DataTypeHelper.ChangeType(memberValue, propertyType);
                                                    }
                                                }

                                                // Invoking the corresponding Member in the Processing type
                                                processType.InvokeMember(
                                                    parameterName,
                                                    BindingFlags.SetProperty,
                                                    null,
                                                    finalObject,
                                                    pars);
                                            }
                                        }
                                        else
                                        {
                                            // A non-array property gets the same enum parsing or
                                            // type conversion before it is set.
                                            if (memberValue != null)
                                            {
                                                if (propertyType == typeof(Enum) || propertyType.IsEnum)
                                                {
                                                    pars[0] = Enum.Parse(propertyType, memberValue.ToString());
                                                }
                                                else
                                                {
                                                    // Object type casting
                                                    pars[0] = DataTypeHelper.ChangeType(memberValue, propertyType);
                                                }
                                            }

                                            // Invoking the corresponding Member in the Processing type
                                            processType.InvokeMember(
                                                parameterName,
                                                BindingFlags.SetProperty,
                                                null,
                                                finalObject,
                                                pars);
                                        }
                                    }
                                    else
                                    {
                                        // The name is looked up as a public field of processType;
                                        // the field type drives the conversion below.
                                        FieldInfo fInfo = processType.GetField(parameterName);
                                        System.Type fieldType = fInfo.FieldType;
                                        if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(fieldType)) && inputParams.GetValue(count + 1, colCount) != null)
                                        {
                                            // Unlike the property path, the wrapper is cast
                                            // directly to Array here, and its element 0 is taken
                                            // as the real array.
                                            object obValue = ((Array)inputParams.GetValue(count + 1, colCount)).GetValue(0);
                                            DotNetGenericCollection genericCollection = new DotNetGenericCollection(fieldType, 0);
                                            if (obValue is Array)
                                            {
                                                for (int j = 0; j < ((Array)((Array)inputParams.GetValue(count + 1, colCount)).GetValue(0)).Length; j++)
                                                {
                                                    genericCollection.Add(((Array)obValue).GetValue(j));
                                                }

                                                var objectArray = genericCollection.Object;
                                                pars[0] = objectArray;

                                                processType.InvokeMember(
                                                    parameterName,
                                                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.SetField,
                                                    null,
                                                    finalObject,
                                                    pars);
                                            }
                                            else
                                            {
                                                // When element 0 is not an array, the whole incoming
                                                // value is converted as a single value of the field
                                                // type.
                                                if (memberValue != null)
                                                {
                                                    if (fieldType == typeof(Enum) || fieldType.IsEnum)
                                                    {
                                                        pars[0] = Enum.Parse(fieldType, memberValue.ToString());
                                                    }
                                                    else
                                                    {
                                                        // Object type casting
                                                        pars[0] = DataTypeHelper.ChangeType(memberValue, fieldType);
                                                    }
                                                }

                                                // Invoking the corresponding Member in the Processing type
                                                processType.InvokeMember(
                                                    parameterName,
                                                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.SetField,
                                                    null,
                                                    finalObject,
                                                    pars);
                                            }
                                        }
                                        else
                                        {
                                            // A non-array field gets the same enum parsing or type
                                            // conversion as a property before it is set.
                                            if (memberValue != null)
                                            {
                                                if (fieldType == typeof(Enum) || fieldType.IsEnum)
                                                {
                                                    pars[0] = Enum.Parse(fieldType, memberValue.ToString());
                                                }
                                                else
                                                {
                                                    // Object type casting
                                                    pars[0] = DataTypeHelper.ChangeType(memberValue, fieldType);
                                                }
                                            }

                                            // Invoking the corresponding Member in the Processing type
                                            processType.InvokeMember(
                                                parameterName,
                                                BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.SetField,
                                                null,
                                                finalObject,
                                                pars);
                                        }
                                    }
                                }
                            }
                        }

                        // Moves on to the next name/value row pair and stores the instance just
                        // built in order.
                        count += 2;
                        multipleResult[i] = resultObject;
                        i++;
                    }
                }

                // A single class returns only the first instance built, and multiple classes
                // return the object[] of all instances. When the array has fewer than two rows,
                // toIndex is 0 and a single class reads from an empty array.
                if (isSingleClass)
                {
                    resultObject = multipleResult[0];
                }
                else
                {
                    resultObject = multipleResult;
                }
            }
            else
            {
                resultObject = null;
            }

            return resultObject;
        }

        /// <summary>
        /// Whether member is a property
        /// </summary>
        /// <param name="classType">Type</param>
        /// <param name="memberName">Member name</param>
        /// <returns>Whether member is a property</returns>
        private bool IsMemberAProperty(System.Type classType, string memberName)
        {
            // GetMember finds public members of any kind with this name. The result is true as
            // soon as one of them is a property, so a name used only by a field or a method yields
            // false.
            MemberInfo[] memberInfo = classType.GetMember(memberName);
            if (memberInfo != null)
            {
                foreach (MemberInfo mi in memberInfo)
                {
                    if (mi.MemberType == MemberTypes.Property)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
