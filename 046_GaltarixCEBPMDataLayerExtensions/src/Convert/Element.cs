/*
 * Base for the XML converters. Each subclass supplies a table of InvocationInfo entries, each
 * pairing an attribute name with a dotted member path, a default, flags and an optional converter
 * delegate. ToXml reads each path by reflection and writes it as an attribute; ParseXml converts
 * each attribute's text to the member's type and sets it. XmlOnly entries are never set on
 * members: for IRestore subclasses, ParseXml stores them under "<Id>.restore" and ToXml replays
 * them. Subclasses write their own start and end tags around the call to the base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using JetBrains.Annotations;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal abstract class Element
    {
        public abstract string Name { get; }

        [SuppressMessage("Microsoft.Performance", "CA1819", Justification = "Gets only an empty array, no problems.")]
        protected internal virtual InvocationInfo[] InvocationInfo
        {
            get { return new InvocationInfo[0]; }
        }

        /// <summary>
        /// Writes only attributes, so it must be called while the writer is still in a start tag,
        /// before any child content.
        /// </summary>
        public virtual void ToXml([NotNull] XmlWriter xmlWriter)
        {
            Dictionary<string, string> restore = null;
            var restoreElement = this as IRestore;
            if (restoreElement != null)
            {
                // This is null when no restore dictionary was stored; XmlOnly attributes then fall
                // back to their defaults.
                restore = restoreElement.ExtendedDataProvider.GetValue(GetRestoreId(restoreElement.Id)) as Dictionary<string, string>;
            }

            foreach (InvocationInfo info in InvocationInfo)
            {
                bool writeAttribute = true;

                string writeValue;
                if (info.Flags.HasFlag(InvocationFlags.Const))
                {
                    // For constant entries, the member path holds the literal text to write.
                    writeValue = info.MemberName;
                }
                else
                {
                    object value = null;
                    
                    if (info.MemberName != null)
                    {
                        value = GetValue(info.MemberName, this);
                    }

                    if (info.Delegate != null)
                    {
                        var cancelArgs = new CancelArgs();
                        // The delegate may replace the value, or cancel, which omits the attribute
                        // entirely.
                        value = info.Delegate(Mode.RepositoryToXml, info, this, value, cancelArgs);
                        if (cancelArgs.Cancel)
                        {
                            continue;
                        }
                    }

                    if (value != null)
                    {
                        writeValue = ToString(value);
                    }
                    else
                    {
                        writeValue = string.Empty;
                        // For XmlOnly entries, a null value falls back to the text captured by the
                        // last ParseXml, or else to the default.
                        if (info.Flags.HasFlag(InvocationFlags.XmlOnly))
                        {
                            if ((restore != null) && restore.ContainsKey(info.XmlElementName))
                            {
                                writeValue = restore[info.XmlElementName];
                            }
                            else
                            {
                                writeValue = ToString(info.Default);
                            }
                        }
                    }

                    // The comparison is done on strings, so defaults go through the same
                    // formatting. False becomes "0", 0.0 becomes "0.000000" and null becomes "". A
                    // value that matches its default is omitted.
                    if (info.Flags.HasFlag(InvocationFlags.CheckDefault) && (writeValue == ToString(info.Default)))
                    {
                        writeAttribute = false;
                    }
                }

                // Entries whose name is blank are evaluated but never written.
                if (writeAttribute && (!string.IsNullOrEmpty(info.XmlElementName.Trim())))
                {
                    xmlWriter.WriteAttributeString(info.XmlElementName, writeValue);
                }
            }
        }

        public virtual void ParseXml(XmlReader xmlReader)
        {
            Dictionary<string, string> restore = null;
            var restoreElement = this as IRestore;
            if (restoreElement != null)
            {
                // Once parsing ends, this fresh dictionary replaces whatever restore data was
                // stored before.
                restore = new Dictionary<string, string>();
            }

            foreach (InvocationInfo info in InvocationInfo)
            {
                if (info.Flags.HasFlag(InvocationFlags.Const)) continue;

                if (info.Flags.HasFlag(InvocationFlags.XmlOnly))
                {
                    if (restore != null)
                    {
                        var value = xmlReader.GetAttribute(info.XmlElementName);
                        // Empty or missing attributes are not captured, so ToXml later uses the
                        // default for them.
                        if (!string.IsNullOrEmpty(value))
                        {
                            restore[info.XmlElementName] = value;
                        }
                    }
                    continue;
                }

                string memberName;
                object obj;
                
                // The last path segment is the member to set, and the prefix is resolved to its
                // owner. For example, "_field.Left" sets Left on the object held in _field.
                int index = info.MemberName.LastIndexOf('.');
                if (index >= 0)
                {
                    memberName = info.MemberName.Substring(index + 1);
                    obj = GetValue(info.MemberName.Substring(0, index), this);
                }
                else
                {
                    memberName = info.MemberName;
                    obj = this;
                }

                object setValue = null;

                var attValue = xmlReader.GetAttribute(info.XmlElementName);

                // With this flag, a missing or empty attribute leaves the member untouched instead
                // of resetting it.
                if (string.IsNullOrEmpty(attValue) && info.Flags.HasFlag(InvocationFlags.IgnoreIfNotInXml))
                {
                    continue;
                }

                MemberInfo.IMemberInfo memberInfo = MemberInfo.MemberInfo.Create(obj.GetType(), memberName);

                if (memberInfo.MemberType == typeof(bool))
                {
                    // Only "1" gives true; a missing attribute yields false.
                    setValue = (attValue == "1");
                }
                else if (memberInfo.MemberType == typeof(double))
                {
                    setValue = string.IsNullOrEmpty(attValue) ? 0.0 : System.Convert.ToDouble(attValue, CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (Nullable.GetUnderlyingType(memberInfo.MemberType) == typeof(double))
                {
                    if (!string.IsNullOrEmpty(attValue))
                    {
                        setValue = System.Convert.ToDouble(attValue, CultureInfo.InvariantCulture.NumberFormat);
                    }
                }
                else if (Nullable.GetUnderlyingType(memberInfo.MemberType) == typeof(DateTime))
                {
                    if (!string.IsNullOrEmpty(attValue))
                    {
                        // The attribute holds an OLE Automation date number, the form GetValue
                        // writes. For example, "1.5" gives noon on 31 December 1899.
                        setValue = DateTime.FromOADate(System.Convert.ToDouble(attValue, CultureInfo.InvariantCulture.NumberFormat));
                    }
                }
                else if (memberInfo.MemberType.IsEnum)
                {
                    int temp;

                    // Numeric text is passed on as an int and other text as the raw string;
                    // turning either into the enum is left to SetValue.
                    if (int.TryParse(attValue, out temp))
                    {
                        setValue = temp;
                    }
                    else
                    {
                        setValue = attValue;
                    }
                } else if (attValue != null)
                {
                    // When the attribute is absent, setValue stays null.
                    setValue = System.Convert.ChangeType(attValue, memberInfo.MemberType, CultureInfo.InvariantCulture);
                }

                if (info.Delegate != null)
                {
                    var cancelArgs = new CancelArgs();
                    setValue = info.Delegate(Mode.XmlToRepository, info, this, setValue, cancelArgs);
                    if (cancelArgs.Cancel) continue;
                }

                // Read-only members are passed over without error.
                if (memberInfo.CanWrite)
                {
                    memberInfo.SetValue(obj, setValue);    
                }
            }

            if (restoreElement != null)
            {
                restoreElement.ExtendedDataProvider.SetValue(GetRestoreId(restoreElement.Id), restore);
            }
        }
        
        protected static string ToString(bool value)
        {
            return System.Convert.ToInt16(value).ToString(CultureInfo.InvariantCulture);
        }

        protected static string ToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Walks a dotted path one member at a time, starting from the element. A null string
        /// member yields "" and a null nullable DateTime yields 0.0, ending the walk; other nulls
        /// return null. A DateTime is returned as its OLE Automation number, or as 0.0 if it is out
        /// of range for that form.
        /// </summary>
        protected static object GetValue(string fieldName, Element element)
        {
            string[] parts = fieldName.Split('.');

            object obj = element;

            foreach (string part in parts)
            {
                MemberInfo.IMemberInfo memberInfo = MemberInfo.MemberInfo.Create(obj.GetType(), part);

                if (memberInfo.CanRead)
                {
                    obj = memberInfo.GetValue(obj);
                    if (obj == null)
                    {
                        if (memberInfo.MemberType == typeof(string))
                        {
                            obj = string.Empty;
                        }
                        else if (Nullable.GetUnderlyingType(memberInfo.MemberType) == typeof(DateTime))
                        {
                            obj = 0.0;
                        }
                        break;
                    }
                    else if (Nullable.GetUnderlyingType(memberInfo.MemberType) == typeof(DateTime))
                    {
                        try
                        {
                            obj = ((DateTime) obj).ToOADate();
                        }
                        catch (OverflowException)
                        {
                            obj = 0.0;
                        }
                    }
                }
            }

            return obj;
        }

        protected static string GetRestoreId(string id)
        {
            // For example, the id "xdoc" gives "xdoc.restore".
            return String.Format(CultureInfo.InvariantCulture, "{0}.restore", id);
        }

        /// <summary>
        /// Replaces control characters below 0x20, other than tab, line feed and carriage return,
        /// with spaces, since XML 1.0 cannot carry them. A null text yields an empty string.
        /// </summary>
        protected static string ConvertToXml(string text)
        {
            var clean = new StringBuilder(text);
            for (int i = 0; i < clean.Length; i++)
            {
                ushort c = clean[i];
                if (c < 0x20 && c != 0x9 && c != 0x0A && c != 0x0D)
                {
                    clean[i] = ' ';
                }
            }
            return clean.ToString();
        }

        /// <summary>
        /// Renders the extended values into a string first, then writes only the children of their
        /// root element into the caller's writer. Empty output writes nothing.
        /// </summary>
        protected static void XValuesToXmlWithoutParent(IExtendedData extendedData, IExtendedDataProvider extendedDataProvider, XmlWriter xmlWriter)
        {
            var writer = new StringBuilder();
            using (var sw = new StringWriter(writer, CultureInfo.InvariantCulture))
            {
                using (var tx = new XmlTextWriter(sw))
                {
                    XValues xValues = new XValues(extendedData, extendedDataProvider);
                    xValues.ToXml(tx);
                }
            }

            if (writer.Length > 0)
            {
                // Ask XmlDocument to parse the document to report errors.
                var doc = new XmlDocument();
                // Malformed output throws here instead of being written raw.
                doc.LoadXml(writer.ToString());
                xmlWriter.WriteRaw(doc.DocumentElement.InnerXml);
            }            

        }

        /// <summary>
        /// Booleans become "1" or "0" and null becomes an empty string. Doubles get six decimals in
        /// invariant format; for example, 0.5 gives "0.500000".
        /// </summary>
        private static string ToString(object obj)
        {
            if (obj is bool)
            {
                return ToString((bool) obj);
            }
            if (obj is double)
            {
                return ((double) obj).ToString("#0.000000", CultureInfo.InvariantCulture.NumberFormat);
            }
            if (obj != null)
            {
                return obj.ToString();
            }
            return string.Empty;
        }
    }
}
