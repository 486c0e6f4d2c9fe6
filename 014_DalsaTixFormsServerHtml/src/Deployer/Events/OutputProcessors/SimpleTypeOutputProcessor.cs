/*
 * Turns a simple-typed member or parameter value into a single form event output, and only when
 * its source is mapped. Outside a class array, the value read for the field is used as it is.
 * Inside a class array, the value is read with the controller's extra flag set. If that value
 * turns out to be a class-array type, the element for the instance index, name and path is taken
 * from it. IsLastInEventBatch returns whether the field is mapped to a table or a table column.
 */
using Agility.Common.Validation;

using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    public class SimpleTypeOutputProcessor : OutputProcessor
    {
        /// <summary>
        /// Chooses between the indexed lookup used for class-array elements and the direct read.
        /// </summary>
        private bool createdInsideClassArray;

        public SimpleTypeOutputProcessor(bool createdInsideClassArray)
        {
            this.createdInsideClassArray = createdInsideClassArray;
        }

        public override void ProcessOutputMapping(Member member, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath)
        {
            ArgumentValidator.ValidateForNotNull("member", member);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            // Unlike the enumeration processor, the member's name is not added to the path here.
            // The name travels as its own argument, and the caller's path is passed unchanged.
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
                                                memberPath);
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

        public override void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            // With no enclosing class, the parameter's indexed lookup uses an empty path.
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

            // Only the field's binding is checked. The source and any sub-members play no part.
            return IsMappedToTableOrTableColumn(member.Field, form);
        }

        public override bool IsLastInEventBatch(Parameter parameter, Form form)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            return IsMappedToTableOrTableColumn(parameter.Field, form);
        }

        private void ProcessEventOutputWithIndex(ParameterSource source,
                                                string field,
                                                string name,
                                                ref object[] clrCompOutputs,
                                                DotNetController aw,
                                                EventOutputData eventOutputData,
                                                int memberIndex,
                                                bool selectItem,
                                                string memberPath)
        {
            // An unmapped source adds no output at all, so the form receives nothing for this
            // member.
            if (IsMapped(source) == true)
            {
                EventOutput evtOutput = new EventOutput();

                evtOutput.DestinationType = source;
                evtOutput.Destination = field;
                evtOutput.SelectionMode = GetSelectionMode(selectItem);

                // This read passes true as a third argument, which differs from the direct read in
                // ProcessEventOutput.
                object value = aw.GetControlValue(ref clrCompOutputs, field, true);
                if (value != null)
                {
                    // The type test uses the runtime type's full name, so a value that is itself a
                    // class array is narrowed to one instance. Any other value is stored whole.
                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(value.GetType())) == true)
                    {
                        evtOutput.OutputData = aw.GetClassArrayValue(value, memberIndex, name, memberPath);
                    }
                    else
                    {
                        evtOutput.OutputData = value;
                    }
                }

                // The output is added even when the read value is null, in which case it carries
                // no data.
                eventOutputData.EventOutputs.Add(evtOutput);
            }
        }

        private void ProcessEventOutput(ParameterSource source,
                                        string field,
                                        ref object[] clrCompOutputs,
                                        EventOutputData eventOutputData,
                                        DotNetController aw,
                                        bool selectItem)
        {
            // The same mapped-source gate applies here, so the direct path also adds nothing when
            // the source is unmapped.
            if (IsMapped(source) == true)
            {
                EventOutput evtOutput = new EventOutput();
                evtOutput.DestinationType = source;
                evtOutput.Destination = field;
                evtOutput.SelectionMode = GetSelectionMode(selectItem);

                object value = aw.GetControlValue(ref clrCompOutputs, field);
                if (value != null)
                {
                    evtOutput.OutputData = value;
                }

                eventOutputData.EventOutputs.Add(evtOutput);
            }
        }
    }
}
