/*
 * The three cultures. English is zero, so it is also the default value.
 */
namespace Seldaza.ImageLogic.Enums
{
    public enum CultureEnum
    {
        English,
        German,
        Spanish
    }
}
