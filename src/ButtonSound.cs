using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Needs a tk2dUIItem on the same object; Awake throws without one.
	/// </summary>
	public class ButtonSound : MonoBehaviour 
	{
		tk2dUIItem item;

		void Awake()
		{
			item = GetComponent<tk2dUIItem>();

			item.OnClick += OnClick;
		} // void Awake()


		private void OnClick()
		{
			AudioManager.I.PlaySound(AudioClipId.sound_btn_click);
		} // void OnClick()
	} //  ButtonSound

} // namespace TimeManagerEngine
