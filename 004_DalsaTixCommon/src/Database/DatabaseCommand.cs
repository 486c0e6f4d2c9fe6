namespace DalsaTix.Common.Database;

using System.Data;
using System.Data.Common;

/// <summary>
/// Wrapper over the <see cref="DbCommand"/> class.
/// </summary>
public class DatabaseCommand
{
    /// <summary>
    /// This is never null after construction unless null was passed in. Every member below
    /// dereferences it.
    /// </summary>
    private DbCommand command;

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseCommand"/> class.
    /// </summary>
    /// <param name="command">The commmand to wrap.</param>
    public DatabaseCommand(DbCommand command)
    {
        this.command = command;
    }

    /// <summary>
    /// Gets or sets the timeout.
    /// </summary>
    public int CommandTimeout
    {
        get { return this.command.CommandTimeout; }
        set { this.command.CommandTimeout = value; }
    }

    /// <summary>
    /// Gets the command.
    /// </summary>
    /// <value>The command.</value>
    public DbCommand Command
    {
        get
        {
            return this.command;
        }
    }

    /// <summary>
    /// Gets the db command.
    /// </summary>
    /// <value>The db command.</value>
    internal DbCommand DbCommand
    {
        get
        {
            // This is the same instance as Command, and it is used by DatabaseAccessor.
            return this.command;
        }
    }

    /// <summary>
    /// Close connection if open.
    /// </summary>
    internal void CloseConnectionIfOpen()
    {
        // A null Connection means the command was never bound, so there is nothing to close.
        // Closed or broken connections are left as they are.
        if (this.command.Connection != null && this.command.Connection.State == ConnectionState.Open)
        {
            this.command.Connection.Close();
        }
    }
}
