/*
 * Turns one business calendar's rows in the application database into a single XML string and
 * writes such XML back, and also appends audit-log rows. GetAsXmlFromDatabase first makes sure a
 * CALENDAR row exists, then joins fragments in a fixed order: root start tag, resourceinfo,
 * applyworkpattern, nonworkingdays, workingdays, default workinghours, workpattern elements,
 * closing tag. UpdateDatabaseFromXml moves CALENDAR.LAST_MODIFIED_DATE forward, optionally
 * checking the stored timestamp first, then rewrites overridden dates, non-working days, working
 * days, default hours and work patterns, mostly by deleting rows and reinserting from the XML.
 * Both directions use the same element names and the same 1900-01-01 12:00 default-hours date.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessCalendars;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Variables;
    using DayOfWeek = DalsaTix.Core.Model.Enumerations.DayOfWeek;

    /// <summary>
    /// Class for the BusinessCalendarCommonRepository entity table containing information
    /// about businessCalendar entity. This table derives from the Base Repository offering the following
    /// standard functionalities.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.StyleCop.CSharp.DocumentationRules",
        "SA1600:ElementsMustBeDocumented",
        Justification = "Do not want to document helper methods")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1045:Does Not Require ReferenceParameter",
        Justification = "Mathed should return two return types")]
    public class BusinessCalendarCommonRepository : BaseRepository, IBusinessCalendarRepository
    {
        /// <summary>
        /// Writes to the calendar audit table the changes that are made to the calendar
        /// </summary>
        /// <param name="callerResourceID">The resource id of the exe/dll that calls the method</param>
        /// <param name="businessCalendarResourceID">The Original name of the business calendar</param>
        /// <param name="differences">The calendar audit collection containing the differences</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        public void WriteToCalendarAuditLog(string callerResourceID, string businessCalendarResourceID, ref CalendarAuditCollection differences)
        {
            // These checks run before the try block, and the catch below only handles
            // SqlException, so a failed argument check reaches the caller unwrapped rather than as
            // DatabaseSystemError.
            ArgumentValidator.ValidateForNotNull("differences", differences);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceID", callerResourceID);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessCalendarResourceID", businessCalendarResourceID);

            try
            {
                // The SQL text is built once and reused for every entry. The embedded line breaks
                // and spaces are only whitespace inside the statement. Each loop pass binds fresh
                // values to the five named parameters.
                string commandText = "INSERT INTO CALENDAR_AUDIT_LOG (AUDIT_TIME, CALENDAR_RES_ID, RESOURCE_ID, \r\n                                DATE_MODIFIED, AUDIT_ENTRY_DESCRIPTION) VALUES \r\n                                (@AuditTime, @CalendarResourceId, @ResourceId, @DateModified, @AuditEntry)";

                // With an empty collection the loop body never runs, so no DatabaseAccessor is
                // created and nothing is written.
                if (differences != null)
                {
                    // Each audit entry becomes its own INSERT, executed separately. The loop stops
                    // at the first SqlException, so entries after the failing one are not written,
                    // while the ones before it have already been executed.
                    for (int i = 0; i < differences.Count; i++)
                    {
                        DateTime date;
                        string whatChanged;

                        date = differences[i].Date;
                        whatChanged = differences[i].WhatChanged;

                        // A new accessor and command are created on every pass, so parameters
                        // bound for one entry never carry over into the next insert.
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                        // AUDIT_TIME is read from the local clock at the moment each row is bound,
                        // so rows from one call can differ by a few milliseconds. DATE_MODIFIED
                        // below carries the entry's own Date instead.
                        databaseAccessor.AddInParameter(databaseCommand, "@AuditTime", DbType.DateTime, DateTime.Now);
                        // The caller's id is the same for every row. It is turned into bytes with
                        // BinaryConverter.ConvertStringToByte because the RESOURCE_ID parameter is
                        // bound as DbType.Binary.
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@ResourceId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(callerResourceID));
                        // The calendar's id goes into CALENDAR_RES_ID in the same binary form, so
                        // every row of one call points at the same calendar.
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@CalendarResourceId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(businessCalendarResourceID));
                        databaseAccessor.AddInParameter(databaseCommand, "@DateModified", DbType.DateTime, date);
                        // The description is bound as DbType.AnsiString, a non-Unicode string
                        // type, unlike the DbType.String used for comments in the update methods
                        // further down.
                        databaseAccessor.AddInParameter(databaseCommand, "@AuditEntry", DbType.AnsiString, whatChanged);
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException sqlEx)
            {
                // Only SqlException is caught here. It is wrapped by
                // ExceptionHandler.CreateSystemException with ErrorCode.DatabaseSystemError and
                // the result is thrown; any other exception type propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, sqlEx);
            }
        }

        /// <summary>
        /// Writes to the work pattern audit table the changes that are made to the calendar
        /// </summary>
        /// <param name="callerResourceID">The resource id of the exe/dll that calls the method</param>
        /// <param name="differences">The calendar audit collection containing the differences</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        public void WriteToWPAuditLog(string callerResourceID, ref CalendarAuditCollection differences)
        {
            // The checks mirror WriteToCalendarAuditLog but there is no calendar id: a
            // work-pattern audit row is keyed by the pattern id and day instead.
            ArgumentValidator.ValidateForNotNull("differences", differences);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceID", callerResourceID);
            try
            {
                // CALENDAR_WP_AUDIT_LOG gets one row per difference. Each row uses the entry's
                // WPId, WPName and DayOfWeek fields, and unlike the calendar audit log it does not
                // record the entry's Date.
                string commandText = "INSERT INTO CALENDAR_WP_AUDIT_LOG (AUDIT_TIME, WORK_PATTERN_ID, WORK_PATTERN_NAME, \r\n                                DAY_OF_WEEK, RESOURCE_ID, AUDIT_ENTRY_DESCRIPTION) VALUES\r\n                                (@AuditTime, @WorkPatternId, @WorkPatternName, @DayOfWeek, @ResourceId, @AuditEntry)";

                if (differences != null)
                {
                    // One INSERT per entry, executed one by one. A SqlException ends the loop at
                    // the failing entry and is rethrown as DatabaseSystemError.
                    for (int i = 0; i < differences.Count; i++)
                    {
                        string whatChanged;
                        string workPatternId;
                        string workPatternName;
                        short dayOfWeek;
                        whatChanged = differences[i].WhatChanged;
                        workPatternId = differences[i].WPId;
                        workPatternName = differences[i].WPName;
                        // DayOfWeek here is the short carried by the audit entry, bound below as
                        // Int16 unchanged; no conversion to the DayOfWeek enum takes place.
                        dayOfWeek = differences[i].DayOfWeek;

                        // A new accessor and command are created per entry, as in the calendar
                        // audit writer, so each insert has its own parameter set.
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                        DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                        databaseAccessor.AddInParameter(databaseCommand, "@AuditTime", DbType.DateTime, DateTime.Now);
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@ResourceId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(callerResourceID));
                        // The work pattern id travels as a string in the audit entry and is
                        // converted to bytes for the binary WORK_PATTERN_ID column.
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@WorkPatternId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(workPatternId));
                        // Name and description both use DbType.AnsiString, matching the calendar
                        // audit log's description column binding.
                        databaseAccessor.AddInParameter(databaseCommand, "@WorkPatternName", DbType.AnsiString, workPatternName);
                        databaseAccessor.AddInParameter(databaseCommand, "@AuditEntry", DbType.AnsiString, whatChanged);
                        databaseAccessor.AddInParameter(databaseCommand, "@DayOfWeek", DbType.Int16, dayOfWeek);
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }
            }
            catch (Microsoft.Data.SqlClient.SqlException sqlEx)
            {
                // SqlException is the only type translated into DatabaseSystemError; other
                // failures reach the caller as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, sqlEx);
            }
        }

        /// <summary>
        /// Retrieves the values of the calendar entity as an XML snippet
        /// </summary>
        /// <param name="overiddenDays">override day - not used for 'local' calendar, but needed for Resource PC</param>
        /// <param name="busCalResourceId">The resource id of the Business Calendar</param>
        /// <param name="calendarYear">The calendar contains a particular year and call should return only that year</param>
        /// <param name="lastModifiedDate">Last modified date</param>
        /// <param name="xml">The business calendar's values represented in XML</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Need method to allow build to succeed")]
        public void GetAsXmlFromDatabase(ref CalendarDateCollection overiddenDays, string busCalResourceId, short calendarYear, ref DateTime? lastModifiedDate, ref string xml)
        {
            // xml must be non-null on entry. Its incoming content is never read: the method
            // replaces it with the finished document at the end.
            ArgumentValidator.ValidateForNotNull("xml", xml);

            // Both dates stay null unless the AW_RESOURCE row has START_DATE or END_DATE values. A
            // null date gives an empty resstartdate or resenddate element.
            DateTime? startDate = null;
            DateTime? endDate = null;

            // This call runs first because it fills lastModifiedDate, startDate and endDate from
            // AW_RESOURCE joined to CALENDAR, and inserts a CALENDAR row when the calendar has no
            // LAST_MODIFIED_DATE. The caller therefore gets back the timestamp that
            // UpdateDatabaseFromXml later compares against. If the resource row does not exist,
            // nothing is read or inserted.
            AddResourceToBusinessCalendarIfRequired(busCalResourceId, ref lastModifiedDate, ref startDate, ref endDate);

            // busCalData collects the finished document as text. busCalXml is a scratch string
            // that each helper overwrites through its ref parameter. Helpers that check
            // xmlBusinessCalendar with ValidateStringForNotNullOrEmpty receive the previous
            // fragment in it, so the call order also keeps that argument non-empty.
            string busCalData = string.Empty;
            string busCalXml = string.Empty;
            // rootTag must match the element name written by CreateBusinessCalendarRootStartTag,
            // and the same name appears in the //businesscalendar XPath used when overridden dates
            // are read back.
            string rootTag = "businesscalendar";

            // The root start tag is a raw string, not an XmlElement. For this reason the document
            // is assembled by string concatenation from the OuterXml or InnerXml of fragments that
            // were each built in their own XmlDocument.
            CreateBusinessCalendarRootStartTag(ref busCalXml);
            busCalData += busCalXml;

            // Adds the resourceinfo element holding the resource's start and end dates read above.
            GetResourceInfoAsXml(ref busCalXml, ref startDate, ref endDate);
            busCalData += busCalXml;

            // The helper replaces overiddenDays with a new collection of the stored override dates
            // and also returns them as an applyworkpattern element.
            GetOverriddenWorkPatternDaysAsXml(ref overiddenDays, ref busCalXml, busCalResourceId);
            busCalData += busCalXml;

            // calendarYear chooses the date filter: -1 returns every date, 0 the window from five
            // years back to five years ahead of now, and any other value one calendar year. For
            // example, 2023 limits rows to 2023-01-01 00:00:00 through 2023-12-31 23:59:59.
            GetNonWorkingDaysAsXmlFromDatabase(ref busCalXml, busCalResourceId, calendarYear);
            busCalData += busCalXml;

            // Working days use the same calendarYear filter as the non-working days above, so both
            // lists cover the same period.
            GetWorkingDaysAsXmlFromDatabase(ref busCalXml, busCalResourceId, calendarYear);
            busCalData += busCalXml;

            // In the db, the default working hours (meaning no specific day) is stored with a set date of 01/01/1900
            DateTime defaultSetDate = new DateTime(1900, 1, 1, 12, 0, 0);

            // This overload builds the element in its own XmlDocument; only its OuterXml is used.
            // When no CALENDAR_WORKHOURS row has the default set date, an empty workinghours
            // element is still written. UpdateDatabaseWorkingHours turns such an empty element
            // into a delete.
            XmlElement workingHoursEle = this.GetWorkingHoursAsXmlFromDatabase(ref busCalResourceId, defaultSetDate);
            busCalData += workingHoursEle.OuterXml;

            // Work patterns are not limited by calendarYear. Their elements are returned as
            // InnerXml without a wrapper, so each workpattern sits directly under
            // businesscalendar, where UpdateDatabaseWorkPattern's relative "workpattern" XPath
            // finds them.
            GetWorkPatternsAsXmlFromDatabase(ref busCalXml, busCalResourceId);

            // After this append the document holds every fragment; only the closing root tag is
            // still missing.
            busCalData += busCalXml;

            // Adding the Ending rootTag
            string tmpString = "</";

            // The closing tag is built from rootTag so it matches the start tag, giving for
            // example </businesscalendar>.
            tmpString += rootTag;
            tmpString += ">";
            busCalData += tmpString;

            xml = busCalData;
        }

        /// <summary>
        /// Gets the work pattern data from the database and represents the
        /// modified data in xml and returns it.
        /// </summary>
        /// <param name="xmlBusinessCalendar"> Xml representation of the default workpattern detail.</param>
        /// <param name="resourceID">resource id of the business calendar.</param>
        private void GetWorkPatternsAsXmlFromDatabase(ref string xmlBusinessCalendar, string resourceID)
        {
            // The string checked here is the workingdays fragment left in busCalXml by the
            // previous call; its value is not otherwise used before being replaced.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xmlBusinessCalendar", xmlBusinessCalendar);
            // resourceID must be non-empty because it is both the query key and the value compared
            // with the fixed system resource id below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceID", resourceID);

            XmlDocument xmlDoc = new XmlDocument();

            string commandText = string.Empty;
            string whereClause = " WHERE RESOURCE_ID = @ResourceId ";

            // Every pattern row for the resource is read. There is no ORDER BY, so the workpattern
            // elements appear in whatever order the database returns.
            commandText = "SELECT WORK_PATTERN_ID,NAME,IS_DEFAULT_WORKPATTERN,START_DATE,END_DATE FROM CALENDAR_WORK_PATTERN ";
            commandText += whereClause;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

            // The string id is converted to bytes to match the binary RESOURCE_ID column; the same
            // conversion is used for every id parameter in this class.
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));

            // This fixed id is compared with resourceID to decide the isglobal flag. The same
            // literal appears in the update methods, where it switches the writes from
            // delete-and-insert to update-then-insert.
            string systemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

            // globalWPFlag is decided once per call, so every pattern of the calendar gets the
            // same isglobal value: 1 when the calendar is the fixed system resource, otherwise 0.
            short globalWPFlag = 0;
            // Both sides are upper-cased with the invariant culture, so the comparison ignores
            // letter case: an id passed in lower case still matches.
            if (systemResourceId.ToUpper(CultureInfo.InvariantCulture) == resourceID.ToUpper(CultureInfo.InvariantCulture))
            {
                globalWPFlag = 1;
            }

            // The wrapper element only collects the workpattern elements so that InnerXml can
            // return them as siblings; the wrapper itself never appears in the output.
            XmlElement dummyTag = xmlDoc.CreateElement("dummyTagForPort");

            // Get the data from the reader and store it in a WorkPatternCollection
            WorkPatternCollection workPatternCollection = new WorkPatternCollection();

            // These flags are shared by all rows. Once any row has a non-null START_DATE,
            // useStartDate stays -1 for the rest of the loop. It is only written for patterns that
            // have a date, so each pattern's startdatespecified ends up -1 when it has a start
            // date and 0 when it has none.
            short useStartDate = 0;
            short useEndDate = 0;
            // The using block disposes the reader before the XML loop below issues further queries
            // for each pattern's days and debits/credits.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    WorkPattern workPattern = new WorkPattern();
                    // The binary id column is converted back to its string form; this string is
                    // later the key for the day and debit/credit queries.
                    workPattern.WorkPatternID = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    // The name is trimmed of surrounding whitespace before it is stored. A NULL
                    // name would make Trim throw, so the column is expected to hold a value.
                    workPattern.WorkPatternName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                    // Only the value 1 marks the default pattern; 0 and any other number mean not
                    // default. A NULL here would make Convert.ToInt16 throw.
                    if ((Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture) == 1))
                    {
                        workPattern.IsDefault = true;
                    }
                    else
                    {
                        workPattern.IsDefault = false;
                    }

                    // Start and end dates are optional: a NULL leaves the nullable date unset, and
                    // the XML then gets an empty startdate element with startdatespecified 0.
                    if (!dataReader.IsDBNull(3))
                    {
                        workPattern.StartDate = Convert.ToDateTime(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // -1 rather than 1 is stored. The update side only tests the value for
                        // non-zero, so -1 reads back as "specified".
                        useStartDate = -1;
                    }
                    else
                    {
                        workPattern.StartDate = null;
                    }

                    if (!dataReader.IsDBNull(4))
                    {
                        workPattern.EndDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        useEndDate = -1;
                    }
                    else
                    {
                        workPattern.EndDate = null;
                    }

                    // All rows are collected before any XML is built, so the reader is closed
                    // before the nested day and debit/credit queries open their own readers.
                    workPatternCollection.Add(workPattern);
                }
            }

            // We got the work patterns, build our xml
            foreach (WorkPattern wp in workPatternCollection)
            {
                // Child order inside each workpattern: workpatternid, name, isdefault,
                // startdatespecified, startdate, enddatespecified, enddate, isglobal, then one
                // workpatternday per stored day.
                XmlElement newWorkPattern = xmlDoc.CreateElement("workpattern");

                // Adding work pattern id
                XmlElement newElement = xmlDoc.CreateElement("workpatternid");
                newElement.InnerText = wp.WorkPatternID;
                newWorkPattern.AppendChild(newElement);

                // Adding work pattern name
                newElement = xmlDoc.CreateElement("name");
                newElement.InnerText = wp.WorkPatternName;
                newWorkPattern.AppendChild(newElement);

                // Adding isdefault
                newElement = xmlDoc.CreateElement("isdefault");
                // IsDefault is written as 1 or 0. The update side reads it with ValueAsBoolean,
                // which accepts both digits.
                short i = 0;
                if (wp.IsDefault)
                {
                    i = 1;
                }

                // Written with the invariant culture, so the text is always a plain digit.
                newElement.InnerText = i.ToString(CultureInfo.InvariantCulture);
                newWorkPattern.AppendChild(newElement);

                // Adding startdatespecified
                XmlElement temp = xmlDoc.CreateElement("startdatespecified");
                // The flag is created and appended with "0" before the date is known; the element
                // is kept by reference and its text is changed below once a date turns out to
                // exist.
                temp.InnerText = "0";
                newWorkPattern.AppendChild(temp);

                // Adding startdate
                newElement = xmlDoc.CreateElement("startdate");
                // The startdate element is appended whether or not a date exists; without a date
                // it stays empty and its flag stays 0, so GetWorkPatternDetailFromXml never tries
                // to parse it.
                if (wp.StartDate.HasValue)
                {
                    // The date text is produced by VariableConverter.ConvertToUniversalTime in the
                    // 24-hour format, the same conversion used for every other date in this
                    // document.
                    newElement.InnerText = VariableConverter.ConvertToUniversalTime(wp.StartDate.Value, VariableDateFormat.DateTimeFormat24Hr).ToString();

                    // Only update if we have a value as this will cause an issue if not set
                    temp.InnerText = useStartDate.ToString(CultureInfo.InvariantCulture);
                }

                newWorkPattern.AppendChild(newElement);

                // Adding enddatespecified
                XmlElement temp2 = xmlDoc.CreateElement("enddatespecified");
                // The end-date flag follows the same pattern: "0" until a non-null END_DATE is
                // seen for this pattern.
                temp2.InnerText = "0";
                newWorkPattern.AppendChild(temp2);

                newElement = xmlDoc.CreateElement("enddate");
                // When END_DATE was NULL the enddate element stays empty and enddatespecified
                // stays 0, which the update side reads as "no end date".
                if (wp.EndDate.HasValue)
                {
                    newElement.InnerText = VariableConverter.ConvertToUniversalTime(wp.EndDate.Value, VariableDateFormat.DateTimeFormat24Hr).ToString();
                    temp2.InnerText = useEndDate.ToString(CultureInfo.InvariantCulture);
                }

                newWorkPattern.AppendChild(newElement);

                // Adding a flag to mark the global work pattern
                newElement = xmlDoc.CreateElement("isglobal");
                // Same value for every pattern in this call, see globalWPFlag above.
                newElement.InnerText = globalWPFlag.ToString(CultureInfo.InvariantCulture);
                newWorkPattern.AppendChild(newElement);
                // The pattern's days are appended into newWorkPattern using the same xmlDoc,
                // because elements can only be appended to nodes of the document that created
                // them.
                GetWorkPatternDayAsXmlFromDatabase(ref xmlDoc, ref newWorkPattern, wp.WorkPatternID);
                dummyTag.AppendChild(newWorkPattern);
            }

            // Returning InnerXml drops the wrapper, so with two patterns the fragment is
            // <workpattern>…</workpattern><workpattern>…</workpattern>, and with none it is an
            // empty string.
            xmlBusinessCalendar = dummyTag.InnerXml;
        }

        /// <summary>
        /// Builds one workpatternday element for each collected day, in the collection's
        /// DAY_OF_WEEK order. Each element holds dayofweek, isworkingday, a workinghours group of
        /// eight values, a debitscredits group from a separate query, and the escaped comment.
        /// </summary>
        private void ConvertWorkPatternDaysToxml(
            ref XmlDocument xmlDocument,
            XmlElement xmlBusinessCalendarNode,
            WorkPatternDayCollection workPatternDayCollection,
            string workPatternId)
        {
            // Each loop pass issues one debit/credit query, so a calendar with two patterns of
            // seven days each runs fourteen such queries.
            foreach (WorkPatternDay workDay in workPatternDayCollection)
            {
                XmlElement tempNode = xmlDocument.CreateElement("workpatternday");

                XmlElement tempNode1 = xmlDocument.CreateElement("dayofweek");
                // The enum is cast to short so the element holds its numeric value, which
                // UpdateDatabaseWorkPattern reads back with ValueAsInt.
                tempNode1.InnerText = ((short)workDay.DayOfWeek).ToString(CultureInfo.InvariantCulture);
                tempNode.AppendChild(tempNode1);

                XmlElement tempNode2 = xmlDocument.CreateElement("isworkingday");
                // IsWorkingDay holds the short read from IS_WORKING_DAY, so the text is a number,
                // read back with ValueAsInt.
                tempNode2.InnerText = workDay.IsWorkingDay.ToString(CultureInfo.InvariantCulture);
                tempNode.AppendChild(tempNode2);

                // workinghours is appended before its children are filled; later AppendChild calls
                // on the same reference still land inside the day element.
                XmlElement tempNode3 = xmlDocument.CreateElement("workinghours");
                tempNode.AppendChild(tempNode3);

                XmlElement tempNode4 = xmlDocument.CreateElement("starttime1hours");
                tempNode4.InnerText = workDay.StartTime1Hours.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode4);

                XmlElement tempNode5 = xmlDocument.CreateElement("starttime1mins");
                tempNode5.InnerText = workDay.StartTime1Minutes.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode5);

                XmlElement tempNode6 = xmlDocument.CreateElement("endtime1hours");
                tempNode6.InnerText = workDay.EndTime1Hours.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode6);

                XmlElement tempNode7 = xmlDocument.CreateElement("endtime1mins");
                tempNode7.InnerText = workDay.EndTime1Minutes.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode7);

                XmlElement tempNode8 = xmlDocument.CreateElement("starttime2hours");
                tempNode8.InnerText = workDay.StartTime2Hours.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode8);

                XmlElement tempNode9 = xmlDocument.CreateElement("starttime2mins");
                tempNode9.InnerText = workDay.StartTime2Minutes.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode9);

                XmlElement tempNode10 = xmlDocument.CreateElement("endtime2hours");
                tempNode10.InnerText = workDay.EndTime2Hours.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode10);

                XmlElement tempNode11 = xmlDocument.CreateElement("endtime2mins");
                tempNode11.InnerText = workDay.EndTime2Minutes.ToString(CultureInfo.InvariantCulture);
                tempNode3.AppendChild(tempNode11);

                // The debit/credit element is created on the same xmlDocument so it can be
                // appended into this day element.
                XmlElement debitsCreditsElement = this.GetDebitsCreditsForDayAsXmlFromDatabase(ref xmlDocument, workPatternId, workDay.DayOfWeek);
                tempNode.AppendChild(debitsCreditsElement);

                XmlElement tempNode12 = xmlDocument.CreateElement("comment");
                string comment = workDay.Comment;
                // The comment is escaped first because InnerXml parses its text as markup. For
                // example "a<b" becomes "a&lt;b", which InnerXml parses into the plain text "a<b";
                // unescaped, the "<" would start a tag and make parsing throw XmlException.
                FormatSpecialCharacters(ref comment);
                tempNode12.InnerXml = comment;
                // The escaped text is written back into the local WorkPatternDay; the collection
                // belongs to the calling method and is dropped after this loop.
                workDay.Comment = comment;
                tempNode.AppendChild(tempNode12);
                xmlBusinessCalendarNode.AppendChild(tempNode);
            }
        }

        /// <summary>
        /// This method is used to get the debits credits for a particular day of
        /// week in xml format.
        /// </summary>
        /// <param name="xmlDocument">xml documennt to build the debits credits</param>
        /// <param name="workPatternID">work pattern id of the business calendar</param>
        /// <param name="dayOfWeek">calendar day of week</param>
        /// <returns>returns the debits credits xml</returns>
        private XmlElement GetDebitsCreditsForDayAsXmlFromDatabase(ref XmlDocument xmlDocument, string workPatternID, DayOfWeek dayOfWeek)
        {
            // The container is created even when no rows match, so every day always gets a
            // debitscredits element, possibly empty.
            XmlElement debitsCreditsElement = xmlDocument.CreateElement("debitscredits");

            string commandText = string.Empty;
            string whereClause = string.Empty;
            whereClause = " CALENDAR_DEBIT_CREDIT_DAY.WORK_PATTERN_ID = @WorkPatternId AND DAY_OF_WEEK = @DayOfWeek";
            // AW_RESOURCE is LEFT OUTER JOINed, so entries not on loan keep their row with a NULL
            // RESOURCE_NAME. CALENDAR_TIME_CATEGORY is joined through the WHERE clause, so entries
            // whose time category has no matching row are left out.
            commandText = @"SELECT CALENDAR_DEBIT_CREDIT_DAY.TIME_CATEGORY_ID,
					     CALENDAR_TIME_CATEGORY.NAME, 
					     CALENDAR_TIME_CATEGORY.DEBIT_OR_CREDIT, 
					     CALENDAR_DEBIT_CREDIT_DAY.DURATION_IN_MINS, 
					     CALENDAR_DEBIT_CREDIT_DAY.ON_LOAN_TO_GRP_RES_ID, 
					     AW_RESOURCE.RESOURCE_NAME,CALENDAR_DEBIT_CREDIT_DAY.UNIQUE_ID 
					     FROM CALENDAR_DEBIT_CREDIT_DAY 
					     LEFT OUTER JOIN AW_RESOURCE ON 
					     CALENDAR_DEBIT_CREDIT_DAY.ON_LOAN_TO_GRP_RES_ID = 
					     AW_RESOURCE.RESOURCE_ID, CALENDAR_TIME_CATEGORY 
					     WHERE CALENDAR_DEBIT_CREDIT_DAY.TIME_CATEGORY_ID = 
					     CALENDAR_TIME_CATEGORY.TIME_CATEGORY_ID AND ";
            // The pattern and day conditions are appended after the join condition, which ends
            // with AND, so the final WHERE holds all three tests.
            commandText += whereClause;

            // Must order by the names of the time categories...
            commandText += " ORDER BY CALENDAR_TIME_CATEGORY.NAME";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

            databaseAccessor.AddInParameter(
                databaseCommand,
                "@WorkPatternId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(workPatternID));
            // The enum is cast to int and bound as Int16, matching how DAY_OF_WEEK is read back
            // with Convert.ToInt16.
            databaseAccessor.AddInParameter(databaseCommand, "@DayOfWeek", DbType.Int16, (int)dayOfWeek);

            // The reader is disposed before the element is returned, so the caller can start the
            // next day's query straight away.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    // TIME_CATEGORY_ID is converted with ToInt32 and widened to long; the update
                    // side reads it back with ValueAsLong and binds it as Int32.
                    long categoryId = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // A NULL category name becomes an empty string, so the timecategoryname
                    // element is always present.
                    string categoryName = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    // DEBIT_OR_CREDIT is copied through as a number; a NULL would make
                    // Convert.ToInt16 throw.
                    short debitOrCredit = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // Duration in minutes is read as Int32 and written back below as plain digits
                    // with the invariant culture.
                    long duration = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    // The loan group id is empty when the column is NULL, and that empty value
                    // decides below whether the loan elements are written.
                    string groupResourceId = dataReader.IsDBNull(4) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                    string groupResourceName = dataReader.IsDBNull(5) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                    // UNIQUE_ID may be NULL, giving an empty uniqueid element; on update an empty
                    // uniqueid causes a fresh GUID to be generated.
                    string uniqueId = dataReader.IsDBNull(6) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));

                    XmlElement element = xmlDocument.CreateElement("debitcredit");
                    XmlElement timecategoryIdEle = xmlDocument.CreateElement("timecategoryid");
                    timecategoryIdEle.InnerText = categoryId.ToString(CultureInfo.InvariantCulture);
                    element.AppendChild(timecategoryIdEle);
                    XmlElement timecategoryNameEle = xmlDocument.CreateElement("timecategoryname");
                    timecategoryNameEle.InnerText = categoryName;
                    element.AppendChild(timecategoryNameEle);
                    XmlElement debtOrcreditEle = xmlDocument.CreateElement("debitorcredit");
                    debtOrcreditEle.InnerText = debitOrCredit.ToString(CultureInfo.InvariantCulture);
                    element.AppendChild(debtOrcreditEle);
                    XmlElement durationInMinutesEle = xmlDocument.CreateElement("durationinmins");
                    durationInMinutesEle.InnerText = duration.ToString(CultureInfo.InvariantCulture);
                    element.AppendChild(durationInMinutesEle);

                    // Loan elements are written only for entries on loan. On update a missing
                    // onloantogroupresourceid element becomes a NULL ON_LOAN_TO_GRP_RES_ID, so the
                    // read and write sides agree.
                    if (!string.IsNullOrEmpty(groupResourceId))
                    {
                        XmlElement onLoanToGroupResourceIdElement = xmlDocument.CreateElement("onloantogroupresourceid");
                        onLoanToGroupResourceIdElement.InnerText = groupResourceId;
                        element.AppendChild(onLoanToGroupResourceIdElement);

                        XmlElement onLoanToGroupResourceNameElement = xmlDocument.CreateElement("onloantogroupresourcename");
                        onLoanToGroupResourceNameElement.InnerText = groupResourceName;
                        element.AppendChild(onLoanToGroupResourceNameElement);
                    }

                    // uniqueid is always written, even when empty, and comes last in each
                    // debitcredit element.
                    XmlElement uniqueIdElement = xmlDocument.CreateElement("uniqueid");
                    uniqueIdElement.InnerText = uniqueId;
                    element.AppendChild(uniqueIdElement);

                    // Entries keep the ORDER BY on the category name, so a debitscredits list
                    // comes out sorted by name.
                    debitsCreditsElement.AppendChild(element);
                }
            }

            // The caller appends this element; it was created on the caller's document, so no
            // import is needed.
            return debitsCreditsElement;
        }

        /// <summary>
        /// Gets the work pattern day form the database and represents the same as
        /// xml data and returns.
        /// </summary>
        /// <param name="xmlDocument">xml document of business calendar.</param>
        /// <param name="xmlBusinessCalendarNode">work pattern day node.</param>
        /// <param name="workPatternID">work patter id of the default worik pattern</param>
        private void GetWorkPatternDayAsXmlFromDatabase(ref XmlDocument xmlDocument, ref XmlElement xmlBusinessCalendarNode, string workPatternID)
        {
            // Reads the days of one pattern and hands them to ConvertWorkPatternDaysToxml, which
            // appends them into the given workpattern element.
            string commandText = string.Empty;

            // Condition
            string whereClause = " WHERE WORK_PATTERN_ID = @WorkPatternId";
            // Ten time columns plus the comment are read; the time values are whole hours and
            // minutes stored as numbers.
            commandText = @"SELECT DAY_OF_WEEK, IS_WORKING_DAY, 
					 START_TIME1_HOURS, START_TIME1_MINS, 
					 END_TIME1_HOURS, END_TIME1_MINS,
					 START_TIME2_HOURS, START_TIME2_MINS, 
					 END_TIME2_HOURS, END_TIME2_MINS, 
					 COMMENTS FROM CALENDAR_WORK_PATTERN_DAY ";

            // Add condition
            commandText += whereClause;

            // Order it by working day.
            commandText += " ORDER BY DAY_OF_WEEK ";

            // Only the work pattern id is bound; the days are not limited by resource or year.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@WorkPatternId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(workPatternID));

            // Get the data from the reader and store it in a  WorkPatternDayCollection
            WorkPatternDayCollection workPatternDayCollection = new WorkPatternDayCollection();
            // All day rows are read before conversion so that this reader is closed before the
            // per-day debit/credit queries run.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    WorkPatternDay workPatternDay = new WorkPatternDay();
                    // DayOfWeek here is the project's enumeration brought in by the using alias at
                    // the top of the file, not System.DayOfWeek; the stored number is cast to it
                    // directly.
                    workPatternDay.DayOfWeek = (DayOfWeek)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // Each time column is read with Convert.ToInt16, so a NULL in any of them
                    // makes the read throw; the columns are expected to hold numbers, 0 when
                    // unused.
                    workPatternDay.IsWorkingDay = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    workPatternDay.StartTime1Hours = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    workPatternDay.StartTime1Minutes = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    workPatternDay.EndTime1Hours = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    workPatternDay.EndTime1Minutes = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    workPatternDay.StartTime2Hours = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    workPatternDay.StartTime2Minutes = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    workPatternDay.EndTime2Hours = Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                    workPatternDay.EndTime2Minutes = Convert.ToInt16(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                    // A NULL comment becomes empty, which keeps FormatSpecialCharacters from being
                    // handed null later.
                    workPatternDay.Comment = dataReader.IsDBNull(10) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim();

                    workPatternDayCollection.Add(workPatternDay);
                }
            }

            // Now build the XML
            this.ConvertWorkPatternDaysToxml(ref xmlDocument, xmlBusinessCalendarNode, workPatternDayCollection, workPatternID);
        }

        /// <summary>
        /// Retrieves the XML of the working days from the maindb and
        /// returns the values back as a string
        /// </summary>
        /// <param name="xmlBusinessCalendar"> Xml representation of the default workpattern detail.</param>
        /// <param name="resourceID">resource id of the business calendar.</param>
        /// <param name="calendarYear">calendar year set by the user in clienr</param>
        private void GetWorkingDaysAsXmlFromDatabase(ref string xmlBusinessCalendar, string resourceID, short calendarYear)
        {
            // These start values are placeholders; they are only bound as parameters when
            // calendarYear sets yearLimited.
            DateTime yearStart = System.DateTime.Now;
            DateTime yearEnd = System.DateTime.Now;

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlWorkingDays = xmlDoc.CreateElement("workingdays");

            string commandText = string.Empty;
            string whereClause = string.Empty;

            // set the year start and end
            bool yearLimited = false;
            // Any year other than -1 and 0 becomes a full-year range. The DateTime constructor
            // throws ArgumentOutOfRangeException for years outside 1 to 9999, so a negative value
            // other than -1 fails here.
            if (calendarYear != -1 && calendarYear != 0)
            {
                yearLimited = true;
                // The range runs from midnight on 1 January to 23:59:59 on 31 December, so dates
                // anywhere within the year's last second are included.
                yearStart = new DateTime((int)calendarYear, 1, 1, 0, 0, 0);
                yearEnd = new DateTime((int)calendarYear, 12, 31, 23, 59, 59);
                whereClause = " WHERE WORKDAY_DATE >= @StartDate AND WORKDAY_DATE <= @Enddate ";
            }
            else if (calendarYear == 0)
            {
                // 0 selects the moving runtime window: in 2024, for example, 2019-01-01 00:00 to
                // 2029-12-31 23:59:59.
                yearLimited = true;
                // The window is computed from the current clock on each call, so the same calendar
                // can return different rows in different years.
                this.GetRuntimeCalendarStartAndEndDates(ref yearStart, ref yearEnd);
                whereClause = " WHERE WORKDAY_DATE >= @StartDate AND WORKDAY_DATE <= @Enddate ";
            }

            // Condition
            if (string.IsNullOrEmpty(whereClause))
            {
                // With no date filter the clause starts fresh, giving " WHERE  RESOURCE_ID =
                // @ResourceId ".
                whereClause = " WHERE ";
            }
            else
            {
                whereClause += " AND ";
            }

            // With a year filter the result is " WHERE WORKDAY_DATE >= @StartDate AND WORKDAY_DATE
            // <= @Enddate  AND  RESOURCE_ID = @ResourceId ".
            whereClause += " RESOURCE_ID = @ResourceId ";

            // Now create the command text
            commandText = "SELECT WORKDAY_DATE, COMMENTS FROM CALENDAR_WORKDAY ";

            // Add the condition
            commandText += whereClause;

            // Order it by working day.
            commandText += " ORDER BY WORKDAY_DATE ";

            // A new accessor is created for this query, as everywhere in the class.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));
            // The date parameters are added only when the clause refers to them; with -1 the
            // command has only @ResourceId.
            if (yearLimited)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@StartDate", DbType.DateTime, yearStart);
                databaseAccessor.AddInParameter(databaseCommand, "@EndDate", DbType.DateTime, yearEnd);
            }

            // Get the data from the reader and store it in a  CalendarDayCollection
            CalendarDayCollection calendarDayCollection = new CalendarDayCollection();
            // Rows are collected before any XML is built, because each day triggers two further
            // queries.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    CalendarDay calendarDay = new CalendarDay();
                    calendarDay.Date = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    calendarDay.Comment = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                    calendarDayCollection.Add(calendarDay);
                }
            }

            // build the XML
            foreach (CalendarDay calendarDay in calendarDayCollection)
            {
                // Working days use the short element names wd for the day and wdd for its date;
                // UpdateDatabaseWorkingDaysFromXml selects exactly these names.
                XmlElement calendarDayEle = xmlDoc.CreateElement("wd");
                // wdd always comes first inside wd and holds the converted date text.
                XmlElement xmlWorkDay = xmlDoc.CreateElement("wdd");

                // Convert to UTC/GMT
                xmlWorkDay.InnerText = VariableConverter.ConvertToUniversalTime(calendarDay.Date, VariableDateFormat.DateTimeFormat24Hr).ToString();
                // The order inside wd is wdd, workinghours, debitscredits, comment.
                calendarDayEle.AppendChild(xmlWorkDay);

                // remove milliseconds
                DateTime selectedDate = new DateTime(calendarDay.Date.Year, calendarDay.Date.Month, calendarDay.Date.Day, calendarDay.Date.Hour, calendarDay.Date.Minute, calendarDay.Date.Second);

                // Get the working hours for the day
                XmlElement tempElement = this.GetWorkingHoursAsXmlFromDatabase(ref xmlDoc, ref resourceID, selectedDate);
                // The working-hours lookup uses the date without milliseconds, so it compares by
                // whole seconds: a stored 09:00:00.500 is looked up as 09:00:00. With no matching
                // CALENDAR_WORKHOURS row the element is empty.
                calendarDayEle.AppendChild(tempElement);

                // Get the debits/credits for the day
                tempElement = this.GetDebitsCreditsForDateAsXmlFromDatabase(ref xmlDoc, ref resourceID, selectedDate);
                // The debit/credit lookup uses the same millisecond-free date and the shared
                // xmlDoc so the element can be appended here.
                calendarDayEle.AppendChild(tempElement);

                // Comment
                XmlElement xmlWorkDayComment = xmlDoc.CreateElement("comment");
                // The comment was already turned into an empty string when NULL, so escaping
                // cannot fail on null.
                string comment = calendarDay.Comment;
                // Escaping before InnerXml keeps characters such as "&" or "<" in a comment from
                // being parsed as markup.
                FormatSpecialCharacters(ref comment);
                // InnerXml turns the escaped string back into plain text, so the stored comment
                // appears unchanged in the output.
                xmlWorkDayComment.InnerXml = comment;
                calendarDay.Comment = comment;
                calendarDayEle.AppendChild(xmlWorkDayComment);

                // Each wd is appended in ORDER BY WORKDAY_DATE order, so the list is sorted by
                // date.
                xmlWorkingDays.AppendChild(calendarDayEle);
            }

            // OuterXml keeps the workingdays wrapper, so an empty result is still a non-empty
            // string such as "<workingdays />".
            xmlBusinessCalendar = xmlWorkingDays.OuterXml;
        }

        /// <summary>
        /// Gets the working hours from the database as xml.
        /// </summary>
        /// <param name="resourceID">business calendar resource id.</param>
        /// <param name="setDate">set date of wp.</param>
        /// <returns> working hours as xml element.</returns>
        private XmlElement GetWorkingHoursAsXmlFromDatabase(ref string resourceID, DateTime setDate)
        {
            // This overload owns its XmlDocument, so the returned element cannot be appended to
            // another document without ImportNode; GetAsXmlFromDatabase only reads its OuterXml.
            XmlDocument xmlDoc = new XmlDocument();

            // The element is created before the query so that an empty workinghours element is
            // returned when no row matches.
            XmlElement xmlTemp = xmlDoc.CreateElement("workinghours");

            string commandText = string.Empty;
            string whereClause = string.Empty;

            // Condition
            whereClause = " WHERE RESOURCE_ID = @ResourceId AND SET_DATE = @SetDate ";

            // Two time ranges per day are stored, each as separate hour and minute columns.
            commandText = @"SELECT START_TIME1_HOURS, START_TIME1_MINS, 
						END_TIME1_HOURS, END_TIME1_MINS, 
						START_TIME2_HOURS, START_TIME2_MINS, 
						END_TIME2_HOURS, END_TIME2_MINS 
						FROM CALENDAR_WORKHOURS ";

            // Add the condition
            commandText += whereClause;

            // Same connection and pattern as the other queries; the match requires resource and
            // set date to be exactly equal.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));
            // For the default hours setDate is 1900-01-01 12:00:00, the date GetAsXmlFromDatabase
            // and UpdateDatabaseFromXml both use for them.
            databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, setDate);

            // Get the data from the reader and store it
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Only the first matching row is used; any further rows for the same resource and
                // set date are ignored.
                if (dataReader.Read())
                {
                    // Each value goes through Convert.ToInt16, so a NULL column makes the read
                    // throw rather than produce a default.
                    short startTime1Hours = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    short startTime1Minutes = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    short endTime1Hours = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    short endTime1Minutes = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    short startTime2Hours = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    short startTime2Minutes = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    short endTime2Hours = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    short endTime2Minutes = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                    // build up the xml...
                    XmlElement node1 = xmlDoc.CreateElement("starttime1hours");
                    // Children follow the column order: both start and end of range one, then
                    // range two. UpdateDatabaseWorkingHours selects them by these same names.
                    node1.InnerText = startTime1Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node1);

                    XmlElement node2 = xmlDoc.CreateElement("starttime1mins");
                    node2.InnerText = startTime1Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node2);

                    XmlElement node3 = xmlDoc.CreateElement("endtime1hours");
                    node3.InnerText = endTime1Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node3);

                    XmlElement node4 = xmlDoc.CreateElement("endtime1mins");
                    node4.InnerText = endTime1Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node4);

                    XmlElement node5 = xmlDoc.CreateElement("starttime2hours");
                    node5.InnerText = startTime2Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node5);

                    XmlElement node6 = xmlDoc.CreateElement("starttime2mins");
                    node6.InnerText = startTime2Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node6);

                    XmlElement node7 = xmlDoc.CreateElement("endtime2hours");
                    node7.InnerText = endTime2Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node7);

                    XmlElement node8 = xmlDoc.CreateElement("endtime2mins");
                    node8.InnerText = endTime2Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(node8);
                }
            }

            // The element is returned whether filled or empty; an empty one means no working hours
            // are stored for that date.
            return xmlTemp;
        }

        /// <summary>
        /// Gets the working hours from the database as xml
        /// </summary>
        /// <param name="xmlDocument">xml document of business calendar.</param>
        /// <param name="resourceID">business calendar resource id.</param>
        /// <param name="setDate">set date of wp.</param>
        /// <returns>working hours as xml element.</returns>
        private XmlElement GetWorkingHoursAsXmlFromDatabase(ref XmlDocument xmlDocument, ref string resourceID, DateTime setDate)
        {
            // This overload creates the element on the caller's document so it can be appended
            // straight into a wd element.
            XmlElement xmlTemp = xmlDocument.CreateElement("workinghours");

            string commandText = string.Empty;
            string whereClause = string.Empty;

            // Condition
            whereClause = " WHERE RESOURCE_ID = @ResourceId AND SET_DATE = @SetDate ";

            // Same query as the other overload; only the document that owns the result differs.
            commandText = @"SELECT START_TIME1_HOURS, START_TIME1_MINS, 
						END_TIME1_HOURS, END_TIME1_MINS, 
						START_TIME2_HOURS, START_TIME2_MINS, 
						END_TIME2_HOURS, END_TIME2_MINS 
						FROM CALENDAR_WORKHOURS ";

            // Add the condition
            commandText += whereClause;

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));
            // setDate comes from the working-day loop without milliseconds, so the equality match
            // works on whole seconds.
            databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, setDate);

            // Get the data from the reader
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // First row only, as in the other overload.
                if (dataReader.Read())
                {
                    short startTime1Hours = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    short startTime1Minutes = Convert.ToInt16(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    short endTime1Hours = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    short endTime1Minutes = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    short startTime2Hours = Convert.ToInt16(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    short startTime2Minutes = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    short endTime2Hours = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    short endTime2Minutes = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);

                    // build up the xml...
                    XmlElement temp10Element = xmlDocument.CreateElement("starttime1hours");
                    temp10Element.InnerText = startTime1Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp10Element);

                    XmlElement temp11Element = xmlDocument.CreateElement("starttime1mins");
                    temp11Element.InnerText = startTime1Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp11Element);

                    XmlElement temp12Element = xmlDocument.CreateElement("endtime1hours");
                    temp12Element.InnerText = endTime1Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp12Element);

                    XmlElement temp13Element = xmlDocument.CreateElement("endtime1mins");
                    temp13Element.InnerText = endTime1Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp13Element);

                    XmlElement temp14Element = xmlDocument.CreateElement("starttime2hours");
                    temp14Element.InnerText = startTime2Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp14Element);

                    XmlElement temp15Element = xmlDocument.CreateElement("starttime2mins");
                    temp15Element.InnerText = startTime2Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp15Element);

                    XmlElement temp16Element = xmlDocument.CreateElement("endtime2hours");
                    temp16Element.InnerText = endTime2Hours.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp16Element);

                    XmlElement temp17Element = xmlDocument.CreateElement("endtime2mins");
                    temp17Element.InnerText = endTime2Minutes.ToString(CultureInfo.InvariantCulture);
                    xmlTemp.AppendChild(temp17Element);
                }
            }

            // Returned empty when no row matched, which the update side later treats as "delete
            // any hours for this date".
            return xmlTemp;
        }

        /// <summary>
        /// Retrieves the XML of the non working days from the maindb and
        /// returns the values back as a string
        /// </summary>
        /// <param name="xmlBusinessCalendar"> Xml representation of the default workpattern detail.</param>
        /// <param name="resourceID">resource id of the business calendar.</param>
        /// <param name="calendarYear">calendar year set by the user in clienr</param>
        private void GetNonWorkingDaysAsXmlFromDatabase(ref string xmlBusinessCalendar, string resourceID, short calendarYear)
        {
            // As in the working-day reader, these placeholders are only bound when a year filter
            // applies.
            DateTime yearStart = System.DateTime.Now;
            DateTime yearEnd = System.DateTime.Now;

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlNonWorkingDays = xmlDoc.CreateElement("nonworkingdays");

            string commandText = string.Empty;
            string whereClause = string.Empty;

            // set the year start and end
            bool yearLimited = false;
            // Same year rules as for working days: -1 all dates, 0 the runtime window, anything
            // else one calendar year.
            if (calendarYear != -1 && calendarYear != 0)
            {
                yearLimited = true;
                yearStart = new DateTime((int)calendarYear, 1, 1, 0, 0, 0);
                yearEnd = new DateTime((int)calendarYear, 12, 31, 23, 59, 59);
                // The filter applies to NONWORKDAY_DATE instead of WORKDAY_DATE.
                whereClause = " WHERE NONWORKDAY_DATE >= @StartDate AND NONWORKDAY_DATE <= @Enddate ";
            }
            else if (calendarYear == 0)
            {
                yearLimited = true;
                // The runtime window is recomputed from the current clock on each call.
                this.GetRuntimeCalendarStartAndEndDates(ref yearStart, ref yearEnd);
                whereClause = " WHERE NONWORKDAY_DATE >= @StartDate AND NONWORKDAY_DATE <= @Enddate ";
            }

            // Condition
            if (string.IsNullOrEmpty(whereClause))
            {
                whereClause = " WHERE ";
            }
            else
            {
                whereClause += " AND ";
            }

            // The resource condition is always present; only the date range is optional.
            whereClause += " RESOURCE_ID = @ResourceId ";

            // Now create the command text
            commandText = "SELECT NONWORKDAY_DATE, COMMENTS FROM CALENDAR_NONWORKDAY ";

            // Add the condition
            commandText += whereClause;

            // Order it by date.
            commandText += " ORDER BY NONWORKDAY_DATE ";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));
            // The date parameters are bound only when the clause refers to them.
            if (yearLimited)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@StartDate", DbType.DateTime, yearStart);
                databaseAccessor.AddInParameter(databaseCommand, "@EndDate", DbType.DateTime, yearEnd);
            }

            // Get the data from the reader and store it in a  CalendarDayCollection
            CalendarDayCollection calendarDayCollection = new CalendarDayCollection();
            // Rows are read fully before the per-day debit/credit queries run.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    CalendarDay calendarDay = new CalendarDay();
                    calendarDay.Date = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    calendarDay.Comment = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                    calendarDayCollection.Add(calendarDay);
                }
            }

            // Now build the XML
            foreach (CalendarDay calendarDay in calendarDayCollection)
            {
                // Non-working days use nwd and nwdd, the names UpdateDatabaseNonworkingDaysFromXml
                // selects.
                XmlElement calendarDayEle = xmlDoc.CreateElement("nwd");
                XmlElement xmlNonWorkingDay = xmlDoc.CreateElement("nwdd");

                // Convert to UTC/GMT
                xmlNonWorkingDay.InnerText = VariableConverter.ConvertToUniversalTime(calendarDay.Date, VariableDateFormat.DateTimeFormat24Hr).ToString();
                // Unlike a working day, a non-working day gets no workinghours element.
                calendarDayEle.AppendChild(xmlNonWorkingDay);

                // Get the debits/credits for the day
                DateTime setDate = calendarDay.Date;
                // The date is passed as read, milliseconds included, unlike the working-day loop.
                // The debit/credit query does not filter on IS_NON_WORKING_DAY, so it returns
                // every entry stored for that resource and date.
                XmlElement tempElement = this.GetDebitsCreditsForDateAsXmlFromDatabase(ref xmlDoc, ref resourceID, setDate);
                calendarDayEle.AppendChild(tempElement);

                XmlElement xmlNonWorkingDayComment = xmlDoc.CreateElement("comment");
                string comment = calendarDay.Comment;
                // Escaped before InnerXml, as for the other comments, so markup characters come
                // back as plain text.
                FormatSpecialCharacters(ref comment);
                xmlNonWorkingDayComment.InnerXml = comment;
                calendarDay.Comment = comment;
                calendarDayEle.AppendChild(xmlNonWorkingDayComment);

                xmlNonWorkingDays.AppendChild(calendarDayEle);
            }

            // The wrapper is kept, so with no rows the fragment is an empty nonworkingdays
            // element.
            xmlBusinessCalendar = xmlNonWorkingDays.OuterXml;
        }

        /// <summary>
        /// Gets run time calendar start and end date.
        /// </summary>
        /// <param name="startDateTime"> start year.</param>
        /// <param name="endDateTime">selected end date.</param>
        private void GetRuntimeCalendarStartAndEndDates(ref DateTime startDateTime, ref DateTime endDateTime)
        {
            // Example: in 2024 this gives 2019-01-01 00:00 to 2029-12-31 23:59:59. The end is
            // the last second of the year, so rows on the last day fall inside the range.
            int yearStart = DateTime.Now.Year - 5;
            int yearEnd = DateTime.Now.Year + 5;

            // The range spans eleven calendar years: five before the current one, the current one,
            // and five after.
            startDateTime = new DateTime(yearStart, 1, 1, 0, 0, 0);
            // End-of-year at 23:59:59 keeps rows dated late on 31 December inside an inclusive <=
            // comparison.
            endDateTime = new DateTime(yearEnd, 12, 31, 23, 59, 59);
        }

        /// <summary>
        /// Gets the debits credits for date in xml format from the database.
        /// </summary>
        /// <param name="xmlDocument">xml documennt to build the debits credits</param>
        /// <param name="resourceID">calendar resource id</param>
        /// <param name="setDate">selected set date</param>
        /// <returns>returns the debits credits xml</returns>
        private XmlElement GetDebitsCreditsForDateAsXmlFromDatabase(ref XmlDocument xmlDocument, ref string resourceID, DateTime setDate)
        {
            // Created on the caller's document, and returned even when empty.
            XmlElement debitsCreditsElement = xmlDocument.CreateElement("debitscredits");

            string commandText = string.Empty;
            string whereClause = string.Empty;

            // Condition
            whereClause = " CALENDAR_DEBIT_CREDIT_DATE.RESOURCE_ID = @ResourceId AND WORKDAY_DATE = @SetDate";
            // Same join shape as the per-day query: the loan group LEFT OUTER JOINed, the time
            // category joined through the WHERE clause.
            commandText = @"SELECT CALENDAR_DEBIT_CREDIT_DATE.TIME_CATEGORY_ID,
					         CALENDAR_TIME_CATEGORY.NAME, 
					         CALENDAR_TIME_CATEGORY.DEBIT_OR_CREDIT, 
					         CALENDAR_DEBIT_CREDIT_DATE.DURATION_IN_MINS, 
					         CALENDAR_DEBIT_CREDIT_DATE.ON_LOAN_TO_GRP_RES_ID, 
					         AW_RESOURCE.RESOURCE_NAME,CALENDAR_DEBIT_CREDIT_DATE.UNIQUE_ID  
					         FROM CALENDAR_DEBIT_CREDIT_DATE 
					         LEFT OUTER JOIN AW_RESOURCE ON 
					         CALENDAR_DEBIT_CREDIT_DATE.ON_LOAN_TO_GRP_RES_ID = 
					         AW_RESOURCE.RESOURCE_ID, CALENDAR_TIME_CATEGORY 
					         WHERE CALENDAR_DEBIT_CREDIT_DATE.TIME_CATEGORY_ID = 
					         CALENDAR_TIME_CATEGORY.TIME_CATEGORY_ID AND ";
            // The resource and date conditions follow the join condition that ends in AND.
            commandText += whereClause;

            // Must order by the names of the time categories...
            commandText += " ORDER BY CALENDAR_TIME_CATEGORY.NAME";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));
            // WORKDAY_DATE must equal setDate exactly; the working-day caller strips milliseconds
            // first, the non-working-day caller does not.
            databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, setDate);

            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Each row becomes one debitcredit element in category-name order.
                while (dataReader.Read())
                {
                    // Read as Int32 and widened to long; written as plain digits.
                    long categoryId = Convert.ToInt32(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    string categoryName = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    short debitOrCredit = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    long duration = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    string groupResourceId = dataReader.IsDBNull(4) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                    string groupResourceName = dataReader.IsDBNull(5) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                    string uniqueId = dataReader.IsDBNull(6) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));

                    XmlElement element = xmlDocument.CreateElement("debitcredit");
                    XmlElement newElement = xmlDocument.CreateElement("timecategoryid");
                    newElement.InnerText = categoryId.ToString(CultureInfo.InvariantCulture);
                    element.AppendChild(newElement);
                    newElement = xmlDocument.CreateElement("timecategoryname");
                    newElement.InnerText = categoryName;
                    element.AppendChild(newElement);
                    newElement = xmlDocument.CreateElement("debitorcredit");
                    newElement.InnerText = debitOrCredit.ToString(CultureInfo.InvariantCulture);
                    element.AppendChild(newElement);
                    newElement = xmlDocument.CreateElement("durationinmins");
                    newElement.InnerText = duration.ToString(CultureInfo.InvariantCulture);
                    element.AppendChild(newElement);

                    // Loan elements appear only for entries on loan, matching the per-day version.
                    if (!string.IsNullOrEmpty(groupResourceId))
                    {
                        newElement = xmlDocument.CreateElement("onloantogroupresourceid");
                        newElement.InnerText = groupResourceId;
                        element.AppendChild(newElement);
                        newElement = xmlDocument.CreateElement("onloantogroupresourcename");
                        newElement.InnerText = groupResourceName;
                        element.AppendChild(newElement);
                    }

                    // uniqueid is always written; an empty value gets a new GUID on update.
                    newElement = xmlDocument.CreateElement("uniqueid");
                    newElement.InnerText = uniqueId;
                    element.AppendChild(newElement);

                    debitsCreditsElement.AppendChild(element);
                }
            }

            // The caller appends this element into its wd or nwd element.
            return debitsCreditsElement;
        }

        /// <summary>
        /// Format the string to be used with xml
        /// </summary>
        /// <param name="xmlToTransform">string to be formatted</param>
        private void FormatSpecialCharacters(ref string xmlToTransform)
        {
            // xmlToTransform must not be null, since Replace is called on it directly; every
            // caller first turns a NULL comment into an empty string.
            xmlToTransform = xmlToTransform.Replace("&", "&amp;");
            // Each Replace returns a new string, and the ref parameter is reassigned every time so
            // the caller's variable ends up with the fully escaped text.
            xmlToTransform = xmlToTransform.Replace("<", "&lt;");
            xmlToTransform = xmlToTransform.Replace(">", "&gt;");
            xmlToTransform = xmlToTransform.Replace("\"", "&quot;");
            // The five replacements run in this order so that "&" is escaped first. Otherwise the
            // ampersands added by the later replacements would be escaped a second time. Example:
            // "a<b" becomes "a&lt;b", not "a&amp;lt;b".
            xmlToTransform = xmlToTransform.Replace("'", "&apos;");
        }

        /// <summary>
        /// Get all overridden work pattern dates for this business calendar
        /// Added for Resource PC compatibility
        /// </summary>
        /// <param name="overiddenDays">collection of override work patterns</param>
        /// <param name="xmlBusinessCalendar">Xml representation of the resulting calendar</param>
        /// <param name="resourceID">resource id of the business calendar.</param>
        private void GetOverriddenWorkPatternDaysAsXml(
            ref CalendarDateCollection overiddenDays,
            ref string xmlBusinessCalendar,
            string resourceID)
        {
            // The value checked is the resourceinfo fragment left in busCalXml by the previous
            // call; it is replaced here.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xmlBusinessCalendar", xmlBusinessCalendar);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceID", resourceID);

            // The XmlDocument only serves to create the applyworkpattern element and its children.
            XmlDocument xmlDoc = new XmlDocument();
            // The caller's collection is replaced, not added to, so any previous contents are
            // dropped.
            overiddenDays = new CalendarDateCollection();

            // All override dates for the resource are returned, with no year filter and no ORDER
            // BY.
            string commandText = "SELECT OVERRIDEWP_DATE FROM CALENDAR_OVERRIDEWP_DATE WHERE RESOURCE_ID = @ResourceId";

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceID));

            // The container is created before the query, so with no rows the fragment is an empty
            // applyworkpattern element.
            XmlElement temp = xmlDoc.CreateElement("applyworkpattern");
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Each row produces both a collection entry and an XML element, keeping the two in
                // the same order.
                while (dataReader.Read())
                {
                    // The business calendar will store these in GMT/universal
                    DateTime overriddenDate = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                    // Add this to our collection
                    CalendarDate cancelDate = new CalendarDate();
                    // The collection keeps the date exactly as read from the database, while the
                    // XML gets the converted text.
                    cancelDate.Date = overriddenDate;
                    // Id is the position in the collection: the first date gets 0, the second 1,
                    // and so on.
                    cancelDate.Id = overiddenDays.Count;
                    overiddenDays.Add(cancelDate);

                    // The xml will store them in local time as the runtime resources will be relying on 
                    // the business calendar expecting this to be the case
                    XmlElement newElement = xmlDoc.CreateElement("overrideworkpatterndate");
                    // overrideworkpatterndate is the name UpdateDatabaseOverriddenDaysFromXml
                    // later finds with its
                    // //businesscalendar//applyworkpattern//overrideworkpatterndate XPath.
                    newElement.InnerText = VariableConverter.ConvertToUniversalTime(overriddenDate, VariableDateFormat.DateTimeFormat24Hr).ToString();
                    temp.AppendChild(newElement);
                }
            }

            // OuterXml keeps the applyworkpattern wrapper.
            xmlBusinessCalendar = temp.OuterXml;
        }

        /// <summary>
        /// Construct string xml from the resourceinfo element
        /// </summary>
        /// <param name="xmlBusinessCalendar">Xml representation of the resulting calendar</param>
        /// <param name="startDate">calendar start date</param>
        /// <param name="endDate">calendar end date</param>
        private void GetResourceInfoAsXml(ref string xmlBusinessCalendar, ref DateTime? startDate, ref DateTime? endDate)
        {
            // The check is applied to the root start tag left in the scratch string; that value is
            // then replaced.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xmlBusinessCalendar", xmlBusinessCalendar);
            XmlDocument xmlDoc = new XmlDocument();
            // resourceinfo always holds exactly two children, resstartdate then resenddate, empty
            // when a date is missing.
            XmlElement xmlRoot = xmlDoc.CreateElement("resourceinfo");
            XmlElement start = xmlDoc.CreateElement("resstartdate");
            
            // A missing start date leaves resstartdate empty rather than omitting it.
            if (startDate.HasValue)
            {
                start.InnerText = VariableConverter.ConvertToUniversalTime(startDate.Value, VariableDateFormat.DateTimeFormat24Hr).ToString();
            }

            // Add it
            xmlRoot.AppendChild(start);

            // resenddate follows the same rule as resstartdate.
            XmlElement end = xmlDoc.CreateElement("resenddate");

            if (endDate.HasValue)
            {
                end.InnerText = VariableConverter.ConvertToUniversalTime(endDate.Value, VariableDateFormat.DateTimeFormat24Hr).ToString();
            }

            // add it...
            xmlRoot.AppendChild(end);

            // With both dates missing the result is <resourceinfo><resstartdate /><resenddate
            // /></resourceinfo>.
            xmlBusinessCalendar = xmlRoot.OuterXml;
        }

        /// <summary>
        /// Constructs the opening tag for a business calendar in xml format
        /// </summary>
        /// <param name="businessCalendarRootTag"> Xml tag representation of the default business calendar.</param>
        private void CreateBusinessCalendarRootStartTag(ref string businessCalendarRootTag)
        {
            // The tag name must equal rootTag in GetAsXmlFromDatabase so the closing tag matches.
            string strRootTag = "businesscalendar";

            // Any earlier content of the ref string is discarded before the tag is built.
            businessCalendarRootTag = string.Empty;
            businessCalendarRootTag = businessCalendarRootTag + "<";
            businessCalendarRootTag = businessCalendarRootTag + strRootTag;
            businessCalendarRootTag = businessCalendarRootTag + " ";
            businessCalendarRootTag = businessCalendarRootTag + "dbversion";
            businessCalendarRootTag = businessCalendarRootTag + "=\"";

            // Should have the current db version number!
            string currVersionNumber = "5.5.0.0";

            // The dbversion attribute holds this fixed literal; nothing in this class reads it
            // back.
            businessCalendarRootTag = businessCalendarRootTag + currVersionNumber;
            businessCalendarRootTag = businessCalendarRootTag + "\" ";
            businessCalendarRootTag = businessCalendarRootTag + ">";
        }

        /// <summary>
        /// Updates the business calendar table with the given data
        /// </summary>
        /// <param name="callerResourceID">The resource id of the phisical resource that is trying to update the calendar</param>
        /// <param name="busCalResourceID">The resource id of calendar to update</param>
        /// <param name="calendarYear">The year of the working days/nonworking days for the calendar</param>
        /// <param name="overwrite">A value indicating whether or not to overwrite the current data in the db</param>
        /// <param name="lastModifiedDate">The last modified date of calendar when retrieved, for concurrency</param>
        /// <param name="xml">the latest business calendar in xml</param>
        /// <param name="newModifiedDate">The latest modified date for the calendar, for concurrency</param>
        /// <param name="xmlElement">The Xpath navigator containing the XML</param>
        /// <param name="xmlBusCalNode">Node containing the business calendar element in the XML</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        public void UpdateDatabaseFromXml(
            string callerResourceID,
            string busCalResourceID,
            short calendarYear,
            bool overwrite,
            DateTime lastModifiedDate,
            string xml,
            ref DateTime newModifiedDate,
            XPathNavigator xmlElement,
            XPathNavigator xmlBusCalNode)
        {
            // Argument checks happen before the try, so their exceptions are not translated into
            // DatabaseSystemError.
            ArgumentValidator.ValidateForNotNull("newModifiedDate", newModifiedDate);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("callerResourceID", callerResourceID);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("busCalResourceID", busCalResourceID);

            // The order is fixed: the CALENDAR row is stamped first, and only if that succeeds are
            // the child tables rewritten from the XML.
            try
            {
                // Update calendar
                DateTime currentDateTime = System.DateTime.Now;
                // currentDateTime is both stored and handed back through newModifiedDate, so the
                // caller holds the value it will pass as lastModifiedDate on its next save.
                string commandText = @"UPDATE CALENDAR SET LAST_MODIFIED_DATE = @CurrentDate, 
									    LAST_MODIFIED_RESOURCE_ID = @LastModifiedResourceId WHERE  
									    RESOURCE_ID = @ResourceId";

                // Only test for the last modified date if we are not going to overwrite
                string whereClause = string.Empty;
                // With overwrite set, no timestamp is compared and the update succeeds as long as
                // the calendar row exists, whatever was saved in between.
                if (!overwrite)
                {
                    // Don't include millis in comparison - just set them to zero
                    whereClause = " AND  DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @LastModifiedDate";
                    // DATEADD with minus DATEPART(ms) cuts the milliseconds off the stored value.
                    // For example, a stored 10:15:30.457 and a caller value of 10:15:30.456 both
                    // become 10:15:30 and match.
                    commandText += whereClause;
                }

                // A new accessor is created for this statement; the later steps each create their
                // own.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@LastModifiedResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(callerResourceID));
                databaseAccessor.AddInParameter(databaseCommand, "@CurrentDate", DbType.DateTime, currentDateTime);
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@ResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(busCalResourceID));
                // @LastModifiedDate is bound only when the clause that uses it was appended.
                if (!overwrite)
                {
                    // DateHelper.RemoveMilliseconds trims the caller's value so it lines up with
                    // the DATEADD expression on the stored one.
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateHelper.RemoveMilliseconds(lastModifiedDate));
                }

                // Zero rows means either no CALENDAR row for the id or a LAST_MODIFIED_DATE that
                // no longer matches. Both cases raise BusinessObj_BusinessCalendarHasBeenModified
                // before any child table is touched.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    // The user exception is thrown inside the try but is not a SqlException, so it
                    // reaches the caller unchanged.
                    throw ExceptionHandler.CreateUserException(ErrorCode.BusinessObj_BusinessCalendarHasBeenModified, null);
                }

                // newModifiedDate is set before the child tables are rewritten, so if a later step
                // throws, the caller already holds the new timestamp and the CALENDAR row already
                // carries it.
                newModifiedDate = currentDateTime;

                // This step gets xmlElement, positioned so that its //businesscalendar XPath finds
                // the root. The steps below get xmlBusCalNode and select children relative to the
                // businesscalendar element.
                this.UpdateDatabaseOverriddenDaysFromXml(xmlElement, ref busCalResourceID);

                // Update non-working days
                this.UpdateDatabaseNonworkingDaysFromXml(xmlBusCalNode, busCalResourceID, calendarYear);

                // Update working days
                this.UpdateDatabaseWorkingDaysFromXml(xmlBusCalNode, busCalResourceID, calendarYear);

                // In the db, the default working hours (meaning no specific day) is stored with a set date of 01/01/1900
                DateTime defaultWorkingHoursDate = new DateTime(1900, 1, 1, 12, 0, 0);

                // Update the default working hours
                this.UpdateDatabaseWorkingHours(xmlBusCalNode, busCalResourceID, defaultWorkingHoursDate);

                // Update workpattern
                this.UpdateDatabaseWorkPattern(xmlBusCalNode, busCalResourceID);
            }
            catch (Microsoft.Data.SqlClient.SqlException sqlEx)
            {
                // SqlException from any step, including the child-table rewrites, becomes
                // DatabaseSystemError; earlier statements that already ran are not undone here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseSystemError, sqlEx);
            }
        }

        /// <summary>
        /// Adds a resource to the database if the resource is not already present
        /// </summary>
        /// <param name="busCalResourceID">resource id of the business calendar.</param>
        /// <param name="lastModifiedDate">last modified date of the business calendar.</param>
        /// <param name="startDate">calendar start date</param>
        /// <param name="endDate">calendar end date</param>
        private void AddResourceToBusinessCalendarIfRequired(string busCalResourceID, ref DateTime? lastModifiedDate, ref DateTime? startDate, ref DateTime? endDate)
        {
            // Check for calendar
            string commandText = string.Empty;

            // AW_RESOURCE drives the query and CALENDAR is LEFT OUTER JOINed, so a resource
            // without a calendar still returns one row, with a NULL LAST_MODIFIED_DATE.
            commandText = @"SELECT CALENDAR.LAST_MODIFIED_DATE,AW_RESOURCE.START_DATE,AW_RESOURCE.END_DATE FROM 
					         AW_RESOURCE LEFT OUTER JOIN CALENDAR  ON CALENDAR.RESOURCE_ID=AW_RESOURCE.RESOURCE_ID 
					        WHERE AW_RESOURCE.RESOURCE_ID = @ResourceId";
            // This accessor serves the select; the insert below creates its own.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(busCalResourceID));

            // If no AW_RESOURCE row matches, Read returns false and all three ref values keep what
            // the caller passed.
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Only the first row is examined; RESOURCE_ID is used as the key for both tables.
                if (dataReader.Read())
                {
                    // lastModifiedDate is only overwritten when the calendar has a stored date;
                    // otherwise it keeps the caller's value.
                    if (!dataReader.IsDBNull(0))
                    {
                        lastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }

                    // The resource's start and end dates come from AW_RESOURCE, not CALENDAR, and
                    // are only set when not NULL.
                    if (!dataReader.IsDBNull(1))
                    {
                        startDate = Convert.ToDateTime(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }

                    if (!dataReader.IsDBNull(2))
                    {
                        endDate = Convert.ToDateTime(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }

                    // The insert depends on lastModifiedDate still having no value, so it happens
                    // only when the calendar has no stored date and the caller also passed null.
                    if (!lastModifiedDate.HasValue)
                    {
                        // The new row's timestamp is also what the caller receives, so a later
                        // concurrency check compares against it.
                        DateTime currentDateTime = System.DateTime.Now;
                        // The new CALENDAR row records this fixed id as LAST_MODIFIED_RESOURCE_ID
                        // rather than the caller's id.
                        string systemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

                        // The calendar row is created with only its key, a timestamp and the
                        // modifying id; the child tables are filled later by
                        // UpdateDatabaseFromXml.
                        commandText = @"INSERT INTO CALENDAR (RESOURCE_ID, LAST_MODIFIED_DATE, 
					                LAST_MODIFIED_RESOURCE_ID) VALUES 
					                (@ResourceId, @LastModifiedDate, @SystemResourceId)";
                        // The insert runs on a new accessor while the select's reader is still
                        // open inside the using block.
                        databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                        databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@ResourceId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(busCalResourceID));
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, currentDateTime);
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@SystemResourceId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(systemResourceId));
                        // The insert's result is not checked; the local timestamp is then treated
                        // as stored.
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                        // The caller gets the timestamp used for the insert.
                        lastModifiedDate = currentDateTime;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the workpattern id, name, default and date details from xml element and updates
        /// the detail in database.
        /// </summary>
        /// <param name="xmlParentNode">parent node.</param>
        /// <param name="workpatternID">work pattern id.</param>
        /// <param name="workpatternName">work pattern name.</param>
        /// <param name="isDefault">true if default work pattern, else false.</param>
        /// <param name="useStartDate">start date has value</param>
        /// <param name="startDate">if start date is not specified in the xml element the date setting is ignored and 
        /// updaed as null.</param>
        /// <param name="useEndDate">end date has value</param>
        /// <param name="endDate">if end date is not specified in the xml element the date setting is ignored and
        /// updated as null</param>
        /// <param name="isGlobal">to indicate the global WP.</param>
        private void GetWorkPatternDetailFromXml(XPathNavigator xmlParentNode, ref string workpatternID, ref string workpatternName, ref bool isDefault, ref bool useStartDate, ref DateTime? startDate, ref bool useEndDate, ref DateTime? endDate, ref bool isGlobal)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;

            // The catch below only rethrows, so every exception raised while reading the XML
            // reaches the caller with its stack intact.
            try
            {
                // Both flags are reset at the start, so their initial values as passed in never
                // leak into the result.
                useStartDate = false;
                useEndDate = false;

                // Selecting the node for work pattern id
                string xpath = "workpatternid";
                string nodeName = "name";
                string startDateAvailable = "startdatespecified";
                string startDateNode = "startdate";
                string endDateAvailable = "enddatespecified";
                string endDateNode = "enddate";
                string isDefaultNode = "isdefault";
                string isGlobalChild = "isglobal";

                // workpatternid is required: if the element is missing, SelectSingleNode returns
                // null and reading Value throws NullReferenceException.
                navigator = xmlParentNode.SelectSingleNode(xpath);
                // An empty element gives an empty string, which the next test catches.
                string idValue = navigator.Value;

                // If we have an ID in our xml and it has no value (for some reason there were spaces in between the tags) 
                // then we want to set our ID to a new GUID so we are adding a new work pattern
                // this will happen when over riding the default WP
                if (idValue == null || string.IsNullOrEmpty(idValue.TrimEnd(null)))
                {
                    // A blank id, for example "   ", is replaced by a new GUID from
                    // BinaryConverter.GenerateGuid, so the pattern is inserted as a new row under
                    // a fresh id.
                    idValue = BinaryConverter.GenerateGuid();
                }

                // workpatternID is a ref parameter, so the caller gets the new GUID as well and
                // uses it as the key for the pattern's days.
                workpatternID = idValue;

                // Selecting the node for work pattern name.
                navigator = xmlParentNode.SelectSingleNode(nodeName);
                // The name element is required in the same way as the id; an empty name is handled
                // at the end of the method.
                workpatternName = navigator.Value;

                // Get the start date Specified node
                navigator = xmlParentNode.SelectSingleNode(startDateAvailable);
                // A missing startdatespecified element counts as 0. "-1" or "1" turn the flag on,
                // "0" leaves it off, and text that is not an integer makes ValueAsInt throw
                // FormatException.
                if (navigator != null ? navigator.ValueAsInt != 0 : false)
                {
                    useStartDate = true;
                }
                else
                {
                    // Default to false
                    useStartDate = false;
                }

                // Get the start date node...
                if (useStartDate)
                {
                    // startdate is only read when the flag is on; an empty or unparsable startdate
                    // then makes ValueAsDateTime throw.
                    navigator = xmlParentNode.SelectSingleNode(startDateNode);
                    // The nullable start date gets the parsed value; it is bound as START_DATE
                    // when the pattern is inserted.
                    startDate = navigator.ValueAsDateTime;
                }
                else
                {
                    // Set as null
                    startDate = null;
                }

                // Get the end date Specified node
                navigator = xmlParentNode.SelectSingleNode(endDateAvailable);
                // The end flag follows the same rules as the start flag.
                if (navigator != null ? navigator.ValueAsInt != 0 : false)
                {
                    useEndDate = true;
                }
                else    
                {
                    // Default to false
                    useEndDate = false;
                }

                // Get the end date node...
                if (useEndDate)
                {
                    // Read only when enddatespecified is non-zero, with the same parse rules as
                    // startdate.
                    navigator = xmlParentNode.SelectSingleNode(endDateNode);
                    endDate = navigator.ValueAsDateTime;
                }
                else
                {
                    // Set as null
                    endDate = null;
                }

                // Selecting the node for isDefault.
                navigator = xmlParentNode.SelectSingleNode(isDefaultNode);

                // A missing isdefault element leaves isDefault as the caller set it, false in
                // UpdateWorkPatternFromXml.
                if (navigator != null)
                {
                    // ValueAsBoolean accepts "1"/"0" as well as "true"/"false", matching the
                    // digits written by the reader.
                    isDefault = navigator.ValueAsBoolean;
                }

                // Selecting the node for isGlobal.
                navigator = xmlParentNode.SelectSingleNode(isGlobalChild);
                // A missing isglobal element likewise leaves the caller's value; the flag is read
                // here but the updates below decide by comparing the resource id instead.
                if (navigator != null)
                {
                    isGlobal = navigator.ValueAsBoolean;
                }

                // Default WP e.g name cannot be empty
                if (string.IsNullOrEmpty(workpatternName.TrimEnd(null)))
                {
                    // A name that is empty or only whitespace becomes "DEFAULT"; TrimEnd(null)
                    // trims trailing whitespace.
                    workpatternName = "DEFAULT";
                    // An unnamed pattern is forced to be the default, overriding whatever
                    // isdefault said.
                    isDefault = true;
                }
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original exception and stack trace.
                throw;
            }
        }

        /// <summary>
        /// Gets the default work pattern form the business calendar and
        /// update the DB.
        /// </summary>
        /// <param name="xmlWorkPatternNode">the node conatining xml for default work pattern.</param>
        /// <param name="workPatternID">default work pattern id.</param>
        /// <param name="resourceID">resource id of the business calendar.</param>
        private void UpdateWorkPatternFromXml(XPathNavigator xmlWorkPatternNode, ref string workPatternID, ref string resourceID)
        {
            // The locals hold what GetWorkPatternDetailFromXml reads; their starting values matter
            // only for isdefault and isglobal, which stay as set here when their elements are
            // missing.
            string workPatternName = string.Empty;
            string commandText = string.Empty;
            DateTime? startDate = null;
            DateTime? endDate = null;
            bool isDefault = false;
            bool useStartDate = false;
            bool useEndDate = false;
            bool isGlobal = false;

            // workPatternID is filled here, possibly with a new GUID, and because it is a ref
            // parameter the caller receives it too.
            this.GetWorkPatternDetailFromXml(xmlWorkPatternNode, ref workPatternID, ref workPatternName, ref isDefault, ref useStartDate, ref startDate, ref useEndDate, ref endDate, ref isGlobal);

            // The boolean is stored as 1 or 0 in IS_DEFAULT_WORKPATTERN, the same values the
            // reader maps back.
            short defaultWorkPattern = 0;
            if (isDefault == true)
            {
                defaultWorkPattern = 1;
            }

            // The fixed id decides whether an in-place update is tried first.
            string systemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

            // Update
            int rowsAffected = 0;
            // Only for the fixed system resource is an UPDATE attempted, because
            // DeleteWorkPatterns leaves that resource's patterns in place. For every other
            // resource rowsAffected stays 0 and the INSERT below always runs, into tables
            // DeleteWorkPatterns has just cleared.
            if (systemResourceId.ToUpper(CultureInfo.InvariantCulture) == resourceID.ToUpper(CultureInfo.InvariantCulture))
            {
                // The update sets only NAME; isdefault and the dates from the XML are applied only
                // when the row is inserted.
                commandText = @"UPDATE CALENDAR_WORK_PATTERN SET NAME = @WorkPatternName WHERE WORK_PATTERN_ID = @WorkPatternId ";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@WorkPatternId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(workPatternID));
                databaseAccessor.AddInParameter(databaseCommand, "@WorkPatternName", DbType.String, workPatternName);
                // ExecuteNonQuery's row count tells whether a pattern with this id already
                // existed.
                rowsAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);
            }

            // Insert the data if update did not work
            if (rowsAffected == 0)
            {
                // The insert runs for new patterns and for every pattern of a non-system resource.
                commandText = @"INSERT INTO CALENDAR_WORK_PATTERN 
						     (WORK_PATTERN_ID, NAME, RESOURCE_ID, IS_DEFAULT_WORKPATTERN, START_DATE, END_DATE) 
						        VALUES(@WorkPatternId , @WorkPatternName, @ResourceId, @IsDefault, @StartDate, @EndDate)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                // Datbase C# dbtype mappings
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@WorkPatternId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(workPatternID));
                // The name is bound as DbType.String here, while the audit log binds names as
                // AnsiString.
                databaseAccessor.AddInParameter(databaseCommand, "@WorkPatternName", DbType.String, workPatternName);
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@ResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceID));
                // IS_DEFAULT_WORKPATTERN gets 1 or 0 as computed above.
                databaseAccessor.AddInParameter(databaseCommand, "@IsDefault", DbType.Int16, defaultWorkPattern);
                // startDate and endDate are null when their specified flags were 0.
                databaseAccessor.AddInParameter(databaseCommand, "@StartDate", DbType.DateTime, startDate);
                databaseAccessor.AddInParameter(databaseCommand, "@EndDate", DbType.DateTime, endDate);
                // The insert's row count is not checked.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
        }

        /// <summary>
        /// This method is used to delete the work patterns from the database for necessary resource id.
        /// </summary>
        /// <param name="formattedResourceID">resource id for which the work patterns has to be deleted from the database.</param>
        private void DeleteWorkPatterns(string formattedResourceID)
        {
            // The id must be non-empty; it must also be at least two characters long for the
            // prefix test below, or Substring throws ArgumentOutOfRangeException.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formattedResourceID", formattedResourceID);

            // One accessor serves all three deletes; each statement gets a new command with its
            // own @ResourceId parameter.
            DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand dbCommand = null;
            string strSQL = null;

            // The same WHERE clause is used by all three statements; for the first two it sits
            // inside a subquery.
            string strWhere = " WHERE ";
            strWhere += "RESOURCE_ID = @ResourceId";

            // The id is normalized to carry a "0x" prefix, in either letter case, so it can be
            // compared with the prefixed system id: "7DF4…" becomes "0x7DF4…", and "0x7DF4…" is
            // left as it is.
            if (formattedResourceID.Substring(0, 2).ToUpper(CultureInfo.InvariantCulture) != "0X")
            {
                // Prefixing happens only for the comparison below; the prefix is removed again
                // before the id is bound.
                formattedResourceID = "0x" + formattedResourceID;
            }

            // This is the resource id for the WP assigned for the "Process run definitions" and before running within the "runtime",
            // this WP will not be assigned, account for this scenario here....
            string systemResourceId = "0x7DF43CCDF24611D2804B00104B71BD10";
            // The comparison ignores letter case on both sides, including the prefix.
            if (systemResourceId.ToUpper(CultureInfo.InvariantCulture) == formattedResourceID.ToUpper(CultureInfo.InvariantCulture))
            {
                // For the system resource nothing is deleted, which is why the pattern and day
                // writers try an UPDATE for that id before inserting.
                return;
            }

            // Substring(2) strips the two prefix characters again, so BinaryConverter receives the
            // same un-prefixed form as everywhere else in the class.
            byte[] resourceIdBytes = BinaryConverter.ConvertStringToByte(formattedResourceID.Substring(2));

            // this SQL might delete all the days under a work pattern;
            strSQL = string.Format(CultureInfo.InvariantCulture, "DELETE FROM CALENDAR_WORK_PATTERN_DAY WHERE WORK_PATTERN_ID IN (SELECT WORK_PATTERN_ID FROM CALENDAR_WORK_PATTERN {0})", strWhere);
            // Days are deleted first: their subquery looks up pattern ids in
            // CALENDAR_WORK_PATTERN, which would match nothing once the patterns were gone.
            dbCommand = dbAccessor.GetSqlStringCommand(strSQL);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceIdBytes);
            dbAccessor.ExecuteNonQuery(dbCommand);

            // this sql will delete all the debit credits under a work pattern day.
            strSQL = string.Format(CultureInfo.InvariantCulture, "DELETE FROM CALENDAR_DEBIT_CREDIT_DAY WHERE WORK_PATTERN_ID IN (SELECT WORK_PATTERN_ID FROM CALENDAR_WORK_PATTERN {0})", strWhere);
            // Per-weekday debits/credits are deleted while the pattern rows still exist, for the
            // same subquery reason.
            dbCommand = dbAccessor.GetSqlStringCommand(strSQL);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceIdBytes);
            dbAccessor.ExecuteNonQuery(dbCommand);

            // delete the work pattern
            strSQL = string.Format(CultureInfo.InvariantCulture, "DELETE FROM CALENDAR_WORK_PATTERN {0}", strWhere);
            // The pattern rows go last, after everything that refers to them by WORK_PATTERN_ID.
            dbCommand = dbAccessor.GetSqlStringCommand(strSQL);
            dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceIdBytes);
            dbAccessor.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Updates the workpattern from the given xml
        /// </summary>
        /// <param name="xmlParentNode">The navigator containing the XML</param>
        /// <param name="resourceID">resource id of the business calendar.</param>
        private void UpdateDatabaseWorkPattern(XPathNavigator xmlParentNode, string resourceID)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;

            // Delete the work patterns for this resource before creating new ones
            this.DeleteWorkPatterns(resourceID);

            // Selecting the node for workpattern.
            string xPath = "workpattern";

            // The deletion above has already run, so a null node leaves a non-system resource with
            // no work patterns at all.
            if (xmlParentNode != null)
            {
                // We are looking for work patterns
                XPathNodeIterator xmlWorkPatternNodes = xmlParentNode.Select(xPath);

                // Compared against resourceID for every day, to choose between update-then-insert
                // and plain insert.
                string systemResourceId = "7DF43CCDF24611D2804B00104B71BD10";
                if (xmlWorkPatternNodes != null)
                {
                    // Each workpattern element is written as one pattern and then its days.
                    while (xmlWorkPatternNodes.MoveNext())
                    {
                        // Starts empty and is filled by UpdateWorkPatternFromXml with the id it
                        // used, possibly a new GUID, so the days below are keyed to the right
                        // pattern.
                        string worKPatternID = string.Empty;
                        // resourceID is passed by ref but the callee does not change it.
                        this.UpdateWorkPatternFromXml(xmlWorkPatternNodes.Current, ref worKPatternID, ref resourceID);

                        // Selecting the node for workpatternday.
                        string xPathNode = "workpatternday";

                        // now check to see if we have any dates to add
                        XPathNodeIterator xmlWorkPatternDayNodes = xmlWorkPatternNodes.Current.Select(xPathNode);

                        // now check to see if we have any dates to add
                        if (xmlWorkPatternDayNodes != null)
                        {
                            // Child names relative to each workpatternday, the same names
                            // ConvertWorkPatternDaysToxml writes.
                            string xPathdayOfWeek = "dayofweek";
                            string xPathisworkingDay = "isworkingday";
                            string xPathcomment = "comment";
                            // Each workpatternday element becomes one CALENDAR_WORK_PATTERN_DAY
                            // row and its debits/credits.
                            while (xmlWorkPatternDayNodes.MoveNext())
                            {
                                // A missing dayofweek element gives 0.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPathdayOfWeek);
                                // dayofweek and isworkingday both fall back to 0 when their
                                // element is absent; text that is not a number makes ValueAsInt
                                // throw.
                                int dayOfWeek = navigator != null ? navigator.ValueAsInt : 0;
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPathisworkingDay);
                                int isWorkingDay = navigator != null ? navigator.ValueAsInt : 0;

                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPathcomment);
                                // Value returns the element's text with XML escapes resolved, so a
                                // comment written as "a&amp;b" comes back as "a&b".
                                string comment = navigator != null ? navigator.Value : string.Empty;
                                // Guards against a null Value; an absent comment element already
                                // gives string.Empty above.
                                if (comment == null)
                                {
                                    comment = string.Empty;
                                }

                                // Working hours are read from the workinghours child of the day,
                                // as written by ConvertWorkPatternDaysToxml.
                                string parentNode = "workinghours";
                                string starttime1hours = "starttime1hours";
                                string path = parentNode + "/" + starttime1hours;

                                // Selecting node for starttime1hours.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(path);
                                // A missing value gives 0. The cast to short keeps only the low 16
                                // bits, so 70000 would become 4464; real hour and minute values
                                // fit.
                                short startTime1Hours = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string starttime1mins = "starttime1mins";
                                xPath = parentNode + "/" + starttime1mins;

                                // Selecting node for starttime1Mins.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short startTime1Minutes = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string endtime1hours = "endtime1hours";
                                xPath = parentNode + "/" + endtime1hours;

                                // Selecting node for endTime1Hours.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short endTime1Hours = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string endtime1mins = "endtime1mins";
                                xPath = parentNode + "/" + endtime1mins;

                                // Selecting endTime1Minutes.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short endTime1Minutes = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string starttime2hours = "starttime2hours";
                                xPath = parentNode + "/" + starttime2hours;

                                // Selecting node for startTime2Hours.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short startTime2Hours = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string starttime2mins = "starttime2mins";
                                xPath = parentNode + "/" + starttime2mins;

                                // Selecting node for StartTime2Minutes.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short startTime2Minutes = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string endtime2hours = "endtime2hours";
                                xPath = parentNode + "/" + endtime2hours;

                                // Selecting node for endTime2Hours.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short endTime2Hours = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string endtime2mins = "endtime2mins";
                                xPath = parentNode + "/" + endtime2mins;

                                // Selecting node for endTime2Minutes.
                                navigator = xmlWorkPatternDayNodes.Current.SelectSingleNode(xPath);
                                short endTime2Minutes = navigator != null ? (short)navigator.ValueAsInt : (short)0;

                                string commandText = string.Empty;

                                // Stays 0 unless the update below runs and matches a row, which is
                                // what triggers the insert.
                                int rowsAffected = 0;
                                // Only the system resource's days can already exist, because
                                // DeleteWorkPatterns skipped it; for other resources the insert
                                // path is taken directly.
                                if (systemResourceId.ToUpper(CultureInfo.InvariantCulture) == resourceID.ToUpper(CultureInfo.InvariantCulture))
                                {
                                    // Try an insert of update
                                    commandText = @"UPDATE CALENDAR_WORK_PATTERN_DAY SET IS_WORKING_DAY = @IsWorkingDay,
                                            START_TIME1_HOURS = @StartTime1Hours, START_TIME1_MINS = @StartTime1Minutes, 
                                            END_TIME1_HOURS = @EndTime1Hours, END_TIME1_MINS = @EndTime1Minutes, 
                                            START_TIME2_HOURS = @StartTime2Hours, START_TIME2_MINS = @StartTime2Minutes, 
                                            END_TIME2_HOURS = @EndTime2Hours, END_TIME2_MINS = @EndTime2Minutes, COMMENTS = @Comments
                                        WHERE WORK_PATTERN_ID = @WorkPatternId AND DAY_OF_WEEK = @DayOfWeek";

                                    // The UPDATE matches on pattern id and weekday, so each
                                    // weekday is one row per pattern.
                                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                                    // Datbase C# dbtype mappings
                                    databaseAccessor.AddInParameter(
                                        databaseCommand,
                                        "@WorkPatternId",
                                        DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(worKPatternID));
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Hours", DbType.Int16, startTime1Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Minutes", DbType.Int16, startTime1Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Hours", DbType.Int16, endTime1Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Minutes", DbType.Int16, endTime1Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Hours", DbType.Int16, startTime2Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Minutes", DbType.Int16, startTime2Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Hours", DbType.Int16, endTime2Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Minutes", DbType.Int16, endTime2Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@Comments", DbType.String, comment);
                                    databaseAccessor.AddInParameter(databaseCommand, "@IsWorkingDay", DbType.Int16, isWorkingDay);
                                    databaseAccessor.AddInParameter(databaseCommand, "@DayOfWeek", DbType.Int16, dayOfWeek);
                                    rowsAffected = databaseAccessor.ExecuteNonQuery(databaseCommand);
                                }

                                // Do insert if update did not work
                                if (rowsAffected == 0)
                                {
                                    // The insert writes all values read from the XML, in the same
                                    // parameter set as the update.
                                    commandText = @"INSERT INTO CALENDAR_WORK_PATTERN_DAY (
								        WORK_PATTERN_ID, DAY_OF_WEEK, IS_WORKING_DAY, 
								        START_TIME1_HOURS, START_TIME1_MINS, 
								        END_TIME1_HOURS, END_TIME1_MINS, 
								        START_TIME2_HOURS, START_TIME2_MINS, 
								        END_TIME2_HOURS, END_TIME2_MINS, COMMENTS) VALUES ( 
								        @WorkPatternId, @DayOfWeek, @IsWorkingDay, 
								        @StartTime1Hours, @StartTime1Minutes, 
								        @EndTime1Hours, @EndTime1Minutes, 
								        @StartTime2Hours, @StartTime2Minutes, 
								        @EndTime2Hours, @EndTime2Minutes, @Comments)";

                                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                                    // Datbase C# dbtype mappings
                                    databaseAccessor.AddInParameter(
                                        databaseCommand,
                                        "@WorkPatternId",
                                        DbType.Binary,
                                        BinaryConverter.ConvertStringToByte(worKPatternID));
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Hours", DbType.Int16, startTime1Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Minutes", DbType.Int16, startTime1Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Hours", DbType.Int16, endTime1Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Minutes", DbType.Int16, endTime1Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Hours", DbType.Int16, startTime2Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Minutes", DbType.Int16, startTime2Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Hours", DbType.Int16, endTime2Hours);
                                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Minutes", DbType.Int16, endTime2Minutes);
                                    databaseAccessor.AddInParameter(databaseCommand, "@Comments", DbType.String, comment);
                                    databaseAccessor.AddInParameter(databaseCommand, "@IsWorkingDay", DbType.Int16, isWorkingDay);
                                    databaseAccessor.AddInParameter(databaseCommand, "@DayOfWeek", DbType.Int16, dayOfWeek);
                                    // The insert's row count is not checked.
                                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                                }

                                // The number is cast to the enumeration without a range check; 0
                                // from a missing dayofweek element is passed on as it is.
                                DayOfWeek dayWeek = (DayOfWeek)dayOfWeek;
                                // Debits/credits are written after the day row, using the same
                                // pattern id and weekday.
                                this.UpdateDatabaseDebitsCreditsForDay(dayWeek, xmlWorkPatternDayNodes.Current, worKPatternID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the database with the debits/credits for the day as stored in the xml
        /// </summary>
        /// <param name="dayOfWeek">Day of the week for today</param>
        /// <param name="xmlParentNode">The XML to be used to populate the database</param>
        /// <param name="workPatternId">workpattern id to be set</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1811:Avoid Uncalled Private Code",
            Justification = "Need to allow build to succeed")]
        private void UpdateDatabaseDebitsCreditsForDay(DayOfWeek dayOfWeek, XPathNavigator xmlParentNode, string workPatternId)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;
            // Reused for the delete and for each insert.
            string commandText = string.Empty;

            // Each debit/credit entry sits in a debitcredit element under debitscredits, as
            // written by GetDebitsCreditsForDayAsXmlFromDatabase.
            string xpath = "debitscredits" + "/" + "debitcredit";

            // first, check to see if we have a valid node
            navigator = xmlParentNode.SelectSingleNode(xpath);
            // If the day has no debitcredit element, nothing is deleted or inserted here. For
            // non-system resources DeleteWorkPatterns has already cleared them; for the system
            // resource the existing rows stay.
            if (navigator != null)
            {
                string timecategoryid = "timecategoryid";
                string durationinmins = "durationinmins";
                string onloantogroupresourceid = "onloantogroupresourceid";
                string uniqueid = "uniqueid";

                // Firstly delete all the current debits/credits for the day
                commandText = "DELETE FROM CALENDAR_DEBIT_CREDIT_DAY WHERE WORK_PATTERN_ID = @WorkPatternId AND DAY_OF_WEEK = @DayOfWeek";
                // The stored entries for this pattern and weekday are deleted first, so the XML
                // list replaces them as a whole.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@WorkPatternId", DbType.Binary, BinaryConverter.ConvertStringToByte(workPatternId));
                databaseAccessor.AddInParameter(databaseCommand, "@DayOfWeek", DbType.Int16, (short)dayOfWeek);
                // The delete binds the weekday as a short; the insert below binds it as an int,
                // both as Int16.
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // now check to see if we have any debits credits to add
                XPathNodeIterator debitCreditNodes = xmlParentNode.Select(xpath);
                // Each debitcredit element becomes one inserted row.
                while (debitCreditNodes.MoveNext())
                {
                    if (debitCreditNodes.Current != null)
                    {
                        // First get all our values for the debit credit
                        navigator = debitCreditNodes.Current.SelectSingleNode(timecategoryid);
                        // An entry without timecategoryid is skipped entirely.
                        if (navigator != null)
                        {
                            // ValueAsLong reads the number; text that is not numeric throws
                            // FormatException.
                            long timeCategoryId = navigator.ValueAsLong;
                            navigator = debitCreditNodes.Current.SelectSingleNode(durationinmins);
                            // durationinmins is required once timecategoryid is present; if it is
                            // missing, reading the value throws NullReferenceException.
                            long durationInMinutes = navigator.ValueAsLong;

                            // The loan element is optional and is only written by the reader for
                            // entries on loan.
                            navigator = debitCreditNodes.Current.SelectSingleNode(onloantogroupresourceid);
                            string onLoanToGroupResourceId = null;
                            if (navigator != null)
                            {
                                onLoanToGroupResourceId = navigator.Value;
                            }

                            navigator = debitCreditNodes.Current.SelectSingleNode(uniqueid);
                            string uniqueId = null;
                            if (navigator != null)
                            {
                                uniqueId = navigator.Value;
                            }

                            // A missing or empty uniqueid gets a new GUID, so every inserted row
                            // has a UNIQUE_ID.
                            if (string.IsNullOrEmpty(uniqueId))
                            {
                                // The generated id is a string, converted to bytes like the others
                                // below.
                                uniqueId = BinaryConverter.GenerateGuid();
                            }

                            // One insert per entry.
                            commandText = @"INSERT INTO CALENDAR_DEBIT_CREDIT_DAY (
								                    WORK_PATTERN_ID, DAY_OF_WEEK, 
								                    TIME_CATEGORY_ID, DURATION_IN_MINS, 
								                    ON_LOAN_TO_GRP_RES_ID, UNIQUE_ID) VALUES ( 
								                    @WorkPatternId, @DayOfWeek, 
								                    @TimeCategoryId, @DurationInMinutes, @OnLoanToGroupResourceId, @UniqueId)";

                            databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                            databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                            databaseAccessor.AddInParameter(
                                databaseCommand,
                                "@WorkPatternId",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(workPatternId));
                            // A missing loan element becomes a NULL column value; a present
                            // element is converted to bytes.
                            if (onLoanToGroupResourceId != null)
                            {
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@OnLoanToGroupResourceId",
                                    DbType.Binary,
                                    BinaryConverter.ConvertStringToByte(onLoanToGroupResourceId));
                            }
                            else
                            {
                                // Database accessor helpfully turns null into DBNull.Value
                                databaseAccessor.AddInParameter(databaseCommand, "@OnLoanToGroupResourceId", DbType.Binary, null);
                            }

                            // UNIQUE_ID is now always non-empty, from the XML or from the GUID
                            // generated above.
                            databaseAccessor.AddInParameter(
                                databaseCommand,
                                "@UniqueId",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(uniqueId));
                            // The weekday is bound as Int16 to match DAY_OF_WEEK.
                            databaseAccessor.AddInParameter(databaseCommand, "@DayOfWeek", DbType.Int16, (int)dayOfWeek);
                            // The long values are bound as Int32.
                            databaseAccessor.AddInParameter(databaseCommand, "@DurationInMinutes", DbType.Int32, durationInMinutes);
                            databaseAccessor.AddInParameter(databaseCommand, "@TimeCategoryId", DbType.Int32, timeCategoryId);
                            // The insert's row count is not checked.
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the default working hours on the database using the given xml
        /// </summary>
        /// <param name="xmlParentNode">The top level XML</param>
        /// <param name="resourceId">resource id of the business calendar.</param>
        /// <param name="setDate">the date to process</param>
        private void UpdateDatabaseWorkingHours(XPathNavigator xmlParentNode, string resourceId, DateTime setDate)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;
            // Holds the first value, read before the others; its presence decides between upsert
            // and delete.
            short startTime1Hours = 0;
            string path = "workinghours";
            // The relative path resolves from the element passed in: the businesscalendar element
            // for the default hours, or a wd element for a working day.
            string xpath = "workinghours" + "/" + "starttime1hours";

            // A null node changes nothing: no update, insert or delete.
            if (xmlParentNode != null)
            {
                // first, check to see if we have a valid node
                navigator = xmlParentNode.SelectSingleNode(xpath);
                // starttime1hours present means hours are specified. The remaining seven elements
                // are then required, because each is read through navigator without a null check.
                if (navigator != null)
                {
                    // We are dealing with working hours
                    startTime1Hours = (short)navigator.ValueAsInt;

                    // Get the rest of the node values...
                    string starttime1mins = "starttime1mins";
                    // Each following value reuses path and the same navigator variable.
                    xpath = path + "/" + starttime1mins;

                    // Selecting node for starttime1Mins.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    // The cast keeps the value as a short for the Int16 parameter.
                    short startTime1Minutes = (short)navigator.ValueAsInt;

                    string endtime1hours = "endtime1hours";
                    xpath = path + "/" + endtime1hours;

                    // Selecting node for endTime1Hours.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    short endTime1Hours = (short)navigator.ValueAsInt;

                    string endtime1mins = "endtime1mins";
                    xpath = path + "/" + endtime1mins;

                    // Selecting endTime1Minutes.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    short endTime1Minutes = (short)navigator.ValueAsInt;

                    string starttime2hours = "starttime2hours";
                    xpath = path + "/" + starttime2hours;

                    // Selecting node for startTime2Hours.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    short startTime2Hours = (short)navigator.ValueAsInt;

                    string starttime2mins = "starttime2mins";
                    xpath = path + "/" + starttime2mins;

                    // Selecting node for StartTime2Minutes.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    short startTime2Minutes = (short)navigator.ValueAsInt;

                    string endtime2hours = "endtime2hours";
                    xpath = path + "/" + endtime2hours;

                    // Selecting node for endTime2Hours.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    short endTime2Hours = (short)navigator.ValueAsInt;

                    string endtime2mins = "endtime2mins";
                    xpath = path + "/" + endtime2mins;

                    // Selecting node for endTime2Minutes.
                    navigator = xmlParentNode.SelectSingleNode(xpath);
                    // At this point all eight values have been read, in the same order as the
                    // columns.
                    short endTime2Minutes = (short)navigator.ValueAsInt;

                    string whereClause = string.Empty;

                    // Condition
                    whereClause = " WHERE RESOURCE_ID = @ResourceId AND SET_DATE = @SetDate";
                    // An update is tried first; the insert follows only when it matched no row.
                    string commandText = @"UPDATE CALENDAR_WORKHOURS SET START_TIME1_HOURS = @StartTime1Hours, 
								    START_TIME1_MINS = @StartTime1Minutes, END_TIME1_HOURS = @EndTime1Hours, 
								    END_TIME1_MINS = @EndTime1Minutes, START_TIME2_HOURS = @StartTime2Hours, 
								    START_TIME2_MINS = @StartTime2Minutes, END_TIME2_HOURS = @EndTime2Hours, 
								    END_TIME2_MINS = @EndTime2Minutes ";

                    // Add the condition
                    commandText += whereClause;

                    // A new accessor is created for the update.
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                    // Datbase C# dbtype mappings
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ResourceId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resourceId));
                    // SET_DATE must match exactly: the 1900-01-01 12:00 default date, or a working
                    // day's wdd date.
                    databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, setDate);
                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Hours", DbType.Int16, startTime1Hours);
                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Minutes", DbType.Int16, startTime1Minutes);
                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Hours", DbType.Int16, endTime1Hours);
                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Minutes", DbType.Int16, endTime1Minutes);
                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Hours", DbType.Int16, startTime2Hours);
                    databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Minutes", DbType.Int16, startTime2Minutes);
                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Hours", DbType.Int16, endTime2Hours);
                    databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Minutes", DbType.Int16, endTime2Minutes);

                    // Do insert instead as there was nothing to update
                    if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                    {
                        // SERVER_ID comes from GlobalSettings.ServerId and is written only on
                        // insert; an update leaves the stored value.
                        string currentServerID = GlobalSettings.ServerId;
                        // The insert writes the same eight values plus server, resource and set
                        // date.
                        commandText = @"INSERT INTO CALENDAR_WORKHOURS (
								        SERVER_ID, RESOURCE_ID, SET_DATE, 
								        START_TIME1_HOURS, START_TIME1_MINS, 
								        END_TIME1_HOURS, END_TIME1_MINS, 
								        START_TIME2_HOURS, START_TIME2_MINS, 
								        END_TIME2_HOURS, END_TIME2_MINS ) VALUES( 
								        @ServerId, @ResourceId, @SetDate, 
								        @StartTime1Hours, @StartTime1Minutes, 
								        @EndTime1Hours, @EndTime1Minutes, 
								        @StartTime2Hours, @StartTime2Minutes, 
								        @EndTime2Hours, @EndTime2Minutes)";

                        // A new accessor is created for the insert.
                        databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                        databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                        // Datbase C# dbtype mappings
                        databaseAccessor.AddInParameter(databaseCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(currentServerID));
                        databaseAccessor.AddInParameter(
                            databaseCommand,
                            "@ResourceId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(resourceId));
                        databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, setDate);
                        databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Hours", DbType.Int16, startTime1Hours);
                        databaseAccessor.AddInParameter(databaseCommand, "@StartTime1Minutes", DbType.Int16, startTime1Minutes);
                        databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Hours", DbType.Int16, endTime1Hours);
                        databaseAccessor.AddInParameter(databaseCommand, "@EndTime1Minutes", DbType.Int16, endTime1Minutes);
                        databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Hours", DbType.Int16, startTime2Hours);
                        databaseAccessor.AddInParameter(databaseCommand, "@StartTime2Minutes", DbType.Int16, startTime2Minutes);
                        databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Hours", DbType.Int16, endTime2Hours);
                        databaseAccessor.AddInParameter(databaseCommand, "@EndTime2Minutes", DbType.Int16, endTime2Minutes);
                        databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }
                }

                // No working hours specified for this date, delete any 
                else
                {
                    // This branch handles the empty workinghours element the reader writes when no
                    // hours are stored, so saving the XML unchanged keeps the table unchanged.
                    string commandText = "DELETE FROM CALENDAR_WORKHOURS WHERE RESOURCE_ID = @ResourceId AND SET_DATE = @SetDate";
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ResourceId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resourceId));
                    databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, setDate);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
        }

        /// <summary>
        /// Updates the working days on the database using the given xml
        /// </summary>
        /// <param name="xmlParentNode">The XML to use in the update</param>
        /// <param name="resourceId">resource id of the business calendar.</param>
        /// <param name="calendarYear">calendar year set by the user in clienr</param>
        private void UpdateDatabaseWorkingDaysFromXml(XPathNavigator xmlParentNode, string resourceId, short calendarYear)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;
            // Decides which parameter set the cleanup batch gets.
            bool yearLimited = false;

            // Placeholders; bound only when a year is given.
            DateTime yearStart = System.DateTime.Now;
            DateTime yearEnd = System.DateTime.Now;

            // Set the year start and end
            if (calendarYear != -1)
            {
                // Any calendarYear other than -1 must be a valid year, 1 to 9999; otherwise the
                // DateTime constructor throws ArgumentOutOfRangeException.
                yearStart = new DateTime((int)calendarYear, 1, 1, 0, 0, 0);
                yearEnd = new DateTime((int)calendarYear, 12, 31, 23, 59, 59);
            }

            // The default working-hours date, kept out of the cleanup so the default hours
            // survive.
            DateTime zeroDate = new DateTime(1900, 1, 1, 12, 0, 0);

            // We are dealing with working days here...
            string xpath = "workingdays" + "/" + "wd";

            // Set to where clause
            string whereClause = string.Empty;
            // Working hours use SET_DATE instead of WORKDAY_DATE, so they get their own clause.
            string whereSetDate = string.Empty;

            // With a year, both clauses limit to that year. Without one, WORKDAY and
            // DEBIT_CREDIT_DATE are cleared for every date, and CALENDAR_WORKHOURS for every date
            // except the default one.
            if (calendarYear != -1)
            {
                yearLimited = true;
                // The year bounds are named @YearStart/@YearEnd here, unlike the @StartDate names
                // used by the readers.
                whereClause = " WHERE WORKDAY_DATE >= @YearStart AND WORKDAY_DATE <= @YearEnd ";
                // The default 1900 row can never fall inside a valid year's range, so it survives
                // the cleanup here too.
                whereSetDate = " WHERE SET_DATE >= @YearStart AND SET_DATE <= @YearEnd ";
            }
            else
            {
                // With all dates, every working-hours row except the default one is removed.
                whereSetDate = " WHERE SET_DATE <> @SetDate";
            }

            // Condition
            if (string.IsNullOrEmpty(whereClause))
            {
                // Example without a year: " WHERE  RESOURCE_ID = @ResourceId ".
                whereClause = " WHERE ";
            }
            else
            {
                whereClause += " AND ";
            }

            // The resource condition is appended last in both clauses.
            whereClause += " RESOURCE_ID = @ResourceId ";
            // whereSetDate already starts with WHERE in both branches, so AND is always right
            // here.
            whereSetDate += " AND RESOURCE_ID = @ResourceId ";

            // First tidy up
            string commandText = string.Empty;
            // Three DELETE statements are joined into one command text and executed as one batch.
            commandText = "DELETE FROM CALENDAR_WORKDAY ";
            // Working-day rows in range are removed first; the XML then re-creates them.
            commandText += whereClause;

            // Now delete all the debits/credits for this individual day
            bool isNonWorkingDay = false;
            // The second statement follows directly after the first clause's trailing space.
            commandText += "DELETE FROM CALENDAR_DEBIT_CREDIT_DATE ";
            commandText += whereClause;
            // Only debit/credit rows flagged as working-day are removed here; non-working-day rows
            // are left for UpdateDatabaseNonworkingDaysFromXml.
            commandText += " AND IS_NON_WORKING_DAY = @IsNonWorkingDay";

            // Now remove working hours
            commandText += " DELETE FROM CALENDAR_WORKHOURS ";
            // Working hours for the period go too, because each wd below re-creates its own hours.
            commandText += whereSetDate;

            // One command carries the whole batch.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

            // Datbase C# dbtype mappings
            databaseAccessor.AddInParameter(
                databaseCommand,
                "@ResourceId",
                DbType.Binary,
                BinaryConverter.ConvertStringToByte(resourceId));
            // False selects working-day debit/credit rows.
            databaseAccessor.AddInParameter(databaseCommand, "@IsNonWorkingDay", DbType.Boolean, isNonWorkingDay);
            // The parameter set must match the clauses chosen above: year bounds for a year,
            // @SetDate for all dates.
            if (yearLimited)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@YearStart", DbType.DateTime, yearStart);
                databaseAccessor.AddInParameter(databaseCommand, "@YearEnd", DbType.DateTime, yearEnd);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            else
            {
                // @SetDate is the default date excluded from the working-hours delete.
                databaseAccessor.AddInParameter(databaseCommand, "@SetDate", DbType.DateTime, zeroDate);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }

            // now check to see if we have any dates to add
            if (xmlParentNode != null)
            {
                // Each wd element is one working day to insert.
                XPathNodeIterator xmlWorkingDayNodes = xmlParentNode.Select(xpath);

                // The cleanup has already run, so an XML without wd elements leaves the period
                // with no working days.
                if (xmlWorkingDayNodes != null)
                {
                    // Parse node to find apropriate data
                    while (xmlWorkingDayNodes.MoveNext())
                    {
                        // Child names as written by GetWorkingDaysAsXmlFromDatabase.
                        string xPath = "wdd";
                        string comment = "comment";
                        // Checked before each use, though MoveNext returning true positions
                        // Current on a node.
                        if (xmlWorkingDayNodes.Current != null)
                        {
                            // A wd without a wdd child is skipped entirely.
                            navigator = xmlWorkingDayNodes.Current.SelectSingleNode(xPath);
                            if (navigator != null)
                            {
                                // The date text must parse with ValueAsDateTime, or a
                                // FormatException ends the save part way through.
                                DateTime workingDayDate = navigator.ValueAsDateTime;

                                // Selecting Node for comment nodes
                                navigator = xmlWorkingDayNodes.Current.SelectSingleNode(comment);
                                // Stays null when the comment element is missing, and becomes
                                // empty below.
                                string workingDayComment = null;
                                if (navigator != null)
                                {
                                    workingDayComment = navigator.Value;
                                }

                                // Empty rather than null, so the parameter always carries a
                                // string.
                                if (workingDayComment == null)
                                {
                                    workingDayComment = string.Empty;
                                }

                                // One row per working day.
                                commandText = @"INSERT INTO CALENDAR_WORKDAY (WORKDAY_DATE, RESOURCE_ID, COMMENTS) 
                                            VALUES (@workingDayDate, @ResourceId, @Comment)";

                                databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                                databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@ResourceId",
                                    DbType.Binary,
                                    BinaryConverter.ConvertStringToByte(resourceId));
                                // The date is stored exactly as parsed.
                                databaseAccessor.AddInParameter(databaseCommand, "@workingDayDate", DbType.DateTime, workingDayDate);
                                databaseAccessor.AddInParameter(databaseCommand, "@Comment", DbType.String, workingDayComment);
                                // Then the day's hours and debits/credits follow.
                                databaseAccessor.ExecuteNonQuery(databaseCommand);

                                DateTime setDate = workingDayDate;
                                // The wd element itself is passed, so the working-hours update
                                // finds workinghours/starttime1hours relative to it and uses the
                                // working day's date as SET_DATE.
                                this.UpdateDatabaseWorkingHours(xmlWorkingDayNodes.Current, resourceId, setDate);
                                // False marks the debit/credit rows as belonging to a working day.
                                this.UpdateDatabaseDebitsCreditsForDate(setDate, xmlWorkingDayNodes.Current, resourceId, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the debits/credits from the iven xml
        /// </summary>
        /// <param name="dateTime">The full date and time to add the debits/credits for</param>
        /// <param name="xmlParentNode">The containing XML</param>
        /// <param name="resourceId">resource id of the business calendar.</param>
        /// <param name="isNonWorkingDay">bool value to indicate non workingday</param>
        private void UpdateDatabaseDebitsCreditsForDate(DateTime dateTime, XPathNavigator xmlParentNode, string resourceId, bool isNonWorkingDay)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;
            // Reused for the delete and each insert.
            string commandText = string.Empty;

            // Same debitscredits/debitcredit layout as the per-weekday entries.
            string xpath = "debitscredits" + "/" + "debitcredit";

            // first, check to see if we have a valid node
            navigator = xmlParentNode.SelectSingleNode(xpath);
            // A day without debitcredit elements keeps whatever the cleanup batch left for that
            // date.
            if (navigator != null)
            {
                string timecategoryid = "timecategoryid";
                string durationinmins = "durationinmins";
                string onloantogroupresourceid = "onloantogroupresourceid";
                string uniqueid = "uniqueid";

                // Firstly delete all the current debits/credits for the day
                commandText = "DELETE FROM CALENDAR_DEBIT_CREDIT_DATE WHERE RESOURCE_ID = @ResourceId AND WORKDAY_DATE = @WorkdayDate";
                // The delete filters on resource and date only, not on IS_NON_WORKING_DAY, so it
                // clears that date's entries of both kinds before inserting.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(
                    databaseCommand,
                    "@ResourceId",
                    DbType.Binary,
                    BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(databaseCommand, "@WorkdayDate", DbType.DateTime, dateTime);
                // The new rows are then inserted one by one from the XML.
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // now check to see if we have any debits credits to add
                XPathNodeIterator debitCreditNodes = xmlParentNode.Select(xpath);
                // Each debitcredit element becomes one row.
                while (debitCreditNodes.MoveNext())
                {
                    if (debitCreditNodes.Current != null)
                    {
                        // First get all our values for the debit credit
                        navigator = debitCreditNodes.Current.SelectSingleNode(timecategoryid);
                        // Entries without timecategoryid are skipped.
                        if (navigator != null)
                        {
                            long timeCategoryId = navigator.ValueAsLong;
                            navigator = debitCreditNodes.Current.SelectSingleNode(durationinmins);
                            // durationinmins must be present once timecategoryid is; reading a
                            // missing element throws NullReferenceException.
                            long durationInMinutes = navigator.ValueAsLong;

                            string onLoanToGroupResourceId = null;
                            navigator = debitCreditNodes.Current.SelectSingleNode(onloantogroupresourceid);
                            if (navigator != null)
                            {
                                onLoanToGroupResourceId = navigator.Value;
                            }

                            string uniqueId = null;
                            navigator = debitCreditNodes.Current.SelectSingleNode(uniqueid);
                            if (navigator != null)
                            {
                                uniqueId = navigator.Value;
                            }

                            // A missing or empty uniqueid gets a new GUID.
                            if (string.IsNullOrEmpty(uniqueId))
                            {
                                uniqueId = BinaryConverter.GenerateGuid();
                            }

                            // Unlike the per-weekday table, this one also stores
                            // IS_NON_WORKING_DAY.
                            commandText = @"INSERT INTO CALENDAR_DEBIT_CREDIT_DATE (
								                    RESOURCE_ID, WORKDAY_DATE, 
								                    TIME_CATEGORY_ID, DURATION_IN_MINS, 
								                    ON_LOAN_TO_GRP_RES_ID, UNIQUE_ID, IS_NON_WORKING_DAY) VALUES ( 
								                    @ResourceId, @WorkdayDate, 
								                    @TimeCategoryId, @DurationInMinutes, 
                                                    @OnLoanToGroupResourceId, @UniqueId, @IsNonWorking)";

                            databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                            databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                            databaseAccessor.AddInParameter(
                                databaseCommand,
                                "@ResourceId",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(resourceId));
                            // A present loan element is converted to bytes; a missing one becomes
                            // NULL.
                            if (onLoanToGroupResourceId != null)
                            {
                                databaseAccessor.AddInParameter(
                                    databaseCommand,
                                    "@OnLoanToGroupResourceId",
                                    DbType.Binary,
                                    BinaryConverter.ConvertStringToByte(onLoanToGroupResourceId));
                            }
                            else
                            {
                                // DBNull.Value is passed directly here, while the per-weekday
                                // insert passes null.
                                databaseAccessor.AddInParameter(databaseCommand, "@OnLoanToGroupResourceId", DbType.Binary, DBNull.Value);
                            }

                            databaseAccessor.AddInParameter(
                                databaseCommand,
                                "@UniqueId",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(uniqueId));
                            // WORKDAY_DATE takes the day's date whether the day is working or
                            // non-working.
                            databaseAccessor.AddInParameter(databaseCommand, "@WorkdayDate", DbType.DateTime, dateTime);
                            databaseAccessor.AddInParameter(databaseCommand, "@DurationInMinutes", DbType.Int32, durationInMinutes);
                            databaseAccessor.AddInParameter(databaseCommand, "@TimeCategoryId", DbType.Int32, timeCategoryId);
                            // The flag lets later cleanups remove only the rows of one kind.
                            databaseAccessor.AddInParameter(databaseCommand, "@IsNonWorking", DbType.Boolean, isNonWorkingDay);
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the nonworkingDaysFrom the given xml
        /// </summary>
        /// <param name="xmlParentNode"> The parent node to be used for the update.</param>
        /// <param name="resourceId">The resource id of the business calendar</param>
        /// <param name="calendarYear">The year for the non working days in the calendar</param>
        private void UpdateDatabaseNonworkingDaysFromXml(XPathNavigator xmlParentNode, string resourceId, short calendarYear)
        {
            // Create a reusable navigator
            XPathNavigator navigator = null;
            // Set only when a year is given; decides whether the year parameters are bound.
            bool yearLimited = false;
            // Placeholders until a year is given.
            DateTime yearStart = System.DateTime.Now;
            DateTime yearEnd = System.DateTime.Now;

            // Set the year start and end
            if (calendarYear != -1)
            {
                // Same year rule as for working days: anything but -1 must be a valid year, 1 to
                // 9999.
                yearStart = new DateTime((int)calendarYear, 1, 1, 0, 0, 0);
                yearEnd = new DateTime((int)calendarYear, 12, 31, 23, 59, 59);
            }

            // We are dealing with non working days here...
            string xpath = "nonworkingdays" + "/" + "nwd";

            // Check to see if we have a valid node!!
            if (xmlParentNode != null)
            {
                // The cleanup below sits inside the null checks, so a null node leaves existing
                // non-working days untouched, unlike the working-day update, which deletes first.
                XPathNodeIterator xmlNonWorkingDayNodes = xmlParentNode.Select(xpath);

                // now check to see if we have any dates to add
                if (xmlNonWorkingDayNodes != null)
                {
                    // Set to where clause
                    string whereClause = string.Empty;
                    // whereClause filters CALENDAR_NONWORKDAY by NONWORKDAY_DATE; whereClause2
                    // filters CALENDAR_DEBIT_CREDIT_DATE by WORKDAY_DATE.
                    string whereClause2 = string.Empty;

                    // With a year both clauses are limited to it; with -1 they cover every date of
                    // the resource.
                    if (calendarYear != -1)
                    {
                        yearLimited = true;
                        // Year bounds use @YearStart/@YearEnd, bound below only in this case.
                        whereClause = " WHERE NONWORKDAY_DATE >= @YearStart AND NONWORKDAY_DATE <= @YearEnd ";
                        // The debit/credit table stores the date in WORKDAY_DATE even for
                        // non-working days.
                        whereClause2 = " WHERE WORKDAY_DATE >= @YearStart AND WORKDAY_DATE <= @YearEnd ";
                    }

                    // Condition
                    if (string.IsNullOrEmpty(whereClause))
                    {
                        // Without a year both clauses start from " WHERE ".
                        whereClause = " WHERE ";
                        whereClause2 = " WHERE ";
                    }
                    else
                    {
                        whereClause += " AND ";
                        whereClause2 += " AND ";
                    }

                    // The resource condition is appended last to both clauses.
                    whereClause += " RESOURCE_ID = @ResourceId ";
                    whereClause2 += " RESOURCE_ID = @ResourceId ";

                    // First tidy up
                    string commandText = string.Empty;
                    // Two DELETE statements are joined into one batch: non-working days in the
                    // period, then their debits/credits.
                    commandText = "DELETE FROM CALENDAR_NONWORKDAY ";
                    commandText += whereClause;

                    // Now delete all the debits/credits for this individual day
                    bool isNonWorkingDay = true;
                    // The second statement follows directly after the first clause's trailing
                    // space.
                    commandText += "DELETE FROM CALENDAR_DEBIT_CREDIT_DATE ";
                    commandText += whereClause2;
                    // Only rows flagged as non-working are removed, so the working-day rows
                    // written earlier in UpdateDatabaseFromXml are not touched by this step.
                    commandText += " AND IS_NON_WORKING_DAY = @IsNonWorkingDay";

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                    // Datbase C# dbtype mappings
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ResourceId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resourceId));
                    // True selects non-working-day rows.
                    databaseAccessor.AddInParameter(databaseCommand, "@IsNonWorkingDay", DbType.Boolean, isNonWorkingDay);
                    if (yearLimited)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@YearStart", DbType.DateTime, yearStart);
                        databaseAccessor.AddInParameter(databaseCommand, "@YearEnd", DbType.DateTime, yearEnd);
                    }

                    // The batch runs once, before any insert.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);

                    // Now iterate through populating
                    while (xmlNonWorkingDayNodes.MoveNext())
                    {
                        // Xpath for non working days.
                        string xPath = "nwdd";

                        // Xpath for comment node
                        string comment = "comment";
                        // Checked before each use of the current node.
                        if (xmlNonWorkingDayNodes.Current != null)
                        {
                            DateTime nonWorkingDayDate = System.DateTime.Now;
                            // nwdd holds the date written by GetNonWorkingDaysAsXmlFromDatabase.
                            navigator = xmlNonWorkingDayNodes.Current.SelectSingleNode(xPath);

                            // If we have a valid node, get the value
                            if (navigator != null)
                            {
                                // The date text must parse with ValueAsDateTime, or a
                                // FormatException ends the save.
                                nonWorkingDayDate = navigator.ValueAsDateTime;
                            }

                            // Stays null when not read and is then made empty.
                            string nonWorkingDayComment = null;

                            // If we have a valid node, get the value
                            if (navigator != null)
                            {
                                // The comment is only read when nwdd was found. Each nwd then
                                // needs a comment child, as the reader always writes one, because
                                // Value is read without a null check.
                                navigator = xmlNonWorkingDayNodes.Current.SelectSingleNode(comment);
                                // Value gives the unescaped comment text.
                                nonWorkingDayComment = navigator.Value;
                            }

                            // Set to string.empty if we do not have a value
                            if (nonWorkingDayComment == null)
                            {
                                // Empty rather than null, so the parameter always carries a
                                // string.
                                nonWorkingDayComment = string.Empty;
                            }

                            // Insert the row belonging to the non working day.
                            commandText = @"INSERT INTO CALENDAR_NONWORKDAY 
						        (NONWORKDAY_DATE, RESOURCE_ID, COMMENTS) 
                                        VALUES (@nonworkingDayDate, @ResourceId, @Comment)";

                            databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                            databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                            databaseAccessor.AddInParameter(
                                databaseCommand,
                                "@ResourceId",
                                DbType.Binary,
                                BinaryConverter.ConvertStringToByte(resourceId));
                            // The date is stored exactly as parsed.
                            databaseAccessor.AddInParameter(databaseCommand, "@nonworkingDayDate", DbType.DateTime, nonWorkingDayDate);
                            databaseAccessor.AddInParameter(databaseCommand, "@Comment", DbType.String, nonWorkingDayComment);
                            databaseAccessor.ExecuteNonQuery(databaseCommand);

                            DateTime setDate = nonWorkingDayDate;
                            // Debits/credits for the date are rewritten with IS_NON_WORKING_DAY
                            // set to true.
                            this.UpdateDatabaseDebitsCreditsForDate(setDate, xmlNonWorkingDayNodes.Current, resourceId, isNonWorkingDay);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the overridden days from the database and re-creates them using the given
        /// XML
        /// </summary>
        /// <param name="xmlElement">The XML snippet containing the data</param>
        /// <param name="resourceId">The resource id of the business calendar</param>
        private void UpdateDatabaseOverriddenDaysFromXml(XPathNavigator xmlElement, ref string resourceId)
        {
            // The node must be non-null, since Select is called on it directly.
            ArgumentValidator.ValidateForNotNull("xmlElement", xmlElement);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

            // The // steps search at any depth, so this finds override dates as long as they sit
            // under an applyworkpattern somewhere under a businesscalendar element reachable from
            // xmlElement.
            string xpath = "//businesscalendar//applyworkpattern//overrideworkpatterndate";
            // Select returns an iterator that is empty when nothing matches; the deletion below
            // runs either way.
            XPathNodeIterator iterator = xmlElement.Select(xpath);

            // Delete the data for this resource id
            string commandText = "DELETE FROM CALENDAR_OVERRIDEWP_DATE WHERE RESOURCE_ID = @ResourceId";

            // All override dates of the resource are deleted first, so the XML's list replaces
            // them completely; an XML with none leaves the resource with none.
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
            databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            // The delete always runs before the insert loop.
            databaseAccessor.ExecuteNonQuery(databaseCommand);
            // Each matched element becomes one row.
            if (iterator != null)
            {
                while (iterator.MoveNext())
                {
                    // The element's text must parse as a date with ValueAsDateTime, or a
                    // FormatException stops the loop after the earlier inserts.
                    DateTime overriddenDate = iterator.Current.ValueAsDateTime;
                    // Only the date and the resource are stored; the Id numbering used by
                    // GetOverriddenWorkPatternDaysAsXml is not saved.
                    commandText = @"INSERT INTO CALENDAR_OVERRIDEWP_DATE (OVERRIDEWP_DATE, RESOURCE_ID) 
								        VALUES (@OverrideDate, @ResourceId)";

                    databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDb);
                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(
                        databaseCommand,
                        "@ResourceId",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(resourceId));
                    databaseAccessor.AddInParameter(databaseCommand, "@OverrideDate", DbType.DateTime, overriddenDate);
                    // Each insert runs on its own new accessor; the row count is not checked.
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
        }
    }
}
