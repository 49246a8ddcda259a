/*
 * Displays one trophy icon and drives the shared description popup. UpdateGraphics picks the icon
 * from type and uses a disabled variant while the player's count for that achievement is below
 * one. The icon is redrawn on every enable and on Init. The press and release handlers open and
 * close AchievementDescription.Instance, passing either this element or the CollectionElement on
 * the same GameObject, depending on IsAchivmentPush. getTittle and getDescription look up string
 * keys from the name of the first child's current sprite, not from type.
 */
using UnityEngine;
using System.Collections.Generic;
using TimeManagerEngine;


namespace TimeManagerEngine
{
    public class AchievementElement : MonoBehaviour
    {
        /// <summary>
        /// Used both as the index into Player.Instance.achievements and as the switch value that
        /// picks the sprite; set in the inspector or by Init.
        /// </summary>
        public AchievementType type;
        public tk2dSpriteCollectionData trophieAtlas;
        public tk2dBaseSprite trophieSprite;

        public FinishPanel finishPanel;
        public bool FinishPanelPosition;

        public bool OpenInLevel;

        public bool CollectionItem;

        /// <summary>
        /// Passed unchanged to AchievementDescription.Instance.Show on press; defaults to 1.
        /// </summary>
        public float offsetDirection = 1.0f;

        private int achievmCount;
        /// <summary>
        /// Reset at the start of each UpdateGraphics call, so a disabled suffix never carries over
        /// from an earlier draw.
        /// </summary>
        private string suffix = string.Empty;

        /// <summary>
        /// Filled in Awake with the same fourteen sprite names that getTittle and getDescription
        /// recognise.
        /// </summary>
        private List<string> collitemName = new List<string>();

        /// <summary>
        /// When true, UpdateGraphics shrinks the icon to 0.45 scale; when false, the scale already
        /// on the sprite is kept.
        /// </summary>
        public bool Onlevel;


        /// <summary>
        /// Chooses what the press handler sends to the popup: this element when true, the
        /// CollectionElement on the same GameObject when false.
        /// </summary>
        public bool IsAchivmentPush = true;

        private void Awake()
        {
            // Clearing first keeps the list at exactly these fourteen entries.
            collitemName.Clear();
            collitemName.Add("coll_anchor");
            collitemName.Add("coll_crystal_ball");
            collitemName.Add("coll_figurinegnome");
            collitemName.Add("coll_fortification_book");
            collitemName.Add("coll_harpy_helmet");
            collitemName.Add("coll_kraken_tentacle");
            collitemName.Add("coll_magic_coral");
            collitemName.Add("coll_magic_wand");
            collitemName.Add("coll_shark_jaws");
            collitemName.Add("coll_standardvictory");
            collitemName.Add("coll_troll_club");
            collitemName.Add("coll_troll_crown");
            collitemName.Add("coll_troll_shield");
            collitemName.Add("coll_wizards_hat");
        }
        private void OnEnable()
        {
            // Redrawing on each enable lets the icon reflect achievement counts that changed while
            // the object was inactive.
            UpdateGraphics();
        }

        /// <summary>
        /// Sets the type and redraws at once, so an element configured at runtime does not wait for
        /// its next enable to show the right icon.
        /// </summary>
        public void Init(AchievementType val)
        {
            type = val;

            UpdateGraphics();
        }

        public void OnButtonAchievement_Down()
        {
            
            if (IsAchivmentPush)
            {
                AchievementDescription.Instance.Show(this, offsetDirection);
            }
            else
            {
                // Needs a CollectionElement on this same GameObject; the extra true argument
                // matches the call CollectionElement makes itself.
                AchievementDescription.Instance.Show(GetComponent<CollectionElement>(), offsetDirection, true);
            }
           
        }

        public void OnButtonAchievement_Up()
        {
            // Release hides the popup whichever branch opened it.
            AchievementDescription.Instance.Hide();
        }

        void UpdateGraphics()
        {
            suffix = string.Empty;

            // (int)type must be a valid index into achievements. For example, a Gardener count of
            // 0 gives the sprite gardener_dis, and a count of 1 or more gives gardener.
            if (Player.Instance.achievements[(int)type] < 1)
            {
                suffix = "_dis";
            }

            // Only the true case touches scale; otherwise the scale set in the scene stays as it
            // is.
            if(Onlevel == true) 
            {
                trophieSprite.scale = new Vector3(0.45f, 0.45f);
              
            }
            
            // Sprite names do not always match the enum names (Worker uses working, Gremlin100
            // uses troll). A type with no case here leaves the previous sprite in place.
            switch (type)
            {
                case AchievementType.Gardener:
                    trophieSprite.SetSprite(trophieAtlas, "gardener" + suffix);
                    break;
                case AchievementType.Worker:
                    trophieSprite.SetSprite(trophieAtlas, "working" + suffix);
                    break;
                case AchievementType.Builder:
                    trophieSprite.SetSprite(trophieAtlas, "builder" + suffix);
                    break;
                case AchievementType.Gremlin100:
                    trophieSprite.SetSprite(trophieAtlas, "troll" + suffix);
                    break;
                case AchievementType.Humourist:
                    trophieSprite.SetSprite(trophieAtlas, "funny" + suffix);
                    break;
                case AchievementType.Expert01:
                    trophieSprite.SetSprite(trophieAtlas, "expert01" + suffix);
                    break;
                case AchievementType.Expert02:
                    trophieSprite.SetSprite(trophieAtlas, "expert02" + suffix);
                    break;
                case AchievementType.Expert03:
                    trophieSprite.SetSprite(trophieAtlas, "expert03" + suffix);
                    break;
                case AchievementType.Expert04:
                    trophieSprite.SetSprite(trophieAtlas, "expert04" + suffix);
                    break;
                case AchievementType.AllTrophies:
                    trophieSprite.SetSprite(trophieAtlas, "all_trophies" + suffix);
                    break;
                case AchievementType.BestoftheBest:
                    trophieSprite.SetSprite(trophieAtlas, "best" + suffix);
                    break;
                case AchievementType.ClearRoads:
                    trophieSprite.SetSprite(trophieAtlas, "clearroad" + suffix);
                    break;
                case AchievementType.Miller:
                    trophieSprite.SetSprite(trophieAtlas, "miller" + suffix);
                    break;
                case AchievementType.OctopusHunter:
                    trophieSprite.SetSprite(trophieAtlas, "octopus" + suffix);
                    break;
                case AchievementType.Healer:
                    trophieSprite.SetSprite(trophieAtlas, "healer" + suffix);
                    break;
            }
        }
        /// <summary>
        /// The key comes from the first child's current tk2dSprite name, not from type. The element
        /// therefore needs at least one child carrying a tk2dSprite, and that sprite's name must be
        /// one of the coll_ names below to get a real key.
        /// </summary>
        public string getTittle()
        {
            tk2dSprite sprite = transform.GetChild(0).GetComponent<tk2dSprite>();
            switch (sprite.CurrentSprite.name)
            {
                case "coll_anchor":
                    return "collinfopanel_title_03";
                case "coll_crystal_ball":
                    return "collinfopanel_title_02";
                case "coll_figurinegnome":
                    return "collinfopanel_title_08";
                case "coll_fortification_book":
                    return "collinfopanel_title_07";
                case "coll_harpy_helmet":
                    return "collinfopanel_title_01";
                case "coll_kraken_tentacle":
                    return "collinfopanel_title_09";
                case "coll_magic_coral":
                    return "collinfopanel_title_04";
                case "coll_magic_wand":
                    return "collinfopanel_title_13";
                case "coll_shark_jaws":
                    return "collinfopanel_title_06";
                case "coll_standardvictory":
                    return "collinfopanel_title_05";
                case "coll_troll_club":
                    return "collinfopanel_title_14";
                case "coll_troll_crown":
                    return "collinfopanel_title_14";
                case "coll_troll_shield":
                    return "collinfopanel_title_06";
                case "coll_wizards_hat":
                    return "collinfopanel_title_05";

            }
            // Fallback returned for any sprite name not listed above.
            return "nn";
        }
        /// <summary>
        /// Uses the same lookup as getTittle and returns the description key with the same numeric
        /// suffix for each name. Unknown names also give nn.
        /// </summary>
        public string getDescription()
        {
            tk2dSprite sprite = transform.GetChild(0).GetComponent<tk2dSprite>();
            switch (sprite.CurrentSprite.name)
            {
                case "coll_anchor":
                    return "collinfopanel_description_03";
                case "coll_crystal_ball":
                    return "collinfopanel_description_02";
                case "coll_figurinegnome":
                    return "collinfopanel_description_08";
                case "coll_fortification_book":
                    return "collinfopanel_description_07";
                case "coll_harpy_helmet":
                    return "collinfopanel_description_01";
                case "coll_kraken_tentacle":
                    return "collinfopanel_description_09";
                case "coll_magic_coral":
                    return "collinfopanel_description_04";
                case "coll_magic_wand":
                    return "collinfopanel_description_13";
                case "coll_shark_jaws":
                    return "collinfopanel_description_06";
                case "coll_standardvictory":
                    return "collinfopanel_description_05";
                case "coll_troll_club":
                    return "collinfopanel_description_14";
                case "coll_troll_crown":
                    return "collinfopanel_description_14";
                case "coll_troll_shield":
                    return "collinfopanel_description_06";
                case "coll_wizards_hat":
                    return "collinfopanel_description_05";

            }
            return "nn";
        }
    }
}
