using System.Xml.Schema;
using System.Runtime.Serialization;
using Agility.Sdk.Model;

using Agility.Sdk.Model;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Collection specialized for holding only SkillLevelProcessRatio objects.
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")] 
	public class SkillLevelProcessRatioCollection : BaseCollection<SkillLevelProcessRatio, DalsaTix.Core.Model.Processes.SkillLevelProcessRatio>
    {
        /// <summary>
        /// Creates an instance of the collection.
        /// </summary>
        public SkillLevelProcessRatioCollection() : base()
        {
        }
    }
}
