/*
 * Holds an app key string for Android and one for iOS in private static fields, beside a public
 * static Init entry point that takes no arguments.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class AppodealController
    {
        #region Static

        [SerializeField]
        private static string m_AndroidAppKey = "YOUR_ANDROID_APP_KEY";

        [SerializeField]
        private static string m_iOSAppKey = "YOUR_IOS_APP_KEY";

        #endregion
        
        #region Public Methods

        public static void Init()
        {
        }

        #endregion
    }
}
