/*
 * Scoped culture switching for the current thread, plus an Accept-Language parser. A
 * DordalixThreadCultureSwitch records the thread's culture and UI culture when created, may
 * replace them, and puts both back on Dispose. Switches are kept in a per-thread chain so Current
 * can report the innermost one, which means nested switches need to be disposed in reverse order.
 * HttpAcceptLanguageParser turns a header into languages sorted by quality, and the PushCulture
 * overload that takes those languages picks the first one with a known culture.
 * SafeThreadCultureSwitch does the plain save, set and restore without the chain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Galtarix.Common.Utils.Parsing.Http;

namespace Galtarix.DORDALIX.Utils.Globalization
{
    /// <summary>
    /// Switches the culture of the current thread until disposed, then restores the previous one.
    /// An unknown culture name leaves the thread's culture as it is.
    /// </summary>
    public sealed class DordalixThreadCultureSwitch : IDisposable
    {
        /// <summary>
        /// ThreadStatic gives each thread its own innermost switch, so a switch on one thread never
        /// enters another thread's chain.
        /// </summary>
        [ThreadStatic]
        private static DordalixThreadCultureSwitch _current;

        private readonly CultureInfo _previousCulture;
        private readonly CultureInfo _previousUICulture;
        private readonly DordalixThreadCultureSwitch _outer;

        private DordalixThreadCultureSwitch(CultureInfo culture, bool uiCultureOnly)
        {
            // Links this switch in front of the previous innermost one before anything else, so
            // Dispose can pop back to it.
            _outer = _current;
            _current = this;
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            _previousUICulture = Thread.CurrentThread.CurrentUICulture;
            // With no culture, the switch reports the UI culture already in force and changes
            // nothing.
            SupportedCulture = culture ?? _previousUICulture;
            if (culture != null)
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                // uiCultureOnly changes the language of resources but leaves CurrentCulture, which
                // drives number and date formatting, untouched.
                if (!uiCultureOnly)
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        /// <summary>
        /// The culture in force while the switch lasts.
        /// </summary>
        public CultureInfo SupportedCulture { get; private set; }

        private static CultureInfo Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            try
            {
                // Underscores become hyphens, so "en_US" is looked up as "en-US". An unknown name
                // throws CultureNotFoundException, which is turned into null so the switch changes
                // nothing.
                return CultureInfo.GetCultureInfo(name.Replace('_', '-'));
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }

        public static DordalixThreadCultureSwitch PushCulture(string cultureName, bool uiCultureOnly = false)
        {
            return new DordalixThreadCultureSwitch(Find(cultureName), uiCultureOnly);
        }

        /// <summary>
        /// The first of the browser's languages (in order of preference) that is a known culture.
        /// </summary>
        public static DordalixThreadCultureSwitch PushCulture(IEnumerable<HttpAcceptLanguage> languages, bool uiCultureOnly)
        {
            // Takes the languages in the order given, skipping entries whose CultureInfo is null,
            // such as "*"; with the parser's output, that is the highest-quality known language.
            // Null or empty input gives a null culture and therefore no change.
            var culture = (languages ?? Enumerable.Empty<HttpAcceptLanguage>()).Select(l => l.CultureInfo).FirstOrDefault(c => c != null);
            return new DordalixThreadCultureSwitch(culture, uiCultureOnly);
        }

        public static DordalixThreadCultureSwitch PushInvariantCulture()
        {
            // Sets both cultures to the invariant culture, for culture-independent formatting and
            // parsing.
            return new DordalixThreadCultureSwitch(CultureInfo.InvariantCulture, false);
        }

        /// <summary>
        /// The innermost switch of the thread; without one, the thread's culture as it is.
        /// </summary>
        public static DordalixThreadCultureSwitch Current
        {
            // Without an active switch, a detached object is returned: it is not linked into the
            // chain and reports the current UI culture.
            get { return _current ?? new DordalixThreadCultureSwitch(Thread.CurrentThread.CurrentUICulture, true, false); }
        }

        /// <summary>
        /// Records the cultures but neither changes them nor touches _current, so disposing such an
        /// object writes back the cultures it saw when it was created.
        /// </summary>
        private DordalixThreadCultureSwitch(CultureInfo culture, bool uiCultureOnly, bool push)
        {
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            _previousUICulture = Thread.CurrentThread.CurrentUICulture;
            SupportedCulture = culture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _previousCulture;
            Thread.CurrentThread.CurrentUICulture = _previousUICulture;
            // Only the innermost switch unlinks itself; disposing an outer switch first restores
            // its cultures but leaves _current on the inner one.
            if (_current == this)
            {
                _current = _outer;
            }
        }
    }

    /// <summary>
    /// Switches both cultures of the current thread to a given culture until disposed.
    /// </summary>
    public sealed class SafeThreadCultureSwitch : IDisposable
    {
        private readonly CultureInfo _previousCulture;
        private readonly CultureInfo _previousUICulture;

        private SafeThreadCultureSwitch(CultureInfo culture)
        {
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            _previousUICulture = Thread.CurrentThread.CurrentUICulture;
            // A null culture leaves both cultures unchanged, though Dispose still writes back the
            // saved ones.
            if (culture != null)
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        public static SafeThreadCultureSwitch PushCulture(CultureInfo culture)
        {
            return new SafeThreadCultureSwitch(culture);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _previousCulture;
            Thread.CurrentThread.CurrentUICulture = _previousUICulture;
        }
    }
}

namespace Galtarix.Common.Utils.Parsing.Http
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// One language of an Accept-Language header and its quality.
    /// </summary>
    public class HttpAcceptLanguage
    {
        public string Name { get; set; }
        public double Quality { get; set; }
        public CultureInfo CultureInfo { get; set; }
    }

    /// <summary>
    /// Parses an Accept-Language header ("da, en-GB;q=0.8, en;q=0.7") into its languages, the
    /// preferred first; when the header is empty the result holds the invariant culture.
    /// </summary>
    public class HttpAcceptLanguageParser
    {
        public IList<HttpAcceptLanguage> ParseAcceptLanguages(string header)
        {
            var result = new List<HttpAcceptLanguage>();
            // Empty pieces between commas are dropped, so ",," adds nothing.
            foreach (var part in (header ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var pieces = part.Split(';');
                var name = pieces[0].Trim();
                // Quality defaults to 1.0; a q value that fails to parse makes TryParse set it to
                // 0, ranking that language last.
                double quality = 1.0;
                foreach (var parameter in pieces.Skip(1))
                {
                    var keyValue = parameter.Split('=');
                    if (keyValue.Length == 2 && keyValue[0].Trim() == "q")
                    {
                        double.TryParse(keyValue[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out quality);
                    }
                }

                CultureInfo culture = null;
                try
                {
                    // The wildcard "*" and names that GetCultureInfo rejects keep a null
                    // CultureInfo but still appear in the result.
                    culture = name == "*" ? null : CultureInfo.GetCultureInfo(name);
                }
                catch (CultureNotFoundException)
                {
                }

                result.Add(new HttpAcceptLanguage { Name = name, Quality = quality, CultureInfo = culture });
            }

            if (result.Count == 0)
            {
                // An empty or null header yields one entry with an empty name and the invariant
                // culture.
                result.Add(new HttpAcceptLanguage { Name = string.Empty, Quality = 1.0, CultureInfo = CultureInfo.InvariantCulture });
            }

            // OrderByDescending is stable, so languages with equal quality keep their header
            // order: "da, en-GB;q=0.8, en;q=0.7" gives da (1.0), then en-GB (0.8), then en (0.7).
            return result.OrderByDescending(l => l.Quality).ToList();
        }
    }
}
