/*
 * Parses a multipart/form-data body, read whole into memory, into parts stored by name, with names
 * compared case-insensitively. ParseMultiPartRequest finds each boundary and hands the bytes up to
 * the next one to ReadPart. ReadPart reads the part's headers and keeps a text part as Value. A
 * file part goes to the stream from StartFilePersistence, followed by EndFilePersistence, or else
 * to a temporary file whose path becomes Value. Dispose deletes those temporary files, so file
 * paths must be read before the parser is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel.Web;
using System.Text;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// One part of a multipart/form-data request: a text value, or for a file the path of the
    /// temporary file it was saved to (when no stream handler takes it).
    /// </summary>
    public class MultipartRequestParameter
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string Value { get; set; }
    }

    public delegate Stream MultipartStreamCreationDelegate(MultipartRequestParameter parameter);

    public delegate void MultipartStreamCompletedDelegate(MultipartRequestParameter parameter, Stream stream);

    /// <summary>
    /// Parses a multipart/form-data request body into its parts. File parts go to the stream the
    /// StartFilePersistence handler gives (then EndFilePersistence is raised), else to a temporary
    /// file that is deleted when the parser is disposed.
    /// </summary>
    public sealed class MultipartRequestParser : IDisposable
    {
        /// <summary>
        /// Only files written by ReadPart itself are listed here; content handed to a
        /// StartFilePersistence stream is not tracked or deleted.
        /// </summary>
        private readonly List<string> _temporaryFiles = new List<string>();

        public MultipartRequestParser()
        {
            // A later part with the same name, in any letter case, replaces the earlier one.
            RequestParameters = new Dictionary<string, MultipartRequestParameter>(StringComparer.OrdinalIgnoreCase);
        }

        public Dictionary<string, MultipartRequestParameter> RequestParameters { get; private set; }

        public event MultipartStreamCreationDelegate StartFilePersistence;

        public event MultipartStreamCompletedDelegate EndFilePersistence;

        public void ParseMultiPartRequest(IncomingWebRequestContext request, Stream body)
        {
            ParseMultiPartRequest(request.ContentType, body);
        }

        public void ParseMultiPartRequest(string contentType, Stream body)
        {
            // A null content type is treated as empty, so it raises the InvalidDataException below
            // rather than a null dereference.
            var boundaryIndex = (contentType ?? string.Empty).IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (boundaryIndex < 0)
            {
                throw new InvalidDataException("The request is not multipart/form-data.");
            }

            // For "multipart/form-data; boundary=abc" the text after the 9 characters of
            // "boundary=" is "abc"; quotes and spaces are trimmed, and the delimiter searched for
            // is "--abc".
            var boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(boundaryIndex + 9).Trim('"', ' '));
            byte[] data;
            using (var buffer = new MemoryStream())
            {
                // The whole body is buffered before parsing, so memory use grows with the request
                // size.
                body.CopyTo(buffer);
                data = buffer.ToArray();
            }

            int position = IndexOf(data, boundary, 0);
            while (position >= 0)
            {
                int partStart = position + boundary.Length;
                // "--" right after a delimiter marks the closing "--abc--", which ends the parse.
                if (partStart + 1 < data.Length && data[partStart] == '-' && data[partStart + 1] == '-')
                {
                    break;
                }

                // Skips the two line-break bytes after the delimiter line.
                partStart += 2;
                int next = IndexOf(data, boundary, partStart);
                if (next < 0)
                {
                    // Content after the last delimiter that has no closing delimiter is ignored.
                    break;
                }

                // next - 2 drops the CRLF that comes before the next delimiter, so it is not
                // counted as part content.
                ReadPart(data, partStart, next - 2);
                position = next;
            }
        }

        private void ReadPart(byte[] data, int start, int end)
        {
            // Headers end at the first blank line (CR LF CR LF); a part with none inside its range
            // is skipped without error.
            int headerEnd = IndexOf(data, new byte[] { 13, 10, 13, 10 }, start);
            if (headerEnd < 0 || headerEnd > end)
            {
                return;
            }

            var parameter = new MultipartRequestParameter();
            foreach (var line in Encoding.UTF8.GetString(data, start, headerEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
                {
                    parameter.Name = AttributeOf(line, "name");
                    // FileName stays null when the header has no filename attribute, and that
                    // alone decides between a text part and a file part.
                    parameter.FileName = AttributeOf(line, "filename");
                }
                else if (line.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                {
                    // 13 is the length of "Content-Type:".
                    parameter.ContentType = line.Substring(13).Trim();
                }
            }

            int contentStart = headerEnd + 4;
            // Math.Max keeps the length from going negative when a part's range ends before its
            // content starts.
            int length = Math.Max(0, end - contentStart);
            if (parameter.FileName == null)
            {
                parameter.Value = Encoding.UTF8.GetString(data, contentStart, length);
            }
            else
            {
                var handler = StartFilePersistence;
                if (handler != null)
                {
                    // The parser writes into the handler's stream but does not dispose it or reset
                    // its position; EndFilePersistence receives the same stream.
                    var stream = handler(parameter);
                    stream.Write(data, contentStart, length);
                    var completed = EndFilePersistence;
                    if (completed != null)
                    {
                        completed(parameter, stream);
                    }
                }
                else
                {
                    // The name is a new GUID in "N" form (32 hex digits), so the client's file
                    // name adds only its extension to the path.
                    var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(parameter.FileName));
                    using (var file = File.Create(path))
                    {
                        file.Write(data, contentStart, length);
                    }

                    _temporaryFiles.Add(path);
                    parameter.Value = path;
                }
            }

            // A part without a name is still read, and a file part is still saved, but it is not
            // added to RequestParameters.
            if (parameter.Name != null)
            {
                RequestParameters[parameter.Name] = parameter;
            }
        }

        private static string AttributeOf(string header, string attribute)
        {
            // For `form-data; name="f"; filename="a.pdf"` the whole key must match, so "name" does
            // not match "filename"; splitting on the first '=' keeps any later '=' in the value.
            foreach (var piece in header.Split(';'))
            {
                var pair = piece.Trim().Split(new[] { '=' }, 2);
                if (pair.Length == 2 && string.Equals(pair[0], attribute, StringComparison.OrdinalIgnoreCase))
                {
                    return pair[1].Trim('"');
                }
            }

            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            // A plain byte-by-byte search; it returns the first match at or after start, or -1
            // when there is none or the pattern is longer than what is left.
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }

                if (j == pattern.Length)
                {
                    return i;
                }
            }

            return -1;
        }

        public void Dispose()
        {
            // The list is not cleared, but the File.Exists check makes a second Dispose do
            // nothing.
            foreach (var file in _temporaryFiles)
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }
    }
}
