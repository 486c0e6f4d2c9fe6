#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    #region ClassificationTrainingIssueCollection

    /// <summary>
    /// Class Name: ClassificationTrainingIssueCollection
    /// Purpose: This class is to store the  ClassificationTrainingIssue data objects in a collection.
    /// </summary>

   public class ClassificationTrainingIssueCollection : BaseCollection<ClassificationTrainingIssue>
    {
       
    }
	#endregion
}
