using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace DalsaTix.Common.Utilities.Upgrade
{
    public class DasConvertor
    {       
          public string CorrectDasQuery(string queryStatement)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("queryStatement", queryStatement);
            queryStatement = queryStatement.Replace("] (", "](");
            queryStatement = queryStatement.Replace("( (", "((");
            queryStatement = queryStatement.Replace(") )", "))");           
            queryStatement = queryStatement.Replace("] )", "])");

            //corrects Has Like query Statement
            MatchCollection matchwithLikePercent = Regex.Matches(queryStatement, "LIKE \\[\\@\\w+\\]\\%");
            // Each pattern is matched against the updated text. An already-quoted "LIKE '" no
            // longer matches, so no value is quoted twice.
            queryStatement = CorrectQueryHavingLikeStatement(matchwithLikePercent, queryStatement);

            //corrects like query statement
            MatchCollection matchwithPercentLikePercent = Regex.Matches(queryStatement, "LIKE \\%\\[\\@\\w+\\]\\%");
            // The %…% form is quoted before the leading-% form, because "LIKE %[@p]" also matches
            // the front of "LIKE %[@p]%" and would leave the trailing % outside the quotes.
            queryStatement = CorrectQueryHavingLikeStatement(matchwithPercentLikePercent, queryStatement);
            MatchCollection matchwithPercentLike = Regex.Matches(queryStatement, "LIKE \\%\\[\\@\\w+\\]");
            
            //corrects % Has Like query Statement
            queryStatement = CorrectQueryHavingLikeStatement(matchwithPercentLike, queryStatement);

            //Converting into Xml Object
            XmlData xml = new XmlData(queryStatement.Trim());
            XPathNavigator fieldsNode = xml.XmlDocument.CreateNavigator();
            xml.XmlNode = fieldsNode;            
            
            //Replacing Any Aggregate element that is present in querystatement
            //eg. [columnname](Min) in to [columnname]
            XPathNodeIterator childsIterator = xml.XmlNode.Select("datamanipulationstmt/fields/field");
            while (childsIterator.MoveNext())
            {
                // Every field is expected to have a name child.
                string fieldName = childsIterator.Current.SelectSingleNode("name").Value;
                // The match is case-sensitive, so only "(Min)" and "(Max)" exactly are removed.
                fieldName = fieldName.Replace("(Min)", string.Empty);
                fieldName = fieldName.Replace("(Max)", string.Empty);
                childsIterator.Current.SelectSingleNode("name").SetValue(fieldName);
            }

            queryStatement = xml.XmlNode.InnerXml.ToString();
            return queryStatement;
        }

        /// <summary>
        /// This methods find sub string with in the query which  has any expression starts with 'like' 
        /// and puts it within the quotes.
        /// eg. LIKE [@dateReceived]% would be converted into LIKE '[@dateReceived]%'
        /// </summary>
        /// <param name="matches">Collection That holds any expression starts with 'like'.</param>
        /// <param name="queryStatement">The query statement to correct.</param>
        /// <returns>It returns a string value after replacing regular expression starts with 'like' within the quotes.</returns>

        private static string CorrectQueryHavingLikeStatement(MatchCollection matches, string queryStatement)
        {
            int counter = 0;
            foreach (var item in matches)
            {
                foreach (Capture match in ((Match)item).Captures)
                {
                    int startOfIndex;
                    if (counter > 0)
                        startOfIndex = match.Index + 2 * counter;
                    else
                        startOfIndex = match.Index;
                    string correctedValue = match.Value;
                    // Index 5 falls just after "LIKE ", so "LIKE %[@p]%" becomes "LIKE '%[@p]%'".
                    correctedValue = correctedValue.Insert(5, "'");
                    correctedValue = correctedValue.Insert(correctedValue.Length, "'");
                    queryStatement = queryStatement.Remove(startOfIndex, match.Value.Length);
                    queryStatement = queryStatement.Insert(startOfIndex, correctedValue);
                    counter++;
                }
            }
            return queryStatement;
        }


    }
}
