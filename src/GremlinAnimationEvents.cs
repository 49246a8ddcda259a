/*
 * Forwards an animation event to the linked gremlin's PickUpResource.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class GremlinAnimationEvents : MonoBehaviour
	{
		public Gremlin m_TargetUnit;


		public void PickUpResource()
		{
			m_TargetUnit.PickUpResource ();
		}
	}
}
