/*
 * Keeps one shared connection to the gate server and turns its traffic into game-side events. The
 * connect thread and the client callbacks record state changes and received packages in two
 * lock-guarded queues. HandleMessage, which the region title places on the main thread, drains
 * both queues and raises eventStateChange or decodes each package by protocol id into Messenger
 * broadcasts. The request methods build messages from the current user's data and the stored game
 * session id and send them through the one TCP client. _gameSessionId is set by the start-game
 * reply and reset by GameOver, and most in-game sends are dropped while it is not positive.
 */
using UnityEngine;

using System;

using System.Threading;

using System.Collections;

using System.Collections.Generic;



/// <summary>
/// Only one instance exists: the constructor is private and GetInstance creates it lazily.
/// </summary>
public class FWNetworkManager
{

	/// <summary>
	/// Every outgoing message in this class goes through this client's SendPackage; it is built
	/// once in the constructor and handed this manager.
	/// </summary>
	private FWTcpClient tcpClient;

	/// <summary>
	/// ConnectGameServer starts a new attempt only while this is null. OnDisConnect clears it so a
	/// later call can retry. OnConnect leaves it set, so after a successful connect further
	/// ConnectGameServer calls start nothing.
	/// </summary>
	private Thread connectGameThread;

	/// <summary>
	/// Written by the connect thread and the connection callbacks, and read directly by GetNetState
	/// and NetWorkConnected instead of through the queue.
	/// </summary>
	private NetWorkState netState;

	/// <summary>
	/// Guarded by _netQueueLock. The connect thread and the connection callbacks fill it, and
	/// HandleMessage empties it.
	/// </summary>
	public Queue<NetWorkStateData> queueNetWork;

	/// <summary>
	/// Static, so every use of the manager shares one lock for the state queue.
	/// </summary>
	private static object _netQueueLock = new object();

	/// <summary>
	/// Used only by GetInstance to serialise creation of the single instance.
	/// </summary>
	private static object _lock = new object();

	private static FWNetworkManager  instance;

	/// <summary>
	/// Guarded by _protoQueueLock. ReceivePackage fills it and HandleMessage empties it.
	/// </summary>
	public Queue<FWPackage.LogicPackage> queuePackage;

	private static object _protoQueueLock = new object();

	private bool _bDebug = true;

	/// <summary>
	/// -1 means no game is running. The start-game reply sets it, and a GameOver event puts it back
	/// to -1. Tower, army and dispatch sends return early unless it is positive. Surrender, exit,
	/// clear and pet-skill requests are sent anyway, with the message's own default session id.
	/// </summary>
	public long _gameSessionId = -1;

	private bool bLog;

	/// <summary>
	/// Neither queue has a field initializer, so both null checks pass and the queues exist before
	/// the TCP client can call back into this object.
	/// </summary>
	private FWNetworkManager ()
	{
		Logs.Log(this, "FWNetworkManager------------------------Start----------------");
		this.tcpClient = new FWTcpClient(this);

		if (queueNetWork == null){
			queueNetWork = new Queue<NetWorkStateData>();
		}

		if (queuePackage == null){
			queuePackage = new Queue<FWPackage.LogicPackage>();
		}
	}
	
	/// <summary>
	/// Double-checked creation. The outer test avoids taking the lock once the instance exists. The
	/// inner test stops two threads that both saw null from building two managers.
	/// </summary>
	public static FWNetworkManager GetInstance()
	{
		if (instance == null)
		{
			lock (_lock)
			{
				if (instance == null)
				{
					instance = new FWNetworkManager();
				}
			}
		}
		return instance;
	}

	#region 网络事件驱动
	/// <summary>
	/// HandleMessage raises this once for each queued state record, on the thread that calls
	/// HandleMessage.
	/// </summary>
	public event NetWorkStateChangeEvent eventStateChange = null;
	
	public event UserStatesEvent eventUserStates = null;

	public event ReplyCancelCreateGameMessage eventReplyCancelCreateGameMessage = null;
	#endregion

	#region proto包驱动(主线程中)
	/// <summary>
	/// _bDebug is stored on every call, but a thread is started only when no attempt is already
	/// recorded.
	/// </summary>
	public void ConnectGameServer(bool bDebug)
	{
		Logs.Log(this, "ConnectGameServer");
		_bDebug = bDebug;
		if (connectGameThread == null)
		{
			this.connectGameThread = new Thread(ConnectingGameServer);
			// As a background thread it does not keep the process alive when the application
			// exits.
			this.connectGameThread.IsBackground = true;
			this.connectGameThread.Start();
		}
	}

	public NetWorkState GetNetState()
	{
		return this.netState;
	}

	/// <summary>
	/// Runs on the worker thread. The Connecting record is queued only after Connect returns, so
	/// whether it lands before or after the Connected or DisConnect record depends on when the
	/// client calls OnConnect or OnDisConnect.
	/// </summary>
	private void ConnectingGameServer()
	{
		netState = NetWorkState.Connecting;
		tcpClient.Connect(DynamicConfigure.Instance.GetServerGateHost(), DynamicConfigure.Instance.GetServerGatePort(), 5000);
		lock(_netQueueLock){
			NetWorkStateData data = new NetWorkStateData();
			data.serverID = ServerID.Gate;
			data.state = NetWorkState.Connecting;
			this.queueNetWork.Enqueue(data);
		}
	}

	//监听TCP链接-成功
	public void OnConnect(FWTcpClient client)
	{
		// netState and the queued record are updated inside the same lock, so a HandleMessage
		// snapshot that contains this record also follows the state change.
		Logs.Log(this, "OnConnect:" + DynamicConfigure.Instance.ENVIRONMENT.ToString());
		lock(_netQueueLock){
			NetWorkStateData data = new NetWorkStateData();
			this.netState = NetWorkState.Connected;
			data.serverID = ServerID.Gate;
			data.state = NetWorkState.Connected;
			this.queueNetWork.Enqueue(data);
		}
	}

	//监听TCP链接-失败
	public void OnDisConnect(FWTcpClient client)
	{
		// Besides queuing the DisConnect record, this resets the thread field so that
		// ConnectGameServer may start a fresh connect attempt.
		lock(_netQueueLock){
			NetWorkStateData data = new NetWorkStateData();
			
			// The connect thread ends by itself once Connect returns (.NET has no Thread.Abort).
			connectGameThread = null;
			this.netState = NetWorkState.DisConnect;
			data.serverID = ServerID.Gate;
			data.state = NetWorkState.DisConnect;
			this.queueNetWork.Enqueue(data);
		}
	}

	public void DisConnectGameServer()
	{
		// Only closes the client. netState, the thread field and the queue change only when
		// OnDisConnect runs.
		this.tcpClient.Close();
	}

	public bool NetWorkConnected()
	{
		// Logs the current state on every call, and then reports true only for Connected.
		Logs.Log(this, this.netState.ToString());
		if (this.netState == NetWorkState.Connected)
		{
			return true;
		}
		return false;
	}

	//检测是否有网络数据到来
	public void ReceivePackage(FWTcpClient client,FWPackage.LogicPackage package)
	{
		// Packages with a ProtocolID of zero or less are dropped here and never reach
		// HandleMessage.
		if(package.ProtocolID > 0)
		{
			lock(_protoQueueLock){
				queuePackage.Enqueue(package);
			}
		}
	}

	//监听并处理网络链接情况,收到网络数据
	public void HandleMessage()
	{
		// Each queue is copied and cleared under its own lock, and the copies are handled outside
		// the locks. This way handlers and broadcasts never hold a lock. Anything enqueued while
		// they run waits for the next call. All state records of one call are dispatched before
		// any package, whatever order they arrived in.
		Queue<NetWorkStateData> tmpNetQueue = null;
		Queue<FWPackage.LogicPackage> tmpProtoQueue = null;

		//copy tmp queue
		lock(_netQueueLock){
			if(queueNetWork != null){
				// ToArray keeps FIFO order, so the copy dequeues in arrival order.
				tmpNetQueue = new Queue<NetWorkStateData>(queueNetWork.ToArray());
				queueNetWork.Clear();
			}
		}

		lock(_protoQueueLock){
			if(queuePackage != null){
				tmpProtoQueue = new Queue<FWPackage.LogicPackage>(queuePackage.ToArray());
				queuePackage.Clear();
			}
		}

		//handle
		if(tmpNetQueue != null){
			while(tmpNetQueue.Count > 0){
				NetWorkStateData netData = tmpNetQueue.Dequeue();
				// The event is null when nothing has subscribed, so the records are discarded in
				// that case.
				if(this.eventStateChange != null)
				{
					this.eventStateChange(netData);
				}
			}
		}

		if(tmpProtoQueue != null){
			while(tmpProtoQueue.Count > 0){
				FWPackage.LogicPackage package = tmpProtoQueue.Dequeue();

				// Ids below 256 are lobby and session messages, and ids 256 through 1279 are
				// in-game events. Any id above 1279, or one that matches no case, is silently
				// ignored.
				if (package.ProtocolID < 256)
				{
					switch(package.ProtocolID)
					{		
						// The ping is answered at once by sending it back through
						// ReturnDelayPackage.
						case FWProtocol.FW_PING:
							ReturnDelayPackage(package);
							break;
						case FWProtocol.FW_SC_REPLY_LOGIN:
							// The login reply is decoded and logged, and then broadcast unchanged
							// to subscribers.
							Login.ReplyMessage login = FWPackage.UnPackage<Login.ReplyMessage>(package.byteContent);
							Logs.Log(this, " ErrorID:" + login.errorNo + " Msg:"+login.describeString);
							Messenger.Broadcast<Login.ReplyMessage>(FWEventType.N2G_ReplyLogin, login);
							break;
						case FWProtocol.FW_SC_REPLY_MESSAGE:
							Logs.Log(this, "FWProtocol.FW_SC_REPLY_MESSAGE");
							Login.ReplyMessage message = FWPackage.UnPackage<Login.ReplyMessage>(package.byteContent);
							Logs.Log(this, " ErrorID:" + message.errorNo + " Msg:"+message.describeString);
							Messenger.Broadcast<Login.ReplyMessage>(FWEventType.N2G_ReplyMessage, message);
							break;
						case FWProtocol.FW_CS_GET_USER_STATE:
							Logs.Log(this, "FWProtocol.FW_CS_GET_USER_STATE");
							User.RespondUserStates states = FWPackage.UnPackage<User.RespondUserStates>(package.byteContent);
							// listStates stays null when the reply holds no states. Subscribers to
							// N2G_RespondUserState therefore receive null, not an empty list.
							List<UIUserState> listStates = null;
							if (states.States!=null&&states.States.Count>0)
							{
								listStates = new List<UIUserState>();
								foreach (User.RespondUserStates.UserState info in states.States)
								{
									UIUserState state = new UIUserState();
									state.userId = info.UserID;
									state.state = info.State;
									listStates.Add(state);
								}
							}
							Messenger.Broadcast<List<UIUserState>>(FWEventType.N2G_RespondUserState, listStates);
							break;
						case FWProtocol.FW_CS_CREATE_GAME:
							Logs.Log(this, "FWProtocol.FW_CS_CREATE_GAME");
							// The create, join and invite replies share the ReplyMessage layout of
							// the login reply and differ only in the event they broadcast.
							Login.ReplyMessage game = FWPackage.UnPackage<Login.ReplyMessage>(package.byteContent);
							Logs.Log(this, " ErrorID:" + game.errorNo + " Msg:"+game.describeString);
							Messenger.Broadcast<Login.ReplyMessage>(FWEventType.N2G_RespondCreatGame, game);
							break;
						case FWProtocol.FW_CS_JOIN_GAME:
							Logs.Log(this, "FWProtocol.FW_CS_JOIN_GAME");
							Login.ReplyMessage join = FWPackage.UnPackage<Login.ReplyMessage>(package.byteContent);
							Logs.Log(this, " ErrorID:" + join.errorNo + " Msg:"+join.describeString);
							Messenger.Broadcast<Login.ReplyMessage>(FWEventType.N2G_RespondJoinGame, join);
							break;
						case FWProtocol.FW_CS_INVITE_GAME:
							Logs.Log(this, "FWProtocol.FW_CS_INVITE_GAME");
							Login.ReplyMessage invite = FWPackage.UnPackage<Login.ReplyMessage>(package.byteContent);
							Logs.Log(this, " ErrorID:" + invite.errorNo + " Msg:"+invite.describeString);
							Messenger.Broadcast<Login.ReplyMessage>(FWEventType.N2G_RespondInviteGame, invite);
							break;
						case FWProtocol.FW_SC_START_GAME:
							Logs.Log(this, "FWProtocol.FW_SC_START_GAME Time: "+Time.time);
							Login.StartGame startGame = FWPackage.UnPackage<Login.StartGame>(package.byteContent);				
							Logs.Log("StartTime:" + startGame.StartTime);
							// Stored before the broadcast, so handlers of N2G_StartGame can
							// already send tower and army events. For example, a start with
							// GameSessionID 42 makes later game events carrying session 7 be
							// ignored.
							_gameSessionId = startGame.GameSessionID;
							// A mode that matches none of the three tests keeps the Normal
							// default.
							FWUIGameMode gameMode = FWUIGameMode.Normal;
							if (startGame.Mode == Login.GameMode.Normal)
							{
								gameMode = FWUIGameMode.Normal;
							}
							if (startGame.Mode == Login.GameMode.Score)
							{
								gameMode = FWUIGameMode.Score;
							}
							if (startGame.Mode == Login.GameMode.Seize)
							{
								gameMode = FWUIGameMode.Seize;
							}
							// The team mode is cast numerically, so FWUIGameTeamMode must keep the
							// same values as the message's team mode.
							Messenger.Broadcast<int, long, int, long, FWUIGameMode, FWUIGameTeamMode, List<User.UserInformation>, int>(FWEventType.N2G_StartGame, startGame.UserID, startGame.GameSessionID, startGame.MapID, startGame.StartTime,  gameMode, (FWUIGameTeamMode)startGame.GameTeamMode, startGame.Members, startGame.AILevel);
							break;
						case FWProtocol.FW_SC_NOTIFY_JOIN_GAME:
							Logs.Log(this, "FWProtocol.FW_SC_NOTIFY_JOIN_GAME");
							Login.NotifyUserInviteState notify = FWPackage.UnPackage<Login.NotifyUserInviteState>(package.byteContent);
							Logs.Log("Type:"+notify.Type+"-creatUserId:"+notify.CreateUserID+"-sessionId:"+notify.GameSessionID);
							// The decoded invite notification is wrapped in a UINotifyJoinGame
							// before it is broadcast.
							UINotifyJoinGame uiNotify = new UINotifyJoinGame(notify);
							Messenger.Broadcast<UINotifyJoinGame>(FWEventType.N2G_NotifyJoinGame, uiNotify);
							break;

						case FWProtocol.FW_CS_CANCEL_CREATEGAME:
							Logs.Log(this, "FWProtocol.FW_CS_CANCEL_CREATEGAME");
							Login.ReplyCancelCreateGame cancel = FWPackage.UnPackage<Login.ReplyCancelCreateGame>(package.byteContent);
							Logs.Log("Type:"+cancel.Type+"-creatUserId:"+cancel.TargetUserID);
							// The cancel reply is wrapped in a UICancelCreateGame before it is
							// broadcast.
							UICancelCreateGame uicancel = new UICancelCreateGame(cancel);
							Messenger.Broadcast<UICancelCreateGame>(FWEventType.N2G_CancelCreatGame, uicancel);
							break;

						default:
							break;
					}
				}
				else if (package.ProtocolID >= 256 && package.ProtocolID <= 1279)
				{	
					switch(package.ProtocolID)
					{
					case FWProtocol.FW_P_TOWER_EVENT:
						FWProtoPackage.TowerEvent towerEvent = FWPackage.UnPackage<FWProtoPackage.TowerEvent>(package.byteContent);
						// Tower events are passed on without a session check, unlike game events.
						HandleTowerEvent(towerEvent);
						break;
					case FWProtocol.FW_P_ARMY_EVENT:
						Logs.Log(this, "FWProtocol.FW_P_ARMY_EVENT");
						FWProtoPackage.ArmyEvent armyEvent = FWPackage.UnPackage<FWProtoPackage.ArmyEvent>(package.byteContent);
						HandleArmyEvent(armyEvent);
						break;
					case FWProtocol.FW_P_GAME_EVENT:
						Logs.Log(this, "FWProtocol.FW_P_GAME_EVENT");
						FWProtoPackage.GameEvent gameEvent = FWPackage.UnPackage<FWProtoPackage.GameEvent>(package.byteContent);
						// Game events for any other session are discarded. While the id is -1,
						// only an event that also carries -1 would pass.
						if (_gameSessionId == gameEvent.gameSessionID)
						{
							HandleGameEvent(gameEvent);
						}
						break;
					case FWProtocol.FW_P_RUNE_EVENT:
						Logs.Log(this, "FWProtocol.FW_P_RUNE_EVENT");
						FWProtoPackage.RuneEvent runeEvent = FWPackage.UnPackage<FWProtoPackage.RuneEvent>(package.byteContent);
						HandleRuneEvent(runeEvent);
						break;
					case FWProtocol.FW_P_PETS_EVENT:
						Logs.Log(this, "FWProtocol.FW_P_PETS_EVENT");
						FWProtoPackage.PetEvent petEvent = FWPackage.UnPackage<FWProtoPackage.PetEvent>(package.byteContent);
						HandlePetEvent(petEvent);
						break;
					default:
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// GameOver resets the session id before its broadcast. After that, tower and army sends are
	/// dropped and further events for the finished session no longer pass the check in
	/// HandleMessage. Event types without a case here, such as ClientCleared, produce no broadcast.
	/// </summary>
	private void HandleGameEvent(FWProtoPackage.GameEvent gameEvent)
	{
		switch(gameEvent.eventType)
		{
			case FWProtoPackage.GameEventType.GameOver:
			{
				_gameSessionId = -1;
				List<FWUIGameResultItem> listUser = new List<FWUIGameResultItem>();
				// Each per-user result is converted to its UI form in the order the server listed
				// it.
				foreach(FWProtoPackage.GameResultUserItem resultItem in gameEvent.userResults)
				{
					FWUIGameResultItem uiItem = new FWUIGameResultItem(resultItem);
					listUser.Add(uiItem);
				}
				Messenger.Broadcast<long, long, List<FWUIGameResultItem>>(FWEventType.N2G_GameOver, gameEvent.startTime, gameEvent.endTime, listUser);
				break;
			}
			case FWProtoPackage.GameEventType.UserDisconnected:
			{
				Messenger.Broadcast<int, int>(FWEventType.N2G_UserDisconnected, gameEvent.targetUserId, gameEvent.mainUserId);
				break;
			}
			case FWProtoPackage.GameEventType.UserSurrender:
			{
				Messenger.Broadcast<int, int>(FWEventType.N2G_UserSurrender, gameEvent.targetUserId, gameEvent.mainUserId);
				break;
			}
			case FWProtoPackage.GameEventType.UserExitGame:
			{
				Messenger.Broadcast<int, int>(FWEventType.N2G_UserExitGame, gameEvent.targetUserId, gameEvent.mainUserId);
				break;
			}
			case FWProtoPackage.GameEventType.RefreshUserModeScore:
			{
				Messenger.Broadcast<List<User.UserInformation>>(FWEventType.N2G_UpdateGameUserInfo, gameEvent.userModeScores	);
				break;
			}
		}
	}

	/// <summary>
	/// countDown is read for both StartRefreshCountDown and GetRune. GetRune also carries the rune
	/// type and the user who took it.
	/// </summary>
	private void HandleRuneEvent(FWProtoPackage.RuneEvent runeEvent)
	{
		switch(runeEvent.eventType)
		{
			case FWProtoPackage.RuneEventType.StartRefreshCountDown:
			{
				Messenger.Broadcast<int>(FWEventType.N2G_RuneStartRefresh, runeEvent.countDown);
				break;
			}
			case FWProtoPackage.RuneEventType.ProductionRune:
			{
				Messenger.Broadcast<int>(FWEventType.N2G_RuneProduction, runeEvent.runeType);
				break;
			}
			case FWProtoPackage.RuneEventType.GetRune:
			{
				Messenger.Broadcast<int, int, int>(FWEventType.N2G_RuneGet, runeEvent.countDown, runeEvent.runeType, runeEvent.targetUserId);
				break;
			}
			default:
				break;
		}
	}

	/// <summary>
	/// UpdateFury always broadcasts the fury list, even when it is empty. ReleaseSkill broadcasts
	/// the skill result first, and then the fury list only when it has entries.
	/// </summary>
	private void HandlePetEvent(FWProtoPackage.PetEvent petEvent)
	{
		switch(petEvent.eventType)
		{
			case FWProtoPackage.PETEventType.UpdateFury:
			{
				List<FWUIPetFury> listFurys = new List<FWUIPetFury>();
				foreach (FWProtoPackage.PetEvent.Fury fury in petEvent.listFury)
				{
					FWUIPetFury gameFury = new FWUIPetFury(fury);
					listFurys.Add(gameFury);	
				}
				Messenger.Broadcast<List<FWUIPetFury>>(FWEventType.N2G_PetRefreshFury, listFurys);				
				break;
			}
			
			case FWProtoPackage.PETEventType.ReleaseSkill:
			{
				FWUIPetSkillResult skillResult = new FWUIPetSkillResult(petEvent.skillResult);
				Messenger.Broadcast<FWUIPetSkillResult>(FWEventType.N2G_PetReleaseSkill, skillResult);
				if (petEvent.listFury != null && petEvent.listFury.Count > 0)
				{
					List<FWUIPetFury> listFurys = new List<FWUIPetFury>();
					foreach (FWProtoPackage.PetEvent.Fury fury in petEvent.listFury)
					{
						FWUIPetFury gameFury = new FWUIPetFury(fury);
						listFurys.Add(gameFury);	
					}
					Messenger.Broadcast<List<FWUIPetFury>>(FWEventType.N2G_PetRefreshFury, listFurys);
				}
				break;
			}
			default:
				break;
		}
	}

	/// <summary>
	/// eventType packs the event kind in its low 16 bits and a sync flag in the high 16 bits; shift
	/// binds tighter than &amp;, so the flag test is (eventType &gt;&gt; 16) &amp; 0xffff. For
	/// example, 0x10001 sets bHasSync, handles kind 1, then broadcasts a sync. 0x10000 has kind 0
	/// and only syncs. An event with any id or type not positive is logged and dropped.
	/// </summary>
	private void HandleTowerEvent(FWProtoPackage.TowerEvent towerEvent)
	{
		if (towerEvent.towerId > 0 && towerEvent.userId > 0 && towerEvent.eventType > 0)
		{	
			bool bHasSync;
			bHasSync = false;
			if ((towerEvent.eventType >> 16 & 0xffff) != 0)
			{
				bHasSync = true;
			}
			if ((towerEvent.eventType & 0xffff) > 0)
			{
				FWProtoPackage.TowerEventType type = (FWProtoPackage.TowerEventType)(towerEvent.eventType & 0xffff);
				
				// For a Dispatch that carries the sync flag, the tower sync is broadcast before
				// the dispatch. bHasSync is then cleared so the sync is not sent a second time
				// after it.
				if (type == FWProtoPackage.TowerEventType.Dispatch && bHasSync)
				{
					Logs.Log(this, "TowerEventType.Dispatch && bHasSync");
					bLog = true;
					HandleTowerChildEvent(FWProtoPackage.TowerEventType.SyncTowerAll, towerEvent);
					bHasSync = false;
					bLog = false;
				}
				HandleTowerChildEvent(type, towerEvent);
			}
			
			if (bHasSync)
			{
				HandleTowerChildEvent(FWProtoPackage.TowerEventType.SyncTowerAll, towerEvent);
			}
		}
		else
		{
			Logs.Log(this, "HandleTowerEvent Error!!!!!!!!");
		}
	}

	/// <summary>
	/// Maps one decoded kind to its broadcast. The sync case sends the full tower state, and
	/// unknown kinds produce nothing.
	/// </summary>
	private void HandleTowerChildEvent(FWProtoPackage.TowerEventType type, FWProtoPackage.TowerEvent towerEvent)
	{
		switch (type)
		{
			case FWProtoPackage.TowerEventType.Upgrade:
				Messenger.Broadcast<int, int, FWUITowerLevel, TowerUpgradeAnimationState>(FWEventType.N2G_TowerUpgrade, towerEvent.towerId, towerEvent.occurrenceTime, towerEvent.toTowerLevel, (TowerUpgradeAnimationState)towerEvent.animationState);
				break;
			case FWProtoPackage.TowerEventType.ChangeType:
				Messenger.Broadcast<int, int, FWUITowerType, TowerChangeTypeAnimationState>(FWEventType.N2G_TowerChangeType, towerEvent.towerId, towerEvent.occurrenceTime, towerEvent.toTowerType, (TowerChangeTypeAnimationState)towerEvent.animationState);
				break;
			case FWProtoPackage.TowerEventType.Attack:
				Messenger.Broadcast<int, int, List<FWProtoPackage.BasicArmy>>(FWEventType.N2G_TowerAttack, towerEvent.towerId, towerEvent.occurrenceTime, towerEvent.basicArmys);
				break;
			case FWProtoPackage.TowerEventType.Dispatch:
			case FWProtoPackage.TowerEventType.AddRow:
			{
				// AddRow entries carry the army id and one row, Dispatch entries the towers and count.
				bool bApend = type == FWProtoPackage.TowerEventType.AddRow;
				List<FWUIDispatchInfo> listDispatchInfo = new List<FWUIDispatchInfo>();
				foreach (FWProtoPackage.TowerEvent.DispatchTowerInfo info in towerEvent.dispatchInfos)
				{
					listDispatchInfo.Add(ConvertDispatchInfoNettoUI(info, bApend));
				}
				// The same converted list goes out under the add-row event or the dispatch event,
				// depending on the kind.
				Messenger.Broadcast<int, List<FWUIDispatchInfo>>(bApend ? FWEventType.N2G_TowerAddRow : FWEventType.N2G_TowerDispatchArmy, towerEvent.occurrenceTime, listDispatchInfo);
				break;
			}
			case FWProtoPackage.TowerEventType.SyncTowerAll:
				Messenger.Broadcast<int, int, FWUITowerType, FWUITowerLevel, FWUIFactionColor, int>(FWEventType.N2G_TowerSync, towerEvent.towerId, towerEvent.occurrenceTime, towerEvent.towerType, towerEvent.towerLevel, towerEvent.towerFaction, towerEvent.soldierCount);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Army events are only logged. No broadcast is made for any type, and types without a case are
	/// ignored.
	/// </summary>
	private void HandleArmyEvent(FWProtoPackage.ArmyEvent armyEvent)
	{
		switch(armyEvent.eventType)
		{
			case FWProtoPackage.ArmyEventType.Enter:
			{
				Logs.Log(this, "ArmyEventType.Enter");
				break;
			}
			case FWProtoPackage.ArmyEventType.AdjustRow:
			{
				Logs.Log(this, "ArmyEventType.AdjustRow");
				break;
			}
			case FWProtoPackage.ArmyEventType.SyncArmyAll:
			{
				Logs.Log(this, "ArmyEventType.SyncArmyAll");
				break;
			}
		}
	}

	/// <summary>
	/// Nothing is sent when no user data is loaded. The token defaults to empty, and the client
	/// version is always sent empty.
	/// </summary>
	public void LoginServer (string token = "")
	{
		if (StaticConfigure.TestCrash)
		{
			OutPutLog.LogScreen("[FF0000]FWNetworkManager:LoginServer[-]");
		}
		Logs.Log(this, "LoginServer........");
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		if ( userData != null)
		{
			Logs.Log(this, "LoginServer........");
			Login.LoginServer loginServer = new Login.LoginServer();
			loginServer.UserID = userData.id;
			loginServer.NickName = userData.name;
			loginServer.Token = token;
			loginServer.ClientVersion = string.Empty;
			tcpClient.SendPackage<Login.LoginServer>(FWProtocol.FW_PLAYER_LOGIN, loginServer);
		}	
	}

	private void ReturnDelayPackage(FWPackage.LogicPackage package)
	{
		// The ping payload is decoded, stamped with the current user id (0 when no user is
		// loaded), and sent back under the ping's own protocol id.
		Login.DelaySynch delaySynch = FWPackage.UnPackage<Login.DelaySynch>(package.byteContent);
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		if ( userData != null)
		{
			delaySynch.UserID = userData.id;
		}
		else
		{
			delaySynch.UserID = 0;
		}
		tcpClient.SendPackage<Login.DelaySynch>(package.ProtocolID, delaySynch);
	}

	/// <summary>
	/// The list must not be null, because it is enumerated directly. Every id in it is copied into
	/// the request.
	/// </summary>
	public void RequestUserStates (int userId, List<int> list)
	{
		User.GetUserStates states = new User.GetUserStates();
		states.UserID = userId;
		foreach (int id in list)
		{
			states.TargetUserIDs.Add(id);
		}
		tcpClient.SendPackage<User.GetUserStates>(FWProtocol.FW_CS_GET_USER_STATE, states);
	}

	/// <summary>
	/// Requires user data to be present, because its id is read directly. mapId defaults to 0 when
	/// the caller passes none.
	/// </summary>
	public void CreateGame(FWUIGameMode gameMode, FWUIGameTeamMode teamMode, int mapId = 0)
	{
		Logs.Log(this, "CreateGame");
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		Login.CreateGame creatGame = new Login.CreateGame();
		creatGame.UserID = userData.id;
		creatGame.GameTeamMode = teamMode;
		creatGame.Mode = gameMode;
		creatGame.MapID = mapId;
		tcpClient.SendPackage<Login.CreateGame>(FWProtocol.FW_CS_CREATE_GAME, creatGame);

	}
	
	/// <summary>
	/// Sends nothing when no user data is loaded.
	/// </summary>
	public void CancelCreatingGame()
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		if ( userData != null)
		{
			Login.CancelCreateGame cancel = new Login.CancelCreateGame();
			cancel.UserID = userData.id;
			tcpClient.SendPackage<Login.CancelCreateGame>(FWProtocol.FW_CS_CANCEL_CREATEGAME, cancel);
		}
	}

	/// <summary>
	/// A null friendList sends the invite with no friend ids, and requires user data for the sender
	/// id.
	/// </summary>
	public void InviteGame(List<int> friendList, FWUIGameMode gameMode, FWUIGameTeamMode teamMode)
	{
		Logs.Log(this, "InviteGame------");
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		Login.InviteGame inviteGame = new Login.InviteGame();
		inviteGame.UserID = userData.id;
		inviteGame.GameTeamMode = teamMode;
		inviteGame.Mode = gameMode;
		if (friendList != null)
		{
			foreach (int fid in friendList)
			{
				inviteGame.FriendIDs.Add(fid);
			}
		}
		tcpClient.SendPackage<Login.InviteGame>(FWProtocol.FW_CS_INVITE_GAME, inviteGame);
	}

	/// <summary>
	/// joinType is cast numerically to the message's join type, so both enums must keep matching
	/// values.
	/// </summary>
	public void JoinGame(long gameSessionId, JoinGameType joinType, int inviteUserId)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		Login.JoinGame joinGame = new Login.JoinGame();
		joinGame.GameSessionID = gameSessionId;
		joinGame.UserID = userData.id;
		joinGame.Type = (Login.JoinGame.JoinType)joinType;
		joinGame.InviteUserID = inviteUserId;
		tcpClient.SendPackage<Login.JoinGame>(FWProtocol.FW_CS_JOIN_GAME, joinGame);
	}

	/// <summary>
	/// Sent even when no game is running. In that case gameSessionID keeps the message default
	/// instead of -1.
	/// </summary>
	public void UserSurrender()
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.GameEvent gameEvent = new FWProtoPackage.GameEvent();
		gameEvent.userId = userData.id;
		gameEvent.eventType = FWProtoPackage.GameEventType.UserSurrender;
		if (_gameSessionId > 0)
		{
			gameEvent.gameSessionID = _gameSessionId;
		}
		tcpClient.SendPackage<FWProtoPackage.GameEvent>(FWProtocol.FW_P_GAME_EVENT, gameEvent);
	}

	/// <summary>
	/// Like UserSurrender, but it sends nothing when no user data is loaded, and it logs the
	/// session id it uses.
	/// </summary>
	public void UserExitGame()
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		if ( userData != null)
		{
			FWProtoPackage.GameEvent gameEvent = new FWProtoPackage.GameEvent();
			gameEvent.userId = userData.id;
			gameEvent.eventType = FWProtoPackage.GameEventType.UserExitGame;
			if (_gameSessionId > 0)
			{
				gameEvent.gameSessionID = _gameSessionId;
			}
			Logs.Log(this, "UserExitGame:" + _gameSessionId);
			tcpClient.SendPackage<FWProtoPackage.GameEvent>(FWProtocol.FW_P_GAME_EVENT, gameEvent);
		}
	}

	/// <summary>
	/// Tells the server the client has cleared the finished game, using the ClientCleared event
	/// type. It sends nothing without user data.
	/// </summary>
	public void CheckPVPGameResult()
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		if ( userData != null){
			FWProtoPackage.GameEvent gameEvent = new FWProtoPackage.GameEvent();
			gameEvent.userId = userData.id;
			gameEvent.eventType = FWProtoPackage.GameEventType.ClientCleared;
			if (_gameSessionId > 0)
			{
				gameEvent.gameSessionID = _gameSessionId;
			}
			Logs.Log(this, "ClientCleared:" + _gameSessionId);
			tcpClient.SendPackage<FWProtoPackage.GameEvent>(FWProtocol.FW_P_GAME_EVENT, gameEvent);
		}
	}

	/// <summary>
	/// The kind is 0x01, and a given syncTower adds the 0x10000 flag, giving 0x10001 with its state
	/// attached. HandleTowerEvent decodes that same layout. Without a positive session id the
	/// message is built and then dropped.
	/// </summary>
	public void TowerUpgrade(int towerId, FWUITowerLevel level, BasicTower syncTower = null, TowerUpgradeAnimationState animationState = TowerUpgradeAnimationState.PVP_Start)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.TowerEvent towerEvent = new FWProtoPackage.TowerEvent();
		towerEvent.userId = userData.id;
		towerEvent.towerId = towerId;
		towerEvent.eventType = 0x01;
		if(syncTower != null)
		{
			towerEvent.eventType |= 0x10000;	//SYNC标志
			towerEvent.towerType = syncTower.type;
			towerEvent.towerLevel = syncTower.level;	
			towerEvent.towerFaction = syncTower.faction;
			towerEvent.soldierCount = syncTower.soldierCount;
		}
		towerEvent.toTowerLevel = level;
		towerEvent.animationState = (int)animationState;
		if (_gameSessionId > 0)
		{
			towerEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			Logs.Log(this, "_gameSessionId <= 0");
			return;
		}
		
		tcpClient.SendPackage<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT, towerEvent);
	}

	/// <summary>
	/// Uses the same layout as TowerUpgrade with kind 0x02, so a synced change is 0x10002.
	/// </summary>
	public void TowerChangeType(int towerId, FWUITowerType type, BasicTower syncTower = null, TowerChangeTypeAnimationState animationState = TowerChangeTypeAnimationState.PVP_Start)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.TowerEvent towerEvent = new FWProtoPackage.TowerEvent();
		towerEvent.userId = userData.id;
		towerEvent.towerId = towerId;
		towerEvent.eventType = 0x02;
		if(syncTower != null)
		{
			towerEvent.eventType |= 0x10000;	//SYNC标志
			towerEvent.towerType = syncTower.type;
			towerEvent.towerLevel = syncTower.level;	
			towerEvent.towerFaction = syncTower.faction;
			towerEvent.soldierCount = syncTower.soldierCount;
		}
		towerEvent.toTowerType = type;
		towerEvent.animationState = (int)animationState;
		if (_gameSessionId > 0)
		{
			towerEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			Logs.Log(this, "_gameSessionId <= 0");
			return;
		}
		tcpClient.SendPackage<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT, towerEvent);	
	}

	/// <summary>
	/// Only the sync flag is set and the low kind is 0, so a receiver's HandleTowerEvent broadcasts
	/// only the sync. syncTower must not be null, and without a session the call returns silently.
	/// </summary>
	public void TowerSync(BasicTower syncTower)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.TowerEvent towerEvent = new FWProtoPackage.TowerEvent();
		towerEvent.userId = userData.id;
		towerEvent.towerId = syncTower.id;
		towerEvent.eventType = 0x00010000;
		towerEvent.towerType = syncTower.type;
		towerEvent.towerLevel = syncTower.level;	
		towerEvent.towerFaction = syncTower.faction;
		towerEvent.soldierCount = syncTower.soldierCount;
		if (_gameSessionId > 0)
		{
			towerEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			return;
		}
		tcpClient.SendPackage<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT, towerEvent);

	}

	public void TowerForecast(int towerId, FWUITowerLevel level, FWUITowerType type, FWUIFactionColor faction, int soldierCount, int forecastTimeGap)
	{
		Logs.Log(this, "TowerForecast");
		
	}

	/// <summary>
	/// The kind is 0x03. listArmy must not be null, and its armies are copied only after the
	/// session check passes.
	/// </summary>
	public void TowerAttack(int towerId, List<FWProtoPackage.BasicArmy> listArmy, BasicTower syncTower = null)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.TowerEvent towerEvent = new FWProtoPackage.TowerEvent();
		towerEvent.userId = userData.id;
		towerEvent.towerId = towerId;
		towerEvent.eventType = 0x03;
		if(syncTower != null)
		{
			towerEvent.eventType |= 0x10000;	//SYNC标志
			towerEvent.towerType = syncTower.type;
			towerEvent.towerLevel = syncTower.level;	
			towerEvent.towerFaction = syncTower.faction;
			towerEvent.soldierCount = syncTower.soldierCount;
		}
		if (_gameSessionId > 0)
		{
			towerEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			Logs.Log(this, "_gameSessionId <= 0");
			return;
		}
		foreach (FWProtoPackage.BasicArmy army in listArmy)
		{
			towerEvent.basicArmys.Add(army);	
		}
	
		tcpClient.SendPackage<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT, towerEvent);

	}

	/// <summary>
	/// The kind is 0x04. Each entry is converted in dispatch form, so only the tower ids, the
	/// soldier count and the faction go over the wire. Rows in dicRow are not sent.
	/// </summary>
	public void TowerDispatchArmy(int towerId, List<FWUIDispatchInfo> listDispatchInfo, BasicTower syncTower = null)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();

		FWProtoPackage.TowerEvent towerEvent = new FWProtoPackage.TowerEvent();
		towerEvent.userId = userData.id;
		towerEvent.towerId = towerId;
		towerEvent.eventType = 0x04;
		if(syncTower != null)
		{
				Logs.Log(this, "TowerDispatchArmy");
			towerEvent.eventType |= 0x10000;	//SYNC标志
			towerEvent.towerType = syncTower.type;
			towerEvent.towerLevel = syncTower.level;	
			towerEvent.towerFaction = syncTower.faction;
			towerEvent.soldierCount = syncTower.soldierCount;
			syncTower.Print();
		}
		if (_gameSessionId > 0)
		{
			towerEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			Logs.Log(this, "_gameSessionId <= 0");
			return;
		}
		foreach (FWUIDispatchInfo ufDispatchInfo in listDispatchInfo)
		{
			//FWUIDispatchInfo->FWProtoPackage.TowerEvent.DispatchTowerInfo
				Logs.Log(this, "UI TowerDispatchArmy-ID:"+ufDispatchInfo.armyId+" Count:"+ufDispatchInfo.dispatchCount);
			FWProtoPackage.TowerEvent.DispatchTowerInfo info = ConvertDispatchInfoUItoNet(ufDispatchInfo, false);
				Logs.Log(this, "NET TowerDispatchArmy-ID:"+info.armyId+" Count:"+info.dispatchSoldierCount);
			towerEvent.dispatchInfos.Add(info);
		}
		tcpClient.SendPackage<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT, towerEvent);

	}

	/// <summary>
	/// The kind is 0x05. Each entry is converted in row form, so only the army id and the first row
	/// of its dicRow are sent.
	/// </summary>
	public void TowerAddRow(int towerId, List<FWUIDispatchInfo> listDispatchInfo, BasicTower syncTower = null)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		
		FWProtoPackage.TowerEvent towerEvent = new FWProtoPackage.TowerEvent();
		towerEvent.userId = userData.id;
		towerEvent.towerId = towerId;
		towerEvent.eventType = 0x05;
		if(syncTower != null)
		{
				Logs.Log(this, "TowerAddRow");
			towerEvent.eventType |= 0x10000;	//SYNC标志
			towerEvent.towerType = syncTower.type;
			towerEvent.towerLevel = syncTower.level;	
			towerEvent.towerFaction = syncTower.faction;
			towerEvent.soldierCount = syncTower.soldierCount;	
			syncTower.Print();
		}
		if (_gameSessionId > 0)
		{
			towerEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			Logs.Log(this, "_gameSessionId <= 0");
			return;
		}
		foreach (FWUIDispatchInfo ufDispatchInfo in listDispatchInfo)
		{
			//FWUIDispatchInfo->FWProtoPackage.TowerEvent.DispatchTowerInfo
			FWProtoPackage.TowerEvent.DispatchTowerInfo info = ConvertDispatchInfoUItoNet(ufDispatchInfo, true);
			if (info != null && info.row != null)
			{
				string t = string.Empty;
				foreach (FWProtoPackage.Soldier sd in info.row.soldiers)
				{
					t += sd.id.ToString();
				}
			}
			towerEvent.dispatchInfos.Add(info);
		}
		
		tcpClient.SendPackage<FWProtoPackage.TowerEvent>(FWProtocol.FW_P_TOWER_EVENT, towerEvent);
	}
	/// <summary>
	/// The row always goes with the message, even when empty. The soldier ids come from the keys of
	/// soldierDic, and the id keeps its default when rowInfo is null. Nothing is sent without a
	/// positive session id.
	/// </summary>
	public void ArmyEnter(int armyId, int towerId, FWUISoldierRow rowInfo)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.ArmyEvent armyEvent = new FWProtoPackage.ArmyEvent();
		armyEvent.userId = userData.id;
		armyEvent.armyId = armyId;
		armyEvent.eventType = FWProtoPackage.ArmyEventType.Enter;
		armyEvent.towerId = towerId;
		FWProtoPackage.Row row = new FWProtoPackage.Row();
		if (rowInfo != null)
		{
			row.id = rowInfo.id;
			if (rowInfo.soldierDic!=null && rowInfo.soldierDic.Count > 0)
			{
				string stmp = string.Empty;
				foreach (KeyValuePair<int, GameObject> soldier in rowInfo.soldierDic)
				{
					FWProtoPackage.Soldier sInfo = new FWProtoPackage.Soldier();
					sInfo.id = soldier.Key;
					stmp += sInfo.id.ToString();
					row.soldiers.Add(sInfo);
				}
			}
		}
		armyEvent.row = row;
		if (_gameSessionId > 0)
		{
			armyEvent.gameSessionID = _gameSessionId;
		}
		else
		{
			Logs.Log(this, "_gameSessionId <= 0");
			return;
		}
		tcpClient.SendPackage<FWProtoPackage.ArmyEvent>(FWProtocol.FW_P_ARMY_EVENT, armyEvent);
	}

	/// <summary>
	/// Sent even without a running game, in which case gameSessionID keeps its message default.
	/// </summary>
	public void RequestPetReleaseSkill(int skillId)
	{
		FWUIUserData userData = FWUserManager.GetInstance().GetUserData();
		FWProtoPackage.PetEvent petEvent = new FWProtoPackage.PetEvent();
		petEvent.userId = userData.id;
		petEvent.eventType = FWProtoPackage.PETEventType.RequestReleaseSkill;
		
		if (_gameSessionId > 0)
		{
			petEvent.gameSessionID = _gameSessionId;
		}
		petEvent.skillId = skillId;
		tcpClient.SendPackage<FWProtoPackage.PetEvent>(FWProtocol.FW_P_PETS_EVENT, petEvent);
	}

	/// <summary>
	/// In row form, the row's soldier ids become an ArrayList stored under the row id. A row with
	/// no soldiers adds nothing. In dispatch form, the tower ids, count and faction are copied
	/// instead.
	/// </summary>
	private FWUIDispatchInfo ConvertDispatchInfoNettoUI(FWProtoPackage.TowerEvent.DispatchTowerInfo info, bool bApend)
	{
		FWUIDispatchInfo uiInfo = new FWUIDispatchInfo();
		uiInfo.armyId = info.armyId;
		if(bApend)
		{
			if (info.row!=null)
			{
				int rowId = info.row.id;
				if (info.row.soldiers!=null && info.row.soldiers.Count > 0)
				{
					ArrayList soldierlist = new ArrayList();
					foreach (FWProtoPackage.Soldier soldier in info.row.soldiers)
					{
						soldierlist.Add(soldier.id);
					}
					uiInfo.dicRow.Add(rowId, soldierlist);
				}
			}
		}
		else
		{
			uiInfo.fromTowerId = info.fromTowerId;
			uiInfo.targetTowerId = info.targetTowerId;
			uiInfo.dispatchCount = info.dispatchSoldierCount;
			uiInfo.armyFaction = info.armyFaction;
		}
		return uiInfo;
	}
	
	/// <summary>
	/// In row form only the first entry the dicRow enumeration yields is used, because the break
	/// ends the loop. For example, {3: [11, 12]} becomes row 3 with soldiers 11 and 12. An empty
	/// dicRow leaves row unset. Each ArrayList element is unboxed as int, so a non-int element
	/// throws InvalidCastException.
	/// </summary>
	private FWProtoPackage.TowerEvent.DispatchTowerInfo ConvertDispatchInfoUItoNet(FWUIDispatchInfo info, bool bApend)
	{
		FWProtoPackage.TowerEvent.DispatchTowerInfo netInfo = new FWProtoPackage.TowerEvent.DispatchTowerInfo();
		netInfo.armyId = info.armyId;
		if(bApend)
		{
			if (info.dicRow != null && info.dicRow.Count > 0)
			{
				foreach (KeyValuePair<int, ArrayList> row in info.dicRow)
				{
					FWProtoPackage.Row dRow = new FWProtoPackage.Row();
					dRow.id = row.Key;
					ArrayList list = row.Value;
					if (list != null && list.Count > 0)
					{
						foreach (int id in list)
						{
							FWProtoPackage.Soldier soldier = new FWProtoPackage.Soldier();
							soldier.id = id;
							dRow.soldiers.Add(soldier);
						}
					}
					netInfo.row = dRow;
					break;
				}
			}
		}
		else
		{
			netInfo.fromTowerId = info.fromTowerId;
			netInfo.targetTowerId = info.targetTowerId;
			netInfo.dispatchSoldierCount = info.dispatchCount;
			netInfo.armyFaction = info.armyFaction;
		}
		return netInfo;
	}
	#endregion
}
