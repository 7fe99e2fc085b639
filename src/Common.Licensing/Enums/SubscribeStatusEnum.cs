/*
 * Names subscription states; Undefined is first, so it is the enum's default value.
 */
namespace Common.Licensing.Enums {
    public enum SubscribeStatusEnum { Undefined, Active, Trialing, PastDue, Deleted }
}
