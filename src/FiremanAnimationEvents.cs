/*
 * Receives fireman animation events and forwards each one, under the same name, to the assigned
 * Fireman's handler.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class FiremanAnimationEvents : MonoBehaviour
    {
	    public Fireman target;

	    public void WaterHitFinished()
	    {
		    target.WaterHitFinished();
        }

	    public void HonkOnEnemyDone()
	    {
		    target.HonkOnEnemyDone();
	    }

	    public void HonkFinished()
	    {
		    target.HonkFinished();
	    }
    }
}
