/*
 * Names the results of a subscription-limited operation; every member except Succes names an
 * error.
 */
namespace Common.Licensing.Enums {
    public enum SubscribeResultEnum {
        ProcessingError,
        ImagesCountError,
        MonthLimitOutError,
        BatchCountError,
        RawImagesError,
        Succes
    }
}
