using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	/// <summary>
	/// Holds one day's debits and credits. Both construction and DataContract reading run
	/// Initialize, so the list is not null afterwards unless the public setter sets it to null. The
	/// totals check for that case.
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
	[DataContract]
	public class DebitsCredits
	{
		/// <summary>
		/// Initializes a new instance of the DebitsCredits class.
		/// </summary>
		public DebitsCredits()
		{
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the DebitsCredits class.
		/// </summary>
		/// <param name="debitsCredits">DebitsCredits to copy from.</param>
		public DebitsCredits(DebitsCredits debitsCredits)
		{
			// Initialize must run first, because CopyFrom adds to this list but never creates it.
			// The argument must not be null.
			this.Initialize();
			this.CopyFrom(debitsCredits);
		}

		/// <summary>
		/// Gets or sets the DebitsCredits for this object.
		/// </summary>
		[DataMember]
		public DebitCreditCollection DebitCredits { get; set; }

		/// <summary>
		/// Replaces the debit credits of this object with copies of the given ones.
		/// </summary>
		/// <param name="debitsCredits">The debits credits to copy.</param>
		/// <returns>This DebitsCredits object containing copies of the given DebitCredits.</returns>
		public DebitsCredits Assign(DebitsCredits debitsCredits)
		{
			// A fresh list drops any entries held before, so this replaces rather than merges. The
			// same instance is kept and returned.
			this.DebitCredits = new DebitCreditCollection();
			this.CopyFrom(debitsCredits);
			return this;
		}

		/// <summary>
		/// Adds copies of the given debit credits to this object.
		/// </summary>
		/// <param name="debitsCredits">The debits credits to add.</param>
		/// <returns>A DebitsCredits object containing DebitCredits from both DebitsCredits objects merged.</returns>
		public DebitsCredits PlusEqual(DebitsCredits debitsCredits)
		{
			// Adds to the current list without checking for repeats, so an entry added twice is
			// counted twice in the totals.
			this.CopyFrom(debitsCredits);
			return this;
		}

		/// <summary>
		/// Provides a Timespan of the time on loan to a group resource.
		/// </summary>
		/// <param name="onLoanGroupResourceId">The group resource of a loan.</param>
		/// <returns>The timespan that the resource is on loan to the group resource.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		public TimeSpan GetLoanedTimespan(string onLoanGroupResourceId)
		{
			// Sums every entry loaned to the given group, debits and credits alike. Ids match by
			// ordinal, case-sensitive equality, so a null id matches only entries whose id is
			// null, not empty ones. An empty or null list gives zero.
			TimeSpan timeSpanLoaned = new TimeSpan();

			if (this.DebitCredits != null)
			{
				for (int temp = 0; temp < this.DebitCredits.Count; temp++)
				{
					DebitCredit debitCred = this.DebitCredits[temp];
					// Durations are whole minutes, and TimeSpan carries the excess into hours, so
					// 90 gives 1 hour 30 minutes.
					TimeSpan debitCreditTimeSpan = new TimeSpan(0, 0, (int)debitCred.DurationInMinutes, 0);

					if (debitCred.OnLoanToGroupResourceID == onLoanGroupResourceId)
					{
						timeSpanLoaned = timeSpanLoaned + debitCreditTimeSpan;
					}
				}
			}

			return timeSpanLoaned;
		}

		/// <summary>
		/// Provides a Timespan of the total resource can effectively work. Groups of resources
		/// use this method to see what effective work time.
		/// </summary>
		/// <param name="useOnLoanGroupResourceId">Whether or not to use the group resource.</param>
		/// <param name="onLoanGroupResourceId">The group resource of a loan.</param>
		/// <returns>The timespan that the resource can effectively work.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		public TimeSpan GetTotalTimespan(bool useOnLoanGroupResourceId, string onLoanGroupResourceId)
		{
			// Example: a credit of 480 and a debit of 60 not on loan, 120 loaned to G1 and 30
			// loaned to G2. With the flag set and G1 given, the total is 480 - 60 + 120 - 30 = 510
			// minutes (8:30). With the flag clear it is 420 (7:00).
			TimeSpan totalTimeSpan = new TimeSpan();

			if (this.DebitCredits != null)
			{
				for (int temp = 0; temp < this.DebitCredits.Count; temp++)
				{
					DebitCredit debitCred = this.DebitCredits[temp];

					TimeSpan debitCreditTimeSpan = new TimeSpan(0, 0, (int)debitCred.DurationInMinutes, 0);

					// Entries not on loan count by their sign: debits subtract and credits add.
					if (string.IsNullOrEmpty(debitCred.OnLoanToGroupResourceID))
					{
						if (debitCred.DebitOrCredit == DebitOrCredit.Debit)
						{
							totalTimeSpan = totalTimeSpan - debitCreditTimeSpan;
						}
						else
						{
							totalTimeSpan = totalTimeSpan + debitCreditTimeSpan;
						}
					}
					else if (useOnLoanGroupResourceId)
					{
						// Loaned entries count only when the flag is set. Time loaned to the given
						// group adds whatever its sign, and time loaned anywhere else subtracts.
						// With the flag clear, loaned entries are left out.
						if (debitCred.OnLoanToGroupResourceID == onLoanGroupResourceId)
						{
							totalTimeSpan = totalTimeSpan + debitCreditTimeSpan;
						}
						else
						{
							totalTimeSpan = totalTimeSpan - debitCreditTimeSpan;
						}
					}
				}
			}

			return totalTimeSpan;
		}

		/// <summary>
		/// Attempts to make a record of a debit credit removed from a calendar day and
		/// adds them to the calendar changes.
		/// </summary>
		/// <param name="date">The date that the debit credit relates to.</param>
		/// <param name="debitCredit">The debit credit removed.</param>
		/// <param name="differences">The calendar audit colleciton to add to.</param>
		/// <param name="comparingWP">Whether this debit credit is being compared to a Work Pattern (true) or not (false).</param>
		/// <param name="wpid">The id of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="workPatternName">The name of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="dayOfWP">The day of the week that this exception is occuring on. If the comparison is for a date then this is empty.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void RecordDebitCreditRemoved(DateTime date, DebitCredit debitCredit, ref CalendarAuditCollection differences, bool comparingWP, string wpid, string workPatternName, short dayOfWP)
		{
			// Builds exactly one audit entry. For a date comparison only Date is set. For a work
			// pattern comparison WPId, WPName and DayOfWeek are set and date is not used.
			ArgumentValidator.ValidateForNotNull("debitCredit", debitCredit);
			ArgumentValidator.ValidateForNotNull("differences", differences);

			string topHalfOfChangeMessage = string.Empty;
			string returnMessage = string.Empty;
			string duration = string.Empty;
			TimeSpan debitCreditTimeSpan = new TimeSpan(0, 0, (int)debitCredit.DurationInMinutes, 0);
			// Formatted as hours:minutes from the Hours and Minutes parts, without padding. For
			// example, 90 minutes gives "1:30" and 65 gives "1:5".
			duration = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", debitCreditTimeSpan.Hours.ToString(CultureInfo.InvariantCulture), debitCreditTimeSpan.Minutes.ToString(CultureInfo.InvariantCulture));

			// The template depends on whether the entry is a debit or a credit. Both get {0} as
			// the time category name and {1} as the duration.
			if (debitCredit.DebitOrCredit == DebitOrCredit.Debit)
			{
				topHalfOfChangeMessage = Strings.GetString(StringName.CalendarDebitSectionRemovedMessage);
				returnMessage = string.Format(CultureInfo.InvariantCulture, topHalfOfChangeMessage, debitCredit.TimeCategoryName, duration);
			}
			else
			{
				topHalfOfChangeMessage = Strings.GetString(StringName.CalendarCreditSectionRemovedMessage);
				returnMessage = string.Format(CultureInfo.InvariantCulture, topHalfOfChangeMessage, debitCredit.TimeCategoryName, duration);
			}

			// Add the Time Category name - which can be added to - if we are going to add a group resource name!
			if (debitCredit.TimeCategoryID == 1)
			{
				string onLoanOverTopGroupResource = string.Empty;
				string resourceResourceNameMessage = string.Empty;
				resourceResourceNameMessage = Strings.GetString(StringName.CalendarAddOnLoanGroupResourceNameMessage);
				onLoanOverTopGroupResource = string.Format(CultureInfo.InvariantCulture, resourceResourceNameMessage, debitCredit.OnLoanToGroupResourceName);
				returnMessage = returnMessage + onLoanOverTopGroupResource;
			}

			if (!comparingWP)
			{
				// Then the comparison is for a date.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.Date = date;
				calendarAudit.WhatChanged = returnMessage;
				differences.Add(calendarAudit);
			}
			else
			{
				// The contrast is for a Work Pattern.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = wpid;
				calendarAudit.WPName = workPatternName;
				calendarAudit.DayOfWeek = dayOfWP;
				calendarAudit.WhatChanged = returnMessage;
				differences.Add(calendarAudit);
			}
		}

		/// <summary>
		/// Attempts to make a record of a debit credit changed in a calendar day and
		/// adds them to the calendar changes.
		/// </summary>
		/// <param name="date">The date that the debit credit relates to.</param>
		/// <param name="debitCreditChangedFrom">The debit credit changed from.</param>
		/// <param name="debitCreditChangedTo">The debit credit changed to.</param>
		/// <param name="differences">The calendar audit colleciton to add to.</param>
		/// <param name="comparingWP">Whether this debit credit is being compared to a Work Pattern (true) or not (false).</param>
		/// <param name="wpid">The id of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="workPatternName">The name of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="dayOfWP">The day of the week that this exception is occuring on. If the comparison is for a date then this is empty.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void RecordDebitCreditChanged(DateTime date, DebitCredit debitCreditChangedFrom, DebitCredit debitCreditChangedTo, ref CalendarAuditCollection differences, bool comparingWP, string wpid, string workPatternName, short dayOfWP)
		{
			// Kind, category and group name come from the earlier entry. Only the durations
			// differ: {1} is before and {2} is after.
			ArgumentValidator.ValidateForNotNull("debitCreditChangedFrom", debitCreditChangedFrom);
			ArgumentValidator.ValidateForNotNull("debitCreditChangedTo", debitCreditChangedTo);
			ArgumentValidator.ValidateForNotNull("differences", differences);

			string topHalfOfChangeMessage = string.Empty;
			string returnMessage = string.Empty;
			string durationOne = string.Empty;
			string durationTwo = string.Empty;
			TimeSpan debitCreditTimeSpanOne = new TimeSpan(0, 0, (int)debitCreditChangedFrom.DurationInMinutes, 0);
			durationOne = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", debitCreditTimeSpanOne.Hours.ToString(CultureInfo.InvariantCulture), debitCreditTimeSpanOne.Minutes.ToString(CultureInfo.InvariantCulture));
			TimeSpan debitCreditTimeSpanTwo = new TimeSpan(0, 0, (int)debitCreditChangedTo.DurationInMinutes, 0);
			durationTwo = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", debitCreditTimeSpanTwo.Hours.ToString(CultureInfo.InvariantCulture), debitCreditTimeSpanTwo.Minutes.ToString(CultureInfo.InvariantCulture));

			if (debitCreditChangedFrom.DebitOrCredit == DebitOrCredit.Debit)
			{
				topHalfOfChangeMessage = Strings.GetString(StringName.CalendarDebitSectionChangedMessage);
				returnMessage = string.Format(CultureInfo.InvariantCulture, topHalfOfChangeMessage, debitCreditChangedFrom.TimeCategoryName, durationOne, durationTwo);
			}
			else
			{
				topHalfOfChangeMessage = Strings.GetString(StringName.CalendarCreditSectionChangedMessage);
				returnMessage = string.Format(CultureInfo.InvariantCulture, topHalfOfChangeMessage, debitCreditChangedFrom.TimeCategoryName, durationOne, durationTwo);
			}

			// Add the Time Category name - which can be added to - if we are going to add a group resource name!
			if (debitCreditChangedFrom.TimeCategoryID == 1)
			{
				string onLoanOverTopGroupResource = string.Empty;
				string resourceResourceNameMessage = string.Empty;
				resourceResourceNameMessage = Strings.GetString(StringName.CalendarAddOnLoanGroupResourceNameMessage);
				onLoanOverTopGroupResource = string.Format(CultureInfo.InvariantCulture, resourceResourceNameMessage, debitCreditChangedFrom.OnLoanToGroupResourceName);
				returnMessage = returnMessage + onLoanOverTopGroupResource;
			}

			if (!comparingWP)
			{
				// Then the comparison is for a date.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.Date = date;
				calendarAudit.WhatChanged = returnMessage;
				differences.Add(calendarAudit);
			}
			else
			{
				// The contrast is for a Work Pattern.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = wpid;
				calendarAudit.WPName = workPatternName;
				calendarAudit.DayOfWeek = dayOfWP;
				calendarAudit.WhatChanged = returnMessage;
				differences.Add(calendarAudit);
			}
		}

		/// <summary>
		/// Attempts to make a record of a debit credit added to a calendar day and
		/// adds them to the calendar changes.
		/// </summary>
		/// <param name="date">The date that the debit credit relates to.</param>
		/// <param name="debitCredit">The debit credit added.</param>
		/// <param name="differences">The calendar audit colleciton to add to.</param>
		/// <param name="comparingWP">Whether this debit credit is being compared to a Work Pattern (true) or not (false).</param>
		/// <param name="wpid">The id of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="workPatternName">The name of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="dayOfWP">The day of the week that this exception is occuring on. If the comparison is for a date then this is empty.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void RecordDebitCreditAdded(DateTime date, DebitCredit debitCredit, ref CalendarAuditCollection differences, bool comparingWP, string wpid, string workPatternName, short dayOfWP)
		{
			// Same layout as RecordDebitCreditRemoved, using the added-message templates.
			ArgumentValidator.ValidateForNotNull("debitCredit", debitCredit);
			ArgumentValidator.ValidateForNotNull("differences", differences);

			string topHalfOfChangeMessage = string.Empty;
			string returnMessage = string.Empty;
			string duration = string.Empty;
			TimeSpan debitCreditTimeSpan = new TimeSpan(0, 0, (int)debitCredit.DurationInMinutes, 0);
			duration = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", debitCreditTimeSpan.Hours.ToString(CultureInfo.InvariantCulture), debitCreditTimeSpan.Minutes.ToString(CultureInfo.InvariantCulture));

			if (debitCredit.DebitOrCredit == DebitOrCredit.Debit)
			{
				topHalfOfChangeMessage = Strings.GetString(StringName.CalendarDebitSectionAddedMessage);
				returnMessage = string.Format(CultureInfo.InvariantCulture, topHalfOfChangeMessage, debitCredit.TimeCategoryName, duration);
			}
			else
			{
				topHalfOfChangeMessage = Strings.GetString(StringName.CalendarCreditSectionAddedMessage);
				returnMessage = string.Format(CultureInfo.InvariantCulture, topHalfOfChangeMessage, debitCredit.TimeCategoryName, duration);
			}

			// Add the Time Category name - which can be added to - if we are going to add a group resource name!
			if (debitCredit.TimeCategoryID == 1)
			{
				string onLoanOverTopGroupResource = string.Empty;
				string resourceResourceNameMessage = string.Empty;
				resourceResourceNameMessage = Strings.GetString(StringName.CalendarAddOnLoanGroupResourceNameMessage);
				onLoanOverTopGroupResource = string.Format(CultureInfo.InvariantCulture, resourceResourceNameMessage, debitCredit.OnLoanToGroupResourceName);
				returnMessage = returnMessage + onLoanOverTopGroupResource;
			}

			if (!comparingWP)
			{
				// Then the comparison is for a date.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.Date = date;
				calendarAudit.WhatChanged = returnMessage;
				differences.Add(calendarAudit);
			}
			else
			{
				// The contrast is for a Work Pattern.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = wpid;
				calendarAudit.WPName = workPatternName;
				calendarAudit.DayOfWeek = dayOfWP;
				calendarAudit.WhatChanged = returnMessage;
				differences.Add(calendarAudit);
			}
		}

		/// <summary>
		/// Compares the debit credits to another set and works out what has changed.
		/// </summary>
		/// <param name="date">The date that the debit credit relates to.</param>
		/// <param name="debitCreditsToCompare">The debit/credit collection that will be compared to.</param>
		/// <param name="differences">A collection which will include the differences between this workpattern and the compared one.</param>
		/// <param name="comparingWP">Whether this debit credit is being compared to a Work Pattern (true) or not (false).</param>
		/// <param name="wpid">The id of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="workPatternName">The name of the work pattern containing the recorded debit credit. If the comparison is for a date then this is empty.</param>
		/// <param name="dayOfWP">The day of the week that this exception is occuring on. If the comparison is for a date then this is empty.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void Compare(DateTime date, DebitsCredits debitCreditsToCompare, ref CalendarAuditCollection differences, bool comparingWP, string wpid, string workPatternName, short dayOfWP)
		{
			// This list is the current state and debitCreditsToCompare is the earlier one. Entries
			// only here are reported as added, entries only there as removed, and matched pairs as
			// changed from theirs to ours. Both lists must be non-null.
			ArgumentValidator.ValidateForNotNull("debitCreditsToCompare", debitCreditsToCompare);
			ArgumentValidator.ValidateForNotNull("differences", differences);

			// Assign some local variables for convience.
			long lengthOfFirst = this.DebitCredits.Count;
			long lengthOfSecond = debitCreditsToCompare.DebitCredits.Count;

			// Gets every id from this list, matched or not, so the last pass flags only entries
			// that exist solely on the other side.
			StringCollection itemsAlreadyUsedInCompare = new StringCollection();

			// Shortcuts for when one side is empty. When both are empty neither shortcut runs, and
			// the loops below record nothing.
			if (lengthOfSecond == 0 && lengthOfFirst != 0)
			{
				for (int temp = 0; temp < lengthOfFirst; temp++)
				{
					this.RecordDebitCreditAdded(date, this.DebitCredits[temp], ref differences, comparingWP, wpid, workPatternName, dayOfWP);
				}

				return;
			}
			else if (lengthOfSecond != 0 && lengthOfFirst == 0)
			{
				for (int temp = 0; temp < lengthOfSecond; temp++)
				{
					this.RecordDebitCreditRemoved(date, debitCreditsToCompare.DebitCredits[temp], ref differences, comparingWP, wpid, workPatternName, dayOfWP);
				}

				return;
			}

			for (int temp = 0; temp < lengthOfFirst; temp++)
			{
				// Does a match exist in LIST2 for every entry in LIST1?
				string findId = this.DebitCredits[temp].UniqueID;
				bool found = false;
				// Declared outside the loop so that after the break it still indexes the matched
				// entry used below.
				int tempTwo = 0;

				for (tempTwo = 0; tempTwo < lengthOfSecond; tempTwo++)
				{
					string checkId = debitCreditsToCompare.DebitCredits[tempTwo].UniqueID;

					// Ids match case-insensitively in this pass.
					if (findId.ToUpper(CultureInfo.InvariantCulture) == checkId.ToUpper(CultureInfo.InvariantCulture))
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					// This is an added change.
					RecordDebitCreditAdded(date, this.DebitCredits[temp], ref differences, comparingWP, wpid, workPatternName, dayOfWP);
					itemsAlreadyUsedInCompare.Add(this.DebitCredits[temp].UniqueID);
				}
				else
				{
					// For a matched pair only the duration is compared, and no other difference
					// writes an entry. The earlier entry is passed as "from" and ours as "to".
					if (this.DebitCredits[temp].DurationInMinutes != debitCreditsToCompare.DebitCredits[tempTwo].DurationInMinutes)
					{
						// Well not exactly equal so the Time Section has been changed.
						RecordDebitCreditChanged(date, debitCreditsToCompare.DebitCredits[tempTwo], this.DebitCredits[temp], ref differences, comparingWP, wpid, workPatternName, dayOfWP);
					}

					itemsAlreadyUsedInCompare.Add(this.DebitCredits[temp].UniqueID);
				}
			}

			// For every Debit Credit that exists in theirs, check to see if this exists in our comparison.

			for (int temp = 0; temp < lengthOfSecond; temp++)
			{
				string value = debitCreditsToCompare.DebitCredits[temp].UniqueID;
				if (itemsAlreadyUsedInCompare.Find(delegate(string item) { return item.ToUpper(CultureInfo.InvariantCulture) == value.ToUpper(CultureInfo.InvariantCulture); }) == null)
				{
					this.RecordDebitCreditRemoved(date, debitCreditsToCompare.DebitCredits[temp], ref differences, comparingWP, wpid, workPatternName, dayOfWP);
				}
			}
		}

		/// <summary>
		/// Copies the debit credits from one object to another (this object).
		/// </summary>
		/// <param name="debitsCredits">The debits credits object to copy from.</param>
		private void CopyFrom(DebitsCredits debitsCredits)
		{
			// The source must not be null, though a null list on it copies nothing. Each entry is
			// rebuilt through the DebitCredit constructor, so neither the list nor its entries are
			// shared with the source.
			if (debitsCredits.DebitCredits != null)
			{
				// Datacontract deserialization does not use constructors and so does not initialize the array.
				for (int temp = 0; temp < debitsCredits.DebitCredits.Count; temp++)
				{
					DebitCredit debitCredit = new DebitCredit(debitsCredits.DebitCredits[temp]);
					this.DebitCredits.Add(debitCredit);
				}
			}
		}

		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void Initialize()
		{
			this.DebitCredits = new DebitCreditCollection();
		}

		/// <summary>
		/// Called from ReadObject() when an object is being read.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContract reading skips constructors. Creating the list here means a payload
			// without DebitCredits leaves an empty list rather than null.
			this.Initialize();
		}
	}
}
