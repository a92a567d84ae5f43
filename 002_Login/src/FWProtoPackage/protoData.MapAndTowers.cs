// Protocol contracts read and written by SockSerializer (003_part); field numbers, names, types and defaults follow its Write/Read pairs.
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace FWProtoPackage
{
    /// <summary>
    /// Army message for protobuf-net: source and target tower ids, faction, soldier level, soldier
    /// counts, state and speed are all required, and the rows come as a repeated sub-message. The
    /// Serializable attribute also opens the type to the .NET runtime serializers, and the
    /// ProtoContract name is the message name protobuf-net reports for it.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Army")]
    public class Army : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1, required: protobuf-net writes it on every serialize, so an id of 0 still costs
        /// a tag byte and a value byte. As a TwosComplement varint, ids 0 to 127 take one byte, 300
        /// takes two, and any negative id takes ten.
        /// </summary>
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _fromTowerId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"fromTowerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int fromTowerId
        {
            get { return _fromTowerId; }
            set { _fromTowerId = value; }
        }
        private int _targetTowerId;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"targetTowerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int targetTowerId
        {
            get { return _targetTowerId; }
            set { _targetTowerId = value; }
        }
        /// <summary>
        /// Enums with TwosComplement go out as a varint of the member's numeric value. Being
        /// required, the field is written even when it holds the enum's zero member.
        /// </summary>
        private FactionColor _faction;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"faction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public FactionColor faction
        {
            get { return _faction; }
            set { _faction = value; }
        }
        private SoldierLevel _soldierLevel;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"soldierLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SoldierLevel soldierLevel
        {
            get { return _soldierLevel; }
            set { _soldierLevel = value; }
        }
        private int _maxSoldierCount;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"maxSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxSoldierCount
        {
            get { return _maxSoldierCount; }
            set { _maxSoldierCount = value; }
        }
        /// <summary>
        /// The current count and maxSoldierCount are independent required ints. Nothing in the
        /// contract keeps current at or below max, so a reader gets whatever pair the sender wrote.
        /// </summary>
        private int _currentSoldierCount;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"currentSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int currentSoldierCount
        {
            get { return _currentSoldierCount; }
            set { _currentSoldierCount = value; }
        }
        private ArmyState _state;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ArmyState state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// FixedSize floats take four bytes plus a one-byte tag whatever the value, so 0.5f and
        /// 1000000f cost the same five bytes.
        /// </summary>
        private float _speed;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"speed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float speed
        {
            get { return _speed; }
            set { _speed = value; }
        }
        /// <summary>
        /// The list is readonly with only a getter, so protobuf-net fills it by adding items
        /// instead of assigning a new list. Reading into an Army that already has rows therefore
        /// appends to them. Each Row is written as its own field-10 entry in list order, and an
        /// empty list writes nothing, so empty and absent read back the same.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Row> _rows = new global::System.Collections.Generic.List<Row>();
        [global::ProtoBuf.ProtoMember(10, Name = @"rows")]
        public global::System.Collections.Generic.List<Row> rows
        {
            get { return _rows; }
        }
        /// <summary>
        /// Holds fields found on the wire whose numbers this contract doesn't declare, so
        /// protobuf-net can keep them and write them out again. It stays null until the library
        /// asks for it with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Extensible.GetExtensionObject creates the store in the referenced field when
        /// createIfMissing is true and it is still null. Otherwise it hands back what the field
        /// holds, which may be null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Carries only an id and rows, and TowerEvent.basicArmys lists it. Rows sit under field 2 here
    /// but field 10 in Army, and field 2 in Army is a varint, so bytes of one type do not read as
    /// the other.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BasicArmy")]
    public class BasicArmy : global::ProtoBuf.IExtensible
    {
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private readonly global::System.Collections.Generic.List<Row> _rows = new global::System.Collections.Generic.List<Row>();
        [global::ProtoBuf.ProtoMember(2, Name = @"rows")]
        public global::System.Collections.Generic.List<Row> rows
        {
            get { return _rows; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// colliderType is the only required field. Every shape value is optional, so which of
    /// position, center, size, radius, height, direction and rotation a message carries depends on
    /// what the sender set.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Collider")]
    public class Collider : global::ProtoBuf.IExtensible
    {
        private ColliderType _colliderType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"colliderType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ColliderType colliderType
        {
            get { return _colliderType; }
            set { _colliderType = value; }
        }
        /// <summary>
        /// Vector3D is a reference type with DefaultValue(null). A null vector writes nothing, and
        /// an absent field leaves the property null, so readers must check position, center, size
        /// and rotation before touching x, y or z. A non-null (0,0,0) is still written as a nested
        /// message, so zero and absent stay distinct.
        /// </summary>
        private Vector3D _position = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"position")]
        [global::System.ComponentModel.DefaultValue(null)]
        public Vector3D position
        {
            get { return _position; }
            set { _position = value; }
        }
        private Vector3D _center = default;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"center")]
        [global::System.ComponentModel.DefaultValue(null)]
        public Vector3D center
        {
            get { return _center; }
            set { _center = value; }
        }
        private Vector3D _size = default;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"size")]
        [global::System.ComponentModel.DefaultValue(null)]
        public Vector3D size
        {
            get { return _size; }
            set { _size = value; }
        }
        /// <summary>
        /// Optional float with a default of 0f: protobuf-net skips it when the value equals 0f, and
        /// an absent field keeps the initializer's 0. Sending 0 and sending nothing read back
        /// alike.
        /// </summary>
        private float _radius = default;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"radius", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float radius
        {
            get { return _radius; }
            set { _radius = value; }
        }
        private float _height = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"height", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float height
        {
            get { return _height; }
            set { _height = value; }
        }
        /// <summary>
        /// The initializer and DefaultValue must agree. The writer omits values equal to
        /// DefaultValue and the reader falls back to the initializer, so a mismatch would make an
        /// omitted field read as a value the sender never held.
        /// </summary>
        private int _direction = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"direction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        private Vector3D _rotation = default;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"rotation")]
        [global::System.ComponentModel.DefaultValue(null)]
        public Vector3D rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// width, height, type and factionCount are required, and towers and colliders come as repeated
    /// sub-messages. urlId and mode are optional.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Map")]
    public class Map : global::ProtoBuf.IExtensible
    {
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// A non-null string is written length-delimited as UTF-8. Null writes nothing, and an
        /// absent field reads back as null, so callers must expect a null urlId.
        /// </summary>
        private string _urlId = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"urlId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public string urlId
        {
            get { return _urlId; }
            set { _urlId = value; }
        }
        /// <summary>
        /// The contract puts no range on width or height. A negative value is accepted as is and
        /// costs ten bytes as a varint.
        /// </summary>
        private int _width;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"width", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int width
        {
            get { return _width; }
            set { _width = value; }
        }
        private int _height;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"height", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int height
        {
            get { return _height; }
            set { _height = value; }
        }
        private MapType _type;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MapType type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Nothing here checks factionCount against the factions the towerDatas actually carry.
        /// </summary>
        private int _factionCount;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"factionCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int factionCount
        {
            get { return _factionCount; }
            set { _factionCount = value; }
        }
        /// <summary>
        /// The towerDatas list fills by adding, like Army.rows. Order on the wire follows list
        /// order, and reading into a populated Map appends towers.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TowerData> _towerDatas = new global::System.Collections.Generic.List<TowerData>();
        [global::ProtoBuf.ProtoMember(7, Name = @"towerDatas")]
        public global::System.Collections.Generic.List<TowerData> towerDatas
        {
            get { return _towerDatas; }
        }
        /// <summary>
        /// The colliders list works the same way: one field-8 entry per Collider, nothing written
        /// when empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Collider> _colliders = new global::System.Collections.Generic.List<Collider>();
        [global::ProtoBuf.ProtoMember(8, Name = @"colliders")]
        public global::System.Collections.Generic.List<Collider> colliders
        {
            get { return _colliders; }
        }
        /// <summary>
        /// Map.mode is optional with default 0, so a zero mode costs nothing. TowerData.mode below
        /// is required instead and is written even at 0.
        /// </summary>
        private int _mode = default;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Row is used by Army.rows, BasicArmy.rows and DispatchTowerInfo.row, and nests its own
    /// repeated soldiers.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Row")]
    public class Row : global::ProtoBuf.IExtensible
    {
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Optional bool with default false: written only when true, as tag plus a one-byte varint
        /// 1. A false flag adds no bytes.
        /// </summary>
        private bool _bDisable = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"bDisable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool bDisable
        {
            get { return _bDisable; }
            set { _bDisable = value; }
        }
        /// <summary>
        /// The soldiers list is getter-only and fills by adding, so a Row read twice accumulates
        /// soldiers. An empty list is indistinguishable from an absent one.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Soldier> _soldiers = new global::System.Collections.Generic.List<Soldier>();
        [global::ProtoBuf.ProtoMember(3, Name = @"soldiers")]
        public global::System.Collections.Generic.List<Soldier> soldiers
        {
            get { return _soldiers; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Soldier is the leaf of the Army to Row to Soldier nesting: a required id and an optional
    /// disable flag, with the same false-omitted rule as Row.bDisable.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Soldier")]
    public class Soldier : global::ProtoBuf.IExtensible
    {
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private bool _bDisable = default;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"bDisable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool bDisable
        {
            get { return _bDisable; }
            set { _bDisable = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Every field except position is required and written on each serialize. A null position is
    /// simply not sent and reads back as null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TowerData")]
    public class TowerData : global::ProtoBuf.IExtensible
    {
        private int _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private TowerType _type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TowerType type
        {
            get { return _type; }
            set { _type = value; }
        }
        private TowerLevel _level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TowerLevel level
        {
            get { return _level; }
            set { _level = value; }
        }
        private TowerState _state;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TowerState state
        {
            get { return _state; }
            set { _state = value; }
        }
        private FactionColor _faction;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"faction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public FactionColor faction
        {
            get { return _faction; }
            set { _faction = value; }
        }
        private int _soldierCount;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"soldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int soldierCount
        {
            get { return _soldierCount; }
            set { _soldierCount = value; }
        }
        /// <summary>
        /// initSoldierCount sits beside soldierCount as a separate required int. The contract does
        /// not relate the two values.
        /// </summary>
        private int _initSoldierCount;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"initSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int initSoldierCount
        {
            get { return _initSoldierCount; }
            set { _initSoldierCount = value; }
        }
        private Vector3D _position = default;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"position")]
        [global::System.ComponentModel.DefaultValue(null)]
        public Vector3D position
        {
            get { return _position; }
            set { _position = value; }
        }
        /// <summary>
        /// Required here, so a mode of 0 is still written, unlike the optional Map.mode.
        /// </summary>
        private int _mode;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
        /// <summary>
        /// Required bool: written every time as a one-byte varint, 0 for false and 1 for true.
        /// </summary>
        private bool _bHome;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"bHome", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool bHome
        {
            get { return _bHome; }
            set { _bHome = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Only userId, towerId, eventType and gameSessionID are required. Every other scalar is
    /// optional with a default, and the two lists are repeated, so a minimal event can be just four
    /// fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TowerEvent")]
    public class TowerEvent : global::ProtoBuf.IExtensible
    {
        private int _userId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _towerId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"towerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int towerId
        {
            get { return _towerId; }
            set { _towerId = value; }
        }
        /// <summary>
        /// An unsigned varint never takes the ten-byte negative form. uint.MaxValue needs five
        /// bytes and values below 128 need one.
        /// </summary>
        private uint _eventType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"eventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint eventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }
        /// <summary>
        /// Optional int with default 0: a zero occurrenceTime is dropped on write and comes back 0
        /// from the initializer.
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
        /// This default is not the type's zero value. The initializer and DefaultValue both name
        /// ProducationTower, so an event holding ProducationTower omits the field and the reader's
        /// initializer restores it; changing one without the other would break that round trip.
        /// </summary>
        private TowerType _towerType = TowerType.ProducationTower;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"towerType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(TowerType.ProducationTower)]
        public TowerType towerType
        {
            get { return _towerType; }
            set { _towerType = value; }
        }
        /// <summary>
        /// Same paired-default rule with TowerLevel_1. An event at that level sends no field 6.
        /// </summary>
        private TowerLevel _towerLevel = TowerLevel.TowerLevel_1;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"towerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(TowerLevel.TowerLevel_1)]
        public TowerLevel towerLevel
        {
            get { return _towerLevel; }
            set { _towerLevel = value; }
        }
        /// <summary>
        /// Same rule with Colourless. An event whose tower faction is Colourless sends no field 7.
        /// </summary>
        private FactionColor _towerFaction = FactionColor.Colourless;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"towerFaction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(FactionColor.Colourless)]
        public FactionColor towerFaction
        {
            get { return _towerFaction; }
            set { _towerFaction = value; }
        }
        /// <summary>
        /// soldierCount and changeCount are both optional ints with default 0, so a zero in either
        /// is omitted on write.
        /// </summary>
        private int _soldierCount = default;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"soldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int soldierCount
        {
            get { return _soldierCount; }
            set { _soldierCount = value; }
        }
        private int _changeCount = default;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"changeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int changeCount
        {
            get { return _changeCount; }
            set { _changeCount = value; }
        }
        /// <summary>
        /// The repeated BasicArmy entries are added to the getter-only list on read. Empty sends
        /// nothing, and reading into a used event appends.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BasicArmy> _basicArmys = new global::System.Collections.Generic.List<BasicArmy>();
        [global::ProtoBuf.ProtoMember(10, Name = @"basicArmys")]
        public global::System.Collections.Generic.List<BasicArmy> basicArmys
        {
            get { return _basicArmys; }
        }
        /// <summary>
        /// The repeated dispatch entries work the same way: one field-11 entry per item, in list
        /// order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TowerEvent.DispatchTowerInfo> _dispatchInfos = new global::System.Collections.Generic.List<TowerEvent.DispatchTowerInfo>();
        [global::ProtoBuf.ProtoMember(11, Name = @"dispatchInfos")]
        public global::System.Collections.Generic.List<TowerEvent.DispatchTowerInfo> dispatchInfos
        {
            get { return _dispatchInfos; }
        }
        /// <summary>
        /// Required long varint. Values below 2^35 fit in five bytes, larger ones take up to ten,
        /// and negative ones always take ten.
        /// </summary>
        private long _gameSessionID;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"gameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long gameSessionID
        {
            get { return _gameSessionID; }
            set { _gameSessionID = value; }
        }
        /// <summary>
        /// animationState and forecastTimeGap are optional ints with default 0, so zero values cost
        /// nothing on the wire.
        /// </summary>
        private int _animationState = default;
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"animationState", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int animationState
        {
            get { return _animationState; }
            set { _animationState = value; }
        }
        private int _forecastTimeGap = default;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"forecastTimeGap", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int forecastTimeGap
        {
            get { return _forecastTimeGap; }
            set { _forecastTimeGap = value; }
        }
        /// <summary>
        /// These mirror towerType and towerLevel with the same non-zero paired defaults, under
        /// field numbers 15 and 16.
        /// </summary>
        private TowerType _toTowerType = TowerType.ProducationTower;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"toTowerType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(TowerType.ProducationTower)]
        public TowerType toTowerType
        {
            get { return _toTowerType; }
            set { _toTowerType = value; }
        }
        private TowerLevel _toTowerLevel = TowerLevel.TowerLevel_1;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"toTowerLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(TowerLevel.TowerLevel_1)]
        public TowerLevel toTowerLevel
        {
            get { return _toTowerLevel; }
            set { _toTowerLevel = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// DispatchTowerInfo is nested, so code names it TowerEvent.DispatchTowerInfo, while its
        /// ProtoContract name is just DispatchTowerInfo. Only armyId is required; the rest fall
        /// back to their initializers when absent.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DispatchTowerInfo")]
        public class DispatchTowerInfo : global::ProtoBuf.IExtensible
        {
            private int _armyId;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"armyId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int armyId
            {
                get { return _armyId; }
                set { _armyId = value; }
            }
            private int _fromTowerId = default;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"fromTowerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fromTowerId
            {
                get { return _fromTowerId; }
                set { _fromTowerId = value; }
            }
            /// <summary>
            /// Paired non-zero default again: Colourless in both the initializer and DefaultValue,
            /// so a Colourless army faction is omitted and restored on read.
            /// </summary>
            private FactionColor _armyFaction = FactionColor.Colourless;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"armyFaction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(FactionColor.Colourless)]
            public FactionColor armyFaction
            {
                get { return _armyFaction; }
                set { _armyFaction = value; }
            }
            private int _targetTowerId = default;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"targetTowerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int targetTowerId
            {
                get { return _targetTowerId; }
                set { _targetTowerId = value; }
            }
            /// <summary>
            /// Optional with default 0, so a dispatch of zero soldiers is not written and reads
            /// back as 0.
            /// </summary>
            private int _dispatchSoldierCount = default;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"dispatchSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dispatchSoldierCount
            {
                get { return _dispatchSoldierCount; }
                set { _dispatchSoldierCount = value; }
            }
            /// <summary>
            /// An optional nested Row with default null. An absent field gives null rather than an
            /// empty Row, so readers must check before using row.soldiers.
            /// </summary>
            private Row _row = default;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"row")]
            [global::System.ComponentModel.DefaultValue(null)]
            public Row row
            {
                get { return _row; }
                set { _row = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// TowerRegulation holds values keyed by tower type and level. Five fields are required; the
    /// two speed floats are optional.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TowerRegulation")]
    public class TowerRegulation : global::ProtoBuf.IExtensible
    {
        private TowerType _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TowerType type
        {
            get { return _type; }
            set { _type = value; }
        }
        private TowerLevel _level;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TowerLevel level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _constructUpLevelNeedSoldierCount;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"constructUpLevelNeedSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int constructUpLevelNeedSoldierCount
        {
            get { return _constructUpLevelNeedSoldierCount; }
            set { _constructUpLevelNeedSoldierCount = value; }
        }
        /// <summary>
        /// Required float: written as five bytes on every serialize, even when zero.
        /// </summary>
        private float _constructNeedTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"constructNeedTime", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float constructNeedTime
        {
            get { return _constructNeedTime; }
            set { _constructNeedTime = value; }
        }
        private int _maxSoldierCount;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"maxSoldierCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxSoldierCount
        {
            get { return _maxSoldierCount; }
            set { _maxSoldierCount = value; }
        }
        /// <summary>
        /// speedAttack and speedIncrease are optional floats with default 0f. A zero speed is
        /// omitted and comes back 0 from the initializer.
        /// </summary>
        private float _speedAttack = default;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"speedAttack", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float speedAttack
        {
            get { return _speedAttack; }
            set { _speedAttack = value; }
        }
        private float _speedIncrease = default;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"speedIncrease", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float speedIncrease
        {
            get { return _speedIncrease; }
            set { _speedIncrease = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// All three coordinates are required FixedSize floats, each a one-byte tag plus four bytes. A
    /// present vector is 15 bytes of content, 17 with its outer tag and length byte inside a parent
    /// such as TowerData.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Vector3D")]
    public class Vector3D : global::ProtoBuf.IExtensible
    {
        private float _x;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float x
        {
            get { return _x; }
            set { _x = value; }
        }
        private float _y;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float y
        {
            get { return _y; }
            set { _y = value; }
        }
        private float _z;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"z", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float z
        {
            get { return _z; }
            set { _z = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
