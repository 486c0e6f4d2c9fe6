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
	}
}
