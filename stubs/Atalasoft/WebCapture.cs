// Stand-in for the web capture (browser scanning) request handler of Atalasoft DotImage
// WebControls (see AtalaImage.cs), which no registry serves. The scanning page posts the scanned
// images as multipart form files; the handler stores them under the upload folder (appSetting
// "WebCaptureUploadPath", by default ~/atala-capture-upload) and replies with the stored names as
// JSON. Subclasses register the licence and may override where and how a file is stored.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;

namespace Atalasoft.Imaging.WebControls.Capture
{
    public class WebCaptureRequestHandler : IHttpHandler, IRequiresSessionState
    {
        public virtual bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            this.ProcessRequest(new HttpContextWrapper(context));
        }

        public virtual void ProcessRequest(HttpContextBase context)
        {
            if (!string.Equals(context.Request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = 405;
                return;
            }

            string folder = this.GetUploadFolder(context);
            Directory.CreateDirectory(folder);
            var stored = new StringBuilder();
            for (int i = 0; i < context.Request.Files.Count; i++)
            {
                HttpPostedFileBase file = context.Request.Files[i];
                string name = this.StoreFile(folder, file);
                stored.Append(stored.Length == 0 ? string.Empty : ",").Append('"').Append(HttpUtility.JavaScriptStringEncode(name)).Append('"');
            }

            context.Response.ContentType = "application/json";
            context.Response.Write(string.Format(CultureInfo.InvariantCulture, "{{\"success\":true,\"files\":[{0}]}}", stored));
        }

        /// <summary>The folder scanned files are stored in.</summary>
        protected virtual string GetUploadFolder(HttpContextBase context)
        {
            string configured = ConfigurationManager.AppSettings["WebCaptureUploadPath"];
            return context.Server.MapPath(string.IsNullOrEmpty(configured) ? "~/atala-capture-upload" : configured);
        }

        /// <summary>Stores one posted file under a new unique name that keeps its extension, and returns that name.</summary>
        protected virtual string StoreFile(string folder, HttpPostedFileBase file)
        {
            string extension = Path.GetExtension(Path.GetFileName(file.FileName) ?? string.Empty);
            if (extension.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                extension = string.Empty;
            }

            string name = Guid.NewGuid().ToString("N") + extension;
            file.SaveAs(Path.Combine(folder, name));
            return name;
        }
    }
}
