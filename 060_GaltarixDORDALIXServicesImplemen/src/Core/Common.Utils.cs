using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;

namespace Galtarix.Common.Utils.CertificateValidator
{
    /// <summary>
    /// Checks the server certificates with the given callback while it lasts: for one request
    /// when one is given, else for the whole process (the earlier callback comes back on dispose).
    /// </summary>
    public sealed class CustomCertificateValidator : IDisposable
    {
        private readonly HttpWebRequest _request;
        private readonly RemoteCertificateValidationCallback _previous;

        public CustomCertificateValidator(HttpWebRequest request, RemoteCertificateValidationCallback callback)
        {
            _request = request;
            if (request != null)
            {
                request.ServerCertificateValidationCallback = callback;
            }
            else
            {
                _previous = ServicePointManager.ServerCertificateValidationCallback;
                ServicePointManager.ServerCertificateValidationCallback = callback;
            }
        }

        public void Dispose()
        {
            if (_request == null)
            {
                ServicePointManager.ServerCertificateValidationCallback = _previous;
            }
        }
    }
}

namespace Galtarix.Common.Utils.Collections
{
    /// <summary>
    /// Items by a key taken from each item; a repeated key is an error.
    /// </summary>
    public class KeyedList<TKey, T> : Dictionary<TKey, T>
    {
        public KeyedList(IEnumerable<T> items, Func<T, TKey> keyOf)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    Add(keyOf(item), item);
                }
            }
        }
    }
}
