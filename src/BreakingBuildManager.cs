/*
 * Breaks production buildings one after another on a random timer while no usable workshop house
 * exists. StartTimer loads the min/max delay from Player, draws the first delay and collects the
 * buildings. Update counts down only after gamestart has been true, while Player.crashbuildEnabled
 * is positive and ActiveWorkshopEnabled is false. When the delay runs out, BrokeBuilding breaks
 * the building at brokeIndex, then a new delay is drawn and the lists are rebuilt. Once an
 * unbroken workshop house is found, ActiveWorkshopEnabled becomes true and nothing in this class
 * sets it back, so the timer stays stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
public class BreakingBuildManager : MonoBehaviour 
{
    public ObjectsManager objectsManager;

    public List<GameObject> buildings = new List<GameObject>();
    public List<House> workshopHouses = new List<House>();
    /// <summary>
    /// Index of the next building to break in buildings; it wraps back to 0 past the end.
    /// </summary>
    public int brokeIndex = 0;

    public bool ActiveWorkshopEnabled = false;

    /// <summary>
    /// Seconds left until the next break, counted down in game time.
    /// </summary>
    public float time = 0f;
    public float timeMin = 15f;
    public float timeMax = 25f;

    bool timeCheck = true;
    /// <summary>
    /// Latches true the first frame gamestart is true and then stays true.
    /// </summary>
    public bool timerUnlocked = false;

    public bool gamestart = false;

    /// <summary>
    /// Set on each break: false when the chosen building was already broken, true otherwise.
    /// </summary>
    public bool brokeComplete = false;

    /// <summary>
    /// Set on the first break and never cleared here.
    /// </summary>
    public bool firstbroken = false;
    public bool firstbrokenСomplete = false;

    void Start () 
    {
        // Unity then pauses the player while the app is out of focus; Update repeats this every
        // frame.
        Application.runInBackground = false;
        StartCoroutine(StartTimer());
    }

    void Update () 
    {                                      
        Application.runInBackground = false;
        if(!timerUnlocked)timerUnlocked = gamestart;

        if(Player.I.crashbuildEnabled > 0 && timerUnlocked && !ActiveWorkshopEnabled) Timer();
    }

    /// <summary>
    /// Each call rescans for workshop houses first, so a workshop that appears stops the countdown
    /// from the next frame on.
    /// </summary>
    public void Timer() 
    { 	           
        if(timeCheck) 
        {   
            getWorkshop();
            if(time > 0) 
            {           
                if(!ActiveWorkshopEnabled)time = time -= AppTimer.I.gameDTime;                  
            }
            else
            {     
                // timeCheck is false while the break sequence runs and true again afterwards.
                timeCheck = false;                       
                BrokeBuilding();
                setTime();
                getBuildings();
                workshopHousesCheck();  
                timeCheck = true;
            }
        }
    }
        
    /// <summary>
    /// Draws the next delay between timeMin and timeMax; for example, 15 to 25 seconds with the
    /// default values, before getTime replaces them.
    /// </summary>
    void setTime() 
    {
        time = UnityEngine.Random.RandomRange(timeMin, timeMax);        
    }     

	/// <summary>
	/// Rebuilds both lists from the direct children of objectsManager only; deeper descendants are
	/// not scanned.
	/// </summary>
	void getBuildings()
	{
        buildings.Clear();
        workshopHouses.Clear();

		for (int i = 0; i < objectsManager.transform.childCount; i++) 
		{	 
			Transform t = objectsManager.transform.GetChild (i);

			if (t.GetComponent<ProductionBuilding>() != null) 

			{
				buildings.Add(t.gameObject);
			}

            if (t.GetComponent<House>() != null && t.GetComponent<House>().ObjectType == ObjectType.Obj_WorkshopHouse01)
            {
                workshopHouses.Add (t.GetComponent<House>());
            }
		}
    }

    /// <summary>
    /// Adds the first workshop found only when the list is empty, and runs workshopHousesCheck for
    /// each workshop child it finds.
    /// </summary>
    void getWorkshop()
    {
        for (int i = 0; i < objectsManager.transform.childCount; i++) 
        {   
            Transform t = objectsManager.transform.GetChild (i);

            if (t.GetComponent<House>() != null && t.GetComponent<House>().ObjectType == ObjectType.Obj_WorkshopHouse01)
            {
                if(workshopHouses.Count == 0)workshopHouses.Add (t.GetComponent<House>());

				workshopHousesCheck ();
            }
        }
    }

    /// <summary>
    /// Does nothing with an empty list. If any entry has been destroyed, the list is rebuilt and
    /// breaking restarts at index 0.
    /// </summary>
    void BrokeBuilding() 
    {
        if (buildings.Count > 0) 
        {
           brokeComplete = true;

           if(brokeIndex > 0)
           {
                if (IsNotMissing())
                {
					if (brokeIndex < buildings.Count)
					{
						if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
						buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
						brokeIndex++;
						if (!firstbroken) firstbroken = true;
					} 
					else if (brokeIndex + 1 < buildings.Count)
					{
						if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
						buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
						brokeIndex++;
						if (!firstbroken) firstbroken = true;
					} 
					else if (brokeIndex + 2 < buildings.Count)
					{
						if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
						buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
						brokeIndex++;
						if (!firstbroken) firstbroken = true;
					} 
					else if (brokeIndex >= buildings.Count)
					{	
						// Wraps around; for example, with 3 buildings and brokeIndex 3, building 0
						// is broken and brokeIndex becomes 1.
						brokeIndex = 0;
						if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
						buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
						brokeIndex++;
						if (!firstbroken) firstbroken = true;
					}
                } 
                else
                {
				  // A destroyed building left a null entry, so the list is rebuilt from the scene
				  // before breaking.
				  getBuildings ();
				  brokeIndex = 0;
                  if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
                  buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
                  brokeIndex++;
                  if (!firstbroken) firstbroken = true;
                }
		   }           
           else
           {
                if(brokeIndex < buildings.Count)
                {
                    if (IsNotMissing())
                    {
                        if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
                        buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
                        brokeIndex++;
                        if (!firstbroken) firstbroken = true;
                    } 
                    else 
                    {
                        getBuildings ();
                        brokeIndex = 0;
                        if (buildings [brokeIndex].GetComponent<ProductionBuilding> ().isBroken) brokeComplete = false;
                        buildings [brokeIndex].GetComponent<ProductionBuilding> ().SetBroken ();
                        brokeIndex++;
                        if (!firstbroken) firstbroken = true;
                    }
                } 
           }                
        }       
    }
 
    /// <summary>
    /// Any unbroken workshop sets the flag; a broken workshop never clears it.
    /// </summary>
    void workshopHousesCheck()
    {
        for (int i = 0; i < workshopHouses.Count; i++)       
        {
			if (!workshopHouses[i].isBroken)
				ActiveWorkshopEnabled = true;
        }
    }

    void getTime()
    {   
        timeMin = Player.I.crash_minTime;
        timeMax = Player.I.crash_maxTime;
    }

    /// <summary>
    /// Rescans 2.3 seconds after the first scan, replacing the lists with the objects present at
    /// that point.
    /// </summary>
    IEnumerator getBuild() 
    {
        yield return new WaitForSeconds (2.3f); 
        getBuildings();
    }
    /// <summary>
    /// Runs 0.5 seconds after Start: loads the delay bounds, draws the first delay, scans the
    /// buildings and workshops, and schedules the later rescan.
    /// </summary>
    IEnumerator StartTimer() 
    {
        yield return new WaitForSeconds (0.5f); 
        getTime();
        setTime();
        getBuildings();
        StartCoroutine (getBuild ());   
        workshopHousesCheck();
	}

    /// <summary>
    /// Returns false if any entry compares equal to null, which for Unity objects includes
    /// destroyed ones.
    /// </summary>
    private bool IsNotMissing()
    {
        for (int i = 0; i < buildings.Count; i++)
        {
            if (buildings [i] == null)
                return false;
        }
        return true;
    }
}
}
