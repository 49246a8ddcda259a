/*
 * On Awake, uses user32 to find the top-level window whose title equals the product name and
 * replaces that title with the localized string for a fixed key.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace TimeManagerEngine
{
    public class WindowsSetTitle : MonoBehaviour
    {
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool SetWindowTextW(System.IntPtr hwnd, string lpString);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        public string m_LocalizationKey = "windowname_txt_ce";

        void Awake()
        {
            IntPtr window = FindWindow(null, Application.productName);
            // The key is assigned here again, so any value given to the field in the Inspector is
            // replaced before the lookup.
            m_LocalizationKey = "windowname_txt_ce";
            SetWindowTextW(window, LocalizationManager.GetLocalizedString(m_LocalizationKey));
        }
    }
}
