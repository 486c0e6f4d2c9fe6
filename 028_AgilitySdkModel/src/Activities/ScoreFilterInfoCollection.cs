using System.Runtime.Serialization;
using CoreScoreFilterInfo = DalsaTix.Core.Model.Activities.ScoreFilterInfo;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents Collection of ScoreFilterInfo.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", ItemName = "ScoreFilterInfo")]
    public class ScoreFilterInfoCollection : BaseCollection<ScoreFilterInfo, CoreScoreFilterInfo>
    {
      
    }
}
