// Protocol contracts read and written by SockSerializer (003_part); field numbers, names, types and defaults follow its Write/Read pairs.
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace User
{
    /// <summary>
    /// UserInformation gathers a user's id, name, avatar, optional game state and three lists:
    /// buffs, buildings and pets. Only userID is marked required.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UserInformation")]
    public class UserInformation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// userID is required, so an id of 0 is still written as tag 0x08 followed by 0x00.
        /// </summary>
        private int _userID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userID
        {
            get { return _userID; }
            set { _userID = value; }
        }
        /// <summary>
        /// The name starts as "" to match DefaultValue(""). An empty name is not sent and reads
        /// back as "".
        /// </summary>
        private string _name = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// An avatarId of 0 is omitted on write and restored as 0 on read.
        /// </summary>
        private int _avatarId = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"avatarId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int avatarId
        {
            get { return _avatarId; }
            set { _avatarId = value; }
        }
        /// <summary>
        /// This nested message is null by default. If no field 4 arrives, userState stays null
        /// after reading, so code that reads its members must check for null first.
        /// </summary>
        private UserGameState _userState = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"userState")]
        [global::System.ComponentModel.DefaultValue(null)]
        public UserGameState userState
        {
            get { return _userState; }
            set { _userState = value; }
        }
        /// <summary>
        /// Buffs are appended to this get-only list, one PropsItem per field 5 entry. An empty list
        /// writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PropsItem> _Buffs = new global::System.Collections.Generic.List<PropsItem>();
        [global::ProtoBuf.ProtoMember(5, Name = @"Buffs")]
        public global::System.Collections.Generic.List<PropsItem> Buffs
        {
            get { return _Buffs; }
        }
        /// <summary>
        /// Buildings keep their list order on the wire. An absent field 6 leaves this list empty,
        /// not null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserBuilding> _buildings = new global::System.Collections.Generic.List<UserBuilding>();
        [global::ProtoBuf.ProtoMember(6, Name = @"buildings")]
        public global::System.Collections.Generic.List<UserBuilding> buildings
        {
            get { return _buildings; }
        }
        /// <summary>
        /// Each UserPet is written as one length-delimited entry that carries its own nested skill
        /// lists inside it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserPet> _pets = new global::System.Collections.Generic.List<UserPet>();
        [global::ProtoBuf.ProtoMember(7, Name = @"pets")]
        public global::System.Collections.Generic.List<UserPet> pets
        {
            get { return _pets; }
        }
        /// <summary>
        /// Fields with undeclared numbers are kept here so they survive a read followed by a write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// UserGameState has no required field, so an instance holding only defaults encodes to zero
    /// bytes. A non-null userState is still sent as field 4 with length 0 (bytes 0x22 0x00) and
    /// reads back as an object, not null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UserGameState")]
    public class UserGameState : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A groupId of 0 is omitted on write; a missing field 1 reads as 0.
        /// </summary>
        private int _groupId = default;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int groupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }
        /// <summary>
        /// Colourless is both the initializer and the DefaultValue. A faction equal to Colourless
        /// is not written, and a reader without field 2 falls back to this initializer, so the two
        /// must stay equal.
        /// </summary>
        private FWProtoPackage.FactionColor _faction = FWProtoPackage.FactionColor.Colourless;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"faction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(FWProtoPackage.FactionColor.Colourless)]
        public FWProtoPackage.FactionColor faction
        {
            get { return _faction; }
            set { _faction = value; }
        }
        /// <summary>
        /// This bool is written only when true, as varint 1 under tag 0x18. False leaves field 3
        /// off, and the reader sees false.
        /// </summary>
        private bool _isMainClient = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"isMainClient", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isMainClient
        {
            get { return _isMainClient; }
            set { _isMainClient = value; }
        }
        /// <summary>
        /// A modeScore of 0 is omitted. A negative score is written with TwosComplement and costs
        /// ten bytes.
        /// </summary>
        private int _modeScore = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"modeScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int modeScore
        {
            get { return _modeScore; }
            set { _modeScore = value; }
        }
        /// <summary>
        /// Unknown fields are stored here for round-tripping.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// In UserBuilding, the first three fields are required; page and combatPower are optional with
    /// a default of 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UserBuilding")]
    public class UserBuilding : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required ints are written even at 0. A building with type 0, id 0 and level 0 still
        /// takes six bytes for fields 1 to 3: 0x08 0x00 0x10 0x00 0x18 0x00.
        /// </summary>
        private int _buildingType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"buildingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buildingType
        {
            get { return _buildingType; }
            set { _buildingType = value; }
        }
        private int _id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        /// <summary>
        /// A page of 0 is not written and reads back as 0.
        /// </summary>
        private int _page = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        /// <summary>
        /// A combatPower of 0 is omitted. Any non-zero power is sent as field 5.
        /// </summary>
        private int _combatPower = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"combatPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int combatPower
        {
            get { return _combatPower; }
            set { _combatPower = value; }
        }
        /// <summary>
        /// Unknown fields are kept here for later serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// UserPet mixes required and optional members. petId and the three property values in fields 5
    /// to 7 are always written, while the skill lists, played and combatPower may be left off.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UserPet")]
    public class UserPet : global::ProtoBuf.IExtensible
    {
        private int _petId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"petId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int petId
        {
            get { return _petId; }
            set { _petId = value; }
        }
        /// <summary>
        /// Active skills are appended to this get-only list on read. Each entry is its own field 2
        /// message.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserPet.ActiveCombatSkill> _activeSkills = new global::System.Collections.Generic.List<UserPet.ActiveCombatSkill>();
        [global::ProtoBuf.ProtoMember(2, Name = @"activeSkills")]
        public global::System.Collections.Generic.List<UserPet.ActiveCombatSkill> activeSkills
        {
            get { return _activeSkills; }
        }
        /// <summary>
        /// This value reads back as 0 whether it was sent as 0 or omitted.
        /// </summary>
        private int _activedExploreSkillId = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"activedExploreSkillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int activedExploreSkillId
        {
            get { return _activedExploreSkillId; }
            set { _activedExploreSkillId = value; }
        }
        /// <summary>
        /// Passive skills are kept in list order, one field 4 message each. An empty list sends
        /// nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<UserPet.PassiveSkill> _passiveSkills = new global::System.Collections.Generic.List<UserPet.PassiveSkill>();
        [global::ProtoBuf.ProtoMember(4, Name = @"passiveSkills")]
        public global::System.Collections.Generic.List<UserPet.PassiveSkill> passiveSkills
        {
            get { return _passiveSkills; }
        }
        /// <summary>
        /// This property is required. For example, propertyFire set to 5 costs two bytes: tag 0x28,
        /// then 0x05.
        /// </summary>
        private int _propertyFire;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"propertyFire", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int propertyFire
        {
            get { return _propertyFire; }
            set { _propertyFire = value; }
        }
        private int _propertyWater;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"propertyWater", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int propertyWater
        {
            get { return _propertyWater; }
            set { _propertyWater = value; }
        }
        private int _propertyWind;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"propertyWind", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int propertyWind
        {
            get { return _propertyWind; }
            set { _propertyWind = value; }
        }
        /// <summary>
        /// played is written only when true; a false value leaves field 8 off.
        /// </summary>
        private bool _played = default;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"played", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool played
        {
            get { return _played; }
            set { _played = value; }
        }
        /// <summary>
        /// A combatPower of 0 is omitted on the wire, and a negative value takes ten bytes.
        /// </summary>
        private int _combatPower = default;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"combatPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int combatPower
        {
            get { return _combatPower; }
            set { _combatPower = value; }
        }
        /// <summary>
        /// Unknown fields received for a pet are kept here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// ActiveCombatSkill holds one required id. Every entry in activeSkills therefore costs at
        /// least a tag, a length byte and the id field, even when the id is 0.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActiveCombatSkill")]
        public class ActiveCombatSkill : global::ProtoBuf.IExtensible
        {
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// PassiveSkill writes level as field 1 before the required id in field 2. Its level
        /// defaults to null rather than "", unlike the name strings in these contracts.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PassiveSkill")]
        public class PassiveSkill : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The null initializer matches DefaultValue(null), so a skill without a level reads
            /// back with level null. An explicit "" differs from null, so it is written as an empty
            /// string field.
            /// </summary>
            private string _level = default;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public string level
            {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// The id is required and written for every passive skill, even when 0.
            /// </summary>
            private int _id;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// PropsItem pairs Props with Count. Both fields are required, so a Count of 0 is still sent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PropsItem")]
    public class PropsItem : global::ProtoBuf.IExtensible
    {
        private int _Props;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Props", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Props
        {
            get { return _Props; }
            set { _Props = value; }
        }
        /// <summary>
        /// Count uses TwosComplement, so a negative count is written as ten bytes.
        /// </summary>
        private int _Count;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// GetUserStates carries the requesting UserID and a list of target user ids.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetUserStates")]
    public class GetUserStates : global::ProtoBuf.IExtensible
    {
        private int _UserID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// The list is not packed, so each target id carries its own tag: ids 7 and 8 encode as
        /// 0x10 0x07 0x10 0x08. An empty list writes nothing and reads back as an empty list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _TargetUserIDs = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name = @"TargetUserIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> TargetUserIDs
        {
            get { return _TargetUserIDs; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// RespondUserStates returns the UserID plus one UserState entry per user.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RespondUserStates")]
    public class RespondUserStates : global::ProtoBuf.IExtensible
    {
        private int _UserID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }
        /// <summary>
        /// Entries come back in the order in which they were written. The get-only list is filled
        /// in place on read.
        /// </summary>
        private readonly global::System.Collections.Generic.List<RespondUserStates.UserState> _States = new global::System.Collections.Generic.List<RespondUserStates.UserState>();
        [global::ProtoBuf.ProtoMember(2, Name = @"States")]
        public global::System.Collections.Generic.List<RespondUserStates.UserState> States
        {
            get { return _States; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// In UserState, both fields are required, so each entry always carries a UserID and a
        /// State, even when they are 0.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UserState")]
        public class UserState : global::ProtoBuf.IExtensible
        {
            private int _UserID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }
            /// <summary>
            /// State is a long, so values beyond the int range fit. A negative State still costs
            /// ten bytes under TwosComplement.
            /// </summary>
            private long _State;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"State", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long State
            {
                get { return _State; }
                set { _State = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
