/*
 * Combines a site summary and a form summary with two timestamps for a deployed form. Both
 * summaries are created empty at construction and again before deserialization, because the
 * serializer does not run the constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class RuntimeFormSummary
    {
        public RuntimeFormSummary()
        {
            Initialize();
        }

        [DataMember]
        public SiteSummary SiteSummary { get; set; }

        [DataMember]
        public FormSummary FormSummary { get; set; }

        [DataMember]
        public DateTime FormsModifiedDate { get; set; }

        /// <summary>
        /// When the session variables were last changed (deployed forms carry it to reload them).
        /// </summary>
        [DataMember]
        public DateTime SessionVariableLastModifiedDate { get; set; }

        /// <summary>
        /// The dates are not set here and stay DateTime.MinValue until assigned.
        /// </summary>
        private void Initialize()
        {
            FormSummary = new FormSummary();
            SiteSummary = new SiteSummary();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
