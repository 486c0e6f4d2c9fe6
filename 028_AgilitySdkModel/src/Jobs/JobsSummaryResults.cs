/*
 * Packages job summary query results, a list of JobsSummary2 rows plus a TotalCount, and converts
 * them to and from the core JobsSummaryResults. Both directions rebuild the list row by row,
 * copying the group-by, hidden group-by and aggregate values into new row objects. TotalCount is
 * copied on its own.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel.DataAnnotations;

namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobsSummaryResults : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobsSummaryResults>
    {
        public JobsSummaryResults()
        {
            // QueryResults starts as null. ConvertToCoreModel then skips the list and leaves the
            // core object's QueryResults as its constructor set it.
            QueryResults = null;
        }


        #region Serialized Properties
        [DataMember(Order = 1, IsRequired = false)]
        public JobsSummary2Collection QueryResults { get; set; }

        /// <summary>
        /// TotalCount is copied independently of the list, so it need not equal the number of rows.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false)]
        public int TotalCount { get; set; }
        #endregion

        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<JobsSummaryResults> members
        public DalsaTix.Core.Model.Jobs.JobsSummaryResults ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Jobs.JobsSummaryResults coreResults = new DalsaTix.Core.Model.Jobs.JobsSummaryResults();
            if (this.QueryResults != null)
            {
                coreResults.QueryResults = new DalsaTix.Core.Model.Jobs.JobsSummary2Collection();
                // For example, two SDK rows produce a new core collection with two new core rows
                // holding the same three values each.
                foreach (var item in this.QueryResults)
                {
                    DalsaTix.Core.Model.Jobs.JobsSummary2 coreObj = new DalsaTix.Core.Model.Jobs.JobsSummary2();
                    coreObj.AggregateValue = item.AggregateValue;
                    coreObj.GroupByHiddenValue = item.GroupByHiddenValue;
                    coreObj.GroupByValue = item.GroupByValue;
                    coreResults.QueryResults.Add(coreObj);
                }
            }
            coreResults.TotalCount = this.TotalCount;
            return coreResults;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobsSummaryResults coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core list leaves this.QueryResults as it was. A non-null list, even an empty
            // one, replaces it with a new collection.
            if (coreModelObject.QueryResults !=  null)
            {
                this.QueryResults = new JobsSummary2Collection();
                foreach (var item in coreModelObject.QueryResults)
                {
                    JobsSummary2 js2 = new JobsSummary2();
                    js2.AggregateValue = item.AggregateValue;
                    js2.GroupByHiddenValue = item.GroupByHiddenValue;
                    js2.GroupByValue = item.GroupByValue;
                    this.QueryResults.Add(js2);
                }
            }
            this.TotalCount = coreModelObject.TotalCount;
        }
        #endregion
    }
}
