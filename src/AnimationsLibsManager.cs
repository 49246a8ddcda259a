/*
 * Returns the serialized waterlily tk2d sprite animation for waterlily objects, and null for every
 * other object.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class AnimationsLibsManager : wqGlobalSingletonBehaviour<AnimationsLibsManager>
    {
        [SerializeField]
        private tk2dSpriteAnimation waterlilySpriteAnimation;


        public tk2dSpriteAnimation GetSpriteAnimationForObj(BaseObject obj)
        {
            if (obj.IsWaterlily)
            {
                return waterlilySpriteAnimation;
            }
            return null;
        }
    }
}
