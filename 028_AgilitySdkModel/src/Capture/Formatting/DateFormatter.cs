namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model;
    using Interfaces.CoreModelConversion;
    using Server;

    /// <summary>
    /// Date Formatter object as defined by the control data.
    /// 
    /// <para>
    /// Agility UI Designer: Resource tree: Formatter -> New Formatter -> Formatter Dropdown-> Date Formatter.
    /// </para>
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DateFormatter : Formatter, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.Formatter>
    {
        //Variable declaration for setting the date range
        private short minYearRange;
        private short maxYearRange;

        //Variable declaration for setting the way an ambiguous date value will be interpreted
        private short ambiguousDateFormatSetting;
        private StringCollection ambiguousDateFormats;

        // Holds the value of the max year to view the date as YY 
        private short treatTwoDigitDateGreaterThan;

        private string outputDateFormat;

        /// <summary>
        /// The output date delimiter
        /// </summary>
        private string outputDateDelimiter;

        /// <summary>
        /// The month names
        /// </summary>
        private MonthNameCollection monthNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateFormatter"/> class.
        /// </summary>
        public DateFormatter() 
        {
            // These defaults apply only to instances built through this constructor. The data
            // contract serializer skips it, so a deserialized instance whose message omits
            // MinYear, MaxYear or TwoDigitDateGreaterThanValue holds 0 there, and
            // AmbiguousDateFormats holds null. Nothing in this class checks that MinYear is at
            // most MaxYear.
            this.MinYear = 1900;
            this.MaxYear = 2100;
            this.TwoDigitDateGreaterThanValue = 40;

            this.AmbiguousDateFormats = new StringCollection();
        }

        /// <summary>
        /// Gets or sets the min year.
        /// </summary>
        /// <value>The min year.</value>
        [DataMember(Name = "MinYear", Order = 0, IsRequired = false)]
        public short MinYear
        {
            get 
            {
                return this.minYearRange;
            }

            set
            {
                this.minYearRange = value; 
                this.OnPropertyChanged("MinYear");
            }
        }

        /// <summary>
        /// Gets or sets the max year.
        /// </summary>
        /// <value>The max year.</value>
        [DataMember(Name = "MaxYear", Order = 1, IsRequired = false)]
        public short MaxYear
        {
            get 
            {
                return this.maxYearRange;
            }
            
            set
            {
                this.maxYearRange = value; 
                this.OnPropertyChanged("MaxYear");
            }
        }

        /// <summary>
        /// Gets or sets the ambiguous date format setting.
        /// </summary>
        /// <value>The ambiguous date format setting.</value>
        [DataMember(Name = "AmbiguousDateFormatSetting", Order = 2, IsRequired = false)]
        public short AmbiguousDateFormatSetting
        {
            get 
            {
                return this.ambiguousDateFormatSetting;
            }

            set
            {
                this.ambiguousDateFormatSetting = value; 
                this.OnPropertyChanged("AmbiguousDateFormatSetting");
            }
        }

        /// <summary>
        /// Gets or sets the ambiguous date formats.
        /// </summary>
        /// <value>The ambiguous date formats.</value>
        [DataMember(Name = "AmbiguousDateFormats", Order = 3, IsRequired = false)]
        public StringCollection AmbiguousDateFormats
        {
            // The setter accepts null. ConvertToCoreModel then leaves the core
            // AmbiguousDateFormats unassigned.
            get
            {
                return this.ambiguousDateFormats;
            }

            set
            {
                this.ambiguousDateFormats = value; 
                this.OnPropertyChanged("AmbiguousDateFormats");
            }
        }

        /// <summary>
        /// Gets or sets the year value under which all two digit dates are considered with year greater than than value.
        /// </summary>
        /// <value>The two digit date greater than value.</value>
        /// <representer internal="true" />
        [DataMember(Name = "TwoDigitDateGreaterThanValue", Order = 4, IsRequired = false)]
        public short TwoDigitDateGreaterThanValue
        {
            // This value is stored and converted as a plain short, and nothing here limits it to
            // two digits.
            get 
            {
                return this.treatTwoDigitDateGreaterThan;
            }
            
            set
            {
                this.treatTwoDigitDateGreaterThan = value; 
                this.OnPropertyChanged("TwoDigitDateGreaterThanValue");
            }
        }

        /// <summary>
        /// Gets or sets the output date format.
        /// </summary>
        /// <value>The output date format.</value>
        [DataMember(Name = "OutputDateFormat", Order = 5, IsRequired = false)]
        public string OutputDateFormat
        {
            get 
            {
                return this.outputDateFormat;
            }

            set
            {
                this.outputDateFormat = value; 
                this.OnPropertyChanged("OutputDateFormat");
            }
        }

        /// <summary>
        /// Gets or sets the output date delimiter.
        /// </summary>
        /// <value>The delimiter.</value>
        [DataMember(Name = "OutputDateDelimiter", Order = 6, IsRequired = false)]
        public string OutputDateDelimiter
        {
            get 
            {
                return this.outputDateDelimiter;
            }

            set
            {
                this.outputDateDelimiter = value; 
                this.OnPropertyChanged("OutputDateDelimiter");
            }
        }

        /// <summary>
        /// Gets or sets the month names.
        /// </summary>
        /// <value>The month names.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Ok")]
        [DataMember(Name = "MonthNames", Order = 7, IsRequired = false)]
        public MonthNameCollection MonthNames
        {
            get 
            {
                return this.monthNames;
            }
            
            set
            {
                this.monthNames = value; 
                this.OnPropertyChanged("MonthNames");
            }
        }


        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object</returns>
        public override DalsaTix.Core.Model.Capture.Formatting.Formatter ConvertToCoreModel()
        {
            var formatter = new DalsaTix.Core.Model.Capture.Formatting.DateFormatter();
            // The base overload copies AllowEmptyField and returns the same instance, so the cast
            // back to the core DateFormatter holds.
            formatter = (DalsaTix.Core.Model.Capture.Formatting.DateFormatter)ConvertToCoreModel(formatter);

            // When the list is null, the core AmbiguousDateFormats is not assigned. Otherwise the
            // items are copied into a new core list, so later edits here do not reach it.
            if (AmbiguousDateFormats != null)
            {
                formatter.AmbiguousDateFormats = new DalsaTix.Core.Model.StringCollection();
                foreach (var item in AmbiguousDateFormats)
                {
                    formatter.AmbiguousDateFormats.Add(item);
                }
            }

            formatter.AmbiguousDateFormatSetting = this.AmbiguousDateFormatSetting;
            formatter.MaxYear = this.MaxYear;
            formatter.MinYear = this.MinYear;
            formatter.OutputDateFormat = this.OutputDateFormat;
            formatter.OutputDateDelimiter = this.OutputDateDelimiter;
            formatter.TwoDigitDateGreaterThanValue = this.TwoDigitDateGreaterThanValue;

            // MonthNames is converted through its own collection conversion, and the results are
            // added to a new core MonthNameCollection. A null MonthNames leaves the core property
            // unassigned.
            if (this.MonthNames != null)
            {
                var monthNames = this.MonthNames.ConvertToCoreModel();

                formatter.MonthNames = new DalsaTix.Core.Model.Capture.Formatting.MonthNameCollection();

                foreach (var item in monthNames)
                {
                    formatter.MonthNames.Add(item);
                }
            }

            return formatter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.Formatter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // This cast throws InvalidCastException unless the core formatter is a DateFormatter.
            var formatter = (DalsaTix.Core.Model.Capture.Formatting.DateFormatter)coreModelObject;
            base.ConvertFromCoreModel(formatter);

            // AmbiguousDateFormats is always replaced, and a null core list yields an empty one.
            // After this call it is therefore never null.
            this.AmbiguousDateFormats = new Agility.Sdk.Model.Server.StringCollection();
            if (formatter.AmbiguousDateFormats != null)
            {
                foreach (var item in formatter.AmbiguousDateFormats)
                {
                    this.AmbiguousDateFormats.Add(item);
                }
            }

            // Each setter raises PropertyChanged, and MaxYear is assigned before MinYear. For
            // example, going from 1900–2100 to 1700–1800, a handler fired for MaxYear sees MinYear
            // 1900 with MaxYear 1800.
            this.AmbiguousDateFormatSetting = formatter.AmbiguousDateFormatSetting;
            this.MaxYear = formatter.MaxYear;
            this.MinYear = formatter.MinYear;
            this.OutputDateDelimiter = formatter.OutputDateDelimiter;
            this.OutputDateFormat = formatter.OutputDateFormat;
            this.TwoDigitDateGreaterThanValue = formatter.TwoDigitDateGreaterThanValue;

            // A null core MonthNames leaves the current MonthNames unchanged. This differs from
            // AmbiguousDateFormats, which is always replaced.
            if (formatter.MonthNames != null)
            {
                this.MonthNames = new MonthNameCollection();
                this.MonthNames.ConvertFromCoreModel(formatter.MonthNames);
            }
        }
    }
}
