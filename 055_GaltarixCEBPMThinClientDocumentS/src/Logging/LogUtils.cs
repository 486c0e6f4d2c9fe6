/*
 * Builds "Type.Method => " prefixes for log lines, optionally after BEGIN or END, and joins an
 * exception's message, first inner message and stack trace onto a log message.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Diagnostics;


namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    public static class LogUtils
    {
        /// <summary>
        /// For method Load on class Reader this appends "Reader.Load =&gt; " to the builder,
        /// creating one if none is passed.
        /// </summary>
        public static StringBuilder GenerateLogPrefix(MethodBase method, StringBuilder builder = null)
        {
            if (builder == null)
            {
                builder = new StringBuilder();
            }
            return builder
                .Append(method.DeclaringType.Name).Append('.').Append(method.Name).Append(" => ");
        }
        
        /// <summary>
        /// A caller-supplied builder gets no "BEGIN " added; the same holds for "END " below.
        /// </summary>
        public static StringBuilder GenerateBeginPrefix(MethodBase method, StringBuilder builder = null)
        {
            if (builder == null)
            {
                builder = new StringBuilder("BEGIN ");
            }
            return GenerateLogPrefix(method, builder);
        }
        
        public static StringBuilder GenerateEndPrefix(MethodBase method, StringBuilder builder = null)
        {
            if (builder == null)
            {
                builder = new StringBuilder("END ");
            }
            return GenerateLogPrefix(method, builder);
        }
        
        /// <summary>
        /// Returns the message unchanged when e is null; only one level of inner exception is
        /// included.
        /// </summary>
        public static String FormatMessage(String message, Exception e)
        {
            if (e == null)
            {
                return message;
            }
            return String.Format("{0}: {1}{2}{3}", message, e.Message + (e.InnerException != null ? " : inner = " + e.InnerException.Message : ""), Environment.NewLine, e.StackTrace);
        }
    }
}
