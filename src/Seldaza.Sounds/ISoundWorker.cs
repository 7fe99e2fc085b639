/*
 * Defines the one operation callers use to play a named sound.
 */
namespace Seldaza.Sounds
{
    public interface ISoundWorker
    {
        void Play(SoundEnum sound);
    }
}
