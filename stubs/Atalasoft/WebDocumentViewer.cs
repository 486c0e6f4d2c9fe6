// Stand-in for the request handler of the web document viewer of Atalasoft DotImage WebControls
// (see AtalaImage.cs), which no registry serves, and for DotImage's AtalaException. The viewer
// itself (its page rendering in the browser) is not rebuilt: the handler reads the kind of the
// request (parameter "request": "docinfo", "docpage", "annotations" or "docsave") and the
// document it names (parameter "file"; for "docsave" the folder the annotations are saved to),
// raises the matching event and answers with what the event's handlers filled in:
// - docinfo: page count, page size, colour depth and resolution as JSON;
// - docpage: the page (parameter "page", from 0) as PNG;
// - annotations: the annotation layers of the pages from "offset" ("length" pages) as XML (XmpFormatter);
// - docsave: the annotation layers posted in the form field "annotations" (XML) are written to the
//   stream a DocumentSave handler sets; other parameters of the request are given as Params.
// A file named by the request itself is looked up by its file name in the upload folder (appSetting
// "atala_uploadpath"); a path that an event handler sets is opened as it is.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Configuration;
using Atalasoft.Annotate;
using Atalasoft.Imaging.Codec;

namespace Atalasoft.Exceptions
{
    /// <summary>An error of the imaging toolkit.</summary>
    [Serializable]
    public class AtalaException : Exception
    {
        public AtalaException()
        {
        }
    }
}

namespace Atalasoft.Imaging.WebControls
{
    public class DocumentInfoRequestedEventArgs : EventArgs
    {
        public DocumentInfoRequestedEventArgs(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }

        public int PageCount { get; set; }

        public Size PageSize { get; set; }

        public int ColorDepth { get; set; }

        public Dpi Resolution { get; set; }
    }

    public class ImageRequestedEventArgs : EventArgs
    {
        public ImageRequestedEventArgs(string filePath, int frameIndex)
        {
            FilePath = filePath;
            FrameIndex = frameIndex;
        }

        /// <summary>The document asked for; a handler may set the file the page is read from instead of setting <see cref="Image"/>.</summary>
        public string FilePath { get; set; }

        /// <summary>The page asked for, from 0.</summary>
        public int FrameIndex { get; private set; }

        public AtalaImage Image { get; set; }
    }

    public class AnnotationDataRequestedEventArgs : EventArgs
    {
        public AnnotationDataRequestedEventArgs(string filePath, int offset, int length)
        {
            FilePath = filePath;
            Offset = offset;
            Length = length;
            Layers = new LayerData[0];
        }

        public string FilePath { get; private set; }

        /// <summary>The first page whose annotations are asked for.</summary>
        public int Offset { get; private set; }

        /// <summary>The number of pages whose annotations are asked for.</summary>
        public int Length { get; private set; }

        /// <summary>The annotation layers, one a page.</summary>
        public LayerData[] Layers { get; set; }
    }

    public class DocumentSaveEventArgs : EventArgs
    {
        public DocumentSaveEventArgs(string saveFolder, Dictionary<string, string> parameters)
        {
            SaveFolder = saveFolder;
            Params = parameters;
        }

        public string SaveFolder { get; private set; }

        /// <summary>The other parameters of the save request.</summary>
        public Dictionary<string, string> Params { get; private set; }

        /// <summary>Set by a handler that saves the annotations itself: nothing is written to the upload folder.</summary>
        public bool PreventDefaultSaving { get; set; }

        /// <summary>The stream the posted annotations are written to; a handler may set its own.</summary>
        public Stream AnnotationStream { get; set; }
    }

    public class WebDocumentRequestHandler : IHttpHandler
    {
        public event EventHandler<DocumentInfoRequestedEventArgs> DocumentInfoRequested;

        public event EventHandler<ImageRequestedEventArgs> ImageRequested;

        public event EventHandler<AnnotationDataRequestedEventArgs> AnnotationDataRequested;

        public event EventHandler<DocumentSaveEventArgs> DocumentSave;

        /// <summary>Raised when the posted annotations have been written to the save stream.</summary>
        public event EventHandler<DocumentSaveEventArgs> AnnotationStreamWritten;

        public virtual bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            string file = request["file"] ?? string.Empty;
            switch ((request["request"] ?? string.Empty).ToLowerInvariant())
            {
                case "docinfo":
                    this.WriteDocumentInfo(context, file);
                    break;
                case "docpage":
                    this.WritePage(context, file, Number(request["page"], 0));
                    break;
                case "annotations":
                    var annotationArgs = new AnnotationDataRequestedEventArgs(file, Number(request["offset"], 0), Number(request["length"], 1));
                    AnnotationDataRequested?.Invoke(this, annotationArgs);
                    response.ContentType = "text/xml";
                    new XmpFormatter().Serialize(response.OutputStream, annotationArgs.Layers ?? new LayerData[0]);
                    break;
                case "docsave":
                    this.Save(context, file);
                    response.ContentType = "application/json";
                    response.Write("{\"success\":true}");
                    break;
                default:
                    response.StatusCode = 400;
                    break;
            }
        }

        private void WriteDocumentInfo(HttpContext context, string file)
        {
            var args = new DocumentInfoRequestedEventArgs(file);
            DocumentInfoRequested?.Invoke(this, args);
            string path = UploadedFile(context, file);
            if (args.PageCount == 0 && File.Exists(path))
            {
                using (Stream stream = File.OpenRead(path))
                {
                    ImageInfo info = RegisteredDecoders.GetImageInfo(stream);
                    args.PageCount = info.FrameCount;
                    args.PageSize = info.Size;
                    args.ColorDepth = info.ColorDepth;
                    args.Resolution = info.Resolution;
                }
            }

            context.Response.ContentType = "application/json";
            context.Response.Write(string.Format(
                CultureInfo.InvariantCulture,
                "{{\"pageCount\":{0},\"pageWidth\":{1},\"pageHeight\":{2},\"colorDepth\":{3},\"dpiX\":{4},\"dpiY\":{5}}}",
                args.PageCount, args.PageSize.Width, args.PageSize.Height, args.ColorDepth, args.Resolution.X, args.Resolution.Y));
        }

        private void WritePage(HttpContext context, string file, int frameIndex)
        {
            var args = new ImageRequestedEventArgs(file, frameIndex);
            ImageRequested?.Invoke(this, args);
            AtalaImage image = args.Image;
            if (image == null)
            {
                string path = args.FilePath == file ? UploadedFile(context, file) : args.FilePath;
                if (!File.Exists(path))
                {
                    context.Response.StatusCode = 404;
                    return;
                }

                using (Stream stream = File.OpenRead(path))
                    image = new AtalaImage(stream, frameIndex, null);
            }

            using (image)
            using (var png = new MemoryStream())
            {
                image.Save(png, new PngEncoder(), null);
                context.Response.ContentType = "image/png";
                context.Response.BinaryWrite(png.ToArray());
            }
        }

        private void Save(HttpContext context, string saveFolder)
        {
            HttpRequest request = context.Request;
            var parameters = new Dictionary<string, string>();
            foreach (var keys in new[] { request.QueryString, request.Form })
            {
                foreach (string key in keys.AllKeys)
                {
                    if (key != null && key != "request" && key != "file" && key != "annotations")
                        parameters[key] = keys[key];
                }
            }

            var args = new DocumentSaveEventArgs(saveFolder, parameters);
            DocumentSave?.Invoke(this, args);
            string folder = UploadFolder(context);
            if (args.AnnotationStream == null && !args.PreventDefaultSaving && folder != null)
            {
                Directory.CreateDirectory(folder);
                args.AnnotationStream = File.Create(Path.Combine(folder, Path.GetFileName(saveFolder) + ".xml"));
            }

            if (args.AnnotationStream != null)
            {
                using (args.AnnotationStream)
                {
                    byte[] annotations = Encoding.UTF8.GetBytes(request.Form["annotations"] ?? string.Empty);
                    args.AnnotationStream.Write(annotations, 0, annotations.Length);
                    AnnotationStreamWritten?.Invoke(this, args);
                }
            }
        }

        /// <summary>The upload folder (appSetting "atala_uploadpath"), or null when none is set.</summary>
        private static string UploadFolder(HttpContext context)
        {
            string folder = WebConfigurationManager.AppSettings["atala_uploadpath"];
            if (string.IsNullOrEmpty(folder))
                return null;
            return folder.StartsWith("~", StringComparison.Ordinal) ? context.Server.MapPath(folder) : folder;
        }

        /// <summary>The file of that name in the upload folder, or null.</summary>
        private static string UploadedFile(HttpContext context, string file)
        {
            string folder = UploadFolder(context);
            string name = Path.GetFileName(file);
            return folder == null || string.IsNullOrEmpty(name) ? null : Path.Combine(folder, name);
        }

        private static int Number(string value, int otherwise)
        {
            int number;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : otherwise;
        }
    }
}
