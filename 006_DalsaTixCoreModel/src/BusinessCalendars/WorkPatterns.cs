using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	/// <summary>
	/// Contains a collection of work patterns
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",Justification="Do not want to document helper methods")]
    [DataContract]
	public class WorkPatterns
	{
		#region Constructors
		/// <summary>
		/// WorkPatterns Constructor
		/// </summary>
		public WorkPatterns() 
		{
			// WorkPatternList is never null after construction, and SetWorkPattern adds to it
			// without a null check.
			Initialize();
		}

        #endregion
		
		#region Public Properties
		
		/// <summary>
		/// WorkPatternList
		/// </summary>
        [DataMember]
        public WorkPatternCollection WorkPatternList { get; set; }
		
		#endregion

		#region Methods

		/// <summary>
		/// Determines if a WorkPattern already exists (by WorkPattern ID) in this collection
		/// </summary>
		/// <param name="workPattern"></param>
		/// <returns></returns>
		public bool IfWPExist(WorkPattern workPattern)
		{
			// Argument exceptions from the lookup, such as for a null or empty ID, are reported as
			// false instead of being thrown.
			try
			{
				if (workPattern != null)
				{
					string s = workPattern.WorkPatternID;
					if (GetWorkPatternFromID(s) != null)
						return true;
				}
			}
			catch (ArgumentNullException)
			{
				// if the match is not found just return false
				return false;
			}
			catch (ArgumentException)
			{
				// if the match is not found just return false
				return false;
			}
			// A null pattern also counts as not existing.
			return false;
		}
		
		/// <summary>
		/// Remvoes a WorkPattern from the WorkPattern List
		/// </summary>
		/// <param name="workPattern"></param>
		public void RemoveWorkPattern(WorkPattern workPattern)
		{
			ArgumentValidator.ValidateForNotNull("workPattern", workPattern);

			bool foundItem = false;
			
			// Compare the id of the work pattern id with others in the collection

			if (WorkPatternList != null)
			{
				// The loop stops after the first ID match, so only one entry is removed even if
				// duplicates exist. Removing inside the loop does not skip entries because the
				// loop ends right after.
				for (int i = 0; i < WorkPatternList.Count && !foundItem; i++)
				{
					// If the item was found, remove the item.
					if (workPattern.WorkPatternID.ToUpper(CultureInfo.InvariantCulture) == 
						WorkPatternList[i].WorkPatternID.ToUpper(CultureInfo.InvariantCulture))
					{
						WorkPatternList.RemoveAt(i);
						foundItem = true;
					}
				}
			}
		}

		/// <summary>
		/// Sets a WorkPattern 
		/// </summary>
		/// <param name="workPattern"></param>
		public void SetWorkPattern(WorkPattern workPattern)
		{
			// Existence is checked by ID, ignoring case. When a pattern with the same ID is
			// already present, it is kept and the new one is neither added nor merged.
			if (!IfWPExist(workPattern))
				WorkPatternList.Add(workPattern);
		}
	
		/// <summary>
		/// Gets the workpattern day for a particular day, taking into account the 
		/// DebitsCredits as defined by the workpatternid achieved and the GlobalWorkPattern.
		/// </summary>
		/// <param name="resourceWorkPattern">Resource WorkPattern</param>
		/// <param name="dayOfWeek">Day Of Week</param>
		/// <param name="globalDefaultWPDay">Global WorkPattern default</param>
		/// <returns>WorkPatternDay</returns>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public WorkPatternDay GetWorkPatternDay(WorkPattern resourceWorkPattern, ref Enumerations.DayOfWeek dayOfWeek, WorkPatternDay globalDefaultWPDay)
		{
			// WorkPatternDay to be used for the global, taking into account whatever debit or creid by
			// the passed in workPattern (note that the workpattern is not 
			// necessarily the global, this is why the entire lookup process is not just run 
			// individually against the global work pattern).
			WorkPatternDay selectedGlobalWorkPatternDay = globalDefaultWPDay;

			// Check if there's anything defined in the id's current workpattern
			if (resourceWorkPattern != null)
			{ 
				// Only the first day entry matching dayOfWeek is used, since every branch below
				// ends with break. When that day does not override the global, its DebitsCredits
				// are merged into globalDefaultWPDay in place, which changes the caller's object.
				for (int i = 0; i < resourceWorkPattern.WorkPatternDays.Count; i++)
				{
					WorkPatternDay workPatternDay = resourceWorkPattern.WorkPatternDays[i];
					if (workPatternDay != null && workPatternDay.DayOfWeek == dayOfWeek)
					{
						// An overriding day is returned as it is, and the global day is left
						// untouched.
						if (workPatternDay.OverridesGlobal())
						{
							// If the workPatternDay is not default, we're done, since the case where the workPatternDay is default is handled below
							selectedGlobalWorkPatternDay = workPatternDay;
							break;
						}

						// Otherwise, the workPatternDay is default, so we have to check if there is anything usable in the global; if not, we can just break here, 
						// since the case where there is nothing in the id's current workpattern and nothing in the global is handled below
						if (selectedGlobalWorkPatternDay == null || selectedGlobalWorkPatternDay == workPatternDay)
							break;

						// Otherwise, the global must be non-null and different from the work pattern day, so can securely merge the workPatternDay's DebitsCredits onto that of the global
						selectedGlobalWorkPatternDay.DebitsCredits = selectedGlobalWorkPatternDay.DebitsCredits.Assign(workPatternDay.DebitsCredits);
						break;
					}
				}
			}

			// The result is the resource's overriding day or the global day, merged or not. It is
			// null when no day overrides and globalDefaultWPDay is null. dayOfWeek is never
			// changed here.
			return selectedGlobalWorkPatternDay;

		}

        /// <summary>
        /// Gets the highest priority (non-default) workpattern that is active for the specified date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public WorkPattern GetActiveNonDefaultWorkPattern(DateTime date)
        {
            if (WorkPatternList != null)
            {
                // List order is priority: the first non-default pattern whose date range holds is
                // returned.
                for (int i = 0; i < WorkPatternList.Count; i++)
                {
                    WorkPattern workPattern = WorkPatternList[i];

                    if (workPattern != null &&
                        !workPattern.IsDefault)
                    {
                        // Return the work pattern if its in the specified date range
                        if (workPattern.StartDateSpecified)
                        {
                            // The start bound is inclusive, and a pattern with no start date is
                            // open towards the past.
                            if (!workPattern.StartDateSpecified ||
                                !(date >= workPattern.StartDate))
                                continue;
                        }

                        // The end bound is inclusive and compares full DateTime values, time
                        // included. An EndDate at midnight excludes a date later that same day.
                        if (workPattern.EndDateSpecified)
                        {
                            if (!workPattern.EndDateSpecified ||
                                !(date <= workPattern.EndDate))
                                continue;
                        }

                        // If we got here then the date checks checked out!
                        return workPattern; 
                    }
                }
            }

            return null;
        }

		/// <summary>
		/// Gets the highest priority (non-global) workpattern that is active for the specified date
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public WorkPattern GetActiveDefaultWorkPattern(DateTime date)
		{
			if (WorkPatternList != null)
			{
				for (int i = 0; i < WorkPatternList.Count; i++)
				{
					WorkPattern workPattern = WorkPatternList[i];

					// Global patterns are skipped even when in range, so this returns the first
					// default, non-global pattern active on the date.
					if (workPattern != null &&
						workPattern.IsDefault)
					{
						// Return the work pattern if its in the specified date range
						if (workPattern.StartDateSpecified)
						{
							if (!workPattern.StartDateSpecified ||
								!(date >= workPattern.StartDate))
								continue;
						}

						if (workPattern.EndDateSpecified)
						{
							if (!workPattern.EndDateSpecified ||
								!(date <= workPattern.EndDate))
								continue;
						}

						// If we got here then the date checks checked out!
						if (workPattern.IsGlobal == false)
							return workPattern;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the work pattern for the specified WorkPatternID, returns
		/// null if not found
		/// </summary>
		/// <param name="workPatternID"></param>
		/// <returns></returns>
		public WorkPattern GetWorkPatternFromID(string workPatternID)
		{
			// Null or empty IDs are rejected. Matching ignores case using the invariant culture,
			// so "abc" finds "ABC", and the first match wins.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("workPatternID", workPatternID);

			if (WorkPatternList != null)
			{
				for (int i = 0; i < WorkPatternList.Count; i++)
				{
					WorkPattern workPattern = WorkPatternList[i];

					if (workPattern != null &&
						workPattern.WorkPatternID.ToUpper(CultureInfo.InvariantCulture) == workPatternID.ToUpper(CultureInfo.InvariantCulture))
					{
						return workPattern;
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// Gets the default work pattern
		/// </summary>
		/// <returns>WorkPattern</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
		public WorkPattern GetDefaultWorkPattern()
		{
			if (WorkPatternList != null)
			{
				for (int i = 0; i < WorkPatternList.Count; i++)
				{
					WorkPattern workPattern = WorkPatternList[i];

					// Returns the first pattern flagged default in list order; neither dates nor
					// IsGlobal are checked.
					if (workPattern != null &&
						workPattern.IsDefault)
					{
						return workPattern;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the global work pattern
		/// </summary>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
		public WorkPattern GetGlobalWorkPattern()
		{
			if (WorkPatternList != null)
			{
				for (int i = 0; i < WorkPatternList.Count; i++)
				{
					WorkPattern workPattern = WorkPatternList[i];

					// Returns the first pattern flagged global in list order; dates are not
					// checked.
					if (workPattern != null &&
						workPattern.IsGlobal)
					{
						return workPattern;
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Gets the workpattern day for the specified DateTime
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public WorkPatternDay GetDay(DateTime date, WorkPatternDay globalDefaultWPDay)
        {
            // Reset the DebitsCredits of the globalDefaultWPDay to the default ones
            if (globalDefaultWPDay != null)
            {
                // GetWorkPatternDay merges debits and credits into this passed-in global day
                // itself, so they are reset to a fresh DebitsCredits first. Otherwise a merge from
                // an earlier date would carry over into this one.
                DebitsCredits databaseDefaultDebitsCredits = new DebitsCredits();
                globalDefaultWPDay.DebitsCredits = globalDefaultWPDay.DebitsCredits.Assign(databaseDefaultDebitsCredits);
            }

            // Convert the DateTime to enum
            Enumerations.DayOfWeek dayOfWeek = (Enumerations.DayOfWeek)((int)date.DayOfWeek + 1);

            // Firstly get the highest priority (non-default) workpattern that is active for the specified date
            WorkPattern activeNonDefaultWorkPattern = GetActiveNonDefaultWorkPattern(date);

            // Non-default patterns take precedence; the default lookup only runs when none of them
            // is active on the date.
            if (activeNonDefaultWorkPattern != null)
            {
                return GetWorkPatternDay(activeNonDefaultWorkPattern, ref dayOfWeek, globalDefaultWPDay);
            }

            // If we got here then there were no active none default workpatterns, 
            // now get the highest priority (non-global) workpattern that is active for the specified date
            WorkPattern activeGlobalWorkPattern = GetActiveDefaultWorkPattern(date);

            // The fallback uses the first active default pattern that is not global. The global
            // pattern itself only comes in through globalDefaultWPDay.
            if (activeGlobalWorkPattern != null)
            {
                return GetWorkPatternDay(activeGlobalWorkPattern, ref dayOfWeek, globalDefaultWPDay);
            }

            // If we got here then there were no active workpatterns of any persuasion so just return
            // the globaldefault
            return globalDefaultWPDay;
        }
       
		/// <summary>
		/// Compares this work pattern with the specified workpatternc collection and logs the differences into the specified
		/// collection
		/// </summary>
		/// <param name="workPatternsToCompare"></param>
		/// <param name="differences"></param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void Compare(WorkPatterns workPatternsToCompare, ref CalendarAuditCollection differences)
		{
			ArgumentValidator.ValidateForNotNull("workPatternToCompare", workPatternsToCompare);
			ArgumentValidator.ValidateForNotNull("differences", differences);
			
			// IDs of this collection, gathered in the first pass, let the second pass find
			// patterns present only in workPatternsToCompare.
			StringCollection originalWorkPatternIDs = new StringCollection();

			// Go through each work pattern in "this"
			if (WorkPatternList != null)
			{
				for (int i = 0; i < WorkPatternList.Count; i++)
				{
					WorkPattern workPatternToCompare = WorkPatternList[i];

					// Every entry in this list must be non-null, because its ID is read without a
					// check.
					string wpID = workPatternToCompare.WorkPatternID;

					// Add the name to the array, if a new item is added to the original then it will 
					// be added to this array list too so we can check if its existance in the new one
					originalWorkPatternIDs.Add(wpID);

					// Try and get the work pattern from the other collection
					WorkPattern workPatternToCompareWith = workPatternsToCompare.GetWorkPatternFromID(wpID);

					// If the item exists in the new collection, call its compare method else record the work pattern.
					if (workPatternToCompareWith != null)
					{
						workPatternToCompare.Compare(ref workPatternToCompareWith, ref differences);
					}
					else
					{
						// A pattern here with no counterpart in workPatternsToCompare is reported
						// as removed. This instance is therefore the old state and the argument
						// the new one.
						CalendarAudit entry = new CalendarAudit();
						
						entry.WPId = workPatternToCompare.WorkPatternID;
						entry.WPName = workPatternToCompare.WorkPatternName;
						// -1 marks an entry that concerns the whole pattern rather than a single
						// day.
						entry.DayOfWeek = -1;

						// Get the default and global strings.
						string type = string.Empty;

						if (workPatternToCompare.IsDefault)
						{
							type = Strings.GetString(Agility.Common.StringName.Default);
						}
						else
						{
							// Any pattern not flagged default is labelled with the Global string.
							type = Strings.GetString(Agility.Common.StringName.Global);
						}

						// Date stuff..
						string dates = string.Empty;
						string result = string.Empty;

						// Dates are listed when either bound is set, and a missing bound is shown
						// with the NoDate string.
						if (workPatternToCompare.StartDateSpecified || workPatternToCompare.EndDateSpecified)
						{
							string stdt = string.Empty;
							string endt = string.Empty;

							if (workPatternToCompare.StartDateSpecified)
							{
								// Dates are shown in universal time without the time part.
								stdt = VariableConverter.ConvertToUniversalTime(workPatternToCompare.StartDate, VariableDateFormat.UniversalDateWithoutTime).ToString();
							}
							else
							{
								stdt = Strings.GetString(Agility.Common.StringName.NoDate);
							}

							if (workPatternToCompare.EndDateSpecified)
							{
								endt = VariableConverter.ConvertToUniversalTime(workPatternToCompare.EndDate, VariableDateFormat.UniversalDateWithoutTime).ToString();
							}
							else
							{
								endt = Strings.GetString(Agility.Common.StringName.NoDate);
							}

							dates = Strings.GetString(Agility.Common.StringName.WorkPatternDatesRemovedLF);
							result = string.Format(CultureInfo.InvariantCulture, dates, type, workPatternToCompare.WorkPatternName, stdt, endt);
						}
						else
						{
							dates = Strings.GetString(Agility.Common.StringName.WorkPatternRemovedLF);
							result = string.Format(CultureInfo.InvariantCulture, dates, type, workPatternToCompare.WorkPatternName);
						}

						entry.WhatChanged = result;
						differences.Add(entry);
					}
				}
			}
			
			// Check for new work patterns added in the provided work pattern that were not in the original
			// i.e if there is something in the new that its id doesn't exist in the original array,
			// then something has been added.

			if (workPatternsToCompare != null)
			{
				if (workPatternsToCompare.WorkPatternList != null)
				{
					for (int i = 0; i < workPatternsToCompare.WorkPatternList.Count; i++)
					{
						WorkPattern wp = workPatternsToCompare.WorkPatternList[i];

						// This match ignores case, as GetWorkPatternFromID does in the first pass,
						// so an ID that differs only in case is treated as the same pattern.
						string item = originalWorkPatternIDs.Find(delegate(string temp) { return string.Equals(temp, wp.WorkPatternID, StringComparison.OrdinalIgnoreCase); });

						if (item == null)
						{
							CalendarAudit entry = new CalendarAudit();
							entry.WPId = wp.WorkPatternID;
							entry.WPName = wp.WorkPatternName;
							entry.DayOfWeek = -1;
								
							// Get the default and global strings.
							string type = string.Empty;

							if (wp.IsDefault)
							{
								type = Strings.GetString(Agility.Common.StringName.Default);
							}
							else
							{
								type = Strings.GetString(Agility.Common.StringName.Global);
							}

							// Added patterns are reported by type and name only, without dates.
							string dates = Strings.GetString(Agility.Common.StringName.WorkPatternAddedLF);
							string result = string.Format(CultureInfo.InvariantCulture, dates, type, wp.WorkPatternName);
							entry.WhatChanged = result;
							differences.Add(entry);
						}
					}
				}
			}
		}
        
		#endregion

		#region Serialization and Construction Stuff

        /// <summary>
        /// Called when deserializing is in progress
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so the list is created here before
            // members are read. If the stream holds no WorkPatternList, it stays empty instead of
            // null.
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            WorkPatternList = new WorkPatternCollection();
        }

        #endregion
    }
}
