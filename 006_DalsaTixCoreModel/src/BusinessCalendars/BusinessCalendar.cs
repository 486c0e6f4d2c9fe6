/*
 * Models a business calendar of working hours, non-working days, overridden working days,
 * work-pattern override dates and work patterns, and answers working-time questions: the working
 * time between two moments, or the moment a given amount of working time away. Calendar XML comes
 * from the business calendar repository or from a caller. GetSchema wraps it in an inline XDR
 * schema, the private Set...FromXml readers parse it into the public collections and hour fields,
 * and SetupCalendar then rebuilds OurCalendar from them. Every working-time query goes to
 * OurCalendar, unless it has no days, in which case plain clock arithmetic is used. A resource
 * calendar is built by loading the global calendar, through CalendarCache or the database, and
 * then merging the resource's own calendar into it. The Daily* hours may be replaced by that
 * merge. The GlobalDaily* hours keep the loaded values and set the length of one working day when
 * counts of days are converted to and from time spans.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Core.Model.BusinessCalendars
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Serialized as a data contract through its DataMember properties. The public lists and hour
    /// fields are the source data, and OurCalendar is derived from them by SetupCalendar.
    /// SetFromXml, SetData and MergeResourceBusinessCalendar each rebuild it; any other change to
    /// the lists only reaches the working-time queries after such a rebuild. Initialize, run by
    /// both the constructor and OnDeserializing, creates the collections and an OurCalendar, so
    /// they exist before anything is added or deserialized into them.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
    [DataContract]
    public class BusinessCalendar
    {
        public BusinessCalendar()
        {
            // Creates the collections and OurCalendar up front, so the readers and merge can add
            // to the lists without null checks.
            this.Initialize();
        }

        /// <summary>
        /// Daily working hours held as two shifts, each with a start and an end given as hour and
        /// minute. GetDailyWorkingTime builds DateTime values from them, so hours must be 0–23 and
        /// minutes 0–59 or its constructor throws. They feed SetupCalendar and GetAsXml.
        /// MergeResourceBusinessCalendar replaces them with a resource calendar's hours when that
        /// calendar's WorkingHoursSpecified is true.
        /// </summary>
        [DataMember]
        public short DailyStartTime1Hours { get; set; }

        [DataMember]
        public short DailyStartTime1Minutes { get; set; }

        [DataMember]
        public short DailyEndTime1Hours { get; set; }

        [DataMember]
        public short DailyEndTime1Minutes { get; set; }

        [DataMember]
        public short DailyStartTime2Hours { get; set; }

        [DataMember]
        public short DailyStartTime2Minutes { get; set; }

        [DataMember]
        public short DailyEndTime2Hours { get; set; }

        [DataMember]
        public short DailyEndTime2Minutes { get; set; }

        /// <summary>
        /// Copies of the daily hours as loaded by SetFromXml or SetData; unlike the Daily* fields,
        /// MergeResourceBusinessCalendar leaves them unchanged. GetGlobalDailyWorkingTime turns
        /// them into the length of one working day, used to convert between working days and time
        /// spans. For example, shifts of 09:00–12:00 and 13:00–17:00 give a 7-hour day.
        /// </summary>
        [DataMember]
        public short GlobalDailyStartTime1Hours { get; set; }

        [DataMember]
        public short GlobalDailyStartTime1Minutes { get; set; }

        [DataMember]
        public short GlobalDailyEndTime1Hours { get; set; }

        [DataMember]
        public short GlobalDailyEndTime1Minutes { get; set; }

        [DataMember]
        public short GlobalDailyStartTime2Hours { get; set; }

        [DataMember]
        public short GlobalDailyStartTime2Minutes { get; set; }

        [DataMember]
        public short GlobalDailyEndTime2Hours { get; set; }

        [DataMember]
        public short GlobalDailyEndTime2Minutes { get; set; }

        /// <summary>
        /// Resource id of the group whose loaned time is counted; it works together with
        /// UseOnLoanGroupResourceID. Both are copied to OurCalendar only inside
        /// InternalGetWorkingTimeBetweenDates. The loaned-time methods return zero unless the flag
        /// is true and this id is non-empty.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember]
        public string OnLoanGroupResourceID { get; set; }

        /// <summary>
        /// Must be true, together with a non-empty OnLoanGroupResourceID, for the loaned-time
        /// methods to compute anything. The date-arithmetic and IsWorking* methods do not read it;
        /// they clear the calendar's own copy of the on-loan pair before their lookups.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember]
        public bool UseOnLoanGroupResourceID { get; set; }

        /// <summary>
        /// Copied to OurCalendar before each between-dates calculation. Initialize sets it to true,
        /// so it stays true unless a caller or deserialized data changes it.
        /// </summary>
        [DataMember]
        public bool IsResourceGroupValid { get; set; }

        /// <summary>
        /// Set by SetFromXml according to whether the businesscalendar element had a
        /// workinghours/starttime1hours child. MergeResourceBusinessCalendar copies a resource
        /// calendar's daily hours only when that calendar's flag is true.
        /// </summary>
        [DataMember]
        public bool WorkingHoursSpecified { get; set; }

        /// <summary>
        /// Derived calendar that answers the working-time queries. SetupCalendar replaces it with a
        /// new instance built from the collections and daily hours, carrying over only its active
        /// start and end times. Changes made directly to it, such as the add and remove calls
        /// during a merge, therefore last only until the next rebuild.
        /// </summary>
        [DataMember]
        public Calendar OurCalendar { get; set; }

        /// <summary>
        /// Non-working dates read from nwd elements, each with its own debits and credits. During a
        /// merge, each added entry is registered with OurCalendar by the list count right after the
        /// add.
        /// </summary>
        [DataMember]
        public CalendarDayCollection NonworkingDays { get; set; }

        /// <summary>
        /// Dates read from applyworkpattern/overrideworkpatterndate. Each gets an Id equal to the
        /// list count at the moment it was read. A merge adds a resource date only when no existing
        /// entry has an equal Date.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember]
        public CalendarDateCollection OveriddenDays { get; set; }

        /// <summary>
        /// Working days that override the normal pattern, read from wd elements, each with optional
        /// own hours and with debits and credits.
        /// </summary>
        [DataMember]
        public CalendarDayCollection WorkingDays { get; set; }

        /// <summary>
        /// The work pattern marked isdefault, or one with a blank name, in the XML; when several
        /// qualify, the last one read wins. GetData copies it out field by field when it is not
        /// null, and SetData rebuilds it from its input.
        /// </summary>
        [DataMember]
        public WorkPattern DefaultWorkPattern { get; set; }

        /// <summary>
        /// Non-default work patterns. SetWorkPatternFromXml appends to this collection, and
        /// SetFromXml does not reset it, so repeated loads on one instance add to the patterns
        /// already held.
        /// </summary>
        [DataMember]
        public WorkPatternCollection WorkPatterns { get; set; }

        /// <summary>
        /// Creates a new DateTime with the year to second granularity.
        /// </summary>
        /// <param name="dateToCompare">The dateToCompare.</param>
        /// <returns>The DateTime to the object</returns>
        public DateTime GetDateForComparison(DateTime dateToCompare)
        {
            // Rebuilding from the components drops milliseconds and finer ticks and gives
            // DateTimeKind.Unspecified. So 10:15:30.750 and 10:15:30.200 compare equal;
            // InternalGetWorkingTimeBetweenDates relies on this to order its two dates.
            DateTime dt = new DateTime(dateToCompare.Year, dateToCompare.Month, dateToCompare.Day, dateToCompare.Hour, dateToCompare.Minute, dateToCompare.Second);
            return dt;
        }

        /// <summary>
        /// Reads the Business Calendar from the database.
        /// </summary>
        public void ReadFromDatabase()
        {
            // The XML starts as an empty string rather than null, because GetAsXmlFromDatabase
            // checks it is not null before the repository fills it.
            string theXml = string.Empty;

            // Get the original resource Business Calendar
            string resourceId = "7DF43CCDF24611D2804B00104B71BD10"; // because it has to be there - fore-warned is fore-armed!  note that this is different to the def file!
            DateTime? lastModifiedDate = null;

            // Loads the calendar stored under a fixed resource id with calendar year 0, then
            // parses it. The 1900 year is ignored because setupOnlyForCurrentYear is false, so
            // SetupCalendar is called without a single-year range.
            this.GetAsXmlFromDatabase(resourceId, 0, ref lastModifiedDate, ref theXml);
            this.SetFromXml(theXml, false, 1900);
        }

        /// <summary>
        /// Reads the Business Calendar from the database.
        /// </summary>
        /// <param name="resourceId">The resourceId.</param>
        public void ReadFromDatabaseForResource(string resourceId)
        {
            string theXml = string.Empty;

            // Get the Business Calendar
            DateTime? lastModifiedDate = null;

            // Fetches the resource's own calendar XML. Because this call runs on this instance, it
            // also replaces this instance's OveriddenDays with any override dates the repository
            // returns, before the merge below adds the resource's parsed ones.
            this.GetAsXmlFromDatabase(resourceId, 0, ref lastModifiedDate, ref theXml);

            // The resource calendar is parsed into a separate instance so its lists stay apart
            // from the global data already held here; the merge then folds it in and rebuilds
            // OurCalendar. Call this only after the global calendar has been loaded, as LoadData
            // does.
            BusinessCalendar resourceBusCal = new BusinessCalendar();
            resourceBusCal.SetFromXml(theXml, false, 1900);
            this.MergeResourceBusinessCalendar(ref resourceBusCal);
        }

        /// <summary>
        /// Reads the shared properties.
        /// </summary>
        /// <!--<para>Called By BP_BusinessCalendarRead.</para>-->
        public void ReadFromSharedProperties()
        {
            bool useBusinessCalendar = false;
            // The switch is read from GlobalSettings on each call, so a change to it takes effect
            // on the next read.
            useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
            this.ReadFromSharedProperties(useBusinessCalendar);
        }

        /// <summary>
        /// Reads the shared properties.
        /// </summary>
        /// <param name="useBusinessCalendar">if set to <c>true</c> [use business calendar].</param>
        /// <!--<para>Called By BP_BusinessCalendarRead.</para>-> , BP_BusinessCalendarHourSchedule, BP_BusinessCalendarHourScheduleMap.-->
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        public void ReadFromSharedProperties(bool useBusinessCalendar)
        {
            try
            {
                // When the business calendar is off, nothing is loaded and the instance keeps
                // whatever data it already had.
                if (useBusinessCalendar == true)
                {
                    // Initialize the objects which take the information.
                    CalendarDayCollection nonworkingDays = null;
                    CalendarDayCollection overiddenWorkingDays = null;
                    CalendarDay workingHours = null;
                    WorkPattern workPattern = null;
                    CalendarDateCollection overiddenWPDays = null;

                    // Something to take it from the Shared Memory and put it into the classes above to return to BPs.
                    object cachedBusinessCalendar = CalendarCache.GetItem<BusinessCalendarCache>("BusinessCalendar");
                    // On a cache hit the five pieces are restored through SetData, which builds
                    // new objects from them rather than storing the cached ones, and then rebuilds
                    // OurCalendar. SetData requires all five to be non-null.
                    if (cachedBusinessCalendar != null)
                    {
                        BusinessCalendarCache businessCalendar = (BusinessCalendarCache)cachedBusinessCalendar;
                        nonworkingDays = businessCalendar.NonworkingDays;
                        overiddenWorkingDays = businessCalendar.OveriddenWorkingDays;
                        workingHours = businessCalendar.WorkingHours;
                        workPattern = businessCalendar.WorkPattern;
                        overiddenWPDays = businessCalendar.OveriddenWorkPatternDays;
                        this.SetData(ref nonworkingDays, ref overiddenWorkingDays, ref workingHours, ref workPattern, ref overiddenWPDays);
                    }
                    else
                    {
                        // On a miss the global calendar is loaded from the database and
                        // snapshotted into new objects by GetData. The snapshot is stored under
                        // the key "BusinessCalendar", so later reads that find it take the cache
                        // path above.
                        this.ReadFromDatabase();
                        this.GetData(ref nonworkingDays, ref overiddenWorkingDays, ref workingHours, ref workPattern, ref overiddenWPDays);

                        // Add it to the shared memory.
                        BusinessCalendarCache businessCalendar = new BusinessCalendarCache();
                        businessCalendar.NonworkingDays = nonworkingDays;
                        businessCalendar.OveriddenWorkingDays = overiddenWorkingDays;
                        businessCalendar.OveriddenWorkPatternDays = overiddenWPDays;
                        businessCalendar.WorkingHours = workingHours;
                        businessCalendar.WorkPattern = workPattern;
                        CalendarCache.AddItem("BusinessCalendar", businessCalendar);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the data for the specified resource ID
        /// </summary>
        /// <param name="resourceID">The resource ID</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void LoadData(string resourceID)
        {
            // Picks the path from the global switch. When it is off, the method only checks that
            // the resource id exists. When it is on, the global calendar is loaded (cached or from
            // the database) and the resource calendar is then merged into it. This order matters
            // because the merge folds resource data into whatever this instance already holds.
            bool useBusinessCalendar = false;
            useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
            if (useBusinessCalendar == false)
            {
                if (RepositoryFactory.CreateResourceRepository().ValidateResourceId(new ResourceIdentity { Id = resourceID }) == false)
                {
                    // An unknown id becomes a user exception with ErrorCode.UnknownResourceID.
                    // This branch loads no calendar data, so the instance keeps its prior content
                    // either way.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownResourceID, null);
                }
            }
            else
            {
                this.ReadFromSharedProperties(useBusinessCalendar);
                this.ReadFromDatabaseForResource(resourceID);
            }
        }

        /// <summary>
        /// Sets the shared properties.
        /// </summary>
        /// <!--<para>Called By BP_BusinessCalendarRead, BP_BusinessCalendarWrite.</para>-->
        public void SetSharedProperties()
        {
            try
            {
                // Initialize the objects which take the information.
                CalendarDayCollection nonworkingDays = null;
                CalendarDayCollection overiddenWorkingDays = null;
                CalendarDay workingHours = null;
                WorkPattern workPattern = null;
                CalendarDateCollection overiddenWPDays = null;

                // Do a check for the pre-existance of the business calendar in shared memory.
                object cachedBusinessCalendar = CalendarCache.GetItem<BusinessCalendarCache>("BusinessCalendar");
                // The cache lookup happens before the snapshot and only decides between UpdateItem
                // and AddItem. The stored value is always a fresh snapshot, built by GetData, of
                // this instance's current lists, daily hours and default work pattern.
                this.GetData(ref nonworkingDays, ref overiddenWorkingDays, ref workingHours, ref workPattern, ref overiddenWPDays);

                // Put it in the shared memory.
                BusinessCalendarCache businessCalendar = new BusinessCalendarCache();
                businessCalendar.NonworkingDays = nonworkingDays;
                businessCalendar.OveriddenWorkingDays = overiddenWorkingDays;
                businessCalendar.OveriddenWorkPatternDays = overiddenWPDays;
                businessCalendar.WorkingHours = workingHours;
                businessCalendar.WorkPattern = workPattern;
                if (cachedBusinessCalendar != null)
                {
                    CalendarCache.UpdateItem("BusinessCalendar", businessCalendar);
                }
                else
                {
                    CalendarCache.AddItem("BusinessCalendar", businessCalendar);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void Compare(ref BusinessCalendar theCalendar, ref CalendarAuditCollection differences, ref CalendarAuditCollection workPatternDifferences)
        {
            // All three arguments must be non-null. The comparison runs between the two derived
            // OurCalendar instances and writes its results into the two audit collections. Both
            // calendars must therefore have been set up, through SetFromXml, SetData or a merge,
            // after their lists last changed.
            ArgumentValidator.ValidateForNotNull("theCalendar", theCalendar);
            ArgumentValidator.ValidateForNotNull("differences", differences);
            ArgumentValidator.ValidateForNotNull("workPatternDifferences", workPatternDifferences);
            this.OurCalendar.Compare(theCalendar.OurCalendar, ref differences, ref workPatternDifferences);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void WriteToCalendarAuditLog(string callerResourceID, string businessCalendarResourceID, ref CalendarAuditCollection differences)
        {
            // Only the differences collection is checked. The two ids and the collection go
            // straight to the business calendar repository, which receives the collection by
            // reference.
            ArgumentValidator.ValidateForNotNull("differences", differences);
            RepositoryFactory.CreateBusinessCalendarRepository().WriteToCalendarAuditLog(callerResourceID, businessCalendarResourceID, ref differences);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void WriteToWPAuditLog(string callerResourceID, ref CalendarAuditCollection differences)
        {
            // Only the differences collection is checked before it is handed, by reference, to the
            // repository's work-pattern audit log.
            ArgumentValidator.ValidateForNotNull("differences", differences);
            RepositoryFactory.CreateBusinessCalendarRepository().WriteToWPAuditLog(callerResourceID, ref differences);
        }

        /// <summary>
        /// Gets the Work Pattern object from the Calendar (the workpattern in the cache becomes the default one).
        /// </summary>
        /// <param name="workPatternId">The id of the work pattern we want.</param>
        /// <returns>A WorkPattern object</returns>
        public WorkPattern GetWorkPattern(string workPatternId)
        {
            // The id is looked up in OurCalendar rather than in WorkPatterns, so the result
            // reflects patterns added or removed there by a merge even before WorkPatterns is
            // refreshed.
            return this.OurCalendar.GetWorkPattern(workPatternId);
        }

        /// <summary>
        /// Merge the two business calendars
        /// </summary>
        /// <param name="resourceBusCal">The resource Bus Cal.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void MergeResourceWorkPatterns(ref BusinessCalendar resourceBusCal)
        {
            ArgumentValidator.ValidateForNotNull("resourceBusCal", resourceBusCal);

            // Loop through the current resource Work Pattern (resourceBusCal.WorkPatterns) 
            // to Add (overwrite with same id) the global calendar Work Patterns (BusCal.WorkPatterns).
            // This will give us a resource version of Work Pattern 
            // that we can then use to overwrite with Work Pattern from Workpattern Days Overwrite section.
            // Second part of this method is to loop through the data from Workpattern Days Overwrite section.
            // Create a new collection and add all the combined calendar WorkPatterns
            // plus any from the resource WorkPattern which havent been used.
            // Also overwrite any from the above using the Workpattern Days Overwrite section.
            if (resourceBusCal.WorkPatterns != null)
            {
                // Each id in the resource's WorkPatterns list is looked up in the resource's own
                // OurCalendar. A found pattern is added to this calendar and removed from the
                // resource's calendar; an id not found there is skipped.
                foreach (WorkPattern resourceWorkPattern in resourceBusCal.WorkPatterns)
                {
                    if (resourceWorkPattern != null)
                    {
                        string resourceId = resourceWorkPattern.WorkPatternID;
                        WorkPattern globalWorkPattern = resourceBusCal.GetWorkPattern(resourceId);
                        if (globalWorkPattern != null)
                        {
                            this.OurCalendar.AddWorkPattern(globalWorkPattern);
                            // remove the WorkPattern item and it will become the default work pattern
                            resourceBusCal.OurCalendar.RemoveWorkPattern(globalWorkPattern);
                        }
                    }
                }

                // The resource calendar's default pattern, if it has one, is also moved across.
                // GetDefaultWorkPattern is called again for each step because both the add and the
                // remove take the pattern object itself.
                if (resourceBusCal.OurCalendar.GetDefaultWorkPattern() != null)
                {
                    this.OurCalendar.AddWorkPattern(resourceBusCal.OurCalendar.GetDefaultWorkPattern());
                    // remove the WorkPattern item and it will become the default work pattern
                    resourceBusCal.OurCalendar.RemoveWorkPattern(resourceBusCal.OurCalendar.GetDefaultWorkPattern());
                }

                // The public DefaultWorkPattern and WorkPatterns are refreshed from this calendar
                // afterwards, so GetData, SetupCalendar and serialization see the merged set.
                // Nothing here runs when the resource's WorkPatterns is null.
                this.DefaultWorkPattern = this.OurCalendar.UpdateWorkPatternArray1();
                this.WorkPatterns = this.OurCalendar.UpdateWorkPatternArray2();
            }
        }

        /// <summary>
        /// Merge the two business calendars
        /// </summary>
        /// <param name="resourceBusCal">The resource Bus Cal.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void MergeResourceBusinessCalendar(ref BusinessCalendar resourceBusCal)
        {
            // Only resourceBusCal itself is validated. Its NonworkingDays, OveriddenDays,
            // WorkingDays and OurCalendar are read without checks, so they must be non-null; a
            // loaded or freshly constructed calendar has them.
            ArgumentValidator.ValidateForNotNull("resourceBusCal", resourceBusCal);

            // Copy over the data
            int count = 0;
            int endCount = 0;

            // we need to work out what we are OR'ing together by traversing down the resource calendar
            // then by traversing down the global calendar
            endCount = resourceBusCal.NonworkingDays.Count;
            // Non-working days are ORed together. A resource date is added only when this calendar
            // does not already treat it as non-working. The resource's own CalendarDay object is
            // stored, and its position is registered with OurCalendar as the list count after the
            // add; adding to a list of 3 registers 4.
            for (count = 0; count < endCount; count++)
            {
                DateTime dt = resourceBusCal.NonworkingDays[count].Date;
                DebitsCredits dc = new DebitsCredits();
                dc.Assign(resourceBusCal.NonworkingDays[count].DebitsCredits);

                long index = 0;
                DateTime dateToCheck = dt;

                //// Is it in the business calendar as a non-working day.
                if (!this.OurCalendar.IsNonworkingDay(dateToCheck, ref index))
                {
                    this.NonworkingDays.Add(resourceBusCal.NonworkingDays[count]);
                    this.OurCalendar.AddNonworkingDay(dateToCheck, this.NonworkingDays.Count);
                }
            }

            endCount = resourceBusCal.OveriddenDays.Count;
            // Override dates are added only when no existing entry has exactly the same Date, time
            // of day included. An added entry is the resource's own CalendarDate object, with its
            // own Id.
            for (count = 0; count < endCount; count++)
            {
                DateTime overrideWorkingDateTime = resourceBusCal.OveriddenDays[count].Date;               
                DateTime currentDateTime = overrideWorkingDateTime;
                CalendarDate calendarDate = this.OveriddenDays.Find(item => item.Date == currentDateTime);
                if (calendarDate == null)
                {
                    //// override Work Pattern to be merged.
                    this.OveriddenDays.Add(resourceBusCal.OveriddenDays[count]);
                }
            }

            endCount = resourceBusCal.WorkingDays.Count;
            // Working days from the resource always win. Any non-working mark for the date is
            // removed from OurCalendar, and any overridden working day already there for that date
            // is removed. A new day is then appended and registered by the list count after the
            // add.
            for (count = 0; count < endCount; count++)
            {
                DateTime dt = resourceBusCal.WorkingDays[count].Date;

                long index = 0;
                DateTime dateToCheck = dt;
                // The removal is made on OurCalendar only; the NonworkingDays list itself is left
                // as it is.
                if (this.OurCalendar.IsNonworkingDay(dateToCheck, ref index))
                {
                    this.OurCalendar.RemoveNonworkingDay(dateToCheck);
                }

                short startTime1Hours = 0;
                short startTime1Minutes = 0;
                short endTime1Hours = 0;
                short endTime1Minutes = 0;
                short startTime2Hours = 0;
                short startTime2Minutes = 0;
                short endTime2Hours = 0;
                short endTime2Minutes = 0;
                bool workingHoursSpecified = false;
                DateTime overiddenWorkingDateTime = dateToCheck;
                DebitsCredits debitsCredits = new DebitsCredits();
                // IsOveriddenWorkingDay is checked against this.WorkingDays. It also fills the
                // hour and debit-credit locals as outputs, but only its boolean result decides
                // whether the earlier entry for the date is removed.
                if (this.OurCalendar.IsOveriddenWorkingDay(overiddenWorkingDateTime, this.WorkingDays, ref workingHoursSpecified, ref startTime1Hours, ref startTime1Minutes, ref endTime1Hours, ref endTime1Minutes, ref startTime2Hours, ref startTime2Minutes, ref endTime2Hours, ref endTime2Minutes, ref index, ref debitsCredits))
                {
                    this.OurCalendar.RemoveOveriddenWorkingDay(overiddenWorkingDateTime);
                }

                // calDay is added to the list before its fields are filled. Because CalendarDay is
                // a reference type (it is assigned null elsewhere), the stored entry is the same
                // object that is filled in below.
                CalendarDay calDay = new CalendarDay();
                calDay.Date = dt;

                this.WorkingDays.Add(calDay);
                this.OurCalendar.AddOveriddenWorkingDay(dateToCheck, this.WorkingDays.Count);

                calDay.WorkingHoursSpecified = resourceBusCal.WorkingDays[count].WorkingHoursSpecified;
                workingHoursSpecified = calDay.WorkingHoursSpecified;

                // Hours are copied only when the resource day specifies its own; otherwise the new
                // day keeps the hours a new CalendarDay starts with.
                if (workingHoursSpecified)
                {
                    calDay.EndTime1Hours = resourceBusCal.WorkingDays[count].EndTime1Hours;
                    calDay.EndTime1Minutes = resourceBusCal.WorkingDays[count].EndTime1Minutes;
                    calDay.EndTime2Hours = resourceBusCal.WorkingDays[count].EndTime2Hours;
                    calDay.EndTime2Minutes = resourceBusCal.WorkingDays[count].EndTime2Minutes;
                    calDay.StartTime1Hours = resourceBusCal.WorkingDays[count].StartTime1Hours;
                    calDay.StartTime1Minutes = resourceBusCal.WorkingDays[count].StartTime1Minutes;
                    calDay.StartTime2Hours = resourceBusCal.WorkingDays[count].StartTime2Hours;
                    calDay.StartTime2Minutes = resourceBusCal.WorkingDays[count].StartTime2Minutes;
                }

                calDay.Calendar = resourceBusCal.WorkingDays[count].Calendar;
                calDay.IsNonworkingDay = resourceBusCal.WorkingDays[count].IsNonworkingDay;
                // Assign is called on the new day's own DebitsCredits and the result is stored
                // back, so a new CalendarDay must already hold a DebitsCredits instance.
                calDay.DebitsCredits = calDay.DebitsCredits.Assign(resourceBusCal.WorkingDays[count].DebitsCredits);
            }

            // Work patterns are merged after the day lists and before the hours and the rebuild,
            // so SetupCalendar below sees the merged DefaultWorkPattern and WorkPatterns.
            this.MergeResourceWorkPatterns(ref resourceBusCal);

            // permit of the working hours come from both...our first then the users's
            // only needs to happen if the specified boolean is correct...
            if (resourceBusCal.WorkingHoursSpecified)
            {
                // Only the Daily* hours are replaced; the GlobalDaily* hours keep the global
                // calendar's values. OurCalendar is therefore rebuilt with the resource's hours,
                // while day-length conversions still use the global working day.
                this.DailyStartTime1Hours = resourceBusCal.DailyStartTime1Hours;
                this.DailyStartTime1Minutes = resourceBusCal.DailyStartTime1Minutes;
                this.DailyEndTime1Hours = resourceBusCal.DailyEndTime1Hours;
                this.DailyEndTime1Minutes = resourceBusCal.DailyEndTime1Minutes;
                this.DailyStartTime2Hours = resourceBusCal.DailyStartTime2Hours;
                this.DailyStartTime2Minutes = resourceBusCal.DailyStartTime2Minutes;
                this.DailyEndTime2Hours = resourceBusCal.DailyEndTime2Hours;
                this.DailyEndTime2Minutes = resourceBusCal.DailyEndTime2Minutes;
            }

            // The resource's active range replaces this calendar's range before the rebuild,
            // because SetupCalendar carries over only the active start and end of the OurCalendar
            // it replaces.
            this.OurCalendar.ActiveCalendarStartTime = resourceBusCal.OurCalendar.ActiveCalendarStartTime;
            this.OurCalendar.ActiveCalendarEndTime = resourceBusCal.OurCalendar.ActiveCalendarEndTime;
            DateTime rightNow = DateTime.Now;
            // OurCalendar is replaced by a new instance, so what it holds afterwards comes from
            // the merged lists and hours as they now stand, with no single-year limit.
            this.SetupCalendar(false, rightNow, rightNow);
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="nonworkingDays">The nonworking days.</param>
        /// <param name="overiddenWorkingDays">The overidden working days.</param>
        /// <param name="workingHours">The working hours.</param>
        /// <param name="workPattern">The workpattern.</param>
        /// <param name="overiddenWPDays">The overrideen WP days.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public void GetData(ref CalendarDayCollection nonworkingDays, ref CalendarDayCollection overiddenWorkingDays, ref CalendarDay workingHours, ref WorkPattern workPattern, ref CalendarDateCollection overiddenWPDays)
        {
            // Each output is a new collection of new objects built from the items, so callers such
            // as the cache hold objects separate from this instance's lists. When a source
            // collection is null, the matching ref argument is left unchanged; that is why callers
            // pass locals initialized to null.
            if (this.NonworkingDays != null)
            {
                nonworkingDays = new CalendarDayCollection();
                foreach (CalendarDay item in this.NonworkingDays)
                {
                    CalendarDay day = new CalendarDay(item);                    
                    nonworkingDays.Add(day);
                }
            }

            if (this.WorkingDays != null)
            {
                overiddenWorkingDays = new CalendarDayCollection();
                foreach (CalendarDay item in this.WorkingDays)
                {
                    CalendarDay day = new CalendarDay(item);
                    overiddenWorkingDays.Add(day);
                }
            }

            if (this.OveriddenDays != null)
            {
                overiddenWPDays = new CalendarDateCollection();
                foreach (CalendarDate item in this.OveriddenDays)
                {
                    // Override dates are copied by Id and Date only.
                    CalendarDate date = new CalendarDate();
                    date.Id = item.Id;
                    date.Date = item.Date;
                    overiddenWPDays.Add(date);
                }
            }

            // The working-hours day is always created. Its Date is the current time and its hours
            // are the Daily* values, not the GlobalDaily* ones, so a snapshot taken after a merge
            // carries the merged hours.
            workingHours = new CalendarDay();            
            workingHours.Date = DateTime.Now;
            workingHours.EndTime1Hours = this.DailyEndTime1Hours;
            workingHours.EndTime1Minutes = this.DailyEndTime1Minutes;
            workingHours.EndTime2Hours = this.DailyEndTime2Hours;
            workingHours.EndTime2Minutes = this.DailyEndTime2Minutes;
            workingHours.StartTime1Hours = this.DailyStartTime1Hours;   
            workingHours.StartTime1Minutes = this.DailyStartTime1Minutes;
            workingHours.StartTime2Hours = this.DailyStartTime2Hours;
            workingHours.StartTime2Minutes = this.DailyStartTime2Minutes;

            // The default pattern is rebuilt field by field, day by day. A day's DebitsCredits is
            // copied only when present, through Assign on the new day's own instance. WorkPatterns
            // is not part of the snapshot.
            if (this.DefaultWorkPattern != null)
            {
                workPattern = new WorkPattern();
                workPattern.EndDate = this.DefaultWorkPattern.EndDate;
                workPattern.EndDateSpecified = this.DefaultWorkPattern.EndDateSpecified;
                workPattern.IsDefault = this.DefaultWorkPattern.IsDefault;
                workPattern.IsGlobal = this.DefaultWorkPattern.IsGlobal;
                workPattern.StartDate = this.DefaultWorkPattern.StartDate;
                workPattern.StartDateSpecified = this.DefaultWorkPattern.StartDateSpecified;
                workPattern.WorkPatternID = this.DefaultWorkPattern.WorkPatternID;
                workPattern.WorkPatternName = this.DefaultWorkPattern.WorkPatternName;
                if (this.DefaultWorkPattern.WorkPatternDays != null)
                {
                    workPattern.WorkPatternDays = new WorkPatternDayCollection();
                    foreach (WorkPatternDay item in this.DefaultWorkPattern.WorkPatternDays)
                    {
                        WorkPatternDay day = new WorkPatternDay();
                        day.DayOfWeek = item.DayOfWeek;
                        day.EndTime1Hours = item.EndTime1Hours;
                        day.EndTime1Minutes = item.EndTime1Minutes;
                        day.EndTime2Hours = item.EndTime2Hours;
                        day.EndTime2Minutes = item.EndTime2Minutes;
                        day.IsWorkingDay = item.IsWorkingDay;
                        day.StartTime1Hours = item.StartTime1Hours;
                        day.StartTime1Minutes = item.StartTime1Minutes;                        
                        day.StartTime2Hours = item.StartTime2Hours;
                        day.StartTime2Minutes = item.StartTime2Minutes;
                        if (item.DebitsCredits != null)
                        {
                            day.DebitsCredits = day.DebitsCredits.Assign(item.DebitsCredits);
                        }

                        workPattern.WorkPatternDays.Add(day);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the arrays of values into the Web Service object.
        /// </summary>
        /// <param name="nonworkingDays">The nonworking days.</param>
        /// <param name="overiddenWorkingDays">The overridden working days.</param>
        /// <param name="workingHours">The working hours.</param>
        /// <param name="workPattern">The workpattern.</param>
        /// <param name="overiddenWPDays">The overridden working patterns.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void SetData(ref CalendarDayCollection nonworkingDays, ref CalendarDayCollection overiddenWorkingDays, ref CalendarDay workingHours, ref WorkPattern workPattern, ref CalendarDateCollection overiddenWPDays)
        {      
            // All five inputs must be non-null. Every list is replaced by new objects built from
            // the inputs, so later changes to the inputs do not reach this instance. WorkPatterns
            // is left untouched.
            ArgumentValidator.ValidateForNotNull("nonWorkingDays", nonworkingDays);
            ArgumentValidator.ValidateForNotNull("overiddenWorkingDays", overiddenWorkingDays);
            ArgumentValidator.ValidateForNotNull("workingHours", workingHours);
            ArgumentValidator.ValidateForNotNull("workPattern", workPattern);
            ArgumentValidator.ValidateForNotNull("overiddenWPDays", overiddenWPDays);

            // Set up the new arrays to store the data.
            this.NonworkingDays = new CalendarDayCollection();
            foreach (CalendarDay item in nonworkingDays)
            {
                CalendarDay day = new CalendarDay(item);              
                this.NonworkingDays.Add(day);
            }

            this.WorkingDays = new CalendarDayCollection();
            foreach (CalendarDay item in overiddenWorkingDays)
            {
                CalendarDay day = new CalendarDay(item);
                this.WorkingDays.Add(day);
            }

            this.OveriddenDays = new CalendarDateCollection();
            foreach (CalendarDate item in overiddenWPDays)
            {
                CalendarDate date = new CalendarDate();
                date.Id = item.Id;
                date.Date = item.Date;
                this.OveriddenDays.Add(date);
            }

            // The single working-hours day sets both the Daily* and the GlobalDaily* hours. After
            // SetData, the day length used for conversions therefore matches the hours OurCalendar
            // is built with.
            this.DailyEndTime1Hours = workingHours.EndTime1Hours;
            this.DailyEndTime1Minutes = workingHours.EndTime1Minutes;
            this.DailyEndTime2Hours = workingHours.EndTime2Hours;
            this.DailyEndTime2Minutes = workingHours.EndTime2Minutes;
            this.DailyStartTime1Hours = workingHours.StartTime1Hours;
            this.DailyStartTime1Minutes = workingHours.StartTime1Minutes;
            this.DailyStartTime2Hours = workingHours.StartTime2Hours;
            this.DailyStartTime2Minutes = workingHours.StartTime2Minutes;
           
            // Get the 'combined' global workingday values
            // Bear in mind if the workingday is the resource calendar, these will be replaced in the merge.
            this.GlobalDailyEndTime1Hours = workingHours.EndTime1Hours;
            this.GlobalDailyEndTime1Minutes = workingHours.EndTime1Minutes;
            this.GlobalDailyEndTime2Hours = workingHours.EndTime2Hours;
            this.GlobalDailyEndTime2Minutes = workingHours.EndTime2Minutes;
            this.GlobalDailyStartTime1Hours = workingHours.StartTime1Hours;
            this.GlobalDailyStartTime1Minutes = workingHours.StartTime1Minutes;
            this.GlobalDailyStartTime2Hours = workingHours.StartTime2Hours;
            this.GlobalDailyStartTime2Minutes = workingHours.StartTime2Minutes;

            // Set up the default work pattern.
            this.DefaultWorkPattern = new WorkPattern();
            this.DefaultWorkPattern.EndDate = workPattern.EndDate;
            this.DefaultWorkPattern.EndDateSpecified = workPattern.EndDateSpecified;
            this.DefaultWorkPattern.IsDefault = workPattern.IsDefault;
            this.DefaultWorkPattern.IsGlobal = workPattern.IsGlobal;
            this.DefaultWorkPattern.StartDate = workPattern.StartDate;
            this.DefaultWorkPattern.StartDateSpecified = workPattern.StartDateSpecified;
            this.DefaultWorkPattern.WorkPatternID = workPattern.WorkPatternID;
            this.DefaultWorkPattern.WorkPatternName = workPattern.WorkPatternName;
            // Days are copied one by one. When the input has no day collection, the new default
            // pattern keeps whatever WorkPatternDays a new WorkPattern starts with.
            if (workPattern.WorkPatternDays != null)
            {
                this.DefaultWorkPattern.WorkPatternDays = new WorkPatternDayCollection();
                foreach (WorkPatternDay item in workPattern.WorkPatternDays)
                {
                    WorkPatternDay day = new WorkPatternDay();
                    day.DayOfWeek = item.DayOfWeek;
                    day.EndTime1Hours = item.EndTime1Hours;
                    day.EndTime1Minutes = item.EndTime1Minutes;
                    day.EndTime2Hours = item.EndTime2Hours;
                    day.EndTime2Minutes = item.EndTime2Minutes;
                    day.IsWorkingDay = item.IsWorkingDay;
                    day.StartTime1Hours = item.StartTime1Hours;
                    day.StartTime1Minutes = item.StartTime1Minutes;
                    day.StartTime2Hours = item.StartTime2Hours;
                    day.StartTime2Minutes = item.StartTime2Minutes;
                    if (item.DebitsCredits != null)
                    {
                        day.DebitsCredits = day.DebitsCredits.Assign(item.DebitsCredits);
                    }

                    this.DefaultWorkPattern.WorkPatternDays.Add(day);
                }
            }

            // Reassign the calendar.
            this.SetupCalendar(false, DateTime.Now, DateTime.Now);
        }

        /// <summary>
        /// Sets up working, override and non Working days from an XML file format.
        /// </summary>
        /// <param name="xml">The xml file as a string.</param>
        /// <param name="setupOnlyForCurrentYear">If set to true then only sets up for the current year.</param>
        /// <param name="year">Year we want to calender</param>
        public void SetFromXml(string xml, bool setupOnlyForCurrentYear, short year)
        {
            try
            {
                // GetSchema wraps the XML in a Root element after an inline schema, which is why
                // every absolute XPath used by the readers starts at /Root/businesscalendar. Any
                // exception from parsing or reading propagates to the caller.
                XPathNavigator xPathNavigator = new XmlData(this.GetSchema(xml)).XmlDocument.CreateNavigator();

                // The day lists and DefaultWorkPattern are reset before reading, so the XML
                // replaces them rather than adding to them. WorkPatterns and the hour fields are
                // not reset here.
                this.OveriddenDays = new CalendarDateCollection();
                this.NonworkingDays = new CalendarDayCollection();
                this.WorkingDays = new CalendarDayCollection();
                this.DefaultWorkPattern = new WorkPattern();

                // Non-working days, working days and override dates are read first, and the
                // readers append to the lists just created. Override ids therefore start at 0.
                this.SetNonworkingDaysFromXml(xPathNavigator);
                this.SetWorkingDaysFromXml(xPathNavigator);
                this.SetOverriddenWorkPatternDaysFromXml(xPathNavigator);

                //// set the current hours
                const string businessCalendarXpath = "/Root/businesscalendar";
                // If there is no businesscalendar element, the current hours and
                // WorkingHoursSpecified are kept, because the temporaries below start from them.
                // If the element exists without a workinghours child, the hours are still kept but
                // the flag becomes false.
                XPathNavigator workingHoursNode = xPathNavigator.SelectSingleNode(businessCalendarXpath);

                // Start off with the standard hours we have no overrides!
                bool tempWorkingHoursSpecified = this.WorkingHoursSpecified;
                short tempDailyStartTime1Hours = this.DailyStartTime1Hours;
                short tempDailyStartTime1Minutes = this.DailyStartTime1Minutes;
                short tempDailyEndTime1Hours = this.DailyEndTime1Hours;
                short tempDailyEndTime1Minutes = this.DailyEndTime1Minutes;
                short tempDailyStartTime2Hours = this.DailyStartTime2Hours;
                short tempDailyStartTime2Minutes = this.DailyStartTime2Minutes;
                short tempDailyEndTime2Hours = this.DailyEndTime2Hours;
                short tempDailyEndTime2Minutes = this.DailyEndTime2Minutes;

                if (workingHoursNode != null)
                {
                    this.SetWorkingHoursFromXml(workingHoursNode, ref tempWorkingHoursSpecified, ref tempDailyStartTime1Hours, ref tempDailyStartTime1Minutes, ref tempDailyEndTime1Hours, ref tempDailyEndTime1Minutes, ref tempDailyStartTime2Hours, ref tempDailyStartTime2Minutes, ref tempDailyEndTime2Hours, ref tempDailyEndTime2Minutes);
                }

                // The same values become both the Daily* and the GlobalDaily* hours, so right
                // after loading the two sets agree; only a later merge can make them differ.
                this.WorkingHoursSpecified = tempWorkingHoursSpecified;
                this.DailyStartTime1Hours = tempDailyStartTime1Hours;
                this.DailyStartTime1Minutes = tempDailyStartTime1Minutes;
                this.DailyEndTime1Hours = tempDailyEndTime1Hours;
                this.DailyEndTime1Minutes = tempDailyEndTime1Minutes;
                this.DailyStartTime2Hours = tempDailyStartTime2Hours;
                this.DailyStartTime2Minutes = tempDailyStartTime2Minutes;
                this.DailyEndTime2Hours = tempDailyEndTime2Hours;
                this.DailyEndTime2Minutes = tempDailyEndTime2Minutes;

                this.GlobalDailyStartTime1Hours = tempDailyStartTime1Hours;
                this.GlobalDailyStartTime1Minutes = tempDailyStartTime1Minutes;
                this.GlobalDailyEndTime1Hours = tempDailyEndTime1Hours;
                this.GlobalDailyEndTime1Minutes = tempDailyEndTime1Minutes;
                this.GlobalDailyStartTime2Hours = tempDailyStartTime2Hours;
                this.GlobalDailyStartTime2Minutes = tempDailyStartTime2Minutes;
                this.GlobalDailyEndTime2Hours = tempDailyEndTime2Hours;
                this.GlobalDailyEndTime2Minutes = tempDailyEndTime2Minutes;

                // The active range must be on OurCalendar before SetupCalendar runs, because
                // SetupCalendar copies it from the calendar it replaces. Work patterns are read
                // last, before the rebuild that uses them.
                this.GetResourceActiveStatusFromXml(xPathNavigator);
                this.SetWorkPatternFromXml(xPathNavigator);

                // Without setupOnlyForCurrentYear, the calendar is built with useStartAndEndDate
                // false and the current time as both dates. With it, the range runs from 1 January
                // to 31 December, both at midnight, of the given year. That year must be between 1
                // and 9999, or the DateTime constructor throws.
                if (!setupOnlyForCurrentYear)
                {
                    DateTime rightNow = DateTime.Now;
                    this.SetupCalendar(false, rightNow, rightNow);
                }
                else
                {
                    DateTime firstDate = new DateTime(year, 1, 1, 0, 0, 0);
                    DateTime lastDate = new DateTime(year, 12, 31, 0, 0, 0);
                    this.SetupCalendar(true, firstDate, lastDate);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Updates the database from XML.
        /// </summary>
        /// <param name="callerResourceID">ResourceID of the caller of this method.</param>
        /// <param name="busCalResourceID">ResourceID of the Business Calendar we are updating</param>
        /// <param name="calendarYear">The calendar year.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="lastModifiedDate">Date last modified</param>
        /// <param name="xml">XML string containing the calendar year data to write to database</param>
        /// <param name="newModifiedDate">The new modified date.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void UpdateDatabaseFromXml(string callerResourceID, string busCalResourceID, short calendarYear, bool overwrite, DateTime lastModifiedDate, string xml, ref DateTime newModifiedDate)
        {
            // STEP 1: Begin "businesscalendar" tag
            XPathNavigator xPathNavigator = new XmlData(this.GetSchema(xml)).XmlDocument.CreateNavigator();
            // The caller's XML is wrapped with the schema and parsed here. The repository receives
            // both the raw string and navigators over the parsed document; the second is
            // positioned on /Root/businesscalendar and is null if that element is missing.
            const string calInfoRootTag = "businesscalendar";
            const string calInfoRootXpath = "/Root/" + calInfoRootTag;
            XPathNavigator rootNode = xPathNavigator.SelectSingleNode(calInfoRootXpath);

            // calendarYear, overwrite and lastModifiedDate are passed through unchanged, and
            // newModifiedDate is filled by the repository.
            RepositoryFactory.CreateBusinessCalendarRepository().UpdateDatabaseFromXml(callerResourceID, busCalResourceID, calendarYear, overwrite, lastModifiedDate, xml, ref newModifiedDate, xPathNavigator, rootNode);
        }

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>The data with the schema.</returns>
        public string GetSchema(string xml)
        {
            // Builds an XML-Data Reduced (XDR) schema named businesscalendarschema. It declares
            // each element type with its data type or its allowed children and counts. The
            // caller's XML is then placed after the schema inside a Root element. The start tag
            // from CreateBusinessCalendarRootStartTag points at this schema through
            // x-schema:#businesscalendarschema.
            string resourceInfoElementType = " <ElementType name=\"resstartdate\" dt:type=\"datetime\" /> ";
            resourceInfoElementType += " <ElementType name=\"resenddate\" dt:type=\"datetime\" /> ";

            string overrideWPDate = " <ElementType name=\"overrideworkpatterndate\" dt:type=\"datetime\" /> ";

            string resourceInfo = " <ElementType name=\"resourceinfo\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            resourceInfo += " <element type=\"resstartdate\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            resourceInfo += " <element type=\"resenddate\" minOccurs=\"0\" maxOccurs=\"1\" />  ";
            resourceInfo += " </ElementType>  ";

            string applyWorkPattern = " <ElementType name=\"applyworkpattern\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            applyWorkPattern += " <element type=\"overrideworkpatterndate\" minOccurs=\"0\" maxOccurs=\"*\" /> ";
            applyWorkPattern += " </ElementType>  ";

            string str1 = " <AttributeType name=\"dbversion\" dt:type=\"r8\"/> ";
            str1 += " <ElementType name=\"nwdd\" dt:type=\"datetime\" /> ";
            str1 += " <ElementType name=\"starttime1hours\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"starttime1mins\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"endtime1hours\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"endtime1mins\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"starttime2hours\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"starttime2mins\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"endtime2hours\" dt:type=\"i2\" /> ";
            str1 += " <ElementType name=\"endtime2mins\" dt:type=\"i2\" /> ";
            string str2 = " <ElementType name=\"comment\" dt:type=\"string\" /> ";
            str2 += resourceInfo;
            str2 += applyWorkPattern;
            str2 += " <ElementType name=\"nwd\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str2 += " <element type=\"nwdd\" minOccurs=\"1\" maxOccurs=\"1\" /> ";
            str2 += " <element type=\"comment\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str2 += " <element type=\"debitscredits\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str2 += " </ElementType> ";
            string str3 = " <ElementType name=\"wdd\" dt:type=\"datetime\" /> ";
            str3 += " <ElementType name=\"nonworkingdays\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str3 += " <element type=\"nwd\" minOccurs=\"0\" maxOccurs=\"*\" /> ";
            str3 += " </ElementType> ";
            string str4 = " <ElementType name=\"wd\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str4 += " <element type=\"wdd\" minOccurs=\"1\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"workinghours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"debitscredits\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"comment\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " </ElementType> ";
            str4 += " <ElementType name=\"workingdays\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str4 += " <element type=\"wd\" minOccurs=\"0\" maxOccurs=\"*\" /> ";
            str4 += " </ElementType> ";
            str4 += " <ElementType name=\"workinghours\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str4 += " <element type=\"starttime1hours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"starttime1mins\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"endtime1hours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"endtime1mins\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"starttime2hours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"starttime2mins\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"endtime2hours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " <element type=\"endtime2mins\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str4 += " </ElementType> ";
            string str5 = " <ElementType name=\"dayofweek\" dt:type=\"i2\" /> ";
            str5 += " <ElementType name=\"isworkingday\" dt:type=\"i2\" /> ";
            str5 += " <ElementType name=\"workpatternid\" dt:type=\"string\" /> ";
            str5 += " <ElementType name=\"name\" dt:type=\"string\" /> ";
            str5 += " <ElementType name=\"startdate\" dt:type=\"datetime\" /> ";
            str5 += " <ElementType name=\"enddate\" dt:type=\"datetime\" /> ";
            str5 += " <ElementType name=\"startdatespecified\" dt:type=\"boolean\" /> ";
            str5 += " <ElementType name=\"enddatespecified\" dt:type=\"boolean\" /> ";
            str5 += " <ElementType name=\"isdefault\" dt:type=\"boolean\" /> ";
            str5 += " <ElementType name=\"isglobal\" dt:type=\"boolean\" /> ";
            str5 += " <ElementType name=\"workpatternday\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str5 += " <element type=\"dayofweek\" minOccurs=\"1\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"isworkingday\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"workinghours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"debitscredits\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"comment\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " </ElementType> ";
            str5 += " <ElementType name=\"workpattern\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str5 += " <element type=\"workpatternid\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"name\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"isdefault\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"startdatespecified\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"startdate\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"enddatespecified\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"enddate\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"isglobal\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str5 += " <element type=\"workpatternday\" minOccurs=\"0\" maxOccurs=\"*\" /> ";
            str5 += " </ElementType> ";
            string str6 = " <ElementType name=\"timecategoryid\" dt:type=\"i4\" />  ";
            str6 += " <ElementType name=\"durationinmins\" dt:type=\"i4\" /> ";
            str6 += " <ElementType name=\"debitorcredit\" dt:type=\"i2\" /> ";
            str6 += " <ElementType name=\"timecategoryname\" dt:type=\"string\" /> ";
            str6 += " <ElementType name=\"onloantogroupresourceid\" dt:type=\"string\" /> ";
            str6 += " <ElementType name=\"onloantogroupresourcename\" dt:type=\"string\" /> ";
            str6 += " <ElementType name=\"uniqueid\" dt:type=\"string\" /> ";
            str6 += " <ElementType name=\"debitcredit\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str6 += " <element type=\"timecategoryid\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " <element type=\"timecategoryname\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " <element type=\"debitorcredit\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " <element type=\"durationinmins\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " <element type=\"onloantogroupresourceid\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " <element type=\"onloantogroupresourcename\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " <element type=\"uniqueid\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str6 += " </ElementType> ";
            string str7 = " <ElementType name=\"debitscredits\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str7 += " <element type=\"debitcredit\" minOccurs=\"0\" maxOccurs=\"*\" /> ";
            str7 += " </ElementType> ";
            // The businesscalendar element requires exactly one nonworkingdays child. It allows at
            // most one each of resourceinfo, applyworkpattern, workingdays and workinghours, plus
            // any number of workpattern elements. The closed model with order seq fixes them in
            // that sequence.
            str7 += " <ElementType name=\"businesscalendar\" model=\"closed\" order=\"seq\" content=\"eltOnly\"> ";
            str7 += " <attribute type=\"dbversion\"/> ";
            str7 += " <element type=\"resourceinfo\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str7 += " <element type=\"applyworkpattern\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str7 += " <element type=\"nonworkingdays\" minOccurs=\"1\" maxOccurs=\"1\" /> ";
            str7 += " <element type=\"workingdays\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str7 += " <element type=\"workinghours\" minOccurs=\"0\" maxOccurs=\"1\" /> ";
            str7 += " <element type=\"workpattern\" minOccurs=\"0\" maxOccurs=\"*\" /> ";
            str7 += " </ElementType> ";
            str7 += " </Schema>  ";

            //// Add to main XML
            string strMyBusci = "<?xml version=\"1.0\"?> ";
            strMyBusci += "<Root> ";
            strMyBusci += "<Schema name=\"businesscalendarschema\" ";
            strMyBusci += " xmlns=\"urn:schemas-microsoft-com:xml-data\" ";
            strMyBusci += " xmlns:dt=\"urn:schemas-microsoft-com:datatypes\"> ";
            strMyBusci += str1;
            strMyBusci += resourceInfoElementType;
            strMyBusci += overrideWPDate;
            strMyBusci += str2;
            strMyBusci += str3;
            strMyBusci += str4;
            strMyBusci += str5;
            strMyBusci += str6;
            strMyBusci += str7;
            // The caller's XML is inserted as-is after the schema. It must be a well-formed
            // fragment without its own XML declaration, since a declaration may only appear at the
            // very start of a document.
            strMyBusci += xml;
            strMyBusci += "</Root>";
            return strMyBusci;
        }

        /// <summary> Create Business Calendar Root Start Tag column value to string value. </summary>
        /// 
        /// <param name="businessCalendarRootTag">         [in] string containing the root start tag.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void CreateBusinessCalendarRootStartTag(ref string businessCalendarRootTag)
        {
            string tagName = "businesscalendar";
            businessCalendarRootTag = string.Empty;
            businessCalendarRootTag = businessCalendarRootTag + "<";
            businessCalendarRootTag = businessCalendarRootTag + tagName;
            businessCalendarRootTag = businessCalendarRootTag + " ";
            string schemaName = "#businesscalendarschema";
            businessCalendarRootTag = businessCalendarRootTag + "xmlns";
            businessCalendarRootTag = businessCalendarRootTag + "=\"";
            businessCalendarRootTag = businessCalendarRootTag + "x-schema:";
            businessCalendarRootTag = businessCalendarRootTag + schemaName;
            businessCalendarRootTag = businessCalendarRootTag + "\" ";
            businessCalendarRootTag = businessCalendarRootTag + "dbversion";
            businessCalendarRootTag = businessCalendarRootTag + "=\"";

            string dbVersion = "5.5.0.0";
            businessCalendarRootTag = businessCalendarRootTag + dbVersion;
            businessCalendarRootTag = businessCalendarRootTag + "\" ";
            businessCalendarRootTag = businessCalendarRootTag + "xmlns:dt";
            businessCalendarRootTag = businessCalendarRootTag + "=\"";
            businessCalendarRootTag = businessCalendarRootTag + "urn:schemas-microsoft-com:datatypes";
            businessCalendarRootTag = businessCalendarRootTag + "\" ";
            businessCalendarRootTag = businessCalendarRootTag + ">";
        }

        /// <summary>
        /// Gets the data in XML format
        /// </summary>
        /// <param name="xml">The xml memeber.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetAsXml(ref string xml)
        {
            // Writes only the non-working dates and the Daily* hours. Working days, override
            // dates, work patterns, resource info and debits and credits are left out, so passing
            // the result back to SetFromXml restores only the non-working dates and hours.
            XmlDocument xmlDocument = new XmlDocument();
            string strBusinessCalendarXml = string.Empty;
            string strBusinessCalendarRootTag = "businesscalendar";
            this.CreateBusinessCalendarRootStartTag(ref strBusinessCalendarXml);
            // The elements are built under a throwaway wrapper element. Its InnerXml yields just
            // the children as text, which is then placed between the hand-built start tag and the
            // end tag.
            XmlElement elementCalendarInformation = xmlDocument.CreateElement("dummyTagForPort");
            XmlElement elementCalendarInformationElements = xmlDocument.CreateElement("nonworkingdays");

            long endCount = this.NonworkingDays.Count;
            for (long i = 0; i < endCount; i++)
            {
                XmlElement elementNonWorkingType = xmlDocument.CreateElement("nwd");

                DateTime nwd = this.NonworkingDays[(int)i].Date;

                XmlElement elementNonWorkingDate = xmlDocument.CreateElement("nwdd");
                // Each date is converted by VariableConverter with the universal format without
                // milliseconds before being written as text.
                elementNonWorkingDate.InnerText = VariableConverter.ConvertToUniversalTime(nwd, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();

                elementNonWorkingType.AppendChild(elementNonWorkingDate);
                elementCalendarInformationElements.AppendChild(elementNonWorkingType);
            }

            elementCalendarInformation.AppendChild(elementCalendarInformationElements);

            // The hours are written in the element order that the schema's seq model for
            // workinghours requires, each as an invariant-culture integer.
            XmlElement elementWorkingHours = xmlDocument.CreateElement("workinghours");
            XmlElement elementDailyStart1Hours = xmlDocument.CreateElement("starttime1hours");
            elementDailyStart1Hours.InnerText = this.DailyStartTime1Hours.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyStart1Hours);

            XmlElement elementDailyStart1Minutes = xmlDocument.CreateElement("starttime1mins");
            elementDailyStart1Minutes.InnerText = this.DailyStartTime1Minutes.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyStart1Minutes);

            XmlElement elementDailyEnd1Hours = xmlDocument.CreateElement("endtime1hours");
            elementDailyEnd1Hours.InnerText = this.DailyEndTime1Hours.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyEnd1Hours);

            XmlElement elementDailyEnd1Minutes = xmlDocument.CreateElement("endtime1mins");
            elementDailyEnd1Minutes.InnerText = this.DailyEndTime1Minutes.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyEnd1Minutes);

            XmlElement elementDailyStart2Hours = xmlDocument.CreateElement("starttime2hours");
            elementDailyStart2Hours.InnerText = this.DailyStartTime2Hours.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyStart2Hours);

            XmlElement elementDailyStart2Minutes = xmlDocument.CreateElement("starttime2mins");
            elementDailyStart2Minutes.InnerText = this.DailyStartTime2Minutes.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyStart2Minutes);

            XmlElement elementDailyEnd2Hours = xmlDocument.CreateElement("endtime2hours");
            elementDailyEnd2Hours.InnerText = this.DailyEndTime2Hours.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyEnd2Hours);

            XmlElement elementDailyEnd2Minutes = xmlDocument.CreateElement("endtime2mins");
            elementDailyEnd2Minutes.InnerText = this.DailyEndTime2Minutes.ToString(CultureInfo.InvariantCulture);
            elementWorkingHours.AppendChild(elementDailyEnd2Minutes);
            
            elementCalendarInformation.AppendChild(elementWorkingHours);

            // Add final XML
            strBusinessCalendarXml += elementCalendarInformation.InnerXml;

            // Root end tag
            string strBusinessCalendarEndRootTag = "</";
            strBusinessCalendarEndRootTag += strBusinessCalendarRootTag;
            strBusinessCalendarEndRootTag += ">";
            strBusinessCalendarXml += strBusinessCalendarEndRootTag;
            xml = strBusinessCalendarXml;
        }      

        /// <summary>
        /// Gets the data from the database in Xml format
        /// </summary>
        /// <param name="busCalResourceId">The business calendar resource Id.</param>
        /// <param name="calendarYear">The year.</param>
        /// <param name="lastModifiedDate">The last modified date.</param>
        /// <param name="xml">The xml.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void GetAsXmlFromDatabase(string busCalResourceId, short calendarYear, ref DateTime? lastModifiedDate, ref string xml)
        {
            // xml must be non-null on entry even though it is an output; the callers shown start
            // it as string.Empty. The repository fills xml, lastModifiedDate and the list of
            // override dates.
            ArgumentValidator.ValidateForNotNull("xml", xml);
            CalendarDateCollection pData = new CalendarDateCollection();
            RepositoryFactory.CreateBusinessCalendarRepository().GetAsXmlFromDatabase(ref pData, busCalResourceId, calendarYear, ref lastModifiedDate, ref xml);
            // When the repository returns a list, OveriddenDays is replaced by copies of its Id
            // and Date, even if the list is empty. When it returns null, OveriddenDays is left as
            // it was.
            if (pData != null)
            {
                this.OveriddenDays = new CalendarDateCollection();

                if (pData.Count > 0)
                {
                    foreach (CalendarDate item in pData)
                    {
                        CalendarDate date = new CalendarDate();
                        date.Id = item.Id;
                        date.Date = item.Date;
                        this.OveriddenDays.Add(date);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the working time between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingTimeBetweenDates(DateTime fromDate, DateTime toDate, ref long days, ref long hours, ref long minutes, ref long seconds)
        {
            // Working time from OurCalendar is split into whole working days of the global day
            // length, and the remainder into hours, minutes and seconds. With a 7-hour global day,
            // 16 h 30 min of working time gives days 2 (14 h), hours 2, minutes 30, seconds 0.
            // With no global first shift set, the working day counts as 24 hours.
            TimeSpan span = new TimeSpan();
            this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);
            long countOfDays = 0;
            // Repeated subtraction keeps the remainder as a TimeSpan, so its components can be
            // read off directly below.
            while (span.TotalSeconds >= dailyWorkingTime.TotalSeconds)
            {
                countOfDays++;
                span -= dailyWorkingTime;
            }

            days = countOfDays;
            hours = span.Hours;
            minutes = span.Minutes;
            seconds = span.Seconds;
        }

        /// <summary>
        /// Gets the working days between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="days">The days.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingDaysBetweenDates(DateTime fromDate, DateTime toDate, ref long days)
        {
            // Same split as GetWorkingTimeBetweenDates, but only whole working days are returned
            // and the remainder is dropped. For example, 20 h of working time with a 7-hour day
            // gives 2.
            TimeSpan span = new TimeSpan();
            this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);
            long countOfDays = 0;
            while (span.TotalSeconds >= dailyWorkingTime.TotalSeconds)
            {
                countOfDays++;
                span -= dailyWorkingTime;
            }

            days = countOfDays;
        }

        /// <summary>
        /// Gets the working hours between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="hours">The hours.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingHoursBetweenDates(DateTime fromDate, DateTime toDate, ref long hours)
        {
            TimeSpan span = new TimeSpan();
            this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
            // The cast truncates TotalHours toward zero, so 7 h 59 min gives 7.
            hours = (long)span.TotalHours;
        }

        /// <summary>
        /// Gets the debits credits for resource.
        /// </summary>
        /// <param name="startDate">From date.</param>
        /// <param name="endDate">To date.</param>
        /// <param name="debits">Debits time.</param>
        /// <param name="credits">Credits time.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetDebitsCreditsForResource(DateTime startDate, DateTime endDate, ref TimeSpan debits, ref TimeSpan credits)
        {
            TimeSpan debitsTotal = new TimeSpan(0, 0, 0);
            TimeSpan creditsTotal = new TimeSpan(0, 0, 0);

            // Both totals start at zero and are filled by OurCalendar for the range; its results
            // then replace the caller's values.
            this.OurCalendar.GetDebitsCreditsForResource(startDate, endDate, ref debitsTotal, ref creditsTotal);

            debits = debitsTotal;
            credits = creditsTotal;
        }

        /// <summary>
        /// Gets the working minutes between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="minutes">The minutes.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingMinutesBetweenDates(DateTime fromDate, DateTime toDate, ref long minutes)
        {
            TimeSpan span = new TimeSpan();
            this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
            // Fractional minutes are dropped by the cast, so 90 min 59 s gives 90.
            minutes = (long)span.TotalMinutes;
        }

        /// <summary>
        /// Gets the working seconds between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingSecondsBetweenDates(DateTime fromDate, DateTime toDate, ref long seconds)
        {
            TimeSpan span = new TimeSpan();
            this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
            // Any fraction of a second in the span is dropped by the cast.
            seconds = (long)span.TotalSeconds;
        }

        /// <summary>
        /// Gets the future date using working time.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingTime(DateTime fromDate, long days, long hours, long minutes, long seconds)
        {
            // days is turned into working time by adding the global day length that many times;
            // hours, minutes and seconds are then added as a plain span. With a 7-hour day, 2 days
            // and 3 hours mean 17 hours of working time to move forward. The three-argument
            // TimeSpan constructor accepts values beyond a day's range, so 30 hours is 30 hours.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, 0, 0, 0);
            // A days value of zero or less adds nothing to the span.
            for (int count = 0; count < (int)days; count++)
            {
                span += dailyWorkingTime;
            }

            span += new TimeSpan((int)hours, (int)minutes, (int)seconds);
            return this.InternalGetFutureDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the future date using working days.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingDays(DateTime fromDate, long days)
        {
            // A whole number of global working days: 3 days with a 7-hour day is 21 hours of
            // working time. 0 days returns fromDate unchanged.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, 0, 0, 0);
            for (int count = 0; count < (int)days; count++)
            {
                span += dailyWorkingTime;
            }

            return this.InternalGetFutureDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the future date using working hours.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="hours">The hours.</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingHours(DateTime fromDate, long hours)
        {
            // Hours go straight into the span with no day conversion; zero hours returns fromDate
            // unchanged.
            TimeSpan span = new TimeSpan(0, (int)hours, 0, 0);
            return this.InternalGetFutureDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the future date using working minutes.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="minutes">The minutes.</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingMinutes(DateTime fromDate, long minutes)
        {
            // Minutes go straight into the span, so 90 minutes is 1 h 30 min of working time.
            TimeSpan span = new TimeSpan(0, 0, (int)minutes, 0);
            return this.InternalGetFutureDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the future date using working seconds.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingSeconds(DateTime fromDate, long seconds)
        {
            // Seconds go straight into the span; zero returns fromDate unchanged.
            TimeSpan span = new TimeSpan(0, 0, 0, (int)seconds);
            return this.InternalGetFutureDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the past date using working time.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingTime(DateTime fromDate, long days, long hours, long minutes, long seconds)
        {
            // Mirrors GetFutureDateUsingWorkingTime, building the span the same way but moving
            // backward from fromDate.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, 0, 0, 0);
            for (int count = 0; count < (int)days; count++)
            {
                span += dailyWorkingTime;
            }

            span += new TimeSpan((int)hours, (int)minutes, (int)seconds);
            return this.InternalGetPastDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the past date using working days.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingDays(DateTime fromDate, long days)
        {
            // Whole global working days counted backward: 2 days with a 7-hour day step back 14
            // hours of working time.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, 0, 0, 0);
            for (int count = 0; count < (int)days; count++)
            {
                span += dailyWorkingTime;
            }

            return this.InternalGetPastDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the past date using working hours.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="hours">The hours.</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingHours(DateTime fromDate, long hours)
        {
            // Hours step back directly, with no day conversion.
            TimeSpan span = new TimeSpan(0, (int)hours, 0, 0);
            return this.InternalGetPastDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the past date using working minutes.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="minutes">The minutes.</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingMinutes(DateTime fromDate, long minutes)
        {
            // Minutes step back directly, with no day conversion.
            TimeSpan span = new TimeSpan(0, 0, (int)minutes, 0);
            return this.InternalGetPastDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Gets the past date using working seconds.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingSeconds(DateTime fromDate, long seconds)
        {
            // Seconds step back directly, with no day conversion.
            TimeSpan span = new TimeSpan(0, 0, 0, (int)seconds);
            return this.InternalGetPastDateUsingWorkingTime(fromDate, span);
        }

        /// <summary>
        /// Check if the date being checked is a working time
        /// </summary>
        /// <param name="checkDate">The check date.</param>
        /// <returns>True if is working time</returns>
        public bool IsWorkingTime(DateTime checkDate)
        {
            // Milliseconds are dropped before the lookup. A calendar with no days answers false
            // here, whereas IsWorkingDay answers true in the same case.
            bool isWorkingDay = true;
            DateTime dateToCheck = new DateTime(checkDate.Year, checkDate.Month, checkDate.Day, checkDate.Hour, checkDate.Minute, checkDate.Second);
            if (this.OurCalendar.Days.Count != 0)
            {
                int calendarIndex = 0;
                // The on-loan pair copied onto OurCalendar by an earlier between-dates call is
                // cleared first, so this lookup always runs with it off.
                this.OurCalendar.UseOnLoanGroupResourceID = false;
                this.OurCalendar.OnLoanGroupResourceID = string.Empty;
                CalendarDay throwAway = this.OurCalendar.GetCalendarDay(dateToCheck, ref calendarIndex);
                // If no CalendarDay is found for the date, the result stays true.
                if (throwAway != null)
                {
                    isWorkingDay = throwAway.IsWorkingDateTime(dateToCheck);
                }
            }
            else
            {
                isWorkingDay = false;
            }

            return isWorkingDay;
        }

        /// <summary>
        /// Check if the date being checked is a working day
        /// </summary>
        /// <param name="checkDate">The check date.</param>
        /// <returns>True if is working day</returns>
        public bool IsWorkingDay(DateTime checkDate)
        {
            // Same lookup as IsWorkingTime, but asks whether the whole day is a working day. Both
            // an empty calendar and a date with no CalendarDay give true.
            bool isWorkingDay = true;
            DateTime dateToCheck = new DateTime(checkDate.Year, checkDate.Month, checkDate.Day, checkDate.Hour, checkDate.Minute, checkDate.Second);
            if (this.OurCalendar.Days.Count != 0)
            {
                int calendarIndex = 0;
                this.OurCalendar.UseOnLoanGroupResourceID = false;
                this.OurCalendar.OnLoanGroupResourceID = string.Empty;
                CalendarDay throwAway = this.OurCalendar.GetCalendarDay(dateToCheck, ref calendarIndex);
                if (throwAway != null)
                {
                    isWorkingDay = throwAway.IsWorkingDay();
                }
            }            
            else
            {
                isWorkingDay = true;
            }

            return isWorkingDay;
        }

        /// <summary>
        /// Gets the working seconds breakdown.
        /// </summary>
        /// <param name="totalSeconds">The total seconds.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingSecondsBreakdown(long totalSeconds, ref long days, ref long hours, ref long minutes, ref long seconds)
        {
            // Unlike GetWorkingTimeBetweenDates, this splits on the Daily* hours, so after a merge
            // the resource's own day length is used. For example, 37,000 seconds with an 8-hour
            // day gives 1 day and 2 h 16 min 40 s. totalSeconds is cast to int before the span is
            // built.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, 0, 0, (int)totalSeconds);
            long countOfDays = 0;
            while (span.TotalSeconds >= dailyWorkingTime.TotalSeconds)
            {
                countOfDays++;
                span -= dailyWorkingTime;
            }

            days = countOfDays;
            hours = span.Hours;
            minutes = span.Minutes;
            seconds = span.Seconds;
        }

        /// <summary>
        /// Gets the working minutes breakdown.
        /// </summary>
        /// <param name="totalMinutes">The total minutes.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingMinutesBreakdown(long totalMinutes, ref long days, ref long hours, ref long minutes, ref long seconds)
        {
            // 600 minutes with an 8-hour day gives 1 day and 2 hours. seconds is always 0 here,
            // since both the total and the day length are whole minutes.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, 0, (int)totalMinutes, 0);
            long countOfDays = 0;
            while (span.TotalSeconds >= dailyWorkingTime.TotalSeconds)
            {
                countOfDays++;
                span -= dailyWorkingTime;
            }

            days = countOfDays;
            hours = span.Hours;
            minutes = span.Minutes;
            seconds = span.Seconds;
        }

        /// <summary>
        /// Gets the working hours breakdown.
        /// </summary>
        /// <param name="totalHours">The total hours.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetWorkingHoursBreakdown(long totalHours, ref long days, ref long hours, ref long minutes, ref long seconds)
        {
            // 20 hours with an 8-hour day gives 2 days and 4 hours. Minutes appear only if the day
            // length has them: a 7 h 30 min day leaves 5 h 0 min from 20 h.
            TimeSpan dailyWorkingTime = new TimeSpan();
            this.GetDailyWorkingTime(ref dailyWorkingTime);
            TimeSpan span = new TimeSpan(0, (int)totalHours, 0, 0);
            long countOfDays = 0;
            while (span.TotalSeconds >= dailyWorkingTime.TotalSeconds)
            {
                countOfDays++;
                span -= dailyWorkingTime;
            }

            days = countOfDays;
            hours = span.Hours;
            minutes = span.Minutes;
            seconds = span.Seconds;
        }               

        /// <summary>
        /// Gets a value indicating whether this instance uses the business calendar.
        /// </summary>
        /// <returns>true if this instance use business calendar</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public bool GetUseBusinessCalendar()
        {
            // The switch is read from GlobalSettings on every call rather than being stored on the
            // instance.
            return GlobalSettings.UseBusinessCalendar;
        }

        /// <summary> Gets the seconds breakdown. </summary>
        /// <param name="totalSeconds">The total seconds.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetSecondsBreakdown(long totalSeconds, ref long days, ref long hours, ref long minutes, ref long seconds)
        {
            // Plain 24-hour days, with no calendar involved: 90,061 seconds gives 1 day, 1 hour, 1
            // minute and 1 second.
            TimeSpan span = new TimeSpan(0, 0, 0, (int)totalSeconds);
            days = span.Days;
            hours = span.Hours;
            minutes = span.Minutes;
            seconds = span.Seconds;
        }

        /// <summary>
        /// Gets the minutes breakdown.
        /// </summary>
        /// <param name="totalMinutes">The total minutes.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetMinutesBreakdown(long totalMinutes, ref long days, ref long hours, ref long minutes)
        {
            // Plain 24-hour days: 1,500 minutes gives 1 day, 1 hour and 0 minutes.
            TimeSpan span = new TimeSpan(0, 0, (int)totalMinutes, 0);
            days = span.Days;
            hours = span.Hours;
            minutes = span.Minutes;
        }

        /// <summary>
        /// Gets the hours breakdown.
        /// </summary>
        /// <param name="totalHours">The total hours.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetHoursBreakdown(long totalHours, ref long days, ref long hours)
        {
            // Plain 24-hour days: 50 hours gives 2 days and 2 hours.
            TimeSpan span = new TimeSpan(0, (int)totalHours, 0, 0);
            days = span.Days;
            hours = span.Hours;
        }

        /// <summary>
        /// Get the loan time between dates
        /// </summary>
        /// <param name="fromDate">Date from</param>
        /// <param name="toDate">Date to</param>
        /// <param name="days">out parameter: number of days</param>
        /// <param name="hours">out parameter: number of hours</param>
        /// <param name="minutes">out parameter: number of minutes</param>
        /// <param name="seconds">out parameter: number of seconds</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetLoanedTimeBetweenDates(DateTime fromDate, DateTime toDate, ref long days, ref long hours, ref long minutes, ref long seconds)
        {
            // Loaned time is computed only when the on-loan flag is set and a group id is present;
            // otherwise all four outputs are zero.
            if (this.UseOnLoanGroupResourceID && !string.IsNullOrEmpty(this.OnLoanGroupResourceID))
            {
                // GetOnlyLoanCredit is set on OurCalendar and not reset here. It stays set until
                // OurCalendar is replaced by SetupCalendar or changed elsewhere.
                this.OurCalendar.GetOnlyLoanCredit = true;

                TimeSpan span = new TimeSpan();
                TimeSpan loanspan = new TimeSpan();

                // Get the span
                this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
                // The between-dates call must run first, as it copies the on-loan settings to
                // OurCalendar. LoanTimespan is read from OurCalendar after it, and the working
                // span itself is not returned.
                loanspan = this.OurCalendar.LoanTimespan;

                TimeSpan dailyWorkingTime = new TimeSpan();
                this.GetGlobalDailyWorkingTime(ref dailyWorkingTime);

                // Split into days with the global day length, as in GetWorkingTimeBetweenDates.
                long countOfDays = 0;
                while (loanspan.TotalSeconds >= dailyWorkingTime.TotalSeconds)
                {
                    countOfDays++;
                    loanspan -= dailyWorkingTime;
                }

                days = countOfDays;
                hours = loanspan.Hours;
                minutes = loanspan.Minutes;
                seconds = loanspan.Seconds;
            }
            else
            {
                days = 0;
                hours = 0;
                minutes = 0;
                seconds = 0;
            }
        }

        /// <summary>
        /// Gets the loaned seconds between dates.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="seconds">The seconds.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        public void GetLoanedSecondsBetweenDates(DateTime fromDate, DateTime toDate, ref long seconds)
        {
            // Same conditions and order of calls as GetLoanedTimeBetweenDates. Returns the whole
            // loaned span in seconds, with any fraction dropped, or zero when on-loan is off.
            if (this.UseOnLoanGroupResourceID && !string.IsNullOrEmpty(this.OnLoanGroupResourceID))
            {
                this.OurCalendar.GetOnlyLoanCredit = true;

                TimeSpan span = new TimeSpan();
                TimeSpan loanspan = new TimeSpan();

                // Get the span
                this.InternalGetWorkingTimeBetweenDates(fromDate, toDate, ref span);
                loanspan = this.OurCalendar.LoanTimespan;
                seconds = (long)loanspan.TotalSeconds;
            }
            else
            {
                seconds = 0;
            }
        }

        /// <summary>
        /// Calculates the sla date.
        /// </summary>
        /// <param name="fromDate"> The from date.</param>
        /// <param name="slaStatus">The sla status.</param>
        /// <param name="timeOccursInFuture">If set to <c>true</c> [time occurs in future].</param>
        /// <returns>The SLA date</returns>
        public DateTime CalculateSlaDate(DateTime fromDate, TimeSpan slaStatus, bool timeOccursInFuture)
        {           
            // Each component of slaStatus is read as working time, and its Days become whole
            // global working days. A span of 1 day 2 hours with a 7-hour working day therefore
            // means 9 hours of working time. Fractions of a second in slaStatus are ignored.
            if (timeOccursInFuture == true)
            {
                return this.GetFutureDateUsingWorkingTime(fromDate, slaStatus.Days, slaStatus.Hours, slaStatus.Minutes, slaStatus.Seconds);
            }

            return this.GetPastDateUsingWorkingTime(fromDate, slaStatus.Days, slaStatus.Hours, slaStatus.Minutes, slaStatus.Seconds);
        }

        /// <summary>
        /// Gets the resource active status from XML.
        /// </summary>
        /// <param name="xmlParentNode">The XML parent node.</param>
        private void GetResourceActiveStatusFromXml(XPathNavigator xmlParentNode)
        {
            // Sets the active start and end of OurCalendar from the resourceinfo element. When
            // that element is missing nothing changes, so the range carried into SetupCalendar is
            // whatever OurCalendar already held.
            ArgumentValidator.ValidateForNotNull("xmlParentNode", xmlParentNode);
            XPathNavigator xmlElement = null;
            try
            {
                const string resourceInfoXpath = "//businesscalendar//resourceinfo";
                XPathNavigator resourceInfoNode = xmlParentNode.SelectSingleNode(resourceInfoXpath);                
                if (resourceInfoNode != null)
                {
                    const string resourceStartDateXpath = "resstartdate";
                    xmlElement = resourceInfoNode.SelectSingleNode(resourceStartDateXpath);
                    DateTime? resStartDate = null;
                    // An empty element is treated like a missing one.
                    if (xmlElement != null && string.IsNullOrEmpty(xmlElement.Value) == false)
                    {
                        resStartDate = xmlElement.ValueAsDateTime;
                    }

                    const string resourceEndDateXpath = "resenddate";
                    xmlElement = resourceInfoNode.SelectSingleNode(resourceEndDateXpath);
                    DateTime? resEndDate = null;
                    if (xmlElement != null && string.IsNullOrEmpty(xmlElement.Value) == false)
                    {
                        resEndDate = xmlElement.ValueAsDateTime;
                    }

                    if (this.OurCalendar == null)
                    {
                        this.OurCalendar = new Calendar();
                    }

                    if (resStartDate.HasValue == true)
                    {
                        this.OurCalendar.ActiveCalendarStartTime = resStartDate.Value; 
                    }
                    else
                    {
                        // A missing start defaults to 1 January, midnight, five years before the
                        // current year. A missing end defaults to 31 December, midnight, five
                        // years after it, so the default window spans eleven calendar years.
                        int year = DateTime.Now.Year - 5;
                        DateTime useStartDateStart;
                        useStartDateStart = new DateTime(year, 1, 1, 0, 0, 0);
                        this.OurCalendar.ActiveCalendarStartTime = useStartDateStart;
                    }

                    if (resEndDate.HasValue == true)
                    {
                        this.OurCalendar.ActiveCalendarEndTime = resEndDate.Value; 
                    }
                    else
                    {
                        int year = DateTime.Now.Year + 5;
                        DateTime useEndDateEnd;
                        useEndDateEnd = new DateTime(year, 12, 31, 0, 0, 0);
                        this.OurCalendar.ActiveCalendarEndTime = useEndDateEnd;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the overidden day values from XML
        /// </summary>
        /// <param name="xmlElement">The node to get the values from.</param>
        private void SetOverriddenWorkPatternDaysFromXml(XPathNavigator xmlElement)
        {
            // Each overrideworkpatterndate element becomes a CalendarDate whose Id is the list
            // count before the add, so after SetFromXml's reset the Ids run 0, 1, 2 in document
            // order. A value that is not a valid dateTime makes ValueAsDateTime throw.
            ArgumentValidator.ValidateForNotNull("xmlElement", xmlElement);

            try
            {
                const string overriddenWpDateXpath = "//businesscalendar//applyworkpattern//overrideworkpatterndate";
                XPathNodeIterator currentXmlNode = xmlElement.Select(overriddenWpDateXpath);
                if (currentXmlNode != null)
                {
                    while (currentXmlNode.MoveNext())
                    {
                        DateTime dateTimeValue = currentXmlNode.Current.ValueAsDateTime;
                        CalendarDate date = new CalendarDate();
                        date.Date = dateTimeValue;
                        date.Id = this.OveriddenDays.Count;
                        this.OveriddenDays.Add(date);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the work pattern detail from XML.
        /// </summary>
        /// <param name="xmlParentNode">The XML node.</param>
        /// <param name="workpatternID">The workpattern ID.</param>
        /// <param name="workpatternName">Name of the workpattern.</param>
        /// <param name="isDefault">if set to <c>true</c> [is default].</param>
        /// <param name="useStartDate">if set to <c>true</c> [use start date].</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="useEndDate">if set to <c>true</c> [use end date].</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="isGlobal">if set to <c>true</c> [is global].</param>
        private void GetWorkPatternDetailFromXml(XPathNavigator xmlParentNode, ref string workpatternID, ref string workpatternName, ref bool isDefault, ref bool useStartDate, ref DateTime? startDate, ref bool useEndDate, ref DateTime? endDate, ref bool isGlobal)
        {
            // The workpatternid and name elements must be present, because their Value is read
            // without a null check. The date flags, dates, isdefault and isglobal are optional;
            // when they are missing, the caller's values are kept.
            XPathNavigator xmlElement = null;
            try
            {
                const string workPatternIdXpath = "workpatternid";
                const string nameXpath = "name";
                const string startDateSpecifiedXpath = "startdatespecified";
                const string startDateXpath = "startdate";
                const string endDateSpecifiedXpath = "enddatespecified";
                const string endDateXpath = "enddate";
                const string isDefaultXpath = "isdefault";
                const string isGlobalXpath = "isglobal";

                xmlElement = xmlParentNode.SelectSingleNode(workPatternIdXpath);
                string id = xmlElement.Value;
                // A missing or whitespace-only id is replaced by a new GUID string from
                // BinaryConverter, so each such pattern gets its own id.
                if (id == null || string.IsNullOrEmpty(id.TrimEnd()))
                {
                    id = BinaryConverter.GenerateGuid();
                }

                workpatternID = id;
                xmlElement = xmlParentNode.SelectSingleNode(nameXpath);
                workpatternName = xmlElement.Value;
                xmlElement = xmlParentNode.SelectSingleNode(startDateSpecifiedXpath);
                if (xmlElement != null)
                {
                    // The flag may be a word or a number. Text longer than two characters is read
                    // with ValueAsBoolean, as in "true" or "false". Anything shorter is read as an
                    // integer, where 0 is false and any other number, such as "1" or "-1", is
                    // true. A short non-numeric value makes ValueAsInt throw.
                    if (xmlElement.Value.Length > 2)
                    {
                        useStartDate = xmlElement.ValueAsBoolean;
                    }
                    else if (xmlElement.ValueAsInt == 0)
                    {
                        useStartDate = false;
                    }
                    else
                    {
                        useStartDate = true;
                    }
                }

                // The start date is read only when the flag is true; a missing or empty startdate
                // then gives null.
                if (useStartDate == true)
                {
                    xmlElement = xmlParentNode.SelectSingleNode(startDateXpath);
                    if (xmlElement != null && string.IsNullOrEmpty(xmlElement.Value) == false)
                    {
                        startDate = xmlElement.ValueAsDateTime;
                    }
                    else
                    {
                        startDate = null;
                    }
                }
                else
                {
                    startDate = null;
                }

                xmlElement = xmlParentNode.SelectSingleNode(endDateSpecifiedXpath);
                // The end date flag and date follow the same rules as the start date above.
                if (xmlElement != null)
                {
                    if (xmlElement.Value.Length > 2)
                    {
                        useEndDate = xmlElement.ValueAsBoolean;
                    }
                    else if (xmlElement.ValueAsInt == 0)
                    {
                        useEndDate = false;
                    }
                    else
                    {
                        useEndDate = true;
                    }
                }

                if (useEndDate == true)
                {
                    xmlElement = xmlParentNode.SelectSingleNode(endDateXpath);
                    if (xmlElement != null && string.IsNullOrEmpty(xmlElement.Value) == false)
                    {
                        endDate = xmlElement.ValueAsDateTime;
                    }
                    else
                    {
                        endDate = null;
                    }
                }
                else
                {
                    endDate = null;
                }

                xmlElement = xmlParentNode.SelectSingleNode(isDefaultXpath);
                if (xmlElement != null)
                {
                    isDefault = xmlElement.ValueAsBoolean;
                }

                xmlElement = xmlParentNode.SelectSingleNode(isGlobalXpath);
                if (xmlElement != null)
                {
                    isGlobal = xmlElement.ValueAsBoolean;
                }

                // A blank name makes the pattern the default, whatever isdefault said, and names
                // it DEFAULT.
                if (string.IsNullOrEmpty(workpatternName.TrimEnd()) == true)
                {
                    workpatternName = "DEFAULT";
                    isDefault = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the work pattern.
        /// </summary>
        /// <param name="xmlElement">The XML node.</param>
        private void SetWorkPatternFromXml(XPathNavigator xmlElement)
        {
            XPathNavigator xmlProperty = null;

            try
            {
                const string businessCalendarElementName = "businesscalendar";
                const string workPatternElementName = "workpattern";
                // Reads each /Root/businesscalendar/workpattern element. A pattern marked default
                // replaces DefaultWorkPattern, so with several defaults the last in document order
                // is kept. Other patterns are appended to WorkPatterns, which is created on first
                // use.
                string xpathText = "/Root/" + businessCalendarElementName + "/" + workPatternElementName;
                XPathNodeIterator currentXmlNode = xmlElement.Select(xpathText);
                if (currentXmlNode != null)
                {
                    while (currentXmlNode.MoveNext())
                    {
                        WorkPattern newWorkPattern = new WorkPattern();

                        string strWorkpatternID = string.Empty;
                        string strWorkpatternName = string.Empty;
                        DateTime? dtStartDate = null;
                        DateTime? dtEndDate = null;
                        bool isDefault = false;
                        bool useStartDate = false;
                        bool useEndDate = false;
                        bool isGlobal = false;

                        // The locals start as false and null, so missing optional elements give a
                        // non-default, non-global pattern with no start or end date.
                        this.GetWorkPatternDetailFromXml(currentXmlNode.Current, ref strWorkpatternID, ref strWorkpatternName, ref isDefault, ref useStartDate, ref dtStartDate, ref useEndDate, ref dtEndDate, ref isGlobal);
                        newWorkPattern.WorkPatternID = strWorkpatternID;
                        newWorkPattern.WorkPatternName = strWorkpatternName;
                        newWorkPattern.IsDefault = isDefault;
                        newWorkPattern.IsGlobal = isGlobal;
                        newWorkPattern.EndDate = dtEndDate;
                        newWorkPattern.EndDateSpecified = useEndDate;
                        newWorkPattern.StartDate = dtStartDate;
                        newWorkPattern.StartDateSpecified = useStartDate;

                        const string workPatternDayElementName = "workpatternday";
                        XPathNodeIterator currentWPDXmlNode = currentXmlNode.Current.Select(workPatternDayElementName);
                        if (currentWPDXmlNode != null)
                        {
                            const string dayOfWeekElementName = "dayofweek";
                            const string isWorkingDayElementName = "isworkingday";
                            WorkPatternDayCollection workpatternDayCollection = new WorkPatternDayCollection();
                            while (currentWPDXmlNode.MoveNext())
                            {
                                WorkPatternDay workpatternDay = new WorkPatternDay();
                                // dayofweek and isworkingday are required for every
                                // workpatternday. dayofweek is cast to the model's own
                                // Enumerations.DayOfWeek, not System.DayOfWeek.
                                xmlProperty = currentWPDXmlNode.Current.SelectSingleNode(dayOfWeekElementName);
                                workpatternDay.DayOfWeek = (Enumerations.DayOfWeek)xmlProperty.ValueAsInt;

                                xmlProperty = currentWPDXmlNode.Current.SelectSingleNode(isWorkingDayElementName);
                                workpatternDay.IsWorkingDay = (short)xmlProperty.ValueAsInt;

                                // When a day has no workinghours child, all eight hour values stay
                                // 0: the locals start at 0, and SetWorkingHoursFromXml then only
                                // clears hoursSpecified.
                                bool hoursSpecified = false;
                                short startTime1Hours = 0;
                                short startTime1Minutes = 0;
                                short endTime1Hours = 0;
                                short endTime1Minutes = 0;
                                short startTime2Hours = 0;
                                short startTime2Minutes = 0;
                                short endTime2Hours = 0;
                                short endTime2Minutes = 0;

                                this.SetWorkingHoursFromXml(currentWPDXmlNode.Current, ref hoursSpecified, ref startTime1Hours, ref startTime1Minutes, ref endTime1Hours, ref endTime1Minutes, ref startTime2Hours, ref startTime2Minutes, ref endTime2Hours, ref endTime2Minutes);
                                workpatternDay.StartTime1Hours = startTime1Hours;
                                workpatternDay.StartTime1Minutes = startTime1Minutes;
                                workpatternDay.EndTime1Hours = endTime1Hours;
                                workpatternDay.EndTime1Minutes = endTime1Minutes;
                                workpatternDay.StartTime2Hours = startTime2Hours;
                                workpatternDay.StartTime2Minutes = startTime2Minutes;
                                workpatternDay.EndTime2Hours = endTime2Hours;
                                workpatternDay.EndTime2Minutes = endTime2Minutes;

                                // Every day gets a debits-and-credits object, empty when the XML
                                // has none.
                                DebitCreditCollection debitsCreditsCollection = new DebitCreditCollection();
                                this.SetDebitsCreditsFromXml(currentWPDXmlNode.Current, ref debitsCreditsCollection);
                                DebitsCredits debitsCreditsNew = new DebitsCredits();
                                debitsCreditsNew.DebitCredits = debitsCreditsCollection;
                                workpatternDay.DebitsCredits = workpatternDay.DebitsCredits.Assign(debitsCreditsNew);
                                workpatternDayCollection.Add(workpatternDay);
                            }

                            newWorkPattern.WorkPatternDays = workpatternDayCollection;
                        }

                        if (isDefault == true)
                        {
                             this.DefaultWorkPattern = newWorkPattern;
                        }
                        else
                        {
                            if (this.WorkPatterns == null)
                            {
                                this.WorkPatterns = new WorkPatternCollection();
                            }

                            this.WorkPatterns.Add(newWorkPattern);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Sets the debits credits from XML.
        /// </summary>
        /// <param name="xmlParentNode">The xml element node.</param>
        /// <param name="debitsCredits">The debits and credits.</param>
        private void SetDebitsCreditsFromXml(XPathNavigator xmlParentNode, ref DebitCreditCollection debitsCredits)
        {
            // Appends one DebitCredit for each debitscredits/debitcredit under the given node,
            // creating the collection if it is null. timecategoryid, timecategoryname and
            // debitorcredit must be present, since they are read without null checks.
            XPathNavigator xmlElement = null;
            try
            {
                if (debitsCredits == null)
                {
                    debitsCredits = new DebitCreditCollection();
                }

                const string debitsCreditsElementName = "debitscredits";
                const string debitCreditElementName = "debitcredit";
                const string xPathText = debitsCreditsElementName + "/" + debitCreditElementName;
                // The path is relative, so only the direct debitscredits child of the given node
                // is read, not those of other days elsewhere in the document.
                XPathNodeIterator currentXmlNode = xmlParentNode.Select(xPathText);
                if (currentXmlNode != null)
                {
                    const string timeCategoryIdElementName = "timecategoryid";
                    const string timeCategoryNameElementName = "timecategoryname";
                    const string debitOrCreditElementName = "debitorcredit";
                    const string durationInMinutesElementName = "durationinmins";
                    const string onLoanToGroupResourceIdElementName = "onloantogroupresourceid";
                    const string onLoanToGroupResourceNameElementName = "onloantogroupresourcename";
                    const string uniqueIdElementName = "uniqueid";
                    while (currentXmlNode.MoveNext())
                    {
                        DebitCredit debitCredits = new DebitCredit();
                        xmlElement = currentXmlNode.Current.SelectSingleNode(timeCategoryIdElementName);
                        debitCredits.TimeCategoryID = xmlElement.ValueAsLong;

                        xmlElement = currentXmlNode.Current.SelectSingleNode(timeCategoryNameElementName);
                        debitCredits.TimeCategoryName = xmlElement.Value;

                        xmlElement = currentXmlNode.Current.SelectSingleNode(debitOrCreditElementName);
                        debitCredits.DebitOrCredit = (short)xmlElement.ValueAsInt;
                        
                        // This is in the schema but Totall Agility never sends it back as Dalsatix does, so do this as a check.
                        xmlElement = currentXmlNode.Current.SelectSingleNode(durationInMinutesElementName);
                        if (xmlElement != null)
                        {
                            debitCredits.DurationInMinutes = xmlElement.ValueAsLong;
                        }

                        // This is in the schema but Totall Agility never sends it back as Dalsatix does, so do this as a check.
                        xmlElement = currentXmlNode.Current.SelectSingleNode(onLoanToGroupResourceIdElementName);
                        if (xmlElement != null)
                        {
                            debitCredits.OnLoanToGroupResourceID = xmlElement.Value;
                        }

                        // This is in the schema but Totall Agility never sends it back as Dalsatix does, so do this as a check.
                        xmlElement = currentXmlNode.Current.SelectSingleNode(onLoanToGroupResourceNameElementName);
                        if (xmlElement != null)
                        {
                            debitCredits.OnLoanToGroupResourceName = xmlElement.Value;
                        }

                        // This is in the schema but Totall Agility never sends it back as Dalsatix does, so do this as a check.
                        xmlElement = currentXmlNode.Current.SelectSingleNode(uniqueIdElementName);
                        if (xmlElement != null)
                        {
                            debitCredits.UniqueID = xmlElement.Value;
                        }

                        // Add the array one debit to this class
                        debitsCredits.Add(debitCredits);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the working hours from XML.
        /// </summary>
        /// <param name="xmlParentNode">The xml .</param>
        /// <param name="workingHoursSpecified">if set to <c>true</c> [working hours specified].</param>
        /// <param name="startTime1Hours">The start time1 hours.</param>
        /// <param name="startTime1Minutes">The start time1 minutes.</param>
        /// <param name="endTime1Hours">The end time1 hours.</param>
        /// <param name="endTime1Minutes">The end time1 minutes.</param>
        /// <param name="startTime2Hours">The start time2 hours.</param>
        /// <param name="startTime2Minutes">The start time2 minutes.</param>
        /// <param name="endTime2Hours">The end time2 hours.</param>
        /// <param name="endTime2Minutes">The end time2 minutes.</param>
        private void SetWorkingHoursFromXml(XPathNavigator xmlParentNode, ref bool workingHoursSpecified, ref short startTime1Hours, ref short startTime1Minutes, ref short endTime1Hours, ref short endTime1Minutes, ref short startTime2Hours, ref short startTime2Minutes, ref short endTime2Hours, ref short endTime2Minutes)
        {
            ArgumentValidator.ValidateForNotNull("xmlParentNode", xmlParentNode);
            ArgumentValidator.ValidateForNotNull("workingHoursSpecified", workingHoursSpecified);
            ArgumentValidator.ValidateForNotNull("startTime1Hours", startTime1Hours);
            ArgumentValidator.ValidateForNotNull("startTime1Minutes", startTime1Minutes);
            ArgumentValidator.ValidateForNotNull("endTime1Hours", endTime1Hours);
            ArgumentValidator.ValidateForNotNull("endTime1Minutes", endTime1Minutes);
            ArgumentValidator.ValidateForNotNull("startTime2Hours", startTime2Hours);
            ArgumentValidator.ValidateForNotNull("startTime2Minutes", startTime2Minutes);
            ArgumentValidator.ValidateForNotNull("endTime2Hours", endTime2Hours);
            ArgumentValidator.ValidateForNotNull("endTime2Minutes", endTime2Minutes);

            XPathNavigator xmlElement = null;
            try
            {
                // The presence of workinghours/starttime1hours alone decides whether hours are
                // specified. Once it is present, the other seven elements must all exist, since
                // they are read without null checks; values are read as int and cast to short.
                const string workingHoursElementName = "workinghours";
                const string startTime1HoursElementName = "starttime1hours";
                string xmlElementPath = workingHoursElementName + "/" + startTime1HoursElementName;
                xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                if (xmlElement != null)
                {
                    workingHoursSpecified = true;
                    startTime1Hours = (short)xmlElement.ValueAsInt;
                    const string startTime1MinutesElementName = "starttime1mins";
                    xmlElementPath = workingHoursElementName + "/" + startTime1MinutesElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    startTime1Minutes = (short)xmlElement.ValueAsInt;

                    const string endTime1HoursElementName = "endtime1hours";
                    xmlElementPath = workingHoursElementName + "/" + endTime1HoursElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    endTime1Hours = (short)xmlElement.ValueAsInt;

                    const string endTime1MinutesElementName = "endtime1mins";
                    xmlElementPath = workingHoursElementName + "/" + endTime1MinutesElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    endTime1Minutes = (short)xmlElement.ValueAsInt;

                    const string startTime2HoursElementName = "starttime2hours";
                    xmlElementPath = workingHoursElementName + "/" + startTime2HoursElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    startTime2Hours = (short)xmlElement.ValueAsInt;

                    const string startTime2MinutesElementName = "starttime2mins";
                    xmlElementPath = workingHoursElementName + "/" + startTime2MinutesElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    startTime2Minutes = (short)xmlElement.ValueAsInt;

                    const string endTime2HoursElementName = "endtime2hours";
                    xmlElementPath = workingHoursElementName + "/" + endTime2HoursElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    endTime2Hours = (short)xmlElement.ValueAsInt;

                    const string endTime2MinutesElementName = "endtime2mins";
                    xmlElementPath = workingHoursElementName + "/" + endTime2MinutesElementName;
                    xmlElement = xmlParentNode.SelectSingleNode(xmlElementPath);
                    endTime2Minutes = (short)xmlElement.ValueAsInt;
                }
                else
                {
                    // Only the flag is cleared here. The hour arguments keep what the caller
                    // passed in, which is how SetFromXml keeps the current hours when none are
                    // given.
                    workingHoursSpecified = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Read in the nonworking days
        /// </summary>
        /// <param name="xmlElement">XPath containing the element of tags which have the values</param>
        private void SetNonworkingDaysFromXml(XPathNavigator xmlElement)
        {
            XPathNavigator xmlProperty = null;
            try
            {
                const string businessCalendarElementName = "businesscalendar";
                const string nonWorkingDaysElementName = "nonworkingdays";
                const string nonWorkingDayElementName = "nwd";
                string xPathHeaderText = "/Root/" + businessCalendarElementName + "/" + nonWorkingDaysElementName + "/" + nonWorkingDayElementName;
                XPathNodeIterator childXmlNode = xmlElement.Select(xPathHeaderText);
                if (childXmlNode != null)
                {
                    const string nonWorkingDateElementName = "nwdd";

                    // An nwd element without an nwdd child is skipped, so every stored non-working
                    // day has a date taken from the XML.
                    while (childXmlNode.MoveNext())
                    {
                        xmlProperty = childXmlNode.Current.SelectSingleNode(nonWorkingDateElementName);
                        if (xmlProperty != null)
                        {
                            CalendarDay newNonWorkingDate = new CalendarDay();
                            newNonWorkingDate.Date = xmlProperty.ValueAsDateTime;

                            // Set the debits and credits if any exist.
                            DebitCreditCollection debitsCreditsCollection = new DebitCreditCollection();
                            // Debits and credits are read from this nwd element itself, so each
                            // non-working day keeps its own set.
                            this.SetDebitsCreditsFromXml(childXmlNode.Current, ref debitsCreditsCollection);
                            DebitsCredits debitsCreditsNew = new DebitsCredits();
                            debitsCreditsNew.DebitCredits = debitsCreditsCollection;
                            newNonWorkingDate.DebitsCredits = newNonWorkingDate.DebitsCredits.Assign(debitsCreditsNew);

                            // Store the day.
                            this.NonworkingDays.Add(newNonWorkingDate);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Read in the working days
        /// </summary>
        /// <param name="xmlElement">XPath containing the element of tags which have the values</param>
        private void SetWorkingDaysFromXml(XPathNavigator xmlElement)
        {
            XPathNavigator xmlProperty = null;
            try
            {
                const string businessCalendarElementName = "businesscalendar";
                const string workingDaysElementName = "workingdays";
                const string workingDayElementName = "wd";
                string xPathHeaderText = "/Root/" + businessCalendarElementName + "/" + workingDaysElementName + "/" + workingDayElementName;
                XPathNodeIterator childXmlNode = xmlElement.Select(xPathHeaderText);
                if (childXmlNode != null)
                {
                    const string workingDateElementName = "wdd";

                    // Unlike non-working days, a wd element without a wdd child is still stored,
                    // with whatever Date a new CalendarDay starts with.
                    while (childXmlNode.MoveNext())
                    {
                        xmlProperty = childXmlNode.Current.SelectSingleNode(workingDateElementName);
                        CalendarDay newWorkingDate = new CalendarDay();
                        if (xmlProperty != null)
                        {
                            newWorkingDate.Date = xmlProperty.ValueAsDateTime;
                        }

                        // Set the working Hours for this day.
                        bool hoursSpecified = false;
                        short startTime1Hours = 0;
                        short startTime1Minutes = 0;
                        short endTime1Hours = 0;
                        short endTime1Minutes = 0;
                        short startTime2Hours = 0;
                        short startTime2Minutes = 0;
                        short endTime2Hours = 0;
                        short endTime2Minutes = 0;
                        // Per-day hours use the same reader as the calendar-level hours. The day's
                        // WorkingHoursSpecified records whether the wd element carried its own
                        // workinghours.
                        this.SetWorkingHoursFromXml(childXmlNode.Current, ref hoursSpecified, ref startTime1Hours, ref startTime1Minutes, ref endTime1Hours, ref endTime1Minutes, ref startTime2Hours, ref startTime2Minutes, ref endTime2Hours, ref endTime2Minutes);
                        newWorkingDate.WorkingHoursSpecified = hoursSpecified;
                        newWorkingDate.StartTime1Hours = startTime1Hours;
                        newWorkingDate.StartTime1Minutes = startTime1Minutes;
                        newWorkingDate.EndTime1Hours = endTime1Hours;
                        newWorkingDate.EndTime1Minutes = endTime1Minutes;
                        newWorkingDate.StartTime2Hours = startTime2Hours;
                        newWorkingDate.StartTime2Minutes = startTime2Minutes;
                        newWorkingDate.EndTime2Hours = endTime2Hours;
                        newWorkingDate.EndTime2Minutes = endTime2Minutes;

                        // Set the debits and credits if any exist.
                        DebitCreditCollection debitsCreditsCollection = new DebitCreditCollection();
                        this.SetDebitsCreditsFromXml(childXmlNode.Current, ref debitsCreditsCollection);
                        DebitsCredits debitsCreditsNew = new DebitsCredits();
                        debitsCreditsNew.DebitCredits = debitsCreditsCollection;
                        newWorkingDate.DebitsCredits = newWorkingDate.DebitsCredits.Assign(debitsCreditsNew);

                        // Store the day
                        this.WorkingDays.Add(newWorkingDate);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets up the calendar.
        /// </summary>
        /// <param name="useStartAndEndDate">If set to true then only sets up for the current year.</param>
        /// <param name="startDate">The startDate to set up from</param>
        /// <param name="endDate">The endDate to set up from</param>
        private void SetupCalendar(bool useStartAndEndDate, DateTime startDate, DateTime endDate)
        {
            // Set up the calendar.
            Calendar previousCalendar = this.OurCalendar;
            this.OurCalendar = new Calendar();
            // A new Calendar replaces the old one; only the active start and end range is
            // carried over from the previous OurCalendar. Otherwise the lists and hours passed
            // here are its whole input.
            if (previousCalendar != null)
            {
                this.OurCalendar.ActiveCalendarStartTime = previousCalendar.ActiveCalendarStartTime;
                this.OurCalendar.ActiveCalendarEndTime = previousCalendar.ActiveCalendarEndTime;
            }

            // useStartAndEndDate and the two dates are passed on unchanged. Only SetFromXml passes
            // a single-year range with the flag true; MergeResourceBusinessCalendar and SetData
            // pass false with the current time for both.
            this.OurCalendar.Initialize(this.NonworkingDays, this.WorkingDays, this.DefaultWorkPattern, this.OveriddenDays, this.WorkPatterns, this.DailyStartTime1Hours, this.DailyStartTime1Minutes, this.DailyEndTime1Hours, this.DailyEndTime1Minutes, this.DailyStartTime2Hours, this.DailyStartTime2Minutes, this.DailyEndTime2Hours, this.DailyEndTime2Minutes, useStartAndEndDate, startDate, endDate);
        }

        /// <summary>
        /// Common method to get the future date from a timespan using an OW/WD/WP combination
        /// </summary>
        /// <param name="fromDate">the date to start from</param>
        /// <param name="span">the timespan to elapse</param>
        /// <returns>the resulting date</returns>
        private DateTime InternalGetFutureDateUsingWorkingTime(DateTime fromDate, TimeSpan span)
        {
            DateTime toDate = new DateTime();

            // A zero span returns fromDate unchanged, milliseconds included, without consulting
            // the calendar.
            if (span == new TimeSpan(0, 0, 0, 0))
            {
                toDate = fromDate;
                return toDate;
            }
            
            // With calendar days present, the on-loan pair is cleared on OurCalendar first, so the
            // result does not depend on what an earlier between-dates call set. With none, plain
            // clock arithmetic is used: 10:00 plus 3 hours gives 13:00.
            if (this.OurCalendar.Days.Count != 0)
            {
                this.OurCalendar.UseOnLoanGroupResourceID = false;
                this.OurCalendar.OnLoanGroupResourceID = string.Empty;
                toDate = this.OurCalendar.GetFutureDateUsingWorkingTime(fromDate, span);
            }
            else
            {
                toDate = fromDate + span;
            }

            return toDate;
        }

        /// <summary>
        /// Common method to get the past date from a timespan using an OW/WD/WP combination
        /// </summary>
        /// <param name="fromDate">the date to start from</param>
        /// <param name="span">the timespan to elapse</param>
        /// <returns>the resulting date</returns>
        private DateTime InternalGetPastDateUsingWorkingTime(DateTime fromDate, TimeSpan span)
        {
            DateTime toDate = new DateTime();

            // Mirrors the future case: a zero span returns fromDate, and an empty calendar
            // subtracts the span on the clock.
            if (span == new TimeSpan(0, 0, 0, 0))
            {
                toDate = fromDate;
                return toDate;
            }

            if (this.OurCalendar.Days.Count != 0)
            {
                this.OurCalendar.UseOnLoanGroupResourceID = false;
                this.OurCalendar.OnLoanGroupResourceID = string.Empty;
                toDate = this.OurCalendar.GetPastDateUsingWorkingTime(fromDate, span);
            }
            else
            {
                toDate = fromDate - span;
            }

            return toDate;
        }

        /// <summary>
        /// Deals with the setting of the timezones between the two dates and also the resource group stuff which 
        /// shortcuts the calendar system.
        /// </summary>
        /// <param name="fromDate">the date to start from</param>
        /// <param name="toDate">the date to end at</param>
        /// <param name="span">the time span between the dates</param>
        private void InternalGetWorkingTimeBetweenDates(DateTime fromDate, DateTime toDate, ref TimeSpan span)
        {
            // Both dates are cut to whole seconds, so milliseconds never reach OurCalendar.
            DateTime workingDateFromDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, fromDate.Hour, fromDate.Minute, fromDate.Second);
            DateTime workingDateToDate = new DateTime(toDate.Year, toDate.Month, toDate.Day, toDate.Hour, toDate.Minute, toDate.Second);

            // Equal dates are allowed, and dates that differ only below one second count as equal.
            // A from date after the to date throws a user exception with
            // ErrorCode.InvalidDateSequence.
            if (this.GetDateForComparison(fromDate) > this.GetDateForComparison(toDate))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDateSequence, null);
            }

            if (this.OurCalendar.Days.Count != 0)
            {
                // This object's on-loan pair and resource-group flag are copied onto OurCalendar
                // before the calculation and stay there afterwards. The date-arithmetic and
                // IsWorking* methods clear the on-loan pair again before their own lookups.
                this.OurCalendar.UseOnLoanGroupResourceID = this.UseOnLoanGroupResourceID;
                this.OurCalendar.OnLoanGroupResourceID = this.OnLoanGroupResourceID;
                this.OurCalendar.IsResourceGroupValid = this.IsResourceGroupValid;
                span = this.OurCalendar.GetWorkingTimeBetweenDates(workingDateFromDate, workingDateToDate);
            }
            else
            {
                // With no calendar days, the answer is plain elapsed clock time.
                span = workingDateToDate - workingDateFromDate;
            }
        }

        /// <summary>
        /// Gets the Global daily working time.
        /// </summary>
        /// <param name="timespan">the REF timespan to be returned.</param>
        private void GetGlobalDailyWorkingTime(ref TimeSpan timespan)
        {
            // When the first shift's start and end are all zero, no hours are set and a working
            // day counts as 24 hours. Otherwise each shift is end minus start: 09:00–12:30 and
            // 13:30–17:00 give 3 h 30 min each, 7 hours in all. An unset second shift (all zero)
            // adds nothing.
            if (this.GlobalDailyStartTime1Hours == 0 && this.GlobalDailyStartTime1Minutes == 0 && this.GlobalDailyEndTime1Hours == 0 && this.GlobalDailyEndTime1Minutes == 0)
            {
                timespan = new TimeSpan(1, 0, 0, 0);
                return;
            }

            // Today's date only carries the times; DateTime subtraction gives the same difference
            // for any date. Hours outside 0–23 or minutes outside 0–59 make the constructor throw
            // ArgumentOutOfRangeException.
            DateTime rightNow = DateTime.Now;

            const short zero = 0;
            DateTime startTime1 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.GlobalDailyStartTime1Hours, (int)this.GlobalDailyStartTime1Minutes, zero);
            DateTime endTime1 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.GlobalDailyEndTime1Hours, (int)this.GlobalDailyEndTime1Minutes, zero);
            DateTime startTime2 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.GlobalDailyStartTime2Hours, (int)this.GlobalDailyStartTime2Minutes, zero);
            DateTime endTime2 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.GlobalDailyEndTime2Hours, (int)this.GlobalDailyEndTime2Minutes, zero);
            TimeSpan firstShift = endTime1 - startTime1;
            TimeSpan secondShift = endTime2 - startTime2;
            timespan = firstShift + secondShift;
        }

        /// <summary>
        /// Gets the daily working time.
        /// </summary>
        /// <param name="timespan">the REF timespan to be returned.</param>
        private void GetDailyWorkingTime(ref TimeSpan timespan)
        {
            // Same calculation on the Daily* hours, which a merge may have replaced with a
            // resource's hours. Only the Working*Breakdown methods use it.
            if (this.DailyStartTime1Hours == 0 && this.DailyStartTime1Minutes == 0 && this.DailyEndTime1Hours == 0 && this.DailyEndTime1Minutes == 0)
            {
                timespan = new TimeSpan(1, 0, 0, 0);
                return;
            }

            DateTime rightNow = DateTime.Now;

            const short zero = 0;
            DateTime startTime1 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.DailyStartTime1Hours, (int)this.DailyStartTime1Minutes, zero);
            DateTime endTime1 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.DailyEndTime1Hours, (int)this.DailyEndTime1Minutes, zero);
            DateTime startTime2 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.DailyStartTime2Hours, (int)this.DailyStartTime2Minutes, zero);
            DateTime endTime2 = new DateTime(rightNow.Year, rightNow.Month, rightNow.Day, (int)this.DailyEndTime2Hours, (int)this.DailyEndTime2Minutes, zero);
            TimeSpan firstShift = endTime1 - startTime1;
            TimeSpan secondShift = endTime2 - startTime2;
            timespan = firstShift + secondShift;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Creates the empty collections and calendar used by both the constructor and
            // deserialization, and defaults IsResourceGroupValid to true. The hour fields and
            // on-loan settings keep their type defaults: 0, false and null.
            this.OurCalendar = new Calendar();
            this.NonworkingDays = new CalendarDayCollection();
            this.OveriddenDays = new CalendarDateCollection();
            this.WorkingDays = new CalendarDayCollection();
            this.DefaultWorkPattern = new WorkPattern();
            this.WorkPatterns = new WorkPatternCollection();
            this.IsResourceGroupValid = true;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook gives the same
            // defaults before member values are read; members missing from the data keep them.
            this.Initialize();
        }
    }
}
