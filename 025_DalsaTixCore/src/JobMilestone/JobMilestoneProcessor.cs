/*
 * Works out target finish times and escalation dates for a job's milestones from the process map
 * read through ProcessReader. CalculateTargetDateForMilestones resolves absolute milestones first,
 * each from the job start plus a fixed duration or from a dynamic date variable. It then hands the
 * relative milestones to ProcessMilestones, which orders them so each one is resolved after the
 * milestone it points to. Resolved dates are shared through a name-to-date table and appended to
 * the job's milestone collection. When GlobalSettings.UseBusinessCalendar is on, offsets are
 * counted in working time through BusinessCalendar, and otherwise in plain clock time, while
 * CalculateEscalationDateForMilestones reads the resulting target finish times to place escalation
 * triggers.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Variables;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;
using MilestoneScope = DalsaTix.Core.Model.Enumerations.MilestoneScope;



namespace DalsaTix.Core.JobMilestone
{
    using JobMilestone = DalsaTix.Core.Model.Jobs.JobMilestone;

    /// <summary>
    /// Holds no state of its own: each call creates its own ProcessReader, BusinessCalendar and
    /// other helpers, so calls do not affect one another.
    /// </summary>
    public class JobMilestoneProcessor
    {
        /// <summary>
        /// Builds one escalation entry per trigger defined on the process map whose milestone the
        /// job has. Each entry's date is the milestone's target finish shifted by the trigger time,
        /// either in working time or in plain clock time.
        /// </summary>
        public JobMilestoneEscalationCollection CalculateEscalationDateForMilestones(Model.Jobs.Job job, ProcessIdentity parentProcessIdentity, JobMilestoneCollection jobMilestones, bool subJob)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            JobMilestoneEscalationCollection escalateableMilestones = new JobMilestoneEscalationCollection();

            ProcessReader processReader = new ProcessReader();
            MilestoneEscalationCollection allEscalation = null;

            // For a sub job the trigger lookup also receives the parent process identity; for a
            // top-level job it gets null.
            if (subJob)
                allEscalation = processReader.GetMapMilestoneTriggers(job.ProcessIdentity, parentProcessIdentity);
            else
                allEscalation = processReader.GetMapMilestoneTriggers(job.ProcessIdentity, null);

            // add business calendar support
            DalsaTix.Core.Model.BusinessCalendars.BusinessCalendar bizCal = new BusinessCalendar();
            // The calendar is loaded only in business-calendar mode; every use of bizCal below
            // sits behind the same flag, so an unloaded calendar is never consulted.
            if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == true)
                bizCal.ReadFromSharedProperties();
            // These are declared outside the loop and are set again for each matched trigger.
            DateTime targetdatetime = new DateTime();
            DateTime futuretime = new DateTime();
            TimeSpan ts = new TimeSpan();

            // A null trigger collection, or a null jobMilestones argument, yields an empty
            // collection rather than an error.
            if (allEscalation != null)
            {
                foreach (MilestoneEscalation me in allEscalation)
                {
                    // TimeInSeconds is spread into days, hours, minutes and seconds by TimeSpan;
                    // for example 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second, the
                    // parts handed to the calendar below. A negative value gives a negative span.
                    ts = new TimeSpan(0, 0, 0, me.Trigger.TimeInSeconds);

                    if (jobMilestones != null)
                    {
                        // Triggers are matched to job milestones by milestone name; a trigger
                        // whose milestone the job does not have is skipped and adds no entry.
                        JobMilestone current = jobMilestones.FindMilestone(me.Identity.Name);
                        if (current != null)
                        {
                            if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == true)
                            {
                                // TargetFinishTime is nullable, so a matched milestone must
                                // already have a target or .Value throws
                                // InvalidOperationException.
                                targetdatetime = current.TargetFinishTime.Value;
                                // Zero and positive offsets move forward from the target in
                                // working time.
                                if (ts.CompareTo(TimeSpan.Zero) >= 0)
                                {
                                    futuretime = bizCal.GetFutureDateUsingWorkingTime(targetdatetime, ts.Days,
                                        ts.Hours, ts.Minutes, ts.Seconds);
                                }
                                else
                                {
                                    // The calendar takes non-negative parts, so a negative trigger
                                    // is flipped and sent to the past-date call; for example -7200
                                    // seconds becomes 2 working hours before the target.
                                    ts = -ts;
                                    futuretime = bizCal.GetPastDateUsingWorkingTime(targetdatetime, ts.Days,
                                        ts.Hours, ts.Minutes, ts.Seconds);
                                }
                            }
                            else
                            {
                                // Without the calendar the signed offset is added directly, so a
                                // negative trigger lands before the target on the clock; for
                                // example a 17:00 target with -3600 seconds gives 16:00.
                                targetdatetime = current.TargetFinishTime.Value;
                                futuretime = targetdatetime;
                                futuretime = futuretime.Add(ts);
                            }
                            // An entry is added only when a job milestone matched the trigger.
                            escalateableMilestones.Add(new JobMilestoneEscalation(job.VariableOwnerId, me, futuretime));
                        }
                    }
                }
            }
            return escalateableMilestones;
        }

        /// <summary>
        /// Calculates the target date for the milestones in the given job.
        /// </summary>
        /// <param name="job">Job for which the milestone needs to be calculated.</param>
        /// <param name="processVariables">Process variables used for the job going thro runtime variable settings.</param>
        public void CalculateTargetDateForMilestones(Model.Jobs.Job job, VariableCollection processVariables)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            // Without a milestone collection on the job nothing is calculated, since every new
            // milestone is appended to that collection.
            if (job.JobMilestones != null)
            {
                // Maps milestone name to known target finish time; it is seeded from the job's
                // existing milestones so relative milestones can point at them.
                Hashtable milestonesWithDate = new Hashtable();

                PopulateMilestonesWithDate(job.JobMilestones, ref milestonesWithDate);

                ProcessReader processReader = new ProcessReader();
                MilestoneCollection milestonesForProcess = processReader.GetMapMilestones(job.ProcessIdentity);

                // With no milestones on the map the method returns before any calendar is loaded
                // or milestone added.
                if (milestonesForProcess == null || milestonesForProcess.Count <= 0) return;

                BusinessCalendar businessCalendar = new BusinessCalendar();
                if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == true) businessCalendar.ReadFromSharedProperties();

                // milestonesWithTime keeps, by name, the duration of each fixed-duration absolute
                // milestone; relativeMilestones keeps the relative ones for the second pass.
                Hashtable milestonesWithTime = new Hashtable();
                Hashtable relativeMilestones = new Hashtable();

                foreach (Milestone milestone in milestonesForProcess)
                {
                    if (milestone.Relative == false)
                    {
                        // An absolute milestone is treated as fixed when it has no dynamic
                        // variable id; otherwise its date comes from that variable.
                        if (milestone.TargetDuration == null || milestone.TargetDuration.DynamicVariable == null || String.IsNullOrEmpty(milestone.TargetDuration.DynamicVariable.Id))
                        {
                            milestonesWithTime[milestone.Identity.Name] = milestone.TargetDuration;
                            // Worked example: job start 09:00 and a duration of 2 hours give 11:00
                            // in clock mode; in calendar mode the 2 hours are counted as working
                            // time from the start instead.
                            TimeSpan ts = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(milestone.TargetDuration));
                            DateTime dt = job.StartTime;
                            if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == false)
                            {
                                dt = dt + ts;
                            }
                            else
                            {
                                dt = businessCalendar.GetFutureDateUsingWorkingTime(dt, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                            }
                            // Fixed-duration milestones are added to the job but not to
                            // milestonesWithDate; ProcessMilestones reaches them through
                            // milestonesWithTime and the job start.
                            JobMilestone jobMilestone = new JobMilestone();
                            jobMilestone.TargetFinishTime = dt;
                            jobMilestone.JobId = job.VariableOwnerId;
                            jobMilestone.Name = milestone.Identity.Name;
                            jobMilestone.ProcessIdentity = job.ProcessIdentity;
                            job.JobMilestones.Add(jobMilestone);

                        }
                        else
                        {
                            JobVariableProcessor jobVariableProcessor = new JobVariableProcessor();
                            JobVariableCollection jobVariables = new JobVariableCollection();
                            // A single DateTime variable named by the dynamic variable id is
                            // requested; the dynamic finish time is fetched only when the value
                            // lookup returns at least one entry.
                            JobVariable jobVariable = new JobVariable(milestone.TargetDuration.DynamicVariable.Id);
                            jobVariable.VariableType = VariableType.DateTime;
                            jobVariables.Add(jobVariable);
                            if (jobVariableProcessor.GetValuesForVariables(job, jobVariables, job.ResourceIdentity).Count > 0)
                            { 
                                jobVariables[0].Value = jobVariableProcessor.FindValueOfDynamicFinishTime(job, processVariables, milestone.TargetDuration.DynamicVariable.Id); 
                            }
                            // If no value was found the milestone is left out and gets no entry in
                            // milestonesWithDate, so relative milestones cannot take a date from
                            // it.
                            if (jobVariables[0].Value != null)
                            {
                                JobMilestone jobMilestone = new JobMilestone();
                                // The raw value is converted to DateTime; the cast requires the
                                // converter to return a DateTime for VariableType.DateTime.
                                jobMilestone.TargetFinishTime = (DateTime)VariableConverter.ConvertVariableValue(jobVariables[0].Value, VariableType.DateTime, job.ProcessName, jobVariables[0].DisplayName, false,false,false,false,false,false,false);
                                jobMilestone.JobId = job.VariableOwnerId;
                                jobMilestone.Name = milestone.Identity.Name;
                                jobMilestone.ProcessIdentity = job.ProcessIdentity;
                                job.JobMilestones.Add(jobMilestone);
                                // Unlike fixed-duration milestones, dynamic targets are recorded
                                // by date, so relative milestones can build on them directly.
                                milestonesWithDate[milestone.Identity.Name] = jobMilestone.TargetFinishTime;
                            }
                        }
                    }
                    else
                    {
                        // The relative milestone is stored under its own name as a Milestone whose
                        // Identity and RelativeToMilestone name the milestone it depends on and
                        // whose TargetDuration is the relative offset; ProcessMilestones reads the
                        // entries in this form.
                        Milestone tempMilestone = new Milestone();
                        tempMilestone.Identity = milestone.RelativeToMilestone.Identity;
                        tempMilestone.TargetDuration = milestone.RelativeDuration;
                        tempMilestone.RelativeToMilestone = milestone.RelativeToMilestone;
                        relativeMilestones[milestone.Identity.Name] = tempMilestone;
                    }
                }

                if (relativeMilestones != null)
                {
                    // The relative pass shares milestonesWithDate and milestonesWithTime with the
                    // absolute pass and appends its results to job.JobMilestones.
                    this.ProcessMilestones(job, relativeMilestones, milestonesWithDate, milestonesWithTime, job.JobMilestones, businessCalendar);
                }
            }
        }
        //added as the milestones with the relative dates has to be set after all the absolute milestones are calculated
        //somtimes the relative dates with respect to absolute milestones is specified in the API, where the milestone
        //with the absolute dates are defined later
        //Method to clean the list of relative milestones
        private void ProcessMilestones(DalsaTix.Core.Model.Jobs.Job job, System.Collections.Hashtable relativeMilestones, System.Collections.Hashtable milestonesWithDate, Hashtable milestonesWithTime, DalsaTix.Core.Model.Jobs.JobMilestoneCollection jobMilestoneList, BusinessCalendar businessCalendar)
        {
            // cleanList becomes the processing order, in which each relative milestone comes after
            // every relative milestone it depends on, directly or through a chain.
            ArrayList cleanList = new ArrayList();
            foreach (DictionaryEntry de in relativeMilestones)
            {
                DalsaTix.Core.Model.Milestones.MilestoneSummary tempRelMilestoneSummary = ((DalsaTix.Core.Model.Milestones.Milestone)relativeMilestones[de.Key]).RelativeToMilestone;
                ArrayList cleanListA = new ArrayList();
                // Walks up the chain while the milestone pointed to is itself relative, inserting
                // each one at the front of cleanListA so the furthest ancestor ends up first.
                // Example: C relative to B, B relative to A, and A relative to an absolute X
                // yields A, B and then C.
                while (relativeMilestones.ContainsKey(tempRelMilestoneSummary.Identity.Name))
                {
                    // Names already queued, in this chain or an earlier one, are skipped so each
                    // milestone appears once.
                    if ((!cleanList.Contains(tempRelMilestoneSummary.Identity.Name) && !cleanListA.Contains(tempRelMilestoneSummary.Identity.Name)))
                    {
                        cleanListA.Insert(0, tempRelMilestoneSummary.Identity.Name);
                    }
                    tempRelMilestoneSummary = ((DalsaTix.Core.Model.Milestones.Milestone)relativeMilestones[tempRelMilestoneSummary.Identity.Name]).RelativeToMilestone;
                }
                cleanList.AddRange(cleanListA);
                if (!cleanList.Contains(de.Key))
                {
                    cleanList.Add(de.Key);
                }
            }

            // Milestones are resolved in cleanList order, and each result goes into
            // milestonesWithDate at the end of the loop, so later milestones find their reference
            // already dated.
            foreach (string strtemp in cleanList)
            {
                DalsaTix.Core.Model.Milestones.MilestoneCollection relativeMilestoneInfo = new DalsaTix.Core.Model.Milestones.MilestoneCollection();

                DalsaTix.Core.Model.Milestones.MilestoneIdentity relativeMilestoneIdentity = new DalsaTix.Core.Model.Milestones.MilestoneIdentity();
                relativeMilestoneIdentity.Name = strtemp;

                DalsaTix.Core.Model.Milestones.Milestone relativeMilestone = (DalsaTix.Core.Model.Milestones.Milestone)relativeMilestones[strtemp];

                TimeSpan relDateTimeSpan = new TimeSpan();
                TimeSpan relTime = new TimeSpan();
                DateTime? relDateTime = null;
                bool dateType = false;

                // relativeMilestoneInfo gathers the offsets to apply: this milestone's own first,
                // then any links added by the chain walk.
                relativeMilestoneInfo.Add(relativeMilestone);

                DalsaTix.Core.Model.Jobs.JobMilestone jobmil = null;

                // Here relativeMilestone.Identity is the referenced milestone, as set when the
                // table was built, so the lookups below use the reference's name.
                if (relativeMilestone.RelativeToMilestone.Scope == (short)MilestoneScope.Job)
                {
                    // A reference with a known date gives the base date and switches to date mode.
                    if (milestonesWithDate.ContainsKey(relativeMilestone.Identity.Name))
                    {
                        relDateTime = (DateTime)milestonesWithDate[relativeMilestone.Identity.Name];
                        dateType = true;
                    }
                    else
                    {
                        // Otherwise the chain is followed; if it meets a case-scope reference, the
                        // base date comes from that case milestone.
                        this.ProcessRelativeMilestoneInfo(relativeMilestones, relativeMilestone, job, jobMilestoneList, relativeMilestoneInfo, ref dateType, ref relDateTime);


                        if (!milestonesWithTime.Contains(relativeMilestone.Identity.Name))
                        {
                            if (milestonesWithDate.Contains(relativeMilestone.Identity.Name))
                            {
                                relDateTime = (DateTime)milestonesWithDate[relativeMilestone.Identity.Name];
                                dateType = true;
                            }
                        }
                        else
                        {
                            // A fixed-duration absolute reference gives an offset from the job
                            // start; for example a reference at 2 hours puts 2 hours into
                            // relDateTimeSpan. In calendar mode that offset is turned into a date
                            // at once by counting working time from the start, and date mode is
                            // set; in clock mode the span is kept and added to the start later.
                            TimeSpan milestoneDuration = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds((Duration)milestonesWithTime[relativeMilestone.Identity.Name]));
                            relDateTimeSpan = relDateTimeSpan + milestoneDuration;
                            if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == true)
                            {
                                dateType = true;
                                DateTime jobStartTime = job.StartTime;
                                if (relDateTimeSpan.TotalSeconds < 0)
                                {
                                    relDateTimeSpan = relDateTimeSpan.Negate();
                                    relDateTime = businessCalendar.GetPastDateUsingWorkingTime(jobStartTime, relDateTimeSpan.Days,
                                        relDateTimeSpan.Hours, relDateTimeSpan.Minutes, relDateTimeSpan.Seconds);
                                }
                                else
                                {
                                    relDateTime = businessCalendar.GetFutureDateUsingWorkingTime(jobStartTime, relDateTimeSpan.Days,
                                        relDateTimeSpan.Hours, relDateTimeSpan.Minutes, relDateTimeSpan.Seconds);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Case-scope references are resolved through the case's stored or in-memory
                    // milestones and always yield date mode.
                    relDateTime = this.SetCaseMilestoneTargetDate(relativeMilestone, job, jobMilestoneList, ref dateType);
                }

                // Arguments bind by position, so the caller's relTime fills the parameter named
                // relDateTimeSpan, and the caller's relDateTimeSpan fills relTime. Offsets applied
                // in date mode without the calendar therefore collect in relTime here, and offsets
                // in span mode collect in relDateTimeSpan.
                this.ProcessMilestoneInfo( relativeMilestoneInfo, dateType, businessCalendar, ref relTime, ref relDateTimeSpan, ref relDateTime);

                // In span mode the total offset is applied to the job start. Worked example in
                // clock mode: a reference at 2 hours from a 09:00 start plus a 30-minute relative
                // offset gives 2h30 and a target of 11:30.
                if (!dateType)
                {
                    DateTime jobStartTime = job.StartTime;
                    if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == true)
                    {
                        // Negative totals are flipped and counted backwards, because the calendar
                        // calls take non-negative parts.
                        if (relDateTimeSpan.TotalSeconds < 0)
                        {
                            relDateTimeSpan = relDateTimeSpan.Negate();
                            relDateTime = businessCalendar.GetPastDateUsingWorkingTime(jobStartTime, relDateTimeSpan.Days,
                                relDateTimeSpan.Hours, relDateTimeSpan.Minutes, relDateTimeSpan.Seconds);
                        }
                        else
                        {
                            relDateTime = businessCalendar.GetFutureDateUsingWorkingTime(jobStartTime, relDateTimeSpan.Days,
                                relDateTimeSpan.Hours, relDateTimeSpan.Minutes, relDateTimeSpan.Seconds);
                        }
                    }
                    else
                    {
                        jobStartTime = jobStartTime.Add(relDateTimeSpan);
                        relDateTime = jobStartTime;
                    }
                }
                else
                {
                    // changed for business calendar
                    if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == true)
                    {
                        // nothing as already done in the zone of dates & timespans
                    }
                    else
                    {
                        // In date mode with clock time, the target is the base date plus the
                        // summed offsets in relTime; a null base date gives a null target.
                        relDateTime = relDateTime + relTime;
                    }
                }
                // The result is appended to the job's milestones and recorded in
                // milestonesWithDate, so later milestones in cleanList can point to it.
                jobmil = new JobMilestone(job.JobIdentity, relativeMilestoneIdentity);
                jobmil.TargetFinishTime = relDateTime;
                jobmil.JobId = job.VariableOwnerId;
                jobmil.ProcessIdentity = job.ProcessIdentity;
                jobMilestoneList.Add(jobmil);
                milestonesWithDate[relativeMilestoneIdentity.Name] = relDateTime;
            }
        }



        private DateTime? SetCaseMilestoneTargetDate(DalsaTix.Core.Model.Milestones.Milestone relativeMilestone, DalsaTix.Core.Model.Jobs.Job job, DalsaTix.Core.Model.Jobs.JobMilestoneCollection jobMilestoneList, ref bool dateType)
        {
            // Builds a summary that names the referenced milestone and an identity holding the
            // job's case id, and sets date mode before the lookup; GetJobMilestoneTarget throws if
            // no target is found.
            MilestoneSummary milestoneSummary = new MilestoneSummary();
            milestoneSummary.Identity.Name = relativeMilestone.Identity.Name;
            dateType = true;
            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = job.AssociatedCaseJob.CaseId;

            return this.GetJobMilestoneTarget(job, jobIdentity, milestoneSummary, jobMilestoneList);
        }

        private void ProcessRelativeMilestoneInfo(System.Collections.Hashtable relativeMilestones, Milestone relativeMilestone, 
            DalsaTix.Core.Model.Jobs.Job job, DalsaTix.Core.Model.Jobs.JobMilestoneCollection jobMilestoneList, 
            DalsaTix.Core.Model.Milestones.MilestoneCollection relativeMilestoneInfo, ref bool dateType, ref DateTime? relDateTime)
        {
            // Follows the chain while the current reference is itself relative, adding each link's
            // offset to relativeMilestoneInfo. The reassignment inside the loop changes only this
            // method's copy, so the caller's relativeMilestone still names the first reference.
            while (relativeMilestones.ContainsKey(relativeMilestone.Identity.Name))
            {
                DalsaTix.Core.Model.Milestones.Milestone milestone = (DalsaTix.Core.Model.Milestones.Milestone)relativeMilestones[relativeMilestone.Identity.Name];
                relativeMilestoneInfo.Add(milestone);
                relativeMilestone = milestone;
                // A case-scope link ends the walk, and its case milestone target becomes the base
                // date.
                if (relativeMilestone.RelativeToMilestone.Scope == (short)MilestoneScope.Case)
                {
                    relDateTime = this.SetCaseMilestoneTargetDate(relativeMilestone, job, jobMilestoneList, ref dateType);                                            
                    break;
                }
            }
        }

        private void ProcessMilestoneInfo(
            DalsaTix.Core.Model.Milestones.MilestoneCollection relativeMilestoneInfo, 
            bool dateType, DalsaTix.Core.Model.BusinessCalendars.BusinessCalendar businessCalendar, 
            ref TimeSpan relDateTimeSpan, ref TimeSpan relTime, ref DateTime? relDateTime)
        {
            // Each offset is applied as an absolute amount that is added or subtracted by sign;
            // zero counts as not positive and goes to the subtract branch.
            foreach (Milestone tempMilestone in relativeMilestoneInfo)
            {
                // The size comes from Math.Abs of the plain conversion, and the direction from the
                // conversion that takes the Negative flag into account.
                TimeSpan milestoneDuration = new TimeSpan(0, 0, 0, Math.Abs(Duration.ConvertIntoSeconds(tempMilestone.TargetDuration)));
                if (Duration.ConvertIntoSeconds(tempMilestone.TargetDuration, tempMilestone.TargetDuration.Negative) > 0)
                {
                    // Span mode collects offsets in relTime, which carries them back into the
                    // caller's relDateTimeSpan.
                    if (!dateType)
                    {
                        relTime = relTime.Add(milestoneDuration);
                    }
                    else
                    {
                        // Date mode without the calendar sums offsets into relDateTimeSpan; with
                        // the calendar each offset moves relDateTime in working time at once, one
                        // after another, and relDateTime must have a value or .Value throws.
                        if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == false)
                        {
                            relDateTimeSpan = relDateTimeSpan.Add(milestoneDuration);
                        }
                        else
                        {
                            relDateTime = businessCalendar.GetFutureDateUsingWorkingTime(relDateTime.Value, milestoneDuration.Days,
                                milestoneDuration.Hours, milestoneDuration.Minutes, milestoneDuration.Seconds);
                        }
                    }
                }
                else
                {
                    if (!dateType)
                    {
                        relTime = relTime.Subtract(milestoneDuration);
                    }
                    else
                    {
                        if (DalsaTix.Core.Model.GlobalSettings.UseBusinessCalendar == false)
                        {
                            relDateTimeSpan = relDateTimeSpan.Subtract(milestoneDuration);
                        }
                        else
                        {
                            relDateTime = businessCalendar.GetPastDateUsingWorkingTime(relDateTime.Value, milestoneDuration.Days,
                                milestoneDuration.Hours, milestoneDuration.Minutes, milestoneDuration.Seconds);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used to initialize the flow table to be used for calculating milestone target date with all existing milestones.
        /// </summary>
        /// <param name="existingMilestones">Existing milestones.</param>
        private void PopulateMilestonesWithDate(DalsaTix.Core.Model.Jobs.JobMilestoneCollection existingMilestones, ref Hashtable milestonesWithDate)
        {
            // A later entry with the same name overwrites an earlier one, and a null target time
            // is stored as a null value under its name.
            foreach (JobMilestone milestone in existingMilestones)
            {
                milestonesWithDate[milestone.Name] = milestone.TargetFinishTime;
            }
        }

        /// <summary>
        /// Looks up a milestone target for the job or, for case-scope milestones, for its case:
        /// first among stored milestones, then by name in the given list, and otherwise it throws a
        /// user exception.
        /// </summary>
        public DateTime GetJobMilestoneTarget(Job job, JobIdentity jobIdentity, DalsaTix.Core.Model.Milestones.MilestoneSummary milestoneSummary, JobMilestoneCollection milestones)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("milestoneSummary", milestoneSummary);

            JobReader jobReader = new JobReader();
            JobWriter jobWriter = new JobWriter();
            // updated to support getting the case identifier for subjobs
            if (((milestoneSummary.Scope == (short)MilestoneScope.Case) && (String.IsNullOrEmpty(job.AssociatedCaseJob.CaseId))) ||
                ((milestoneSummary.Scope == (short)MilestoneScope.Case) && (!String.IsNullOrEmpty(job.AssociatedCaseJob.CaseId)) && (job.AssociatedCaseJob.CaseId == job.Id)))
            {
                // A case-scope lookup for a job with no associated case id, or for a job that is
                // itself the case, takes the case id from JobReader.
                CaseIdentity caseId = jobReader.GetCaseIdForJob(jobIdentity);
                jobIdentity.Id = caseId.CaseId;
            }
            else if ((milestoneSummary.Scope == (short)MilestoneScope.Case) && (!String.IsNullOrEmpty(job.AssociatedCaseJob.CaseId)))
            {
                // Otherwise a case-scope lookup uses the job's associated case id, while job-scope
                // lookups keep the identity as given.
                jobIdentity.Id = job.AssociatedCaseJob.CaseId;
            }
            // A stored milestone takes precedence over the in-memory list, and its
            // TargetFinishTime must have a value.
            JobMilestone jobMilestone = jobWriter.GetJobMilestone(jobIdentity, milestoneSummary.Identity);
            if (jobMilestone != null) return jobMilestone.TargetFinishTime.Value;

            // Falls back to the first in-memory milestone with a matching name.
            if (milestones != null)
            {
                foreach (JobMilestone milestone in milestones)
                {
                    if (milestone.Name == milestoneSummary.Identity.Name)
                    {
                        return milestone.TargetFinishTime.Value;
                    }
                }
            }

            // Reached when neither source holds the milestone.
            throw ExceptionHandler.CreateUserException((ErrorCode)(-2147199811), null);
        }
    }
}
