/*
 * Drives one owner through PVEState objects. The machine holds a current state, the previous one
 * and an optional global state. A change calls Exit on the old state and Enter on the new one, and
 * each SMUpdate runs Execute on the global state first and then on the current state.
 */
using UnityEngine;

public class PVEStateMachine<T>
{
    private PVEState<T> mCurrentState;
    private PVEState<T> mGlobalState;
    private T mOwner;
    private PVEState<T> mPreviousState;

    public PVEStateMachine(T owner)
    {
        mOwner = owner;
        mCurrentState = null;
        mPreviousState = null;
        mGlobalState = null;
    }

    /// <summary>
    /// A null new state is ignored, but a current state must already be set through
    /// SetCurrentState, or the Exit call throws on null.
    /// </summary>
    public void ChangeState(PVEState<T> pNewState)
    {
        if (pNewState == null)
        {
            return;
        }
        mCurrentState.Exit(mOwner);

        mPreviousState = mCurrentState;

        mCurrentState = pNewState;
        mCurrentState.Target = mOwner;
        mCurrentState.Enter(mOwner);
    }

    public PVEState<T> CurrentState()
    {
        return mCurrentState;
    }

    public PVEState<T> GlobalState()
    {
        return mGlobalState;
    }

    public void GlobalStateEnter()
    {
        mGlobalState.Enter(mOwner);
    }

    public PVEState<T> PreviousState()
    {
        return mPreviousState;
    }

    /// <summary>
    /// Before any ChangeState the previous state is null, so this call then does nothing.
    /// </summary>
    public void RevertToPreviousState()
    {
        this.ChangeState(mPreviousState);
    }

    public void SMUpdate()
    {
        if (mGlobalState != null)
        {
            mGlobalState.Execute(mOwner);
        }
        if (mCurrentState != null)
        {
            mCurrentState.Execute(mOwner);
        }
    }

    public void SetCurrentState(PVEState<T> currentState)
    {
        mCurrentState = currentState;
        mCurrentState.Target = mOwner;
        mCurrentState.Enter(mOwner);
    }

    public void SetGlobalStateState(PVEState<T> globalState)
    {
        mGlobalState = globalState;
        mGlobalState.Target = mOwner;
        mGlobalState.Enter(mOwner);
    }
}
