/*
 * Base for the components of a dolphin in play: on enable it finds the agent it belongs to among
 * its own and its parents' components.
 */
using elbeRo.General;

namespace CYVATRA.Game.Dolphin
{
    public abstract class AgentComponent : CachedMonoBehaviour
    {
        public IPlayerAgent Agent { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            Agent = GetComponentInParent<IPlayerAgent>();
        }
    }
}
