/*
 * A generic message-driven state machine for UI components, in which a table maps each state and
 * message name to a next state. addTransition fills the table. onMessage moves currentState_ when
 * the current state has an entry for the message, then broadcasts that message name through
 * Messenger with the previous and new states, unless asyncTrans_ blocks it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 状态切换管理类，与状态相关的类需要继承自此类，实现状态切换。
/// </summary>
/// <typeparam name="T">类型参数，继承类中用到的状态的类型</typeparam>
public class UIState<T> : MonoBehaviour
{
	/// <summary>
	/// The outer key is the source state and the inner key is the message; a state with no entry
	/// accepts no messages.
	/// </summary>
	private Dictionary<T, Dictionary<string, T>> transitionDic_;
	
	protected T currentState_;
	
	/// <summary>
	/// While this is true, onMessage refuses every transition; onAsyncMessage clears it before
	/// retrying.
	/// </summary>
	private bool asyncTrans_;
	
	public UIState()
	{
		transitionDic_ = new Dictionary<T,Dictionary<string, T>>();
		asyncTrans_ = false;
	}
	
	/// <summary>
	/// 带初始化状态的构造函数
	/// </summary>
	public UIState(T initialState)
	{
		transitionDic_ = new Dictionary<T,Dictionary<string, T>>();
		currentState_ = initialState;
		asyncTrans_ = false;
	}
	
	/// <summary>
	/// 添加一个转移关系
	/// </summary>
	/// <param name="from">转移前状态</param>
	/// <param name="msg">要发送的消息</param>
	/// <param name="to">转移目的状态</param>
	/// <returns>返回状态切换管理类，进而追加其他的转移关系。</returns>
	public UIState<T> addTransition(T from, string msg, T to)
	{
		Dictionary<string, T> msgToState = null;
		if(transitionDic_.ContainsKey(from))
		{
			msgToState = transitionDic_[from];
		}
		else
		{
			msgToState = new Dictionary<string, T>();
			transitionDic_.Add(from, msgToState);
		}
		
		// A repeated state and message pair replaces the target: adding (A, "go", B) and then (A,
		// "go", C) sends "go" from A to C.
		if(msgToState.ContainsKey(msg))
		{
			msgToState[msg] = to;
		}
		else
		{
			msgToState.Add(msg, to);
		}
		
		return this;
	}
	
	/// <summary>
	/// 根据状态转移规则检测一个消息消息是否合法。
	/// </summary>
	/// <param name="msg">消息</param>
	/// <returns>消息是否能引起状态的转移。</returns>
	public bool checkTransform(string msg)
	{
		// When T is a reference type, currentState_ must not be null here, because
		// Dictionary.ContainsKey throws on a null key.
		if(transitionDic_.ContainsKey(currentState_))
		{
			Dictionary<string, T> msgToState = transitionDic_[currentState_];
			
			if(msgToState.ContainsKey(msg))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 收到消息时调用。
	/// 若消息能引起状态转移，则进行状态转移，并发送通知
	/// 否则什么也不做
	/// </summary>
	/// <param name="msg">收到的消息</param>
	/// <returns>状态是否发生变换</returns>
	public bool onMessage(string msg)
	{
		if( checkTransform(msg) && !asyncTrans_ )
		{
			T prevState = currentState_;
			
			currentState_ = transitionDic_[currentState_][msg];
			
			// The message name doubles as the Messenger event, so its listeners take the previous
			// and new states.
			Messenger.Broadcast<T, T>(msg, prevState, currentState_);

			return true;
        }

        return false;
    }

    public bool onMessage(string msg,System.Object obj)
    {
        if (checkTransform(msg) && !asyncTrans_)
        {
            T prevState = currentState_;
            
            currentState_ = transitionDic_[currentState_][msg];
            
            // This overload marks the event permanent before broadcasting, and its listeners take
            // a third object argument.
            Messenger.MarkAsPermanent(msg);

            Messenger.Broadcast<T, T, System.Object>(msg, prevState, currentState_,obj);
            
            return true;
        }
        
        return false;
    }

    public void onAsyncMessage(string msg)
	{
		asyncTrans_ = false;
		
		onMessage(msg);
	}
	
	public T getState()
	{
		return currentState_;
	}
}
