/*
 * Builds an EVRSConfiguration from an enhancement profile plus the source image's bit depth and
 * resolution flag. Token-only profiles take the custom settings string as the whole configuration;
 * otherwise options are added with += onto an empty configuration, in order: depth conversion,
 * device type, enhancements, then fixed options and any custom settings.
 */
using Galtarix.CEBPM.eVRSWrapper;
using Galtarix.CEBPM.ProcessingService.Interfaces;


namespace Galtarix.CEBPM.ProcessingService.Core
{
    public static class EnhancementProfileExtension
    {
        /// <summary>
        /// Hepler method that converts the enhancement profile into eVRS config
        /// </summary>
        public static EVRSConfiguration ToEVRSConfiguration(this IEnhancementProfile profile, int imageColorDepth, bool lowResolutionImage)
        {
            // Token-only profiles return before any other flag is read, so imageColorDepth and
            // lowResolutionImage have no effect for them.
            if(profile.TokenOnly)
            {
                return new EVRSConfiguration(profile.CustomVrsSettings);
            }

            EVRSConfiguration config = new EVRSConfiguration();
            // Conversion is added only when the source has more bits than the target: a grayscale
            // profile with an 8-bit image adds nothing, with 24-bit it adds DoGreyscale.
            if ((profile.ImageBitDepth == PixelType.GrayScale) && imageColorDepth > 8)
            {
                config += EVRSConfiguration.DoGreyscale;
            }
            else if ((profile.ImageBitDepth == PixelType.BlackWhite || profile.ImageBitDepth == PixelType.BlackWhiteDefault) && imageColorDepth > 1)
            {
                config += EVRSConfiguration.DoBinarize;
            }
            else if (profile.ImageBitDepth == PixelType.Color)
            {
                // Color detection is added whatever the source depth.
                config += EVRSConfiguration.DoColorDetection;
            }

            if (lowResolutionImage && profile.TreatLowResAsCameraImage)
            {
                config += EVRSConfiguration.ImagingDeviceType2;
            }

            // The four enhancement flags below are ignored unless DoImageEnhancement is set.
            if (profile.DoImageEnhancement)
            {
                if (profile.DoAutoRotate)
                {
                    config += EVRSConfiguration.DoAutoRotate;
                }
                if (profile.DoDeskew)
                {
                    config += EVRSConfiguration.DoSkewCorrection;
                }
                if (profile.DoAutoCrop)
                {
                    config += EVRSConfiguration.DoCropCorrection;
                }
                if(profile.DoBlankPagesDetection)
                {
                    config += EVRSConfiguration.DoBlankPageDetection;
                }
            }

            config += EVRSConfiguration.TurnOffBottomBandFinding;
            config += EVRSConfiguration.CommonOptions;
            // Custom settings go last; a null or empty string adds nothing.
            if (!string.IsNullOrEmpty(profile.CustomVrsSettings))
            {
                config += EVRSConfiguration.AddGlobalSettings(profile.CustomVrsSettings);
            }

            return config;
        }
    }
}
