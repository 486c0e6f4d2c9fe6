using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Defines the <see cref="JobNoteCollection"/> class.
    /// </summary>
    [CollectionDataContract()]
    public class JobNoteCollection : BaseCollection<JobNote>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobNoteCollection"/> class.
       
        /// </summary>
        public JobNoteCollection() : base()
        {
        }
    }
}
