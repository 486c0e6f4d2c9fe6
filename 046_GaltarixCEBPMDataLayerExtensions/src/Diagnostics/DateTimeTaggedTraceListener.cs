using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Galtarix.CEBPM.DataLayer.Extensions.Diagnostics
{
    /// <summary>
    /// Collect log records in log file with writing date timestamp for each line.
    /// This class extends TextWriterTraceListener class and adds functionality of returning DateTime parameter for each
    /// log line.
    /// </summary>
    public class DateTimeTaggedTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Twelve-hour clock with an AM/PM marker; the "tt" part is needed to tell morning from
        /// afternoon entries.
        /// </summary>
        private const string DefaultDateTimeFormat = "MM/dd/yyyy hh:mm:ss.fff tt";
        private const char Separator = ';';
        private readonly string _dateTimeFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeTaggedTraceListener" /> class with specified name of log file
        /// and format for DateTime parameter.
        /// </summary>
        /// <param name="initializedData">String which contains path of log file and format for DateTime parameter.</param>
        public DateTimeTaggedTraceListener(string initializedData) : base(GetFilename(initializedData))
        {
            _dateTimeFormat = GetFormat(initializedData);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeTaggedTraceListener" /> class with default format for DateTime.
        /// </summary>
        public DateTimeTaggedTraceListener()
        {
            _dateTimeFormat = DefaultDateTimeFormat;
        }

        /// <summary>
        /// Writes the indent.
        /// </summary>
        protected override void WriteIndent()
        {
            // NeedIndent is cleared before writing the stamp, because Write on this listener calls
            // WriteIndent again while NeedIndent is set; without this the stamp would recurse.
            NeedIndent = false;
            Write(DateTime.Now.ToString(_dateTimeFormat, CultureInfo.CurrentCulture));
            Write("\t");
            // Set again so the base call below still writes the usual indent after the stamp.
            NeedIndent = true;
            base.WriteIndent();
        }

        private static string GetFilename(string initializeData)
        {
            if (string.IsNullOrEmpty(initializeData))
            {
                throw new ArgumentNullException("initializeData");
            }

            var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The part before the first ';' is taken relative to the directory of this assembly,
            // so "app.log;HH:mm" gives "<assembly dir>\app.log".
            return Path.Combine(directory, initializeData.Split(Separator)[0]);
        }

        private static string GetFormat(string initializeData)
        {
            if (string.IsNullOrEmpty(initializeData))
            {
                throw new ArgumentNullException("initializeData");
            }
            var splitted = initializeData.Split(Separator);
            // "app.log" with no ';' falls back to the default format.
            if (splitted.Length < 2)
            {
                return DefaultDateTimeFormat;
            }
            // "app.log;" yields an empty second part and also uses the default format.
            if (!string.IsNullOrEmpty(splitted[1]))
            {
                return splitted[1];
            }
            return DefaultDateTimeFormat;
        }
    }
}
