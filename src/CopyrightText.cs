using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine{
	public class CopyrightText : MonoBehaviour {
		public tk2dTextMesh copyrightText;
		public Text m_CopyrightText;
		void Start () {
			if (copyrightText) {
				copyrightText.text = ProjectSettings.I.copyright;
				copyrightText.Commit ();
			
			} else {
				m_CopyrightText = GetComponent<Text> ();
				if (m_CopyrightText) {
					m_CopyrightText.text = ProjectSettings.I.copyright;
				}
			}
		}
	}

}
