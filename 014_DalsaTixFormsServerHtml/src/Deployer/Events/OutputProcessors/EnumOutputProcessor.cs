/*
 * Turns the value of an enumeration-typed member or parameter into a form event output whose data
 * is the value's string form. Outside a class array, the value read for the mapped field is
 * converted to a string directly. Inside a class array, the controller picks the value for the
 * current instance index and member path first. Neither path checks whether the source is mapped,
 * so an output is always added. IsLastInEventBatch depends only on whether the field is mapped to
 * a table or a table column.
 */
using Agility.Common.Validation;

using DalsaTix.Core;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    public class EnumOutputProcessor : OutputProcessor
    {
        /// <summary>
        /// Chooses between reading one instance out of a class array and reading the field's value
        /// directly.
        /// </summary>
        private bool createdInsideClassArray;

        public EnumOutputProcessor(bool createdInsideClassArray)
        {
            this.createdInsideClassArray = createdInsideClassArray;
        }

        public override void ProcessOutputMapping(Member member, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath)
        {
            ArgumentValidator.ValidateForNotNull("member", member);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            // Inside a class array, the member's own name is appended to the path. For example,
            // path "Order.Customer" and name "Status" give "Order.Customer.Status", and an empty
            // path gives just "Status".
            if (createdInsideClassArray == true)
            {
                ProcessEventOutputWithIndex(member.MemberSource,
                                                member.Field,
                                                member.Name,
                                                ref clrCompOutputs,
                                                aw,
                                                eventOutputData,
                                                instanceIndex,
                                                member.Selection,
                                                memberPath + (string.IsNullOrEmpty(memberPath) ? string.Empty : ".") + member.Name);
            }
            else
            {
                ProcessEventOutput(member.MemberSource,
                                    member.Field,
                                    ref clrCompOutputs,
                                    eventOutputData,
                                    aw,
                                    member.Selection);
            }
        }

        /// <summary>
        /// The parameter overload has no enclosing path, so the indexed lookup gets an empty path
        /// and relies on the name and instance index.
        /// </summary>
        public override void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            if (createdInsideClassArray == true)
            {
                ProcessEventOutputWithIndex(parameter.ParamSource,
                                            parameter.Field,
                                            parameter.Name,
                                            ref clrCompOutputs,
                                            aw,
                                            eventOutputData,
                                            instanceIndex,
                                            parameter.Selection,
                                            string.Empty);
            }
            else
            {
                ProcessEventOutput(parameter.ParamSource,
                                     parameter.Field,
                                     ref clrCompOutputs,
                                     eventOutputData,
                                     aw,
                                     parameter.Selection);
            }
        }

        public override bool IsLastInEventBatch(Member member, Form form)
        {
            ArgumentValidator.ValidateForNotNull("member", member);

            // Only the mapped field decides the answer. The source is not consulted here.
            if (IsMappedToTableOrTableColumn(member.Field, form) == true)
            {
                return true;
            }

            return false;
        }

        public override bool IsLastInEventBatch(Parameter parameter, Form form)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            if (IsMappedToTableOrTableColumn(parameter.Field, form) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The memberIndex value is the instance index of the class array element being filled, and
        /// it is passed unchanged to the controller's lookup.
        /// </summary>
        private void ProcessEventOutputWithIndex(ParameterSource source, string field, string name, ref object[] clrCompOutputs, DotNetController aw, EventOutputData eventOutputData, int memberIndex, bool selectItem, string memberPath)
        {
            EventOutput evtOutput = new EventOutput();

            evtOutput.DestinationType = source;
            evtOutput.Destination = field;
            evtOutput.SelectionMode = GetSelectionMode(selectItem);

            // The value read for the field is handed to GetClassArrayValue, which picks out the
            // piece for this instance.
            object value = aw.GetControlValue(ref clrCompOutputs, field);
            if (value != null)
            {
                // The instance value is turned into a string so the form receives the
                // enumeration's name rather than the object; a null instance value leaves the
                // output with no data.
                evtOutput.OutputData = aw.GetClassArrayValue(value, memberIndex, name, memberPath)?.ToString();
            }

            eventOutputData.EventOutputs.Add(evtOutput);
        }

        /// <summary>
        /// The output is added whether or not a value was found. A null control value leaves
        /// OutputData unset instead of storing a string.
        /// </summary>
        private void ProcessEventOutput(ParameterSource source, string field, ref object[] clrCompOutputs, EventOutputData eventOutputData, DotNetController aw, bool selectItem)
        {
            EventOutput evtOutput = new EventOutput();

            evtOutput.DestinationType = source;
            evtOutput.Destination = field;
            evtOutput.SelectionMode = GetSelectionMode(selectItem);

            object value = aw.GetControlValue(ref clrCompOutputs, field);
            if (value != null)
            {
                // ToString gives the enumeration's name in place of the boxed value.
                evtOutput.OutputData = value.ToString();
            }

            eventOutputData.EventOutputs.Add(evtOutput);
        }
    }
}
