/*
 * Turns the parameter description of a target .NET method into argument values for calling it. The
 * inputs come as a three-row object[,] table: row 0 holds names, row 1 variable-type codes and row
 * 2 values. FormulateParameters walks each param and chooses a value by data type: an inline
 * literal, a type default, a value extracted from the inputs, a delegate, a stream, or an array or
 * object built by reflection. It packs each value into a 3x1 object[,] entry in an ArrayList.
 * CreateClassObject and CreateClassArray call each other down nested member collections, building
 * name/value tables for CreatePopulateClass, and a shared ref index counter advances as members
 * are used. GetParameterLevelCollectionType and GetCollectionType reflect over the loaded assembly
 * to find declared collection types, so values can be placed in matching containers.
 */
namespace DalsaTix.Core
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using DalsaTix.Core.Das;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Component;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.Kapow;
    using DalsaTix.Integration.Common;
    using DalsaTix.Scripting;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.Utilities;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Common.Utilities;

#pragma warning disable CA1303 // Do not pass literals as localized parameters

    /// <summary>
    /// Class implementation to enable calling extensions developed using .NET
    /// </summary>
    public partial class DotNetController
    {
        /// <summary>
        /// Formulates Parameters.
        /// </summary>
        /// <param name="parameterEntity">Paramater Entity Model</param>
        /// <param name="clrCompleteReferenceType">Clr Compoleted Reference Type</param>
        /// <param name="clrCompId">Clr Component Id</param>
        /// <param name="clrCompInputs">Clr Component Id</param>
        /// <param name="clrMethodId">Clr Method Id</param>
        /// <param name="duplicateMethodNo">Duplicate Method No</param>
        /// <param name="clrTypeId">Clr Type ID</param>
        /// <returns>Returns a collection of parameters</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "OK.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private System.Collections.ArrayList FormulateParameters(parameters parameterEntity, short clrCompleteReferenceType, string clrCompId, object clrCompInputs, string clrMethodId, short duplicateMethodNo, string clrTypeId)
        {
            // Receives one 3x1 entry per param, in declaration order, built by AddItemToArray; the
            // caller reads it as the argument list.
            ArrayList parameterCollection = new ArrayList();
            // Running position counter: it advances for defaulted simple params and for sourced
            // params, and is passed by ref to CreateClassObject and CreateClassArray, which move
            // it as they use nested members.
            int index = 0;
            // With no param list the result is an empty ArrayList, not null.
            if (parameterEntity.param != null)
            {
                foreach (param parm1 in parameterEntity.param)
                {
                    // name is cleared for DataSet params below, so those entries carry a null
                    // name.
                    string name = parm1.name;
                    string parameterType = parm1.datatype;
                    object value = null;
                    // Strips by-ref and nullable markers for type checks, e.g. "System.Int32&"
                    // becomes "System.Int32" and "int?" becomes "int"; parameterType keeps the
                    // original text so IsNullableType can still see the "?".
                    string datatypeWithoutExpression = parm1.datatype.Replace("&", string.Empty);
                    datatypeWithoutExpression = datatypeWithoutExpression.Replace("?", string.Empty);
                    // Nothing in this loop sets the flag false, so the increment after the entry
                    // is added depends only on whether source is set.
                    bool memberIndexIncrementFlag = true;

                    // Values are built for every non-return param, and for return params whose
                    // datatype has "&" after its first character (by-ref outputs). A plain return
                    // such as direction return with "String" skips the block, yet still gets an
                    // entry with a null value.
                    if (!DalsaTix.Core.Das.DasHelper.IsReturnParameter(parm1.direction) || (DalsaTix.Core.Das.DasHelper.IsReturnParameter(parm1.direction) && ((parm1.datatype.IndexOf("&", StringComparison.OrdinalIgnoreCase) > 0))))
                    {
                        // The classifiers run on the stripped name, so "System.String&" is judged
                        // the same as "System.String".
                        bool isSimpleType = DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleType(datatypeWithoutExpression);
                        bool isReferenceToSystemDataReader = DalsaTix.Common.Utilities.DataTypeHelper.IsReferenceSimpleType(datatypeWithoutExpression);
                        bool isSimpleArrayType = DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(datatypeWithoutExpression);
                        bool isXmlType = DalsaTix.Common.Utilities.DataTypeHelper.IsXmlType(datatypeWithoutExpression);
                        bool isEnumType = false;
                        // ToUpper makes the check case-insensitive: "enum", "Enum" and "ENUM" all
                        // mark the param as an enum and send it down the scalar path.
                        if (parm1.prelimdatatype != null && parm1.prelimdatatype.ToUpper() == "ENUM") {
                          isEnumType = true;
                        }

                        // Simple, reference-simple, simple-array, XML and enum types all share
                        // this path: inline literal, type default, or a value pulled from the
                        // inputs.
                        if (isSimpleType || isReferenceToSystemDataReader || isSimpleArrayType || isXmlType || isEnumType)
                        {
                            // Inline literals are converted against the full datatype, markers
                            // included, rather than the stripped one.
                            if (parm1.source == "inline")
                            {
                                value = this.ExtractInlineValue(parm1.datatype, parm1.value);
                            }
                            else if (string.IsNullOrEmpty(parm1.field) && isSimpleType)
                            {
                                // A simple param with no mapped field and no inline value gets its
                                // type's default, and it also counts toward the index.
                                value = this.ExtractDefaultValue(datatypeWithoutExpression);
                                index++;
                            }
                            else
                            {
                                // Only simple arrays need the declared collection type. It is read
                                // by reflection from the target method's own parameter, so the
                                // extracted value can match, e.g., a List<int> rather than an
                                // int[].
                                Type parameterLevelCollectionType = null;
                                if (isSimpleArrayType)
                                {
                                    parameterLevelCollectionType = this.GetParameterLevelCollectionType(clrCompleteReferenceType, clrCompId, clrMethodId, duplicateMethodNo, clrTypeId, parm1);
                                }

                                bool isDataBackbone = false;
                                // A DataBackbone source tells ExtractValue where to look for the
                                // value; all other sources leave the flag false.
                                if (parm1.source == "DataBackbone")
                                {
                                    isDataBackbone = true;
                                }

                                // field, when present, is the lookup key into the inputs, and the
                                // param name is used otherwise; the position passed is always 0 on
                                // this path.
                                if (!String.IsNullOrEmpty(parm1.field))
                                {
                                    value = this.ExtractValue(parm1.field, clrCompInputs, 0, isSimpleArrayType, datatypeWithoutExpression, parameterLevelCollectionType, isDataBackbone, IsNullableType(parameterType), parm1.documentfiletype, parm1.documentmappingtype);
                                }
                                else
                                {
                                    value = this.ExtractValue(parm1.name, clrCompInputs, 0, isSimpleArrayType, datatypeWithoutExpression, parameterLevelCollectionType, isDataBackbone, IsNullableType(parameterType), parm1.documentfiletype, parm1.documentmappingtype);
                                }

                                // When a simple array lists its elements as members, the value
                                // extracted above may be replaced by one built element by element.
                                if (DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(datatypeWithoutExpression) && (parm1.member != null) && (parm1.member.Count > 0))
                                {
                                    IList arrayObjectsArray = null;

                                    // If any element is inline, the value extracted above is taken
                                    // as an IList holding the hard-coded elements, to be copied
                                    // out by position.
                                    bool isHardCooded = parm1.member.Find(mem => mem.source == "inline") != null;

                                    // A non-array collection type such as List<T> gets a
                                    // DotNetGenericCollection sized to the member count. Arrays,
                                    // or no known type, get a plain object[].
                                    if ((parameterLevelCollectionType != null) && !parameterLevelCollectionType.IsArray)
                                    {
                                        arrayObjectsArray = new DotNetGenericCollection(parameterLevelCollectionType, parm1.member.Count);
                                    }
                                    else
                                    {
                                        arrayObjectsArray = new object[parm1.member.Count];
                                    }

                                    bool isLiteral = false;
                                    int arrayIndex = 0;
                                    IList tempList = null;
                                    if (isHardCooded)
                                    {
                                        tempList = value as IList;
                                    }

                                    // Members are put into consecutive slots. A member that fits
                                    // no branch leaves no slot and does not advance arrayIndex, so
                                    // later members shift down and the trailing slots stay null.
                                    foreach (member mem in parm1.member)
                                    {
                                        // A mapped member whose source differs from its field,
                                        // inside a hard-coded list, copies the element at the same
                                        // position from the list extracted earlier.
                                        if (!string.IsNullOrEmpty(mem.field) && !string.IsNullOrEmpty(mem.source) && mem.source != mem.field && isHardCooded)
                                        {
                                            arrayObjectsArray[arrayIndex] = tempList[arrayIndex];
                                            arrayIndex++;
                                        }
                                        else if (!string.IsNullOrEmpty(mem.field) && !string.IsNullOrEmpty(mem.source) && (mem.source == mem.field || mem.source == "DataBackbone"))
                                        {
                                            bool sourceIsDataBackbone = false;
                                            if (mem.source == "DataBackbone")
                                            {
                                                sourceIsDataBackbone = true;
                                            }

                                            // Only this branch and the inline branch set
                                            // isLiteral; copied elements alone leave the earlier
                                            // extracted value in place.
                                            isLiteral = true;
                                            object tempValue = this.ExtractValue(mem.field, clrCompInputs, 0, false, mem.type, null, sourceIsDataBackbone, IsNullableType(mem.type), -1, mem.documentmappingtype);
                                            arrayObjectsArray[arrayIndex] = tempValue;
                                            arrayIndex++;
                                        }
                                        else if (mem.source == "inline")
                                        {
                                            isLiteral = true;
                                            // The inline element is stored as held on the member,
                                            // without the conversion ExtractInlineValue applies
                                            // elsewhere.
                                            arrayObjectsArray[arrayIndex] = mem.value;
                                            arrayIndex++;
                                        }
                                    }

                                    if (isLiteral)
                                    {
                                        // A generic collection is unwrapped through Object so the
                                        // argument is the real List<T>-style instance; object[] is
                                        // used as is.
                                        value = (parameterLevelCollectionType != null) && !parameterLevelCollectionType.IsArray ? ((DotNetGenericCollection)arrayObjectsArray).Object : arrayObjectsArray;
                                    }
                                }

                                // Fallback for the checklist parameter: when nothing was found and
                                // both name and stripped type match the checklist constants, the
                                // value is built from the whole input table.
                                if ((value == null) && (parm1.name == ChecklistParameter) && (datatypeWithoutExpression == ChecklistParameterType))
                                {
                                    value = this.ExtractValueForChecklist(clrCompInputs);
                                }
                            }
                        }
                        else if (parm1.datatype.Contains("DalsaTix.Core.Model.Integration.Kapow.KapowDelegates") && parm1.name == "robotHandler")
                        {
                            // Scans every input column and takes row 2 of each column whose row-1
                            // code is Variant. There is no break, so the last such column wins:
                            // Variant at columns 1 and 4 yields column 4's value.
                            for (int i = 0, num = (((object[,])clrCompInputs).GetLength(1)); i < num; i++)
                            {
                                if ((short)((object[,])clrCompInputs)[1, i] == (short)VariableType.Variant)
                                {
                                    value = ((object[,])clrCompInputs)[2, i];
                                }
                            }
                        }
                        else if (parm1.datatype.Contains("DalsaTix.Core.Model.Integration.Kapow.KapowDelegates") && parm1.name == "controllerHandler")
                        {
                            // The controller handler param gets a delegate bound to this
                            // instance's KapowCallbackToDotNetController.
                            value = new KapowDelegates.DotNetControllerHandler(this.KapowCallbackToDotNetController);
                        }
                        else if ((parm1.datatype == "DataSet"))
                        {
                            // A DataSet param gets an entry with a null name and null value; the
                            // entry's type is still the stripped "DataSet", because AddItemToArray
                            // receives datatypeWithoutExpression, not parameterType.
                            name = null;
                            parameterType = null;
                            value = null;
                        }
                        else if (DalsaTix.Common.Utilities.DataTypeHelper.IsStreamType(parm1.datatype))
                        {
                            // Stream-typed params get a stream built from the param and the
                            // inputs.
                            value = this.CreateMemoryStream(parm1, clrCompInputs);
                        }
                        else if (parm1.datatype == "array")
                        {
                            // The literal datatype "array" describes its elements through
                            // arrayelement rather than members.
                            value = this.CreateArray(parm1.arrayelement, clrCompleteReferenceType, clrCompId, clrCompInputs);
                        }
                        else if (DalsaTix.Common.Utilities.DataTypeHelper.IsComplexArrayType(datatypeWithoutExpression))
                        {
                            // For reference type 4 with this exact input-array type, the
                            // collection type and class array are resolved against a fixed
                            // assembly, type and method, with reference type 0, not the caller's
                            // component.
                            if (clrCompleteReferenceType == 4 && parm1.datatype == "Agility.Sdk.Model.References.WebServices.RestfulServiceInput[]")
                            {
                                Type collectionType = this.GetParameterLevelCollectionType(0, "TaldeRo.Sdk.dll", "ExecuteRestfulWebService", 1, "TaldeRo.Sdk.ServerService", parm1);
                                value = this.CreateClassArray(parm1.member, datatypeWithoutExpression, 0, "TaldeRo.Sdk.dll", clrCompInputs, ref index, collectionType);
                            }
                            else
                            {
                                Type collectionType = this.GetParameterLevelCollectionType(clrCompleteReferenceType, clrCompId, clrMethodId, duplicateMethodNo, clrTypeId, parm1);
                                value = this.CreateClassArray(parm1.member, datatypeWithoutExpression, clrCompleteReferenceType, clrCompId, clrCompInputs, ref index, collectionType);
                            }

                            // With no source the index advances here; with a source it advances
                            // after the entry is added. Either way a complex array adds exactly
                            // one step on top of what CreateClassArray consumed.
                            if (string.IsNullOrEmpty(parm1.source))
                            {
                                index++;
                            }
                        }
                        else
                        {
                            // Any remaining type is treated as a single class instance assembled
                            // from its members.
                            value = this.CreateClassObject(parm1.member, datatypeWithoutExpression, clrCompleteReferenceType, clrCompId, clrCompInputs, ref index);
                        }
                    }

                    // Runs for every param, including skipped return params, so entry count and
                    // order always match the param list.
                    this.AddItemToArray(ref parameterCollection, name, datatypeWithoutExpression, value);
                    // A sourced param counts toward the running index once its entry is added.
                    if (!string.IsNullOrEmpty(parm1.source))
                    {
                        if (memberIndexIncrementFlag)
                        {
                            index++;
                        }
                    }

                    memberIndexIncrementFlag = true;
                }
            }

            return parameterCollection;
        }

        /// <summary>
        /// Gets parameter Level Collection Type.
        /// </summary>
        /// <param name="clrCompleteReferenceType">Clr Complete Reference Type</param>
        /// <param name="clrCompId">Clr Component id</param>
        /// <param name="clrMethodId">Clr Method id</param>
        /// <param name="duplicateMethodNo">Duplicate method No</param>
        /// <param name="clrTypeId">Clr Type id</param>
        /// <param name="parm1">Parameter</param>
        /// <returns>Returns a system type</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private Type GetParameterLevelCollectionType(short clrCompleteReferenceType, string clrCompId, string clrMethodId, short duplicateMethodNo, string clrTypeId, param parm1)
        {
            // The short code is cast to CompleteReferenceType to pick how the component assembly
            // is loaded.
            Assembly assembly = this.LoadAssembly((CompleteReferenceType)clrCompleteReferenceType, clrCompId);
            Type[] exportedTypes;
            try
            {
                // GetTypes throws ReflectionTypeLoadException when some types fail to load; the
                // filter recovers only if the wanted type clrTypeId is among those that did load,
                // and otherwise the exception propagates.
                exportedTypes = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException excep) when (excep.Types.Any(loaded => loaded != null && loaded.FullName == clrTypeId))
            {
                // The class loaded (the library holds types that Mono can't load): its types that load serve.
                exportedTypes = excep.Types.Where(loaded => loaded != null).ToArray();
            }

            Type type = null;
            // Resolves the type by clrTypeId in the exported types, then the method by clrMethodId
            // and duplicateMethodNo, each through AssemblyHelper's ref outputs.
            DalsaTix.Scripting.Utilities.AssemblyHelper.GetAssemblyType(clrTypeId, exportedTypes, ref type);
            MethodInfo methodInfo = null;
            DalsaTix.Scripting.Utilities.AssemblyHelper.GetTypeMethod(type, clrMethodId, duplicateMethodNo, ref methodInfo);
            DotNetParameterCollection parameterCollection = this.GetParametersInfo(methodInfo);

            Type regularType = null;
            foreach (DotNetParameter parameterInfo in parameterCollection)
            {
                // Returns the first method parameter with the same name whose type is a
                // collection. A scalar param, or one with no match, yields null, which callers
                // treat as no collection type.
                if (parameterInfo.Name == parm1.name && DataTypeHelper.IsCollectionType(parameterInfo.ParameterTypeAsType))
                {
                    regularType = parameterInfo.ParameterTypeAsType;
                    break;
                }
            }

            return regularType;
        }

        /// <summary>
        /// Adding Items to the Array.
        /// </summary>
        /// <param name="tempArray">Temp Array to hold the input array of parameters value.</param>
        /// <param name="parameterName">Parameter Name</param>
        /// <param name="type">String representing the type of the Parameter</param>
        /// <param name="value">Parameter value</param>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        private void AddItemToArray(ref ArrayList tempArray, string parameterName, string type, object value)
        {
            // Entry layout is column 0 with row 0 name, row 1 type string and row 2 value, the
            // same row meaning as the inputs table read elsewhere in this class.
            object[,] arguments = new object[3, 1];
            arguments[0, 0] = parameterName;
            arguments[1, 0] = type;
            arguments[2, 0] = value;

            tempArray.Add(arguments);
        }

        /// <summary>
        /// Creates a class Object.
        /// </summary>
        /// <param name="parameterMembers">Parameter members</param>
        /// <param name="dataType">Type String</param>
        /// <param name="clrCompRefType">Clr Complete Reference Type</param>
        /// <param name="clrCompId">Clr Component Id</param>
        /// <param name="clrCompInputs">Clr Com] inputs</param>
        /// <param name="index">Index</param>
        /// <returns>Returns object of class.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object CreateClassObject(memberCollection parameterMembers, string dataType, short clrCompRefType, string clrCompId, object clrCompInputs, ref int index)
        {
            // Stays null when every member value turns out null, so callers get null rather than
            // an empty instance.
            object classObject = null;
            object value = null;
            // Never changed in this method; ToArray passes false to CreatePopulateClass instead.
            bool isClassMappedToTable = true;
            // With a null member list an instance is still created, with no member values.
            if (parameterMembers != null)
            {
                // Name/value table for CreatePopulateClass: row 0 holds member names and row 1
                // their values. Columns are filled in order, so skipped members leave trailing
                // columns null.
                object[,] instanceDetails = new object[2, parameterMembers.Count];
                int indexOfInstanceDetails = 0;
                foreach (member memInfo in parameterMembers)
                {
                    bool memberIndexIncrementFlag = true;
                    // A member with no source and no nested members in use adds no column and does
                    // not move the index.
                    if (string.IsNullOrEmpty(memInfo.source) && !(this.MemberInUse(memInfo.member1)))
                    {
                        value = null;
                    }
                    else if (!string.IsNullOrEmpty(memInfo.field) || memInfo.source == "inline")
                    {
                        // The name is written before the value is known, so a null value still
                        // gives a named column.
                        instanceDetails[0, indexOfInstanceDetails] = memInfo.name;
                        if (memInfo.source == "inline")
                        {
                            value = this.ExtractInlineValue(memInfo.type, memInfo.value);
                        }
                        else if (DalsaTix.Common.Utilities.DataTypeHelper.IsComplexArrayType(memInfo.type))
                        {
                            // The column position is saved because CreateClassArray takes it by
                            // ref and changes it; it is restored afterwards.
                            int temporaryIndex = indexOfInstanceDetails;

                            int arrEndingIndex = -1;
                            char expectedChar = '.';
                            arrEndingIndex = dataType.LastIndexOf(expectedChar);
                            // Builds the element type name from the parent's namespace prefix.
                            // With dataType "Ns.Order" and member type "Line[]" this gives "Ns." +
                            // "Line" = "Ns.Line"; a member type with a dot, such as
                            // "Other.Line[]", gives "Other.Line".
                            string tempDatatype = dataType.Substring(0, arrEndingIndex + 1);

                            expectedChar = '[';
                            arrEndingIndex = memInfo.type.IndexOf(expectedChar);
                            if (memInfo.type.IndexOf('.') > -1)
                            {
                                tempDatatype = memInfo.type.Substring(0, arrEndingIndex);
                            }
                            else
                            {
                                tempDatatype += memInfo.type.Substring(0, arrEndingIndex);
                            }

                            // Writes the element type back onto the member model, so later reads
                            // of this member see "Ns.Line" rather than "Line[]".
                            memInfo.type = tempDatatype;
                            memberCollection members = new memberCollection();
                            members.Add(memInfo);

                            // The collection type is the declared type of the field or property
                            // named memInfo.name on the parent type dataType.
                            Type collectionType = this.GetCollectionType(memInfo.name, clrCompRefType, clrCompId, dataType, null);
                            value = this.CreateClassArray(members, memInfo.type, clrCompRefType, clrCompId, clrCompInputs, ref indexOfInstanceDetails, collectionType);

                            indexOfInstanceDetails = temporaryIndex;
                        }
                        else
                        {
                            Type collectionType = null;
                            // Only simple-array members need the declared collection type to shape
                            // the extracted value.
                            if (DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(memInfo.type))
                            {
                                collectionType = this.GetCollectionType(memInfo.name, clrCompRefType, clrCompId, dataType, null);
                            }

                            bool isDataBackbone = false;
                            if (memInfo.source == "DataBackbone")
                            {
                                isDataBackbone = true;
                            }

                            // Unlike FormulateParameters, this passes the running index to
                            // ExtractValue, so nested values are read at the current position.
                            value = this.ExtractValue(memInfo.field, clrCompInputs, index, false, memInfo.type, collectionType, isDataBackbone, IsNullableType(memInfo.type), memInfo.documentfiletype, memInfo.documentmappingtype);
                        }

                        // The value goes into the column whose name was just written, and each
                        // mapped member advances both the column and the shared index.
                        instanceDetails[1, indexOfInstanceDetails] = value;
                        indexOfInstanceDetails++;
                        if (memberIndexIncrementFlag)
                        {
                            index++;
                        }
                    }
                    else
                    {
                        // A member with no field and no inline value can still be built from its
                        // own nested members.
                        if (this.MemberInUse(memInfo.member1))
                        {
                            // Nested name/value table, used when this member is a class and not a
                            // simple array.
                            object[,] memberInstanceDetails = new object[2, memInfo.member1.Count];
                            int indexOfMemberDetails = 0;
                            // indexTemp counts positions inside the nested build; it only reaches
                            // the shared index through the visitedAllMembers case below.
                            int indexTemp = indexOfInstanceDetails;
                            // A complex array member with nested members is built whole by
                            // CreateClassArray and stored as one column.
                            if (DalsaTix.Common.Utilities.DataTypeHelper.IsComplexArrayType(memInfo.type))
                            {
                                Type collectionType = this.GetCollectionType(memInfo.name, clrCompRefType, clrCompId, dataType, null);

                                object complexArrayObject = this.CreateClassArray(memInfo.member1, memInfo.type, clrCompRefType, clrCompId, clrCompInputs, ref indexTemp, collectionType);
                                instanceDetails[0, indexOfInstanceDetails] = memInfo.name;
                                instanceDetails[1, indexOfInstanceDetails] = complexArrayObject;
                                indexTemp++;
                                indexOfInstanceDetails++;
                            }
                            else
                            {
                                // The container exists only when the member is a simple array; in
                                // that case sub-values fill it by position rather than filling
                                // memberInstanceDetails.
                                DotNetGenericCollection genCollContainer = null;
                                Type collectionType = this.GetCollectionType(memInfo.name, clrCompRefType, clrCompId, dataType, null);

                                if (DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(memInfo.type))
                                {
                                    genCollContainer = new DotNetGenericCollection(collectionType, memInfo.member1.Count);
                                }

                                int tempArrayIndex = 0;
                                // Each sub-member is an inline literal, a mapped value, a complex
                                // array, a simple array or a nested class; a sub-member that fits
                                // none is skipped.
                                foreach (member subMemInfo in memInfo.member1)
                                {
                                    object propValueNestedComplexArray;
                                    if (!string.IsNullOrEmpty(subMemInfo.field) || subMemInfo.source == "inline")
                                    {
                                        if (subMemInfo.source == "inline")
                                        {
                                            propValueNestedComplexArray = this.ExtractInlineValue(subMemInfo.type, subMemInfo.value);

                                            if (memberIndexIncrementFlag)
                                            {
                                                index++;
                                            }
                                        }
                                        else if (DalsaTix.Common.Utilities.DataTypeHelper.IsComplexArrayType(subMemInfo.type))
                                        {
                                            // Same element-name derivation as above, but the
                                            // namespace prefix comes from memInfo.type. The column
                                            // position is restored after the by-ref call.
                                            int indexPoistionBeforeProcessing = indexOfInstanceDetails;
                                            int arrEndingIndex = -1;
                                            char expectedChar = '.';
                                            string tempDatatype = string.Empty;
                                            if (subMemInfo.type.LastIndexOf(expectedChar) == -1)
                                            {
                                                // A sub-member type without a dot borrows the
                                                // parent's namespace; with a dot only the "[...]"
                                                // suffix is removed.
                                                arrEndingIndex = memInfo.type.LastIndexOf(expectedChar);
                                                tempDatatype = memInfo.type.Substring(0, arrEndingIndex + 1);
                                                expectedChar = '[';
                                                arrEndingIndex = subMemInfo.type.IndexOf(expectedChar);
                                                tempDatatype += subMemInfo.type.Substring(0, arrEndingIndex);
                                            }
                                            else
                                            {
                                                tempDatatype = subMemInfo.type;
                                                expectedChar = '[';
                                                arrEndingIndex = subMemInfo.type.IndexOf(expectedChar);
                                                tempDatatype = subMemInfo.type.Substring(0, arrEndingIndex);
                                            }

                                            subMemInfo.type = tempDatatype;
                                            memberCollection members = new memberCollection();
                                            members.Add(subMemInfo);
                                            Type typeOfCollection = this.GetCollectionType(subMemInfo.name, clrCompRefType, clrCompId, memInfo.type, null);
                                            propValueNestedComplexArray = this.CreateClassArray(members, tempDatatype, clrCompRefType, clrCompId, clrCompInputs, ref indexOfInstanceDetails, typeOfCollection);
                                            indexOfInstanceDetails = indexPoistionBeforeProcessing;
                                        }
                                        else
                                        {
                                            bool isDataBackbone = false;
                                            if (subMemInfo.source == "DataBackbone")
                                            {
                                                isDataBackbone = true;
                                            }

                                            // Mapped scalar sub-members are read at the shared
                                            // index, with -1 as the document file type.
                                            propValueNestedComplexArray = this.ExtractValue(subMemInfo.field, clrCompInputs, index, false, subMemInfo.type, null, isDataBackbone, IsNullableType(subMemInfo.type), -1, subMemInfo.documentmappingtype);
                                        }

                                        // Under a simple-array parent, sub-values go into the
                                        // collection by position and no name/value pair is
                                        // written.
                                        if (DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(memInfo.type))
                                        {
                                            genCollContainer[tempArrayIndex] = propValueNestedComplexArray;
                                            tempArrayIndex++;
                                        }
                                        else
                                        {
                                            memberInstanceDetails[0, indexOfMemberDetails] = subMemInfo.name;
                                            memberInstanceDetails[1, indexOfMemberDetails] = propValueNestedComplexArray;
                                            indexOfMemberDetails++;

                                            if (memberIndexIncrementFlag)
                                            {
                                                indexTemp++;
                                            }

                                            memberIndexIncrementFlag = true;
                                        }
                                    }
                                    else if (DalsaTix.Common.Utilities.DataTypeHelper.IsComplexArrayType(subMemInfo.type))
                                    {
                                        // Evaluated left to right, so member1[0] is read only
                                        // after MemberInUse accepts member1. It is true when the
                                        // first nested element has nested members of its own and
                                        // no field, and then the shared index jumps to indexTemp
                                        // after the build.
                                        bool visitedAllMembers = this.MemberInUse(subMemInfo.member1) && this.MemberInUse(subMemInfo.member1[0].member1) && string.IsNullOrEmpty(subMemInfo.member1[0].field);
                                        Type complexArrayCollectionType = this.GetCollectionType(subMemInfo.name, clrCompRefType, clrCompId, memInfo.type, null);

                                        propValueNestedComplexArray = this.CreateClassArray(subMemInfo.member1, subMemInfo.type, clrCompRefType, clrCompId, clrCompInputs, ref indexTemp, complexArrayCollectionType);
                                        memberInstanceDetails[0, indexOfMemberDetails] = subMemInfo.name;
                                        memberInstanceDetails[1, indexOfMemberDetails] = propValueNestedComplexArray;
                                        indexOfMemberDetails++;
                                        indexTemp++;

                                        if (visitedAllMembers)
                                        {
                                            index = indexTemp;
                                        }
                                    }
                                    else if (DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(subMemInfo.type))
                                    {
                                        // Overwrites the enclosing collectionType; the parent's
                                        // container was already created, so only this sub-member's
                                        // value uses the new type.
                                        collectionType = this.GetCollectionType(subMemInfo.name, clrCompRefType, clrCompId, memInfo.type, null);

                                        DotNetGenericCollection simpleArrayNestedComplex = null;
                                        bool isSimpleArrayType = DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(subMemInfo.type);
                                        propValueNestedComplexArray = null;
                                        // With no nested elements the sub-member's value stays
                                        // null.
                                        if ((subMemInfo.member1 != null) && (subMemInfo.member1.Count > 0))
                                        {
                                            simpleArrayNestedComplex = new DotNetGenericCollection(collectionType, subMemInfo.member1.Count);
                                            int tempIndex = 0;
                                            foreach (member nestedMember in subMemInfo.member1)
                                            {
                                                if (!string.IsNullOrEmpty(nestedMember.field) || nestedMember.source == "inline")
                                                {
                                                    // Inline elements fill the collection by position,
                                                    // and the value becomes the unwrapped collection.
                                                    if (nestedMember.source == "inline")
                                                    {
                                                        simpleArrayNestedComplex[tempIndex] = this.ExtractInlineValue(nestedMember.type, nestedMember.value);
                                                        propValueNestedComplexArray = simpleArrayNestedComplex.Object;
                                                    }
                                                    else if (!string.IsNullOrEmpty(nestedMember.source))
                                                    {
                                                        bool isDataBackbone = false;
                                                        if (subMemInfo.source == "DataBackbone")
                                                        {
                                                            isDataBackbone = true;
                                                        }

                                                        propValueNestedComplexArray = this.ExtractValue(subMemInfo.name, clrCompInputs, 0, isSimpleArrayType, nestedMember.type, collectionType, isDataBackbone, IsNullableType(nestedMember.type), -1, subMemInfo.documentmappingtype);
                                                    }
                                                }

                                                tempIndex++;
                                            }
                                        }

                                        memberInstanceDetails[0, indexOfMemberDetails] = subMemInfo.name;
                                        memberInstanceDetails[1, indexOfMemberDetails] = propValueNestedComplexArray;
                                        indexOfMemberDetails++;

                                        indexTemp++;
                                    }
                                    else if (DalsaTix.Common.Utilities.DataTypeHelper.IsComplexType(subMemInfo.type))
                                    {
                                        // A nested class sub-member is built by recursing with
                                        // indexTemp, so its consumption stays local to this nested
                                        // build.
                                        propValueNestedComplexArray = this.CreateClassObject(subMemInfo.member1, subMemInfo.type, clrCompRefType, clrCompId, clrCompInputs, ref indexTemp);
                                        memberInstanceDetails[0, indexOfMemberDetails] = subMemInfo.name;
                                        memberInstanceDetails[1, indexOfMemberDetails] = propValueNestedComplexArray;
                                        indexOfMemberDetails++;
                                        indexTemp++;
                                    }
                                }

                                // One extra step for the finished nested member; indexTemp is
                                // local, so the shared index is not affected.
                                indexTemp++;
                                object tempClassObject = null;

                                if (DalsaTix.Common.Utilities.DataTypeHelper.IsSimpleArrayType(memInfo.type))
                                {
                                    instanceDetails[0, indexOfInstanceDetails] = memInfo.name;
                                    // The simple-array member is stored as the unwrapped
                                    // collection instance.
                                    instanceDetails[1, indexOfInstanceDetails] = genCollContainer.Object;
                                }
                                else
                                {
                                    // Otherwise the gathered pairs build an instance of the
                                    // member's type, which becomes this column's value.
                                    this.CreatePopulateClass(clrCompRefType, clrCompId, memInfo.type, memberInstanceDetails, ref tempClassObject, isClassMappedToTable);
                                    instanceDetails[0, indexOfInstanceDetails] = memInfo.name;
                                    instanceDetails[1, indexOfInstanceDetails] = tempClassObject;
                                }

                                indexOfInstanceDetails++;
                            }
                        }
                    }
                }

                // Length / 2 is the member count, since the table has two rows. If every value
                // column is null, e.g. three members all unmapped, no instance is created and null
                // is returned.
                bool isAllNull = true;
                for (int i = 0; i < instanceDetails.Length / 2; i++)
                {
                    if (instanceDetails[1, i] != null)
                    {
                        isAllNull = false;
                        break;
                    }

                    isAllNull = true;
                }

                if (!isAllNull)
                {
                    this.CreatePopulateClass(clrCompRefType, clrCompId, dataType, instanceDetails, ref classObject, isClassMappedToTable);
                }
            }
            else
            {
                this.CreatePopulateClass(clrCompRefType, clrCompId, dataType, null, ref classObject, isClassMappedToTable);
            }

            return classObject;
        }

        /// <summary>
        /// Builds one instance of the class typeName per row of the table, setting each member from the column its
        /// field ("Table.Column") names, and returns them as a collection of the given type (an
        /// object array when no collection type is given).
        /// </summary>
        private object ToArray(ListData rows, memberCollection members, string typeName, short clrCompleteReferenceType, string clrCompId, object clrCompInputs, Type collectionType)
        {
            // Each data row takes two table rows: an even row of member names and the following
            // odd row of values. Two rows and three members give a 4x3 table.
            object[,] instanceDetails = new object[rows.Count * 2, members.Count];
            for (int row = 0; row < rows.Count; row++)
            {
                for (int column = 0; column < members.Count; column++)
                {
                    // The column name is the text after the first dot: "Orders.Total" gives
                    // "Total". A field with no dot gives the whole field, since IndexOf returns -1
                    // and -1 + 1 is 0.
                    string field = members[column].field ?? string.Empty;
                    string columnName = field.Substring(field.IndexOf('.') + 1);
                    object value;
                    // A missing column leaves value as TryGetValue's miss output, so that member
                    // is passed without a value.
                    rows[row].TryGetValue(columnName, out value);
                    instanceDetails[row * 2, column] = members[column].name;
                    instanceDetails[(row * 2) + 1, column] = value;
                }
            }

            object instances = null;
            // False here, unlike CreateClassObject; the result is later cast to object[], one
            // instance per row.
            this.CreatePopulateClass(clrCompleteReferenceType, clrCompId, typeName, instanceDetails, ref instances, false);
            // Without a collection type, or when nothing was created, the raw result is returned.
            if (collectionType == null || instances == null)
            {
                return instances;
            }

            // Copies the instances into a collection of the declared type, e.g. a List<T>, and
            // returns the real collection object.
            DotNetGenericCollection collection = new DotNetGenericCollection(collectionType, 0);
            foreach (object instance in (object[])instances)
            {
                collection.Add(instance);
            }

            return collection.Object;
        }

        /// <summary>
        /// Creates a class Array.
        /// </summary>
        /// <param name="parameterMembers">Parameter Members</param>
        /// <param name="stringDataType">String Data Type</param>
        /// <param name="clrCompleteRefernceType">Clr Complete Refernce Type</param>
        /// <param name="clrCompId">Clr component Id</param>
        /// <param name="clrCompInputs">Clr Component Inputs</param>
        /// <param name="index">Index</param>
        /// <param name="collectionType">Collection type</param>
        /// <returns>Returns an object</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "po", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "fo", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "memInfo", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object CreateClassArray(memberCollection parameterMembers, string stringDataType, short clrCompleteRefernceType, string clrCompId, object clrCompInputs, ref int index, Type collectionType)
        {
            object tempArray = null;
            object complexArrayObject = null;
            DotNetGenericCollection genCollContainerForasArray = null;

            // The container collects every element produced in the non-table path below.
            if (collectionType != null)
            {
                // With a null collectionType the container falls back to an object array.
                genCollContainerForasArray = new DotNetGenericCollection(collectionType, 0);
            }
            else
            {
                genCollContainerForasArray = new DotNetGenericCollection(typeof(object[]), 0);
            }

            // Only "&" is stripped here; "?" and "[]" are left in the type name.
            string datatypeWithoutExpression = stringDataType.Replace("&", string.Empty);
            string correctedDataTypeWithoutExpression = string.Empty; 

            //This is assuming that the member collection represents a whole table.

            if (this.IsClassMappedToTable(parameterMembers, ref correctedDataTypeWithoutExpression))
            {
                object[,] argumentValues = (object[,])clrCompInputs;

                // Every input column is checked and each match overwrites tempArray, so the last
                // matching column wins; the value in row 2 must be a ListData.
                for (int ii = 0, num = argumentValues.GetLength(1); ii < num; ii++)
                {
                    if ((Convert.ToString(argumentValues[0, ii], CultureInfo.InvariantCulture)) == (correctedDataTypeWithoutExpression))
                    {
                        member mem = parameterMembers[0];
                        ListData dataValue = (ListData)((object[,])clrCompInputs)[2, ii];

                        string tempMemberNameWithoutExpression = mem.type.Replace("&", string.Empty);

                        tempArray = this.ToArray(dataValue, mem.member1, tempMemberNameWithoutExpression, clrCompleteRefernceType, clrCompId, clrCompInputs, collectionType);
                        // The index advances by the number of mapped columns. After the decrement
                        // at the end and the caller's own increment, three columns add 3 overall.
                        index += mem.member1.Count;
                    }
                    else
                    {
                        // Second way to match: the column name equals the field of the first
                        // member's first nested member.
                        if (parameterMembers[0] != null)
                        {
                            member mem1 = parameterMembers[0];
                            if (this.MemberInUse(mem1.member1))
                            {
                                string fieldName = mem1.member1[0].field;
                                if ((Convert.ToString(argumentValues[0, ii], CultureInfo.InvariantCulture)) == (fieldName))
                                {
                                    ListData dataValue = (ListData)((object[,])clrCompInputs)[2, ii];
                                    string tempMemberNameWithoutExpression = mem1.type.Replace("&", string.Empty);
                                    tempArray = this.ToArray(dataValue, mem1.member1, tempMemberNameWithoutExpression, clrCompleteRefernceType, clrCompId, clrCompInputs, collectionType);
                                    index += mem1.member1.Count;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Non-table path: each member yields an object or an array; array elements are
                // added one by one and single objects are added whole.
                if (parameterMembers != null)
                {
                    foreach (member memInfo in parameterMembers)
                    {
                        // Members whose source equals their field, or is DataBackbone or
                        // DataObject, are treated as mapped; without a field they are built like
                        // any other class member.
                        if (!string.IsNullOrEmpty(memInfo.source) && (memInfo.source == memInfo.field || memInfo.source == "DataBackbone" || memInfo.source == "DataObject"))
                        {
                            if (!string.IsNullOrEmpty(memInfo.field))
                            {
                                string memInfoTypeWithoutExpression = memInfo.type.Replace("&", string.Empty);

                                int arrStartingIndex = -1;
                                char expectedChar = '.';
                                arrStartingIndex = datatypeWithoutExpression.LastIndexOf(expectedChar);
                                // Derives the element type name as in CreateClassObject: array
                                // type "Ns.Order[]" with member type "Line[]" gives "Ns." + "Line"
                                // = "Ns.Line". A member type with a dot is used unchanged.
                                string tempString = datatypeWithoutExpression.Substring(0, arrStartingIndex + 1);

                                if (memInfoTypeWithoutExpression.LastIndexOf(expectedChar) < 0)
                                {
                                    expectedChar = '[';
                                    arrStartingIndex = memInfoTypeWithoutExpression.IndexOf(expectedChar);
                                    tempString += memInfoTypeWithoutExpression.Substring(0, arrStartingIndex);
                                }
                                else
                                {
                                    tempString = memInfoTypeWithoutExpression;
                                }

                                complexArrayObject = this.CreateClassObjectForComplexArray(memInfo, tempString, clrCompleteRefernceType, clrCompId, clrCompInputs, ref index);
                            }
                            else
                            {
                                string memInfoTypeWithoutExpression = memInfo.type.Replace("&", string.Empty);
                                complexArrayObject = this.CreateClassObject(memInfo.member1, memInfoTypeWithoutExpression, clrCompleteRefernceType, clrCompId, clrCompInputs, ref index);
                            }
                        }
                        else
                        {
                            string memInfoTypeWithoutExpression = memInfo.type.Replace("&", string.Empty);
                            complexArrayObject = this.CreateClassObject(memInfo.member1, memInfoTypeWithoutExpression, clrCompleteRefernceType, clrCompId, clrCompInputs, ref index);
                        }

                        // A null result adds nothing to the container and leaves any earlier
                        // tempArray in place.
                        if (complexArrayObject != null)
                        {
                            tempArray = complexArrayObject;
                            if (complexArrayObject is object[])
                            {
                                object[] complexArray = (object[])complexArrayObject;
                                for (int kk = 0; kk < complexArray.Length; kk++)
                                {
                                    genCollContainerForasArray.Add(complexArray.GetValue(kk));
                                }
                            }
                            else
                            {
                                genCollContainerForasArray.Add(complexArrayObject);
                            }
                        }
                    }

                    // Only when at least one member produced an object does the result become the
                    // container's object; otherwise null is returned.
                    if (tempArray != null)
                    {
                        tempArray = genCollContainerForasArray.Object;
                    }
                }
            }

            // Every path steps the shared index back by one before returning; callers increment it
            // again afterwards.
            index--;
            return tempArray;
        }

        /// <summary>
        /// Gets the Collection Type.
        /// </summary>
        /// <param name="collectionName">Collection Name</param>
        /// <param name="clrCompleteRefernceType">Clr Complete Refernce Type</param>
        /// <param name="clrCompId">Clr Component Id</param>
        /// <param name="stringCollectionType">String Collection Type</param>
        /// <param name="collectionType">Collection Type</param>
        /// <returns>Returns a collection type</returns>
        private Type GetCollectionType(string collectionName, short clrCompleteRefernceType, string clrCompId, string stringCollectionType, Type collectionType)
        {
            // A type that is already known is returned without loading anything.
            if (collectionType != null)
            {
                return collectionType;
            }

            Assembly assembly = this.LoadAssembly((CompleteReferenceType)clrCompleteRefernceType, clrCompId);

            // The parent type is looked up by full name in the component assembly first, then in
            // each referenced assembly in order, and the first hit wins.
            Type type = assembly.GetType(stringCollectionType);

            MemberInfo[] memInfo;

            if (type == null)
            {
                AssemblyName[] assemblyNames = assembly.GetReferencedAssemblies();
                if (assemblyNames != null)
                {
                    foreach (AssemblyName item in assemblyNames)
                    {
                        Assembly asm = Assembly.Load(item);
                        type = asm.GetType(stringCollectionType);
                        if (type != null)
                        {
                            break;
                        }
                    }
                }
            }

            memInfo = type.GetMember(collectionName);
            Type returnType = null;
            // Only the first member with that name is used: a field yields its FieldType and a
            // property its PropertyType, while a method or any other kind yields null. A property
            // "Lines" declared as List<Line> returns typeof(List<Line>).
            if (memInfo.GetLength(0) > 0)
            {
                MemberInfo op = (MemberInfo)memInfo.GetValue(0);
                if (op.MemberType == MemberTypes.Field)
                {
                    returnType = ((FieldInfo)op).FieldType;
                }
                else if (op.MemberType == MemberTypes.Property)
                {
                    returnType = ((PropertyInfo)op).PropertyType;
                }
            }

            return returnType;
        }
    }

#pragma warning restore CA1303 // Do not pass literals as localized parameters
}
