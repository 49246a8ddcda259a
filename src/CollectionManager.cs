/*
 * Collects the CollectionItem on each child of objectscollection. It then shows or hides each
 * item, together with its matching UI entry, according to that item's unlock state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class CollectionManager : MonoBehaviour {
		[SerializeField] private GameObject objectscollection;
		[SerializeField] private List<CollectionItem> items;
		[SerializeField] private List<Transform> uiitems;
		
		private void Start () {
			Loaditems ();
			Checkitems ();
		}
		private void Checkitems (){
			// Pairs items[i] with uiitems[i] for the first 14 entries only, so both lists must
			// hold at least 14.
			for (int i = 0 ; i < 14 ; i++) {
				if(items[i].getstatus()){
					items[i].gameObject.SetActive (true);
					uiitems[i].gameObject.SetActive (true);
				}else{
					items[i].gameObject.SetActive (false);
					uiitems[i].gameObject.SetActive (false);
				}
			}
		}
		private void Loaditems (){
			// Appends after whatever items already holds. Checkitems reads only the first 14
			// entries.
			for (int i = 0 ; i < objectscollection.transform.childCount ; i++) {
				items.Add (objectscollection.transform.GetChild(i).GetComponent<CollectionItem>());
			}
		}
		public void LoadCollection(){
			Loaditems();
			Checkitems ();
		}
	}
}
