/*
 * Supplies NHibernate with loggers; each call returns a new NHibernateLoggerAdapter and ignores
 * the requested name or type.
 */
using NHibernate;

namespace Galtarix.CEBPM.DataLayer.Diagnostics
{
	internal class NHibernateLoggerFactory : ILoggerFactory
	{
		public IInternalLogger LoggerFor(string keyName)
		{
			return new NHibernateLoggerAdapter();
		}

		public IInternalLogger LoggerFor(System.Type type)
		{
			return new NHibernateLoggerAdapter();
		}
	}
}
