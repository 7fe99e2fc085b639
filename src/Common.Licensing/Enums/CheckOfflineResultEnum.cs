/*
 * Names the possible outcomes of a license check made without going online.
 */
namespace Common.Licensing.Enums {
    internal enum CheckOfflineResultEnum { InvalidUserData, Cheat, NeedCheckOnline, Trialing, Active }
}
