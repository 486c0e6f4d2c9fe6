#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    #region ClassificationResultCollection 
    /// <summary>
    /// Class Name:ClassificationResultCollection                         
    /// Purpose: This class is to store the ClassificationResult data objects in a collection.
    /// </summary>

    public class ClassificationResultCollection : BaseCollection<ClassificationResult>
    {

    }
	#endregion
}
