/*
 * Turns a simple-typed array output into form event outputs in one of two ways. When the array's
 * own source is mapped, the whole array is read as a data set, and each row's first column becomes
 * a one-element row sent to one destination. Otherwise each listed member is treated as one
 * element: member N receives the Nth item of the collection read for that member's field.
 * IsLastInEventBatch follows the same split. It checks either the array's own field or the fields
 * of its mapped members for a table or table-column mapping.
 */
using System.Collections.Generic;
using System.Data;

using Agility.Common.Validation;

using DalsaTix.Core;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Scripting.DotNetAssembly;

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    public class SimpleArrayOutputProcessor : OutputProcessor
    {
        public SimpleArrayOutputProcessor()
            : base()
        {
        }

        public override void ProcessOutputMapping(Member member, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath)
        {
            ArgumentValidator.ValidateForNotNull("member", member);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            // The instance index and member path are ignored. Element positions come only from
            // each member's order in the member collection.
            ProcessEventOutputforSimpleArrays(member.MemberSource, member.Field, member.SubMember, ref clrCompOutputs, aw, eventOutputData);
        }

        public override void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            ProcessEventOutputforSimpleArrays(parameter.ParamSource, parameter.Field, parameter.Member, ref clrCompOutputs, aw, eventOutputData);
        }

        /// <summary>
        /// The answer is decided by the same mapped-versus-members split used when the outputs are
        /// produced.
        /// </summary>
        public override bool IsLastInEventBatch(Member member, Form form)
        {
            ArgumentValidator.ValidateForNotNull("member", member);

            return ProcessEventOutputforSimpleArrays(member.MemberSource, member.Field, member.SubMember, form);
        }

        public override bool IsLastInEventBatch(Parameter parameter, Form form)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            return ProcessEventOutputforSimpleArrays(parameter.ParamSource, parameter.Field, parameter.Member, form);
        }

        private void ProcessEventOutputforSimpleArrays(ParameterSource source, string field, MemberCollection members, ref object[] clrCompOutputs, DotNetController aw, EventOutputData eventOutputData)
        {
            // A mapped array source takes priority. In that case the members are not looked at,
            // even when there are some.
            if (IsMapped(source) == true)
            {
                EventOutput evtOutput = new EventOutput();

                evtOutput.DestinationType = source;
                evtOutput.Destination = field;
                // The column name is worked out from the field text alone, before any value is
                // read.
                evtOutput.ColumnNames = ExtractColumnName(field);

                // The value is checked for null before the data set conversion. A null array still
                // adds an output, with column names but no data.
                if (aw.GetControlValue(ref clrCompOutputs, field) != null)
                {
                    object dataToReturn = aw.GetControlValueAsDataset(clrCompOutputs, field);
                    object value = BuildReturnArray(dataToReturn);

                    evtOutput.OutputData = value;
                }
                eventOutputData.EventOutputs.Add(evtOutput);
            }

            else if (members != null)
            {
                // The position in the collection is the position of the element in the array, so
                // reordering the members changes which element each destination receives.
                int memberIndex = 0;
                foreach (Member member in members)
                {
                    ProcessEventOutputforInstance(member, clrCompOutputs, aw, eventOutputData, memberIndex);
                    memberIndex++;
                }
            }
        }

        private List<string> ExtractColumnName(string mappedField)
        {
            List<string> colNames = new List<string>();

            // A dot at index 2 or later counts as a qualified name. For example, "T1.Amount" goes
            // to GetColumnName, while "A.B" (dot at index 1) or a name with no dot falls back to
            // "Value".
            if (mappedField.IndexOf(".", System.StringComparison.OrdinalIgnoreCase) > 1)
            {
                colNames.Add(GetColumnName(mappedField));
            }
            else
            {
                colNames.Add("Value");
            }
            return colNames;
        }

        private static object[] BuildReturnArray(object dataToReturn)
        {
            // The cast requires the controller to return a DataSet, and at least one table must
            // exist. Only the first table and the first column of each row are used.
            DataSet ds = (DataSet)dataToReturn;

            object[] complexArrayForReturn = new object[ds.Tables[0].Rows.Count];
            int index = 0;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Each row is wrapped in its own one-element array. For example, three rows with
                // values 5, 7 and 9 become { {5}, {7}, {9} }.
                object[] temp = new object[] { row.ItemArray[0] };
                complexArrayForReturn[index] = temp;
                index++;
            }
            return complexArrayForReturn;
        }

        /// <summary>
        /// Members whose source is not mapped are skipped without adding an output.
        /// </summary>
        private void ProcessEventOutputforInstance(Member member, object[] clrCompOutputs, DotNetController aw, EventOutputData eventOutputData, int memberIndex)
        {
            if (IsMapped(member.MemberSource) == true)
            {
                EventOutput evtOutput = new EventOutput();

                evtOutput.DestinationType = member.MemberSource;
                evtOutput.Destination = member.Field;

                // The whole collection is read again for each member and only the element at
                // memberIndex is used.
                DotNetGenericCollection generalCollection = new DotNetGenericCollection(aw.GetControlValue(ref clrCompOutputs, member.Field));
                // An index past the end of the collection leaves OutputData unset, but the output
                // is still added.
                if (generalCollection != null && memberIndex < generalCollection.Count)
                {
                    evtOutput.OutputData = generalCollection[memberIndex];
                }
                eventOutputData.EventOutputs.Add(evtOutput);
            }
        }

        private bool ProcessEventOutputforSimpleArrays(ParameterSource source, string field, MemberCollection members, Form form)
        {
            if (IsMapped(source) == true)
            {
                if (IsMappedToTableOrTableColumn(field, form) == true)
                {
                    return true;
                }
            }

            else if (members != null)
            {
                foreach (Member member in members)
                {
                    // A member counts only when it is mapped and its field is bound to a table or
                    // a table column. The first such member ends the search.
                    if (IsMapped(member.MemberSource) == true && IsMappedToTableOrTableColumn(member.Field, form) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
