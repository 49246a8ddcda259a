/*
 * Lets a gremlin's trigger pick up the first allowed resource it touches.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class GremlinCollider : MonoBehaviour
	{
		public Gremlin m_TargetUnit;

		ObjectType[] m_AllowedTypes = new ObjectType[]
		{
			ObjectType.Res_Food,
			ObjectType.Res_Wood,
			ObjectType.Res_Stone,
			ObjectType.Res_Gem
		};

		void OnTriggerEnter2D(Collider2D other)
		{
			if (m_TargetUnit.IsHaveResource)
			{
				return;
			}
			// The Obstacle may sit on a parent of the touched collider.
			Obstacle col = other.gameObject.GetComponentInParent<Obstacle>();
			if (col == null)
			{
				return;
			}
			for (int t = 0; t < m_AllowedTypes.Length; t++)
			{
				if (col.ObjectType == m_AllowedTypes [t])
				{
					// Resources flagged as in the task queue are left alone.
					if (!col.IsInTaskQueue)
					{
						m_TargetUnit.TakeResource (col);
						break;
					}
				}
			}
		}
	}
}
