/*
 * Moves one shared info panel next to a collection item and fills it with that item's localized
 * title and description. Each ShowInfo_itemN handler picks an anchor transform from objects and
 * offsets the panel from it, usually 200 units below. It then sets the two string ids through
 * SetText and lays out the frame with ChandgeSize. The size step toggles two pairs of frame
 * objects and moves the description text. The anchor index, offset, string ids and size are all
 * fixed inside each handler.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class CollectionInfoPanel : MonoBehaviour 
	{
		/// <summary>
		/// Anchor transforms read by the handlers. The highest index used is 13, so this array
		/// needs at least 14 entries.
		/// </summary>
		public Transform[] objects;
		[SerializeField] private LocalizationItem Title;
		[SerializeField] private LocalizationItem Description;
        public List<GameObject> bigsizeList;
        public List<GameObject> mediumsizeList;
        public List<GameObject> standartizeList;
        /// <summary>
        /// The handler number, the anchor index and the string id suffix do not line up. For
        /// example, item0 anchors at objects[2] and shows the strings ending in _14.
        /// </summary>
        public void ShowInfo_item0(){
			transform.position = new Vector2 (objects [2].position.x, objects [2].position.y-200);
			SetText ("collinfopanel_title_14", "collinfopanel_description_14");
			ChandgeSize ();
		}
		public void ShowInfo_item1(){
			transform.position = new Vector2 (objects [1].position.x, objects [1].position.y-200);
            SetText("collinfopanel_title_04", "collinfopanel_description_04");
            ChandgeSize();
        }
		public void ShowInfo_item2(){
			transform.position = new Vector2 (objects [4].position.x, objects [4].position.y-200);
            SetText("collinfopanel_title_07", "collinfopanel_description_07");
            ChandgeSize();
        }
		public void ShowInfo_item3(){
			transform.position = new Vector2 (objects [0].position.x, objects [3].position.y-200);
            SetText("collinfopanel_title_03", "collinfopanel_description_03");
            ChandgeSize();
        }
		public void ShowInfo_item4(){
			// Sits only 100 units below its anchor. With the anchor at y 500, the panel lands at y
			// 400 rather than 300.
			transform.position = new Vector2 (objects [3].position.x, objects [3].position.y-100);
            SetText("collinfopanel_title_08", "collinfopanel_description_08");
            ChandgeSize();
        }
		public void ShowInfo_item5(){
			transform.position = new Vector2 (objects [5].position.x, objects [5].position.y-200);
            SetText("collinfopanel_title_13", "collinfopanel_description_13");
            ChandgeSize();
        }
		public void ShowInfo_item6(){
			transform.position = new Vector2 (objects [6].position.x, objects  [6].position.y-200);
            SetText("collinfopanel_title_01", "collinfopanel_description_01");
            // Uses the big frame, which also raises the description to local y 3.52002.
            ChandgeSize("big");
        }
		public void ShowInfo_item7(){
			transform.position = new Vector2 (objects [7].position.x, objects [7].position.y-200);
            SetText("collinfopanel_title_05", "collinfopanel_description_05");
            ChandgeSize();
        }
		public void ShowInfo_item8(){
			transform.position = new Vector2 (objects [8].position.x, objects [8].position.y-200);
            SetText("collinfopanel_title_02", "collinfopanel_description_02");
            ChandgeSize();
        }
		public void ShowInfo_item9(){
			// Nudged 20 units right of the anchor as well as 200 below it.
			transform.position = new Vector2 (objects [9].position.x+20, objects [9].position.y-200);
            SetText("collinfopanel_title_09", "collinfopanel_description_09");
            ChandgeSize();
        }
		public void ShowInfo_item10(){
			// Shifted 300 units left and 100 down. With the anchor at (800, 500), the panel lands
			// at (500, 400).
			transform.position = new Vector2 (objects [10].position.x-300, objects [10].position.y-100);
            SetText("collinfopanel_title_11", "collinfopanel_description_11");
            ChandgeSize();
        }
		public void ShowInfo_item11(){
			transform.position = new Vector2 (objects [11].position.x, objects [11].position.y-200);
            SetText("collinfopanel_title_12", "collinfopanel_description_12");
            ChandgeSize();
        }
		public void ShowInfo_item12(){
			transform.position = new Vector2 (objects [12].position.x, objects [12].position.y-200);
            SetText("collinfopanel_title_10", "collinfopanel_description_10");
            ChandgeSize("big");
        }
		public void ShowInfo_item13(){
			transform.position = new Vector2 (objects [13].position.x, objects [13].position.y-200);
            SetText("collinfopanel_title_06", "collinfopanel_description_06");
            ChandgeSize("big");
		}
        public void ShowInfo_item14()
        {
            transform.position = new Vector2(objects[13].position.x, objects[13].position.y - 200);
            SetText("collinfopanel_title_14", "collinfopanel_description_14");
            ChandgeSize();
        }
        /// <summary>
        /// Both string ids are assigned before either ChangeTextCollectionMenu call, so each
        /// refresh sees the new ids.
        /// </summary>
        void SetText(string title, string description){
			Title.stringId = title;
			Description.stringId = description;
			Title.ChangeTextCollectionMenu (true);
			Description.ChangeTextCollectionMenu (false);
		}

        /// <summary>
        /// Needs at least two objects in both bigsizeList and standartizeList. "big" shows the big
        /// pair, hides the standard pair and moves the description to local y 3.52002. "medium"
        /// hides both pairs. Any other string shows only the standard pair. Only "big" moves the
        /// description.
        /// </summary>
        void ChandgeSize(string type)
        {
            switch (type)
            {
                case "big":
                    bigsizeList[0].SetActive(true);
                    bigsizeList[1].SetActive(true);
                    Description.transform.localPosition = new Vector3(Description.transform.localPosition.x, 3.52002f, Description.transform.localPosition.z);
                    standartizeList[0].SetActive(false);
                    standartizeList[1].SetActive(false);
                    break;
                case "medium":
                    bigsizeList[0].SetActive(false);
                    bigsizeList[1].SetActive(false);
                    standartizeList[0].SetActive(false);
                    standartizeList[1].SetActive(false);
                    break;
                default:
                    bigsizeList[0].SetActive(false);
                    bigsizeList[1].SetActive(false);
                    standartizeList[0].SetActive(true);
                    standartizeList[1].SetActive(true);
                    break;
            }
        }
        /// <summary>
        /// Layout used by most handlers. It puts the description back at local y 3, undoing the
        /// 3.52002 of the big layout, and keeps its x and z. It then hides the big pair and shows
        /// the standard pair.
        /// </summary>
        void ChandgeSize()
        {
            Description.transform.localPosition = new Vector3(Description.transform.localPosition.x, 3, Description.transform.localPosition.z);
            bigsizeList[0].SetActive(false);
            bigsizeList[1].SetActive(false);
            standartizeList[0].SetActive(true);
            standartizeList[1].SetActive(true);
        }
    }
}
