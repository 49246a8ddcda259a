/*
 * Shows a resource or worker icon from one atlas on the required tk2d sprite. The enum overload
 * maps each listed type to a fixed sprite name, or hides the renderer for values outside the valid
 * range. The string overload shows any sprite by name.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    [RequireComponent(typeof(tk2dSprite))]
    public class GameIconView : MonoBehaviour
    {

        public tk2dSprite iconSprite;

        public tk2dSpriteCollectionData iconsAtlas;

        public void SetIcon(ResourceType type)
        {
            // Res_MaxIndex is the upper bound: negative values and values at or above it hide the
            // renderer and return, so no sprite name is looked up for them.
            if ((int)type < 0 || (int)type >= (int)ResourceType.Res_MaxIndex)
            {
                iconSprite.GetComponent<Renderer>().enabled = false;
                return;
            }

            // A renderer hidden by an earlier out-of-range call is turned back on before the
            // sprite is set.
            if (!iconSprite.GetComponent<Renderer>().enabled)
            {
                iconSprite.GetComponent<Renderer>().enabled = true;
            }

            // An in-range type with no case here keeps the renderer on and leaves the previous
            // sprite in place.
            switch (type)
            {
                case ResourceType.Res_Food:
                    iconSprite.SetSprite(iconsAtlas, "resurses_food_1");
                    return;
                case ResourceType.Res_Wood:
                    iconSprite.SetSprite(iconsAtlas, "resurses_wood_1");
                    return;
                case ResourceType.Res_Stone:
                    iconSprite.SetSprite(iconsAtlas, "resurses_stone_1");
                    return;
                case ResourceType.Res_Gem:
                    iconSprite.SetSprite(iconsAtlas, "resurses_cristall_1");
                    return;
                case ResourceType.Res_Worker:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_builder");
                    return;
                case ResourceType.Res_Fireman:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_firefighter");
                    return;
                case ResourceType.Res_Wizard:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_mage");
                    return;
                case ResourceType.Res_Humorist:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_humorist");
                    return;
                case ResourceType.Res_Healer:
                    iconSprite.SetSprite(iconsAtlas, "ico_head_healer2");
                    return;
            }
        }

        /// <summary>
        /// The renderer is always re-enabled, and the name is passed on without checking.
        /// </summary>
        public void SetIcon(string name)
        {
            iconSprite.GetComponent<Renderer>().enabled = true;
            iconSprite.SetSprite(iconsAtlas, name);
        }

    }
}
