using System.Collections.Generic;

namespace Common.FSM
{
    /// <summary>
    /// A finite state machine: named states, one current state whose actions run on Update.
    /// </summary>
    public class FSM
    {
        private readonly Dictionary<string, FSMState> states = new Dictionary<string, FSMState>();
        private FSMState current;

        public FSM(string name)
        {
        }

        public FSMState AddState(string name)
        {
            var state = new FSMState(this);
            states[name] = state;
            return state;
        }

        public void Start(string stateName)
        {
            ChangeState(states[stateName]);
        }

        public void Update()
        {
            var state = current;
            foreach (var action in state.actions)
            {
                // An action that sent an event has already left this state.
                if (current != state)
                    break;
                action.OnUpdate();
            }
        }

        internal void ChangeState(FSMState next)
        {
            if (current != null)
                foreach (var action in current.actions)
                    action.OnExit();
            current = next;
            foreach (var action in next.actions)
                action.OnEnter();
        }
    }
}
