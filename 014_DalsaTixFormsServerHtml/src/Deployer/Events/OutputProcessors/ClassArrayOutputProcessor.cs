/*
 * Turns the outputs of a .NET component call into event output data for array-of-class members and
 * parameters. When the source is mapped, the controller reads the whole result as a dataset. A
 * Hashtable then maps data column names to member paths, and each row becomes an object array
 * ordered by that Hashtable. One EventOutput naming the destination table and its columns is
 * appended. Otherwise each sub-member is handed to a processor from OutputProcessorFactory,
 * building a dotted path and a position index. IsLastInEventBatch walks the same member tree and
 * stops at the first processor or table check that reports true.
 */
#region Using Directives

using Agility.Common.Validation;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

#endregion Using Directives

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    public class ClassArrayOutputProcessor : OutputProcessor
    {
        public ClassArrayOutputProcessor()
        {
        }

        /// <summary>
        /// A mapped source sends the whole sub-member list to table processing and returns.
        /// Otherwise each sub-member is dispatched to a processor chosen by its own type and
        /// source, receiving its zero-based position as instanceIndex.
        /// </summary>
        public override void ProcessOutputMapping(Member member, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController dotNetController, int instanceIndex, string memberPath)
        {
            ArgumentValidator.ValidateForNotNull("member", member);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", dotNetController);

            // A member without sub-members produces no output at all.
            if (member.SubMember != null)
            {
                if (IsMapped(member.MemberSource))
                {
                    ProcessTableMappings(member.SubMember, member.Field, member.MemberSource, eventOutputData, clrCompOutputs, dotNetController);
                    return;
                }

                int index = 0;
                // Relies on SubMember really being a List<Member> at run time; the cast throws
                // InvalidCastException otherwise.
                foreach (Member subMember in (List<Member>)member.SubMember)
                {
                    OutputProcessor processor = OutputProcessorFactory.CreateOutputProcessor(subMember.MemberType, subMember.MemberSource, true);
                    // The path grows by this member's name, with a dot only when memberPath is
                    // non-empty, e.g. memberPath "Order" and name "Lines" give "Order.Lines",
                    // while an empty memberPath gives just "Lines".
                    processor.ProcessOutputMapping(subMember, eventOutputData, ref clrCompOutputs, dotNetController, index, memberPath + (String.IsNullOrEmpty(memberPath) ? String.Empty : ".") + member.Name);
                    index++;
                }
            }
        }

        /// <summary>
        /// Same flow as the member overload, but mapping is judged on ParamSource, and each
        /// top-level member starts a fresh path made of its own name only.
        /// </summary>
        public override void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController dotNetController, int instanceIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", dotNetController);

            if (parameter.Member != null)
            {
                if (IsMapped(parameter.ParamSource))
                {
                    // Only Member[0] is used here: its sub-members become the column list and its
                    // Field the table name, which ProcessTableMappings rejects when null or empty.
                    ProcessTableMappings(parameter.Member[0].SubMember, parameter.Member[0].Field, parameter.ParamSource, eventOutputData, clrCompOutputs, dotNetController);
                    return;
                }

                int index = 0;
                foreach (Member outputMember in (List<Member>)parameter.Member)
                {
                    OutputProcessor processor;

                    processor = OutputProcessorFactory.CreateOutputProcessor(outputMember.MemberType, outputMember.MemberSource, true);
                    processor.ProcessOutputMapping(outputMember, eventOutputData, ref clrCompOutputs, dotNetController, index, outputMember.Name);
                    index++;
                }
            }
        }

        /// <summary>
        /// For a mapped member only the first sub-member's Field is tested against the form. For an
        /// unmapped member each sub-member asks its own processor, and the loop returns at the
        /// first true.
        /// </summary>
        public override bool IsLastInEventBatch(Member member, Form form)
        {
            ArgumentValidator.ValidateForNotNull("member", member);

            if (member.SubMember != null)
            {
                if (IsMapped(member.MemberSource))
                {
                    // Needs at least one sub-member, since an empty SubMember list makes [0]
                    // throw.
                    if (IsMappedToTableOrTableColumn(member.SubMember[0].Field, form))
                    {
                        return true;
                    }
                }
                else
                {
                    foreach (Member outputMember in member.SubMember)
                    {
                        OutputProcessor processor;

                        processor = OutputProcessorFactory.CreateOutputProcessor(outputMember.MemberType,
                                                                                 outputMember.MemberSource, true);
                        if (processor.IsLastInEventBatch(outputMember, form))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the member overload, except that the table branch is taken when ParamSource is
        /// Custom rather than when IsMapped holds.
        /// </summary>
        public override bool IsLastInEventBatch(Parameter parameter, Form form)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            if (parameter.Member != null)
            {
                if (parameter.ParamSource == Core.Model.Enumerations.ParameterSource.Custom)
                {
                    if (IsMappedToTableOrTableColumn(parameter.Member[0].Field, form))
                    {
                        return true;
                    }
                }
                else
                {
                    foreach (Member outputMember in parameter.Member)
                    {
                        OutputProcessor processor;

                        processor = OutputProcessorFactory.CreateOutputProcessor(outputMember.MemberType,
                                                                                 outputMember.MemberSource, true);
                        if (processor.IsLastInEventBatch(outputMember, form))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Order matters: pick the field to fetch, read its value as a dataset, build the column
        /// map, convert rows using that map, then append the output. A null or empty tableName
        /// throws before the null check on members, and null members adds no output.
        /// </summary>
        private void ProcessTableMappings(MemberCollection members, string tableName, ParameterSource source, EventOutputData eventOutputData, object[] clrCompOutputs, DotNetController dotNetController)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("tableName", tableName);

            if (members != null)
            {
                // Either the table name or, when every member names a column, one of those column
                // names.
                string fieldNameToBeUsedForDataRetrieval = GetFieldNameToBeUsedForDataRetrieval(members, tableName);

                object tableContents = dotNetController.GetControlValueAsDataset(clrCompOutputs, fieldNameToBeUsedForDataRetrieval);

                //build list of data task to extract
                Hashtable columnNameHashtable = RetrieveColumnMappingInfo(members);

                // build up resulting collection to hold all the observations
                object buildReturnArray = BuildReturnArray(tableContents, columnNameHashtable, dotNetController);

                AddEventOutput(tableName, buildReturnArray, source, eventOutputData, columnNameHashtable);
            }
        }

        /// <summary>
        /// Uses tableName unless every member has a Field, in which case the last non-empty Field
        /// is fetched instead. For example, Fields "A" and "B" fetch "B", while Fields "A" and ""
        /// fetch tableName.
        /// </summary>
        private string GetFieldNameToBeUsedForDataRetrieval(MemberCollection members, string tableName)
        {
            string fieldName = tableName;
            
            if (ShouldRetrieveDataUsingColumnName(members))
            {
                fieldName = ColumnNameToUseForDataRetrieval(members);
            }

            return fieldName;
        }

        /// <summary>
        /// True only when no member's Field is null or empty; the loop keeps scanning after a miss,
        /// but the result cannot flip back. An empty collection yields true.
        /// </summary>
        private bool ShouldRetrieveDataUsingColumnName(MemberCollection members)
        {
            bool retrieveDataUsingColumnName = true;

            foreach (var member in members)
            {
                if (String.IsNullOrEmpty(member.Field))
                {
                    retrieveDataUsingColumnName = false;
                }
            }

            return retrieveDataUsingColumnName;
        }

        /// <summary>
        /// Returns the last non-empty Field in enumeration order, or null when every Field is
        /// empty.
        /// </summary>
        private string ColumnNameToUseForDataRetrieval(MemberCollection members)
        {
            string columnName = null;

            foreach (var member in members)
            {
                if (!String.IsNullOrEmpty(member.Field))
                {
                    columnName = member.Field;
                }
            }

            return columnName;
        }

        /// <summary>
        /// Members with sub-members are expanded per array element, and plain members with a Field
        /// map that Field to their Name. Members with neither add nothing. When two members name
        /// the same column, the path written last wins.
        /// </summary>
        private Hashtable RetrieveColumnMappingInfo(MemberCollection members)
        {
            Hashtable hashtable = new Hashtable();

            foreach (Member member in members)
            {
                // The cast to ICollection supplies Count, so an empty sub-member list falls
                // through to the plain Field case.
                if (member.SubMember != null && ((ICollection)member.SubMember).Count > 0)
                {
                    ProcessActivityInstances(member, hashtable);
                }
                else if (!String.IsNullOrEmpty(member.Field))
                {
                    string columnName = member.Field;
                    string memberName = member.Name;

                    hashtable[columnName] = memberName;
                }
            }

            return hashtable;
        }

        /// <summary>
        /// Only simple and complex array types are expanded; a member of any other type with
        /// sub-members adds no entries.
        /// </summary>
        private void ProcessActivityInstances(Member subMember, Hashtable hashtable)
        {
            if (ParameterTypeEvaluator.IsSimpleArrayType(subMember.MemberType))
            {
                ProcessActivitySimpleTypeInstances(subMember, hashtable);
            }
            else if (ParameterTypeEvaluator.IsComplexArrayType(subMember.MemberType))
            {
                ProcessActivityClassInstances(subMember, hashtable);
            }
        }

        /// <summary>
        /// Each element's Field maps to name[index] with a zero-based index. For example, member
        /// "Codes" with two elements yields "Codes[0]" and "Codes[1]".
        /// </summary>
        private void ProcessActivitySimpleTypeInstances(Member member, Hashtable hashtable)
        {
            int index = 0;
            string memberName = member.Name;

            foreach (Member subMember in member.SubMember)
            {
                string columnName = subMember.Field;

                string dataString = string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", memberName, index);

                hashtable[columnName] = dataString;

                index++;
            }
        }

        /// <summary>
        /// Sub-member fields of each instance map to TypeName[index].SubName, with index starting
        /// at 1, unlike the zero-based simple-type case. For example, MemberType "Ns.Activity[]"
        /// becomes "Activity", so field "Qty" in the second instance maps to "Activity[2].Qty".
        /// </summary>
        private void ProcessActivityClassInstances(Member member, Hashtable hashtable)
        {
            int index = 1;

            // TrimEnd strips every trailing '[' or ']' character, so any run of brackets at the
            // end is removed; the split then keeps only the text after the last dot.
            string memberName = member.MemberType.TrimEnd(new [] {'[',']'});
            char[] delimiter = new char[] { '.' };
            if (memberName.IndexOf(delimiter[0]) > -1)
            {
                string[] strSplits = memberName.Split(delimiter);

                memberName = strSplits[strSplits.Length - 1];
            }

            foreach (Member activityInstanceMember in member.SubMember)
            {
                foreach (Member subMember in activityInstanceMember.SubMember)
                {
                    // Sub-members without a Field are skipped, but the index still advances once
                    // per instance, keeping positions aligned with instance order.
                    if (!String.IsNullOrEmpty(subMember.Field))
                    {
                        string columnName = subMember.Field;
                        string dataString = string.Format(CultureInfo.InvariantCulture, "{0}[{1}].{2}", memberName, index, subMember.Name);

                        hashtable[columnName] = dataString;
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Builds one object[] per row of the first table, each with one slot per map entry in the
        /// Hashtable's enumeration order. A slot stays null when no column is accepted for it, and
        /// a null dataset returns null.
        /// </summary>
        private object[] BuildReturnArray(object dataToReturn, Hashtable columnNames, DotNetController dotNetController)
        {
            // The cast runs before the null check: a null input casts to null, but an object that
            // is not a DataSet throws InvalidCastException.
            DataSet data = (DataSet)dataToReturn;
            object[] tempResult = null;
            if (dataToReturn != null)
            {
                // A dataset with no tables makes Tables[0] throw; an empty first table gives an
                // empty array.
                tempResult = new object[data.Tables[0].Rows.Count];
                int index = 0;
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    int currentIndex = 0;
                    object[] outputRow = new object[columnNames.Count];
                    // Hashtable order is not defined, but AddEventOutput enumerates the same
                    // unmodified Hashtable, so row slots and ColumnNames line up.
                    foreach (DictionaryEntry columnNameEntry in columnNames)
                    {
                        string comparativeColumnName = columnNameEntry.Value.ToString();
                        
                        foreach (DataColumn dataColumn in data.Tables[0].Columns)
                        {
                            object result = null;
                            // The controller receives the mapped member path, the column name and
                            // the cell value; a true result means result holds this slot's value.
                            if (dotNetController.GetColumnData(comparativeColumnName, dataColumn.ColumnName, row.ItemArray[dataColumn.Ordinal], ref result))
                            {
                                outputRow[currentIndex] = result;
                                // Stops at the first accepting column, so later columns cannot
                                // overwrite the slot.
                                break;                                
                            }
                        }

                        currentIndex++;
                    }

                    tempResult[index] = outputRow;
                    index++;
                }
            }

            return tempResult;
        }

        /// <summary>
        /// Column names come from the map's keys, the data column names, each passed through
        /// GetColumnName, in the same order as the row slots.
        /// </summary>
        private void AddEventOutput(string outputName, object outputData, ParameterSource destination, EventOutputData eventOutputData, Hashtable requiredColumns)
        {
            EventOutput output = new EventOutput();
            output.Destination = outputName;
            output.OutputData = outputData;
            output.DestinationType = destination;
            List<string> columnNames = new List<string>();
            foreach (DictionaryEntry column in requiredColumns)
            {
                String columnName = GetColumnName(column.Key.ToString());
                columnNames.Add(columnName);
            }

            // EventOutputs must be a List<EventOutput> at run time for the cast on the next line
            // to succeed.
            output.ColumnNames = columnNames;

            ((List<EventOutput>)eventOutputData.EventOutputs).Add(output);
        }
    }
}
