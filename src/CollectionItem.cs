/*
 * One collectible whose unlock flag lives in Player.Instance.collectionitemUnlock at index id.
 * getstatus reads that flag, and Open sets it and starts the animator's get flag.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class CollectionItem : MonoBehaviour {
		[SerializeField] private int id;
		[SerializeField] private string itname;
		[SerializeField] private bool status;
		public bool getstatus(){
			// Any value of 1 or more counts as unlocked; 0 or a negative value counts as locked.
			if(Player.Instance.collectionitemUnlock[id] < 1){
				status = false;
			}else{
				status = true;
			}
			return status;
		}
		public void Open(){
			Player.Instance.collectionitemUnlock[id] = 1;
			GetComponent<Animator> ().SetBool ("get",true);
		}
		public int getid(){
			return id;
		}
		public string getitname(){
			return itname;
		}
	}
}
