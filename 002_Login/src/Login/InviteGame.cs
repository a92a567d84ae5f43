/*
 * Describes a protobuf-net message carrying a user ID, a team mode, a game mode and a list of
 * friend IDs under wire fields 1 to 4. protobuf-net maps each property to its field through the
 * attributes. Fields that this contract does not know are kept in the extension object, so they
 * survive a read and re-write.
 */
namespace Login
{
    using global::System;
    using ProtoBuf;
    using ProtoBuf.Meta;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Login;
    

    [Serializable, ProtoContract(Name = @"InviteGame")]
    public class InviteGame : IExtensible
    {
        private int _UserID;
        /// <summary>
        /// Being required, this field is always written, and protobuf-net rejects input that lacks
        /// field 1.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"UserID", DataFormat = DataFormat.TwosComplement)]
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }

        private TeamMode _GameTeamMode = TeamMode.TM1VN;
        /// <summary>
        /// Because the value matches DefaultValue, protobuf-net omits it from the output, and a
        /// reader that gets no field 2 keeps the TM1VN initializer.
        /// </summary>
        [DefaultValue(TeamMode.TM1VN), ProtoMember(2, IsRequired = false, Name = @"GameTeamMode", DataFormat = DataFormat.TwosComplement)]
        public TeamMode GameTeamMode
        {
            get { return this._GameTeamMode; }
            set { this._GameTeamMode = value; }
        }

        private GameMode _Mode = GameMode.Random;
        [DefaultValue(GameMode.Random), ProtoMember(3, IsRequired = false, Name = @"Mode", DataFormat = DataFormat.TwosComplement)]
        public GameMode Mode
        {
            get { return this._Mode; }
            set { this._Mode = value; }
        }
        /// <summary>
        /// There is no setter, so deserializing appends into this same list. Since it is not
        /// packed, each ID goes out as its own field 4 entry, and an empty list writes nothing.
        /// </summary>
        private readonly List<int> _FriendIDs = new List<int>();
        [ProtoMember(4, Name = @"FriendIDs", DataFormat = DataFormat.TwosComplement)]
        public List<int> FriendIDs
        {
            get { return this._FriendIDs; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
    
}
