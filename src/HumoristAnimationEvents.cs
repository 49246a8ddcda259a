/*
 * Holds a humorist reference and two empty animation-event handlers.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class HumoristAnimationEvents : MonoBehaviour
	{
		public Humorist target;

		public void StunObject()
		{

		}

		public void StunAnimFinished()
		{

		}
	}
}
