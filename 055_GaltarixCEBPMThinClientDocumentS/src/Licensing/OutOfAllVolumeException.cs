/*
 * Exception with no message or data of its own; only its type identifies it.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    public class OutOfAllVolumeException : ApplicationException
    {
        public OutOfAllVolumeException() { }
    }
}
