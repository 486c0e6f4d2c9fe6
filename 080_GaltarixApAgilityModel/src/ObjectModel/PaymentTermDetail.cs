/*
 * Holds one detail row of a payment term as plain nullable fields: a due rule and three discount
 * tiers. Each tier has percent, days, day-of-month and months-forward values.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class PaymentTermDetail
    {
        public int? TermDetailId { get; set; }
        public int? TermId { get; set; }
        public int? SequenceNum { get; set; }
        /// <summary>
        /// DuePercent and the discount percents are int?, so they hold only whole percentages,
        /// while DueAmount is a double?.
        /// </summary>
        public int? DuePercent { get; set; }
        public double? DueAmount { get; set; }
        public int? DueDays { get; set; }
        public int? DueDayOfMonth { get; set; }
        public int? DueMonthsForward { get; set; }
        public int? DiscountPercent1 { get; set; }
        public int? DiscountDays1 { get; set; }
        public int? DiscountDayOfMonth1 { get; set; }
        public int? DiscountMonthForward1 { get; set; }
        public int? DiscountPercent2 { get; set; }
        public int? DiscountDays2 { get; set; }
        public int? DiscountDayOfMonth2 { get; set; }
        public int? DiscountMonthForward2 { get; set; }
        public int? DiscountPercent3 { get; set; }
        public int? DiscountDays3 { get; set; }
        public int? DiscountDayOfMonth3 { get; set; }
        public int? DiscountMonthForward3 { get; set; }
    }
}
