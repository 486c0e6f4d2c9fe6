/*
 * Converts skin data from an older format into the newer skin model during an upgrade.
 * UpdateSkinEntityXml rewrites element names in the raw skin XML with plain text replacement.
 * GetUpdatedPropertyData deserializes skin XML into the older Singularity.Spp skin type, then
 * deserializes that skin's PropertyData string as a second XML document into the older
 * SPPBusinessProcess property-data type. It then copies the result field by field into the new
 * SkinPropertyDataEntity. GetDurationEntity converts the main duration and each RAG threshold, and
 * GetTriggerEntity builds one new trigger per old escalation entry. The public methods keep no
 * shared state between calls.
 */
using System;
using System.Text.RegularExpressions;
using DalsaTix.Core.Model.Skins;
using SPPBusinessProcess;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Milestones;
using Singularity.Spp;
using SkinPropertyDataEntity = DalsaTix.Core.Model.Skins.SkinPropertyDataEntity;

namespace DalsaTix.Core.Upgrade
{
    public class ProcessSkinHelper
    {
        /// <summary>
        /// Update the Skins Entity xml to confirm to the new standards for upgrade to 7.1
        /// </summary>
        public string UpdateSkinEntityXml(string skinXml)
        {
            // A null or empty input skips all rewriting and is returned as it is.
            if (!string.IsNullOrEmpty(skinXml))
            {
                //Replace Node SkinEntity to Skin
                skinXml = skinXml.Replace("<SkinEntity", "<Skin");
                // Replace is an ordinal text substitution over the whole string, not an XML-aware
                // rename. It matches any tag whose name begins with the old name, so
                // "<SkinEntity>" becomes "<Skin>" and the self-closing "<SkinEntity/>" becomes
                // "<Skin/>".
                skinXml = skinXml.Replace("</SkinEntity", "</Skin");

                //Replace Node SkinID to SkinId
                skinXml = skinXml.Replace("<SkinID", "<SkinId");
                skinXml = skinXml.Replace("</SkinID", "</SkinId");

                //Replace Node ResourceID to ResourceId
                skinXml = skinXml.Replace("<ResourceID", "<ResourceId");
                skinXml = skinXml.Replace("</ResourceID", "</ResourceId");

                //Replace Node CategoryID to CategoryId
                skinXml = skinXml.Replace("<CategoryID", "<CategoryId");
                skinXml = skinXml.Replace("</CategoryID", "</CategoryId");

                // Runs on the markup after the renames, so every "==" inside a tag is reduced
                // to a single "=", while element values are left as they are.
                skinXml = Regex.Replace(skinXml, "<[^>]*>", m => m.Value.Replace("==", "="));
            }
            return skinXml;
        }

        public SkinPropertyDataEntity GetUpdatedPropertyData(string skinXml)
        {
            // The skin XML is read as the older skin type, whose PropertyData holds another
            // serialized XML document rather than structured data.
            Singularity.Spp.SkinEntity oldSkinEntity = (Singularity.Spp.SkinEntity)XmlConverter.ConvertFromXml(skinXml, typeof(Singularity.Spp.SkinEntity));

            // Stays null when the old skin has no property data, so callers must be ready to
            // receive null.
            SkinPropertyDataEntity newSkinData = null;
            if (!string.IsNullOrEmpty(oldSkinEntity.PropertyData))
            {
                newSkinData = GetPropertyDataEntity(oldSkinEntity.PropertyData);
            }
            return newSkinData;
        }

        /// <summary>
        /// Gets the equivalent Skin Property Data Entity for the Old Entity
        /// </summary>
        /// <param name="oldPropertyData"></param>
        private SkinPropertyDataEntity GetPropertyDataEntity(string oldPropertyData)
        {
            // Both the old and the new type are named SkinPropertyDataEntity. The old one is fully
            // qualified here, while the bare name resolves to the new model type through the using
            // alias.
            SPPBusinessProcess.SkinPropertyDataEntity oldData = (SPPBusinessProcess.SkinPropertyDataEntity)XmlConverter.ConvertFromXml(oldPropertyData, typeof(SPPBusinessProcess.SkinPropertyDataEntity));

            SkinPropertyDataEntity newData = new SkinPropertyDataEntity();
            // These modified flags and ExpectedCost are copied unconditionally, even when the
            // matching sub-entities below are null.
            newData.DurationEntityModified = oldData.DurationEntityModified;
            newData.BpEscalationEntityModified = oldData.BpEscalationEntityModified;
            newData.ExpectedCostModified = oldData.ExpectedCostModified;
            newData.RagSettingModified = oldData.RagSettingModified;
            newData.ProcessOwnerModified = oldData.ProcessOwnerModified;
            newData.ExpectedCost = oldData.ExpectedCost;

            if (oldData.DurationEntity != null)
            {
                newData.DurationEntity = GetDurationEntity(oldData.DurationEntity);
            }

            if (oldData.BusinessProcessEscalationEntity != null)
            {
                // The collection is created only when the old list exists. Each old escalation
                // yields exactly one trigger, added in the same order.
                newData.BusinessProcessEscalationEntity = new TriggerCollection();
                foreach (BusinessProcessEscalationEntity escalationEntity in oldData.BusinessProcessEscalationEntity)
                {
                    Trigger trigger = GetTriggerEntity(escalationEntity);
                    newData.BusinessProcessEscalationEntity.Add(trigger);
                }
            }

            if (oldData.ProcessOwner != null)
            {
                // No new ProcessOwner is created here, so these three values are written into the
                // instance the new entity already holds.
                newData.ProcessOwner.ID = oldData.ProcessOwner.ID;
                newData.ProcessOwner.Name = oldData.ProcessOwner.Name;
                newData.ProcessOwner.Type = oldData.ProcessOwner.Type;
            }

            if (oldData.RAG != null)
            {
                // RAG thresholds that are null in the old data stay unset on the new RAG entity.
                // Each threshold present is converted on its own through GetDurationEntity.
                newData.RAG = new DalsaTix.Core.Model.Skins.RAGEntity();
                if (oldData.RAG.SLAStatus2Threshold != null)
                {
                    newData.RAG.SLAStatus2Threshold = GetDurationEntity(oldData.RAG.SLAStatus2Threshold);
                }

                if (oldData.RAG.SLAStatus3Threshold != null)
                {
                    newData.RAG.SLAStatus3Threshold = GetDurationEntity(oldData.RAG.SLAStatus3Threshold);
                }

                if (oldData.RAG.SLAStatus4Threshold != null)
                {
                    newData.RAG.SLAStatus4Threshold = GetDurationEntity(oldData.RAG.SLAStatus4Threshold);
                }

                if (oldData.RAG.SLAStatus5Threshold != null)
                {
                    newData.RAG.SLAStatus5Threshold = GetDurationEntity(oldData.RAG.SLAStatus5Threshold);
                }
            }

            return newData;
        }

        private Trigger GetTriggerEntity(BusinessProcessEscalationEntity escalationEntity)
        {
            Trigger trigger = new Trigger();
            // Without a Ref, the trigger gets no Identity, ExceptionMap or AlertTaskDetails. Only
            // the Tolerance and TriggerType set below are filled.
            if (escalationEntity.Ref != null)
            {
                trigger.Identity = new TriggerIdentity();

                //Basic trigger data
                trigger.Identity.Id = escalationEntity.Ref.ID;
                trigger.TimeInSeconds = escalationEntity.Ref.TimeInSeconds;

                if (escalationEntity.Ref.ExceptionMap != null)
                {
                    trigger.ExceptionMap = new ProcessIdentity();
                    // Only the ID and Name of the exception process are carried over into the new
                    // process identity.
                    trigger.ExceptionMap.Id = escalationEntity.Ref.ExceptionMap.ID;
                    trigger.ExceptionMap.Name = escalationEntity.Ref.ExceptionMap.Name;
                }

                if (escalationEntity.Ref.AlertTaskDetails != null)
                {
                    trigger.AlertTaskDetails = new AlertTaskDetails();
                    // The old alert details use lowercase member names. Each one maps one-to-one
                    // onto the matching PascalCase property of the new AlertTaskDetails.
                    trigger.AlertTaskDetails.AssociatedFile = escalationEntity.Ref.AlertTaskDetails.associatedfile;
                    trigger.AlertTaskDetails.Description = escalationEntity.Ref.AlertTaskDetails.description;
                    trigger.AlertTaskDetails.DescriptionVarId = escalationEntity.Ref.AlertTaskDetails.descriptionvarid;
                    trigger.AlertTaskDetails.DueDateInSeconds = escalationEntity.Ref.AlertTaskDetails.duedateinseconds;
                    trigger.AlertTaskDetails.DueDateVarId = escalationEntity.Ref.AlertTaskDetails.duedatevarid;
                    trigger.AlertTaskDetails.Milestone = escalationEntity.Ref.AlertTaskDetails.milestone;
                    trigger.AlertTaskDetails.Priority = escalationEntity.Ref.AlertTaskDetails.priority;
                    trigger.AlertTaskDetails.PriorityVarId = escalationEntity.Ref.AlertTaskDetails.priorityvarid;
                    trigger.AlertTaskDetails.ResourceId = escalationEntity.Ref.AlertTaskDetails.resourceid;
                    trigger.AlertTaskDetails.ResourceType = escalationEntity.Ref.AlertTaskDetails.resourcetype;
                    trigger.AlertTaskDetails.ResourceVarId = escalationEntity.Ref.AlertTaskDetails.resourcevarid;
                    trigger.AlertTaskDetails.TaskName = escalationEntity.Ref.AlertTaskDetails.taskname;
                    trigger.AlertTaskDetails.TaskNameVarId = escalationEntity.Ref.AlertTaskDetails.tasknamevarid;
                }
            }

            trigger.Tolerance = escalationEntity.Tolerance;
            // The type is mapped by numeric value, not by name. For example, an old type whose
            // underlying value is 2 becomes whichever TriggerType member has the value 2.
            trigger.TriggerType = (TriggerType)(int)escalationEntity.Type;

            return trigger;
        }

        private Duration GetDurationEntity(DurationEntity oldDuration)
        {
            Duration newDuration = new Duration();
            //Static Duration
            newDuration.Days = oldDuration.Days;
            newDuration.Hours = oldDuration.Hours;
            // Old and new member names differ here: Mins maps to Minutes, Secs to Seconds, and
            // ShowSecs to ShowSeconds.
            newDuration.Minutes = oldDuration.Mins;
            newDuration.Seconds = oldDuration.Secs;
            newDuration.UseNegative = oldDuration.UseNegative;
            newDuration.Negative = oldDuration.Negative;
            newDuration.ShowSeconds = oldDuration.ShowSecs;

            //Dynamic duration
            if (oldDuration.DynamicVariable != null)
            {
                // A dynamic duration keeps only these four identifying values. The old OwnerID
                // maps to OwnerId.
                newDuration.DynamicVariable = new VariableIdentity();
                newDuration.DynamicVariable.DisplayName = oldDuration.DynamicVariable.DisplayName;
                newDuration.DynamicVariable.Name = oldDuration.DynamicVariable.Name;
                newDuration.DynamicVariable.OwnerId = oldDuration.DynamicVariable.OwnerID;
                newDuration.DynamicVariable.Version = oldDuration.DynamicVariable.Version;
            }

            //Milestone duration
            if (oldDuration.Milestone != null)
            {
                newDuration.Milestone = new MilestoneSummary();
                newDuration.Milestone.DisplayName = oldDuration.Milestone.DisplayName;
                newDuration.Milestone.Scope = oldDuration.Milestone.Scope;
                // The new milestone identity is built from the old milestone Name alone, and no
                // other identity fields are set.
                newDuration.Milestone.Identity = new MilestoneIdentity { Name = oldDuration.Milestone.Name};
            }

            // Static, dynamic and milestone parts are converted independently. A duration can
            // therefore come out with any combination of them, depending on which old parts were
            // present.
            return newDuration;
        }
    }
}
