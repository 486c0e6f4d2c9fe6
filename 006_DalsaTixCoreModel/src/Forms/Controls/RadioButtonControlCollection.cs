using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// A collection that stores RadioButtonControl objects
    ///</summary>
    [CollectionDataContract]
    public class RadioButtonControlCollection : BaseCollection<RadioButtonControl>
    {
        /// <summary>
        /// Initializes a new instance of RadioButtonControlCollection
        /// </summary>
        public RadioButtonControlCollection()
            : base()
        {

        }
    }
}
