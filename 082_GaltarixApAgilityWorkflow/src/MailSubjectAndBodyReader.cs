/*
 * Reads the email notification template, taking the subject and body from at most one row of the
 * settings table, and returns null when the table has no rows.
 */
using Galtarix.ApAgility.DatabaseLib;
using System.Data.SqlClient;

namespace Galtarix.ApAgility.Workflow
{
    public class MailSubjectAndBodyReader : DatabaseAccessBase
    {
        public MailSubjectAndBodyReader(SqlConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public MailSubjectAndBody ReadMailSubjectAndBody()
        {
            string sqlCommand = @"SELECT TOP 1 MAIL_SUBJECT, MAIL_BODY FROM EMAIL_NOTIFICATION_SETTINGS";
            var executor = CreateExecutor();
            MailSubjectAndBody mailSubjectAndBody = null;
            // The parameter callback is empty because the query takes no parameters; the object is
            // created only when a row is read.
            executor.ExecuteReader(
              sqlCommand,
              command =>
              {
              },
              reader =>
              {
                  mailSubjectAndBody = new MailSubjectAndBody
                  {
                      Subject = GetStringColumn(reader, 0),
                      Body = GetStringColumn(reader, 1)
                  };
              });
            return mailSubjectAndBody;
        }
    }
}
