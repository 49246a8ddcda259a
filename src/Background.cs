/*
 * Sets the scene's ground sprite, the optional top background sprite and one particle pack from
 * the player's current level, once when the object starts. Levels fall into five bands: up to 13,
 * 14–25, 26–37, 38–49, and 50 or above. Each band names its own sprites in backAtlas. The top
 * sprite and the particle packs are skipped when unassigned, but backSprite must be assigned.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class Background : MonoBehaviour
    {
        #region members

        public tk2dSpriteCollectionData backAtlas;
        public tk2dBaseSprite backSprite;

        public tk2dBaseSprite topImageSprite;

        /// <summary>
        /// These are the particle packs for the bands. The two bands from 26 to 49 share the third
        /// pack.
        /// </summary>
        public GameObject m_ParticlesPack01;
        public GameObject m_ParticlesPack02;
        public GameObject m_ParticlesPack03;
        public GameObject m_ParticlesPack04;

        public bool gamestart = false;
        public bool particles1open = false;

        #endregion

        #region methods

        /// <summary>
        /// Start runs once, so a later change to CurrentLevel does not re-skin the scene. For
        /// example, level 30 fails the checks for 13 and 25 and passes the one for 37, which gives
        /// ground_2, background_2 and pack three.
        /// </summary>
        private void Start()
        {
            if (Player.I.CurrentLevel <= 13)
            {
                backSprite.SetSprite(backAtlas, "ground_5");

                if (topImageSprite != null)
                {
                    topImageSprite.SetSprite(backAtlas, "background_5");
                }

                if (m_ParticlesPack01 != null)
                {
                    m_ParticlesPack01.SetActive(true);
                }
            }
            else if (Player.I.CurrentLevel <= 25)
            {
                backSprite.SetSprite(backAtlas, "ground_3");

                if (topImageSprite != null)
                {
                    // This band's top sprite name follows a different pattern from the others and
                    // must match the atlas entry exactly.
                    topImageSprite.SetSprite(backAtlas, "back_ground_3");
                }

                if (m_ParticlesPack02 != null)
                {
                    m_ParticlesPack02.SetActive(true);
                }
            }
            else if (Player.I.CurrentLevel <= 37)
            {
                backSprite.SetSprite(backAtlas, "ground_2");

                if (topImageSprite != null)
                {
                    topImageSprite.SetSprite(backAtlas, "background_2");
                }

                if (m_ParticlesPack03 != null)
                {
                    m_ParticlesPack03.SetActive(true);
                }
            }
            else if (Player.I.CurrentLevel <= 49)
            {
                // Levels 38 to 49 get their own sprites but reuse m_ParticlesPack03.
                backSprite.SetSprite(backAtlas, "ground_4");
                if (topImageSprite != null)
                {
                    topImageSprite.SetSprite(backAtlas, "background_4");                    
                }

                if (m_ParticlesPack03 != null)
                {
                    m_ParticlesPack03.SetActive(true);
                }
            }
            else
            {
                // Every level above 49 falls here, however high it goes.
                backSprite.SetSprite(backAtlas, "ground_1");

                if (topImageSprite != null)
                {
                    topImageSprite.SetSprite(backAtlas, "background_1");
                }

                if (m_ParticlesPack04 != null)
                {
                    m_ParticlesPack04.SetActive(true);
                }
            }
        }
        #endregion

    }
}
