// Stand-in for UnityEngine.Behaviour: a component that can be enabled or disabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineLoop.EnabledChanged(this);
            }
        }
    }
}
