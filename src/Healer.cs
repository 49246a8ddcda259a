/*
 * Healer unit that hides its model while working at a house and heals that house's worker when it
 * leaves.
 */
using UnityEngine;
using System.Collections;
using System;

namespace TimeManagerEngine
{
    public class Healer : Unit
    {
		protected override IEnumerator AnimateWork (float duration, Action callback)
		{
			// Set before the shared work loop starts; RunToHouse clears it after healing.
			target.GetComponent<House> ().isHealing = true;
			return base.AnimateWork (duration, callback);
		}
        protected override void OnWorkObjectReached()
        {
			SetVisibleCharacterModel(false);
            base.OnWorkObjectReached();
        }

        protected override void RunToHouse()
        {
            target.GetComponent<House>().HealWorker();
            SetVisibleCharacterModel(true);
            target.GetComponent<House>().isHealing = false;
            base.RunToHouse();
        }
    }
}
