using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the possible column types
    /// </summary>
    [DataContract]
    public enum ColumnType
    {
		/// <summary>
		/// Application control
		/// </summary>
        [EnumMember]
        Control,

		/// <summary>
		/// Layout
		/// </summary>
        [EnumMember]
        Layout
    }
}
