using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Annotate
{
    /// <summary>
    /// The base of the drawn annotations of a document page.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class BaseAnnotation
    {
    }
}
