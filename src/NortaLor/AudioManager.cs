/*
 * Plays the game's XACT sounds and music through one audio engine, wave bank and sound bank, which
 * the constructor loads into static fields. Callers must construct an instance before calling any
 * play method, and must call Update each frame so the engine advances. Music uses a single shared
 * cue whose Volume and Speed/Pitch variables are set after it is fetched. One-shot sounds fetch a
 * new cue on each call, while the motor reuses a cue owned by the caller.
 */
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace NORTALOR
{
    class AudioManager
    {

        /// <summary>
        /// PlayMusic and PlayGameMusic restore this volume. StopMusicSlowly lowers it by 5 twenty
        /// times, from 100 to 0, and then sets it back to 100.
        /// </summary>
        private float CurrentMusicVolume = 100;
        private float CurrentMusicPitch = 50;

        //Singleton same as Physics Manager
        static AudioManager instance;
        public static AudioManager GET           // the Property
        {
            get
            {
                return instance;
            }
        }


        public static AudioEngine audioEngine = null;
        static WaveBank waveBank;
        static SoundBank soundBank;
        static Cue musicCue;


        public AudioManager()
        {
            // GET returns whichever instance was constructed last.
            instance = this;

            // The null checks mean a second construction reuses the banks that are already loaded.
            if (audioEngine == null)
                audioEngine = new AudioEngine("Content/Audio/PhysicsLab.xgs");
            if (waveBank == null)
                waveBank = new WaveBank(audioEngine, "Content/Audio/Wave Bank.xwb");
            if (soundBank == null)
                soundBank = new SoundBank(audioEngine, "Content/Audio/Sound Bank.xsb");
        }

        /// <summary>
        /// The cue is created on the first call and written back to the caller's variable. Later
        /// calls only update it. With Rpm 50, Volume is 50*1.6+30 = 110 and Speed/Pitch is 70. Any
        /// exception thrown here is discarded.
        /// </summary>
        public void PlayMotor(float Rpm, ref Cue motorCue)
        {
            try
            {
                if (motorCue == null)
                    motorCue = soundBank.GetCue("Motor");

                float low_Volume = 30f;
                float low_Pitch = 20;

                motorCue.SetVariable("Volume", Rpm * 1.6f + low_Volume);
                motorCue.SetVariable("Speed/Pitch", Rpm + low_Pitch);

                // The variables are set on every call, so a playing motor follows the current Rpm
                // without restarting.
                if (motorCue.IsPlaying == true)
                    return;
                motorCue.Play();
            }
            catch {}
        }


        /// <summary>
        /// The previous music cue is replaced without being stopped. Volume keeps its current
        /// value, but pitch is reset to 50.
        /// </summary>
        public void PlayMusic(string cue)
        {
            musicCue = soundBank.GetCue(cue);

            ChangeMusicVolume(CurrentMusicVolume);
            ChangeMusicPitch(50);
            musicCue.Play();
        }

        /// <summary>
        /// A new cue starts only when there is none or the old one is stopped, stopping or
        /// disposed. Otherwise the running cue continues and only gets the current volume and
        /// pitch.
        /// </summary>
        public void PlayGameMusic()
        {
            if (musicCue == null)
            {
                musicCue = soundBank.GetCue("GameMusic");
                musicCue.Play();
            }

            else if (musicCue.IsStopped == true || musicCue.IsStopping == true || musicCue.IsDisposed == true)
            {
                musicCue = soundBank.GetCue("GameMusic");
                musicCue.Play();
            }

            ChangeMusicVolume(CurrentMusicVolume);
            ChangeMusicPitch(CurrentMusicPitch);
        }


        public void StopMusicSlowly()
        {
            Timer.CreateTimer(1.6f, () => StopMusic());
            Timer.CreateTimer(1.6f, () => CurrentMusicVolume = 100);

            // With i from 0 to 19, the steps fire at 0, 0.08, ... 1.52 seconds. The volume reaches
            // 0 before the stop scheduled at 1.6 seconds.
            for (int i = 0; i < 20; i++)
            {
                float Secs = 0.08f * i;
                Timer.CreateTimer(Secs, () => ChangeMusicVolume(CurrentMusicVolume -= 5f));
            }
        }
         

        public void StopMusic()
        {
            if (musicCue != null)
                musicCue.Stop(AudioStopOptions.AsAuthored);
        }

        public void ChangeMusicVolume(float in_Volume)
        {
            if (musicCue != null)
                musicCue.SetVariable("Volume", in_Volume);
        }

        public void ChangeMusicPitch(float in_Pitch)
        {
            if (musicCue != null)
                musicCue.SetVariable("Speed/Pitch", in_Pitch);
        }

        /// <summary>
        /// Only these four cue names play. Any other name does nothing, and failures are discarded
        /// only for Rope Stretch.
        /// </summary>
        public void ChangePitchVolumeAndPlay(string in_CueName, float in_Pitch, float in_Volume)
        {
            switch (in_CueName)
            {
                case "Plastic":
                    PlaySound(in_CueName,in_Volume, in_Pitch);
                    break;
                case "Dense Wood":
                    PlaySound(in_CueName,in_Volume, in_Pitch);
                    break;
                case "Metal Or Glass":
                     PlaySound(in_CueName,in_Volume, in_Pitch);
                    break;
                case "Rope Stretch":
                    try
                     {
                         PlaySound(in_CueName, in_Volume, in_Pitch);
                     }
                     catch{}
                     break;
            }
           
        }
         


        /// <summary>
        /// Each call fetches its own cue, so repeated calls can overlap.
        /// </summary>
        public void PlaySound(string cue, float in_Volume, float in_Pitch)
        {
            Cue SoundCue = soundBank.GetCue(cue);
            SoundCue.SetVariable("Volume", in_Volume);
            SoundCue.SetVariable("Speed/Pitch", in_Pitch);
            SoundCue.Play();
        }

 

        /// <summary>
        /// The cue plays with its authored variables, which are not adjusted here.
        /// </summary>
        public void PlaySound(string cue)
        {
            soundBank.PlayCue(cue);
        }

        public void Update(GameTime gameTime)
        {
            // If the engine has not been created, the countdowns below do not advance either.
            if (audioEngine == null)
                return;


            audioEngine.Update();

            TimeTillNextLight -= (float)gameTime.ElapsedRealTime.Milliseconds / 1000f;
            TimeTillNextMedium -= (float)gameTime.ElapsedRealTime.Milliseconds / 1000f;
            TimeTillNextHeavy -= (float)gameTime.ElapsedRealTime.Milliseconds / 1000f;
            TimeTillNextRopeStretch -= (float)gameTime.ElapsedRealTime.Milliseconds / 1000f;
        }

        private float TimeTillNextLight = 0;
        private float TimeTillNextMedium = 0;
        private float TimeTillNextHeavy = 0;
        private float TimeTillNextRopeStretch = 0;

    }
}
