using System.Collections.Generic;

namespace Common.FSM
{
    /// <summary>
    /// A state of an FSM: its actions and the states its events lead to.
    /// </summary>
    public class FSMState
    {
        private readonly FSM fsm;
        internal readonly List<FSMAction> actions = new List<FSMAction>();
        private readonly Dictionary<string, FSMState> transitions = new Dictionary<string, FSMState>();

        public FSMState(FSM fsm)
        {
            this.fsm = fsm;
        }

        public void AddAction(FSMAction action)
        {
            actions.Add(action);
        }

        public void AddTransition(string eventName, FSMState target)
        {
            transitions[eventName] = target;
        }

        /// <summary>
        /// Leaves this state for the event's target; an event without a transition does nothing.
        /// </summary>
        public void SendEvent(string eventName)
        {
            FSMState target;
            if (transitions.TryGetValue(eventName, out target))
                fsm.ChangeState(target);
        }
    }
}
