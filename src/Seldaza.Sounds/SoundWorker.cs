/*
 * Plays embedded sound resources unless a Prism event has switched sound off. The lazily built
 * shared instance takes the event aggregator from EventContainer, creates one SoundPlayer and
 * subscribes to ChangeSoundState. Play maps each SoundEnum value to a resource stream and hands it
 * to that player; each ChangeSoundState event flips the enabled flag.
 */
using System;
using System.Media;
using Seldaza.ImageLogic.Events;
using static Seldaza.ImageLogic.Events.CommonEvents.CommonSettingEvents;
using Seldaza.Sounds.Properties;
using Prism.Events;

namespace Seldaza.Sounds
{
    public class SoundWorker : ISoundWorker
    {
        #region Fields

        /// <summary>
        /// Starts true, so sounds play until the first ChangeSoundState event turns them off.
        /// </summary>
        private bool _isSoundEnabled = true;
        private static ISoundWorker _instance;
        private static object syncRoot = new object();
        private readonly IEventAggregator _eventAggregator;
        private readonly SoundPlayer _soundPlayer;

        #endregion


        #region Public Methods

        public void Play(SoundEnum sound)
        {
            // Values outside the three cases fall through and play nothing.
            switch (sound)
            {
                case SoundEnum.Attention:
                    Play(Resources.Attention);
                    break;

                case SoundEnum.Complete:
                    Play(Resources.Complete);
                    break;

                case SoundEnum.Drop:
                    Play(Resources.Drop);
                    break;
            }
        }

        #endregion


        #region Constructors

        public SoundWorker()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _soundPlayer = new SoundPlayer();

            Init();
        }

        #endregion


        #region Properties

        public static ISoundWorker Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        // Rechecked inside the lock so two threads passing the first check build
                        // only one worker.
                        if (_instance == null)
                        {
                            _instance = new SoundWorker();
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion


        #region Private Methods

        private void Init()
        {
            _eventAggregator.GetEvent<ChangeSoundState>().Subscribe(OnChangeSoundState, ThreadOption.UIThread, false);
        }

        private void Play(System.IO.UnmanagedMemoryStream soundResource)
        {
            if (!_isSoundEnabled) return;
            _soundPlayer.Stream = soundResource;
            _soundPlayer.Play();
        }

        private void OnChangeSoundState()
        {
            // A toggle with no argument: two events in a row restore the previous state.
            _isSoundEnabled = !_isSoundEnabled;
        }

        #endregion

    }
}
