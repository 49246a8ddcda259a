/*
 * Building whose Restore marks it as restored and plays the assigned Animation; Init only defers
 * to the base.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class MagicTree : BaseBuilding 
    {
        [HideInInspector]
        public bool isRestore;

        public Animation m_Animator;
        public override void Init(ObjectType objType)
        {
			base.Init(objType);
        }
		
        public void Restore()
		{
            isRestore = true;
            m_Animator.Play();
		}
    }
}
