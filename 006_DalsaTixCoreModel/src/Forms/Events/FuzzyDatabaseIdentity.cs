/*
 * Names one database on a host by an internal name and a separate display name, with a ToString
 * for diagnostics.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// This is used to identify a specific database that belongs to the host.
    /// </summary>
    [DataContract()]
    public class FuzzyDatabaseIdentity
    {

        #region Constructor
        public FuzzyDatabaseIdentity()
        {
        }
        #endregion

        #region Name Property
        [DataMember()]
        public string Name { get; set; }
        #endregion

        #region DisplayName Property
        [DataMember()]
        public string DisplayName { get; set; }
        #endregion

        #region ToString
        public override string ToString()
        {
            // For Name "db1" and DisplayName null this gives "Name:db1, DisplayName:", because a
            // null argument formats as empty.
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}, DisplayName:{1}", Name, DisplayName);
        }
        #endregion

    }
}
