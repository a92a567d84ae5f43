/*
 * Base state with empty Enter, Execute and Exit hooks for overriding.
 */
using UnityEngine;

public class PVEState<T>
{
    public T Target;

    public virtual void Enter(T owner)
    {
    }

    public virtual void Execute(T owner)
    {
    }

    public virtual void Exit(T owner)
    {
    }
}
