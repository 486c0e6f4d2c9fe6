/*
 * Holds two small data carriers: event arguments that report progress as percentages with an
 * optional time span, and a pairing of any value with the text to show for it.
 */
using System;

namespace Galtarix.TaldeRo.Install.HelperClasses
{
    public class ProgressUpdatedEventArgs : EventArgs
    {
        public ProgressUpdatedEventArgs(int progressPercent, int percentRead = 0, int percentMigrated = 0, TimeSpan? timeSpan = null)
        {
            ProgressPercent = progressPercent;
            PercentRead = percentRead;
            PercentMigrated = percentMigrated;
            // A null time span leaves TimeSpan at its default of TimeSpan.Zero, so readers cannot
            // tell an omitted span from a real zero.
            if (timeSpan.HasValue)
            {
                TimeSpan = timeSpan.Value;
            }
        }
        public int ProgressPercent
        {
            get;
            set;
        }
        public int PercentRead
        {
            get;
            set;
        }
        public int PercentMigrated
        {
            get;
            set;
        }
        public TimeSpan TimeSpan
        {
            get;
            set;
        }
    }
    public class ValueDisplayEnum
    {
        /// <summary>
        /// Value is typed as object, so value types passed in are boxed and must be cast back.
        /// </summary>
        public ValueDisplayEnum(Object value, string display)
        {
            Value = value;
            Display = display;
        }
        public Object Value
        {
            get;
            set;
        }
        public string Display
        {
            get;
            set;
        }
    }
}
