/*
 * Adds an optional animated child to an environment object. After the base sprite setup, it looks
 * up a template in EnvironmentManager's animated-object list and clones it under this object. When
 * the clone carries a DecorAssetAnimator or a tk2dSpriteAnimator, it hides the static sprite's
 * renderer. Playback starts later through Invoke, after a random delay of zero to five seconds, so
 * copies created together don't all start at the same moment.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class AnimatedEnvObject : BaseEnvObject
    {
        GameObject goWithAnim;

        /// <summary>
        /// This has the same signature as the base Init and hides it rather than overriding it. It
        /// only runs when it is called through an AnimatedEnvObject reference, as
        /// EnvironmentManager.LoadData does.
        /// </summary>
        public void Init(EnvironmentType objType)
        {
            base.Init(objType);

            // The key is the sprite name plus "_Animated", so a type named Env_X looks for a name
            // containing X_Animated. Find returns the first list entry that matches or null, and
            // on null the object stays a plain static sprite.
            GameObject originalAnimatedEnvObject = EnvironmentManager.I.AnimatedEnvironmentObjects.Find((go) =>
            {
                return go.name.Contains(GetSpriteName(objType) + "_Animated");
            });

            if (originalAnimatedEnvObject != null)
            {
                goWithAnim = Instantiate(originalAnimatedEnvObject, Vector3.zero, Quaternion.identity);
                goWithAnim.transform.parent = transform;
                goWithAnim.transform.localPosition = Vector3.zero;
                goWithAnim.layer = LayerMask.NameToLayer("BackTexture");

                // Only the two sprite-replacing animators hide the base renderer. A clone with
                // only a DecorAssetWiggleAnimator leaves the static sprite visible.
                if (gameObject != null)
                {
                    if (goWithAnim.GetComponent<DecorAssetAnimator>() != null)
                    {
                        GetComponent<Renderer>().enabled = false;
                    }
                    if (goWithAnim.GetComponent<tk2dSpriteAnimator>() != null)
                    {
                        GetComponent<Renderer>().enabled = false;
                    }
                }

                PlayWithRandomDelay();
            }
        }

        void PlayWithRandomDelay()
        {
            // Invoke takes the method by its name as a string, so renaming PlayAfterDelay stops
            // the call without a compile error.
            Invoke("PlayAfterDelay", Random.Range(0f, 5f));
        }

        void PlayAfterDelay()
        {
            // Each animator type present on the clone is started, so a clone with several of them
            // plays them all.
            if (gameObject != null)
            {
                if (goWithAnim.GetComponent<DecorAssetAnimator>() != null)
                {
                    goWithAnim.GetComponent<DecorAssetAnimator>().Play();
                }
                if (goWithAnim.GetComponent<tk2dSpriteAnimator>() != null)
                {
                    goWithAnim.GetComponent<tk2dSpriteAnimator>().Play();
                }
                if (goWithAnim.GetComponent<DecorAssetWiggleAnimator>() != null)
                {
                    goWithAnim.GetComponent<DecorAssetWiggleAnimator>().Play();
                }
            }
        }
    }
}
