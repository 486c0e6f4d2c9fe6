/*
 * Delegate taking the conversion mode, invocation info, element, value and cancel arguments, and
 * returning an object.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal delegate object ConvertCallback(Mode mode, InvocationInfo info, Element element, object value, CancelArgs args);
}
