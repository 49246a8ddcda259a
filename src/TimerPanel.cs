/*
 * Runs the level clock and the three-star rating. Outside the MainMenu scene, Start resets the
 * stars to the maximum, shows the level label and starts IE_UpdateTimer. The coroutine runs only
 * when the selected profile's complexity is nonzero, and it advances levelTime every 0.2 s. It
 * checks levelTime against TaskManager's three limits in order: amount03, then amount02, then
 * amount01. Ahead of each limit it plays a warning animation and a clock sound. When a limit
 * passes, it hides a star and lowers currStarsAmount, and on every step it maps the time onto the
 * progress bar. PauseTimer and _levelstart are set by the start windows.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class TimerPanel : wqLocalSingletonBehaviour<TimerPanel>
    {
        public tk2dTextMesh levelNumber;

        public tk2dUIProgressBar timeProgress;

        public GameObject timeProgressFiller;

        public ParticleSystem hideEffect;
        public GameObject[] stars;

        public Animation[] starsAnims;
        
        public bool _levelstart;

        private float levelTime;
        private int currIndex;
        public bool PauseTimer;

        /// <summary>
        /// Bar value at each limit: it starts at 1, is 0.5 at amount03, 0.2 at amount02 and 0 at
        /// amount01.
        /// </summary>
        private float[] progressValue = { 0.5f, 0.2f, 0.0f };
        /// <summary>
        /// Index 0 of the three one-shot flag arrays belongs to amount03, index 1 to amount02 and
        /// index 2 to amount01.
        /// </summary>
        private bool[] isNeedHidding = { true, true, true };
        private bool[] isNeedAnimating = {true, true, true};
        private bool[] isNeedAlert = { true, true, true };
        private Vector3 hideEffectPos = Vector3.zero;

        /// <summary>
        /// A star's warning animation starts this many time units before its limit; the clock sound
        /// starts alertDelaySeconds before it.
        /// </summary>
        private float offLevelTimeToAnim = 5.0f;
        private float alertDelaySeconds = 10.0f;

        private void Start()
        {
            if (Application.loadedLevelName != "MainMenu")
            {
                // Each level starts at MAX_STARS; the hide steps below set it to 2, then 1, then
                // 0.
                Player.Instance.currStarsAmount = Player.MAX_STARS;

                levelNumber.text = string.Format(LocalizationManager.GetLocalizedString("game_txt_level"), Player.Instance.CurrentLevel);
                levelNumber.Commit();



                StartCoroutine(IE_UpdateTimer());


            }
        }

        public IEnumerator IE_UpdateTimer()
        {
            // With complexity 0 the coroutine ends at once, so no time is counted and no star is
            // lost.
            if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity != 0)
            {
                while (true)
                {
                    timeProgressFiller.SetActive(true);
                    timeProgress.gameObject.SetActive(true);

                    if (currIndex > 3)
                    {
                        currIndex = 0;

                    }

                    // Each pass waits 0.2 s and then adds 0.1 times the game time scale, so at
                    // scale 1 levelTime grows at about half the real-time rate.
                    yield return new WaitForSeconds(0.2f);

                    float freezTime = 1.0f;
                    // The FreezeTime boost stops the clock only above level 18.
                    if (BoostsManager.I.boosts[BoostsManager.BoostType.FreezeTime].isWorking && Player.I.CurrentLevel>18)
                        freezTime = 0.0f;
                    else freezTime = 1.0f;

                    float curDTime = 0.1f * AppTimer.Instance.gameTimeScale * freezTime;

                    // PauseTimer overrides both the scale and the boost.
                    if (PauseTimer)
                        curDTime = 0;

                    levelTime += curDTime;

                    //анимация

                    if (isNeedAnimating[0] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount03 - levelTime)
                    {
                        // The else-if chain starts at most one animation per step; with amount03 =
                        // 60, the first star animates once levelTime passes 55.
                        starsAnims[0].Play();
                        isNeedAnimating[0] = false;
                    }

                    else if (isNeedAnimating[1] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount02 - levelTime)
                    {
                        starsAnims[1].Play();
                        isNeedAnimating[1] = false;
                    }

                    else if (isNeedAnimating[2] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount01 - levelTime)
                    {
                        starsAnims[2].Play();                        
                        isNeedAnimating[2] = false;
                    }
                   

                    //звуки
                    
                    if (isNeedAlert[0] && (levelTime + alertDelaySeconds) >= TaskManager.I.endCodtitionAmount03)
                    {
                        // The sound checks are separate ifs, so two can play on the same step;
                        // with amount02 = 90 the second sounds once levelTime reaches 80.
                        Debug.Log("===>timer start audio 1 ");
                        isNeedAlert[0] = false;

                        AudioManager.I.PlaySound(AudioClipId.sound_clocking);

                    }

                    if (isNeedAlert[1] && (levelTime + alertDelaySeconds) >= TaskManager.I.endCodtitionAmount02)
                    {
                        Debug.Log("===>timer start audio 2 ");
                        isNeedAlert[1] = false;
                        AudioManager.I.PlaySound(AudioClipId.sound_clocking);

                    }

                    if (isNeedAlert[2] && (levelTime + alertDelaySeconds) >= TaskManager.I.endCodtitionAmount01)
                    {
                        Debug.Log("===>timer start audio 3 ");
                        isNeedAlert[2] = false;
                        AudioManager.I.PlaySound(AudioClipId.sound_clocking);

                    }                  
                    
                    //оставить в костыле для гарантированной работы скрытия последней звезды
                    if (TaskManager.Instance.endCodtitionAmount03 == 0)
                    {
                        // Zero limits become 100 here, before the hide checks and the band
                        // formulas that divide by them.
                        Debug.Log("===>timer start kostil1 ");
                        TaskManager.Instance.endCodtitionAmount03 = 100;
                    }

                    if (TaskManager.Instance.endCodtitionAmount02 == 0)
                    {
                        Debug.Log("===>timer start kostil2 ");
                        TaskManager.Instance.endCodtitionAmount02 = 100; 
                    }

                    if (TaskManager.Instance.endCodtitionAmount01 == 0)
                    {
                        Debug.Log("===>timer start kostil3 ");
                        TaskManager.Instance.endCodtitionAmount01 = 100;
                    }

                    // No star is hidden until StartPanel sets _levelstart. The else-if lets only
                    // one star go per step, so limits passed together are handled on consecutive
                    // steps.
                    if (isNeedHidding[0] && levelTime >= TaskManager.Instance.endCodtitionAmount03&& _levelstart)
                    {
                        Debug.Log("===>timer start hide1 " );
                        Player.Instance.currStarsAmount = 2;
                        isNeedHidding[0] = false;
                        StartCoroutine(IE_HideStar(0));
                        // currIndex picks the progress band used below.
                        currIndex = 1;
                    }

                    else if (isNeedHidding[1] && levelTime >= TaskManager.Instance.endCodtitionAmount02 && _levelstart)
                    {
                        Debug.Log("===>timer start hide2 ");
                        Player.Instance.currStarsAmount = 1;
                        isNeedHidding[1] = false;
                        
                        StartCoroutine(IE_HideStar(1));
                        currIndex = 2;
                    }

                    else if (isNeedHidding[2] && levelTime >= TaskManager.Instance.endCodtitionAmount01 && _levelstart)
                    {
                        Debug.Log("===>timer start hide3 ");
                        Player.Instance.currStarsAmount = 0;
                        isNeedHidding[2] = false;
                        StartCoroutine(IE_HideStar(2));
                        currIndex = 3;
                    }

                    if (currIndex == 0)
                    {
                        // Band 0 falls linearly from 1 to 0.5; with amount03 = 60 and levelTime 30
                        // the value is 1 - 0.5 * 0.5 = 0.75.
                        timeProgress.Value = 1 - (1 - progressValue[0]) * (levelTime / TaskManager.Instance.endCodtitionAmount03);
                    }
                    else if (currIndex == 1)
                    {
                        Debug.Log("===>timer start progress2 ");
                        // Divides by amount02 - amount03, taken as at least 1, so equal limits (the
                        // fallback above sets unset ones to 100 alike) pass the band at once.
                        timeProgress.Value = progressValue[0] - (progressValue[0] - progressValue[1]) * (levelTime - TaskManager.Instance.endCodtitionAmount03) / Mathf.Max(1, TaskManager.Instance.endCodtitionAmount02 - TaskManager.Instance.endCodtitionAmount03);
                    }
                    else if (currIndex == 2)
                    {
                        Debug.Log("===>timer start progress3 ");
                        // Band 2 falls from 0.2 to 0; amount02 = 90, amount01 = 120 and levelTime
                        // 105 give 0.2 - 0.2 * 15 / 30 = 0.1.
                        timeProgress.Value = progressValue[1] - (progressValue[1] - progressValue[2]) * (levelTime - TaskManager.Instance.endCodtitionAmount02) / Mathf.Max(1, TaskManager.Instance.endCodtitionAmount01 - TaskManager.Instance.endCodtitionAmount02);
                    }
                    else if (currIndex == 3)
                    {
                        timeProgress.Value = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The star is hidden at once. The single shared hideEffect is moved to the star, played,
        /// and disabled 0.2 s after it stops, so overlapping hides move the same effect.
        /// </summary>
        private IEnumerator IE_HideStar(int index)
        {
            Debug.Log("===>timer hide stars ");
             stars[index].SetActive(false);
            hideEffectPos = stars[index].transform.localPosition;
            hideEffectPos.z = hideEffect.transform.localPosition.z;
            hideEffect.transform.localPosition = hideEffectPos;
            hideEffect.gameObject.SetActive(true);
            hideEffect.Play();
            while (hideEffect.isPlaying)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(0.2f);

            hideEffect.gameObject.SetActive(false);

        }
    }
}
