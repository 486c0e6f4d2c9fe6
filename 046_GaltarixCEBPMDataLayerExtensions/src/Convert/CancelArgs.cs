/*
 * Holds a settable cancel flag that starts false unless a value is passed to the constructor.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal class CancelArgs
    {
        public CancelArgs()
        {
            Cancel = false;
        }

        public CancelArgs(bool cancel)
        {
            Cancel = cancel;
        }

        public bool Cancel { get; set; }
    }
}
