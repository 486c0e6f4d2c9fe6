/*
 * Renders headings and two-column label/value tables through an HtmlTextWriter. Its RenderEndTag
 * closes the most recently opened tag, so each begin call here is matched by one end call in
 * reverse order. AddDataTable writes the heading inside the table element, followed by one row for
 * each pair.
 */
namespace Galtarix.DORDALIX.Services.Implementation
{
	using System.Collections.Generic;
	using System.Web.UI;

	/// <summary>
	/// Provides custom methods for <see cref="HtmlTextWriter"/>.
	/// </summary>
	public static class HtmlTextWriterExtension
	{
		public static void AddSectionHeading(this HtmlTextWriter writer, string heading)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.P);
			writer.RenderBeginTag(HtmlTextWriterTag.H1);
			writer.Write(heading);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		public static void AddDataTable(this HtmlTextWriter writer, string heading, List<KeyValuePair<string, string>> values)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			AddSectionHeading(writer, heading);
			AddDataRows(writer, values);
			writer.RenderEndTag();
		}

		public static void AddDataRows(this HtmlTextWriter writer, List<KeyValuePair<string, string>> values)
		{
			// An empty list writes no rows, which leaves only the heading.
			foreach (var pair in values)
			{
				AddDataRow(writer, pair.Key, pair.Value);
			}
		}

		public static void AddDataRow(this HtmlTextWriter writer, string title, string data)
		{
			// Each row is a bold label cell followed by a plain value cell.
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderBeginTag(HtmlTextWriterTag.B);
			writer.Write(title);
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.Write(data);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

	}
}
