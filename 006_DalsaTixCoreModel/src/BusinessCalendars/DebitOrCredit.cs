namespace DalsaTix.Core.Model.BusinessCalendars
{
	/// <summary>
	/// Values of a debit/credit entry's DebitOrCredit (0 is a debit, any other value a credit).
	/// </summary>
	public static class DebitOrCredit
	{
		/// <summary>
		/// A debit.
		/// </summary>
		public const short Debit = 0;
	}
}
