/*
 * Creates each sound player once from bundled assets and exposes them, along with helpers that
 * play effects only while the SoundFX setting is on. Background music uses a counter shared by
 * StartBackgroundMusic and PauseBackgroundMusic, so nested starts and pauses balance out. The
 * Music setting is checked only when starting the music.
 */
namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    [ConsortiumService]
    public class SharedAudio
    {
        private readonly SettingsService m_settings;
        /// <summary>
        /// Incremented by each StartBackgroundMusic and decremented by each PauseBackgroundMusic,
        /// so calls must be paired; after two starts and one pause it is 1 and the music keeps
        /// playing.
        /// </summary>
        private int m_playCount;

        public SharedAudio(IAudioService audio, SettingsService settings)
        {
            this.m_settings = settings;
            this.Laugh = audio.Create("assets://Audio/laugh9.wav");
            this.Bells = audio.Create("assets://Audio/bells.wav");
            // Bells plays at half volume and Click and Whoosh below at a quarter; the rest keep
            // the player default.
            this.Bells.Volume = 0.5f;

            this.Click = audio.Create("assets://Audio/click.wav");
            this.Click.Volume = 0.25f;

            this.Whoosh = audio.Create("assets://Audio/whoosh.wav");
            this.Whoosh.Volume = 0.25f;

            this.Music = audio.Create("assets://Audio/music.mp3");
            // Music loops, so it keeps running until something pauses it.
            this.Music.Loop = true;

            this.Cheer = audio.Create("assets://Audio/cheer.mp3");
            this.Swipe = audio.Create("assets://Audio/swoosh.wav");
            this.Poof = audio.Create("assets://Audio/poof.wav");
            this.Pump = audio.Create("assets://Audio/pump.wav");
            this.Camera = audio.Create("assets://Audio/camera.wav");
        }

        public IAudioPlayer Laugh { get; private set; }

        public IAudioPlayer Bells { get; private set; }

        public IAudioPlayer Click { get; private set; }

        public IAudioPlayer Whoosh { get; private set; }

        public IAudioPlayer Music { get; private set; }

        public IAudioPlayer Cheer { get; private set; }

        public IAudioPlayer Swipe { get; private set; }

        public IAudioPlayer Poof { get; private set; }

        public IAudioPlayer Pump { get; private set; }

        public IAudioPlayer Camera { get; private set; }

        public void PauseBackgroundMusic()
        {
            this.m_playCount--;

            // Pauses only when the count reaches exactly zero; once the count is below zero,
            // further pauses have no effect until starts bring it back up.
            if (this.m_playCount == 0 && this.Music.IsPlaying)
            {
                this.Music.Pause();
            }
        }

        public void StartBackgroundMusic()
        {
            this.m_playCount++;

            // The Music setting is checked here too, so with music turned off the count still
            // rises but nothing plays.
            if (this.m_playCount > 0 && !this.Music.IsPlaying && this.m_settings.Music)
            {
                this.Music.Play();
            }
        }

        public void PlaySelect()
        {
            if (!this.m_settings.SoundFX)
            {
                return;
            }

            this.Laugh.Play();
        }

        public void PlayClose()
        {
            if (!this.m_settings.SoundFX)
            {
                return;
            }

            this.Pump.Play();
        }

        public void PlayDelete()
        {
            if (!this.m_settings.SoundFX)
            {
                return;
            }

            this.Poof.Play();
        }

        public void PlayClick()
        {
            if (!this.m_settings.SoundFX)
            {
                return;
            }

            this.Click.Play();
        }

        public void PlayAdd()
        {
            if (!this.m_settings.SoundFX)
            {
                return;
            }

            this.Bells.Play();
        }

        public void PlayRemove()
        {
            if (!this.m_settings.SoundFX)
            {
                return;
            }

            // Uses the same Poof player as PlayDelete.
            this.Poof.Play();
        }
    }
}
