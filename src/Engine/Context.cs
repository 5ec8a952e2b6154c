using System;
using System.Collections.Generic;

namespace Engine
{
    /// <summary>
    /// A situation of the game ("the main menu is shown", "a level is being played") that is valid
    /// while all of its criteria hold.
    /// </summary>
    public class Context
    {
        public delegate bool CriteriaPredicate();

        private readonly List<CriteriaPredicate> m_criteria = new List<CriteriaPredicate>();
        private bool m_wasValid;

        /// <summary>
        /// Raised by Update when the context has become valid since the last Update.
        /// </summary>
        public event Action Enabled;

        public Context()
        {
        }

        public Context(CriteriaPredicate criteria)
        {
            AddCriteria(criteria);
        }

        public void AddCriteria(CriteriaPredicate criteria)
        {
            m_criteria.Add(criteria);
        }

        /// <summary>
        /// Evaluated on every read; a context with no criteria is always valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach (var criteria in m_criteria)
                {
                    if (criteria != null && !criteria())
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Called each frame by GameContext.Update.
        /// </summary>
        public virtual void Update()
        {
            bool valid = IsValid;
            if (valid && !m_wasValid && Enabled != null)
            {
                Enabled();
            }
            m_wasValid = valid;
        }
    }
}
