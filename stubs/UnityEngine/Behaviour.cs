// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled;
// the change calls OnEnable / OnDisable while the object is active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>OnEnable has run and OnDisable has not since: the component is live (enabled, active, awake).</summary>
        internal bool m_Live;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (value)
                {
                    if (m_Awoken && !m_Live && m_GameObject != null && m_GameObject.activeInHierarchy)
                    {
                        EngineHost.Enable(this);
                    }
                }
                else if (m_Live)
                {
                    EngineHost.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Live; }
        }
    }
}
