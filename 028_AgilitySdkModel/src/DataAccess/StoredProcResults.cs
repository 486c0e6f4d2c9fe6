/*
 * Moves a stored procedure's result set and its output parameter values between the SDK contract
 * and the core model. ConvertToCoreModel builds a core object that shares the same DataSet and
 * appends each converted output parameter to it. ConvertFromCoreModel does the reverse and
 * rebuilds the SDK parameter collection through that collection's own conversion. Both directions
 * skip the parameter step when the source collection is null.
 */
namespace Agility.Sdk.Model.DataAccess
{
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// DO represents the contents and output parameters of the data access services stored procedure
    /// </summary>
    [DataContract(Name = "StoredProcResults", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
    public class StoredProcResults : ICoreModelConvertible<DalsaTix.Core.Model.DAS.StoredProcResults>
    {
        /// <summary>
        /// Gets or sets stored procedure returned results
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Private class")]
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "ResultSet is a valid identifier")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Resultset", Justification = "ResultSet is a valid identifier")]
        [DataMember(Name = "Resultset", Order = 1, IsRequired = false)]
        public DataSet Resultset;

        /// <summary>
        /// Gets or sets parameter info
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Private class")]
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Not Required")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param", Justification = "Not Required")]
        [DataMember(Name = "OutParamInfo", Order = 2, IsRequired = false)]
        public DASParamValueCollection OutParamInfo;

        /// <summary>
        /// Convert to core model object method
        /// </summary>
        /// <returns>Returns Core model object.</returns>
        public DalsaTix.Core.Model.DAS.StoredProcResults ConvertToCoreModel()
        {
            // DataSet is a reference type and is assigned, not copied, so both objects point to
            // one DataSet and a change made through either shows in both.
            DalsaTix.Core.Model.DAS.StoredProcResults coreModelObject = new DalsaTix.Core.Model.DAS.StoredProcResults()
            {
                Resultset = this.Resultset
            };

            // With a null OutParamInfo no parameters are added, and the core object is returned
            // with only Resultset set here.
            if (this.OutParamInfo != null)
            {
                // The collection converts each element, and the results are appended one by one,
                // in collection order, to the core object's existing outParamInfo.
                foreach (DalsaTix.Core.Model.DAS.DASParamValue paramValue in this.OutParamInfo.ConvertToCoreModel())
                {
                    coreModelObject.outParamInfo.Add(paramValue);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// Convert from core model object method
        /// </summary>
        /// <param name="coreModelObject">core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DAS.StoredProcResults coreModelObject)
        {
            // The argument is checked before any field is read or assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Resultset = coreModelObject.Resultset;
            // When the core object has no parameters, OutParamInfo is left as it was rather than
            // cleared, so a reused instance can keep parameters from an earlier conversion.
            if (coreModelObject.outParamInfo != null)
            {
                // A new collection is built on each call, so earlier parameters are replaced, not
                // merged.
                this.OutParamInfo = new DASParamValueCollection();
                this.OutParamInfo.ConvertFromCoreModel(coreModelObject.outParamInfo);
            }
        }
    }
}
