/*
 * A context whose only criterion is GameManager.Instance.inGame being true.
 */
using Engine;
using ZenriVik;
using UnityEngine;

namespace ZenriVik.Contexts
{
    public class InGameContext : Context
    {
        public InGameContext()
        {
            AddCriteria(this.HelpScreenShown);
        }

        CriteriaPredicate HelpScreenShown = () => GameManager.Instance.inGame;
    }
}
