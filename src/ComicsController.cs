/*
 * Steps through a sequence of comic panels, each an Animator driven by the IsOpened bool.
 * ChangeComics closes the current panel, advances the index and opens the next, and it invokes
 * m_OnComicsFinished once the index passes the last panel. Opening a panel disables the tk2d UI
 * manager when one exists, and closing re-enables it. ChangeScene sets Player.I.NextScene and
 * loads the Loader scene. Awake starts the comics track when the scene name contains "Comics".
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class ComicsController : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// Every Animator in m_ComicsObjects needs a bool parameter with this name.
        /// </summary>
        private const string kIsOpenedBoolName = "IsOpened";

        #endregion



        #region Instance

        [SerializeField]
        private Animator[] m_ComicsObjects;

        [SerializeField]
        private UnityEvent m_OnComicsFinished;

        #endregion



        #region Private Fields

        /// <summary>
        /// The index starts at 0. ChangeComics closes the panel at this index before advancing, and
        /// this class never calls OpenPanel for index 0.
        /// </summary>
        private int m_CurrentComics;

        #endregion



        #region Unity Methods

        private void Awake()
        {
            if(Application.loadedLevelName.Contains("Comics")){
                AudioManager.I.PlayMusic(AudioClipId.music_comics);                
            }
        }

        #endregion



        #region Public Methods

        public void OpenPanel(Animator targetAnimator)
        {
            // An inactive panel is activated first, so its Animator can receive the bool.
            if(!targetAnimator.gameObject.activeInHierarchy)
                targetAnimator.gameObject.SetActive(true);
            
            targetAnimator.SetBool(kIsOpenedBoolName, true);
            
            if(tk2dUIManager.Instance__NoCreate)
                tk2dUIManager.Instance.enabled = false;
        }

        public void ClosePanel(Animator targetAnimator)
        {
            targetAnimator.SetBool(kIsOpenedBoolName, false);
            
            if(tk2dUIManager.Instance__NoCreate)
                tk2dUIManager.Instance.enabled = true;
        }

        /// <summary>
        /// For example, with 3 panels at index 2, the call closes panel 2, moves to 3 and invokes
        /// the finished event. Later calls hit the first check and invoke the event again without
        /// closing anything.
        /// </summary>
        public void ChangeComics()
        {
            if(m_CurrentComics > m_ComicsObjects.Length - 1)
            {
                m_OnComicsFinished.Invoke();
                return;
            }

            ClosePanel(m_ComicsObjects[m_CurrentComics]);
            
            m_CurrentComics++;
            
            if(m_CurrentComics > m_ComicsObjects.Length - 1)
            {
                m_OnComicsFinished.Invoke();
                return;
            }
            
            if(m_CurrentComics < m_ComicsObjects.Length)
                OpenPanel(m_ComicsObjects[m_CurrentComics]);
        }
        
        public void OnButtonClick()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
        }

        public void ChangeScene()   
        {

            // While only level 1 is available, the map always follows. Otherwise, the listed
            // CurrentLevel values go to MetaMap and every other level goes to Game_temp.
            if (Player.I.MaxAvailableLevel == 1)
            {
                Player.I.NextScene = "MetaMap"; 
            }
            else
            {
                switch (Player.I.CurrentLevel)
                {
                    case 14:
                    case 26:
                    case 37:
                    case 38:
                    case 49:
                    case 59:
                        Player.I.NextScene = "MetaMap"; 
                        break;
                    default:
                        Player.I.NextScene = "Game_temp"; 
                        break;
                }
            }

            if(tk2dUIManager.Instance__NoCreate)
                tk2dUIManager.Instance.enabled = true;

            // UI input is re-enabled before the Loader scene loads, so it is not left disabled by
            // an open panel.
            Application.LoadLevel("Loader");
        }

        #endregion
    }
}
