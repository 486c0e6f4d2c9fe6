/*
 * Gives a report being imported a default category: when the report has no category identity at
 * all, a new identity with a fixed id is attached to it. The report is changed in place through
 * its reference.
 */
using DalsaTix.Common;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Server;
using DalsaTix.Core.WorkQueue;
using System;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// Holds no state, so Import can be called on any instance.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Update the report
        /// </summary>
        /// <param name="report"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void Import(ref DalsaTix.Core.Model.Server.Report report)
        {
            ArgumentValidator.ValidateForNotNull("report", report);
            // The outer test accepts a missing identity or an empty id, but the inner test narrows
            // it so that only a missing identity is replaced.
            if (report.CategoryIdentity == null || string.IsNullOrEmpty(report.CategoryIdentity.Id))
            {

                if (report.CategoryIdentity == null)
                {
                    report.CategoryIdentity = new CategoryIdentity();
                    // The same fixed id is set on every report that arrives without a category.
                    report.CategoryIdentity.Id = "201F370CA5164F76ADDD8EEEFF666AF7";

                }
            }
        }
    }
}
