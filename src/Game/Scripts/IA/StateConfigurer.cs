/*
 * A fluent builder for a state's transitions. SetTransition gathers input-to-target pairs in a new
 * dictionary. Done then replaces the state's whole table with it, so transitions set on the state
 * earlier are discarded.
 */
using System.Collections.Generic;

namespace IA
{
    public static class StateConfigurer
    {
        public static StateConfigurer<T> New<T>(State<T> state)
        {
            return new StateConfigurer<T>(state);
        }
    }

    public class StateConfigurer<T>
    {
        State<T> _state;
        Dictionary<T, State<T>> _transitions = new Dictionary<T, State<T>>();

        public StateConfigurer(State<T> state)
        {
            _state = state;
        }

        public StateConfigurer<T> SetTransition(T input, State<T> target)
        {
            // Setting the same input again overwrites its earlier target.
            _transitions[input] = target;
            return this;
        }

        public void Done()
        {
            _state.transitions = _transitions;
        }
    }
}
