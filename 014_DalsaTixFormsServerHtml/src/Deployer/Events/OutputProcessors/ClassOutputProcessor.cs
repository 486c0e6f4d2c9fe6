/*
 * Turns the outputs of a class-typed member or parameter into form event outputs by handing each
 * of its sub-members to the output processor that fits that sub-member's type and source. If the
 * class itself is bound inline, one output for the whole class field is added before its members
 * are handled. The same recursive dispatch through OutputProcessorFactory answers
 * IsLastInEventBatch, which is true as soon as any nested member reports true. The
 * createdInsideClassArray flag is handed unchanged to every child processor, and it decides
 * whether the dotted member path grows as the walk goes deeper.
 */
using Agility.Common.Validation;

using DalsaTix.Core;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    public class ClassOutputProcessor : OutputProcessor
    {
        /// <summary>
        /// Fixed at construction and passed to every child processor this instance creates, so a
        /// whole nested class tree shares one setting.
        /// </summary>
        private bool createdInsideClassArray;

        public ClassOutputProcessor(bool createdInsideClassArray)
            : base()
        {
            ArgumentValidator.ValidateForNotNull("createdInsideClassArray", createdInsideClassArray);
            this.createdInsideClassArray = createdInsideClassArray;
        }

        public override void ProcessOutputMapping(Member member, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath)
        {
            ArgumentValidator.ValidateForNotNull("member", member);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            // The member path from the caller is carried into the recursion so that nested members
            // inside a class array can still find their own value.
            ProcessClassOutputs(member.SubMember, member.MemberSource, member.Field, eventOutputData, ref clrCompOutputs, aw, instanceIndex, memberPath);
        }

        public override void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);

            // A parameter starts the walk with an empty path. Because the path only grows when it
            // is already non-empty, members reached from a parameter keep an empty path at this
            // level.
            ProcessClassOutputs(parameter.Member, parameter.ParamSource, parameter.Field, eventOutputData, ref clrCompOutputs, aw, instanceIndex, string.Empty);
        }

        public override bool IsLastInEventBatch(Member member, Form form)
        {
            ArgumentValidator.ValidateForNotNull("member", member);

            // The class holds no table mapping of its own, so the answer comes only from its
            // sub-members.
            if (ProcessClassOutputs(member.SubMember, form) == true)
            {
                return true;
            }

            return false;
        }

        public override bool IsLastInEventBatch(Parameter parameter, Form form)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            if (ProcessClassOutputs(parameter.Member, form) == true)
            {
                return true;
            }

            return false;
        }

        private void ProcessClassOutputs(MemberCollection members, ParameterSource source, string field, EventOutputData eventOutputData, ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath)
        {
            // An inline-bound class gets its own output for the class field. Its members are still
            // processed afterwards, so both kinds of output can appear.
            if (source == DalsaTix.Core.Model.Enumerations.ParameterSource.Inline)
            {
                ProcessInLineScriptEventOutput(field, ref clrCompOutputs, eventOutputData, aw);
            }

            if (members != null)
            {
                foreach (Member member in members)
                {
                    // The factory returns null when no type check matches the member's type, so
                    // every member type is expected to be one the factory knows.
                    OutputProcessor outputProcessor = OutputProcessorFactory.CreateOutputProcessor(member.MemberType, member.MemberSource, createdInsideClassArray);
                    string recursiveMemberPath = memberPath;
                    // The path is extended only inside a class array and only when a path already
                    // exists. For example, "Order" with member "Customer" becomes
                    // "Order.Customer", while an empty path stays empty.
                    if (!string.IsNullOrEmpty(memberPath) && createdInsideClassArray == true)
                    {
                        recursiveMemberPath = memberPath + "." + member.Name;
                    }
                    outputProcessor.ProcessOutputMapping(member, eventOutputData, ref clrCompOutputs, aw, instanceIndex, recursiveMemberPath);
                }
            }
        }

        private bool ProcessClassOutputs(MemberCollection members, Form form)
        {
            if (members != null)
            {
                foreach (Member member in members)
                {
                    OutputProcessor outputProcessor = OutputProcessorFactory.CreateOutputProcessor(member.MemberType, member.MemberSource, createdInsideClassArray);

                    // The loop stops at the first member that reports true, so later members are
                    // not checked.
                    if (outputProcessor.IsLastInEventBatch(member, form) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The selection mode is always taken as not selecting an item. The output is added even
        /// when the control value is null, in which case it carries no data.
        /// </summary>
        private void ProcessInLineScriptEventOutput(string field, ref object[] clrCompOutputs, EventOutputData eventOutputData, DotNetController aw)
        {
            EventOutput evtOutput = new EventOutput();

            evtOutput.DestinationType = DalsaTix.Core.Model.Enumerations.ParameterSource.Inline;
            evtOutput.Destination = field;
            evtOutput.SelectionMode = GetSelectionMode(false);

            object value = aw.GetControlValue(ref clrCompOutputs, field);
            if (value != null)
            {
                evtOutput.OutputData = value;
            }
            eventOutputData.EventOutputs.Add(evtOutput);
        }
    }
}
