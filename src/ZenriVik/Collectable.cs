using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// A pickup of the level; collecting it tells the game states once.
    /// </summary>
    public class Collectable : MonoBehaviour
    {
        public bool Collected { get; private set; }

        public void Collect()
        {
            if (Collected)
            {
                return;
            }

            Collected = true;
            if (LTGame.Instance && LTGame.Instance.GameLogic != null)
            {
                LTGame.Instance.GameLogic.SendSignal(new CollectableAquired(this));
            }
        }
    }
}
