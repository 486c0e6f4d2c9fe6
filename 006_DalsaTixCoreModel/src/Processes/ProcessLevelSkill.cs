/*
 * Pairs a process identity with a short skill level as a data contract. The parameterless path
 * sets the level to 0 through Initialize. The two-argument constructor assigns both values
 * directly.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessLevelSkill
    {
        public ProcessLevelSkill()
        {
            Initialize();
        }
        
        public ProcessLevelSkill(ProcessIdentity process, short skillLevel)
        {
            SkillLevel = skillLevel;
            ProcessIdentity = process;
        }

        [DataMember]
        public short SkillLevel { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Checks the argument with ArgumentValidator before reading it, then copies both values.
        /// The ProcessIdentity reference is shared with the source, not duplicated.
        /// </summary>
        public void CProcessLevelSkill(ProcessLevelSkill processLevelSkill)
        {
            ArgumentValidator.ValidateForNotNull("ProcessLevelSkill", processLevelSkill);
            SkillLevel = processLevelSkill.SkillLevel;
            ProcessIdentity = processLevelSkill.ProcessIdentity;
        }

        private void Initialize()
        {
            SkillLevel = 0;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
