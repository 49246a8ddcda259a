/*
 * Yes/no dialog whose title, body and callbacks come from the static GUIPanelsParams, which are
 * read each time it starts showing.
 */
using UnityEngine;

namespace TimeManagerEngine {
		public class ConfirmPanel : wqWindowCustomClip {

				[SerializeField] tk2dTextMesh textTitle;
				[SerializeField] tk2dTextMesh textBody;

				protected override void OnStartShow () {

						textTitle.text = GUIPanelsParams.confirmTitle;
						textTitle.Commit ();

						textBody.text = GUIPanelsParams.confirmBody;
						textBody.Commit ();

						base.OnStartShow ();
				}

				public void OnButtonClick_Yes() {

						// A set callback takes over completely, including closing the panel; only
						// without one does the panel hide itself.
						if (GUIPanelsParams.OnConfirmYes != null) {

								GUIPanelsParams.OnConfirmYes ();
								return;
						}
						MainMenuManager.Instance.windowManager.HideWnd (this);

				}

				public void OnButtonClick_No() {
						if (GUIPanelsParams.OnConfirmNo != null) {
								GUIPanelsParams.OnConfirmNo ();
								return;
						}
						MainMenuManager.Instance.windowManager.HideWnd (this);
				}
		}

}
