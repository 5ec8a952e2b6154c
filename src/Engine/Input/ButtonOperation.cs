using UnityEngine;

namespace Engine.Input
{
    /// <summary>
    /// A simple operation implemented by acting as a pass-through of a button state to an operation.
    /// </summary>
    public class ButtonOperation : InputOperation
    {
        QueryInputButton    m_query;
        IInputButton        m_button;

        /// <summary>
        /// Constructs a button operation having the given button, and the given query.
        /// </summary>
        /// <param name="button">The button to query while evaluating to determine if this operation is performing.</param>
        /// <param name="query">
        /// The method of querying the button, such as 'IsPressed'.
        /// </param>
        public ButtonOperation(IInputButton button, QueryInputButton query)
        {
            m_button = button;
            m_query = query;
        }

        public override bool IsPerforming
        {
            // Nothing is cached; the query runs against the button on every read.
            get { return m_query(m_button); }
        }

        /// <summary>
        /// Nothing needs evaluating here because IsPerforming already queries the button on each
        /// read.
        /// </summary>
        public void Evaluate() { }
    }
}
