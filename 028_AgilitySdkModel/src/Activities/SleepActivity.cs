using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using CoreNode = DalsaTix.Core.Model.Nodes.Node;
using Agility.Sdk.Model.Variables;
using CoreSleepActivity = DalsaTix.Core.Model.Activities.SleepActivity;
using Agility.Sdk.Model.Targets;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the SleepActivity properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SleepActivity : ActivityNode, ICoreModelConvertible<CoreNode>
    {
        /// <summary>
        /// SleepDuration is never left null by either constructor, which the two conversions rely
        /// on.
        /// </summary>
        private Duration sleepDuration;

        public SleepActivity()
        {
            // A new Duration is created here so ConvertFromCoreModel can fill it in place; setting
            // SleepDuration to null later makes both conversions throw.
            this.SleepDuration = new Duration();
            this.NodeType = (Int16)Enumerations.NodeType.SleepActivity;
            base.NodeColorGroup = 3;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Process Instance</param>
        public SleepActivity(ProcessSummary process)
            : base(process)
        {
            this.SleepDuration = new Duration();
            this.NodeType = (Int16)Enumerations.NodeType.SleepActivity;
            base.NodeColorGroup = 3;
        }

        /// <summary>
        /// Set or get SleepDuration
        /// Hold the value for time in minute which defines how long to sleep. Use durations and delay node for accuracy.
        /// </summary>
        [DataMember(Name = "SleepDuration", Order = 1, IsRequired = false)]
        public Duration SleepDuration
        {
            get
            {
                return sleepDuration;
            }
            set
            {
                sleepDuration = value;
                OnPropertyChanged("SleepDuration");
            }
        }

        /// <summary>
        /// Maps node properties.
        /// </summary>
        /// <param name="nodeToMap">Node to map properties</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public override CoreNode ConvertToCoreModel()
        {
            // The core node is built from NodeType, and the cast below holds only while NodeType
            // stays SleepActivity.
            CoreNode coreNode = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            // This instance is replaced on the next line by the result of the base conversion.
            var returnObject = new CoreSleepActivity(this.Process.ConvertToCoreModel());
            returnObject = (CoreSleepActivity)this.ConvertToCoreModel(coreNode);
            returnObject.SleepDuration = this.SleepDuration.ConvertToCoreModel();

            return returnObject;
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public override void ConvertFromCoreModel(CoreNode coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The "as" cast gives null for a node of another type, and the read of SleepDuration
            // below then throws.
            var coreSleepActivity = coreModelObject as CoreSleepActivity;
            base.ConvertFromCoreModel(coreModelObject);
            // The core duration is copied into the existing Duration rather than replacing it.
            this.SleepDuration.ConvertFromCoreModel(coreSleepActivity.SleepDuration);
        }
    }
}
