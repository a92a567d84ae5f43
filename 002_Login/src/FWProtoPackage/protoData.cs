#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace FWProtoPackage
{

    /// <summary>
    /// Carries one army-related event; fields 1 to 3 and 13 are required, the rest optional. The
    /// contract name labels the message in a generated schema, while the wire format identifies
    /// fields only by their numbers, so renumbering breaks compatibility with existing senders.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ArmyEvent")]
    public class ArmyEvent : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required with no initializer, so 0 is still written: tag 0x08 followed by 0x00, two
        /// bytes.
        /// </summary>
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _armyId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"armyId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int armyId
        {
            get { return _armyId; }
            set { _armyId = value; }
        }
        /// <summary>
        /// The enum travels as its underlying integer in varint form, so reordering or renumbering
        /// ArmyEventType members changes what existing peers read.
        /// </summary>
        private ArmyEventType _eventType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"eventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ArmyEventType eventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }
        /// <summary>
        /// Optional with DefaultValue 0: protobuf-net skips writing 0, and a reader that finds no
        /// field 4 keeps the 0 initializer, so a real 0 and an absent value cannot be told apart.
        /// </summary>
        private int _occurrenceTime = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"occurrenceTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int occurrenceTime
        {
            get { return _occurrenceTime; }
            set { _occurrenceTime = value; }
        }
        private int _towerId = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"towerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int towerId
        {
            get { return _towerId; }
            set { _towerId = value; }
        }
        /// <summary>
        /// A nested message that starts as null; while it stays null nothing is written for field
        /// 6, so the receiver also sees null rather than an empty Row.
        /// </summary>
        private Row _row = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"row")]
        [global::System.ComponentModel.DefaultValue(null)]
        public Row row
        {
            get { return _row; }
            set { _row = value; }
        }
        /// <summary>
        /// Getter-only list created once. The deserializer adds decoded items to it instead of
        /// assigning a new list, so merging into an existing instance appends. An empty list writes
        /// nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Row> _disableRows = new global::System.Collections.Generic.List<Row>();
        [global::ProtoBuf.ProtoMember(7, Name = @"disableRows")]
        public global::System.Collections.Generic.List<Row> disableRows
        {
            get { return _disableRows; }
        }

        /// <summary>
        /// The initializer and DefaultValue must name the same member. The writer omits Colourless,
        /// and the reader falls back to the initializer. If the two differed, a Colourless value
        /// would arrive as whatever the initializer says.
        /// </summary>
        private FactionColor _faction = FactionColor.Colourless;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"faction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(FactionColor.Colourless)]
        public FactionColor faction
        {
            get { return _faction; }
            set { _faction = value; }
        }
        /// <summary>
        /// Same pairing rule as faction: SoldierLevel_1 is omitted on write and restored from the
        /// initializer on read.
        /// </summary>
        private SoldierLevel _soldierLevel = SoldierLevel.SoldierLevel_1;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"soldierLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(SoldierLevel.SoldierLevel_1)]
        public SoldierLevel soldierLevel
        {
            get { return _soldierLevel; }
            set { _soldierLevel = value; }
        }
        /// <summary>
        /// An optional count where 0 is not written; nothing in this class ties it to
        /// currentSoldierCount.
        /// </summary>
        private int _maxSoldierCount = default;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"maxSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxSoldierCount
        {
            get { return _maxSoldierCount; }
            set { _maxSoldierCount = value; }
        }
        /// <summary>
        /// Kept independent of maxSoldierCount; any bound between the two is up to the code that
        /// fills them.
        /// </summary>
        private int _currentSoldierCount = default;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"currentSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int currentSoldierCount
        {
            get { return _currentSoldierCount; }
            set { _currentSoldierCount = value; }
        }
        /// <summary>
        /// FixedSize writes the float as four raw bytes with wire type 5, so its tag is (12
        /// &lt;&lt; 3) | 5 = 101, five bytes in all when present.
        /// </summary>
        private float _speed = default;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"speed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float speed
        {
            get { return _speed; }
            set { _speed = value; }
        }
        /// <summary>
        /// Required 64-bit session id; field 13 still gets a one-byte tag, since numbers 1 to 15
        /// fit, here 13 &lt;&lt; 3 = 104.
        /// </summary>
        private long _gameSessionID;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"gameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long gameSessionID
        {
            get { return _gameSessionID; }
            set { _gameSessionID = value; }
        }
        /// <summary>
        /// Holds fields the reader did not recognize. GetExtensionObject creates the store only
        /// when createIfMissing is true, so messages with no unknown fields carry no extra object.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// One user's entry in a game result; all eight scalar fields are required, so each is written
    /// on every message even at 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameResultUserItem")]
    public class GameResultUserItem : global::ProtoBuf.IExtensible
    {

        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// currentRanking, rank and changedRanking are separate required ints; this class derives
        /// none of them from the others.
        /// </summary>
        private int _currentRanking;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"currentRanking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int currentRanking
        {
            get { return _currentRanking; }
            set { _currentRanking = value; }
        }
        private int _score;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private int _rank;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        /// <summary>
        /// A change may be negative, and TwosComplement writes a negative int as a ten-byte varint:
        /// a changedScore of -5 costs one tag byte plus ten value bytes, against two bytes for +5.
        /// </summary>
        private int _changedScore;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"changedScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int changedScore
        {
            get { return _changedScore; }
            set { _changedScore = value; }
        }
        private int _changedRanking;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"changedRanking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int changedRanking
        {
            get { return _changedRanking; }
            set { _changedRanking = value; }
        }
        /// <summary>
        /// preFragment and curFragment are stored side by side; any difference between them is
        /// computed elsewhere, not here.
        /// </summary>
        private int _preFragment;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"preFragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int preFragment
        {
            get { return _preFragment; }
            set { _preFragment = value; }
        }
        private int _curFragment;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"curFragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int curFragment
        {
            get { return _curFragment; }
            set { _curFragment = value; }
        }
        /// <summary>
        /// Items are a message type from the ServerIPC namespace; each element goes out as its own
        /// length-delimited field 9 entry, in list order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ServerIPC.LoseStuff> _Stuff = new global::System.Collections.Generic.List<ServerIPC.LoseStuff>();
        [global::ProtoBuf.ProtoMember(9, Name = @"Stuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ServerIPC.LoseStuff> Stuff
        {
            get { return _Stuff; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// A game-level event keyed by user, event type and session, with optional participants, a time
    /// span and two result lists.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameEvent")]
    public class GameEvent : global::ProtoBuf.IExtensible
    {
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private GameEventType _eventType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"eventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GameEventType eventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }
        private long _gameSessionID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"gameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long gameSessionID
        {
            get { return _gameSessionID; }
            set { _gameSessionID = value; }
        }
        private int _targetUserId = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"targetUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int targetUserId
        {
            get { return _targetUserId; }
            set { _targetUserId = value; }
        }
        /// <summary>
        /// Optional like targetUserId; 0 is not written, so 0 also stands for "not set" on the
        /// receiving side.
        /// </summary>
        private int _mainUserId = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"mainUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mainUserId
        {
            get { return _mainUserId; }
            set { _mainUserId = value; }
        }
        /// <summary>
        /// A 64-bit time value whose unit this class does not define; 0 is omitted like the other
        /// optional fields.
        /// </summary>
        private long _startTime = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        /// <summary>
        /// Nothing here checks that endTime is not earlier than startTime.
        /// </summary>
        private long _endTime = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        /// <summary>
        /// Each GameResultUserItem is written as a separate field 8 entry, and a reader appends
        /// them in arrival order, so list order survives a round trip.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GameResultUserItem> _userResults = new global::System.Collections.Generic.List<GameResultUserItem>();
        [global::ProtoBuf.ProtoMember(8, Name = @"userResults")]
        public global::System.Collections.Generic.List<GameResultUserItem> userResults
        {
            get { return _userResults; }
        }

        /// <summary>
        /// Elements use User.UserInformation from another namespace, so its field layout also
        /// shapes this message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<User.UserInformation> _userModeScores = new global::System.Collections.Generic.List<User.UserInformation>();
        [global::ProtoBuf.ProtoMember(9, Name = @"userModeScores")]
        public global::System.Collections.Generic.List<User.UserInformation> userModeScores
        {
            get { return _userModeScores; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// A rune event with required user, type and session id, and optional timing, rune kind and
    /// target.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RuneEvent")]
    public class RuneEvent : global::ProtoBuf.IExtensible
    {
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private RuneEventType _eventType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"eventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public RuneEventType eventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }
        private long _gameSessionID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"gameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long gameSessionID
        {
            get { return _gameSessionID; }
            set { _gameSessionID = value; }
        }
        private int _occurrenceTime = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"occurrenceTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int occurrenceTime
        {
            get { return _occurrenceTime; }
            set { _occurrenceTime = value; }
        }
        /// <summary>
        /// An optional int where 0 is omitted, so a countdown that reaches 0 reads the same as one
        /// never sent.
        /// </summary>
        private int _countDown = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"countDown", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int countDown
        {
            get { return _countDown; }
            set { _countDown = value; }
        }
        /// <summary>
        /// Sent as a plain int rather than an enum, so no enum mapping applies to it on either
        /// side.
        /// </summary>
        private int _runeType = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"runeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int runeType
        {
            get { return _runeType; }
            set { _runeType = value; }
        }
        /// <summary>
        /// Optional target user; 0 is not written and reads back as 0.
        /// </summary>
        private int _targetUserId = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"targetUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int targetUserId
        {
            get { return _targetUserId; }
            set { _targetUserId = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// A pet event that can carry a list of Fury entries and one SkillResult, which in turn lists
    /// SkillItem entries per affected tower.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PetEvent")]
    public class PetEvent : global::ProtoBuf.IExtensible
    {
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private PETEventType _eventType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"eventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public PETEventType eventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }
        private long _gameSessionID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"gameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long gameSessionID
        {
            get { return _gameSessionID; }
            set { _gameSessionID = value; }
        }
        /// <summary>
        /// Optional, with the same 0-means-absent behavior as the other occurrenceTime fields.
        /// </summary>
        private int _occurrenceTime = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"occurrenceTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int occurrenceTime
        {
            get { return _occurrenceTime; }
            set { _occurrenceTime = value; }
        }
        /// <summary>
        /// Getter-only list of nested Fury messages; deserializing adds to it, and an empty list
        /// produces no bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PetEvent.Fury> _listFury = new global::System.Collections.Generic.List<PetEvent.Fury>();
        [global::ProtoBuf.ProtoMember(5, Name = @"listFury")]
        public global::System.Collections.Generic.List<PetEvent.Fury> listFury
        {
            get { return _listFury; }
        }

        /// <summary>
        /// Stands apart from SkillResult.skillId; this class does not copy or compare the two.
        /// </summary>
        private int _skillId = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"skillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int skillId
        {
            get { return _skillId; }
            set { _skillId = value; }
        }
        /// <summary>
        /// A nested message that stays null unless assigned; a null value is not written, so
        /// receivers must handle null.
        /// </summary>
        private SkillResult _skillResult = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"skillResult")]
        [global::System.ComponentModel.DefaultValue(null)]
        public SkillResult skillResult
        {
            get { return _skillResult; }
            set { _skillResult = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// A user id and an int value, both required, so each Fury entry always encodes both
        /// fields.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Fury")]
        public class Fury : global::ProtoBuf.IExtensible
        {
            private int _userId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int userId
            {
                get { return _userId; }
                set { _userId = value; }
            }
            private int _value;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int value
            {
                get { return _value; }
                set { _value = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
        /// <summary>
        /// Pairs a required tower id with an optional change amount that defaults to 0 and is not
        /// written when 0.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SkillItem")]
        public class SkillItem : global::ProtoBuf.IExtensible
        {
            private int _targetTowerId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"targetTowerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int targetTowerId
            {
                get { return _targetTowerId; }
                set { _targetTowerId = value; }
            }
            /// <summary>
            /// A negative change would take ten bytes as a twos-complement varint.
            /// </summary>
            private int _changeCount = default;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"changeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int changeCount
            {
                get { return _changeCount; }
                set { _changeCount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
        /// <summary>
        /// Names the skill owner and the skill, and lists per-tower SkillItem effects in field 3.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SkillResult")]
        public class SkillResult : global::ProtoBuf.IExtensible
        {
            private int _skillOwnerUserId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"skillOwnerUserId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int skillOwnerUserId
            {
                get { return _skillOwnerUserId; }
                set { _skillOwnerUserId = value; }
            }
            private int _skillId;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"skillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int skillId
            {
                get { return _skillId; }
                set { _skillId = value; }
            }
            /// <summary>
            /// Items are appended on read in the order they were written, so their order is
            /// preserved between sender and receiver.
            /// </summary>
            private readonly global::System.Collections.Generic.List<PetEvent.SkillItem> _listSkillItem = new global::System.Collections.Generic.List<PetEvent.SkillItem>();
            [global::ProtoBuf.ProtoMember(3, Name = @"listSkillItem")]
            public global::System.Collections.Generic.List<PetEvent.SkillItem> listSkillItem
            {
                get { return _listSkillItem; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    }

    /// <summary>
    /// A recorded match: six required header fields, then per-user results and a timed command
    /// list. A playback reader needs all of them.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayBackFile")]
    public class PlayBackFile : global::ProtoBuf.IExtensible
    {
        private long _RoomID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RoomID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long RoomID
        {
            get { return _RoomID; }
            set { _RoomID = value; }
        }
        /// <summary>
        /// Uses the TeamMode enum from the Login namespace further down this file, so both ends
        /// must agree on that enum's numbering.
        /// </summary>
        private Login.TeamMode _TeamType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"TeamType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Login.TeamMode TeamType
        {
            get { return _TeamType; }
            set { _TeamType = value; }
        }
        /// <summary>
        /// Also taken from the Login namespace; sent as the enum's integer value.
        /// </summary>
        private Login.GameMode _GameType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"GameType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Login.GameMode GameType
        {
            get { return _GameType; }
            set { _GameType = value; }
        }
        /// <summary>
        /// StartTime and FinishTime are 32-bit here, while GameEvent uses 64-bit times; this class
        /// converts neither.
        /// </summary>
        private int _StartTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"StartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        private int _FinishTime;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"FinishTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int FinishTime
        {
            get { return _FinishTime; }
            set { _FinishTime = value; }
        }
        /// <summary>
        /// Required, so a map id of 0 is still written.
        /// </summary>
        private int _MapID;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"MapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MapID
        {
            get { return _MapID; }
            set { _MapID = value; }
        }
        /// <summary>
        /// One Result per user, written as repeated field 7 entries in list order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PlayBackFile.Result> _UsersResult = new global::System.Collections.Generic.List<PlayBackFile.Result>();
        [global::ProtoBuf.ProtoMember(7, Name = @"UsersResult")]
        public global::System.Collections.Generic.List<PlayBackFile.Result> UsersResult
        {
            get { return _UsersResult; }
        }

        /// <summary>
        /// The command log. Entries are written and read back in list order, and each has its own
        /// TimeStamp; this class does not sort them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PlayBackFile.Command> _Commands = new global::System.Collections.Generic.List<PlayBackFile.Command>();
        [global::ProtoBuf.ProtoMember(8, Name = @"Commands")]
        public global::System.Collections.Generic.List<PlayBackFile.Command> Commands
        {
            get { return _Commands; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// One user's outcome in a playback: user, faction, group and a winner flag, all required.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Result")]
        public class Result : global::ProtoBuf.IExtensible
        {
            private int _UserID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }
            /// <summary>
            /// Required here, unlike ArmyEvent.faction, so Colourless is still written rather than
            /// omitted.
            /// </summary>
            private FactionColor _Faction;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Faction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public FactionColor Faction
            {
                get { return _Faction; }
                set { _Faction = value; }
            }
            private int _GroupID;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"GroupID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int GroupID
            {
                get { return _GroupID; }
                set { _GroupID = value; }
            }
            /// <summary>
            /// An int rather than a bool; the meaning of each value is not defined in this class.
            /// </summary>
            private int _Winner;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Winner
            {
                get { return _Winner; }
                set { _Winner = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// One recorded command: a time, an op code and its payload bytes.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Command")]
        public class Command : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A 64-bit time written as a varint; values are not checked to be increasing.
            /// </summary>
            private long _TimeStamp;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"TimeStamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long TimeStamp
            {
                get { return _TimeStamp; }
                set { _TimeStamp = value; }
            }
            /// <summary>
            /// Carried beside Cmd, but nothing in this class uses OpCode to interpret Cmd.
            /// </summary>
            private int _OpCode;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"OpCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int OpCode
            {
                get { return _OpCode; }
                set { _OpCode = value; }
            }
            /// <summary>
            /// Written as a length-prefixed run of bytes. This class stores the payload as it is
            /// given and does not parse it.
            /// </summary>
            private byte[] _Cmd;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Cmd", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public byte[] Cmd
            {
                get { return _Cmd; }
                set { _Cmd = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

namespace Login
{

    /// <summary>
    /// Pairs a user id with a 64-bit sync time; both are required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DelaySynch")]
    public class DelaySynch : global::ProtoBuf.IExtensible
    {
        private int _UserID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// A 64-bit time value; a negative one would take ten varint bytes.
        /// </summary>
        private long _SynTime;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"SynTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long SynTime
        {
            get { return _SynTime; }
            set { _SynTime = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Carries only a device id, sent as a length-delimited UTF-8 string in field 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RequestUserInformation")]
    public class RequestUserInformation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required and with no initializer, so its starting value is null until set.
        /// </summary>
        private string _DeviceID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"DeviceID", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string DeviceID
        {
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Returns a single required user id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RespondUserInformation")]
    public class RespondUserInformation : global::ProtoBuf.IExtensible
    {
        private int _UserID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Asks for a new game. Only UserID is required; team mode, game mode and map fall back to
    /// their defaults when absent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CreateGame")]
    public class CreateGame : global::ProtoBuf.IExtensible
    {
        private int _UserID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// Defaults to TM1VN on both sides: the writer omits TM1VN and the reader restores it from
        /// the initializer, so the two must keep naming the same member.
        /// </summary>
        private TeamMode _GameTeamMode = TeamMode.TM1VN;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"GameTeamMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(TeamMode.TM1VN)]
        public TeamMode GameTeamMode
        {
            get { return _GameTeamMode; }
            set { _GameTeamMode = value; }
        }
        /// <summary>
        /// The same pairing rule applies: Random is not written and is restored on read when field
        /// 3 is missing.
        /// </summary>
        private GameMode _Mode = GameMode.Random;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"Mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(GameMode.Random)]
        public GameMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }
        /// <summary>
        /// 0 is omitted and reads back as 0, so a request without a map id and one asking for map 0
        /// look the same.
        /// </summary>
        private int _MapID = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"MapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MapID
        {
            get { return _MapID; }
            set { _MapID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
