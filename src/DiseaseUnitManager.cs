/*
 * Makes a unit sick in one eligible house under objectsManager at random intervals. Half a second
 * after start, a coroutine copies the interval bounds from Player, picks a random countdown and
 * builds the house list, then builds the list again 2.3 seconds later. Each frame, once gamestart
 * has been seen and Player's diseaseEnabled is above 0, Timer counts the countdown down with game
 * delta time. When the countdown runs out, Timer draws a new interval, rebuilds the list and
 * infects the next house in round-robin order. getCountFreeUnit sums healthy workers across the
 * three levels of a house family, and the list filter depends on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class DiseaseUnitManager : MonoBehaviour
    {
        /// <summary>
        /// Only the direct children of this object's transform are scanned by getHouses and
        /// getCountFreeUnit; grandchildren are not visited.
        /// </summary>
        public ObjectsManager objectsManager;

        /// <summary>
        /// Lists the houses that can take a new sick unit. It is rebuilt from scratch on each
        /// getHouses call, so brokeIndex points into the latest list rather than at a fixed
        /// building.
        /// </summary>
        public List<GameObject> buildings = new List<GameObject>();
        /// <summary>
        /// Scratch list holding every child House except healer and workshop houses, before the
        /// free-unit filter runs.
        /// </summary>
        List<GameObject> buffbuildings = new List<GameObject>();
		/// <summary>
		/// Position in buildings of the next house to infect. It only grows until DiseaseUnit wraps
		/// it back to 0, and rebuilding the list does not reset it.
		/// </summary>
		private int brokeIndex = 0;
        /// <summary>
        /// Seconds of game time left before the next infection; setTime reloads it from the
        /// timeMin..timeMax range.
        /// </summary>
        public float time;

        private bool timeCheck = true;
        /// <summary>
        /// These are defaults only: StartTimer replaces both bounds with Player's disease_minTime
        /// and disease_maxTime.
        /// </summary>
        public float timeMin = 15f;
        public float timeMax = 25f;

		/// <summary>
		/// Set to true on the first frame gamestart is seen and never cleared here, so turning
		/// gamestart off later does not pause the countdown.
		/// </summary>
		public bool timerUnlocked = false;
		public bool gamestart = false;
        /// <summary>
        /// Set on the first successful infection and never cleared in this class.
        /// </summary>
        public bool firstdiseased = false;
        void Start()
        {
            StartCoroutine(StartTimer());       
        }

        void Update()
        {
            if ( !timerUnlocked )
            {
                if ( gamestart )
                { timerUnlocked = true; }
            }

            // Both gates are checked every frame. While diseaseEnabled is 0, the countdown freezes
            // at its current value instead of resetting.
            if (Player.I.diseaseEnabled > 0 && timerUnlocked)
            {
                Timer();
            }
        }

        /// <summary>
        /// Counts down with AppTimer's game delta rather than Unity's frame time, so anything that
        /// scales or stops game time also stretches or stops the interval.
        /// </summary>
        public void Timer()
        {
            if (timeCheck)
            {
                if (time > 0)
                {
                    time -= AppTimer.I.gameDTime;
                }

                else
                {
                    // On the frame time reaches 0 or below, the next interval is drawn first, then
                    // the list is refreshed and one unit is infected. Any overshoot below zero is
                    // discarded, not carried into the new interval.
                    timeCheck = false;

                    setTime();
                    getHouses();
                    DiseaseUnit();

                    timeCheck = true;
                }
            }
        }

        /// <summary>
        /// Draws a random float between timeMin and timeMax; with the 15..25 defaults it gives a
        /// delay such as 18.4 seconds.
        /// </summary>
        private void setTime()
        {
            time = UnityEngine.Random.RandomRange(timeMin, timeMax);
        }

        /// <summary>
        /// Works in two passes: first it gathers candidate houses, then it keeps those whose family
        /// has more than one healthy worker in total and which have at least one healthy worker
        /// themselves.
        /// </summary>
        private void getHouses()
        {
			buildings.Clear();
			buffbuildings.Clear();

            for (int i = 0; i < objectsManager.transform.childCount; i++)
            {
                var building = objectsManager.transform.GetChild(i);

                if (building.GetComponent<House>() != null && building.GetComponent<House>().ObjectType != ObjectType.Obj_HealerHouse && building.GetComponent<House>().ObjectType != ObjectType.Obj_WorkshopHouse01)
                {
                    buffbuildings.Add(building.gameObject);
                }
            }
			for (int i = 0; i < buffbuildings.Count; i++)
			{
				var build = buffbuildings[i].GetComponent<House>();

                // getCountFreeUnit returns 0 for types outside the worker, fireman, wizard and
                // humorist families, so those houses never pass. Example: two House01s with 2
                // healthy workers each give a family total of 4, so each passes if it has a
                // healthy worker. A lone House02 with 1 healthy worker gives a total of 1 and is
                // skipped.
                if (getCountFreeUnit(build.ObjectType) > 1 && build.workersCount - build.countDiseased > 0)
				{
					buildings.Add(build.gameObject);
				}
			}
        }

		/// <summary>
		/// Infects buildings[brokeIndex] and advances the index, wrapping to the first house once
		/// the index passes the end; an empty list does nothing. Trace with 3 houses: index 0
		/// infects house 0, index 1 infects house 1, index 2 takes the second branch and infects
		/// house 2, then index 3 wraps to 0 and infects house 0 again. If the list has shrunk since
		/// the last call, the wrap comes earlier in the same way.
		/// </summary>
		private void DiseaseUnit()
		{
			//если количество доступных постороек > 0
			if (buildings.Count > 0)
			{
				//и если порядковый номер заболевших < количества доступных построек
				if (brokeIndex+1 < buildings.Count)
				{
					//заболевает юнит в этой постройке
					buildings[brokeIndex].GetComponent<House>().SetDisease();
					brokeIndex++;
                    if (!firstdiseased)
                    {
                        firstdiseased = true;
                    }
				}
				//в противном случае
                else if (brokeIndex < buildings.Count)
                {
					buildings[brokeIndex].GetComponent<House>().SetDisease();
					brokeIndex++;
                    if (!firstdiseased)
                    {
                        firstdiseased = true;
                    }
                }
				else if (brokeIndex >= buildings.Count)
				{
					//снова болеет первая постройка
					brokeIndex = 0;
					buildings[brokeIndex].GetComponent<House>().SetDisease();
					brokeIndex++;
                    if (!firstdiseased)
                    {
                        firstdiseased = true;
                    }
                }
			}
		}

		/// <summary>
		/// Copies the interval bounds from Player. It is called once from StartTimer, so later
		/// changes on Player are not picked up.
		/// </summary>
		private void getTime()
		{
			timeMin = Player.I.disease_minTime;
			timeMax = Player.I.disease_maxTime;
		}

        /// <summary>
        /// Rebuilds the house list a second time, 2.3 seconds after StartTimer starts this
        /// coroutine.
        /// </summary>
        IEnumerator getHouse()
        {
            yield return new WaitForSeconds(2.3f);

            getHouses();
        }

        /// <summary>
        /// Runs from Start: after 0.5 seconds it loads the bounds, draws the first countdown and
        /// builds the list. Counting down begins only once Update has unlocked the timer.
        /// </summary>
        IEnumerator StartTimer()
        {
            yield return new WaitForSeconds(0.5f);
            getTime();
            setTime();
            getHouses();

            StartCoroutine(getHouse());
        }
        /// <summary>
		///  Возвращает кол-во свободных юнитов данного дома через ObjectType
		/// </summary>
		/// <returns></returns>
		public int getCountFreeUnit(ObjectType objtype)
		{
			int allCount = 0;
			// Sums workersCount minus countDiseased over every child House in the same family as
			// objtype, whatever its level (01, 02 or 03). Example: a House01 with 3 workers and 1
			// sick plus a House03 with 2 workers and none sick gives 2 + 2 = 4. The four family
			// blocks differ only in the types they match, and any other type falls through and
			// returns 0.
			if (objtype == ObjectType.Obj_House01 || objtype == ObjectType.Obj_House02 || objtype == ObjectType.Obj_House03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_House01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_House02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_House03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			else if (objtype == ObjectType.Obj_FiremanHouse01 || objtype == ObjectType.Obj_FiremanHouse02 || objtype == ObjectType.Obj_FiremanHouse03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_FiremanHouse01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_FiremanHouse02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_FiremanHouse03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			else if (objtype == ObjectType.Obj_WizardHouse01 || objtype == ObjectType.Obj_WizardHouse02 || objtype == ObjectType.Obj_WizardHouse03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_WizardHouse01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_WizardHouse02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_WizardHouse03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			else if (objtype == ObjectType.Obj_HumoristHouse01 || objtype == ObjectType.Obj_HumoristHouse02 || objtype == ObjectType.Obj_HumoristHouse03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_HumoristHouse01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_HumoristHouse02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_HumoristHouse03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			return allCount;
		}
		/// <summary>
		/// Возвращает кол-во свободных юнитов данного дома по ресурсу
		/// </summary>
		/// <returns></returns>
		public int getCountFreeUnit(ResourceType unittype)
		{
			int allCount = 0;
			// The resource is mapped to the level-01 type of its family. A resource not listed in
			// the switch keeps this Obj_House01 default and so counts worker houses.
			ObjectType objtype = ObjectType.Obj_House01;
			switch (unittype)
			{
				case ResourceType.Res_Worker:
					objtype = ObjectType.Obj_House01;
					break;
				case ResourceType.Res_Fireman:
					objtype = ObjectType.Obj_FiremanHouse01;
					break;
				case ResourceType.Res_Wizard:
					objtype = ObjectType.Obj_WizardHouse01;
					break;
				case ResourceType.Res_Humorist:
					objtype = ObjectType.Obj_HumoristHouse01;
					break;
			}
			// Only level-01 types reach these tests, and each family's sum still includes its 02
			// and 03 houses, exactly as in the ObjectType overload.
			if (objtype == ObjectType.Obj_House01 || objtype == ObjectType.Obj_House02 || objtype == ObjectType.Obj_House03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_House01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_House02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_House03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			else if (objtype == ObjectType.Obj_FiremanHouse01 || objtype == ObjectType.Obj_FiremanHouse02 || objtype == ObjectType.Obj_FiremanHouse03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_FiremanHouse01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_FiremanHouse02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_FiremanHouse03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			else if (objtype == ObjectType.Obj_WizardHouse01 || objtype == ObjectType.Obj_WizardHouse02 || objtype == ObjectType.Obj_WizardHouse03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_WizardHouse01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_WizardHouse02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_WizardHouse03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			else if (objtype == ObjectType.Obj_HumoristHouse01 || objtype == ObjectType.Obj_HumoristHouse02 || objtype == ObjectType.Obj_HumoristHouse03)
			{
				for (int i = 0; i < objectsManager.transform.childCount; i++)
				{
					var building = objectsManager.transform.GetChild(i);

					if (building.GetComponent<House>() != null)
					{
						if (building.GetComponent<House>().ObjectType == ObjectType.Obj_HumoristHouse01 || building.GetComponent<House>().ObjectType == ObjectType.Obj_HumoristHouse02 || building.GetComponent<House>().ObjectType == ObjectType.Obj_HumoristHouse03)
						{
							allCount = allCount + building.GetComponent<House>().workersCount - building.GetComponent<House>().countDiseased;
						}
					}
				}
				return allCount;
			}
			return allCount;
		}
    }
}
