using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    /// <summary>
    /// The scene between scenes: the logo shows for a short moment, then the scene that the leaving
    /// scene wrote into Player.NextScene is loaded.
    /// </summary>
    public class LoaderManager : MonoBehaviour
    {
        [SerializeField]
        private float loadingTime = 0.5f;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(loadingTime);

            Application.LoadLevel(Player.I.NextScene);
        }
    }
}
