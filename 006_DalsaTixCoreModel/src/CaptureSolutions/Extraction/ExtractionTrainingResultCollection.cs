#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    #region ExtractionTrainingResultCollection

    /// <summary>
    /// Class Name: ExtractionTrainingResultCollection.
    /// Purpose:
    ///   This class is to store the ExtractionTrainingResult data objects in a collection.
    /// </summary>

    public class ExtractionTrainingResultCollection : BaseCollection<ExtractionTrainingResult>
    {
    }
    #endregion // ExtractionTrainingResultCollection

}
