/*
 * Shows one static environment sprite for a level object and stores the object's numeric id and
 * type. Init either hides the renderer for Env_None or sets the sprite named after the type's enum
 * member.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class BaseEnvObject : MonoBehaviour {

        #region members

        public tk2dSpriteCollectionData objectsEnvAtlas;

        public tk2dBaseSprite spriteEnvObject;

        /// <summary>
        /// EnvironmentManager sets this from the level data. Nothing in this class reads it.
        /// </summary>
        int objectID;
        EnvironmentType objectType;

        #endregion


        #region props
        public int ObjectID
        {
            get { return objectID; }
            set { objectID = value; }
        }

        public EnvironmentType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        #endregion


        #region methods

        public void Init(EnvironmentType objType)
        {
            objectType = objType;

            // For Env_None the renderer is turned off and the sprite is left as it was.
            if (objType == EnvironmentType.Env_None)
            {
                GetComponent<Renderer>().enabled = false;
                return;
            }

            spriteEnvObject.SetSprite(objectsEnvAtlas, GetSpriteName(objType));
            GetComponent<Renderer>().enabled = true;
        }

        public string GetSpriteName(EnvironmentType objType)
        {
            // For a member named Env_X this gives X. Replace removes every "Env_" in the name, not
            // only a leading one.
            return objType.ToString().Replace("Env_", string.Empty);
        }
        #endregion

    }
}
