/*
 * Assigns a humorist to production buildings its trigger enters, keeping any humorist already
 * there. On exit it releases the building only if the building still belongs to this humorist.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class HumoristCollider : MonoBehaviour
	{
		public Humorist m_UnitReference;

		void OnTriggerEnter(Collider _productionBuilding)
		{
			ProductionBuilding productionBuilding = _productionBuilding.gameObject.GetComponent<ProductionBuilding>();
			if (productionBuilding == null)
			{
				return;
			}
			if (productionBuilding.CurrentHumorist == null)
			{
				productionBuilding.CurrentHumorist = m_UnitReference;
			}
		}

		void OnTriggerExit(Collider _productionBuilding)
		{
			ProductionBuilding productionBuilding = _productionBuilding.gameObject.GetComponent<ProductionBuilding>();
			if (productionBuilding == null)
			{
				return;
			}
			if (productionBuilding.CurrentHumorist == null)
			{
				return;
			}
			// A building claimed by a different humorist keeps its claim.
			if (productionBuilding.CurrentHumorist == m_UnitReference)
			{
				productionBuilding.CurrentHumorist = null;
			}
		
		}
	}
}
