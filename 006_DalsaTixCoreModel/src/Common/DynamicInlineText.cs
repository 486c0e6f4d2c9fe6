/*
 * Holds a format string and an ordered list of variable identities. It fills numbered placeholders
 * either with variable values or with bracketed rule input Ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Common
{
    [DataContract]
    public class DynamicInlineText
    {
        #region Constructor
        public DynamicInlineText()
        {
            this.Initialize();
        }
        #endregion Constructor

        #region Properties
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public VariableIdentityCollection VariablesInOrder { get; set; }
        #endregion //Properties

        #region Methods
     
   
        /// <summary>
        /// Placeholder {n} in the rule's script becomes the nth rule input's Id in brackets. For
        /// example, Script "Total {0}" with one input of Id "a1" gives "Total [a1]". A null rule
        /// gives an empty string, and a placeholder past the last input makes string.Format throw.
        /// </summary>
        public static string GetFormattedText(Rule rule)
        {
            if (rule != null)
            {
                string[] arr = rule.RuleInputs.Select(x => "[" + x.Id + "]").ToArray();
                return string.Format(CultureInfo.InvariantCulture, rule.Script, arr);
            }
            return string.Empty;
        }

        /// <summary>
        /// Placeholder {n} in Text takes the value of the nth variable in VariablesInOrder, using
        /// the first entry in variableValues whose VarId matches. A variable with no value gives an
        /// empty string, so Text "{0} of {1}" with only the first valued as 3 gives "3 of ".
        /// </summary>
        public string GetValue(VariableValueCollection variableValues)
        {
            List<string> varValues = new List<string>();
            foreach (VariableIdentity variable in this.VariablesInOrder)
            {
                VariableValue vv = variableValues.FirstOrDefault(x => x.VarId == variable.Id);
                varValues.Add(Convert.ToString(vv != null ? vv.Value : string.Empty, CultureInfo.InvariantCulture));
            }

            return string.Format(CultureInfo.InvariantCulture, this.Text, varValues.ToArray());
        }
        #endregion //Methods

        #region Private
       
        private void Initialize()
        {
            this.Text = string.Empty;       
            this.VariablesInOrder = new VariableIdentityCollection();
        }

        #endregion //Private

        #region Event Handlers

        /// <summary>
        /// DataContractSerializer skips the constructor, so this hook keeps Text and
        /// VariablesInOrder non-null when they are absent from the payload.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion //Event Handlers
    }
}
