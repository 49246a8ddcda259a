/*
 * Shows one collectible item icon and opens the shared description popup while it is pressed. Init
 * records the ObjectType, and UpdateGraphics maps it to a sprite name in collectAtlas at a fixed
 * 0.6 scale. Press and release call AchievementDescription.Instance Show and Hide, passing this
 * element and offsetDirection.
 */
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine {
public class CollectionElement : MonoBehaviour
{
    /// <summary>
    /// Written by Init and again by the matching case in UpdateGraphics, so it ends up as the type
    /// last drawn.
    /// </summary>
    public ObjectType objType;
    public tk2dSpriteCollectionData collectAtlas;
    public tk2dBaseSprite collectSprite;

    /// <summary>
    /// Forwarded unchanged to Show on press.
    /// </summary>
    public float offsetDirection = 1.0f;


    private void Update()
    {
    }
    public void Init(int id, ObjectType type)
    {
            objType = type;
            UpdateGraphics(id,type);
    }

    public void UpdateGraphics(int id, ObjectType type)
    {
      
            // Scale is applied before the switch, so it is set even for a type that has no case
            // below.
            collectSprite.scale = new Vector3(0.6f, 0.6f);
            // Atlas names differ from the enum in places; for example, Res_coll_figurinegnome
            // draws figurine_of_the_gnome and Res_coll_troll_crown draws troll_chief_crown. An
            // unlisted type keeps the current sprite.
            switch (type)
            {
                case ObjectType.Res_coll_anchor:
                    collectSprite.SetSprite(collectAtlas, "anchor");
                    objType = ObjectType.Res_coll_anchor;
                    break;
                case ObjectType.Res_coll_crystal_ball:
                    collectSprite.SetSprite(collectAtlas, "crystal_ball");
                    objType = ObjectType.Res_coll_crystal_ball;
                    break;
                case ObjectType.Res_coll_figurinegnome:
                    collectSprite.SetSprite(collectAtlas, "figurine_of_the_gnome");
                    objType = ObjectType.Res_coll_figurinegnome;
                    break;
                case ObjectType.Res_coll_fortification_book:
                    collectSprite.SetSprite(collectAtlas, "fortification_book");
                    objType = ObjectType.Res_coll_fortification_book;
                    break;
                case ObjectType.Res_coll_harpy_helmet:
                    collectSprite.SetSprite(collectAtlas, "harpy_helmet");
                    objType = ObjectType.Res_coll_harpy_helmet;
                    break;
                case ObjectType.Res_coll_kraken_tentacle:
                    collectSprite.SetSprite(collectAtlas, "kraken_tentacle");
                    objType = ObjectType.Res_coll_kraken_tentacle;
                    break;
                case ObjectType.Res_coll_magic_coral:
                    collectSprite.SetSprite(collectAtlas, "magic_coral");
                    objType = ObjectType.Res_coll_magic_coral;
                    break;
                case ObjectType.Res_coll_magic_wand:
                    collectSprite.SetSprite(collectAtlas, "magic_wand");
                    objType = ObjectType.Res_coll_magic_wand;
                    break;
                case ObjectType.Res_coll_shark_jaws:
                    collectSprite.SetSprite(collectAtlas, "shark_jaws");
                    objType = ObjectType.Res_coll_shark_jaws;
                    break;
                case ObjectType.Res_coll_standardvictory:
                    collectSprite.SetSprite(collectAtlas, "standard_of_victory");
                    objType = ObjectType.Res_coll_standardvictory;
                    break;
                case ObjectType.Res_coll_troll_club:
                    collectSprite.SetSprite(collectAtlas, "troll_club");
                    objType = ObjectType.Res_coll_troll_club;
                    break;
                case ObjectType.Res_coll_troll_crown:
                    collectSprite.SetSprite(collectAtlas, "troll_chief_crown");
                    objType = ObjectType.Res_coll_troll_crown;
                    break;
                case ObjectType.Res_coll_troll_shield:
                    collectSprite.SetSprite(collectAtlas, "troll_shield");
                    objType = ObjectType.Res_coll_troll_shield;
                    break;
                case ObjectType.Res_coll_wizards_hat:
                    collectSprite.SetSprite(collectAtlas, "wizard's_hat");
                    objType = ObjectType.Res_coll_wizards_hat;
                    break;
            }
        
    }

    public void OnButtonAchievement_Down()
    {
        // The third argument, true, is the same one AchievementElement passes when it forwards a
        // CollectionElement.
        AchievementDescription.Instance.Show(this, offsetDirection,true);
    }

    public void OnButtonAchievement_Up()
    {
        AchievementDescription.Instance.Hide();
    }
}
}
