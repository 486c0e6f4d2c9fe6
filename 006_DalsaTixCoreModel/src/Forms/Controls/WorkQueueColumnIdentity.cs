#region Imports

using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

#endregion Imports

namespace DalsaTix.Core.Model.Forms.Controls
{

    /// <summary>
    /// Work Queue column identity class.
    /// </summary>
    [DataContract]
    public class WorkQueueColumnIdentity
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The name of the display.</value>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use column].
        /// </summary>
        /// <value><c>true</c> if [use column]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool UseColumn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is default column].
        /// </summary>
        /// <value><c>true</c> if [is default column]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsDefaultColumn { get; set; }

        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        /// <value>The type of the column.</value>
        [DataMember]
        public string ColumnType { get; set; }

        /// <summary>
        /// Gets or sets the date format.
        /// </summary>
        /// <value>The date format.</value>
        [DataMember]
        public DateFormat DateFormat { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        [DataMember]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the width of the percentage.
        /// </summary>
        /// <value>The width of the percentage.</value>
        [DataMember]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>The currency code.</value>
        [DataMember]
        public string CurrencyCode { get; set; }
        
        #endregion Properties

        #region Public Overrides
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The invariant culture keeps Width and PercentageWidth formatting stable across
            // machines. For example, 12.5 prints as "12.5" instead of "12,5" under a comma-decimal
            // culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Name:{0}, DisplayName:{1}, UseColumn:{2}, IsDefaultColumn:{3}, ColumnType:{4}, DateFormat:{5}, Width:{6}, PercentageWidth:{7}, CurrencyCode:{8}", this.Name, this.DisplayName, this.UseColumn, this.IsDefaultColumn, this.ColumnType, this.DateFormat, this.Width, this.PercentageWidth, this.CurrencyCode);
        }
        #endregion Public Overrides
    }
	
	/// <summary>
	/// The WorkQueueColumnIdentity Collection
	/// </summary>
	[CollectionDataContract]
	public class WorkQueueColumnIdentityCollection : BaseCollection<WorkQueueColumnIdentity> { }
}
