using System;
using System.IO;
using DalsaTix.Common.Constants;

namespace DalsaTix.Core.ImportExport
{
	/// <summary>
	/// Locates the files that process documentation is built from.
	/// </summary>
	public class DocumentationHelper
	{
		/// <summary>
		/// Returns the folder of the process documentation XSL files, ending with a separator, so
		/// a file name can be appended: "Additional Files\Process Documentation\Xsl\" under the
		/// application's base directory.
		/// </summary>
		public string GetProcessDocumentationXslDirectory()
		{
			string relativeFolder = (CommonConstants.ProcessDocumentationFolder + CommonConstants.ProcessDocumentationXslFolder).Replace('\\', Path.DirectorySeparatorChar);
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relativeFolder);
		}
	}
}
