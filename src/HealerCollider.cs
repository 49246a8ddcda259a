/*
 * Ties a healer's trigger to the houses it passes. Entering claims the house for this healer if
 * none is set and schedules a heal. Leaving clears the claim and heals the last entered house
 * again.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class HealerCollider : MonoBehaviour
    {
        public Healer m_UnitReference;
        public House old_target;
        void OnTriggerEnter(Collider _house)
        {
            House house = _house.gameObject.GetComponent<House>();
            old_target = house;
            // Runs before the null check, but HealWorker skips a null house after its 0.3-second
            // wait.
            StartCoroutine(HealWorker(house));
            if (house == null)
            {
                return;
            }
            if (house.CurrentHealer == null)
            {
                house.CurrentHealer = m_UnitReference;
            }
        }

        void OnTriggerExit(Collider _house)
        {
            House house = _house.gameObject.GetComponent<House>();
            if (old_target != null)
            {
                // old_target is the last house entered, which may not be the collider being left.
                old_target.isHealing = false;
                StartCoroutine(HealWorker(old_target));
            }
            if (house == null)
            {
                return;
            }
            if (house.CurrentHealer == null)
            {
                return;
            }
            if (house.CurrentHealer == m_UnitReference)
            {
                house.CurrentHealer = null;
            }

        }

        IEnumerator HealWorker(House house)
        {
           
            yield return new WaitForSeconds(.3f);
            
            if (house != null)
            {
                house.HealWorker();
            }
        }
    }
}
