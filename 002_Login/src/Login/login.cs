/*
 * Defines protobuf-net message contracts for the login flow: a login request, a generic reply,
 * game invitation notices, game start data, and a request and answer for cancelling game creation.
 * Each class is a plain property bag that ProtoBuf serializes by the numbers in its ProtoMember
 * attributes, so those numbers, not declaration order or property names, must stay matched with
 * any peer that reads the bytes. Required members are written even when zero. Optional ones carry
 * a DefaultValue: they are left off the wire when they equal it, and a reader then sees that
 * default. Every class keeps an extension object so fields it has no member for survive a read and
 * rewrite.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

using User;
using FWProtoPackage;

namespace Login
{
  /// <summary>
  /// Message reporting an invitation state change for a user in a game session, classified by the
  /// nested NotifyType. Members are matched on the wire by tags 1 to 7, so declaring CreateTime
  /// (tag 5) before CreateUserID (tag 4) has no effect on the encoding.
  /// </summary>
  [global::System.Serializable, ProtoContract(Name=@"NotifyUserInviteState")]
  public class NotifyUserInviteState : IExtensible
  {
    private int _userID;
    /// <summary>
    /// Required, so it is written even when zero. TwosComplement stores it as a plain varint, so a
    /// negative value takes ten bytes on the wire.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"userID", DataFormat = DataFormat.TwosComplement)]
    public int userID
    {
      get { return _userID; }
      set { _userID = value; }
    }
    private long _GameSessionID;
    [ProtoMember(2, IsRequired = true, Name=@"GameSessionID", DataFormat = DataFormat.TwosComplement)]
    public long GameSessionID
    {
      get { return _GameSessionID; }
      set { _GameSessionID = value; }
    }
    /// <summary>
    /// Required enum, sent as the numeric value from the ProtoEnum attributes below; for example,
    /// JOIN goes out as 2.
    /// </summary>
    private NotifyUserInviteState.NotifyType _Type;
    [ProtoMember(3, IsRequired = true, Name=@"Type", DataFormat = DataFormat.TwosComplement)]
    public NotifyUserInviteState.NotifyType Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    /// <summary>
    /// Optional with default zero: a CreateTime of 0 is not written, and a reader that finds tag 5
    /// absent leaves the property at 0.
    /// </summary>
    private int _CreateTime = default(int);
    [ProtoMember(5, IsRequired = false, Name=@"CreateTime", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
    public int CreateTime
    {
      get { return _CreateTime; }
      set { _CreateTime = value; }
    }
    private int _CreateUserID;
    [ProtoMember(4, IsRequired = true, Name=@"CreateUserID", DataFormat = DataFormat.TwosComplement)]
    public int CreateUserID
    {
      get { return _CreateUserID; }
      set { _CreateUserID = value; }
    }
    /// <summary>
    /// Follows the same optional-zero rule as CreateTime: 0 is never sent, so a receiver cannot
    /// tell a JoinedUserID of 0 from one that was never set.
    /// </summary>
    private int _JoinedUserID = default(int);

    [global::System.ComponentModel.DefaultValue(default(int))]
    [ProtoMember(6, IsRequired = false, Name=@"JoinedUserID", DataFormat = DataFormat.TwosComplement)]
    public int JoinedUserID
    {
      get { return _JoinedUserID; }
      set { _JoinedUserID = value; }
    }
    /// <summary>
    /// Repeated tag 7. The list is created here and has no setter, so the deserializer appends
    /// received items to this instance and the property is never null. An empty list writes
    /// nothing.
    /// </summary>
    private readonly List<PropsItem> _Buffs = new List<PropsItem>();
    [ProtoMember(7, Name=@"Buffs", DataFormat = DataFormat.Default)]
    public List<PropsItem> Buffs
    {
      get { return _Buffs; }
    }
    
    /// <summary>
    /// Values start at 1, so a new NotifyUserInviteState holds 0 in Type until a member is
    /// assigned.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"NotifyType")]
    public enum NotifyType
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"INVITE", Value=1)]
      INVITE = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"JOIN", Value=2)]
      JOIN = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"REFUSE", Value=3)]
      REFUSE = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"START", Value=4)]
      START = 4,
    }
    /// <summary>
    /// Holds wire fields this class has no member for, so they are written back out when the object
    /// is serialized again. GetExtensionObject creates the holder lazily, and only when
    /// createIfMissing is true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    /// <summary>
    /// Message carrying the setup of a game session for UserID: side, map, start time, members,
    /// game mode, team mode and AI level. Tags 1 to 8 are required apart from the repeated Members.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartGame")]
    public class StartGame : IExtensible
    {
        private int _UserID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        /// <summary>
        /// Required at tag 2, written as the numeric enum value even when it is the zero member.
        /// </summary>
        private FactionColor _Side;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Side", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public FactionColor Side
        {
            get { return _Side; }
            set { _Side = value; }
        }

        private long _GameSessionID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"GameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return _GameSessionID; }
            set { _GameSessionID = value; }
        }

        private int _MapID;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"MapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MapID
        {
            get { return _MapID; }
            set { _MapID = value; }
        }

        private long _StartTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        /// <summary>
        /// Repeated tag 6 with one nested UserInformation message per element. As with Buffs, the
        /// list is never null and is appended to during deserialization.
        /// </summary>
        private readonly List<UserInformation> _Members = new List<UserInformation>();
        [global::ProtoBuf.ProtoMember(6, Name = @"Members", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<UserInformation> Members
        {
            get { return _Members; }
        }

        private GameMode _Mode;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"Mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GameMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        private TeamMode _GameTeamMode;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"GameTeamMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TeamMode GameTeamMode
        {
            get { return _GameTeamMode; }
            set { _GameTeamMode = value; }
        }

        /// <summary>
        /// The only optional scalar in StartGame: an AILevel of 0 is omitted from the wire and read
        /// back as 0.
        /// </summary>
        private int _AILevel = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"AILevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AILevel
        {
            get { return _AILevel; }
            set { _AILevel = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  /// <summary>
  /// Generic reply pairing a user with an error number and optional text. describeString (tag 3) is
  /// declared ahead of errorNo (tag 2); the tags, not the declaration order, set the encoding.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyMessage")]
  public class ReplyMessage : IExtensible
  {
    private int _UserID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserID
    {
      get { return _UserID; }
      set { _UserID = value; }
    }
    /// <summary>
    /// Starts as an empty string, which matches DefaultValue. An empty description is therefore not
    /// written, and a reader that gets no tag 3 keeps the empty string.
    /// </summary>
    private string _describeString = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"describeString", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string describeString
    {
      get { return _describeString; }
      set { _describeString = value; }
    }
    /// <summary>
    /// Required, so an errorNo of 0 is still written.
    /// </summary>
    private int _errorNo;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"errorNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int errorNo
    {
      get { return _errorNo; }
      set { _errorNo = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Login request in which only UserID is required. NickName, Token and ClientVersion are optional
  /// strings that default to empty and are dropped from the wire when empty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LoginServer")]
  public class LoginServer : IExtensible
  {
    private int _UserID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserID
    {
      get { return _UserID; }
      set { _UserID = value; }
    }
    private string _NickName = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"NickName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string NickName
    {
        get { return _NickName; }
        set { _NickName = value; }
    }

    private string _Token = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Token
    {
        get { return _Token; }
        set { _Token = value; }
    }

    private string _ClientVersion = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ClientVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string ClientVersion
    {
      get { return _ClientVersion; }
      set { _ClientVersion = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries only the UserID at required tag 1.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CancelCreateGame")]
  public class CancelCreateGame : IExtensible
  {
    private int _UserID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int UserID
    {
      get { return _UserID; }
      set { _UserID = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    /// <summary>
    /// Answer to CancelCreateGame with an OK or FAIL outcome and an optional TargetUserID.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"ReplyCancelCreateGame")]
    public class ReplyCancelCreateGame : IExtensible
    {
        private int _UserID;

        [ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        private CancelType _Type;

        [ProtoMember(2, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public CancelType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// Omitted when 0, so a reader gets 0 both when no target was sent and when the target was
        /// 0.
        /// </summary>
        private int _TargetUserID = default(int);
        [ProtoMember(3, IsRequired = false, Name = @"TargetUserID", DataFormat = DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
        public int TargetUserID
        {
            get { return _TargetUserID; }
            set { _TargetUserID = value; }
        }

        /// <summary>
        /// Written as 1 or 2 under tag 2 of the enclosing message. A new instance holds 0 in Type
        /// until it is assigned.
        /// </summary>
        [ProtoContract(Name = @"CancelType")]
        public enum CancelType
        {
            
            [ProtoEnum(Name = @"OK", Value = 1)]
            OK = 1,
            
            [ProtoEnum(Name = @"FAIL", Value = 2)]
            FAIL = 2
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
  
}
