/*
 * Forwards the Dead animation event to the chest's OnDead handler.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class ChestAnimationEvents : MonoBehaviour
    {
        [SerializeField]
        private Chest m_Target;

        private void DeadEvent()
        {
            m_Target.OnDead();
        }
    }
}
