/*
 * Maps names to numeric EXIF tag ids, and each name ends with the decimal form of its hex value,
 * e.g. 0x829A is 33434. The values 0x2 and 0x8828 also appear in ExifImageTagUndefinedTypeEnum, so
 * turning a number back into a name depends on which enum is used.
 */
namespace Seldaza.ExportDialog.Enums
{
    internal enum ExifImageTagDuplicatedIdEnum
    {
        ExifGPSInfoGPSLatitude_2 = 0x2,

        ExifGPSInfoGPSDOP_11 = 0xB,

        ExifPhotoExposureTime_33434 = 0x829A,
        ExifPhotoFNumber_33437 = 0x829D,

        ExifPhotoExposureProgram_34850 = 0x8822,
        ExifPhotoSpectralSensitivity_34852 = 0x8824,
        ExifPhotoISOSpeedRatings_34855 = 0x8827,
        /// <summary>
        /// Upper-case 0X is the same hex literal as 0x, so this is 34856 like its name suffix.
        /// </summary>
        ExifPhotoOECF_34856 = 0X8828,

        ExifPhotoDateTimeOriginal_36867 = 0x9003,
        ExifPhotoCompressedBitsPerPixel_37122 = 0x9102,

        ExifPhotoShutterSpeedValue_37377 = 0x9201,
        ExifPhotoApertureValue_37378 = 0x9202,
        ExifPhotoBrightnessValue_37379 = 0x9203,
        ExifPhotoExposureBiasValue_37380 = 0x9204,
        ExifPhotoMaxApertureValue_37381 = 0x9205,
        ExifPhotoSubjectDistance_37382 = 0x9206,
        ExifPhotoMeteringMode_37383 = 0x9207,
        ExifPhotoLightSource_37384 = 0x9208,
        ExifPhotoFlash_37385 = 0x9209,
        ExifPhotoFocalLength_37386 = 0x920A,
    }
}
