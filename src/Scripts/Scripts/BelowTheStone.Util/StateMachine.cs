using System.Collections.Generic;

using UnityEngine;

public class StateMachine<TStateValue> {
    private Dictionary<string, State> allStates;
    private State currentState;
    public State CurrentState { get { return currentState; } }

    private State initialState;


    /// <summary>
    /// Returns a Condition. used when adding transitions.
    /// </summary>
    public delegate bool Condition();

    public class State {
        public string name;
        public TStateValue stateValue;
        public List<Connection> branches = new List<Connection>();
    }

    public class Connection {
        public Condition stateCondition;
        public State destinationState;
    }

    public StateMachine() {
        allStates = new Dictionary<string, State>();
    }


    /// <summary>
    /// Adds a state.
    /// </summary>
    public void AddState(string stateName, TStateValue stateValue) {
        State state = new State {
            name = stateName,
            stateValue = stateValue
        };

        allStates.Add(stateName, state);

        // if we have no current state, the first state added is the "startState"
        if (initialState == null) {
            initialState = state;
            currentState = state;
        }
    }

    /// <summary>
    /// Adds a transition between two states.
    /// </summary>
    public void AddTransition(string fromState, string toState, Condition transitionCondition) {

        State state = allStates[fromState];
        State destinationState = allStates[toState];
        state.branches.Add(new Connection { stateCondition = transitionCondition, destinationState = destinationState });
    }

    /// <summary>
    /// This checks all the states branches and, if any are true, updates the current state. BTW BRANCHES ARE TRANSITIONS
    /// This function returns whether the state has changed.
    /// </summary>
    public bool UpdateState() {
        foreach (Connection branch in currentState.branches) {
            if (branch.stateCondition()) {
                currentState = branch.destinationState;
                return true;
            }
        }

        return false;
    }

    public void ResetStateToBeginning() {
        currentState = initialState;
    }

    /// <summary>
    /// Copies all given states into this state machine.
    /// If a state with the same key already exists, it is replaced by the given state with that key.
    /// </summary>
    /// <param name="states"></param>
    public void AddStates(Dictionary<string, State> states) {
        foreach (var state in states) {
            if (allStates.ContainsKey(state.Key)) {
                allStates[state.Key] = state.Value;
            } else {
                allStates.Add(state.Key, state.Value);
            }
        }
    }

    public State this[string stateKey] {
        get {
            return allStates[stateKey];
        }
        set {
            if (allStates.ContainsKey(stateKey)) {
                allStates[stateKey] = value;
            } else {
                allStates.Add(stateKey, value);
            }
        }
    }
}
