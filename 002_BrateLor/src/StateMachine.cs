using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum InteractionState { idle, interactHover, interactHoverGaze, inspect, inspectZoom, inspectRead, cantInteract }

/// <summary>
/// Base for state machines whose states are methods named after the state:
/// <c>state_EnterState</c>, <c>state_Update</c> and <c>state_ExitState</c>, found by reflection.
/// Methods returning IEnumerator are started as coroutines; void ones are called directly.
/// </summary>
public class StateMachine : MonoBehaviour
{
    private InteractionState currentState;
    private bool running;

    // Allowed moves: from each state, the states it may go to.
    private Dictionary<InteractionState, HashSet<InteractionState>> transitions = new Dictionary<InteractionState, HashSet<InteractionState>>();
    // Resolved state methods by name; null when a state does not define one.
    private Dictionary<string, MethodInfo> stateMethods = new Dictionary<string, MethodInfo>();

    public InteractionState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    /// <summary>
    /// Clears the transitions and sets the state without entering it.
    /// </summary>
    public void SetupMachine(InteractionState startState)
    {
        transitions.Clear();
        currentState = startState;
        running = false;
    }

    public void AddTransition(InteractionState from, InteractionState to)
    {
        HashSet<InteractionState> targets;
        if (!transitions.TryGetValue(from, out targets))
        {
            targets = new HashSet<InteractionState>();
            transitions[from] = targets;
        }
        targets.Add(to);
    }

    /// <summary>
    /// Enters the given state and starts running its Update every frame.
    /// </summary>
    public void StartMachine(InteractionState startState)
    {
        currentState = startState;
        running = true;
        callStateMethod(startState, "_EnterState");
    }

    /// <summary>
    /// Moves to the given state if that move was registered: exits the old state, then enters the new.
    /// </summary>
    public void Transition(InteractionState to)
    {
        HashSet<InteractionState> targets;
        if (!transitions.TryGetValue(currentState, out targets) || !targets.Contains(to))
        {
            Debug.Log("No transition from " + currentState + " to " + to);
            return;
        }

        InteractionState from = currentState;
        callStateMethod(from, "_ExitState");
        currentState = to;
        callStateMethod(to, "_EnterState");
    }

    protected virtual void Update()
    {
        if (running)
        {
            callStateMethod(currentState, "_Update");
        }
    }

    private void callStateMethod(InteractionState state, string suffix)
    {
        string methodName = state.ToString() + suffix;
        MethodInfo method;
        if (!stateMethods.TryGetValue(methodName, out method))
        {
            method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            stateMethods[methodName] = method;
        }
        if (method == null)
        {
            return;
        }

        object result;
        try
        {
            result = method.Invoke(this, null);
        }
        catch (TargetInvocationException e)
        {
            // Rethrow the state's own exception rather than the reflection wrapper.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }

        IEnumerator routine = result as IEnumerator;
        if (routine != null)
        {
            StartCoroutine(routine);
        }
    }
}
