/*
 * Holds the variable names as a list of strings, filled once from a field summary collection with
 * one surrounding brace pair removed from each name. Count, the zero-based indexer and
 * GetEnumerator all read that list, and no member adds names later. Wrap and Unwrap are static
 * helpers that add or strip the braces.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;


namespace DalsaTix.Export.VariablesAdapter
{
	/// <summary>
	/// Summary description for VarNamesAdapter.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid("00020004-BEF2-11CF-9EB0-00AA0017B76B"), ComVisible(true)]
	[Serializable()]
	public class VarNamesAdapter :  IVarNamesAdapter, System.Collections.IEnumerable
	{
		public const string BEGIN_BRACKET = "{";
		public const string END_BRACKET = "}";
		public const string BEGIN_SQUARE_BRACKET = "[";
		public const string END_SQUARE_BRACKET = "]";
		public const string AT = "@";
		private List<string> m_col = new List<string>();

		public VarNamesAdapter(FieldSummaryCollection fieldsSummary)
		{
			InitNames(fieldsSummary);
		}

		public VarNamesAdapter()
		{
			m_col.Clear();
		}

		public int Count
		{
			get {return m_col.Count;}
		}

		public string this [int index]
		{
			get	{return m_col[index];}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_col.GetEnumerator();
		}

		#region Methods: Init()
		private void InitNames(FieldSummaryCollection fieldsSummary)
		{
			// A null or empty collection leaves the list empty.
			if(fieldsSummary != null && fieldsSummary.Count > 0)
			{
				m_col.Clear();
				foreach(FieldSummary field in fieldsSummary)
					m_col.Add(Unwrap(field.Name));
			}
		}
		#endregion

		#region Methods: Unwrap()
		/// <summary>
		/// Strips braces only when both ends have them: "{Date}" gives "Date", "{{A}}" gives "{A}",
		/// "{}" gives "", while "{Date" and null are returned unchanged.
		/// </summary>
		public static string Unwrap(string value)
		{
			// The output string:
			string result = value;

			// Unwrap the field name from '{' and '}':
			if(!string.IsNullOrEmpty(value))
				if(value.StartsWith(BEGIN_BRACKET) && value.EndsWith(END_BRACKET))
					result = value.Substring(1, value.Length-2);

			return result;
		}
		#endregion

		#region Methods: Wrap()
		/// <summary>
		/// Adds braces without checking, so Wrap(null) gives "{}" and Wrap("{A}") gives "{{A}}".
		/// </summary>
		public static string Wrap(string value)
		{
			return BEGIN_BRACKET + value + END_BRACKET;
		}
		#endregion
	}
}
