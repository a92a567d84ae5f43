/*
 * Serializes messages and frames them for the socket. Each frame is a 12-byte header (a fixed
 * 32-bit marker word, a 32-bit content length and a 32-bit protocol ID) followed by the content.
 * Package builds outgoing frames, and SplitLogicPackage cuts one complete frame out of an
 * accumulated buffer at a given offset. UnPackage turns a frame's content back into an object.
 * FWProtocol holds the numeric IDs written into the header.
 */
using System;
using System.IO;
using ProtoBuf;

public class FWPackage
{
    /// <summary>
    /// One serializer instance is shared by every call of Package&lt;T&gt; and UnPackage&lt;T&gt;.
    /// </summary>
    protected static SockSerializer SocketSerializer = new SockSerializer();
    /// <summary>
    /// A frame cut from a buffer. ProtocolID 0 means no complete frame was found, and byteContent
    /// is then null.
    /// </summary>
    public struct LogicPackage
    {
        public UInt32 ProtocolID;
        public byte[] byteContent;
    }

    /// <summary>
    /// Four bytes each for the marker word, the content length and the protocol ID;
    /// SplitLogicPackage and FWTcpClient's read loop both step by this sum.
    /// </summary>
    public static int PROTOCOL_HEADER_LENGTH = 12;

    public static byte[] Package<T>(UInt32 protocolID, T obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            SocketSerializer.Serialize(stream, obj);
            byte[] content = stream.ToArray();

            // The shift puts 48858 in the upper 16 bits and 1 in the lower 16. BitConverter writes
            // this word, the length and the ID in the host's byte order.
            UInt32 header = (48858u << 16) + 1;//0xBEEA(48858) + ver(1)
            byte[] bytesHeader = BitConverter.GetBytes(header);
            byte[] length = BitConverter.GetBytes(content.Length);
            byte[] bytesProtocolID = BitConverter.GetBytes(protocolID);
            byte[] package = new byte[content.Length + length.Length 
                                + bytesProtocolID.Length + bytesHeader.Length];

            Buffer.BlockCopy(bytesHeader, 0, package, 0, bytesHeader.Length);
            Buffer.BlockCopy(length, 0, package, bytesHeader.Length, length.Length);
            Buffer.BlockCopy(bytesProtocolID, 0, package, bytesHeader.Length + length.Length, bytesProtocolID.Length);
            Buffer.BlockCopy(content, 0, package, bytesHeader.Length + length.Length
                                + bytesProtocolID.Length, content.Length);
            return package;
        }
    }

    /// <summary>
    /// Same layout as Package&lt;T&gt;, for content that is already serialized; content must not be
    /// null.
    /// </summary>
    public static byte[] Package(UInt32 protocolID, byte[] content)
    {
        UInt32 header = (48858u << 16) + 1;//0xBEEA(48858) + ver(1)
        byte[] bytesHeader = BitConverter.GetBytes(header);
        byte[] length = BitConverter.GetBytes((UInt32)content.Length);
        byte[] bytesProtocolID = BitConverter.GetBytes(protocolID);
        byte[] package = new byte[content.Length + length.Length 
                            + bytesProtocolID.Length + bytesHeader.Length];

        Buffer.BlockCopy(bytesHeader, 0, package, 0, bytesHeader.Length);
        Buffer.BlockCopy(length, 0, package, bytesHeader.Length, length.Length);
        Buffer.BlockCopy(bytesProtocolID, 0, package, bytesHeader.Length + length.Length, bytesProtocolID.Length);
        Buffer.BlockCopy(content, 0, package, bytesHeader.Length + length.Length
                            + bytesProtocolID.Length, content.Length);
        return package;
    }

    public static T UnPackage<T>(byte[] content)
    {
        using (MemoryStream stream = new MemoryStream(content))
        {
            // The target object comes from ObjectPool rather than a new instance, and the
            // serializer fills it from the stream.
            T obj = (T)ObjectPool.getObject(typeof(T));
            SocketSerializer.Deserialize(stream, obj, typeof(T));
            return obj;
        }
    }

    public static LogicPackage SplitLogicPackage(byte[] bytes, int index)
    {
        LogicPackage package = new LogicPackage();
        package.ProtocolID = 0;
        if (bytes.Length - index > PROTOCOL_HEADER_LENGTH)
        {
            // The length field starts 4 bytes after index; the marker word at index itself is not
            // checked.
            UInt32 length = BitConverter.ToUInt32(bytes, index + 4);
            // Example: 20 bytes, index 0, length 8: 20 - 12 = 8 covers it, so the content is bytes
            // 12..19. A length of 9 leaves ProtocolID 0 and the caller waits for more data; a
            // length of 0 is rejected too.
            if (length > 0 && bytes.Length - (index + PROTOCOL_HEADER_LENGTH) >= length)
            {
                package.ProtocolID = BitConverter.ToUInt32(bytes, index + 8);
                package.byteContent = new byte[length];
                Array.Copy(bytes, index + PROTOCOL_HEADER_LENGTH, package.byteContent, 0, length);
            }
        }
        return package;
    }

}

public class FWProtocol
{
	/// <summary>
	/// Several names share a value (1, 2, 9 and 16 each appear more than once), so a received ID
	/// alone cannot tell which of those names was meant.
	/// </summary>
	public const UInt32 FW_CS_DELAY_SYN = 1;
	public const UInt32 FW_PING = 1;
	public const UInt32 FW_CS_LOGIN = 2;
	public const UInt32 FW_PLAYER_LOGIN = 2;
	public const UInt32 FW_SC_REPLY_LOGIN = 2;
	public const UInt32 FW_SC_REPLY_MESSAGE = 3;
	public const UInt32 FW_CS_GET_USER_STATE = 4;
	public const UInt32 FW_CS_CREATE_GAME = 5;
	public const UInt32 FW_CS_CANCEL_CREATEGAME = 6;
	public const UInt32 FW_CS_INVITE_GAME = 7;
	public const UInt32 FW_CS_JOIN_GAME = 8;
	public const UInt32 FW_CS_NOTIFY_JOIN_GAME = 9;
	public const UInt32 FW_SC_NOTIFY_JOIN_GAME = 9;
	public const UInt32 FW_CS_START_GAME = 16;
	public const UInt32 FW_SC_START_GAME = 16;
	public const UInt32 FW_P_TOWER_EVENT = 0x0100;
	public const UInt32 FW_P_ARMY_EVENT = 0x0200;
	public const UInt32 FW_P_GAME_EVENT = 0x0300;
	public const UInt32 FW_P_RUNE_EVENT = 0x0310;
	public const UInt32 FW_P_PETS_EVENT = 0x0311;
}
