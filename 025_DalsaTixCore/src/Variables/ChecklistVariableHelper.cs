/*
 * Converts checklist XML into a runtime Checklist model and back again. The string constructor
 * reads the checklist display text, the CheckListItems and ReviewItems lists with their template
 * columns, and the state into one Checklist held in a private field. The get and set methods then
 * read or replace parts of that model. GetVariableAsXml builds an XML string from the model,
 * writing elements in the same order the constructor reads them: DisplayText, CheckListItems,
 * ReviewItems, State. Item lists pass in and out as per-item copies, so callers get and give new
 * ChecklistItem objects rather than the ones held here.
 */
namespace DalsaTix.Core.Variables
{
    using DalsaTix.Core.Model.Checklists.RuntimeChecklists;
    using DalsaTix.Common.Xml;
    using DalsaTix.Integration.Common.Xml;
    using System;
    using System.Globalization;
    using System.Security;
    using System.Text;
    using System.Xml;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Every method below works on the single checkList field.
    /// </summary>
    public class ChecklistVariableHelper
    {
        /// <summary>
        /// Checklist
        /// <DisplayText>Steps to Resubmit Form:</DisplayText>
        ///  <CheckListItems>
        ///    <CheckListItem>
        ///      <Name>Resubmit_1</Name>
        ///      <DisplayText>Resubmit 1</DisplayText>
        ///      <Comments></Comments>
        ///      <TemplateColumns>
        ///        <TemplateColumn>
        ///          <DisplayText>Done</DisplayText>
        ///          <Status>1</Status>
        ///        </TemplateColumn>
        ///      </TemplateColumns>
        ///    </CheckListItem>
        ///  </CheckListItems>
        ///  <ReviewItems>
        ///    <CheckListItem>
        ///      <Name>Review_1</Name>
        ///      <DisplayText>Review 1</DisplayText>
        ///      <Comments></Comments>
        ///      <TemplateColumns>
        ///        <TemplateColumn>
        ///          <DisplayText>Done</DisplayText>
        ///          <Status>1</Status>
        ///        </TemplateColumn>
        ///      </TemplateColumns>
        ///    </CheckListItem>
        ///  </ReviewItems>
        ///  <State>ReadWrite</State>
        ///</Checklist> 
      /// </summary>
        private Checklist checkList;
        /// <summary>
        /// Leaves checkList unassigned, while every method below reads through it; only the string
        /// constructor creates the Checklist.
        /// </summary>
        public ChecklistVariableHelper()
        {
        }
        /// <summary>
        /// Parses checklistXml, whose root must be Checklist because every query starts from that
        /// element. Optional parts (the checklist DisplayText, Comments and State) are checked for
        /// null before use. Each item's Name and DisplayText and each column's DisplayText and
        /// Status are read directly, so if any of them is missing, reading InnerText on the null
        /// node throws and parsing stops.
        /// </summary>
        public ChecklistVariableHelper(string checklistXml)
        {
            this.checkList = new Checklist();
            XmlDocument checklistXmlDoc = XmlHelper.GetXmlDocument(checklistXml, null);
            // The // axis matches any descendant, so this takes the first DisplayText under
            // Checklist in document order. The checklist-level element must come before the items
            // for it to be the one chosen, as it does in the sample XML on the field.
            XmlNode displayTextNode = checklistXmlDoc.SelectSingleNode("Checklist//DisplayText");
            if (displayTextNode != null)
            {
                this.checkList.DisplayText = displayTextNode.InnerText;
            }
            // Only CheckListItem elements under CheckListItems match here; those under ReviewItems
            // are picked up by the separate query further down.
            XmlNodeList checklistNodeList = checklistXmlDoc.SelectNodes("Checklist//CheckListItems//CheckListItem");
            if (checklistNodeList != null)
            {
                ChecklistItemCollection chkLstItems = new ChecklistItemCollection();
                foreach (XmlNode cliNode in checklistNodeList)
                {
                    ChecklistItem chkListItem = new ChecklistItem();
                    chkListItem.Name = cliNode.SelectSingleNode("Name").InnerText;
                    chkListItem.DisplayText = cliNode.SelectSingleNode("DisplayText").InnerText;
                      
                    // Comments is optional; when the element is absent the item's Comments keeps
                    // whatever value a new ChecklistItem starts with.
                    if (cliNode.SelectSingleNode("Comments")!= null)
                    {
                        chkListItem.Comments = cliNode.SelectSingleNode("Comments").InnerText;
                    }

                    // The query is relative to the current item node, so each item gets only its
                    // own columns.
                    XmlNodeList templateColumnNodes = cliNode.SelectNodes("TemplateColumns//TemplateColumn");
                    if (templateColumnNodes != null)
                    {
                        TemplateColumnCollection templateColumns = new TemplateColumnCollection();
                        foreach (XmlNode tclNode in templateColumnNodes)
                        {
                            TemplateColumn templateColumn = new TemplateColumn();
                            templateColumn.DisplayText = tclNode.SelectSingleNode("DisplayText").InnerText;
                            // Status is parsed as a 16-bit integer, then any nonzero value becomes
                            // true: "1" gives true, "0" gives false, and "2" also gives true,
                            // which GetVariableAsXml writes back as 1. Non-numeric text makes
                            // Convert.ToInt16 throw a FormatException.
                            templateColumn.Status = Convert.ToBoolean(Convert.ToInt16(tclNode.SelectSingleNode("Status").InnerText, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            templateColumns.Add(templateColumn);
                        }
                        chkListItem.TemplateColumns = templateColumns;
                    }
                    chkLstItems.Add(chkListItem);
                }
                this.checkList.ChecklistItems = chkLstItems;
            }
            // Review items go through the same steps as the item loop above, with the result
            // stored in ReviewItems instead of ChecklistItems.
            XmlNodeList reviewNodeList = checklistXmlDoc.SelectNodes("Checklist//ReviewItems//CheckListItem");
            if (reviewNodeList != null)
            {
                ChecklistItemCollection reviewLstItems = new ChecklistItemCollection();
                foreach (XmlNode cliNode in reviewNodeList)
                {
                    ChecklistItem chkListItem = new ChecklistItem();
                    chkListItem.Name = cliNode.SelectSingleNode("Name").InnerText;
                    chkListItem.DisplayText = cliNode.SelectSingleNode("DisplayText").InnerText;
                      
                    if (cliNode.SelectSingleNode("Comments") != null)
                    {
                        chkListItem.Comments = cliNode.SelectSingleNode("Comments").InnerText;
                    }

                    XmlNodeList templateColumnNodes = cliNode.SelectNodes("TemplateColumns//TemplateColumn");
                    if (templateColumnNodes != null)
                    {
                        TemplateColumnCollection templateColumns = new TemplateColumnCollection();
                        foreach (XmlNode tclNode in templateColumnNodes)
                        {
                            TemplateColumn templateColumn = new TemplateColumn();
                            templateColumn.DisplayText = tclNode.SelectSingleNode("DisplayText").InnerText;
                            templateColumn.Status = Convert.ToBoolean(Convert.ToInt16(tclNode.SelectSingleNode("Status").InnerText, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            templateColumns.Add(templateColumn);
                        }
                        chkListItem.TemplateColumns = templateColumns;
                    }
                    reviewLstItems.Add(chkListItem);
                }
                this.checkList.ReviewItems = reviewLstItems;
            }
            // State is kept as raw text, with no check against the ChecklistState names.
            XmlNode stateNode = checklistXmlDoc.SelectSingleNode("Checklist//State");
            if (stateNode != null)
            {
                this.checkList.State = stateNode.InnerText;
            }
        }

        /// <summary>
        /// Returns the state text as parsed or as last passed to SetState.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is valid")]
        public string GetState()
        {
            return this.checkList.State;
        }

        /// <summary>
        /// Replaces the state text, which GetVariableAsXml then writes out as given.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "State", Justification = "This is valid")]
        public void SetState(string state)
        {
            this.checkList.State = state;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is valid")]
        public string GetDisplayText()
        {
            return this.checkList.DisplayText;
        }

        /// <summary>
        /// Rebuilds the XML in four pieces, each in its own StringBuilder, then joins them inside a
        /// Checklist root. Markup characters in names and display texts are escaped with
        /// SecurityElement.Escape, so a display text "A &amp; B" is written as "A &amp;amp; B" and
        /// the constructor reads it back as "A &amp; B".
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is valid")]
        public string GetVariableAsXml()
        {
            StringBuilder displayTextSB = new StringBuilder();
            displayTextSB.Append("<DisplayText>");
            displayTextSB.Append(SecurityElement.Escape(this.checkList.DisplayText.ToString()));
            displayTextSB.Append("</DisplayText>");


            StringBuilder checklistItemsSB = new StringBuilder();
            checklistItemsSB.Append("<CheckListItems>");
            // Unlike ReviewItems below, this loop has no null check, so ChecklistItems must hold a
            // collection, even an empty one.
            foreach (ChecklistItem clItem in this.checkList.ChecklistItems)
            {
                checklistItemsSB.Append("<CheckListItem>");
                // Name and display text are escaped, so markup characters such as "<" or "&"
                // are written as entities.
                checklistItemsSB.Append("<Name>" + SecurityElement.Escape(clItem.Name) + "</Name>");
                checklistItemsSB.Append("<DisplayText>" + SecurityElement.Escape(clItem.DisplayText) + "</DisplayText>");
                if (!string.IsNullOrEmpty(clItem.Comments))
                {
                    // Comments go through FormatSpecialCharacters. Empty or null comments
                    // produce no Comments element, and the reader accepts that because the element
                    // is optional.
                    checklistItemsSB.Append("<Comments>" + XmlConverter.FormatSpecialCharacters(clItem.Comments) + "</Comments>");
                }
                // TemplateColumns is written even when the item has no columns, giving an empty
                // element that the constructor reads back as an item with no columns.
                checklistItemsSB.Append("<TemplateColumns>");
                if (clItem.TemplateColumns != null)
                {
                    foreach (TemplateColumn templateColumn in clItem.TemplateColumns)
                    {
                        checklistItemsSB.Append("<TemplateColumn>");
                        checklistItemsSB.Append("<DisplayText>" + SecurityElement.Escape(templateColumn.DisplayText) + "</DisplayText>");
                        // Convert.ToInt16 on a bool gives 1 for true and 0 for false, the numeric
                        // form the constructor parses.
                        checklistItemsSB.Append("<Status>" + Convert.ToInt16(templateColumn.Status).ToString() + "</Status>");
                        checklistItemsSB.Append("</TemplateColumn>");
                    }
                }
                checklistItemsSB.Append("</TemplateColumns>");
                checklistItemsSB.Append("</CheckListItem>");
            }
            checklistItemsSB.Append("</CheckListItems>");

            StringBuilder reviewItemsSB = new StringBuilder();
            // ReviewItems is optional: a null collection writes no ReviewItems element at all,
            // whereas CheckListItems is always written.
            if (this.checkList.ReviewItems != null)
            {
                reviewItemsSB.Append("<ReviewItems>");

                foreach (ChecklistItem clItem in this.checkList.ReviewItems)
                {
                    reviewItemsSB.Append("<CheckListItem>");
                    reviewItemsSB.Append("<Name>" + SecurityElement.Escape(clItem.Name) + "</Name>");
                    reviewItemsSB.Append("<DisplayText>" + SecurityElement.Escape(clItem.DisplayText) + "</DisplayText>");
                    if (!string.IsNullOrEmpty(clItem.Comments))
                    {
                        reviewItemsSB.Append("<Comments>" + XmlConverter.FormatSpecialCharacters(clItem.Comments) + "</Comments>");
                    }
                    reviewItemsSB.Append("<TemplateColumns>");
                    if (clItem.TemplateColumns != null)
                    {
                        foreach (TemplateColumn templateColumn in clItem.TemplateColumns)
                        {
                            reviewItemsSB.Append("<TemplateColumn>");
                            reviewItemsSB.Append("<DisplayText>" + SecurityElement.Escape(templateColumn.DisplayText) + "</DisplayText>");
                            reviewItemsSB.Append("<Status>" + Convert.ToInt16(templateColumn.Status).ToString() + "</Status>");
                            reviewItemsSB.Append("</TemplateColumn>");
                        }
                    }
                    reviewItemsSB.Append("</TemplateColumns>");
                    reviewItemsSB.Append("</CheckListItem>");
                }
                reviewItemsSB.Append("</ReviewItems>");
            }

            StringBuilder stateSB = new StringBuilder();
            stateSB.Append("<State>");
            stateSB.Append(this.checkList.State);
            stateSB.Append("</State>");


            // The pieces are joined in the order the constructor's queries expect, with
            // DisplayText first so that its descendant query finds the checklist-level text.
            StringBuilder checkListSB = new StringBuilder();
            checkListSB.Append("<Checklist>");
            checkListSB.Append(displayTextSB);
            checkListSB.Append(checklistItemsSB);
            checkListSB.Append(reviewItemsSB);
            checkListSB.Append(stateSB);
            checkListSB.Append("</Checklist>");

            return checkListSB.ToString();
        }

        /// <summary>
        /// Returns a new collection of new ChecklistItem objects, so adding, removing or
        /// reassigning items in the result leaves the held list unchanged. TemplateColumns is
        /// assigned as is rather than rebuilt column by column.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid")]
        internal ChecklistItemCollection GetCLItems()
        {
            ChecklistItemCollection chkLstItems = new ChecklistItemCollection();

            foreach (ChecklistItem chkLstItem in this.checkList.ChecklistItems)
            {
                ChecklistItem chkLstItemCopy = new ChecklistItem();
                chkLstItemCopy.Name = chkLstItem.Name;
                chkLstItemCopy.DisplayText = chkLstItem.DisplayText;
                // Comments is copied only when non-empty, so an empty string is not carried over
                // and the copy keeps the default of a new ChecklistItem.
                if (!string.IsNullOrEmpty(chkLstItem.Comments))
                {
                    chkLstItemCopy.Comments = chkLstItem.Comments;
                }
                chkLstItemCopy.TemplateColumns = chkLstItem.TemplateColumns;
                chkLstItems.Add(chkLstItemCopy);
            }

            return chkLstItems;
        }

        /// <summary>
        /// Replaces the checklist items with copies built the same way as in GetCLItems, so
        /// reassigning Name, DisplayText or Comments on the caller's items afterwards does not
        /// reach the held list.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid")]
        internal void SetCLItems(ChecklistItemCollection chkLstItems)
        {
            ChecklistItemCollection chkItems = new ChecklistItemCollection();
            foreach (ChecklistItem chkLstItem in chkLstItems)
            {
                ChecklistItem chkLstItemCopy = new ChecklistItem();
                chkLstItemCopy.Name = chkLstItem.Name;
                chkLstItemCopy.DisplayText = chkLstItem.DisplayText;
                if (!string.IsNullOrEmpty(chkLstItem.Comments))
                {
                    chkLstItemCopy.Comments = chkLstItem.Comments;
                }
                chkLstItemCopy.TemplateColumns = chkLstItem.TemplateColumns;
                chkItems.Add(chkLstItemCopy);
            }
            this.checkList.ChecklistItems = chkItems;
        }

        /// <summary>
        /// Applies the same per-item copy as GetCLItems to ReviewItems, so ReviewItems must hold a
        /// collection when this is called.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid")]
        internal ChecklistItemCollection GetReviewItems()
        {
            ChecklistItemCollection chkReviewItems = new ChecklistItemCollection();

            foreach (ChecklistItem chkLstItem in this.checkList.ReviewItems)
            {
                ChecklistItem chkLstItemCopy = new ChecklistItem();
                chkLstItemCopy.Name = chkLstItem.Name;
                chkLstItemCopy.DisplayText = chkLstItem.DisplayText;
                if (!string.IsNullOrEmpty(chkLstItem.Comments))
                {
                    chkLstItemCopy.Comments = chkLstItem.Comments;
                }
                chkLstItemCopy.TemplateColumns = chkLstItem.TemplateColumns;
                chkReviewItems.Add(chkLstItemCopy);
            }
            return chkReviewItems;
        }

        /// <summary>
        /// Replaces ReviewItems with copies. Unlike SetCLItems, Name is read through ToString, so
        /// each incoming item must have a non-null Name.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is valid")]
        internal void SetReviewItems(ChecklistItemCollection chkReviewItems)
        {
            ChecklistItemCollection chkItems = new ChecklistItemCollection();
            foreach (ChecklistItem chkLstItem in chkReviewItems)
            {
                ChecklistItem chkLstItemCopy = new ChecklistItem();
                chkLstItemCopy.Name = chkLstItem.Name.ToString();
                chkLstItemCopy.DisplayText = chkLstItem.DisplayText;
                if (!string.IsNullOrEmpty(chkLstItem.Comments))
                {
                    chkLstItemCopy.Comments = chkLstItem.Comments;
                }
                chkLstItemCopy.TemplateColumns = chkLstItem.TemplateColumns;
                chkItems.Add(chkLstItemCopy);
            }
            this.checkList.ReviewItems = chkItems;
        }

        /// <summary>
        /// Names four checklist states. The State text in the sample XML, ReadWrite, matches one of
        /// them, but nothing in this class converts between the enum and the stored string.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is valid")]
        public enum ChecklistState
        {
            Read,
            ReadWrite,
            ReadyForReview,
            Reviewed
        }
    }
}
