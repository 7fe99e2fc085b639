/*
 * Another mapping of names to EXIF tag ids, again with the decimal id as the name suffix, e.g.
 * 0xC74E is 51022. Values are unique within this enum, but 0x2 and 0x8828 are shared with
 * ExifImageTagDuplicatedIdEnum, so a single id can belong to both enums under different names.
 */
namespace Seldaza.ExportDialog.Enums
{
    internal enum ExifImageTagUndefinedTypeEnum
    {
        ExifIopInteroperabilityVersion_2 = 0x2,

        ExifGPSInfoGPSProcessingMethod_27 = 0x1B,
        ExifGPSInfoGPSAreaInformation_28 = 0x1C,
        ExifImageJPEGTables_347 = 0x15B,

        ExifImageInterColorProfile_34675 = 0x8773,
        ExifImageOECF_34856 = 0x8828,

        ExifPhotoExifVersion_36864 = 0x9000,
        ExifPhotoComponentsConfiguration_37121 = 0x9101,
        ExifImageSpatialFrequencyResponse_37388 = 0x920C,
        ExifImageNoise_37389 = 0x920D,
        ExifPhotoMakerNote_37500 = 0x927C,
        ExifPhotoFlashpixVersion_40960 = 0xA000,
        ExifPhotoSpatialFrequencyResponse_41484 = 0xA20C,
        ExifPhotoFileSource_41728 = 0xA300,
        ExifPhotoSceneType_41729 = 0xA301,
        ExifPhotoCFAPattern_41730 = 0xA302,
        ExifPhotoDeviceSettingDescription_41995 = 0xA40B,
        ExifImagePrintImageMatching_50341 = 0xC4A5,
        ExifImageOriginalRawFileData_50828 = 0xC68C,
        ExifImageAsShotICCProfile_50831 = 0xC68F,
        ExifImageCurrentICCProfile_50833 = 0xC691,
        ExifImageRawImageDigest_50972 = 0xC71C,
        ExifImageOriginalRawFileDigest_50973 = 0xC71D,
        ExifImageOpcodeList1_51008 = 0xC740,
        ExifImageOpcodeList2_51009 = 0xC741,
        ExifImageOpcodeList3_51022 = 0xC74E
    }
}
