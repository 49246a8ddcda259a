/*
 * Credits window whose OK button swaps it for the settings panel.
 */
using UnityEngine;

namespace TimeManagerEngine {
		public class CreditsPanel : wqWindowCustomClip {

				public void OnButtonOk_Clicked() {
						wqSingleWindowManager.Instance.wndManager.ChangeWndTo ("SettingsPanel");
				}

		}

}
