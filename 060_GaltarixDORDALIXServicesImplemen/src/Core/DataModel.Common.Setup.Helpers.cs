using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Web;
using Galtarix.Common.Security;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.DORDALIX.Utils.IO;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// Finds the destination and the shortcut that a client button stands for (context 2: a
    /// destination, context 1: a shortcut, the ID being the GlobalID of either).
    /// </summary>
    public static class DestinationServiceHelper
    {
        public static ClientButton CreateClientButton(int buttonContext, string buttonID)
        {
            return new ClientButton { ButtonContext = buttonContext, ButtonID = buttonID };
        }

        public static string GetShortcutID(ClientButton button)
        {
            var shortcut = GetShortcut(button);
            return shortcut == null ? null : shortcut.GlobalID.ToString();
        }

        public static Shortcut GetShortcut(ClientButton button)
        {
            return button == null ? null : GetShortcut(button.ButtonContext, button.ButtonID, false);
        }

        public static Shortcut GetShortcut(int buttonContext, string buttonID, bool mustExist)
        {
            return buttonContext == DestinationContexts.Shortcut ? GetShortcut(buttonID, mustExist) : null;
        }

        public static Shortcut GetShortcut(string shortcutID)
        {
            return GetShortcut(shortcutID, false);
        }

        public static Shortcut GetShortcut(Guid shortcutID, bool mustExist)
        {
            return GetShortcut(shortcutID.ToString(), mustExist);
        }

        /// <summary>
        /// The shortcut of a GlobalID; with mustExist, a missing shortcut throws.
        /// </summary>
        public static Shortcut GetShortcut(string shortcutID, bool mustExist)
        {
            var shortcut = string.IsNullOrEmpty(shortcutID) ? null : DAOClassFactory.DefaultClassFactory.GetShortcutDAO().Get(shortcutID);
            if (shortcut == null && mustExist)
            {
                throw new DORDALIXException("Shortcut not found: " + shortcutID);
            }

            return shortcut;
        }

        public static Destination GetDestination(ClientButton button)
        {
            return button == null ? null : GetDestination(button.ButtonContext, button.ButtonID);
        }

        /// <summary>
        /// The destination of a button: the destination itself, or that of the shortcut.
        /// </summary>
        public static Destination GetDestination(int buttonContext, string buttonID)
        {
            if (buttonContext == DestinationContexts.Shortcut)
            {
                var shortcut = GetShortcut(buttonID, false);
                return shortcut == null ? null : shortcut.Destination;
            }

            return string.IsNullOrEmpty(buttonID) ? null : DAOClassFactory.DefaultClassFactory.GetDestinationDAO().Get(buttonID);
        }

        /// <summary>
        /// The destination or shortcut of an ID: Item1 is the destination type (-1 when neither
        /// exists, Destination.DESTINATION_TYPE_SHORTCUT for a shortcut), Item2 the destination
        /// and Item3 the shortcut.
        /// </summary>
        public static Tuple<int, Destination, Shortcut> GetDestinationShortcut(string id)
        {
            var shortcut = GetShortcut(id, false);
            if (shortcut != null)
            {
                return Tuple.Create(Destination.DESTINATION_TYPE_SHORTCUT, shortcut.Destination, shortcut);
            }

            var destination = GetDestination(DestinationContexts.Destination, id);
            return Tuple.Create(destination == null ? -1 : DestinationContexts.Destination, destination, (Shortcut)null);
        }
    }

    /// <summary>
    /// The icons of buttons: the custom icons uploaded by the administrator (folder
    /// Customizations\images of the installation) and the icons shipped with the clients.
    /// </summary>
    public class Customization
    {
        private static string CustomIconFolder
        {
            get { return Path.Combine(DordalixPathUtil.GetInstallationDirectory(), "Customizations", "images"); }
        }

        private static string DefaultIconFolder
        {
            get { return Path.Combine(DordalixPathUtil.GetInstallationClientsResourcesDirectory(), "images"); }
        }

        /// <summary>
        /// The names of the custom icons, with those shipped for destinations and/or shortcuts
        /// when asked for.
        /// </summary>
        public static List<string> GetIconList(bool destinationIcons, bool shortcutIcons)
        {
            var names = new List<string>(FileNames(CustomIconFolder));
            if (destinationIcons)
            {
                names.AddRange(FileNames(Path.Combine(DefaultIconFolder, "destinations")));
            }
            if (shortcutIcons)
            {
                names.AddRange(FileNames(Path.Combine(DefaultIconFolder, "shortcuts")));
            }

            return names.Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
        }

        private static IEnumerable<string> FileNames(string folder)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName) : Enumerable.Empty<string>();
        }

        public void UploadCustomizationIcon(Stream fileContents)
        {
            Directory.CreateDirectory(CustomIconFolder);
            using (var parser = new MultipartRequestParser())
            {
                parser.StartFilePersistence += p => File.Create(Path.Combine(CustomIconFolder, Path.GetFileName(p.FileName)));
                parser.EndFilePersistence += (p, stream) => stream.Dispose();
                parser.ParseMultiPartRequest(WebOperationContext.Current.IncomingRequest, fileContents);
            }
        }

        public void DeleteIcon(string sessionID, string iconFile)
        {
            var path = Path.Combine(CustomIconFolder, Path.GetFileName(iconFile ?? string.Empty));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// An icon, scaled into maxWidth x maxHeight (when given) with a margin on a background
        /// colour and written in the MIME type asked for (PNG by default). With useDefault, a
        /// missing icon gives the shipped icon of the button type; otherwise null.
        /// </summary>
        public Stream GetCustomizationIcon(string sessionID, string service, ButtonType buttonType, string iconFile, bool useDefault,
            Color? background = null, string mimeType = "", int maxWidth = -1, int maxHeight = -1, int margin = -1)
        {
            var name = Path.GetFileName(iconFile ?? string.Empty);
            var path = new[] { CustomIconFolder, Path.Combine(DefaultIconFolder, "destinations"), Path.Combine(DefaultIconFolder, "shortcuts") }
                .Select(f => Path.Combine(f, name)).FirstOrDefault(p => name.Length > 0 && File.Exists(p));
            if (path == null && useDefault)
            {
                path = Path.Combine(DefaultIconFolder, buttonType.ToString().ToLowerInvariant() + ".png");
            }
            if (path == null || !File.Exists(path))
            {
                return null;
            }
            if (background == null && string.IsNullOrEmpty(mimeType) && maxWidth <= 0 && maxHeight <= 0)
            {
                return new MemoryStream(File.ReadAllBytes(path));
            }

            using (var source = Image.FromFile(path))
            {
                int pad = Math.Max(margin, 0);
                int width = maxWidth > 0 ? maxWidth : source.Width + 2 * pad;
                int height = maxHeight > 0 ? maxHeight : source.Height + 2 * pad;
                double scale = Math.Min(1.0, Math.Min((width - 2.0 * pad) / source.Width, (height - 2.0 * pad) / source.Height));
                using (var target = new Bitmap(width, height))
                using (var graphics = Graphics.FromImage(target))
                {
                    graphics.Clear(background ?? Color.Transparent);
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    int w = (int)(source.Width * scale), h = (int)(source.Height * scale);
                    graphics.DrawImage(source, (width - w) / 2, (height - h) / 2, w, h);
                    var output = new MemoryStream();
                    target.Save(output, mimeType == "image/bmp" ? ImageFormat.Bmp : ImageFormat.Png);
                    output.Position = 0;
                    return output;
                }
            }
        }
    }

    /// <summary>
    /// The compression of the first image of a TIFF file.
    /// </summary>
    public class ImageTagInfo
    {
        private const int CompressionTag = 259;

        public TiffCompressionTag GetTiffCompression(Stream input)
        {
            try
            {
                using (var image = Image.FromStream(input))
                {
                    if (!image.PropertyIdList.Contains(CompressionTag))
                    {
                        return TiffCompressionTag.COMPRESSION_UNKNOWN;
                    }
                    switch (BitConverter.ToUInt16(image.GetPropertyItem(CompressionTag).Value, 0))
                    {
                        case 1: return TiffCompressionTag.COMPRESSION_NONE;
                        case 2: return TiffCompressionTag.COMPRESSION_CCITTRLE;
                        case 3: return TiffCompressionTag.COMPRESSION_CCITT3;
                        case 4: return TiffCompressionTag.COMPRESSION_CCITT4;
                        case 5: return TiffCompressionTag.COMPRESSION_LZW;
                        case 7: return TiffCompressionTag.COMPRESSION_JPEG;
                        case 8: return TiffCompressionTag.COMPRESSION_DEFLATE;
                        case 32773: return TiffCompressionTag.COMPRESSION_PACKBITS;
                        default: return TiffCompressionTag.COMPRESSION_UNKNOWN;
                    }
                }
            }
            catch (ArgumentException)
            {
                return TiffCompressionTag.COMPRESSION_UNKNOWN;
            }
        }
    }

    /// <summary>
    /// Scales images into a box, keeping their proportions.
    /// </summary>
    public class ImageResizer
    {
        /// <summary>
        /// Writes the image scaled down into maxWidth x maxHeight as PNG (0 x 0: the preview
        /// size, 1024 pixels).
        /// </summary>
        public void CreateThumbnail(Stream input, Stream output, int maxWidth, int maxHeight)
        {
            Write(input, output, maxWidth > 0 ? maxWidth : 1024, maxHeight > 0 ? maxHeight : 1024, PixelFormat.Format32bppArgb, ImageFormat.Png);
        }

        /// <summary>
        /// Writes the image scaled down into maxWidth x maxHeight as a 24-bit bitmap.
        /// </summary>
        public void CreateThumbnailBmp24Bpp(Stream input, Stream output, int maxWidth, int maxHeight)
        {
            Write(input, output, maxWidth, maxHeight, PixelFormat.Format24bppRgb, ImageFormat.Bmp);
        }

        private static void Write(Stream input, Stream output, int maxWidth, int maxHeight, PixelFormat format, ImageFormat imageFormat)
        {
            using (var source = Image.FromStream(input))
            {
                double scale = Math.Min(1.0, Math.Min((double)maxWidth / source.Width, (double)maxHeight / source.Height));
                int width = Math.Max(1, (int)(source.Width * scale)), height = Math.Max(1, (int)(source.Height * scale));
                using (var target = new Bitmap(width, height, format))
                using (var graphics = Graphics.FromImage(target))
                {
                    graphics.Clear(Color.White);
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(source, 0, 0, width, height);
                    target.Save(output, imageFormat);
                }
            }
        }
    }

    /// <summary>
    /// Covers a rectangle of an image with a colour.
    /// </summary>
    public class ImageRedactor
    {
        public void RedactImage(Stream input, Stream output, Color color, int left, int top, int width, int height)
        {
            ImageEditor.Edit(input, output, g =>
            {
                using (var brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, left, top, width, height);
                }
            });
        }
    }

    /// <summary>
    /// Writes a note into a rectangle of an image, on a light background.
    /// </summary>
    public class ImageAnnotator
    {
        public void AnnotateImage(Stream input, Stream output, string note, int left, int top, int width, int height)
        {
            ImageEditor.Edit(input, output, g =>
            {
                var box = new RectangleF(left, top, width, height);
                g.FillRectangle(Brushes.LightYellow, box);
                using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(8, height / 4), GraphicsUnit.Pixel))
                {
                    g.DrawString(note ?? string.Empty, font, Brushes.Black, box);
                }
            });
        }
    }

    /// <summary>
    /// Draws on a copy of an image and writes it in the format of the input.
    /// </summary>
    internal static class ImageEditor
    {
        public static void Edit(Stream input, Stream output, Action<Graphics> draw)
        {
            using (var source = Image.FromStream(input))
            using (var target = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb))
            {
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
                using (var graphics = Graphics.FromImage(target))
                {
                    graphics.DrawImage(source, 0, 0, source.Width, source.Height);
                    draw(graphics);
                }
                var format = source.RawFormat.Equals(ImageFormat.Jpeg) ? ImageFormat.Jpeg : source.RawFormat.Equals(ImageFormat.Tiff) ? ImageFormat.Tiff : ImageFormat.Png;
                target.Save(output, format);
            }
        }
    }

    /// <summary>
    /// Splits objects into those associated with an owner and those available to it.
    /// </summary>
    public static class ObjectAssociationHelper
    {
        /// <summary>
        /// The available items not among the associated ones.
        /// </summary>
        public static IEnumerable<T> FilterAssociations<T>(this IEnumerable<T> available, IEnumerable<T> associated, Func<T, T, bool> equals)
        {
            var taken = (associated ?? Enumerable.Empty<T>()).ToList();
            return (available ?? Enumerable.Empty<T>()).Where(a => !taken.Any(t => equals(a, t)));
        }

        /// <summary>
        /// The available items not among the associated ones, compared by their own equality.
        /// </summary>
        public static IEnumerable<T> FilterAssociations<T>(this IEnumerable<T> available, IEnumerable<T> associated)
        {
            return FilterAssociations(available, associated, EqualityComparer<T>.Default.Equals);
        }

        /// <summary>
        /// Converts the items and puts them into the associated or the available list.
        /// </summary>
        public static void FilterAndConvertAssociations(IEnumerable<IGroupToken> all, Func<IGroupToken, bool> isAssociated,
            GroupHelper helper, out List<AdminGroup> available, out List<AdminGroup> associated)
        {
            var items = (all ?? Enumerable.Empty<IGroupToken>()).ToList();
            associated = items.Where(isAssociated).Select(helper.Convert).ToList();
            available = items.Where(i => !isAssociated(i)).Select(helper.Convert).ToList();
        }
    }

    /// <summary>
    /// The stored objects that are not associated yet, converted for the admin console.
    /// </summary>
    public static class ObjectDatabaseAssociationHelper
    {
        public static List<TAdmin> FilterAndConvertAssociations<TModel, TAdmin>(IEnumerable<TModel> all, IEnumerable<TModel> associated, ConvertHelper<TModel, TAdmin> helper)
            where TModel : ModelObject
            where TAdmin : class
        {
            var ids = new HashSet<Guid>((associated ?? Enumerable.Empty<TModel>()).Select(a => a.GlobalID));
            return helper.Convert((all ?? Enumerable.Empty<TModel>()).Where(m => !ids.Contains(m.GlobalID)));
        }
    }

    /// <summary>
    /// The options stored with a page (as XML in its Options column).
    /// </summary>
    [DataContract]
    public class PageOptionsXml
    {
        /// <summary>
        /// The mark of a page that does not count against the volume licence.
        /// </summary>
        [DataMember]
        public string Thumbprint { get; set; }

        public string ToXml()
        {
            return XmlSerializerUtil.ToXmlDataContract(this);
        }
    }

    /// <summary>
    /// An index field as the RESTful device API sends it.
    /// </summary>
    public class RESTfulIndexField : AdminDestinationField
    {
    }
}
