using Atalasoft.Imaging.WebControls.Capture;
using Atalasoft.Licensing;

namespace DalsaTix.Web.Services.DocumentViewer
{
	/// <summary>
	/// Handles web capture (scanning) requests and registers the imaging toolkit license.
	/// </summary>
    public class ScanningHandler : WebCaptureRequestHandler
    {
        static ScanningHandler()
        {
			AtalaLicense.SetAssemblyLicense("<ATALASOFT_LICENSE_XML>");
        }
	}
}
