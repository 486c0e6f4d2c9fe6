using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.BusinessCalendars
{
   /// <summary>
   /// Contains a single debit or credit against department, in minutes.
   /// </summary>
   [SuppressMessage(
      "Microsoft.StyleCop.CSharp.DocumentationRules",
      "SA1600:ElementsMustBeDocumented",
      Justification = "Do not want to document helper methods")]
   [DataContract]
   public class DebitCredit
   {
      /// <summary>
      /// Creates a new instance of the <see cref="DebitCredit" /> class.
      /// </summary>
      public DebitCredit()
      {
      }

      /// <summary>
      /// Creates a new instance of the <see cref="DebitCredit" /> class by copying data from debitCredit.
      /// </summary>
      /// <param name="debitCredit">
      /// Existing debit or credit to copy data from.
      /// </param>
      public DebitCredit(DebitCredit debitCredit)
      {
         // Checked before any field is read, so a null source fails here instead of leaving a
         // half-copied object.
         ArgumentValidator.ValidateForNotNull("debitCredit", debitCredit);

         // Every field is copied as is; all are value types or strings, so the copy shares no
         // mutable state with the source.
         this.TimeCategoryID = debitCredit.TimeCategoryID;
         this.TimeCategoryName = debitCredit.TimeCategoryName;
         // DebitOrCredit is copied unchecked, so a value outside -1 and 1 in the source carries
         // over unchanged.
         this.DebitOrCredit = debitCredit.DebitOrCredit;
         this.DurationInMinutes = debitCredit.DurationInMinutes;
         this.OnLoanToGroupResourceID = debitCredit.OnLoanToGroupResourceID;
         this.OnLoanToGroupResourceName = debitCredit.OnLoanToGroupResourceName;
         // UniqueID is copied too, so the new object carries the same generated ID as the source.
         // Anything that looks items up by UniqueID will see two matches once both are kept.
         this.UniqueID = debitCredit.UniqueID;
      }

      /// <summary>
      /// Gets or sets the ID of the time category being debited or credited.
      /// </summary>
      [DataMember]
      public long TimeCategoryID { get; set; }

      /// <summary>
      /// Gets or sets the name of the time category being debited or credited.
      /// </summary>
      [DataMember]
      public string TimeCategoryName { get; set; }

      /// <summary>
      /// Gets or sets a flag indicating whether the debit or credit should be considered a debit (-1) or credit (1).
      /// </summary>
      [DataMember]
      public short DebitOrCredit { get; set; }

      /// <summary>
      /// Gets or sets the duration of the debit or credit, in minutes.
      /// </summary>
      [DataMember]
      public long DurationInMinutes { get; set; }

      /// <summary>
      /// Gets or sets the ID of the department to receive the debit or credit.
      /// </summary>
      [DataMember]
      public string OnLoanToGroupResourceID { get; set; }

      /// <summary>
      /// Gets or sets the name of the department to receive the debit or credit.
      /// </summary>
      [DataMember]
      public string OnLoanToGroupResourceName { get; set; }

      /// <summary>
      /// Gets or sets the generated ID for this debit or credit.
      /// </summary>
      [DataMember]
      public string UniqueID { get; set; }
   }
}
