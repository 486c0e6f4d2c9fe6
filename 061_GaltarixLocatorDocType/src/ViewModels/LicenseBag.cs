using System;
using System.Threading;
using System.Threading.Tasks;
using Galtarix.Locator.DocType.Models;
using Galtarix.Transformation.Licensing;

namespace Galtarix.Locator.DocType.ViewModels
{
    public class LicenseBag : IDisposable
    {
        private readonly LicenseInfo[] _licenses;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private Task _backgroundTask;
        private bool _disposed = false; // To detect redundant calls

        public LicenseBag(LicenseInfo[] licenses)
        {
            _licenses = licenses;
            _cancellationTokenSource = new CancellationTokenSource();
            // Statuses are filled before the first delay rather than after 15 seconds.
            UpdateStatus();
            StartBackgroundTask();
        }

        ~LicenseBag()
        {
            // The finalizer path neither stops the loop nor disposes the token source.
            Dispose(false);
        }

        public void Dispose()
        {
            // Call the protected virtual Dispose method
            Dispose(true);

            // Take yourself off the finalization queue
            GC.SuppressFinalize(this);
        }

        private void StartBackgroundTask()
        {
            _backgroundTask = Task.Run(() => UpdateLicenses(_cancellationTokenSource.Token));
        }

        public void StopBackgroundTask()
        {
            // Once disposed, the token source is already disposed, and Cancel would throw.
            if (_disposed)
            {
                return;
            }

            _cancellationTokenSource?.Cancel();
            // Blocks until the loop has exited, so the token source can be disposed afterwards
            // without being in use.
            _backgroundTask?.Wait();
        }

        private async Task UpdateLicenses(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // Cancelling throws from the delay, and the empty catch below ends the loop
                    // quietly, so the Wait in StopBackgroundTask returns. The first refresh comes
                    // 15 seconds after the constructor's own update.
                    await Task.Delay(TimeSpan.FromSeconds(15), cancellationToken);
                    // This runs on a thread-pool thread, so Status is set off the UI thread.
                    UpdateStatus();
                }
            }
            catch (Exception)
            {
            }
        }

        // Protected implementation of Dispose pattern
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    StopBackgroundTask();
                    _cancellationTokenSource?.Dispose();
                }
                _disposed = true;
            }
        }

        // Method to Update the Status of all Licenses
        private void UpdateStatus()
        {
            foreach (var license in _licenses)
            {
                license.Status = GetLicenseStatus(license.Id);
            }
        }

        // Get Status for a given ID, or return NotAvailable if the backing License does not exist.
        private LicenseStatus GetLicenseStatus(int id)
        {
            // Prototypes
            if (id == 0)
            {
                // Id 0 gets no licence lookup.
                return LicenseStatus.None;
            }

            // Ensure a license exists with our requested ID.
            if (!LicenseProvider.Instance.VolumeLicenseExists(id))
            {
                return LicenseStatus.NotAvailable;
            }

            // Ensure it has volume.
            if (!LicenseProvider.Instance.IsVolumeAvailable(id).Item1)
            {
                return LicenseStatus.NoVolume;
            }

            return LicenseStatus.Available;
        }
    }
}
