using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Field alternative
	/// </summary>
	[DataContract]
	public class FieldAlternative
	{
		/// <summary>
		/// Parameterless default constructor
		/// </summary>
		public FieldAlternative() { }

		/// <summary>
		/// Thin Client conversion constructor
		/// </summary>
		/// <param name="fieldAlternative">Thin Client alternative</param>
		public FieldAlternative(Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative fieldAlternative)
		{
			// A null source leaves every member at its default: zero numbers and null Text.
			if (fieldAlternative != null)
			{
				// Values are copied one by one from the source; position and size stay in the
				// source's units.
				Confidence = fieldAlternative.Confidence;
				Height = fieldAlternative.Height;
				Left = fieldAlternative.Left;
				PageIndex = fieldAlternative.PageIndex;
				Text = fieldAlternative.Text;
				Top = fieldAlternative.Top;
				Width = fieldAlternative.Width;
			}
		}

		/// <summary>
		/// Index of the page where the alternative was found
		/// </summary>
		[DataMember]
		public int PageIndex { get; set; }

		/// <summary>
		/// Confidence value
		/// </summary>
		[DataMember]
		public double Confidence { get; set; }

		/// <summary>
		/// Text of the alternative
		/// </summary>
		[DataMember]
		public string Text { get; set; }

		/// <summary>
		/// Height
		/// </summary>
		[DataMember]
		public int Height { get; set; }

		/// <summary>
		/// Left
		/// </summary>
		[DataMember]
		public int Left { get; set; }

		/// <summary>
		/// Top
		/// </summary>
		[DataMember]
		public int Top { get; set; }

		/// <summary>
		/// Width
		/// </summary>
		[DataMember]
		public int Width { get; set; }
	}
}
