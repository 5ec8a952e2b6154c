/*
 * Pairs an action with a list of boolean preconditions. Attempt runs the action only when no
 * precondition returns false, and it reports whether the action ran. More preconditions can be
 * added after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.Core 
{
    public class ConditionalAction 
    {
        List<Func<bool>> m_preconditions = new List<Func<bool>>();
        Action m_action;

        public ConditionalAction(Action action, params Func<bool>[] criterion)
        {
            m_action = action;
            AddPrecondition(criterion);
        }

        public void AddPrecondition(params Func<bool>[] criterion)
        {
            m_preconditions.AddRange(criterion);
        }

        public bool Attempt()
        {
            //    if any precondition fail...
            if(m_preconditions.Any((precondition) => { 
                // Null entries are skipped rather than treated as failures, and Any stops at the
                // first false. With no preconditions the action always runs.
                return precondition != null && 
                !precondition.Invoke(); // invoking returns true, inverting 
            }))
            {
                return false;
            }
            
            m_action.Invoke();
            return true;
        }
    }

}
