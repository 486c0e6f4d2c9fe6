#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureDesign
{
    #region BasicFieldGroupCollection

    /// <summary>
    /// Class Name: BasicFieldGroupCollection.
    /// Purpose:   This class is to store the BasicFieldGroup primitive data objects in a collection.
    /// </summary>

	public class BasicFieldGroupCollection : BaseCollection<BasicFieldGroup>
    {
    }
	#endregion // BasicFieldGroupCollection
}
