/*
 * Single-button message window whose title and body come from GUIPanelsParams at show time. OK
 * runs GUIPanelsParams.OnMessageOk if it is set and leaves closing to it; otherwise the panel
 * hides itself.
 */
using UnityEngine;

namespace TimeManagerEngine {
	public class MessagePanel : wqWindowCustomClip {

		[SerializeField] tk2dTextMesh textTitle;
		[SerializeField] tk2dTextMesh textBody;

		protected override void OnStartShow () {

			textTitle.text = GUIPanelsParams.messageTitle;
			textTitle.Commit ();

			textBody.text = GUIPanelsParams.messageBody;
			textBody.Commit ();

			base.OnStartShow ();
		}

		public void OnButtonClick_Ok() {

			if (GUIPanelsParams.OnMessageOk != null) {

				GUIPanelsParams.OnMessageOk();
				return;
			}
			MainMenuManager.Instance.windowManager.HideWnd(this);
		}

	}

}
