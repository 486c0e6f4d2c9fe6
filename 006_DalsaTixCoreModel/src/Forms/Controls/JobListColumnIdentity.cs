/*
 * Data contract for one job list column: its name and display name, whether it is used or is a
 * default column, its type, date format, fixed and percentage widths, and currency code.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Globalization;
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Enumerations;

	[DataContract]
	public class JobListColumnIdentity
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public bool UseColumn { get; set; }

		[DataMember]
		public bool IsDefaultColumn { get; set; }

		[DataMember]
		public string ColumnType { get; set; }

		[DataMember]
		public DateFormat DateFormat { get; set; }

		[DataMember]
		public double Width { get; set; }

		[DataMember]
		public double PercentageWidth { get; set; }

		[DataMember]
		public string CurrencyCode { get; set; }

		public override string ToString()
		{
			// Uses the invariant culture, so numbers format the same whatever the current culture
			// is; for example, Width 12.5 prints as "12.5" and never "12,5". Null strings appear
			// as empty text after their colon.
			return string.Format(
				CultureInfo.InvariantCulture, 
				"Name:{0}, DisplayName:{1}, UseColumn:{2}, IsDefaultColumn:{3}, ColumnType:{4}, DateFormat:{5}, Width:{6}, PercentageWidth:{7}, CurrencyCode:{8}", 
				this.Name, 
				this.DisplayName, 
				this.UseColumn, 
				this.IsDefaultColumn, 
				this.ColumnType, 
				this.DateFormat, 
				this.Width, 
				this.PercentageWidth, 
				this.CurrencyCode);
		}
	}
}
