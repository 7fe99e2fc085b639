/*
 * Lists the sounds SoundWorker can play, each tied to one resource.
 */
namespace Seldaza.Sounds
{
    public enum SoundEnum
    {
        Attention,
        Complete,
        Drop
    }
}
