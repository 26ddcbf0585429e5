using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    /// <summary>
    /// Songs and sounds loaded once under names of the game's choosing, then played by name.
    /// </summary>
    public class AudioManager : GameComponent
    {
        Dictionary<string, Song> songs = new Dictionary<string, Song>();
        Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        Dictionary<string, List<SoundEffectInstance>> playing = new Dictionary<string, List<SoundEffectInstance>>();
        float musicVolume = 1;

        /// <summary>
        /// The volume of the sounds played after it is set, 0 to 1.
        /// </summary>
        public float SoundVolume { get; set; }

        /// <summary>
        /// 0 silences the song without stopping it.
        /// </summary>
        public float MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = MathHelper.Clamp(value, 0, 1);
                MediaPlayer.Volume = musicVolume;
            }
        }

        public AudioManager(Game game)
            : base(game)
        {
            SoundVolume = 1;
        }

        public void LoadSong(string name, string assetName)
        {
            songs[name] = Game.Content.Load<Song>(assetName);
        }

        public void PlaySong(string name, bool repeat)
        {
            MediaPlayer.IsRepeating = repeat;
            MediaPlayer.Volume = musicVolume;
            MediaPlayer.Play(songs[name]);
        }

        public void LoadSound(string name, string assetName)
        {
            sounds[name] = Game.Content.Load<SoundEffect>(assetName);
            playing[name] = new List<SoundEffectInstance>();
        }

        public void PlaySound(string name)
        {
            playing[name].RemoveAll(instance => instance.State == SoundState.Stopped);

            SoundEffectInstance sound = sounds[name].CreateInstance();
            sound.Volume = SoundVolume;
            sound.Play();
            playing[name].Add(sound);
        }

        public void StopSound(string name)
        {
            foreach (SoundEffectInstance instance in playing[name])
                instance.Stop();
            playing[name].Clear();
        }

        /// <summary>
        /// True while any sound played under that name has not finished.
        /// </summary>
        public bool IsSoundPlaying(string name)
        {
            return playing[name].Exists(instance => instance.State == SoundState.Playing);
        }
    }
}
