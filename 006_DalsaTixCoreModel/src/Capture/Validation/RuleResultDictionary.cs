using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using ProtoBuf;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// This dictionary maintains the collection of all Single Field and Multi Rule Result objects
    /// </summary>
    /// <remarks>For Single Field and Multi Rule Results, the key is generated externally and stored in the dictionary to improve the speed of subsequent add operations.</remarks>
    [Serializable]
    [ProtoContract]
    public class RuleResultDictionary :Dictionary<string, RuleResult>
    {
        /// <summary>
        /// Field key is row_column_fieldId_ruleType; for example row 2, column 3, field F1, type 1
        /// gives 2_3_F1_1.
        /// </summary>
        private const string FieldRuleResultKeyFormat = "{0}_{1}_{2}_{3}";
        /// <summary>
        /// Multi rule key is rowId_ruleId_ruleType; for example row 4, rule R9, type 2 gives
        /// 4_R9_2.
        /// </summary>
        private const string MultiRuleResultKeyFormat = "{0}_{1}_{2}"; 

        public RuleResultDictionary()
        {
        }

        /// <summary>
        /// Needed for binary deserialization of the Serializable dictionary.
        /// </summary>
        protected RuleResultDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public void Add(RuleResult ruleResult)
        {
            // Throws when a result with the same key exists; use AddOrUpdate to replace.
            Add(GetRuleResultKey(ruleResult), ruleResult);
        }

        public void AddOrUpdate(RuleResult ruleResult)
        {
            string key = GetRuleResultKey(ruleResult);
            if(ContainsKey(key))
            {
                this[key] = ruleResult;
            }
            else
            {
                Add(key, ruleResult);
            }
        }
        /// <summary>
        /// Removes by computed key, so any result with the same key is removed, not only this
        /// instance.
        /// </summary>
        public bool Remove(RuleResult ruleResult)
        {
            return Remove(GetRuleResultKey(ruleResult));
        }

        /// <summary>
        /// Returns null when no result exists for the field cell and rule type.
        /// </summary>
        public RuleResult GetFieldRuleResult(FieldValidationType ruleType, RuntimeFieldIdentity fieldIdentity)
        {
            RuleResult ruleResult;
            string key = GetFieldRuleResultKey(ruleType, fieldIdentity);
            TryGetValue(key, out ruleResult);    //we don't care about the result here, just get the result if the key exists
            return ruleResult;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public RuleResult GetMultiRuleResult(FieldValidationType ruleType, string multiRuleId, int columnMultiRuleRowId)
        {
            RuleResult ruleResult;
            string key = GetMultiRuleResultKey(ruleType, multiRuleId, columnMultiRuleRowId);
            TryGetValue(key, out ruleResult);   //we don't care about the result here, just get the result if the key exists
            return ruleResult;
        }

        private string GetFieldRuleResultKey(FieldValidationType ruleType, RuntimeFieldIdentity fieldIdentity)
        {
            return String.Format(CultureInfo.InvariantCulture, FieldRuleResultKeyFormat, fieldIdentity.TableRow, fieldIdentity.TableColumn, fieldIdentity.Id, (short)ruleType);
        }

        private string GetMultiRuleResultKey(FieldValidationType ruleType, string multiRuleId, int columnMultiRuleRowId)
        {
            return String.Format(CultureInfo.InvariantCulture, MultiRuleResultKeyFormat, columnMultiRuleRowId, multiRuleId, (short)ruleType);
        }

        private string GetRuleResultKey(RuleResult ruleResult)
        {
            // The default type and SingleField are keyed by field cell; every other type is keyed
            // by rule Id and validated row.
            if (ruleResult.RuleType != default(FieldValidationType) && ruleResult.RuleType != FieldValidationType.SingleField)
                return GetMultiRuleResultKey(ruleResult.RuleType, ruleResult.RuleId, ruleResult.ValidatedRowId);
            else
                return GetFieldRuleResultKey(ruleResult.RuleType, ruleResult.RuntimeFieldIdentity);
        }
    }
}
