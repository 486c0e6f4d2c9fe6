using System;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.BusinessCalendars;

namespace DalsaTix.Core.BusinessCalendars
{
	/// <summary>
	/// This class should contain access to write BusinessCalendar service methods.
	/// </summary>
	public class BusinessCalendarWriter
	{
		public string UpdateBusinessCalendarDataFromXml(short calendarYear, string xml)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);
			string result = string.Empty;

			//Don't want this wrapped in another transaction if one already exists
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				var businessCalendar               = new DalsaTix.Core.Model.BusinessCalendars.BusinessCalendar();
				string resourceId                  = "7DF43CCDF24611D2804B00104B71BD10";
				bool overwrite                     = true;
				// The current time is passed as the last-modified value, together with overwrite
				// set to true.
				DateTime lastModified              = DateTime.Now;
				DateTime newLastModifiedDate       = DateTime.Now;

				// The same fixed id is passed as both the caller id and the resource id.
				businessCalendar.UpdateDatabaseFromXml(resourceId, resourceId, calendarYear, overwrite, lastModified, xml, ref newLastModifiedDate);
				scope.Complete();
			}

			return result;
		}


		/// <summary>
		/// This updates all the Business Calendar related data and imports all years
		/// loaded from XML.
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public string ImportBusinessCalendarDataFromXml(string xml)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);
			string result = string.Empty;

			//Don't want this wrapped in another transaction if one already exists
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				// The nested Required scope joins this one. The commit happens only when this
				// outer scope completes too, so a failure anywhere rolls back the whole import.
				result = UpdateBusinessCalendarDataFromXml(-1, xml);
				scope.Complete();
			}

			return result;
		}

		/// <summary>
		/// Updates the Global Business Calendar data and the Business Calendar
		/// 
		/// There is a Business Calendar for a Resource as well as one for the Work Pattern
		/// 
		/// </summary>
		/// <param name="callerIdentity"></param>
		/// <param name="resourceIdentity"></param>
		/// <param name="calendarYear"></param>
		/// <param name="overwrite"></param>
		/// <param name="lastModifiedDate"></param>
		/// <param name="xml"></param>
		/// <returns></returns>
		public DateTime UpdateBusinessCalendarDataFromXmlForResource(ResourceIdentity callerIdentity,
																	 ResourceIdentity resourceIdentity,
																	 short calendarYear,
																	 bool overwrite,
																	 DateTime lastModifiedDate,
																	 string xml)
		{
			ArgumentValidator.ValidateForNotNull("callerIdentity", callerIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("callerIdentity id ", callerIdentity.Id);

			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id ", resourceIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);

			var newLastModifiedDate = DateTime.Now;
			//Don't want this wrapped in another transaction if one already exists
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				var cal1           = new Core.Model.BusinessCalendars.BusinessCalendar();
				var cal2           = new Core.Model.BusinessCalendars.BusinessCalendar();

				// cal1 holds the incoming XML and cal2 holds what is stored now. The comparison
				// must happen before the database update, or both sides would match and no audit
				// entries would be produced.
				cal1.SetFromXml(xml, true, calendarYear);
				string resourceXml = string.Empty;

				var bcReader       = new BusinessCalendarReader();
				// The stored data is read through the reader, whose Suppress scope runs outside
				// this transaction.
				resourceXml        = bcReader.GetBusinessCalendarDataAsXmlForResource(resourceIdentity, calendarYear);
				cal2.SetFromXml(resourceXml, true, calendarYear);

				CalendarAuditCollection auditCalendar = new CalendarAuditCollection();
				CalendarAuditCollection auditWorkPattern = new CalendarAuditCollection();
				// This fills the two audit collections passed by ref: one for calendar changes and
				// one for work-pattern changes.
				cal1.Compare(ref cal2, ref auditCalendar, ref auditWorkPattern);

				new Core.Model.BusinessCalendars.BusinessCalendar().UpdateDatabaseFromXml(callerIdentity.Id,
																					  resourceIdentity.Id,
																					  calendarYear,
																					  overwrite,
																					  lastModifiedDate,
																					  xml,
																					  ref newLastModifiedDate);

				// The audit logs are written in the same transaction as the update. A failure
				// while writing them rolls the update back too.
				cal1.WriteToCalendarAuditLog(callerIdentity.Id, resourceIdentity.Id, ref auditCalendar);
				cal1.WriteToWPAuditLog(callerIdentity.Id, ref auditWorkPattern);

				scope.Complete();
			}
			// Holds whatever UpdateDatabaseFromXml set through ref. If it sets nothing, this is
			// the time taken before the update.
			return newLastModifiedDate;
		}


		public void UpdateSharedProperties()
		{
			Core.Model.BusinessCalendars.BusinessCalendar businessCalendar = new Core.Model.BusinessCalendars.BusinessCalendar();
			// The database read happens before the scope opens, so it is not part of the
			// transaction below.
			businessCalendar.ReadFromDatabase();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				businessCalendar.SetSharedProperties();
				scope.Complete();
			}
		}


		public void UpdateSharedPropertiesFromXml(string xml)
		{
			ArgumentValidator.ValidateForNotNull("xml ", xml);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				Core.Model.BusinessCalendars.BusinessCalendar businessCalendar = new Core.Model.BusinessCalendars.BusinessCalendar();
				// The parsed XML is pushed straight into shared properties, with no database
				// write.
				businessCalendar.SetFromXml(xml, false, 1900);
				businessCalendar.SetSharedProperties();

				scope.Complete();
			}
		}
	}
}
