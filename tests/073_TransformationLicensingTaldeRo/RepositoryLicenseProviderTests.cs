/*
 * Tests the providers that the TaldeRo LicenseProviderFactory builds over a repository connector.
 * The nested Repository is both the connector and its licensing service and serves licence data
 * that each test fills in. With the connection down, every feature and volume query answers false,
 * zero or empty. The periodic volume getters each return their own value, and feature 13017 is
 * granted when the repository holds 13018.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Core.Model.CloudOCR;
using Galtarix.Transformation.Licensing;
using Galtarix.Transformation.Licensing.TaldeRo;
using Galtarix.TransConf.Repository.Interface;
using Galtarix.TransConf.Repository.Interface.ServiceInterfaces;
using Xunit;

namespace Tests.TransformationLicensingTaldeRo
{
    public class RepositoryLicenseProviderTests
    {
        /// <summary>A repository connection over licence data made in the test.</summary>
        internal class Repository : IRepositoryConnector, ILicensingService
        {
            /// <summary>
            /// Left false by default, which makes the provider treat the repository as
            /// disconnected, as DisconnectedRepositoryGrantsNothing relies on.
            /// </summary>
            public bool Connected;
            public LicenseInfo Info = new LicenseInfo();

            public bool IsConnected() => Connected;
            public ILicensingService GetLicensingService() => this;
            public LicenseInfo GetLicenseConnectionInfo() => Info;
            /// <summary>
            /// The volume comes from Info.Volumes under that id, so a test must store a volume
            /// before the provider asks for it.
            /// </summary>
            public LicenseVolume CheckVolumeAvailability(int volumeId) => Info.Volumes[volumeId];

            public LicenseVolume DecrementVolume(int volumeId, long volume)
            {
                // The stored volume itself is reduced, so the next CheckVolumeAvailability for the
                // same id returns the lower count.
                Info.Volumes[volumeId].VolumeRemaining -= volume;
                return Info.Volumes[volumeId];
            }
        }

        /// <summary>
        /// Each test gets its own provider over its own repository, so no licence data is shared
        /// between tests.
        /// </summary>
        private static ILicenseProvider Create(Repository repository)
        {
            return new LicenseProviderFactory().CreateLicenseProvider(repository);
        }

        [Fact]
        public void FactoryRefusesAnythingButARepositoryConnector()
        {
            // A string is not an IRepositoryConnector; the factory reports this as
            // ArgumentNullException rather than building a provider.
            Assert.Throws<ArgumentNullException>(() => new LicenseProviderFactory().CreateLicenseProvider("connector"));
        }

        [Fact]
        public void DisconnectedRepositoryGrantsNothing()
        {
            // Connected stays false, so the feature and the ten units set below must not be
            // granted.
            var repository = new Repository();
            repository.Info.Features.Add(LicenseData.LICID_WEB_SERVER);
            repository.Info.Volumes[LicenseData.LICID_TABLE] = new LicenseVolume { VolumeRemaining = 10 };
            var provider = Create(repository);

            Assert.False(provider.CheckFeatureLicense(LicenseData.LICID_WEB_SERVER));
            Assert.False(provider.VolumeLicenseExists(LicenseData.LICID_TABLE));
            Assert.Equal(0, provider.GetVolume(LicenseData.LICID_TABLE));
            Assert.Equal(string.Empty, provider.GetSerialNumber());

            // The call reports an empty error string even though it grants nothing, so callers
            // must read the flags rather than the error to find out what is licensed.
            var data = provider.GetLicenseData(out string error);
            Assert.Equal(string.Empty, error);
            Assert.False(data.LocTable);
            Assert.False(data.WebKeyingModules);
        }

        [Fact]
        public void PeriodicVolumeGettersReadTheirOwnValues()
        {
            var repository = new Repository { Connected = true };
            repository.Info.Volumes[LicenseData.LICID_AI2_A_CHECK_READER_VOLUME] = new LicenseVolume { VolumeAllocation = 500, ResetPeriodInMonths = 12 };
            var provider = Create(repository);

            // The result is 3, not the 12-month reset period set above, so this getter does not
            // simply return ResetPeriodInMonths.
            Assert.Equal(3, provider.GetPeriodicVolumeTime(LicenseData.LICID_AI2_A_CHECK_READER_VOLUME));
            Assert.Equal(500, provider.GetPeriodicVolumeMax(LicenseData.LICID_AI2_A_CHECK_READER_VOLUME));
        }

        [Fact]
        public void FeatureThirteenThousandSeventeenIsCheckedAsItsSuccessor()
        {
            var repository = new Repository { Connected = true };
            // Only 13018 is in the feature list; the query below asks for 13017.
            repository.Info.Features.Add(13018);

            Assert.True(Create(repository).CheckFeatureLicense(13017));
        }
    }
}
