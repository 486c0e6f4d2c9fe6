namespace DalsaTix.Common.Database;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Transactions;

/// <summary>
/// Helper class for creating transaction scopes.
/// </summary>
public static class TransactionFactory
{
    /// <summary>Creates a transaction scope from the specified isolation level and timeout.</summary>
    /// <param name="transactionScopeOption">One of the enumeration values that describes the transactional requirements of the TransactionScope.</param>
    /// <param name="timeoutInSeconds">Transaction timeout in seconds.</param>
    /// <returns>TransactionScope</returns>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
    public static TransactionScope CreateTransaction(TransactionScopeOption transactionScopeOption, int? timeoutInSeconds = null)
    {
        var options = new TransactionOptions();
        // The isolation level is always ReadCommitted. Callers cannot choose another.
        options.IsolationLevel = IsolationLevel.ReadCommitted;
        if (timeoutInSeconds.HasValue)
        {
            // For example, 30 gives 00:00:30. The system-wide maximum timeout still caps it.
            options.Timeout = TimeSpan.FromSeconds(Convert.ToDouble(timeoutInSeconds.Value, CultureInfo.InvariantCulture));
        }
        else
        {
            options.Timeout = TransactionManager.DefaultTimeout;
        }

        // A nested Required scope with a different isolation level from the ambient transaction
        // throws ArgumentException. RequiresNew avoids this, but the new scope then commits
        // independently of the outer one.
        if (transactionScopeOption == TransactionScopeOption.Required && Transaction.Current != null && Transaction.Current.IsolationLevel != options.IsolationLevel)
        {
            transactionScopeOption = TransactionScopeOption.RequiresNew;
        }

        return new TransactionScope(transactionScopeOption, options);
    }

    /// <summary>Creates a transaction scope that joins the ambient transaction or starts one.</summary>
    /// <returns>TransactionScope</returns>
    public static TransactionScope CreateTransaction() => CreateTransaction(TransactionScopeOption.Required);

    /// <summary>Creates an upgrade transaction scope that joins the ambient transaction or starts one.</summary>
    /// <returns>TransactionScope</returns>
    public static TransactionScope CreateTransactionForUpgrade() => CreateTransactionForUpgrade(TransactionScopeOption.Required);

    /// <summary>Creates a transaction scope from the specified isolation level and timeout.</summary>
    /// <param name="transactionScopeOption">One of the enumeration values that describes the transactional requirements of the TransactionScope.</param>
    /// <returns>TransactionScope</returns>
    public static TransactionScope CreateTransactionForUpgrade(TransactionScopeOption transactionScopeOption)
    {
        var options = new TransactionOptions();
        options.IsolationLevel = IsolationLevel.ReadCommitted;
        // TimeSpan.Zero means no scope timeout, apart from the machine-wide maximum.
        options.Timeout = System.TimeSpan.Zero;

        return new TransactionScope(transactionScopeOption, options);
    }
}
