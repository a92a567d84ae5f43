/*
 * Describes a protobuf-net message that carries a game session ID, a user ID, a join type and an
 * inviting user ID, all marked as required. protobuf-net maps the properties to wire fields 1 to 4
 * from their attributes. The nested JoinType enum fixes the wire numbers used for the Type field.
 * Unknown fields are kept in the extension object so they round-trip.
 */
namespace Login
{
    using global::System;
    using ProtoBuf;
    using ProtoBuf.Meta;
    using Login;

    [Serializable, ProtoContract(Name = @"JoinGame")]
    public class JoinGame : IExtensible
    {
        private long _GameSessionID;
        /// <summary>
        /// The long is written as a varint, so a negative ID takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"GameSessionID", DataFormat = DataFormat.TwosComplement)]
        public long GameSessionID
        {
            get { return this._GameSessionID; }
            set { this._GameSessionID = value; }
        }

        private int _UserID;
        [ProtoMember(2, IsRequired = true, Name = @"UserID", DataFormat = DataFormat.TwosComplement)]
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }
        private JoinGame.JoinType _Type;
        /// <summary>
        /// This field starts at 0, which matches neither named JoinType member, so it needs setting
        /// before the message is written.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public JoinGame.JoinType Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }
        private int _InviteUserID;
        [ProtoMember(4, IsRequired = true, Name = @"InviteUserID", DataFormat = DataFormat.TwosComplement)]
        public int InviteUserID
        {
            get { return this._InviteUserID; }
            set { this._InviteUserID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
        /// <summary>
        /// The explicit ProtoEnum values are the numbers that go on the wire, so renaming a member
        /// does not change the encoding, but renumbering one does.
        /// </summary>
        [ProtoContract(Name = @"JoinType")]
        public enum JoinType
        {

            [ProtoEnum(Name = @"JOIN", Value = 1)]
            JOIN = 1,

            [ProtoEnum(Name = @"REFUSE", Value = 2)]
            REFUSE = 2,
        }

    }

}
