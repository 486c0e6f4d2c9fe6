/*
 * Turns the values returned by a CLR method call into flat output rows, each a one-by-three object
 * array of target field name, type name and value, appended to listOutputParams.
 * PopulateMemberOutputs walks the mapped member tree of one returned value, which it reads from
 * objOutputs[2, index], and sends each member down a table, complex, simple-array or simple path.
 * Members whose children need expanding go to PopulateComplexMemberOutputs, which recurses through
 * nested members, tracks which collection instance it reads, and swallows lookup exceptions. The
 * by-ref flag boolClassProcessed links the two: once rows are written for a member's children,
 * that member's own row is suppressed. GetCurrectLevel and IsDotNetActivity are small checks these
 * walks rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Das;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Scripting.DotNetAssembly;
using Microsoft.Xrm.Sdk;
using System.Net.Http;

namespace DalsaTix.Core
{
    /// <summary>
    /// DotNetController class.
    /// </summary>
    public partial class DotNetController
    {
        /// <summary>
        /// Populates the member outputs.
        /// </summary>
        /// <param name="parameterMembers">The parameter members.</param>
        /// <param name="objOutputs">The obj outputs.</param>
        /// <param name="listOutputParams">The list output params.</param>
        /// <param name="index">The index.</param>
        /// <param name="isInstanceCreated">if set to <c>true</c> [is instance created].</param>
        /// <param name="clrTypeId">The clr type id.</param>
        /// <param name="clrMethodId">The clr method id.</param>
        /// <param name="level">The level.</param>
        /// <param name="parentclass">The parent class.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2001:Remove the call to Assembly.LoadFrom", Justification = "this call is valid for us.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We need general exceptin here as per old code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        private void PopulateMemberOutputs(Model.DotNetController.memberCollection parameterMembers, object[,] objOutputs, ref ArrayList listOutputParams, int index, bool isInstanceCreated,
            string clrTypeId, string clrMethodId, int level, Model.DotNetController.ClassLevelDetail parentclass, short clrCompRefType, string clrCompId, string memberPath)
        {
            // To store that set of data objects are outputed outside of memberCollection instance
            var dataObjectDone = new ArrayList();
            // dataObjectDone is local to this call, so a second member in this list mapped to the
            // same table column adds no further row. dataObjectAlreadyIn and boolClassProcessed
            // are reset for each member at the top of the loop, and if either is true that
            // member's own row is not appended at the end of the loop body.
            bool dataObjectAlreadyIn = false;
            bool boolClassProcessed = false;

            // For one specific runtime-manager type, the EvaluateRule2 and EvaluateRule3 methods
            // have their outputs checked against the mapping first. A false result from
            // ValidateRuleOutputs stops the whole population with an exception before any row is
            // added.
            if (clrTypeId == "Singularity.Spp.RuntimeManager.SPPRuntimeManager")
            {
                if (clrMethodId == "EvaluateRule2" || clrMethodId == "EvaluateRule3")
                {
                    if (!ValidateRuleOutputs(parameterMembers, objOutputs, ref listOutputParams, index, isInstanceCreated, clrTypeId, clrMethodId))
                    {
                        throw new System.Exception("Number of mapped variables do not match the number of method parameters");
                    }
                }
            }

            // dataBackBoneObjectCount starts at -1 and is raised before each use when
            // isInstanceCreated is true, so the first instance read gets 0, the next 1, and so on.
            // When it is not raised, -1 reaches PopulateComplexMemberOutputs, which turns it into
            // 0. simpleArrayCount counts mapped members under a parent whose class is a simple
            // array, and each of them takes one element.
            int dataBackBoneObjectCount = -1;
            int simpleArrayCount = 0;
            foreach (Model.DotNetController.member member in parameterMembers)
            {
                boolClassProcessed = false;
                dataObjectAlreadyIn = false;
                var memberName = member.field;
                var memberType = member.type;
                // A null type is treated as empty, so the string checks and type helpers below
                // always receive a string.
                if (memberType == null) memberType = string.Empty;
                // A by-reference type name ends in "&" and has it trimmed, so "System.String&"
                // becomes "System.String". IndexOf finds the first "&", so a name with an earlier
                // "&" is left unchanged.
                if ((memberType.Length > 0) && (memberType.IndexOf("&", 0, memberType.Length, System.StringComparison.OrdinalIgnoreCase) == (memberType.Length - 1)))
                {
                    memberType = memberType.Substring(0, memberType.Length - 1);
                }

                object memberValue = null;
                var tableColumn = string.Empty;
                var isTable = false;
                if (member.field != null)
                {
                    // tableColumn is passed by ref, and it is the value that later replaces
                    // memberName for members handled as table mappings.
                    isTable = DasHelper.IsTableMapping(member.field, ref tableColumn);
                }

                var isSimpleType = DataTypeHelper.IsSimpleType(memberType);
                var isComplexType = DataTypeHelper.IsComplexType(memberType);
                var isComplexArrayType = DataTypeHelper.IsComplexArrayType(memberType);
                var isSimpleArrayType = DataTypeHelper.IsSimpleArrayType(memberType);
                var isDataSetType = DataTypeHelper.IsDataSetType(memberType);


                // CheckForEnumType receives isSimpleType and isComplexType by ref and can change
                // which branch below handles a childless complex member with a non-empty type. It
                // reads parentclass.ClassName, so parentclass must be set when this runs.
                if (!isSimpleArrayType && !isComplexArrayType && !isSimpleType && isComplexType && (!MemberInUse(member.member1)) && (!string.IsNullOrEmpty(memberType)))
                {
                    CheckForEnumType(clrCompRefType, clrCompId, parentclass.ClassName, member.name, ref isSimpleType, ref isComplexType);
                }

                // As one class can be processed
                if (isTable && IsTableColumnDropdownEvent(member) && objOutputs[2, index] != null && !DataTypeHelper.IsCollectionType(objOutputs[2, index].GetType()))
                {
                    isTable = false;
                }

                // A simple-typed member with children in use takes its value from those children.
                // Each table-mapped child sets memberName to its column and the value to the whole
                // output slot. Any other child overwrites memberValue with a non-null lookup, so
                // the last match wins. At most one row is written for the member, at the end of
                // the loop.
                if (MemberInUse(member.member1) && isSimpleType)
                {
                    foreach (Model.DotNetController.member memb in member.member1)
                    {
                        // Recheck for table type
                        isTable = DasHelper.IsTableMapping(memb.field, ref tableColumn);
                        if (isTable)
                        {
                            memberName = tableColumn;
                            // A column is recorded the first time it is seen. On a repeat,
                            // dataObjectAlreadyIn stays true and the row at the end of the loop is
                            // skipped.
                            dataObjectAlreadyIn = dataObjectDone.Contains(memberName);
                            if (!dataObjectAlreadyIn)
                            {
                                dataObjectDone.Add(memberName);
                            }
                            // First index of outputlist object will always have the dataset object
                            memberValue = objOutputs[2, index];
                        }
                        else
                        {
                            object tempVal = GetMemberValue(memb, objOutputs, memberPath, index);
                            if (tempVal != null)
                            {
                                memberValue = tempVal;
                            }
                        }
                    }
                }

                else if (isTable && !isSimpleArrayType && !isSimpleType)
                {
                    // A table mapping of a type that is neither simple nor a simple array emits
                    // the whole output slot under the column name, once per column as tracked in
                    // dataObjectDone.
                    memberName = tableColumn;
                    dataObjectAlreadyIn = dataObjectDone.Contains(memberName);
                    if (!dataObjectAlreadyIn)
                    {
                        dataObjectDone.Add(memberName);
                    }
                    // First index of outputlist object will always have the dataset object
                    memberValue = objOutputs[2, index];
                }

                else if (isComplexType || isSimpleArrayType || isDataSetType)
                {
                    // To check if member has childs the
                    if (MemberInUse(member.member1) || (isComplexArrayType && (member.source == member.field && member.field == member.value || member.source == "DataBackbone" || member.source == "DataObject") && (!string.IsNullOrEmpty(member.field) && !MemberInUse(member.member1))))
                    {
                        // Complex, simple-array and data-set members reach this point when they
                        // have children in use, or when they are a complex array mapped straight
                        // through (source equal to field and value, or a DataBackbone or
                        // DataObject source) with a field and no children. Otherwise their value
                        // is read directly in the last else below. Complex arrays, data sets and
                        // instance-created walks take this inner path, while simple arrays without
                        // an instance go to the element-by-element path.
                        if ((isComplexArrayType || isInstanceCreated || isDataSetType))
                        {
                            // Increment only if we need to create a single instance
                            if (isInstanceCreated) dataBackBoneObjectCount++;
                            // A DataObject source converts the looked-up value through
                            // GetDataObjectParamValueFromOutputs, using a param wrapper around the
                            // current member list. A null lookup leaves memberValue null.
                            if (member.source == "DataObject")
                            {
                                object memberObjVal = GetMemberValue(member, objOutputs, memberPath, index);
                                if (memberObjVal != null)
                                {
                                    Model.DotNetController.param paramType = new Model.DotNetController.param();
                                    paramType.member = parameterMembers;
                                    memberValue = GetDataObjectParamValueFromOutputs(member, paramType, memberObjVal);
                                }
                            }

                            else if ((MemberInUse(member.member1) && member.source != member.value && member.source != member.field) || MemberInUse(member.member1) && string.IsNullOrEmpty(member.source))
                            {
                                // A member with children whose source is empty, or differs from
                                // both its value and its field, is expanded by
                                // PopulateComplexMemberOutputs. That call writes its own rows and
                                // sets boolClassProcessed when it does, so no row is written for
                                // the member itself.
                                bool isInstanceForAbjectCreated = false;
                                
                                // PopulateComplexMemberOutputs treats unnamed members as
                                // successive instances. When the first child has no name but has
                                // children of its own, instance handling is therefore forced on.
                                // Otherwise the caller's isInstanceCreated is passed through.
                                if (MemberInUse(member.member1) && string.IsNullOrEmpty(member.member1[0].name) && MemberInUse(member.member1[0].member1))
                                {
                                    isInstanceForAbjectCreated = true;
                                }
                                else
                                {
                                    isInstanceForAbjectCreated = isInstanceCreated;
                                }

                                // The path passed down is memberPath plus the member name, with a
                                // dot only when memberPath is not empty. For example, "" and
                                // "Order" give "Order", and "Order" and "Lines" then give
                                // "Order.Lines".
                                PopulateComplexMemberOutputs(member.member1, objOutputs, memberType, ref listOutputParams,
                                    ref boolClassProcessed, member, index, dataBackBoneObjectCount, isInstanceForAbjectCreated, (memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + member.name));
                            }
                            else if (objOutputs[2, index] != null)
                            {
                                /* To formulate complex datatype values from singleton variables */
                                if (MemberInUse(member.member1) || (isComplexArrayType && !string.IsNullOrEmpty(member.field) && !MemberInUse(member.member1)))
                                {
                                    // A member with children, or a field-mapped complex array, is
                                    // rebuilt by FormulateComplexParamValue from the looked-up
                                    // value, and a null lookup sets memberValue to null. When the
                                    // output slot itself is null, none of this runs and
                                    // memberValue stays null.
                                    object memberObjVal = GetMemberValue(member, objOutputs, memberPath, index);
                                    if (memberObjVal != null)
                                    {
                                        Model.DotNetController.param paramType = new Model.DotNetController.param();
                                        paramType.member = parameterMembers;
                                        memberValue = FormulateComplexParamValue(member, paramType, memberObjVal); ;
                                    }
                                    else
                                    {
                                        memberValue = null;
                                    }
                                }
                                else
                                {
                                    // A member without children that is not a field-mapped complex
                                    // array takes the whole output slot as its value.
                                    memberValue = objOutputs[2, index];
                                }
                            }
                        }
                        else
                        {
                            // This is the element-by-element path for simple arrays with children.
                            // The array is fetched once through a copy of the member that holds
                            // only name, type, source and field, so GetMemberValue does not walk
                            // the children. simpleArrayOutputValid records whether any row was
                            // written; if none was, the member is handed to a recursive
                            // PopulateMemberOutputs instead.
                            bool simpleArrayOutputValid = false;
                            if (isSimpleArrayType && MemberInUse(member.member1) && ((List<Model.DotNetController.member>)member.member1).Count > 0)
                            {
                                Model.DotNetController.member arrayMember = new Model.DotNetController.member();
                                arrayMember.name = member.name;
                                arrayMember.type = member.type;
                                arrayMember.source = member.source;
                                arrayMember.field = member.field;

                                // Fetch value directly instead of going into child loops
                                /* Change done as we need to get DataBackbone values also for simple arrays */
                                object memberObjVal = GetMemberValue(arrayMember, objOutputs, memberPath, index);

                                // arrIndex advances for every child, mapped or not, so a child's
                                // element is picked by its position in the child list. For
                                // example, the third child reads element 2, or null when the array
                                // has two elements or fewer.
                                int arrIndex = 0;
                                foreach (Model.DotNetController.member mem in member.member1)
                                {
                                    if (!string.IsNullOrEmpty(mem.field) && !string.IsNullOrEmpty(mem.source))
                                    {
                                        // A mapped child, with field and source set and the source
                                        // equal to the field or DataBackbone or DataObject, gets
                                        // its own row. The row holds the child's field name, the
                                        // array's trimmed type and the element at the child's
                                        // position. The wrapper over the fetched array is rebuilt
                                        // for each such child.
                                        if (mem.field == mem.source || mem.source == "DataBackbone" || "DataObject" == mem.source)
                                        {
                                            object[,] outputObj = new object[1, 3];
                                            outputObj[0, 0] = mem.field;
                                            outputObj[0, 1] = memberType;
                                            DotNetGenericCollection arrayMemCol = new DotNetGenericCollection(memberObjVal);
                                            if (arrIndex < arrayMemCol.Count)
                                            {
                                                outputObj[0, 2] = arrayMemCol[arrIndex];

                                                // handling for document

                                                var isDocument = (mem.documentmappingtype == 1 || mem.documentmappingtype == 2);
                                                // Document mapping types 1 and 2 mark the element as
                                                // a document. When the helper accepts the type as
                                                // binary-stream data, a document element is first
                                                // passed through DecodeBase64ResponseData. Unless
                                                // the mapped variable type is String, the element is
                                                // then wrapped by
                                                // CreateCaptureDocumentSourceFileDataInstance with
                                                // the document file type.
                                                if (DataTypeHelper.IsBinaryStreamSupportedType(mem.type, isDocument, mem.documentfiletype))
                                                {
                                                    if (isDocument)
                                                    {
                                                        outputObj[0, 2] = this.DecodeBase64ResponseData(outputObj[0, 2]);
                                                    }

                                                    if (!string.Equals(mem.mappedvariabletype, "String", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        outputObj[0, 2] = CaptureVariableProcessor.CreateCaptureDocumentSourceFileDataInstance(outputObj[0, 2], mem.documentfiletype);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                outputObj[0, 2] = null;
                                            }
                                            // The row is skipped when dataObjectAlreadyIn or
                                            // boolClassProcessed is set. Even then
                                            // simpleArrayOutputValid is set, and continue skips
                                            // the unmapped handling below for this child.
                                            if (!dataObjectAlreadyIn && !boolClassProcessed) listOutputParams.Add(outputObj);
                                            simpleArrayOutputValid = true;
                                            arrIndex++;
                                            continue;
                                        }
                                    }
                                    // An unmapped child that has a field renames memberName, and a
                                    // row is written with the whole array as its value. memberName
                                    // keeps the last field seen after the loop ends.
                                    if (!string.IsNullOrEmpty(mem.field)) memberName = mem.field;

                                    // Below check is made if mem and member have their fields blank, but are capable of representing simpel type of like string[] etc.
                                    if (!string.IsNullOrEmpty(memberName))
                                    {
                                        object[,] outputObj = new object[1, 3];
                                        outputObj[0, 0] = memberName;
                                        outputObj[0, 1] = memberType;
                                        outputObj[0, 2] = memberObjVal;
                                        if (!dataObjectAlreadyIn && !boolClassProcessed) listOutputParams.Add(outputObj);
                                        simpleArrayOutputValid = true;
                                    }

                                    arrIndex++;
                                }
                            }
                            // When no row was written, boolClassProcessed is set so this member's
                            // own row is suppressed. Its children are then walked again by
                            // PopulateMemberOutputs one level deeper, with a class-level entry
                            // from AddDetailsToList as their parent.
                            if (!simpleArrayOutputValid)
                            {
                                boolClassProcessed = true;
                                /* To handle Memberstructure error with simple arrays */
                                bool parentMemberPresent = false;
                                // The isInstanceCreated passed down is true only when the member
                                // has no field, has children and is a complex array type.
                                // Otherwise it is false.
                                if (string.IsNullOrEmpty(member.field) && MemberInUse(member.member1))
                                {
                                    if (DataTypeHelper.IsComplexArrayType(member.type))
                                    {
                                        parentMemberPresent = true;
                                    }
                                }

                                Model.DotNetController.ClassLevelDetail localClass = this.AddDetailsToList(member.type, level, member.name);
                                this.PopulateMemberOutputs(member.member1, objOutputs, ref listOutputParams, index, parentMemberPresent, clrTypeId, clrMethodId,
                                    level + 1, localClass, clrCompRefType, clrCompId, (memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + member.name));
                            }
                        }
                    }
                    else
                    {
                        // A member without children takes its value straight from GetMemberValue.
                        // A byte array is kept as it is, and other simple arrays become object
                        // arrays of strings, as the loop below describes.
                        memberValue = GetMemberValue(member, objOutputs, memberPath, index);
                        if (memberValue != null)
                        {
                            if (DataTypeHelper.IsSimpleArrayType(memberType) && !isSimpleType)
                            {
                                if (DataTypeHelper.IsByteArrayType(memberType))
                                {
                                    memberValue = memberValue;
                                }
                                else
                                {
                                    DotNetGenericCollection memVal = new DotNetGenericCollection(memberValue);
                                    object[] values = null;
                                    values = new object[memVal.Count];
                                    for (int arrIndex = 0; (arrIndex < memVal.Count); arrIndex++)
                                    {
                                        // Elements of a non-byte simple array are converted to
                                        // strings. A null element stays null. Byte arrays
                                        // are kept as they are, so binary data stays intact.
                                        values[arrIndex] = memVal[arrIndex] == null ? null : (memVal[arrIndex]).ToString();
                                    }

                                    memberValue = values;
                                }
                            }
                            else
                            {
                                memberValue = memberValue;
                            }
                        }
                    }
                }
                else
                {
                    // seems it is an array of simple types, lets call GetMemberValue to get the array
                    // that contains all the values
                    int currectLevel = this.GetCurrectLevel(parentclass);
                    // Simple members are looked up with a copy of the parent class detail whose
                    // Level is replaced by GetCurrectLevel's count. This tells GetMemberValue how
                    // many distinct levels of this class are recorded up to the parent's level.
                    Model.DotNetController.ClassLevelDetail simpleClassLevelDetail = new Model.DotNetController.ClassLevelDetail();
                    simpleClassLevelDetail.MemberName = parentclass.MemberName;
                    simpleClassLevelDetail.Level = currectLevel;
                    simpleClassLevelDetail.ClassName = parentclass.ClassName;

                    object tempValue = GetMemberValue(member, objOutputs, memberPath, index, simpleClassLevelDetail);
                    // Under a parent whose class name is a simple array type, each mapped member
                    // takes the next element of a collection value. A mapped member has field and
                    // source set, and a source equal to the field or DataBackbone or DataObject.
                    // The first such member gets element 0 and the second element 1, and a member
                    // past the end gets null. A non-collection value is kept whole but still
                    // advances the counter.
                    if (DataTypeHelper.IsSimpleArrayType(parentclass.ClassName))
                    {
                        if (member.source == member.field || member.source == "DataBackbone" || member.source == "DataObject")
                        {
                            if (!string.IsNullOrEmpty(member.field) && !string.IsNullOrEmpty(member.source))
                            {
                                if (tempValue != null && DataTypeHelper.IsCollectionType(tempValue.GetType()))
                                {
                                    DotNetGenericCollection memCol = new DotNetGenericCollection(tempValue);
                                    if (memCol.Count > simpleArrayCount)
                                    {
                                        tempValue = memCol[simpleArrayCount];
                                    }
                                    else
                                    {
                                        tempValue = null;
                                    }
                                }
                                simpleArrayCount++;
                            }
                        }
                    }
                    if (tempValue != null)
                    {
                        memberValue = tempValue;
                    }
                }
                // A member with a non-empty name writes one row of name, trimmed type and value.
                // The row is skipped when its table column was already written or when rows for
                // its children were already produced.
                if (!string.IsNullOrEmpty(memberName))
                {
                    object[,] outputObj = new object[1, 3];
                    outputObj[0, 0] = memberName;
                    outputObj[0, 1] = memberType;
                    outputObj[0, 2] = memberValue;
                    if (!dataObjectAlreadyIn && !boolClassProcessed) listOutputParams.Add(outputObj);
                }
            }
        }

        /// <summary>
        /// Gets the currect level.
        /// </summary>
        /// <param name="memberType">Type of the member.</param>
        /// <returns>integer object</returns>
        private int GetCurrectLevel(Model.DotNetController.ClassLevelDetail memberType)
        {
            // to handle cyclic reference of the class
            // add extra attribute level in the existing classnameandlevel, in that way we can identify class with level.
            int level = memberType.Level;
            // Counts the distinct levels at which this class appears in classesAndLevels, up to
            // and including the given level. With entries Foo at 0, 1, 1 and 3 and a request for
            // Foo at level 2, the keys "Foo0" and "Foo1" are collected and 2 is returned. A class
            // that is not in the list gives 0.
            string className = memberType.ClassName;
            ArrayList arr = new ArrayList();
            foreach (Model.DotNetController.ClassLevelDetail clsLevel in classesAndLevels)
            {
                if (clsLevel.ClassName == className)
                {
                    if (clsLevel.Level <= level)
                    {
                        // Only one class name is compared, so the keys differ only by level, and
                        // repeated entries at the same level count once.
                        string clsDetail = clsLevel.ClassName + clsLevel.Level.ToString();
                        if (!arr.Contains(clsDetail))
                        {
                            arr.Add(clsDetail);
                        }
                    }
                }
            }
            return arr.Count;
        }

        /// <summary>
        /// Populates the complex member outputs.
        /// </summary>
        /// <param name="complexMembers">The complex members.</param>
        /// <param name="objOutputs">The obj outputs.</param>
        /// <param name="paramType">Type of the param.</param>
        /// <param name="listOutputParams">The list output params.</param>
        /// <param name="boolClassProcessed">if set to <c>true</c> [bool class processed].</param>
        /// <param name="parentMember">The parent member.</param>
        /// <param name="index">The index.</param>
        /// <param name="currentInstance">The current instance.</param>
        /// <param name="isInstanceCreated">if set to <c>true</c> [is instance created].</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1123:DoNotPlaceRegionsWithinElements", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1408:ConditionalExpressionsMustDeclarePrecedence", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateComplexMemberOutputs(Model.DotNetController.memberCollection complexMembers, object[,] objOutputs, string paramType, ref ArrayList listOutputParams,
            ref bool boolClassProcessed, Model.DotNetController.member parentMember, int index, int currentInstance, bool isInstanceCreated, string memberPath)
        {
            // Calling fucntion for complex member with -1 index needs to the incremented
            if (currentInstance == -1)
            {
                // currentInstance is a by-value parameter. Increments made below affect only later
                // siblings in this loop and the recursive calls made after them, never the
                // caller's counter.
                currentInstance++;
            }
            // Each member falls into one of three groups. Leaves and simple arrays, plus named
            // single complex members when an instance is created, yield values in the first
            // branch. Other named members are recursed into, with mapped complex arrays handled
            // inline. Unnamed members are treated as successive instances of the parent.
            foreach (Model.DotNetController.member cmember in complexMembers)
            {
                // This will be the case where the members of the type of class depends upon the inputs that come to its parent class
                if (!MemberInUse(cmember.member1) || ((DataTypeHelper.IsSimpleArrayType(cmember.type) && MemberInUse(cmember.member1))
                    || (isInstanceCreated && MemberInUse(cmember.member1) && !string.IsNullOrEmpty(cmember.name) &&
                    DataTypeHelper.IsComplexType(cmember.type) && !DataTypeHelper.IsComplexArrayType(cmember.type))))
                {
                    object outputVal = null;
                    bool isChildAvailable = false;

                    // objDummyOutputs mirrors the caller's output layout but fills only slot [2,
                    // 0], so GetMemberValue can be pointed at one selected instance instead of the
                    // whole output.
                    object[,] objDummyOutputs = new object[3, 1];
                    // Mapped members, with a field and a source equal to it or DataBackbone or
                    // DataObject, are read here. Every exception inside the try is swallowed,
                    // which leaves outputVal as it was at the failure, null unless already set.
                    if (!string.IsNullOrEmpty(cmember.source) && (cmember.source == cmember.field || cmember.source == "DataBackbone" || cmember.source == "DataObject") && !string.IsNullOrEmpty(cmember.field))
                    {
                        try
                        {
                            if ((!string.IsNullOrEmpty(cmember.field) && !string.IsNullOrEmpty(cmember.source)) ||
                                (DataTypeHelper.IsSimpleArrayType(cmember.type) && MemberInUse(cmember.member1) && string.IsNullOrEmpty(cmember.field)))
                            {
                                // When the output slot is a collection, currentInstance picks the
                                // element. For example, with two elements and currentInstance 2,
                                // the test 2 + 1 > 2 holds, so outputVal becomes the fixed marker
                                // string below instead of reading past the end.
                                if (objOutputs[2, index] != null && DataTypeHelper.IsCollectionType(objOutputs[2, index].GetType()))
                                {
                                    DotNetGenericCollection dotOutputs = new DotNetGenericCollection(objOutputs[2, index]);
                                    // This will help us verify what to do in cases in which DSD kind of variables are provided and their childrens are supposed to map
                                    // It will also auto restrict them from making an object which would be out of bounds, if such a case is triggred.
                                    if (currentInstance + 1 > dotOutputs.Count)
                                    {
                                        outputVal = "_SYSTEM_DO_NOT_MODIFY_998F6801BDD14D6E828D86A07FD4A170";
                                    }
                                    else
                                    {
                                        objDummyOutputs[2, 0] = dotOutputs[currentInstance];
                                        // Simple and simple-array members are read from the
                                        // selected element. If the value turns out to be a complex
                                        // array, the element is taken again from a new wrapper
                                        // over the output slot and the lookup is repeated.
                                        if (DataTypeHelper.IsSimpleArrayType(cmember.type) || DataTypeHelper.IsSimpleType(cmember.type))
                                        {
                                            outputVal = this.GetMemberValue(cmember, objDummyOutputs, memberPath, index);
                                            if (outputVal != null && DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(outputVal.GetType())) && objDummyOutputs[2, 0] != null)
                                            {
                                                DotNetGenericCollection dotNetOutputs = new DotNetGenericCollection(objOutputs[2, index]);
                                                objDummyOutputs[2, 0] = dotNetOutputs[currentInstance];
                                                outputVal = this.GetMemberValue(cmember, objDummyOutputs, memberPath, index);
                                            }

                                            // Simple arrays without children become string arrays,
                                            // except byte arrays, which are cast and kept. With
                                            // children, each mapped child gets its own row from
                                            // the element at its position in the full child list,
                                            // typed with cmember.type, and boolClassProcessed is
                                            // set.
                                            if (outputVal != null && DataTypeHelper.IsSimpleArrayType(cmember.type))
                                            {
                                                if (!MemberInUse(cmember.member1))
                                                {
                                                    if (DataTypeHelper.IsByteArrayType(cmember.type))
                                                    {
                                                        outputVal = (Byte[])(outputVal);
                                                    }
                                                    else
                                                    {
                                                        DotNetGenericCollection dotOut = new DotNetGenericCollection(outputVal);
                                                        object[] values = null;
                                                        values = new object[((DotNetGenericCollection)dotOut).Count];
                                                        for (int k = 0; k < ((DotNetGenericCollection)dotOut).Count; k++)
                                                        {
                                                            values[k] = (((DotNetGenericCollection)dotOut)[k]).ToString();
                                                        }

                                                        outputVal = values;
                                                    }
                                                }
                                                else
                                                {
                                                    int smplInstanceIncr = 0;
                                                    bool objSet = false;
                                                    foreach (Model.DotNetController.member child in cmember.member1)
                                                    {
                                                        if (!string.IsNullOrEmpty(child.field) && !string.IsNullOrEmpty(child.source))
                                                        {
                                                            if (child.field == child.source || child.source == "DataBackbone" || child.source == "DataObject")
                                                            {
                                                                DotNetGenericCollection chdOutputs = new DotNetGenericCollection(outputVal);
                                                                object chdOutputVal = null;
                                                                objSet = true;
                                                                if (smplInstanceIncr < chdOutputs.Count)
                                                                {
                                                                    chdOutputVal = chdOutputs[smplInstanceIncr];
                                                                }
                                                                else
                                                                {
                                                                    chdOutputVal = null;
                                                                }
                                                                object[,] outputObj = new object[1, 3];
                                                                outputObj[0, 0] = child.field;
                                                                outputObj[0, 1] = cmember.type;
                                                                outputObj[0, 2] = chdOutputVal;
                                                                listOutputParams.Add(outputObj);
                                                                boolClassProcessed = true;
                                                            }
                                                        }
                                                        smplInstanceIncr++;
                                                    }
                                                    // Once a child row is written, outputVal is cleared.
                                                    // The generic row below is then still written under
                                                    // cmember.field, now with a null value.
                                                    if (objSet)
                                                    {
                                                        outputVal = null;
                                                    }
                                                }
                                            }
                                        }
                                        else if (!MemberInUse(cmember.member1) && DataTypeHelper.IsComplexArrayType(cmember.type))
                                        {
                                            // To avoid the global values and instead put the values from respective activity instance
                                            outputVal = null;
                                        }
                                        else
                                        {
                                            outputVal = this.GetMemberValue(cmember, objDummyOutputs, memberPath, index);
                                        }
                                    }
                                }
                                else if (isInstanceCreated)
                                {
                                    // When the output slot is not a collection and an instance is
                                    // created, GetActivityCurrentInstanceValue supplies the
                                    // parent's current instance to read from. A null slot leaves
                                    // outputVal null. Without an instance, the full outputs are
                                    // searched with memberPath.
                                    if (objOutputs[2, index] != null)
                                    {
                                        objDummyOutputs[2, 0] = GetActivityCurrentInstanceValue(objOutputs, index, parentMember, currentInstance, memberPath);
                                        outputVal = this.GetMemberValue(cmember, objDummyOutputs, memberPath, index);
                                    }
                                }
                                else
                                {
                                    outputVal = this.GetMemberValue(cmember, objOutputs, memberPath, index);
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    else
                    {
                        // Unmapped members are looked up with a class-level detail built from the
                        // parent when the parent is a complex type. Otherwise null is passed.
                        Model.DotNetController.ClassLevelDetail parentActivityClassLevelDetail = null;
                        if (DataTypeHelper.IsComplexType(parentMember.type))
                        {
                            parentActivityClassLevelDetail = new Model.DotNetController.ClassLevelDetail();
                            parentActivityClassLevelDetail.ClassName = parentMember.type;
                            parentActivityClassLevelDetail.MemberName = parentMember.name;
                        }
                        // If the cmember type is complex array type and the parent member doesnt contain field then it will be called so fetch the value from parentmember index position i.e.,.,,currentinstance
                        outputVal = this.GetMemberValue(cmember, objOutputs, memberPath, index, parentActivityClassLevelDetail);

                        // A single complex member whose children are mapped directly, as
                        // IsDotNetActivity checks, is read from the parent's current instance when
                        // an instance is created. Its children are then walked recursively against
                        // that value, and isChildAvailable stops a row being written for the
                        // member itself.
                        if (isInstanceCreated && IsDotNetActivity(cmember))
                        {
                            objDummyOutputs[2, 0] = GetActivityCurrentInstanceValue(objOutputs, index, parentMember, currentInstance, memberPath);
                            outputVal = this.GetMemberValue(cmember, objDummyOutputs, memberPath, index);
                            PopulateComplexMemberOutputs(cmember.member1, objDummyOutputs, paramType, ref listOutputParams, ref boolClassProcessed, cmember, index, currentInstance,
                                isInstanceCreated, (memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + cmember.name));
                            isChildAvailable = true;
                        }
                    }

                    if (!isChildAvailable)
                    {
                        // A named, single complex member with children and a non-null value is
                        // expanded by PopulateComplexMemberOutputsForInstance against that value.
                        // Otherwise one row is written, as described next.
                        if (outputVal != null && isInstanceCreated && MemberInUse(cmember.member1) && !string.IsNullOrEmpty(cmember.name) && DataTypeHelper.IsComplexType(cmember.type) && !DataTypeHelper.IsComplexArrayType(cmember.type))
                            this.PopulateComplexMemberOutputsForInstance(cmember.member1, paramType, ref listOutputParams, ref boolClassProcessed, outputVal, (memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + cmember.name), currentInstance);
                        else
                        {
                            // A simple array with children and no field of its own writes under
                            // the parent's field. The row's type is paramType, the type handed
                            // down from PopulateMemberOutputs, not cmember.type. A member with no
                            // usable field writes nothing.
                            string cmemberField = DataTypeHelper.IsSimpleArrayType(cmember.type) && MemberInUse(cmember.member1) && string.IsNullOrEmpty(cmember.field) ? parentMember.field : cmember.field;
                            if (!string.IsNullOrEmpty(cmemberField))
                            {
                                object outVal = outputVal;

                                object[,] outputObj = new object[1, 3];
                                outputObj[0, 0] = cmemberField;
                                outputObj[0, 1] = paramType;
                                outputObj[0, 2] = outVal;
                                listOutputParams.Add(outputObj);
                                boolClassProcessed = true;
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(cmember.name))
                {
                    // A named complex array with children is read inline instead of being recursed
                    // into when its source is mapped, or when an instance is created and it has a
                    // field that differs from its source. A field is required, so without one the
                    // member falls through to the recursion below.
                    if (MemberInUse(cmember.member1) && DataTypeHelper.IsComplexArrayType(cmember.type) && !string.IsNullOrEmpty(cmember.source) &&
                        (cmember.field == cmember.source || cmember.source == "DataBackbone" || cmember.source == "DataObject" ||
                        (cmember.field != cmember.source && isInstanceCreated && !string.IsNullOrEmpty(cmember.field))))
                    {
                        if (!string.IsNullOrEmpty(cmember.field))
                        {
                            object[,] objDummyOutputs = new object[3, 1];
                            try
                            {
                                // The dummy slot gets the whole collection when the parent is a
                                // complex array without a field, and the element at
                                // currentInstance otherwise. When the output slot is not a
                                // collection, the member's own value is looked up and split the
                                // same way. Any failure, such as a null output slot, is swallowed
                                // and leaves the dummy slot null.
                                if (DataTypeHelper.IsCollectionType(objOutputs[2, index].GetType()))
                                {
                                    DotNetGenericCollection dotOutputs = new DotNetGenericCollection(objOutputs[2, index]);
                                    if (string.IsNullOrEmpty(parentMember.field) && DataTypeHelper.IsComplexArrayType(parentMember.type))
                                    {
                                        objDummyOutputs[2, 0] = dotOutputs;
                                    }
                                    else
                                    {
                                        objDummyOutputs[2, 0] = dotOutputs[currentInstance];
                                    }
                                }
                                else
                                {
                                    object outputValue = this.GetMemberValue(cmember, objOutputs, memberPath, index);
                                    if (DataTypeHelper.IsCollectionType(outputValue.GetType()))
                                    {
                                        DotNetGenericCollection dotOutputs = new DotNetGenericCollection(outputValue);
                                        if (string.IsNullOrEmpty(parentMember.field) && DataTypeHelper.IsComplexArrayType(parentMember.type))
                                        {
                                            objDummyOutputs[2, 0] = dotOutputs;
                                        }
                                        else
                                        {
                                            objDummyOutputs[2, 0] = dotOutputs[currentInstance];
                                        }
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                            // The member is then looked up against the dummy slot. A null result
                            // writes no row, and the continue below still skips recursion into its
                            // children.
                            object outputVal = this.GetMemberValue(cmember, objDummyOutputs, memberPath, index);
                            if (outputVal != null)
                            {
                                // A mapped source yields one row whose value is rebuilt through a
                                // param holding only this member. DataObject sources use
                                // GetDataObjectParamValueFromOutputs, and all others use
                                // FormulateComplexParamValue.
                                if (cmember.field == cmember.source || cmember.source == "DataBackbone" || cmember.source == "DataObject")
                                {
                                    string field = cmember.field;

                                    object[,] outputObj = new object[1, 3];
                                    outputObj[0, 0] = field;
                                    outputObj[0, 1] = paramType;
                                    outputObj[0, 2] = outputVal;

                                    Model.DotNetController.memberCollection tempMemCol = new Model.DotNetController.memberCollection();
                                    tempMemCol.Add(cmember);
                                    Model.DotNetController.param newParam = new Model.DotNetController.param();
                                    newParam.member = tempMemCol;

                                    if (cmember.source == "DataObject")
                                    {
                                        outputObj[0, 2] = GetDataObjectParamValueFromOutputs(null, newParam, outputVal);
                                    }
                                    else
                                    {
                                        outputObj[0, 2] = this.FormulateComplexParamValue(null, newParam, outputVal);
                                    }

                                    listOutputParams.Add(outputObj);
                                    boolClassProcessed = true;
                                }
                                else
                                {
                                    // A field that differs from the source, which is reachable
                                    // only when an instance is created, writes one row per child
                                    // field, and all of those rows share the same looked-up value.
                                    foreach (Model.DotNetController.member cmm in cmember.member1)
                                    {
                                        object[,] outputObj = new object[1, 3];
                                        outputObj[0, 0] = cmm.field;
                                        outputObj[0, 1] = paramType;
                                        outputObj[0, 2] = outputVal;
                                        listOutputParams.Add(outputObj);
                                    }

                                    boolClassProcessed = true;
                                }
                            }
                            continue;
                        }
                    }
                    /* The last condition is a special check for handling Simple array case, hence refrain from making any other modification, that might impact it. */
                    if (DataTypeHelper.IsComplexArrayType(parentMember.type) && ((!string.IsNullOrEmpty(parentMember.field) && DataTypeHelper.IsComplexArrayType(cmember.type) && string.IsNullOrEmpty(cmember.field)) || (string.IsNullOrEmpty(parentMember.field) && DataTypeHelper.IsComplexType(cmember.type) && !DataTypeHelper.IsComplexArrayType(cmember.type))))
                    {
                        // Recursion keeps the current parent and path when the parent is a complex
                        // array and one of two cases holds: the parent has a field and cmember is
                        // a complex array without a field, or the parent has no field and cmember
                        // is a single complex type. Otherwise cmember becomes the parent and its
                        // name is added to the path.
                        PopulateComplexMemberOutputs(cmember.member1, objOutputs, paramType, ref listOutputParams, ref boolClassProcessed, parentMember, index, currentInstance, isInstanceCreated, memberPath);
                    }
                    else
                    {
                        PopulateComplexMemberOutputs(cmember.member1, objOutputs, paramType, ref listOutputParams, ref boolClassProcessed, cmember, index, currentInstance, isInstanceCreated, (memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + cmember.name));
                    }
                }
                else
                {
                    // An unnamed member stands for one instance of the parent. Its children are
                    // walked with the same parent and path at the current instance, and then the
                    // counter steps, so three unnamed siblings read instances 0, 1 and 2.
                    PopulateComplexMemberOutputs(cmember.member1, objOutputs, paramType, ref listOutputParams, ref boolClassProcessed, parentMember, index, currentInstance, isInstanceCreated, memberPath);
                    currentInstance = currentInstance + 1;
                }
            }
        }

        /// <summary>
        /// Returns true for a single, non-array complex member with children in use when any child
        /// is mapped straight through, meaning its field, source and value are equal and the field
        /// is non-empty, or when a child has a DataBackbone or DataObject source. The first such
        /// child ends the search, and any other member gives false.
        /// </summary>
        private bool IsDotNetActivity(Model.DotNetController.member mem)
        {
            if (DataTypeHelper.IsComplexType(mem.type) && !DataTypeHelper.IsComplexArrayType(mem.type) && MemberInUse(mem.member1))
            {
                foreach (Model.DotNetController.member mem1 in mem.member1)
                {
                    if (mem1.field == mem1.source && mem1.source == mem1.value && !string.IsNullOrEmpty(mem1.field))
                    {
                        return true;
                    }
                    else if (mem1.source == "DataBackbone" || mem1.source == "DataObject")
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
