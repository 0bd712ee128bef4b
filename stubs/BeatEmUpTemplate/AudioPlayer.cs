// Stand-in for the template's AudioPlayer: the project's AudioControl under the library's name, registered with GlobalAudioPlayer.
using UnityEngine;

namespace BeatEmUpTemplate
{
    public class AudioPlayer : AudioControl
    {
        void OnEnable()
        {
            GlobalAudioPlayer.audioPlayer = this;
        }

        public void playSFX(string name)
        {
            PlayNow(name);
        }

        public void playSFXAtPosition(string name, Vector3 position)
        {
            PlayNow(name);
        }

        public void playSFXAtPosition(string name, Vector3 position, Transform parent)
        {
            PlayNow(name, parent);
        }

        public void playMusic(string name)
        {
            PlayNow(name);
        }
    }
}
