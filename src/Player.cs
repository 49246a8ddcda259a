/*
 * Player gives the game one shared object over the data in PlayerProfile.I.data. Nearly every
 * property reads or writes either the shared GameData settings or the PlayerData entry keyed by
 * the selected profile name. Values are clamped on the way in, and change events are raised for
 * volume, tutorial, dialog, selection and resource changes. Setters change only memory; nothing
 * reaches disk until Save, SaveLevelData or AddPlayer calls PlayerProfile.I.Save. Resources are
 * kept apart in an in-memory ResourcesAmount, and adding or removing them can play a fly-up or
 * fall-down effect at a world position.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class Player
    {
        public static Player Instance				{ get { return instance; } }
        public static Player I						{ get { return instance; } }
        public event Action<ResourcesAmount>		event_resourcesAmountChanged;
        public event Action<bool>					event_tutorialSkippedChanged;
        public event Action<string>					event_selectedIdChanged;
        public event Action							event_sound_volume_changed;
        public event Action							event_music_volume_changed;
        public event Action							event_tutorial_enabled_changed;
        public event Action							event_dialog_enabled_changed;

		static Player instance = new Player();

		public const int MAX_IDS = 6;
		public const int MIN_LEVEL = 1;
		public const int MAX_LEVEL = 59;
		public const int MAX_STARS = 3;

        public const int MAX_COMICS = 7;

        /// <summary>
        /// Held only in memory: it is not a field of GameData, so Save does not write it and each
        /// run starts from a new ResourcesAmount.
        /// </summary>
        private     ResourcesAmount		resourcesHave = new ResourcesAmount();
        private     string				nextScene = "Game_temp";

		/// <summary>
		/// Read by SaveLevelData as the result to record for the current level; it is not reset
		/// there.
		/// </summary>
		public int currStarsAmount;
        public int buildingsRepairCount;
        public string NextScene
		{
			get { return nextScene;  }
			set { nextScene = value; }
		}

        public bool IsNeedCheckRatePanelState = true;

        private Player()
		{
			Load ();
		}

		/// <summary>
		/// Keeps the best result per level in slot currentLevel - 1, so level 1 maps to index 0 and
		/// level 59 to index 58. Example: stored 2 and currStarsAmount 3 gives 3; stored 3 and
		/// currStarsAmount 1 keeps 3. New profiles start every slot at -1, so even a 0-star result
		/// replaces it.
		/// </summary>
		public void SaveLevelData()
		{
			if(PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].levelStars[PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel - 1] < currStarsAmount)
			{
				PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].levelStars [PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel - 1] = currStarsAmount;
			}

			// Three stars at complexity 2 sets the level's maxComplexityStarslevels entry to 1,
			// and nothing here clears it. AddPlayer sets complexity to 1, so a profile reaches
			// this branch only after its complexity is changed to 2.
			if (currStarsAmount == MAX_STARS && PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].complexity == 2) {
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].maxComplexityStarslevels [PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].currentLevel - 1] = 1;
				Debug.Log ("level " + (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].currentLevel - 1).ToString () + "  complexity " + PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].complexity.ToString ());
			}

			// Writes the whole GameData, including every profile and the shared settings, not only
			// this level.
			Save();
		}

		public ResourcesAmount ResourcesHave
		{
			get { return resourcesHave; }
		}

		/// <summary>
		/// Mute is derived from volume 0 rather than stored. Unmuting sets 100, not the volume held
		/// before muting; for example volume 40, then mute, then unmute gives 100.
		/// </summary>
		public bool IsMuteMusic
		{
			get { return PlayerProfile.I.data.musicVolume == 0; }
			set {	MusicVolume = value ? 0 : 100; }
		}

		public bool IsMuteSound
		{
			get { return PlayerProfile.I.data.soundVolume == 0; }
			set {	SoundVolume = value ? 0 : 100; }
		}

		/// <summary>
		/// Clamped to 0..100, so 150 stores 100 and -10 stores 0. The event fires on every set,
		/// even when the value does not change, and the new value is persisted only by a later
		/// Save.
		/// </summary>
		public int MusicVolume
		{
			get { return PlayerProfile.I.data.musicVolume; }
			set
			{
				PlayerProfile.I.data.musicVolume = Mathf.Clamp(value, 0, 100);
				if (event_music_volume_changed != null)
					event_music_volume_changed();
			}
		}

		/// <summary>
		/// Same clamping and event rule as MusicVolume; a fresh GameData starts this at 50, against
		/// 100 for music.
		/// </summary>
		public int SoundVolume
		{
			get { return PlayerProfile.I.data.soundVolume; }
			set
			{
				PlayerProfile.I.data.soundVolume = Mathf.Clamp(value, 0, 100);
				if (event_sound_volume_changed != null)
					event_sound_volume_changed();
			}
		}

		/// <summary>
		/// Requires a selected id that is a key of ids. Unlike SelectedId, this property and the
		/// other per-profile properties index it directly and throw KeyNotFoundException otherwise.
		/// </summary>
		public int CurrentLevel
		{
			get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel; }
			set
			{
				PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel = value;

				// The stored level is clamped to MIN_LEVEL..MAX_LEVEL, but MaxAvailableLevel
				// receives the raw value and clamps it itself. Setting 70 stores 59 in both;
				// setting 0 stores 1 as the current level and leaves the maximum unchanged unless
				// it is below 1.
				if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel < MIN_LEVEL)
					PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel = MIN_LEVEL;

				if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel > MAX_LEVEL)
                    PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentLevel = MAX_LEVEL;

				MaxAvailableLevel = value;
			}
		}

		/// <summary>
		/// Only raises the stored maximum, then clamps it into 1..59: with 12 stored, setting 5
		/// keeps 12 and setting 20 stores 20. Moving CurrentLevel back to an earlier level
		/// therefore never lowers the maximum.
		/// </summary>
		public int MaxAvailableLevel
		{
			get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel; }
			set
			{
				if (value > PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel)
					PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel = value;

				if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel < MIN_LEVEL)
					PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel = MIN_LEVEL;

				if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel > MAX_LEVEL)
                    PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxAvailableLevel = MAX_LEVEL;
            }
		}

		public bool Fullscreen
		{
			get { return PlayerProfile.I.data.fullscreen; }
			set 
			{
				// On Android and iOS the setter returns before storing, so the saved flag is
				// unchanged and no resolution call is made.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					return;
				
				PlayerProfile.I.data.fullscreen = value;

				if (PlayerProfile.I.data.fullscreen)
				{
					// Full screen uses the last entry of Screen.resolutions; windowed mode is
					// fixed at 1024 by 768. Load assigns this property from the saved flag, which
					// reapplies the mode at startup.
					Resolution res = Screen.resolutions [Screen.resolutions.Length - 1];
					Screen.SetResolution (res.width, res.height, true);
				}
				else
				{
					Screen.SetResolution (1024, 768, false);
				}
			}
		}
		
		public bool SystemCursor
		{
			get { return PlayerProfile.I.data.systemCursor; }
			set
			{
				// Ignored on Android and iOS, as with Fullscreen.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					return;
				
				PlayerProfile.I.data.systemCursor = value;
			}
		}

		/// <summary>
		/// Floored at 0 with no upper limit; a fresh GameData starts at 7.
		/// </summary>
		public int LevelsCountToShowRatePanel
		{
			get { return PlayerProfile.I.data.LevelsCountToShowRatePanel;  }
			set { PlayerProfile.I.data.LevelsCountToShowRatePanel = Mathf.Max(0, value);  }
		}
		/// <summary>
		/// These array getters return the selected profile's stored arrays, so writing an element
		/// changes the profile directly; the change is persisted by the next Save.
		/// </summary>
		public int[] achievements
		{
			get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].achievements; }
		}
        public int[] levelStars
        {
			get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].levelStars; }
        }
        public int[] maxComplexityStarslevels
        {
			get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].maxComplexityStarslevels; }
        }
        public int[] levelUnlock
        {
			get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].levelUnlock; }
        }
		public int[] collectionitemUnlock
        {
			get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].collectionitemUnlock; }
        }
		public bool isGameBought
		{
			get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].isGameBought; }
			set { PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].isGameBought = value; }
		}
		public int[] comicsShowed
		{
			get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].comicsShowed; }
		}
		/// <summary>
		/// Returns the dictionary's live key collection, which reflects later AddPlayer and
		/// DeletePlayer calls; changing ids while enumerating it throws.
		/// </summary>
		public System.Collections.Generic.ICollection<string> Ids
		{
            get { return PlayerProfile.I.data.ids.Keys; }
        }

		public bool TutorialEnabled
		{
			get	{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialEnabled; }
			set
			{ 
				PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialEnabled = value;
				if (event_tutorial_enabled_changed != null)
					event_tutorial_enabled_changed ();
			}
		}
		
		public bool DialogEnabled
		{
			get	{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].dialogEnabled; }
			set	
			{
				PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].dialogEnabled = value;
				if (event_dialog_enabled_changed != null)
					event_dialog_enabled_changed ();
			}
		}

		public string SelectedId
		{
			get 
			{
				// A null or missing selection is repaired on read by storing the last key in the
				// dictionary's enumeration, without raising event_selectedIdChanged. With no
				// profiles the stored value is returned unchanged.
				if (PlayerProfile.I.data.selectedId == null || !PlayerProfile.I.data.ids.ContainsKey (PlayerProfile.I.data.selectedId))
				{
					if (PlayerProfile.I.data.ids.Count != 0)
                        PlayerProfile.I.data.selectedId = PlayerProfile.I.data.ids.Keys.LastOrDefault();
				}
				return PlayerProfile.I.data.selectedId;
			}
			set
			{
				// The setter does not check that the name exists; it stores any value, including
				// null, and passes that same value to listeners.
				PlayerProfile.I.data.selectedId = value;
				if (event_selectedIdChanged != null)
					event_selectedIdChanged(value);
			}
		}

		/// <summary>
		/// Each of these counters is clamped to 0..100 after assignment, so 130 stores 100 and -5
		/// stores 0.
		/// </summary>
		public int HumoristFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].humoristFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].humoristFullCount = value;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].humoristFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].humoristFullCount = 0;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].humoristFullCount > 100)
                    PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].humoristFullCount = 100;
            }
		}

		public int HealerFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].healerFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].healerFullCount = value;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].healerFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].healerFullCount = 0;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].healerFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].healerFullCount = 100;
			}
		}

		public int TrollFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].trollFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].trollFullCount = value;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].trollFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].trollFullCount = 0;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].trollFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].trollFullCount = 100;
			}
		}

		public int WorkerFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].workerFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].workerFullCount = value;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].workerFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].workerFullCount = 0;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].workerFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].workerFullCount = 100;
			}
		}

		public int repairbuildingFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].repairbuildingFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].repairbuildingFullCount = value;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].repairbuildingFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].repairbuildingFullCount = 0;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].repairbuildingFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].repairbuildingFullCount = 100;
			}
		}

		public int gardentreeFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gardentreeFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gardentreeFullCount = value;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gardentreeFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gardentreeFullCount = 0;
			
				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gardentreeFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gardentreeFullCount = 100;
			}
		}
		
		public int GremlinFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gremlinFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gremlinFullCount = value;

				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gremlinFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gremlinFullCount = 0;

				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gremlinFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].gremlinFullCount = 100;
			}
		}
		
		public int WizardFullCount
		{
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].wizardFullCount; }
			set
			{
				PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].wizardFullCount = value;

				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].wizardFullCount < 0)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].wizardFullCount = 0;

				if (PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].wizardFullCount > 100)
					PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].wizardFullCount = 100;
			}
		}

        /// <summary>
        /// The crash and disease settings pass straight through with no range checks; AddPlayer
        /// does not set them, so new profiles hold 0 for each.
        /// </summary>
        public int crashbuildEnabled
        {
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].crashbuildenabled;  }
			set { PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].crashbuildenabled = value; }
        }
        public float crash_minTime
        {
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].crash_minTime;  }
			set { PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].crash_minTime = value; }
        }
        public float crash_maxTime
        {
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].crash_maxTime;  }
			set { PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].crash_maxTime = value; }
        }

        public int diseaseEnabled
        {
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].diseaseEnabled;  }
			set { PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].diseaseEnabled = value; }
        }
        public float disease_minTime
        {
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].disease_minTime;  }
			set { PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].disease_minTime = value; }
        }
        public float disease_maxTime
        {
			get { return PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].disease_maxTime;  }
			set { PlayerProfile.I.data.ids [PlayerProfile.I.data.selectedId].disease_maxTime = value; }
        }

		public void AddResources(ResourcesAmount resources, BaseMapObject obj = null)
		{
			// The effect position comes from the object's transform; a null object becomes
			// Vector3.zero, which the overload below treats as no effect.
			AddResources(resources, obj == null ? Vector3.zero : obj.transform.position);
		}

		public void AddResources(ResourcesAmount resources, Vector3 effPos)
		{
			resourcesHave.AddResources(resources);

			if (event_resourcesAmountChanged != null)
				event_resourcesAmountChanged(resourcesHave);				

			// Vector3.zero means no effect, so an object standing exactly at the world origin also
			// gets none. The resources are added and listeners are notified before the effect is
			// created.
			if (effPos != Vector3.zero) 
			{
				var eff = EffectManager.I.CreateEffect (EffectType.kEffect_ResourceGroup, false);
				EffectResourcesGroup effRes = eff.gameObject.GetComponent<EffectResourcesGroup> ();
				effRes.Play (resources, effPos, EffectType.kEffect_FlyUpResurces);
			}
		}

		public bool DecreaseResources(ResourcesAmount resourcesToDecrease, BaseMapObject obj = null)
		{
			return DecreaseResources (resourcesToDecrease, obj == null ? Vector3.zero : obj.transform.position);
		}

		public bool DecreaseResources(ResourcesAmount resourcesToDecrease, Vector3 effPos)
		{
			bool ok = resourcesHave.DecreaseResources (resourcesToDecrease, true);

			// When the decrease reports failure, every resource index from 0 up to Res_MaxIndex is
			// floored at 0, so no amount stays negative; if the call had left a resource at -2, it
			// becomes 0.
			if (!ok)
			{
				for (int i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
				{
					resourcesHave[i] = Mathf.Max(0, resourcesHave[i]);
				}
			}
			
			// Listeners and the fall-down effect run whether or not the decrease succeeded, and
			// the effect shows the requested amount, not what was actually removed.
			if (event_resourcesAmountChanged != null) 
				event_resourcesAmountChanged.Invoke (resourcesHave);

			if (effPos != Vector3.zero) 
			{
				var eff = EffectManager.I.CreateEffect (EffectType.kEffect_ResourceGroup, false);
				EffectResourcesGroup effRes = eff.gameObject.GetComponent<EffectResourcesGroup> ();
				effRes.Play (resourcesToDecrease, effPos, EffectType.kEffect_FallDownResource);
			}

			return ok;
		}

		public void Load()
		{
            // Replaces the data with a fresh read and drops unsaved changes; the Fullscreen
            // assignment then reapplies the saved display mode, which the setter skips on mobile.
            PlayerProfile.I.Load();

			Fullscreen = PlayerProfile.I.data.fullscreen;
		}

		public void Save()
		{
			PlayerProfile.I.Save();
		}
		
	   public void AddPlayer(string name)
	   {
		  // Builds a profile with MAX_LEVEL slots in each level array: stars at -1 so any first
		  // result counts as an improvement, unlock flags at 1, complexity 1 and level 1. The
		  // collection and achievement arrays have fixed lengths of 14 and 15.
		  int i=0;
		  PlayerData playerdata = new PlayerData();
		  
		  playerdata.levelStars             = new int[MAX_LEVEL];
		  for(i=0;i<MAX_LEVEL;++i)
		  {
			playerdata.levelStars[i] =-1;
		  }
		  playerdata.maxComplexityStarslevels             = new int[MAX_LEVEL];
		  for(i=0;i<MAX_LEVEL;++i)
		  {
			playerdata.maxComplexityStarslevels[i] =0;
		  }
		  playerdata.levelUnlock            = new int[MAX_LEVEL];
		  for(i=0;i<MAX_LEVEL;++i)
		  {
			playerdata.levelUnlock[i] = 1;
		  }
		  playerdata.complexity             = 1;
		  playerdata.collectionitemUnlock = new int[14];
		  for(i=0;i<14;++i)
		  {
			playerdata.collectionitemUnlock[i]=0;
		  }
		  playerdata.achievements           = new int[15];
		  for(i=0;i<15;++i)
		  {
			playerdata.achievements[i] =0;
		  }
		  playerdata.comicsShowed = new int[MAX_COMICS];
		  for (i = 0; i < MAX_COMICS; ++i)
		  {
			playerdata.comicsShowed[i] = 0;
		  }

          playerdata.isGameBought           = true;

		  playerdata.tutorialEnabled        = true;
		  playerdata.dialogEnabled          = true;
		  playerdata.currentLevel           = 1;
		  playerdata.maxAvailableLevel      = 1;
		  playerdata.workerFullCount        = 0;
		  playerdata.gardentreeFullCount    = 0;
		  playerdata.humoristFullCount      = 0;
		  playerdata.healerFullCount        = 0;
		  playerdata.repairbuildingFullCount= 0;
		  playerdata.gremlinFullCount       = 0;
		  playerdata.wizardFullCount        = 0;
		  playerdata.trollFullCount         = 0;
          
		  // Dictionary.Add throws ArgumentException for a name that already exists, before the
		  // selection changes or anything is saved. Otherwise the new profile becomes selected,
		  // raising event_selectedIdChanged, and the whole GameData is written.
		  PlayerProfile.I.data.ids.Add(name,playerdata);
		  this.SelectedId = name;
          Save();
       }
	   
	   public void DeletePlayer()
	   {	   
           // Removes the selected profile and selects the last remaining key, or null when none
           // remain. Unlike AddPlayer, nothing is saved here; the removal reaches disk with the
           // next Save.
           PlayerProfile.I.data.ids.Remove(PlayerProfile.I.data.selectedId);
		   this.SelectedId = PlayerProfile.I.data.ids.Keys.LastOrDefault();
       }
	   
	   public void SelectPlayer(string name )
	   {
			// The name is not checked against ids: the per-profile properties throw until a valid
			// one is selected, though reading SelectedId repairs the selection.
			this.SelectedId = name;
       }
    }
}
