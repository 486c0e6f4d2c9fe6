namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class define report filter field collection
    /// </summary>
    [CollectionDataContract]
    public class FilterFieldCollection : BaseCollection<FilterField>
    {
        #region Public Methods
        
        /// <summary>
        /// Check if filter collection has exact filter field or not
        /// </summary>
        /// <param name="lookup">filter field lookup</param>
        /// <returns>Returns true if filter field exist in filters collection</returns>
        public bool ContainsFilterField(string lookup)
        {
            // Exact, case-sensitive match on Lookup; an empty collection gives false.
            if (this.Find(tempFilterField => tempFilterField.Lookup == lookup) != null)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
