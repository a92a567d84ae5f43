using System;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class FWTcpClient
{
    static int MAX_READ_LENGTH = 1024 * 4;
    static int MAX_WRITE_LENGTH = 1024 * 4;

    FWNetworkManager networkManager;
    TcpClient client;
    NetworkStream stream;

    AsyncCallback StreamReadCallBack;
    AsyncCallback StreamWriteCallBack;
    byte[] byteRead;
    byte[] bytePool;

    public FWTcpClient(FWNetworkManager manager)
    {
        networkManager = manager;
    }

    public void Connect(string ip, int port, int timeoutMSec)
    {
        if (client == null)
        {
            client = new TcpClient();
        }

#if !FW_LOGIC_SERVER
        //Unity 环境下优化
        client.NoDelay = true;
#endif

        if (StreamReadCallBack == null)
        {
            StreamReadCallBack = new AsyncCallback(ReadComplete);
        }
        if (StreamWriteCallBack == null)
        {
            StreamWriteCallBack = new AsyncCallback(WriteComplete);
        }
        try
        {
            if (!client.Connected)
            {
                IAsyncResult asyncHandle = client.BeginConnect(ip, port, new AsyncCallback(ConnectCallback), client);
                var success = asyncHandle.AsyncWaitHandle.WaitOne(timeoutMSec, false);
                if (success)
                {
                    byteRead = new byte[MAX_READ_LENGTH];
                    if (stream == null)
                    {
                        stream = client.GetStream();
                    }
                    ReadStream();

                    networkManager.OnConnect(this);
                }
                else
                {
                    Logs.Log("Connect TimeOut");
                    Close();
                }
            }
        }
        catch (Exception e)
        {
            Close();
            Logs.Log(this, e.Message);
        }
    }

    void ConnectCallback(IAsyncResult asyncConnect)
    {
        string strInfo = "ConnectCallback";
        try
        {
            TcpClient tClient = (TcpClient)asyncConnect.AsyncState;
            if (tClient.Client != null)
            {
                tClient.EndConnect(asyncConnect);
            }
        }
        catch (Exception e)
        {
            strInfo = "ConnectFail: " + e.ToString();
        }
        Logs.Log(this, strInfo);
    }

    void ReadStream()
    {
        try
        {
            stream.BeginRead(byteRead, 0, byteRead.Length, StreamReadCallBack, null);
        }
        catch (Exception e)
        {
            Logs.Log(this, e.Message);
        }
    }

    void ReadComplete(IAsyncResult ar)
    {
        if (client == null)
        {
            return;
        }

        int length;
        try
        {
            length = client.GetStream().EndRead(ar);
        }
        catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException)
        {
            // Close() disposed the stream or closed the client while this read was pending.
            return;
        }
        catch (System.IO.IOException)
        {
            // The connection was reset: a network error, as a zero-length read below.
            Close();
            return;
        }
        if (length < 1)
        {
            //网络层发生错误，直接断开连接
            Close();
            return;
        }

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

        Array.Clear(byteRead, 0, length);

        if (bytePool.Length > FWPackage.PROTOCOL_HEADER_LENGTH)
        {
            int i = 0;
            while (i < bytePool.Length)
            {
                FWPackage.LogicPackage logicPackage = FWPackage.SplitLogicPackage(bytePool, i);
                if (logicPackage.ProtocolID > 0)
                {
                    i += FWPackage.PROTOCOL_HEADER_LENGTH + logicPackage.byteContent.Length;

                    networkManager.ReceivePackage(this, logicPackage);
                }
                else
                {
                    Logs.Log("bad package");
                    break;
                }
            }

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

        ReadStream();
    }

    void ReturnDelayPackage(FWPackage.LogicPackage package)
    {
        Login.DelaySynch delaySynch = FWPackage.UnPackage<Login.DelaySynch>(package.byteContent);
        SendPackage(package.ProtocolID, delaySynch);
    }

    public void SendPackage<T>(uint protocolID, T obj)
    {
        byte[] packBuff = FWPackage.Package(protocolID, obj);
        WriteStream(packBuff);
    }

    public void SendTGWPackage(string url) {
        string msg = "tgw_l7_forward\r\nHost: " + url + "\r\n\r\n";
        byte[] packBuff = Encoding.Default.GetBytes(msg);
        WriteStream(packBuff);
    }

    public void WriteStream(byte[] data)
    {
        if (stream == null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        try
        {  
            stream.BeginWrite(data, 0, data.Length, StreamWriteCallBack, client);
        }
        catch (Exception e)
        {
            Logs.Log(this, e.Message);
        }
    }

    void WriteComplete(IAsyncResult ar)
    {
        TcpClient tClient = (TcpClient)ar.AsyncState;
        try
        {
            tClient.GetStream().EndWrite(ar);
        }
        catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException || e is System.IO.IOException)
        {
            // The connection went while this write was pending; the read side reports a lost connection.
            Logs.Log(this, e.Message);
        }
    }

    public void Close()
    {
        networkManager.OnDisConnect(this);

        if (stream != null)
        {
            Logs.Log("stream.Close()");
            stream.Close();
            stream.Dispose();
            stream = null;
        }

        if (client != null)
        {
            Logs.Log("client.Close()");
            client.Close();
            client = null;
        }
    }
}

public class NetWorkHttpError
{
    public int nCode = 0;
    public string strMsg;
    public string strTaskId;
    public TX_HttpError txError;

    public NetWorkHttpError()
    {
        strMsg = string.Empty;
        strTaskId = string.Empty;
        txError.errCode = TXHttpNetworkErrorCode.Err_Default;
        txError.msg = string.Empty;
    }

    public struct TX_HttpError
    {
        public int errCode;
        public string msg;
    }
}

public class NetWorkError : MonoBehaviour
{}
