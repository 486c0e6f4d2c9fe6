using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// Provides a listener that directs tracing or debugging output as text
    /// to a file prepended with a time stamp.
    /// </summary>
    /// <seealso cref="TextWriterTraceListener" />
    public class DateTimeTaggedTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// hh is a 12-hour clock, so tt is what tells morning from afternoon.
        /// </summary>
        private const string DefaultDateTimeFormat = "MM/dd/yyyy hh:mm:ss.fff tt";
        /// <summary>
        /// initializeData takes the form "path;format". Text after a second separator is ignored.
        /// </summary>
        private const char Separator = ';';
        private readonly string _dateTimeFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeTaggedTraceListener" /> class.
        /// </summary>
        /// <param name="initializeData">The output file path, optionally followed by a date/time format.</param>
        public DateTimeTaggedTraceListener(string initializeData)
            : base(GetFileName(initializeData))
        {
            _dateTimeFormat = GetFormat(initializeData);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeTaggedTraceListener" /> class.
        /// </summary>
        public DateTimeTaggedTraceListener()
        {
            // No writer or file is set up here, and the default format is used.
            _dateTimeFormat = DefaultDateTimeFormat;
        }

        /// <summary>
        /// Writes the time stamp followed by the indent.
        /// </summary>
        [Localizable(false)]
        protected override void WriteIndent()
        {
            // Cleared so that the Write calls below do not re-enter WriteIndent and stamp the line
            // twice.
            NeedIndent = false;

            // With CurrentCulture, the '/' and ':' in the format become the culture's own date and
            // time separators.
            Write(DateTime.Now.ToString(_dateTimeFormat, CultureInfo.CurrentCulture));
            Write("\t");

            // Set back before base.WriteIndent so the base logic adds the usual indent after the
            // stamp.
            NeedIndent = true;
            base.WriteIndent();
        }

        /// <summary>
        /// Gets the name of the output file.
        /// </summary>
        /// <param name="initializeData">The initialize data.</param>
        /// <returns>String with file full path.</returns>
        /// <exception cref="System.ArgumentNullException">initializeData - Value cannot be null or empty.</exception>
        public static string GetFileName(string initializeData)
        {
            if (string.IsNullOrEmpty(initializeData))
            {
                throw new ArgumentNullException(nameof(initializeData));
            }

            // Only the file name and extension of this path are used, and its directory is
            // dropped. For example, "logs\trace.log;HH:mm" in process 1234 gives "<assembly
            // folder>\trace_1234.log".
            string path = initializeData.Split(Separator)[0];

            string name = $"{Path.GetFileNameWithoutExtension(path)}_";
            string extension = Path.GetExtension(path);
            // The process id gives each process its own file, so several hosts never write to the
            // same log.
            string unique = Path.ChangeExtension($"{name}{Process.GetCurrentProcess().Id}", extension);

            // GetDirectoryName returns null for a root path, so the current directory is used
            // then.
            string baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? ".";
            string newPath = Path.Combine(baseDirectory, unique);

            return newPath;
        }

        /// <summary>
        /// Gets the format from the initialization data.
        /// </summary>
        /// <param name="initializeData">The initialize data.</param>
        /// <returns>Date/time format string.</returns>
        /// <exception cref="System.ArgumentNullException">initializeData - Value cannot be null or empty.</exception>
        private static string GetFormat(string initializeData)
        {
            if (string.IsNullOrEmpty(initializeData))
            {
                throw new ArgumentNullException(nameof(initializeData));
            }

            string[] parts = initializeData.Split(Separator);

            // No separator, or nothing after it, means the default format is used.
            if (parts.Length < 2)
            {
                return DefaultDateTimeFormat;
            }

            return string.IsNullOrEmpty(parts[1]) ? DefaultDateTimeFormat : parts[1];
        }

        /// <summary>
        /// Left empty, so activity transfer events write nothing to the log.
        /// </summary>
        public override void TraceTransfer(TraceEventCache eventCache, string source, int id, string message,
            Guid relatedActivityId)
        {
        }
    }
}
