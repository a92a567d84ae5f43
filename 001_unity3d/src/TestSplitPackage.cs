/*
 * Test behaviour for the frame-splitting logic of the TCP client. TestSplitePackage appends a
 * chunk to a pending buffer, cuts out each complete frame with FWPackage.SplitLogicPackage, logs
 * it and keeps the leftover bytes for the next chunk. Package builds frames with only a length and
 * a protocol ID before the content.
 */
using UnityEngine;
using System;

public class TestSplitPackage : MonoBehaviour
{

    byte[] bytePool;

    // Use this for initialization
    void Start()
    {

    }

    public static byte[] Package(int protocolID, byte[] content)
    {
        // Eight bytes precede the content: a 4-byte length, then a 4-byte ID, both in host byte
        // order, with no marker word.
        byte[] length = BitConverter.GetBytes((Int32)content.Length);
        byte[] bytesProtocolID = BitConverter.GetBytes(protocolID);
        byte[] package = new byte[content.Length + length.Length + bytesProtocolID.Length];

        Buffer.BlockCopy(length, 0, package, 0, length.Length);
        Buffer.BlockCopy(bytesProtocolID, 0, package, length.Length, bytesProtocolID.Length);
        Buffer.BlockCopy(content, 0, package, length.Length + bytesProtocolID.Length, content.Length);
        return package;
    }

    void TestSplitePackage(byte[] byteRead)
    {
        int length = byteRead.Length;
        if (bytePool == null || bytePool.Length == 0)
        {
            bytePool = new byte[length];
            Array.Copy(byteRead, bytePool, length);
        }
        else
        {
            int lastLen = bytePool.Length;
            Array.Resize(ref bytePool, bytePool.Length + length);
            System.Buffer.BlockCopy(byteRead, 0, bytePool, lastLen, length);
        }

        // Zeroes the caller's array after copying, so its contents are gone once this returns.
        Array.Clear(byteRead, 0, length);

        if (bytePool.Length > 8)
        {
            int i = 0;
            while (i < bytePool.Length)
            {
                Logs.Log("first- Content:" + BitConverter.ToString(bytePool));

                // Frames are split with FWPackage's 12-byte header rules, so this loop advances
                // by 12 header bytes per frame.
                FWPackage.LogicPackage logicPackage = FWPackage.SplitLogicPackage(bytePool, i);
                if (logicPackage.ProtocolID > 0)
                {
                    i += 12 + logicPackage.byteContent.Length;

                    Logs.Log("ProtocolID:" + logicPackage.ProtocolID + " Content:" + BitConverter.ToString(logicPackage.byteContent));
                }
                else
                {
                    Logs.Log("bad package");
                    break;
                }
            }

            // Leftover bytes stay pooled. For example, 30 bytes holding one frame with 10 content
            // bytes consume 22, and the other 8 become the new pool; after a bad package, the pool
            // keeps everything from that frame on.
            if (i >= bytePool.Length)
            {
                bytePool = null;
            }
            else
            {
                int restLength = bytePool.Length - i;
                byte[] rest = new byte[restLength];
                Array.Copy(bytePool, i, rest, 0, rest.Length);
                bytePool = new byte[restLength];
                Array.Copy(rest, bytePool, restLength);
            }
        }

        if (bytePool != null)
        {
            Logs.Log("last- Content:" + BitConverter.ToString(bytePool));
        }
    }


}
