/*
 * Declares the contract for storing business calendars per resource and calendar year as XML, and
 * for writing calendar differences to audit logs. Several members hand values back through ref
 * parameters instead of return values, as the CA1045 suppressions note. GetAsXmlFromDatabase
 * returns the XML, the overridden days and a last-modified date, all through ref.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;
using DalsaTix.Core.Model.BusinessCalendars;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
	Scope = "class", Justification = "No need to document the constants in XmlTags class")]
	[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
	public interface IBusinessCalendarRepository
	{
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        void UpdateDatabaseFromXml(string callerResourceID, string busCalResourceID, short calendarYear, bool overwrite, DateTime lastModifiedDate, string xml, ref DateTime newModifiedDate, XPathNavigator xmlElement, XPathNavigator xmlBusCalNode);

		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        void WriteToCalendarAuditLog(string callerResourceID, string businessCalendarResourceID, ref CalendarAuditCollection differences);

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        void WriteToWPAuditLog(string callerResourceID, ref CalendarAuditCollection differences);

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		void GetAsXmlFromDatabase(ref CalendarDateCollection overiddenDays, string busCalResourceId,
		                          short calendarYear, ref DateTime? lastModifiedDate, ref string xml);
	}
}
