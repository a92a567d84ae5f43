// Protocol contracts read and written by SockSerializer (003_part); field numbers, names, types and defaults follow its Write/Read pairs.
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ServerIPC
{
    /// <summary>
    /// CreateGame carries a game session id, the creating user's id, the member list and three
    /// optional settings. Fields 1 and 2 are marked required, so protobuf-net writes them even when
    /// they hold 0. Fields 4 to 6 are written only when their value differs from the DefaultValue
    /// attribute.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CreateGame")]
    public class CreateGame : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The backing field starts at 0. Because the member is required, a session id of 0 still
        /// goes on the wire as two bytes: tag 0x08, then varint 0x00.
        /// </summary>
        private long _GameSessionID;
        /// <summary>
        /// TwosComplement writes the long as a plain varint. An id of 300 takes two bytes, but any
        /// negative id takes ten, because the sign bits fill the whole 64-bit width.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return _GameSessionID; }
            set { _GameSessionID = value; }
        }
        private int _CreateUserID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"CreateUserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CreateUserID
        {
            get { return _CreateUserID; }
            set { _CreateUserID = value; }
        }
        /// <summary>
        /// The list is created once and has no setter, so protobuf-net adds each decoded MemberUser
        /// to this same instance. An empty list writes nothing, so a receiver cannot tell an empty
        /// member list from one that was never filled.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CreateGame.MemberUser> _MemberUsers = new global::System.Collections.Generic.List<CreateGame.MemberUser>();
        /// <summary>
        /// Each member is written as its own length-delimited field 3 entry, in list order. The
        /// order in which members are added is therefore the order a reader gets back.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"MemberUsers")]
        public global::System.Collections.Generic.List<CreateGame.MemberUser> MemberUsers
        {
            get { return _MemberUsers; }
        }
        /// <summary>
        /// The initializer and DefaultValue both name Normal, and they must stay equal. A value
        /// equal to DefaultValue is skipped on write, and a reader that finds no field 4 keeps the
        /// initializer. If the initializer named another mode, a sent Normal would be read back as
        /// that other mode.
        /// </summary>
        private Login.GameMode _Mode = Login.GameMode.Normal;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Login.GameMode.Normal)]
        public Login.GameMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }
        /// <summary>
        /// This uses the same pairing as Mode. Setting TM1VN writes nothing for field 5, and the
        /// reader falls back to this initializer.
        /// </summary>
        private Login.TeamMode _GameTeamMode = Login.TeamMode.TM1VN;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"GameTeamMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Login.TeamMode.TM1VN)]
        public Login.TeamMode GameTeamMode
        {
            get { return _GameTeamMode; }
            set { _GameTeamMode = value; }
        }
        /// <summary>
        /// A MapID of 0 equals the default, so it is omitted on write. A reader that gets no field
        /// 6 sees 0, which makes an explicit 0 and an unset value look the same.
        /// </summary>
        private int _MapID = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"MapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MapID
        {
            get { return _MapID; }
            set { _MapID = value; }
        }
        /// <summary>
        /// This field holds fields whose numbers the contract does not declare. protobuf-net keeps
        /// them here so they are written out again when the object is serialized a second time.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This delegates to protobuf-net's helper, which allocates the extension store only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// This is the per-member record of CreateGame. Its contract name MemberUser is the same as
        /// that of RespondCreateGame.MemberUser, but the C# types differ at field 5, where this one
        /// holds a single UserBuilding rather than a list.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MemberUser")]
        public class MemberUser : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// UserID here and GateID in field 2 are both required, so both are written for every
            /// member, even when they are 0.
            /// </summary>
            private int _UserID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }
            private long _GateID;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"GateID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long GateID
            {
                get { return _GateID; }
                set { _GateID = value; }
            }
            /// <summary>
            /// The name starts as an empty string, matching DefaultValue(""). An empty name is not
            /// written and reads back as "", not null.
            /// </summary>
            private string _UserName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"UserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }
            private int _GroupID = default;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GroupID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int GroupID
            {
                get { return _GroupID; }
                set { _GroupID = value; }
            }
            /// <summary>
            /// This is a single nested message. Null matches DefaultValue(null), so a member
            /// without a building sends no field 5 and reads back with Building null; code that
            /// dereferences it needs a null check first.
            /// </summary>
            private User.UserBuilding _Building = default;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Building")]
            [global::System.ComponentModel.DefaultValue(null)]
            public User.UserBuilding Building
            {
                get { return _Building; }
                set { _Building = value; }
            }
            /// <summary>
            /// A LevelAI of 0 is omitted on the wire, so a receiver sees 0 both for an explicit 0
            /// and for a missing value.
            /// </summary>
            private int _LevelAI = default;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"LevelAI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int LevelAI
            {
                get { return _LevelAI; }
                set { _LevelAI = value; }
            }
            /// <summary>
            /// Like MemberUsers, this list is get-only and appended to on read. Each PropsItem goes
            /// out as a separate field 7 entry, and an empty list sends nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<User.PropsItem> _buffs = new global::System.Collections.Generic.List<User.PropsItem>();
            [global::ProtoBuf.ProtoMember(7, Name = @"buffs")]
            public global::System.Collections.Generic.List<User.PropsItem> buffs
            {
                get { return _buffs; }
            }
            /// <summary>
            /// An avatarID of 0 is not written. Any non-zero value is sent as field 8, and a
            /// negative one costs ten bytes.
            /// </summary>
            private int _avatarID = default;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"avatarID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int avatarID
            {
                get { return _avatarID; }
                set { _avatarID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// RespondCreateGame repeats CreateGame's data and inserts MapServerID as field 2, which moves
    /// every later field up by one: MemberUsers is field 4 here but 3 in CreateGame. Bytes written
    /// as one of these messages would be misread if decoded as the other.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RespondCreateGame")]
    public class RespondCreateGame : global::ProtoBuf.IExtensible
    {
        private long _GameSessionID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return _GameSessionID; }
            set { _GameSessionID = value; }
        }
        /// <summary>
        /// MapServerID is required, so an id of 0 is still written as tag 0x10 followed by 0x00.
        /// </summary>
        private long _MapServerID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"MapServerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long MapServerID
        {
            get { return _MapServerID; }
            set { _MapServerID = value; }
        }
        private int _CreateUserID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CreateUserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int CreateUserID
        {
            get { return _CreateUserID; }
            set { _CreateUserID = value; }
        }
        /// <summary>
        /// This list is get-only and appended to in place on read. Members come back in the order
        /// in which they were written.
        /// </summary>
        private readonly global::System.Collections.Generic.List<RespondCreateGame.MemberUser> _MemberUsers = new global::System.Collections.Generic.List<RespondCreateGame.MemberUser>();
        [global::ProtoBuf.ProtoMember(4, Name = @"MemberUsers")]
        public global::System.Collections.Generic.List<RespondCreateGame.MemberUser> MemberUsers
        {
            get { return _MemberUsers; }
        }
        /// <summary>
        /// This follows the same DefaultValue pairing as CreateGame.Mode, but at field 5. A Normal
        /// mode is left off the wire.
        /// </summary>
        private Login.GameMode _Mode = Login.GameMode.Normal;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"Mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Login.GameMode.Normal)]
        public Login.GameMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }
        /// <summary>
        /// This pairing works like the Mode field above, here at field 6. TM1VN is not written, and
        /// a reader without field 6 keeps the initializer.
        /// </summary>
        private Login.TeamMode _GameTeamMode = Login.TeamMode.TM1VN;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"GameTeamMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Login.TeamMode.TM1VN)]
        public Login.TeamMode GameTeamMode
        {
            get { return _GameTeamMode; }
            set { _GameTeamMode = value; }
        }
        /// <summary>
        /// MapID sits at field 7 here rather than 6. A value of 0 is omitted and reads back as 0.
        /// </summary>
        private int _MapID = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"MapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MapID
        {
            get { return _MapID; }
            set { _MapID = value; }
        }
        /// <summary>
        /// This stores unknown fields so they survive being read and written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// This is the response's member type. Unlike CreateGame.MemberUser, it keeps field 5 as a
        /// list of UserBuilding, so the two classes cannot be assigned to each other even though
        /// their wire names match.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MemberUser")]
        public class MemberUser : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// UserID and GateID are required and written for every member, including zero values.
            /// </summary>
            private int _UserID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }
            private long _GateID;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"GateID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long GateID
            {
                get { return _GateID; }
                set { _GateID = value; }
            }
            /// <summary>
            /// The name defaults to "", which is left off the wire and read back as "".
            /// </summary>
            private string _UserName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"UserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string UserName
            {
                get { return _UserName; }
                set { _UserName = value; }
            }
            private int _GroupID = default;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"GroupID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int GroupID
            {
                get { return _GroupID; }
                set { _GroupID = value; }
            }
            /// <summary>
            /// Several buildings can be held here, each written as a separate field 5 entry. The
            /// list is never null: an empty or absent list reads back as an empty instance.
            /// </summary>
            private readonly global::System.Collections.Generic.List<User.UserBuilding> _Building = new global::System.Collections.Generic.List<User.UserBuilding>();
            [global::ProtoBuf.ProtoMember(5, Name = @"Building")]
            public global::System.Collections.Generic.List<User.UserBuilding> Building
            {
                get { return _Building; }
            }
            /// <summary>
            /// A LevelAI of 0 is not written, and a missing field 6 leaves it at 0.
            /// </summary>
            private int _LevelAI = default;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"LevelAI", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int LevelAI
            {
                get { return _LevelAI; }
                set { _LevelAI = value; }
            }
            /// <summary>
            /// Buffs are appended to this get-only list on read, one PropsItem per field 7 entry.
            /// </summary>
            private readonly global::System.Collections.Generic.List<User.PropsItem> _buffs = new global::System.Collections.Generic.List<User.PropsItem>();
            [global::ProtoBuf.ProtoMember(7, Name = @"buffs")]
            public global::System.Collections.Generic.List<User.PropsItem> buffs
            {
                get { return _buffs; }
            }
            /// <summary>
            /// An avatarID of 0 is omitted; a receiver cannot tell it from an unset value.
            /// </summary>
            private int _avatarID = default;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"avatarID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int avatarID
            {
                get { return _avatarID; }
                set { _avatarID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// RegisterMapServer pairs one operation with a list of map server ids, so a single message can
    /// apply Connect or DisConnect to several ids at once.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RegisterMapServer")]
    public class RegisterMapServer : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Connect has value 0. IsRequired makes field 1 go out even then, so a reader always finds
        /// the operation on the wire.
        /// </summary>
        private RegisterMapServer.OperateType _Operate;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Operate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public RegisterMapServer.OperateType Operate
        {
            get { return _Operate; }
            set { _Operate = value; }
        }
        /// <summary>
        /// The list is not packed, so each id carries its own tag; three ids cost three tag bytes
        /// plus three varints. An empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _MapServerIDs = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(2, Name = @"MapServerIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> MapServerIDs
        {
            get { return _MapServerIDs; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// The enum numbers, not the names, go on the wire. Renaming a member keeps encoded
        /// messages readable, while renumbering changes their meaning.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"OperateType")]
        public enum OperateType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"Connect", Value = 0)]
            Connect = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"DisConnect", Value = 1)]
            DisConnect = 1
        }
    }

    /// <summary>
    /// ServerEvent carries a required event id, an optional user id and a required game session id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ServerEvent")]
    public class ServerEvent : global::ProtoBuf.IExtensible
    {
        private int _EventID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"EventID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int EventID
        {
            get { return _EventID; }
            set { _EventID = value; }
        }
        /// <summary>
        /// UserID is optional with a default of 0. An event with no user leaves it at 0 and writes
        /// no field 2, and a reader sees 0.
        /// </summary>
        private int _UserID = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// GameSessionID is required, so field 3 is always written, even though it follows the
        /// optional UserID.
        /// </summary>
        private long _GameSessionID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"GameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return _GameSessionID; }
            set { _GameSessionID = value; }
        }
        /// <summary>
        /// Unknown fields received with this message are kept here for re-serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
