/*
 * Collects sound and scene objects created for a cutscene so they can be released together.
 * Dispose asks the audio player to fade out each sound over the given duration and destroys the
 * other objects from last added to first, leaving both lists empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cinematics
{
    public class DisposableCutsceneObjects
    {
        private List<GameObject> sounds = new List<GameObject>();
        private List<GameObject> gameObjects = new List<GameObject>();

        public void Add(GameObject obj)
        {
            if (obj != null)
                gameObjects.Add(obj);
        }

        public void AddSound(GameObject sound)
        {
            if (sound != null)
                sounds.Add(sound);
        }

        /// <summary>
        /// Identical to AddSound: looping and one-shot sounds share one list.
        /// </summary>
        public void AddSoundLoop(GameObject sound)
        {
            if (sound != null)
                sounds.Add(sound);
        }

        public void Dispose(float fadeDuration)
        {
            for (int i = 0; i < sounds.Count; ++i)
            {
                // Skips entries that Unity reports as destroyed since they were added.
                if (sounds[i] != null)
                {
                    AudioPlayer.GetAudioPlayer().FadeOutSound(sounds[i], fadeDuration);
                }

            }
            sounds.Clear();
            
            while (gameObjects.Count > 0)
            {
                Object.Destroy(gameObjects[gameObjects.Count - 1]);
                gameObjects.RemoveAt(gameObjects.Count - 1);
            }
        }
    }
}
