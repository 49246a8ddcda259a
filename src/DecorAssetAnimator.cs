/*
 * Cross-fades the frames of the animator's default clip instead of flipping between them. Two
 * child sprites hold the current and the next frame: one fades out while the other fades in over
 * TimeFade, then the pair holds for TimeDelay before moving on, wrapping back to the first frame.
 * Awake hides the component's own renderer and builds the two children. Play starts the loop,
 * which then keeps going through coroutines.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class DecorAssetAnimator : tk2dSpriteAnimator
    {
          /// <summary>
          /// Hold time between fades, waited out by the Delay coroutine.
          /// </summary>
          public float TimeDelay = 1f;
          /// <summary>
          /// Length of each cross-fade, used by the first step and every later one.
          /// </summary>
          public float TimeFade = 1f;

          private tk2dSprite sprite1;
          private tk2dSprite sprite2;
          private int frameCount;
          private int nextFrameNum;
          private int currentFrameNum;
          private tk2dSprite spriteCurrent;
          private tk2dSprite spriteNext;
          /// <summary>
          /// Counts completed fades; a step is done when both of its fades have ended.
          /// </summary>
          private int counEndSpriteAnim;

          private void Awake() {
              if (GetComponent<Renderer>()) {
                  GetComponent<Renderer>().enabled = false;
              }
              Init();
          }

          private void Init()
          {
              // A cross-fade needs two frames; with fewer, no child sprites are made and the
              // sprite fields stay unset.
              if (DefaultClip.frames.Length < 2)
              {
                  Debug.LogError("DecorAssetAnimator.Init() Clip " + DefaultClip.name + " have 1 or 0 frames!");
                  return;
              }

              GameObject go1 = new GameObject("Sprite1", new[] { typeof(MeshRenderer), typeof(tk2dSprite) });
              go1.transform.SetParent(gameObject.transform);
              go1.transform.localPosition = Vector3.zero;
              // Both children go on the BackTexture layer, which is looked up by name.
              go1.layer = LayerMask.NameToLayer("BackTexture");
              sprite1 = go1.GetComponent<tk2dSprite>();

              GameObject go2 = new GameObject("Sprite2", new[] { typeof(MeshRenderer), typeof(tk2dSprite) });
              go2.transform.SetParent(gameObject.transform);
              go2.transform.localPosition = Vector3.zero;
              go2.layer = LayerMask.NameToLayer("BackTexture");
              sprite2 = go2.GetComponent<tk2dSprite>();
              
              frameCount = DefaultClip.frames.Length;
              
              nextFrameNum = 1;
              currentFrameNum = 0;
              spriteCurrent = sprite1;
              spriteNext = sprite2;
              // Frame 0 starts fully visible and frame 1 hidden, ready for the first fade.
              spriteCurrent.SetSprite(DefaultClip.frames[0].spriteCollection, DefaultClip.frames[0].spriteId);
              spriteCurrent.alpha = 1f;
              spriteNext.SetSprite(DefaultClip.frames[1].spriteCollection, DefaultClip.frames[1].spriteId);
              spriteNext.alpha = 0f;
          }

          public void Play()
          {
              PlayNextFrame(TimeFade);
          }

          /// <summary>
          /// Example with three frames: the first call fades from frame 0 to frame 1 and leaves
          /// current 1, next 2; the next call fades 1 to 2, leaving current 2, next 0; the call
          /// after that fades 2 to 0, wrapping around.
          /// </summary>
          private void PlayNextFrame(float time) 
          {
              spriteCurrent.SetSprite(DefaultClip.frames[currentFrameNum].spriteCollection, DefaultClip.frames[currentFrameNum].spriteId);
              spriteNext.SetSprite(DefaultClip.frames[nextFrameNum].spriteCollection, DefaultClip.frames[nextFrameNum].spriteId);
              // The first sprite is given the frame just faded in and fades out while the second
              // fades in the new frame, so the two sprites keep their roles without swapping.
              StartCoroutine(ChangeAlpha(1f, 0f, time, spriteCurrent));
              StartCoroutine(ChangeAlpha(0f, 1f, time, spriteNext));
              currentFrameNum = nextFrameNum;
              if (nextFrameNum + 1 >= DefaultClip.frames.Length)
              {
                  nextFrameNum = 0;
              }
              else 
              {
                  nextFrameNum++;
              }
          }

          private void CheckStartDelay() 
          {
              // Only the second finished fade of a step starts the hold, so the next step begins
              // once both sprites have settled.
              if (counEndSpriteAnim >= 2)
              {
                  counEndSpriteAnim = 0;
                  StartCoroutine(Delay(TimeDelay));
              }
          }

          private IEnumerator ChangeAlpha(float startAlpha, float endAlpha, float time, tk2dSprite sprite)
          {
              float elapsedTime = 0;
              // Lerp clamps its fraction at 1, so the last loop pass lands exactly on endAlpha;
              // when time is 0 or less the loop is skipped and the sprite stays at alpha 0.
              sprite.alpha = 0;
              while (elapsedTime < time)
              {
                  elapsedTime += Time.deltaTime;
                  sprite.alpha = Mathf.Lerp(startAlpha, endAlpha, elapsedTime / time);
                  yield return null;
              }
              counEndSpriteAnim++;
              CheckStartDelay();
          }

          private IEnumerator Delay(float delayTime) 
          {
              float elapsedTime = 0;

              while (elapsedTime < delayTime)
              {
                  elapsedTime += Time.deltaTime;
                  yield return null;
              }
              // After the hold the next step starts, so a single Play call keeps the animation
              // running indefinitely.
              PlayNextFrame(TimeFade);
          }

    }

}
