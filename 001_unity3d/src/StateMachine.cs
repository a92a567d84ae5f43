/*
 * Runs a hierarchical state machine. States are registered with optional parents, and the active
 * path from the root to the current state is kept in stateStack_, root first. start enters every
 * state from the root down to the initial state. transitionTo exits states from the top until it
 * reaches the target's nearest active ancestor, then enters the target's inactive ancestors from
 * the top down. Messages go to the current state first and move up to its parents while a state
 * returns true. Calls must follow the order addState, setInitialState, start before any
 * transitions or messages.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态机消息类
/// </summary>
public class StateMachineMessage
{
	public string message;
	public object data;

	public StateMachineMessage(string message, object data)
	{
		this.message = message;
		this.data = data;
	}

	public StateMachineMessage(string message)
	{
		this.message = message;
		this.data = null;
	}

}


/// <summary>
/// 状态机
/// </summary>
public class StateMachine : MonoBehaviour
{

    /// <summary>
    /// 状态信息类
    /// </summary>
    private class StateInfo
    {
        public State state;
        /// <summary>
        /// Null for a root state; this link defines the tree used for transitions and message
        /// bubbling.
        /// </summary>
        public StateInfo parentStateInfo;
        /// <summary>
        /// True while the state sits on stateStack_.
        /// </summary>
        public bool isActive;
    }


    #region member var


    State initialState_;
    Dictionary<State, StateInfo> dicStateInfo_ = new Dictionary<State, StateInfo>();
    /// <summary>
    /// Active path: index 0 is the root and the last entry is the current state.
    /// </summary>
    List<StateInfo> stateStack_ = new List<StateInfo>();
    /// <summary>
    /// Scratch list reused by removeStateInfoWithChildren and emptied after each removal.
    /// </summary>
    List<StateInfo> tempStateListToRemove = new List<StateInfo>();

    /// <summary>
    /// Filled by deferMessage and drained by processMsg.
    /// </summary>
    List<StateMachineMessage> deferredMessageList = new List<StateMachineMessage>();

    #endregion

    public void addState(State state, State parent = null)
    {
        _addState(state, parent);
    }

    public void removeState(State state)
    {
        int idx = getIndexOfStateInStateStack(state);
        if (idx != -1)
        {
            // If the state is active, it and every state above it are exited from the top down.
            for (int i = stateStack_.Count - 1; i >= idx; --i)
            {
                StateInfo si = stateStack_[i];
                si.state.exit();
                si.isActive = false;
            }

            StateInfo curStateInfo = stateStack_[stateStack_.Count - 1];
            // Pops down to the removed state and then removes it; its ancestors stay active and
            // the nearest one becomes current.
            while (curStateInfo.state != state)
            {
                stateStack_.RemoveAt(stateStack_.Count - 1);
                curStateInfo = stateStack_[stateStack_.Count - 1];
            }

            stateStack_.Remove(curStateInfo);
        }


        // Drops the state and all its descendants from the registry, so they cannot be targeted
        // until added again.
        if (dicStateInfo_.ContainsKey(state))
        {
            removeStateInfoWithChildren(dicStateInfo_[state]);
        }
    }

    public void setInitialState(State state)
    {
        initialState_ = state;
    }

    public void start()
    {
        initStateMachine();
    }

    public void transitionTo(State state)
    {
        // Throws KeyNotFoundException when the state was never added.
        StateInfo stateInfo = dicStateInfo_[state];
        // we need to go up the tree to find the parent state.
        // 我们需要查找到它的父状态
        List<StateInfo> listStateInfoToEnter = new List<StateInfo>();
        // Collects the target and its inactive ancestors, target first. With root R active and
        // target C under B under R, the list is [C, B] and stateInfo stops at R. An already active
        // target gives an empty list and stays as stateInfo.
        while (stateInfo != null && !stateInfo.isActive)
        {
            listStateInfoToEnter.Add(stateInfo);
            stateInfo = stateInfo.parentStateInfo;
        }


        // 变换状态
        StateInfo curActiveStateInfo = stateStack_[stateStack_.Count - 1];
        // Exits from the top until the shared active ancestor is on top. If there is none, as when
        // the target has a different root, the whole stack is exited and the loop ends at null.
        while (curActiveStateInfo != stateInfo)
        {
            curActiveStateInfo.state.exit();
            curActiveStateInfo.isActive = false;

            stateStack_.RemoveAt(stateStack_.Count - 1);
            if (stateStack_.Count > 0)
            {
                curActiveStateInfo = stateStack_[stateStack_.Count - 1];
            }
            else
            {
                curActiveStateInfo = null;
            }
        }


        // 状态跳转
        for (int i = listStateInfoToEnter.Count - 1; i >= 0; --i)
        {
            //进入所有子状态
            curActiveStateInfo = listStateInfoToEnter[i];
            // Enters from the outermost new ancestor inward, pushing each one so the target ends
            // on top: B then C in the example above.
            curActiveStateInfo.isActive = true;
            curActiveStateInfo.state.enter();
            stateStack_.Add(curActiveStateInfo);
        }
    }

    /// <summary>
    /// 获取状态机当前状态
    /// </summary>
    /// <returns>The current state.</returns>
    public State getCurrentState()
    {
        // Null before start and after clear.
        if (stateStack_.Count > 0)
        {
            State current = stateStack_[stateStack_.Count - 1].state;
            return current;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    ///处理消息，状态返回true时向上一层状态传递，然后处理已有的延迟消息
    /// </summary>
    public void processMsg(StateMachineMessage msg)
    {
        // Messages deferred before or during this dispatch are replayed after it, once each.
        dispatchMsg(msg);

        if (deferredMessageList.Count > 0)
        {
            // Copying then clearing means messages deferred again during the replay wait for the
            // next processMsg call instead of looping.
            List<StateMachineMessage> tempMsgList = new List<StateMachineMessage>(deferredMessageList);
            deferredMessageList.Clear();
            for (int i = 0; i < tempMsgList.Count; ++i)
            {
                dispatchMsg(tempMsgList[i]);
            }
        }
    }

    private void dispatchMsg(StateMachineMessage msg)
    {
        // Requires a non-empty stack; before start this index throws.
        StateInfo curState = stateStack_[stateStack_.Count - 1];
        // A true return passes the message on to the parent; bubbling stops at a false return or
        // after the root.
        while (curState != null && curState.state.processMessage(msg))
        {
            curState = curState.parentStateInfo;
        }
    }

    public void clear()
    {
        // Exits from the top down, then forgets every registered state; initialState_ is kept.
        if (stateStack_ != null && stateStack_.Count > 0)
        {
            for (int i = stateStack_.Count - 1; i >= 0; i--)
            {
                stateStack_[i].state.exit();
                stateStack_[i].isActive = false;
            }
            stateStack_.Clear();
        }
        dicStateInfo_.Clear();
    }


    public void deferMessage(StateMachineMessage msg)
    {
        deferredMessageList.Add(msg);
    }


    #region private function

    StateInfo _addState(State state, State parent)
    {
        StateInfo parentStateInfo = null;
        if (parent != null)
        {
            if (dicStateInfo_.ContainsKey(parent))
            {
                parentStateInfo = dicStateInfo_[parent];
            }
            else
            {
                // A parent that is not yet registered is added as a root, so adding a child before
                // its parent still creates the link.
                parentStateInfo = _addState(parent, null);
            }
        }

        StateInfo stateInfo = null;
        if (dicStateInfo_.ContainsKey(state))
        {
            // 如果存在相关的状态就复用相关的状态,这里的复用不会清理掉残留状态
            stateInfo = dicStateInfo_[state];
        }
        else
        {
            stateInfo = new StateInfo();
            dicStateInfo_.Add(state, stateInfo);
        }

        // Overwrites the parent and resets isActive to false even for an existing entry that is on
        // the stack.
        stateInfo.state = state;
        stateInfo.parentStateInfo = parentStateInfo;
        stateInfo.isActive = false;

        return stateInfo;
    }




    void initStateMachine()
    {
        initStateStack();
    }

    void initStateStack()
    {
        // initialState_ must be set and registered, otherwise this lookup throws.
        StateInfo curStateInfo = dicStateInfo_[initialState_];
        int activeStateCount = 0;
        // Walks from the initial state up to its root and then reverses the list: initial C under
        // B under R gives [C, B, R], reversed to [R, B, C], and the states are entered as R, B, C.
        while (curStateInfo != null)
        {
            stateStack_.Add(curStateInfo);
            curStateInfo = curStateInfo.parentStateInfo;
            ++activeStateCount;
        }

        stateStack_.Reverse(0, stateStack_.Count);

        for (int i = 0; i < stateStack_.Count; i++)
        {
            stateStack_[i].isActive = true;
            stateStack_[i].state.enter();
        }
    }

    int getIndexOfStateInStateStack(State state)
    {
        int idx = -1;
        for (int i = 0; i < stateStack_.Count; ++i)
        {
            StateInfo stateInfo = stateStack_[i];
            if (stateInfo.state == state)
            {
                idx = i;
                break;
            }
        }

        return idx;
    }

    void removeStateInfoWithChildren(StateInfo stateInfo)
    {
        // Removal happens in two phases, collecting descendants first and then deleting them,
        // because the dictionary cannot change while it is being enumerated.
        _removeStateInfoWithChildren(stateInfo);

        if (tempStateListToRemove.Count > 0)
        {
            for (int i = 0; i < tempStateListToRemove.Count; ++i)
            {
                dicStateInfo_.Remove(tempStateListToRemove[i].state);
            }
        }

        tempStateListToRemove.Clear();
    }

    void _removeStateInfoWithChildren(StateInfo stateInfo)
    {
        tempStateListToRemove.Add(stateInfo);

        // Scans every entry for children at each level of the recursion.
        foreach (var pair in dicStateInfo_)
        {
            StateInfo info = pair.Value;
            if (info.parentStateInfo == stateInfo)
            {
                _removeStateInfoWithChildren(info);
            }
        }
    }

    #endregion
}
