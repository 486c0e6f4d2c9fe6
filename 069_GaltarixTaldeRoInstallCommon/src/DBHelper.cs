using System;
using System.Globalization;
using DalsaTix.Core.Model;

namespace Galtarix.TaldeRo.Install.Common
{
	/// <summary>
	/// Database version helpers.
	/// </summary>
	public static class DBHelper
	{
		/// <summary>
		/// Parses a product or database version such as "7.2", "8.1.0" or "8.1.0.12"; missing parts are 0.
		/// </summary>
		/// <param name="version">The version text.</param>
		/// <returns>The version.</returns>
		public static ProductVersionInfo GetProductVersionInfo(string version)
		{
			if (string.IsNullOrWhiteSpace(version))
			{
				throw new ArgumentNullException("version");
			}

			int[] parts = new int[4];
			string[] items = version.Trim().Split('.');
			for (int i = 0; i < items.Length && i < parts.Length; i++)
			{
				parts[i] = int.Parse(items[i], CultureInfo.InvariantCulture);
			}

			return new ProductVersionInfo(parts[0], parts[1], parts[2], parts[3]);
		}

		/// <summary>
		/// Writes a database version with all four parts, e.g. "7.3" as "7.3.0.0", so that versions can
		/// be compared as strings of one form.
		/// </summary>
		public static string FormatDBVersion(string version)
		{
			ProductVersionInfo info = GetProductVersionInfo(version);
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", info.Major, info.Minor, info.Build, info.Revision);
		}
	}
}
