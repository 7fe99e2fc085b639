/*
 * Three values, Header, Button and Drag, passed to ImportImages with each load.
 */
namespace Seldaza.ImageLoader.Enums
{
    public enum LoadEventEnum
    {
        Header = 0,
        Button = 1,
        Drag = 2
    }
}
