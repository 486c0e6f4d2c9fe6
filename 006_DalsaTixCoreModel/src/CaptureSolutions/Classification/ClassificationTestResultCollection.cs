#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    #region  ClassificationTestResultCollection
    /// <summary>
    /// Class Name:ClassificationTestResultCollection
    /// Purpose: This class is to store the ClassificationTestResult data objects a collection.
    /// </summary>

    public class ClassificationTestResultCollection : BaseCollection<ClassificationTestResult>

    { 
}
	#endregion
}
