#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    #region ClassificationTrainingResultCollection

    /// <summary>
    /// Class Name: ClassificationTrainingResultCollection 
    /// Purpose:
    ///   This class is to store the ClassificationTrainingResult data objects in a collection.
    /// </summary>

    public class ClassificationTrainingResultCollection : BaseCollection<ClassificationTrainingResult>
    {
		
    }
	#endregion
}
