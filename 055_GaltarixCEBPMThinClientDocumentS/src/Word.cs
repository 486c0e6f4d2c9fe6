/*
 * Describes a recognized word: its text, line, reading direction and layout box. It also reads
 * single word properties from a data-layer IWord, selected by field identifier. The constructor
 * that takes an IWord is internal, so WordUtil.CreateWord is the public way to build a Word from
 * one.
 */
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Word : Layout
    {
        [DataMember(Name = "text")]
        public string Text { get; set; }
        [DataMember(Name = "ln")]
        public int LineIndex { get; set; }
        [DataMember(Name = "rl")]
        public bool RightToLeft { get; set; }

        /// <summary>
        /// These three have no DataMember attribute, so data-contract serialization leaves them
        /// out.
        /// </summary>
        public int PageIndex { get; set; }
        public double Confidence { get; set; }
        public int IndexInTextLine { get; set; }

        /// <summary>
        /// Both indexes start at -1; Text stays null and PageIndex stays 0.
        /// </summary>
        public Word()
        {
            LineIndex = -1;
            IndexInTextLine = -1;
        }

        /// <summary>
        /// This constructor does not run the parameterless one, so IndexInTextLine and PageIndex
        /// stay 0, not -1.
        /// </summary>
        internal Word(IWord dlWord) : base(dlWord.Height, dlWord.Width, dlWord.Left, dlWord.Top)
        {
            Text = dlWord.Text;
            LineIndex = dlWord.LineIndex;
            RightToLeft = dlWord.RightToLeft;
            Confidence = dlWord.Confidence;
        }

        /// <summary>
        /// Matches fieldId against fixed identifiers with an exact, case-sensitive string
        /// comparison. A null or unknown id goes to the default branch, which returns false and
        /// leaves value and type null.
        /// </summary>
        public static bool GetSystemPropertyValue(IWord dlWord, string fieldId, out object value, out Type type)
        {
            value = null;
            type = null;
            bool success = true;
            switch (fieldId)
            {
                case "9335F2D66B904A7EB76F6689C33A2E2E":
                    value = dlWord.Text;
                    type = typeof(string);
                    break;
                case "02A189ABD8B049E98AEF10831EE32250":
                    value = dlWord.LineIndex;
                    type = typeof(int);
                    break;
                case "5BF3A58C953F47A481FD81BD3F2C1140":
                    value = dlWord.RightToLeft;
                    type = typeof(bool);
                    break;
                case "0D5434EA13E643D19E84881202A74271":
                    value = dlWord.Height;
                    type = typeof(int);
                    break;
                case "57491C9612194E639DBF85ECD794ECB2":
                    value = dlWord.Width;
                    type = typeof(int);
                    break;
                case "BC0BFE7CE83D448D86EF1EBB1308415E":
                    value = dlWord.Top;
                    type = typeof(int);
                    break;
                case "9B3664814F774B37A0E8BA94288EFF4C":
                    value = dlWord.Left;
                    type = typeof(int);
                    break;
                default:
                    success = false;
                    break;
            }
            return success;
        }
    }
}
