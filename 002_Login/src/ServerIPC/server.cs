/*
 * Defines protobuf-net messages passed between servers: RegisterServer carries a gate ID and a
 * server kind, StoreGameScore carries a session's per-user win flags, and ReplyGameScore returns
 * each user's before and after score, ranking and fragment values with a list of LoseStuff
 * entries. The store and reply messages each nest a class named UserScore, but these are separate
 * C# types with different fields under the same tags, so one cannot stand in for the other. The
 * two outer messages also place OverTime and Mode at swapped tags. Every class keeps an extension
 * object so unknown wire fields survive a read and rewrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

using FWProtoPackage;
using User;
using Login;

namespace ServerIPC
{
    /// <summary>
    /// Carries a required 64-bit GateID and a required ServerType, both written even when zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RegisterServer")]
    public class RegisterServer : global::ProtoBuf.IExtensible
    {
        private long _GateID;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GateID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GateID
        {
            get { return _GateID; }
            set { _GateID = value; }
        }

        /// <summary>
        /// Required at tag 2, so GateServerType is sent explicitly as 0 rather than omitted.
        /// </summary>
        private ServerType _SvrType;
        [ProtoMember(2, IsRequired = true, Name = @"SvrType", DataFormat = DataFormat.TwosComplement)]
        public ServerType SvrType
        {
            get { return _SvrType; }
            set { _SvrType = value; }
        }

        /// <summary>
        /// Unlike the login enums, this one starts at 0, so a new RegisterServer reports
        /// GateServerType until SvrType is set.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ServerType")]
        public enum ServerType
        {
            [global::ProtoBuf.ProtoEnum(Name=@"GateServerType", Value=0)]
            GateServerType = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ScoreServerType", Value=1)]
            ScoreServerType = 1,
        }
        /// <summary>
        /// Holds unknown wire fields for round-tripping, created only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    //损失道具
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LoseStuff")]
    public class LoseStuff : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Id (tag 1) and Number (tag 3) are required and always written, even as 0, while
        /// WinOrLose between them is optional.
        /// </summary>
        private int _Id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Optional with default 0: a 0 is left off the wire and read back as 0, so only non-zero
        /// values occupy tag 2.
        /// </summary>
        private int _WinOrLose = default(int);

        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"WinOrLose", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int WinOrLose
        {
            get { return _WinOrLose; }
            set { _WinOrLose = value; }
        }

        /// <summary>
        /// Required at tag 3. Under TwosComplement a negative count is encoded as a ten-byte
        /// varint.
        /// </summary>
        private int _Number;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Number", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Request to record a session's results. GameType, OverTime and Mode are all required here,
    /// whereas ReplyGameScore makes them optional. OverTime and Mode sit at tags 4 and 5, the
    /// reverse of ReplyGameScore, so bytes of one message do not parse correctly as the other.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StoreGameScore")]
    public class StoreGameScore : global::ProtoBuf.IExtensible
    {
        private long _GameSessionID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return _GameSessionID; }
            set { _GameSessionID = value; }
        }

        /// <summary>
        /// Repeated tag 2 of the nested StoreGameScore.UserScore. The list is readonly, never null,
        /// and filled by appending during deserialization.
        /// </summary>
        private readonly List<UserScore> _Scores = new List<UserScore>();
        [global::ProtoBuf.ProtoMember(2, Name = @"Scores", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<UserScore> Scores
        {
            get { return _Scores; }
        }

        /// <summary>
        /// Required at tag 3, written even when it holds the enum's zero value.
        /// </summary>
        private TeamMode _GameType;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"GameType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TeamMode GameType
        {
            get { return _GameType; }
            set { _GameType = value; }
        }

        /// <summary>
        /// Required int at tag 4. In ReplyGameScore the same property name uses tag 5.
        /// </summary>
        private int _OverTime;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"OverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OverTime
        {
            get { return _OverTime; }
            set { _OverTime = value; }
        }

        /// <summary>
        /// Required at tag 5; ReplyGameScore keeps Mode at tag 4.
        /// </summary>
        private GameMode _Mode;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GameMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }
        /// <summary>
        /// Per-user result inside StoreGameScore: a UserID and a Winner flag, both required.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserScore")]
        public class UserScore : global::ProtoBuf.IExtensible
        {
            private int _UserID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }

            /// <summary>
            /// Required, so a losing 0 is still written at tag 2.
            /// </summary>
            private int _Winner;  //0 :Lose, 1: Win
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Winner
            {
                get { return _Winner; }
                set { _Winner = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Unknown fields of the outer message are kept here, separately from those of each nested
        /// UserScore.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Reply carrying each user's score, ranking and fragment changes for a session. Apart from
    /// GameSessionID, every member is optional or repeated. GameType, Mode and OverTime default to
    /// TM1VN, Normal and 0, are omitted when equal to those values, and a reader that finds them
    /// absent gets those defaults.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyGameScore")]
    public class ReplyGameScore : global::ProtoBuf.IExtensible
    {
        private long _GameSessionID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GameSessionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return _GameSessionID; }
            set { _GameSessionID = value; }
        }

        /// <summary>
        /// Repeated tag 2 of ReplyGameScore.UserScore, a different type from
        /// StoreGameScore.UserScore, so a list from StoreGameScore cannot be assigned here.
        /// </summary>
        private readonly List<UserScore> _Scores = new List<UserScore>();
        [global::ProtoBuf.ProtoMember(2, Name = @"Scores", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<UserScore> Scores
        {
            get { return _Scores; }
        }
        
        /// <summary>
        /// The field initializer and DefaultValue name the same value. The serializer skips TM1VN
        /// on write, and a reader relies on this initializer to restore it when tag 3 is absent.
        /// </summary>
        private TeamMode _GameType = TeamMode.TM1VN;

        [global::System.ComponentModel.DefaultValue(TeamMode.TM1VN)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"GameType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public TeamMode GameType
        {
            get { return _GameType; }
            set { _GameType = value; }
        }
        
        /// <summary>
        /// Same pairing as GameType, with GameMode.Normal as the value that is never sent.
        /// </summary>
        private GameMode _Mode = GameMode.Normal;

        [global::System.ComponentModel.DefaultValue(GameMode.Normal)]
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"Mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public GameMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        /// <summary>
        /// Tag 5 here versus tag 4 in StoreGameScore. Values move between the two messages by
        /// property, never by wire position.
        /// </summary>
        private int _OverTime = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"OverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int OverTime
        {
            get { return _OverTime; }
            set { _OverTime = value; }
        }

        /// <summary>
        /// Per-user reply row with before and after values for score, ranking and fragments, a win
        /// flag and a list of lost items. Tags 1 to 7 are required, so all seven ints go on the
        /// wire even when zero.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserScore")]
        public class UserScore : global::ProtoBuf.IExtensible
        {
            private int _UserID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int UserID
            {
                get { return _UserID; }
                set { _UserID = value; }
            }
            /// <summary>
            /// Pre and Cur values are stored exactly as given; nothing here checks or computes
            /// their difference. For example, a PreScore of 100 and a CurScore of 90 are carried as
            /// two separate numbers.
            /// </summary>
            private int _PreScore;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PreScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int PreScore
            {
                get { return _PreScore; }
                set { _PreScore = value; }
            }
            private int _CurScore;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"CurScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int CurScore
            {
                get { return _CurScore; }
                set { _CurScore = value; }
            }
            /// <summary>
            /// The ranking pair follows the same rule as the score pair: both are required ints
            /// written even at 0.
            /// </summary>
            private int _PreRanking;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"PreRanking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int PreRanking
            {
                get { return _PreRanking; }
                set { _PreRanking = value; }
            }
            private int _CurRanking;
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"CurRanking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int CurRanking
            {
                get { return _CurRanking; }
                set { _CurRanking = value; }
            }
            /// <summary>
            /// The fragment pair is required like the score and ranking pairs, at tags 6 and 7.
            /// </summary>
            private int _PreFragment;


            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"PreFragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int PreFragment
            {
                get { return _PreFragment; }
                set { _PreFragment = value; }
            }
            private int _CurFragment;
            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"CurFragment", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int CurFragment
            {
                get { return _CurFragment; }
                set { _CurFragment = value; }
            }

            /// <summary>
            /// Optional at tag 8, unlike Winner in StoreGameScore.UserScore, which is required at
            /// tag 2. Here a 0 is not sent and is read back as 0.
            /// </summary>
            private int _Winner = default(int);

            [global::System.ComponentModel.DefaultValue(default(int))]
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"Winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Winner//1: Win, 0 :Lose
            {
                get { return _Winner; }
                set { _Winner = value; }
            }

            /// <summary>
            /// Repeated tag 9 of LoseStuff and never null. Each entry is written as a nested
            /// message holding its own Id, WinOrLose and Number.
            /// </summary>
            private readonly List<LoseStuff> _Stuff = new List<LoseStuff>();
            [global::ProtoBuf.ProtoMember(9, Name = @"Stuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<LoseStuff> Stuff
            {
                get { return _Stuff; }
            }
            /// <summary>
            /// Each UserScore row keeps its own unknown fields, independent of the enclosing
            /// ReplyGameScore.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        private global::ProtoBuf.IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
