#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureDesign
{
    #region BasicFieldCollection

    /// <summary>
    /// Class Name: BasicFieldCollection.
    /// Purpose:   This class is to store the BasicField  primitive data objects in a collection.
    /// </summary>

    public class BasicFieldCollection : BaseCollection<BasicField>
    {
    }
	#endregion // BasicFieldCollection
}
