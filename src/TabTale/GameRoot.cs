using UnityEngine;
using strange.extensions.context.api;

namespace TabTale
{
    /// <summary>
    /// The context view: it makes and starts the GameContext that every view is injected from.
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        public IContext context { get; private set; }

        public void StartContext()
        {
            if (context != null)
            {
                return;
            }
            GameContext tContext = new GameContext(this);
            context = tContext;
            tContext.Start();
        }
    }
}
