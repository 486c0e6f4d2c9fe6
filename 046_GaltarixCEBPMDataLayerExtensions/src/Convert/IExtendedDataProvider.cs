/*
 * Gets and sets object values by string key; XValues reads its XML through it.
 */
using System;
using Api = Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal interface IExtendedDataProvider
    {
        object GetValue(string key);
        void SetValue(string key, object value);
    }
}
