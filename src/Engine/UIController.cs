namespace Engine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>Provides services for transitioning from one activity to another, including user input, ui animations, and so on.</summary>
    public class UIController
    {
        // Events.

        /// <summary>Delegate for hooking into activity changes.</summary>
        public delegate void ActivityChangedDelegate(UIActivity newActivity, UIActivity oldActivity);
        /// <summary>Delegate for hooking into activity changes.</summary>
        public event ActivityChangedDelegate ActivityChanging;
        /// <summary>Delegate for hooking into activity changes.</summary>
        public event ActivityChangedDelegate ActivityChanged;

        // Fields

        /// <summary>backing field for the CurrentActivity property.</summary>
        private UIActivity m_currentActivity;
        /// <summary>Currently active activity.</summary>
        public UIActivity CurrentActivity
        {
            get
            {
                return m_currentActivity;
            }
            set
            {
                // End runs on the old activity before the swap. ActivityChanged fires with (new,
                // old), and then Begin runs on the new one.
                if (m_currentActivity != value)
                {
                    if (m_currentActivity != null) m_currentActivity.End(value);
                    UIActivity prevActivity = m_currentActivity;
                    m_currentActivity = value;
                    if (ActivityChanged != null) ActivityChanged(m_currentActivity, prevActivity);
                    if (m_currentActivity != null) m_currentActivity.Begin();
                }
            }
        }

        /// <summary>True when the controller is in the middle of changing activities.</summary>
        public bool IsTransitioning { get; private set; }

        /// <summary>Maps lower-case activity names to their activities.</summary>
        private readonly Dictionary<string, UIActivity> m_activitiesByName = new Dictionary<string, UIActivity>();

        // Methods.

        /// <summary>Performs a model transition to the nominated Activity by name.</summary>
        /// <param name="activityName">The target activity's name.</param>
        /// <returns>True if the controller is allowed to transition to the named activity.</returns>
        public bool RequestActivity(string activityName)
        {
            return RequestActivity(activityName, null);
        }

        /// <summary>Immediately forces the ActivityController into the specified activity </summary>
        public bool ForceActivity(string activityName)
        {
            return ForceActivity(activityName, null);
        }

        /// <summary>Immediately forces the ActivityController into the specified activity and calls the delegate to run through any items that might have been launched during the transition away from the previous activity</summary>
        public bool ForceActivity(string activityName, Action<UIController, UIActivity> onCompleteCallback)
        {
            IsTransitioning = false;
            List<UIActivityTransition> transitions;

            // CurrentActivity is dereferenced here before the null check below, so a controller
            // with no current activity throws instead of returning false.
            if (CurrentActivity.FindTransitions(transition => transition.TargetActivity.Name == activityName, out transitions))
            {
                UIActivityTransition transition = transitions[0];

                // If the target is already current, the callback runs without ending or restarting
                // anything.
                if (CurrentActivity != null && CurrentActivity.Name.Equals(activityName))
                {
                    if (onCompleteCallback != null) onCompleteCallback(this, transition.TargetActivity);
                    return true;
                }

                // End is called on the old activity by the CurrentActivity setter via StartActivity.
                StartActivity(transition.TargetActivity);

                if (onCompleteCallback != null) onCompleteCallback(this, transition.TargetActivity);

                return true;
            }

            return false;
        }

        /// <summary>Performs a model transition to the nominated Activity by name.</summary>
        /// <param name="activityName">the activity to transition to.</param>
        /// <param name="onCompleteCallback">callback to perform on complete</param>
        /// <returns>True if the controller is allowed to transition to the named activity.</returns>
        public bool RequestActivity(string activityName, Action<UIController, UIActivity> onCompleteCallback)
        {
            List<UIActivityTransition> transitions;

            if (CurrentActivity.FindTransitions(transition => transition.TargetActivity.Name == activityName, out transitions))
            {
                UIActivityTransition transition = transitions[0];
                UIActivity nextActivity = transition.TargetActivity;

                if (CurrentActivity != null && CurrentActivity.Name.Equals(activityName))
                {
                    if (onCompleteCallback != null) onCompleteCallback(this, nextActivity);
                    return true;
                }

                // ActivityChanging fires before the conditions are checked, so listeners see it
                // even when Attempt then refuses.
                if(ActivityChanging != null)
                {
                    ActivityChanging(nextActivity, CurrentActivity);
                }
                // The completion delegate can run synchronously inside Attempt, before the lines
                // below. In that case CurrentActivity is already the target, and IsTransitioning
                // is not set.
                bool completed = false;
                if (transition.Attempt(delegate(UIActivityTransition action)
                {
                    completed = true;
                    StartActivity(nextActivity);

                    if (onCompleteCallback != null) onCompleteCallback(this, nextActivity);
                }))
                {
                    // These run only after Attempt has accepted the transition and started its
                    // actions. While they run, the old activity has ended; the setter's later End
                    // on it does nothing.
                    nextActivity.OnTransitioningTo();
                    if (!completed)
                    {
                        IsTransitioning = true;
                        CurrentActivity.End(nextActivity);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>Starts an activity</summary>
        /// <param name="activity">the activity to execute</param>
        private void StartActivity(UIActivity activity)
        {
            IsTransitioning = false;
            CurrentActivity = activity;
        }

        /// <summary>Forwards a signal from views to the current activity to determine whether a transition should be made.</summary>
        /// <param name="signal">a user interface signal</param>
        public void Signal(string signal)
        {
            OnUISignal(signal);
        }

        /// <summary>Forwards a signal from views to the current activity to determine whether a transition should be made.</summary>
        /// <param name="message">a user interface signal</param>
        private void OnUISignal(string message)
        {
            // Notify the current activity that a signal was emitted and tell it where it came from.
            // This will allow the activity to dispatch a command to perform the behaviour in response to the signal.
            if (CurrentActivity != null) CurrentActivity.SendSignal(message);
        }

        /// <summary>Registers an activity under its lower-case name.</summary>
        protected void AddActivity(UIActivity activity)
        {
            // Names are stored lower-cased. A duplicate name throws from Dictionary.Add.
            m_activitiesByName.Add(activity.Name.ToLower(), activity);
        }

        /// <summary>Updates the current activity</summary>
        public void Update()
        {
            if (CurrentActivity != null)
            {
                CurrentActivity.Update();
            }
        }
    }
}
