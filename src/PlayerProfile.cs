/*
 * Persists all player settings and profiles as one BinaryFormatter object graph in player.dat
 * under Application.persistentDataPath. The singleton loads on construction; Player reads and
 * writes the public data field directly and then calls Save, which overwrites the whole file.
 * GameData holds the shared settings and a dictionary of PlayerData keyed by profile name, and
 * both are marked Serializable so the formatter can write them.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TimeManagerEngine
{
    public class PlayerProfile
    {
        public static PlayerProfile Instance				 { get { return instance; } }
		public static PlayerProfile I						 { get { return instance; } }
        public GameData data;
        static PlayerProfile instance = new PlayerProfile();
        
        private PlayerProfile()
       {
           Load();
       }
       
       public void Load()
       {
		   // data is cleared first so that a missing or unreadable file falls through to the
		   // defaults below.
		   data = null;
		   if (File.Exists (Application.persistentDataPath + "/player.dat")) 
		   {
				BinaryFormatter bf = new BinaryFormatter ();
				FileStream file = File.Open (Application.persistentDataPath + "/player.dat", FileMode.Open); 
				// Only SerializationException is handled; the finally block closes the stream on
				// every path out of the try.
				try
				{
					data = (GameData)bf.Deserialize (file);
				}
				catch (SerializationException e)
				{
					// A damaged file, or one from another version, starts a new profile below.
					Debug.LogWarning ("player.dat could not be read: " + e.Message);
				}
				finally
				{
					file.Close ();
				}
		   }
		   if (data == null)
		   {
                // First-run defaults: music 100, sound 50, full screen, no profiles and an empty
                // selection, which Player's SelectedId getter keeps as it is until a profile
                // exists.
                data                        = new GameData();
                data.musicVolume            = 100;
                data.soundVolume            = 50;
                data.fullscreen             = true;
                data.isBannerEnabled        = true;
                data.selectedId             = string.Empty;
				data.ids                    = new Dictionary<string, PlayerData>();
		   }
       }
	   
        public void Save()
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create truncates any existing file, so each Save replaces all stored profiles
            // with the current data.
            FileStream file = File.Create (Application.persistentDataPath + "/player.dat");
			bf.Serialize (file, data);
            file.Close();
        }
    }

    [Serializable]
    public class PlayerData
    {
        public bool tutorialEnabled;
        public int  currentLevel;
        public int  maxAvailableLevel;

        public int[] levelStars;
		public int[] achievements;
        public int[] comicsShowed;
        public int[] levelUnlock;
		public int[] maxComplexityStarslevels;

        public bool dialogEnabled = true;
        
        public int humoristFullCount;
        public int workerFullCount;
        public int healerFullCount;
        public int gardentreeFullCount;
        public int repairbuildingFullCount;
        public int trollFullCount;
        public int gremlinFullCount;
        public int wizardFullCount;

        public int complexity;
        public int[] collectionitemUnlock;
        public int chestProductOpen;
        public int bridgeRestore;
        public int amountResourcesСollected;
        public int crashbuildenabled;
        public float crash_minTime;
        public float crash_maxTime;
        public int diseaseEnabled;
        public float disease_minTime;
        public float disease_maxTime;
        public bool isGameBought = true;
    }
	
	[Serializable]
    public class GameData
    {
		public int musicVolume;
		public int soundVolume;
        public bool fullscreen;
        public bool systemCursor;
        
       public string selectedId;
       public Dictionary<string,PlayerData> ids = new Dictionary<string, PlayerData>();
	   
       /// <summary>
       /// Default for a new GameData; Player.LevelsCountToShowRatePanel keeps it at 0 or above.
       /// </summary>
       public int LevelsCountToShowRatePanel = 7;
       public int RatePanelState;

	   public bool isBannerEnabled;
    }
}
