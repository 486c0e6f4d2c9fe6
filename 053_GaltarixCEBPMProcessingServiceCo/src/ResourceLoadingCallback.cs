using Aspose.Words.Loading;
using System;
using System.Configuration;

namespace Galtarix.CEBPM.ProcessingService.Core
{
	/// <summary>
	/// The implementation of the Aspose.Words IResourceLoadingCallback interface.
	/// </summary>
	internal class ResourceLoadingCallback : IResourceLoadingCallback
	{
		/// <summary>
		/// Each setting is read once here; a missing, empty or unparsable value means Skip, so all
		/// three schemes stay blocked unless a setting is exactly a true boolean string.
		/// </summary>
		public ResourceLoadingCallback()
		{
			// try to get the http resource loading action from the configuration AppSettings
			if (!Boolean.TryParse(ConfigurationManager.AppSettings["HtmlResourceLoading"], out bool httpEnabled))
			{
				// if not found, explicitly set it to False
				httpEnabled = false;
			}

			// set the loading action for http based on the httpEnabled settings
			HttpResourceLoadingAction = httpEnabled ? ResourceLoadingAction.Default : ResourceLoadingAction.Skip;

			// try to get the file resource loading action from the configuration AppSettings
			if (!Boolean.TryParse(ConfigurationManager.AppSettings["FileResourceLoading"], out bool fileEnabled))
			{
				// if not found, explicitly set it to False
				fileEnabled = false;
			}

			// set the loading action for file based on the fileEnabled settings
			FileResourceLoadingAction = fileEnabled ? ResourceLoadingAction.Default : ResourceLoadingAction.Skip;

			// try to get the ftp resource loading action from the configuration AppSettings
			if (!Boolean.TryParse(ConfigurationManager.AppSettings["FtpResourceLoading"], out bool ftpEnabled))
			{
				// if not found, explicitly set it to False
				ftpEnabled = false;
			}

			// set the loading action for ftp based on the ftpEnabled settings
			FtpResourceLoadingAction = ftpEnabled ? ResourceLoadingAction.Default : ResourceLoadingAction.Skip;
		}

		// keep the resource loading action for http, file and ftp in a property
		public ResourceLoadingAction HttpResourceLoadingAction { get; }
		public ResourceLoadingAction FileResourceLoadingAction { get; }
		public ResourceLoadingAction FtpResourceLoadingAction { get; }
		/// <summary>
		/// Checks OriginalUri first, then Uri, and returns on the first scheme match, so a
		/// recognised original scheme decides even if the resolved URI differs.
		/// </summary>
		public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
		{
			// Could check both original and resolved URIs here.
			foreach (string Uri in new[] { args.OriginalUri, args.Uri })
			{
				// Prefixes are matched case-insensitively with the colon, so "HTTP:" matches but a
				// relative path or "ftps:" falls through.
				if (Uri.StartsWith("http:", StringComparison.OrdinalIgnoreCase)
				    || Uri.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
				{
					return HttpResourceLoadingAction;
				}
				if (Uri.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					return FileResourceLoadingAction;
				}
				// Only plain ftp is mapped; any other scheme is loaded by default further down.
				if (Uri.StartsWith("ftp:", StringComparison.OrdinalIgnoreCase))
				{
					return FtpResourceLoadingAction;
				}
			}
			// Keep the default processing for all other URIs
			return ResourceLoadingAction.Default;
		}
	}
}
