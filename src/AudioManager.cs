/*
 * Plays sound through a component that is created on first use and kept across scene loads.
 * Background music has its own AudioSource, while music and effects share a pool of AudioSources
 * that is reused once a source stops playing. Each music play is recorded under a new GUID id, and
 * each effect played by path is recorded under its source so it can be stopped by path. Delayed
 * effects wait in coroutines and can be cancelled through a shared flag. FreeSource clears a
 * reused source's old records, so a stale id or path never stops a newer sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NORTATRA
{
    /// <summary>
    /// Three kinds of sound: the background music (one at a time), music (each play gets an id
    /// to stop it by) and sound effects (fire and forget). Paths are Resources paths.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager m_instance;

        public static AudioManager Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed component as null, so a destroyed
                // manager is replaced by a new GameObject on the next access.
                if (m_instance == null)
                {
                    GameObject go = new GameObject("AudioManager");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<AudioManager>();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// path is null for a music started from a clip.
        /// </summary>
        private class Music
        {
            public AudioSource source;
            public string path;
        }

        /// <summary>
        /// An effect waiting out its delay; StopSoundEffect cancels it.
        /// </summary>
        private class PendingEffect
        {
            public string path;
            public bool cancelled;
        }

        /// <summary>
        /// Starts at full volume; PlayBgMusic applies it on every call.
        /// </summary>
        private float m_bgMusicVolume = 1f;
        private AudioSource m_bgSource;
        /// <summary>
        /// Shared by music and effects; FreeSource skips entries that have become null.
        /// </summary>
        private List<AudioSource> m_sources = new List<AudioSource>();
        /// <summary>
        /// Entries leave through StopMusicByGUID or when FreeSource hands their source out again.
        /// </summary>
        private Dictionary<string, Music> m_musics = new Dictionary<string, Music>();
        /// <summary>
        /// Only effects played by path are recorded; effects started from a clip can't be stopped
        /// by StopSoundEffect.
        /// </summary>
        private Dictionary<AudioSource, string> m_effectPaths = new Dictionary<AudioSource, string>();
        /// <summary>
        /// Holds only effects whose delay has not yet ended; PlayEffectLater removes each one when
        /// it wakes.
        /// </summary>
        private List<PendingEffect> m_pending = new List<PendingEffect>();
        /// <summary>
        /// Filled only when a caller passes cache = true.
        /// </summary>
        private Dictionary<string, AudioClip> m_clipCache = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Applies at once to the music playing.
        /// </summary>
        public float bgMusicVolume
        {
            get { return m_bgMusicVolume; }
            set
            {
                m_bgMusicVolume = value;
                if (m_bgSource != null)
                {
                    m_bgSource.volume = value;
                }
            }
        }

        /// <summary>
        /// The same clip already playing goes on without a restart; a null clip stops it.
        /// </summary>
        public void PlayBgMusic(AudioClip clip, bool loop = true)
        {
            if (m_bgSource == null)
            {
                // This source is not added to m_sources, so FreeSource never hands it to music or
                // effects.
                m_bgSource = gameObject.AddComponent<AudioSource>();
            }
            if (clip == null)
            {
                m_bgSource.Stop();
                m_bgSource.clip = null;
                return;
            }
            m_bgSource.loop = loop;
            m_bgSource.volume = m_bgMusicVolume;
            // Loop and volume are still updated above, so a repeat call with the same clip can
            // change them without restarting it.
            if (m_bgSource.clip == clip && m_bgSource.isPlaying)
            {
                return;
            }
            m_bgSource.clip = clip;
            m_bgSource.Play();
        }

        /// <summary>
        /// delay is in game time; cache keeps the loaded clip for later plays.
        /// </summary>
        public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f, bool cache = false)
        {
            // Gets null for an empty path or a missing resource, and then nothing plays.
            AudioClip clip = LoadClip(path, cache);
            if (clip == null)
            {
                return;
            }
            PlayEffect(clip, path, volume, delay);
        }

        public void PlaySoundEffect(AudioClip clip, float volume = 1f, float delay = 0f)
        {
            if (clip == null)
            {
                return;
            }
            PlayEffect(clip, null, volume, delay);
        }

        /// <summary>
        /// Also cancels effects of this path still waiting for their delay.
        /// </summary>
        public void StopSoundEffect(string path)
        {
            // Marks the effect only; its coroutine checks the flag when the delay ends and then
            // skips playing.
            foreach (PendingEffect pending in m_pending)
            {
                if (pending.path == path)
                {
                    pending.cancelled = true;
                }
            }
            // Sources are collected first because removing from a Dictionary while enumerating it
            // throws.
            List<AudioSource> stopped = new List<AudioSource>();
            foreach (KeyValuePair<AudioSource, string> pair in m_effectPaths)
            {
                if (pair.Value == path)
                {
                    stopped.Add(pair.Key);
                }
            }
            foreach (AudioSource source in stopped)
            {
                source.Stop();
                m_effectPaths.Remove(source);
            }
        }

        /// <summary>
        /// Returns the id for StopMusicByGUID, or an empty string when there is no such clip.
        /// fadeIn is not used (the game never asks for it).
        /// </summary>
        public string PlayMusic(string path, float volume = 1f, bool loop = false, bool fadeIn = false, bool cache = false)
        {
            AudioClip clip = LoadClip(path, cache);
            if (clip == null)
            {
                // StopMusicByGUID ignores this empty id, so callers can pass it back without
                // checking.
                return string.Empty;
            }
            return StartMusic(clip, path, volume, loop);
        }

        public string PlayMusic(AudioClip clip, float volume = 1f, bool loop = false, bool fadeIn = false)
        {
            if (clip == null)
            {
                return string.Empty;
            }
            return StartMusic(clip, null, volume, loop);
        }

        /// <summary>
        /// An unknown or empty id does nothing.
        /// </summary>
        public void StopMusicByGUID(string id)
        {
            Music music;
            if (string.IsNullOrEmpty(id) || !m_musics.TryGetValue(id, out music))
            {
                return;
            }
            // The source stays in the pool, and once stopped FreeSource can reuse it.
            m_musics.Remove(id);
            if (music.source != null)
            {
                music.source.Stop();
            }
        }

        public void StopMusicByPath(string path)
        {
            // Ids are gathered first because StopMusicByGUID removes entries from m_musics.
            List<string> ids = new List<string>();
            foreach (KeyValuePair<string, Music> pair in m_musics)
            {
                if (pair.Value.path == path)
                {
                    ids.Add(pair.Key);
                }
            }
            foreach (string id in ids)
            {
                StopMusicByGUID(id);
            }
        }

        private AudioClip LoadClip(string path, bool cache)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            AudioClip clip;
            // A cached clip that Unity has destroyed compares equal to null and falls through to a
            // fresh load.
            if (m_clipCache.TryGetValue(path, out clip) && clip != null)
            {
                return clip;
            }
            clip = Resources.Load<AudioClip>(path);
            if (clip == null)
            {
                Debug.LogWarning("AudioManager: no audio clip at " + path);
                return null;
            }
            if (cache)
            {
                m_clipCache[path] = clip;
            }
            return clip;
        }

        private void PlayEffect(AudioClip clip, string path, float volume, float delay)
        {
            // A zero or negative delay plays at once, with no pending entry.
            if (delay <= 0f)
            {
                StartEffect(clip, path, volume);
                return;
            }
            PendingEffect pending = new PendingEffect();
            pending.path = path;
            m_pending.Add(pending);
            // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the effect keeps
            // waiting.
            StartCoroutine(PlayEffectLater(clip, pending, volume, delay));
        }

        private IEnumerator PlayEffectLater(AudioClip clip, PendingEffect pending, float volume, float delay)
        {
            yield return new WaitForSeconds(delay);
            // Removed before the check so the list never keeps finished or cancelled entries.
            m_pending.Remove(pending);
            if (!pending.cancelled)
            {
                StartEffect(clip, pending.path, volume);
            }
        }

        private void StartEffect(AudioClip clip, string path, float volume)
        {
            AudioSource source = FreeSource();
            source.clip = clip;
            source.loop = false;
            source.volume = volume;
            source.Play();
            // A null path comes from the clip overload and leaves the effect untracked.
            if (path != null)
            {
                m_effectPaths[source] = path;
            }
        }

        private string StartMusic(AudioClip clip, string path, float volume, bool loop)
        {
            AudioSource source = FreeSource();
            source.clip = clip;
            source.loop = loop;
            source.volume = volume;
            source.Play();
            Music music = new Music();
            music.source = source;
            music.path = path;
            // Every play gets its own id, so two plays of the same path can be stopped one by one,
            // or together through StopMusicByPath.
            string id = Guid.NewGuid().ToString();
            m_musics[id] = music;
            return id;
        }

        /// <summary>
        /// A finished speaker, or a new one. A speaker taken again drops the finished music or
        /// effect it played before.
        /// </summary>
        private AudioSource FreeSource()
        {
            // Takes the first source that is not playing. For example, with A playing and B
            // finished, B is reused and its old records are cleared.
            AudioSource free = null;
            foreach (AudioSource source in m_sources)
            {
                if (source != null && !source.isPlaying)
                {
                    free = source;
                    break;
                }
            }
            if (free == null)
            {
                // With every pooled source busy, the pool grows by one. There is no upper limit.
                free = gameObject.AddComponent<AudioSource>();
                m_sources.Add(free);
                return free;
            }
            // When a finished source is handed out again, its old effect path and music ids are
            // dropped. A stale id then does nothing instead of stopping the new sound.
            m_effectPaths.Remove(free);
            List<string> ids = new List<string>();
            foreach (KeyValuePair<string, Music> pair in m_musics)
            {
                if (pair.Value.source == free)
                {
                    ids.Add(pair.Key);
                }
            }
            foreach (string id in ids)
            {
                m_musics.Remove(id);
            }
            return free;
        }
    }
}
