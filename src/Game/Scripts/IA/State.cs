/*
 * A named state with its own transition table and Enter, Update and Exit events. Each event starts
 * with an empty handler, so raising it with no subscribers does not throw.
 */
using System;
using System.Collections.Generic;

namespace IA
{
    public class State<T>
    {
        public string name;
        public Dictionary<T, State<T>> transitions = new Dictionary<T, State<T>>();

        public event Action<T> OnEnter = (a) => { };
        public event Action OnUpdate = () => { };
        public event Action<T> OnExit = (a) => { };

        public State(string name)
        {
            this.name = name;
        }

        public void Enter(T input)
        {
            OnEnter(input);
        }

        public void Update()
        {
            OnUpdate();
        }

        public void Exit(T input)
        {
            OnExit(input);
        }
    }
}
