/*
 * Turns activity status flags, live statuses and activity types into SQL fragments: parenthesized
 * or bare comma-separated lists of numeric codes for IN clauses, optional SIM_ID column and
 * @SimulationId parameter fragments, and an AND clause on a table's ACTIVITY_TYPE column. The
 * class holds no state, so each method stands alone and they can be called in any order. Callers
 * splice the returned text into larger statements, so each fragment's leading comma, leading AND
 * or surrounding parentheses decides where it can go.
 */
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    #region

    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using System;
    using System.Linq;

    #endregion

    public class ActivitySqlGenerator
    {
        /// <summary>
        /// Reads the flags as one integer and lists every set bit as its own decimal power of two,
        /// in rising order, wrapped in parentheses. For example a value of 5 yields "(1,4)": the
        /// loop tests 1 (set), 2 (clear) and 4 (set), then stops once the counter passes 5. A zero
        /// value yields "(0)", and a negative value skips the loop and yields "()".
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804: Remove unused locals", Scope = "class",
           Justification = "Need to declare member")]
        public string GetCommaSeparatedActivityStatusesFilter(ActivityStatusFilters activityStatusFilters)
        {
            // The opening parenthesis is written first so both branches only append codes, and the
            // closing one is added once at the end.
            string activityStatuses = "(";
            if (Convert.ToInt32(activityStatusFilters, CultureInfo.InvariantCulture) != 0)
            {
                int value = Convert.ToInt32(activityStatusFilters, CultureInfo.InvariantCulture);
                bool isAnyEnumSelected = false;

                // Doubling the counter visits the bit values 1, 2, 4, 8 and so on; it stops as
                // soon as the counter exceeds value, so no bit above the highest set one is
                // tested.
                for (int statusCounter = 1; statusCounter <= value; statusCounter *= 2)
                {
                    if ((statusCounter & value) != 0)
                    {
                        // A comma goes in only before the second and later codes, so the list
                        // never starts with a separator; the flag is reset here and set again just
                        // below, which leaves it true from the first match on.
                        if (isAnyEnumSelected)
                        {
                            activityStatuses += ",";
                            isAnyEnumSelected = false;
                        }

                        activityStatuses += statusCounter;
                        isAnyEnumSelected = true;
                    }
                }
            }
            else
            {
                // With no bits set the single code 0 is emitted, so the result is still a
                // non-empty IN list.
                activityStatuses += Convert.ToInt32(activityStatusFilters, CultureInfo.InvariantCulture);
            }

            activityStatuses += ")";

            return activityStatuses;
        }

        /// <summary>
        /// Gets the simulation id column.
        /// </summary>
        /// <param name="isSimulationIdExists">if set to <c>true</c> [is simulation id exists].</param>
        /// <returns></returns>
        public string GetSimulationIdColumnName(bool isSimulationIdExists)
        {
            // Returns the column fragment with its own leading comma, so it can be appended
            // straight after the last fixed column, while an empty string leaves the list
            // unchanged. Pair it with GetSimulationIdVariableName using the same flag so the
            // column and value lists stay the same length.
            string simulationId = string.Empty;
            if (isSimulationIdExists)
            {
                simulationId = ", SIM_ID";
            }

            return simulationId;
        }

        /// <summary>
        /// Gets the simulation id variable.
        /// </summary>
        /// <param name="isSimulationIdExists">if set to <c>true</c> [is simulation id exists].</param>
        /// <returns></returns>
        public string GetSimulationIdVariableName(bool isSimulationIdExists)
        {
            // Mirrors GetSimulationIdColumnName: this is the parameter name the caller must bind
            // whenever the flag is true.
            string simulationId = string.Empty;
            if (isSimulationIdExists)
            {
                simulationId = ", @SimulationId";
            }

            return simulationId;
        }

        /// <summary>
        /// Constructs the activity statuses.
        /// </summary>
        /// <param name="activityStatus">The activity status.</param>
        /// <returns></returns>
        public string ConstructActivityStatuses(LiveActivityStatus activityStatus)
        {
            // Builds a bare comma-separated code list without parentheses, for callers that add
            // their own. Done widens to both Done and Cancelled, written as "{Done} ,
            // {Cancelled}"; every other status becomes its single short code.
            string strActivityStatusFilter = string.Empty;
            if (activityStatus == LiveActivityStatus.Done)
            {
                strActivityStatusFilter += string.Format(CultureInfo.InvariantCulture, "{0} , {1}",
                    (short) LiveActivityStatus.Done, (short) LiveActivityStatus.Cancelled);
            }
            else
            {
                strActivityStatusFilter += ((short) activityStatus).ToString();
            }

            return strActivityStatusFilter;
        }

        /// <summary>
        /// Gets the comma separated activity statuses.
        /// </summary>
        /// <param name="activityStatusFilters">The activity status filters.</param>
        /// <exception cref="UserException">ErrorCode.NoActivityFilterSpecified</exception>
        /// <returns></returns>
        [SuppressMessage(
            "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public string GetCommaSeparatedActivityStatusesFilter1(ActivityStatusFilters activityStatusFilters)
        {
            // Builds a parenthesized list of LiveActivityStatus codes from the flags and throws if
            // the list stays empty. The work runs in two passes: a loop over every
            // LiveActivityStatus value, then a fixed chain of flag checks that each append one or
            // two codes, so the same code can appear more than once in the output.
            string strActivityStatusFilter = string.Empty;
            // Records whether anything has been appended yet, so the flag checks below know when
            // to write ", " before their own codes.
            bool doesFilterExist = false;

            // Unknown bypasses all flag handling and yields only the Unknown status code, so it
            // never reaches the throw below.
            if (activityStatusFilters != ActivityStatusFilters.Unknown)
            {
                // The first commit's own flags ask for the live statuses that
                // Enums.GetActivityStatusFiltersFromLiveActivityStatus pairs them with.
                foreach (LiveActivityStatus status in Enum.GetValues(typeof(LiveActivityStatus)).Cast<LiveActivityStatus>().Distinct())
                {
                    ActivityStatusFilters flag = Enums.GetActivityStatusFiltersFromLiveActivityStatus(status);
                    if (flag != ActivityStatusFilters.None && (activityStatusFilters & flag) == flag)
                    {
                        // The separator is chosen from doesFilterExist before it is set, so the
                        // first code has no leading comma.
                        strActivityStatusFilter += (doesFilterExist ? ", " : string.Empty) + ((short)status).ToString(CultureInfo.InvariantCulture);
                        doesFilterExist = true;
                    }
                }

                // From here each flag is tested on its own, and the order of these blocks fixes
                // the order of codes in the output.
                if ((activityStatusFilters & ActivityStatusFilters.AvailableForAssignment) ==
                    ActivityStatusFilters.AvailableForAssignment)
                {
                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.Available);
                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.AvailableForPreSchedule) ==
                    ActivityStatusFilters.AvailableForPreSchedule)
                {
                    // Writes the separator only when text precedes, then resets the flag; it is
                    // set true again after the append, so each block leaves it true.
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.AvailableForPreSchedule);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.AvailableForPlanning) ==
                    ActivityStatusFilters.AvailableForPlanning)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.AvailableForPlanning);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.Completed) ==
                    ActivityStatusFilters.Completed)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    // Completed expands to both the Done and Cancelled codes, in the same "a , b"
                    // form ConstructActivityStatuses uses for Done.
                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0} , {1}",
                                                  (short) LiveActivityStatus.Done, (short) LiveActivityStatus.Cancelled);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.Dispatched) ==
                    ActivityStatusFilters.Dispatched)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.Dispatched);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.Dispatching) ==
                    ActivityStatusFilters.Dispatching)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.Dispatching);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.InProgress) ==
                    ActivityStatusFilters.InProgress)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    // The InProgress flag adds the Pending status code.
                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.Pending);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.Scheduled) ==
                    ActivityStatusFilters.Scheduled)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    // Scheduled appends the same Done and Cancelled pair as Completed.
                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0} , {1}",
                                                  (short) LiveActivityStatus.Done, (short) LiveActivityStatus.Cancelled);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.Exception) ==
                    ActivityStatusFilters.Exception)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.Exception);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.PreSchedule) ==
                    ActivityStatusFilters.PreSchedule)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.PreScheduled);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.ReadyForArrival) ==
                    ActivityStatusFilters.ReadyForArrival)
                {
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                        doesFilterExist = false;
                    }

                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.ReadyForArrival);

                    doesFilterExist = true;
                }

                if ((activityStatusFilters & ActivityStatusFilters.Confirmed) ==
                    ActivityStatusFilters.Confirmed)
                {
                    // Confirmed is the last block, so it writes its separator when needed but
                    // leaves doesFilterExist alone, since the flag is not read again.
                    if (doesFilterExist)
                    {
                        strActivityStatusFilter += ", ";
                    }

                    // Confirmed adds the Cancelled status code.
                    strActivityStatusFilter = strActivityStatusFilter +
                                              string.Format(CultureInfo.InvariantCulture, "{0}",
                                                  (short) LiveActivityStatus.Cancelled);
                }
            }
            else
            {
                strActivityStatusFilter = strActivityStatusFilter + string.Format(CultureInfo.InvariantCulture, "{0}",
                                              (short) LiveActivityStatus.Unknown);
            }

            string filter = string.Empty;

            // An empty list means none of the checks above matched even though the flags were not
            // Unknown; the method then raises the NoActivityFilterSpecified user error instead of
            // returning text.
            if (!string.IsNullOrEmpty(strActivityStatusFilter))
            {
                filter = "(" + strActivityStatusFilter + ")";
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoActivityFilterSpecified);
            }

            return filter;
        }

        /// <summary>
        /// Gets the comma separated activity type filter.
        /// </summary>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        public string GetCommaSeparatedActivityTypeFilter(ActivityType activityType, string tableName)
        {
            // Returns an empty string for AllActivities, meaning no type restriction; otherwise
            // returns " AND <table>.ACTIVITY_TYPE IN (...)" with a leading AND, so it must follow
            // an existing WHERE condition. For example tableName "JOB" with Dat gives " AND
            // JOB.ACTIVITY_TYPE IN (m,l)", where m and l are the numeric values of DatMove and
            // DatLoadUnload.
            string activityTypeFilter = string.Empty;
            string liveActivityTypeFilter = string.Empty;

            if (activityType != ActivityType.AllActivities)
            {
                switch (activityType)
                {
                    case ActivityType.Ato:
                        // ToString("d") writes the enum's underlying number rather than its name,
                        // so the list compares against stored numeric codes; grouped types expand
                        // to two or three live types each.
                        liveActivityTypeFilter = LiveActivityType.AtoLoad.ToString("d") + "," +
                                                 LiveActivityType.AtoMove.ToString("d") + "," +
                                                 LiveActivityType.AtoDeparture.ToString("d");
                        break;

                    case ActivityType.AbstractTransportation:
                        liveActivityTypeFilter = LiveActivityType.Move.ToString("d") + "," +
                                                 LiveActivityType.Arrival.ToString("d");
                        break;

                    case ActivityType.AbstractLoad:
                        liveActivityTypeFilter = LiveActivityType.Load.ToString("d") + "," +
                                                 LiveActivityType.Dispatch.ToString("d");
                        break;

                    case ActivityType.AbstractUnload:
                        liveActivityTypeFilter = LiveActivityType.Unload.ToString("d") + "," +
                                                 LiveActivityType.Depart.ToString("d");
                        break;

                    case ActivityType.InboundArrival:
                        liveActivityTypeFilter = LiveActivityType.InboundArrive.ToString("d") + "," +
                                                 LiveActivityType.InboundDepart.ToString("d");
                        break;

                    case ActivityType.InboundLoad:
                        liveActivityTypeFilter = LiveActivityType.InboundLoad.ToString("d") + "," +
                                                 LiveActivityType.InboundDispatch.ToString("d");
                        break;

                    case ActivityType.InboundUnload:
                        liveActivityTypeFilter = LiveActivityType.InboundUnload.ToString("d") + "," +
                                                 LiveActivityType.InboundMove.ToString("d");
                        break;

                    case ActivityType.Dat:
                        liveActivityTypeFilter = LiveActivityType.DatMove.ToString("d") + "," +
                                                 LiveActivityType.DatLoadUnload.ToString("d");
                        break;

                    case ActivityType.TugTransportation:
                        liveActivityTypeFilter = LiveActivityType.TugTransport.ToString("d") + "," +
                                                 LiveActivityType.AneTransport.ToString("d");
                        break;

                    case ActivityType.Equipment:
                        liveActivityTypeFilter = LiveActivityType.Equipment.ToString("d") + "," +
                                                 LiveActivityType.EquipmentReturn.ToString("d");
                        break;

                    // Each of these service types maps to exactly one live type, looked up through
                    // Enums.GetLiveActivityTypeFromActivityType with all eight boolean options
                    // false.
                    case ActivityType.Cleaning:
                    case ActivityType.Catering:
                    case ActivityType.Fueling:
                    case ActivityType.Water:
                    case ActivityType.Lavatory:
                    case ActivityType.Deicing:
                    case ActivityType.Pushback:
                    case ActivityType.Towing:
                    case ActivityType.Boarding:
                    case ActivityType.Deboarding:
                    case ActivityType.BaggageHandling:
                    case ActivityType.CargoHandling:
                    case ActivityType.MailHandling:
                    case ActivityType.PassengerAssistance:
                    case ActivityType.CrewTransport:
                    case ActivityType.Maintenance:
                    case ActivityType.Inspection:
                    case ActivityType.Break:
                    case ActivityType.Travel:
                    case ActivityType.Training:
                    case ActivityType.Meeting:
                    case ActivityType.StandBy:
                    case ActivityType.Custom:
                        liveActivityTypeFilter = ((int) Enums.GetLiveActivityTypeFromActivityType(activityType, false,
                            false, false, false, false, false, false, false)).ToString(CultureInfo.InvariantCulture);
                        break;

                    default:
                        {
                            // Any type not listed falls back to the Undefined code, so the clause
                            // is still emitted with one code rather than left out.
                            liveActivityTypeFilter = ((int) LiveActivityType.Undefined).ToString(CultureInfo.InvariantCulture);

                            break;
                        }
                }

                // activityTypeFilter is still empty here, so the result is only the AND fragment;
                // tableName is inserted verbatim as the column qualifier.
                activityTypeFilter = activityTypeFilter + " AND " + tableName + ".ACTIVITY_TYPE IN (" +
                                     liveActivityTypeFilter + ")";
            }

            return activityTypeFilter;
        }
    }
}
