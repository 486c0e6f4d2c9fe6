#region Using Directives

using System.Runtime.CompilerServices;

#endregion

namespace DalsaTix.Core.Model.CaptureDesign
{
    #region BasicDocumentTypeCollection

    /// <summary>
    /// Class Name: BasicDocumentTypeCollection.
    /// Purpose:   This class is to store the BasicDocumentType  primitive data objects in a collection.
    /// </summary>

    public class BasicDocumentTypeCollection : BaseCollection<BasicDocumentType>
    {
    }
	#endregion // BasicDocumentTypeCollection
}
