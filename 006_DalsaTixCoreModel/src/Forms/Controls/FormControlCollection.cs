using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Collection of FormControl.
    /// </summary>
    [CollectionDataContract]
    public class FormControlCollection : BaseCollection<FormControl>
    {
    }
}
