/*
 * A state machine driven by inputs of type T. Feed follows the current state's transition table,
 * and Update forwards to the current state.
 */
namespace IA
{
    public class EventFSM<T>
    {
        //Con que evento entra el estado inicial: nothing = sin evento (default de T)
        public enum FsmEvents { nothing }

        State<T> _current;

        public EventFSM(State<T> initial, FsmEvents startEvent)
        {
            _current = initial;
            // The initial state's OnEnter receives default(T), because no real input caused it.
            initial.Enter(default(T));
        }

        public void Feed(T input)
        {
            State<T> next;
            // An input with no transition from the current state is ignored.
            if (!_current.transitions.TryGetValue(input, out next))
                return;

            State<T> previous = _current;
            // The current state is switched before Exit and Enter run, so a Feed made from inside
            // those handlers starts from the new state.
            _current = next;
            previous.Exit(input);
            next.Enter(input);
        }

        public void Update()
        {
            _current.Update();
        }
    }
}
