using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Capture.Formatting
{
	/// <summary>
	/// The Levenshtein Distance algorithm and helper functions in C#
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Levenshtein", Justification = "Proper name")]
	public static class Levenshtein
	{
		/// <summary>
		/// Calculate the Levenshtein Distance between two strings
		/// </summary>
		/// <param name="s">First string to compare</param>
		/// <param name="t">Second string to compare</param>
		/// <returns>Number of changes require to transform one string into the second</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Not exposed on API")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not exposed on API")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "t", Justification = "Not exposed on API")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "s", Justification = "Not exposed on API")]
		public static int Distance(string s, string t)
		{
			// A null argument throws NullReferenceException here; comparison is by exact
			// character, so case counts.
			int n = s.Length;
			int m = t.Length;
			if (n == 0)
				return m;
			if (m == 0)
				return n;
			// Two rows of m + 1 entries replace the full n-by-m table, so memory grows with the
			// second string only.
			int[] d0 = new int[m + 1];
			int[] d1 = new int[m + 1];
			for (int i = 0; i <= m; i++)
				d0[i] = i;
			for (int i = 0; i < n; i++)
			{
				d1[0] = i + 1;
				for (int j = 0; j < m; j++)
				{
					int cost = 0;
					if (s[i] != t[j])
						cost = 1;
					// Takes the cheapest of insertion, deletion and substitution, where matching
					// characters cost 0. Example: "kitten" to "sitting" gives 3.
					d1[j + 1] = new int[] { d1[j] + 1, d0[j + 1] + 1, d0[j] + cost, }.Min();
				}
				// The swap leaves the newest row in d0, which is why the result is read from d0
				// after the loop.
				int[] dt = d1;
				d1 = d0;
				d0 = dt;
			}
			return d0[m];
		}

	}

}
