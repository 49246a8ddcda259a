/*
 * Soundtrack window that lets six tracks be played, paused and saved to disk. On first show it
 * lists the files in StreamingAssets/Audio, then pauses the menu music until OK stops the local
 * player and resumes it. Play and Pause act on the AudioClips entry at the button's index.
 * Download copies the file at the same index in AudioFiles to a path chosen in a save dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using Crosstales.FB;


namespace TimeManagerEngine
{
    public class CollectorsMusicPanel : wqWindowCustomClip
    {
        
        public AudioSource AudioPlayer;
        public AudioClip[] AudioClips;
        /// <summary>
        /// Holds file names relative to the Audio folder; filled once and kept for the life of the
        /// component.
        /// </summary>
        private List<string> AudioFiles = new List<string>();
        
        protected override void OnStartShow()
        {
            base.OnStartShow();

            // Filled only while empty, so reopening the window reuses the first scan.
            if (AudioFiles.Count == 0)
            {
                string path = GetAudioPath(string.Empty);
                string[] files = Directory.GetFiles(path);
                // An ordinal sort gives a fixed, culture-independent order, which the track
                // indices rely on.
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    // Skips any path that contains .meta anywhere; for example, a.ogg is kept and
                    // a.ogg.meta is dropped.
                    if (file.Contains(".meta"))
                    {
                        continue;
                    }                    

                    // Stripping the folder prefix leaves only the file name, e.g.
                    // dataPath/StreamingAssets/Audio/a.ogg becomes a.ogg, which GetAudioPath can
                    // turn back into the full path.
                    AudioFiles.Add(file.Substring(path.Length));

                }
            }

            AudioManager.I.PauseMusic();
        }

        public void OnButtonOk_Clicked()
        {
            if (AudioPlayer.isPlaying)
            {
                AudioPlayer.Stop();
            }

            AudioManager.I.ResumeMusic();
        
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);



        }
        private string GetAudioPath(string name)
        {
            // Built from Application.dataPath. An empty name yields the folder path with its
            // trailing slash, whose length is used to trim the scan results.
            return Application.dataPath + "/StreamingAssets/Audio/" + name;

        }

        void Play(int index)
        {
            
            // Clips are compared by name. A missing or different clip stops playback before the
            // clip is swapped.
            if (AudioPlayer.clip == null || AudioPlayer.clip.name != AudioClips[index].name)
            {
                AudioPlayer.Stop();
                AudioPlayer.clip = AudioClips[index];
            }

            // Pressing play on the clip that is already playing does nothing.
            if (!AudioPlayer.isPlaying)
            {
                AudioPlayer.Play();
            }
        }

        void Pause(int index)
        {

            // Pause only affects the clip at the same index; pausing track 2 while track 1 plays
            // has no effect.
            if (AudioPlayer.clip != null && AudioPlayer.clip.name == AudioClips[index].name)
            {
                if (AudioPlayer.isPlaying)
                {
                    AudioPlayer.Pause();
                }
                
            }
        }

        /// <summary>
        /// AudioFiles is in name order, which is the order of AudioClips.
        /// </summary>
        void Download(int index)
        {
            // index must be below AudioFiles.Count. The dialog is given the file name and the ogg
            // extension.
            var path = FileBrowser.SaveFile(AudioFiles[index], "ogg");

            // An empty or null path is treated as no choice, and nothing is copied.
            if (!String.IsNullOrEmpty(path))
            {
                // Overwrite is true, so an existing file at the chosen path is replaced.
                System.IO.File.Copy(GetAudioPath(AudioFiles[index]), path, true);
            }
        }

        public void OnTrack1PlayButton_Clicked()
        {
            Play(0);
        }

        public void OnTrack2PlayButton_Clicked()
        {
            Play(1);
        }

        public void OnTrack3PlayButton_Clicked()
        {
            Play(2);
        }

        public void OnTrack4PlayButton_Clicked()
        {
            Play(3);
        }

        public void OnTrack5PlayButton_Clicked()
        {
            Play(4);
        }

        public void OnTrack6PlayButton_Clicked()
        {
            Play(5);
        }

        public void OnTrack1PauseButton_Clicked()
        {
            Pause(0);
        }

        public void OnTrack2PauseButton_Clicked()
        {
            Pause(1);
        }

        public void OnTrack3PauseButton_Clicked()
        {
            Pause(2);
        }

        public void OnTrack4PauseButton_Clicked()
        {
            Pause(3);
        }

        public void OnTrack5PauseButton_Clicked()
        {
            Pause(4);
        }

        public void OnTrack6PauseButton_Clicked()
        {
            Pause(5);
        }

        public void OnTrack1DownloadButton_Clicked()
        {
            Download(0);
        }
        public void OnTrack2DownloadButton_Clicked()
        {
            Download(1);
        }
        public void OnTrack3DownloadButton_Clicked()
        {
            Download(2);
        }
        public void OnTrack4DownloadButton_Clicked()
        {
            Download(3);
        }
        public void OnTrack5DownloadButton_Clicked()
        {
            Download(4);
        }
        public void OnTrack6DownloadButton_Clicked()
        {
            Download(5);
        }
    }
}
