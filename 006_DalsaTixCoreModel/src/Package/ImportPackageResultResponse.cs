/*
 * Extends the import package result with the errors and warnings from importing test suites, sent
 * as one more data member.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;

namespace DalsaTix.Core.Model.Package
{
    [DataContract]
    public class ImportPackageResultResponse : ImportPackageResult
    {
        [DataMember]
        public TestSuiteImportErrorWarningCollection TestSuitesImportErrorsWarnings { get; set; }
    }
}
