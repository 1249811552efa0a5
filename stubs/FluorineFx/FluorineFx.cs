// Stand-in for the FluorineFx RTMP client library: only the members CSocialRoom calls. NetConnection
// speaks to the chat-room stand-in (stubs/ChatRoomServer) over TCP in a plain framing of its own,
// not RTMP: a frame is an Int32 count of strings followed by the strings (BinaryWriter form), the
// first string the name of the call. The first frame is "connect" with the path of the URL, which
// names the room; each Call is a frame of its name and arguments, and each frame the server sends
// is invoked by name on Client with its string arguments.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using FluorineFx.Messaging.Api.Service;

namespace FluorineFx
{
    public enum ObjectEncoding
    {
        AMF0,
        AMF3
    }
}

namespace FluorineFx.Messaging.Api.Service
{
    public interface IPendingServiceCall
    {
    }

    public interface IPendingServiceCallback
    {
        void ResultReceived(IPendingServiceCall call);
    }
}

namespace FluorineFx.Net
{
    public delegate void ConnectHandler(object sender, EventArgs e);

    public class NetConnection
    {
        private TcpClient tcpClient;
        private BinaryWriter writer;

        public ObjectEncoding ObjectEncoding { get; set; }

        public object Client { get; set; }

        public bool Connected { get; private set; }

        public event ConnectHandler OnConnect;

        public void Connect(string url)
        {
            Uri uri = new Uri(url);
            tcpClient = new TcpClient(uri.Host, uri.Port);
            writer = new BinaryWriter(tcpClient.GetStream());
            Send("connect", uri.AbsolutePath);
            Connected = true;
            new Thread(Receive) { IsBackground = true }.Start();
            if (OnConnect != null)
            {
                OnConnect(this, EventArgs.Empty);
            }
        }

        public void Call(string method, IPendingServiceCallback callback, params object[] args)
        {
            Send(new string[] { method }.Concat(args.Select(a => Convert.ToString(a))).ToArray());
        }

        public void Close()
        {
            Connected = false;
            tcpClient.Close();
        }

        private void Send(params string[] frame)
        {
            lock (writer)
            {
                writer.Write(frame.Length);
                foreach (string part in frame)
                {
                    writer.Write(part);
                }
                writer.Flush();
            }
        }

        private void Receive()
        {
            try
            {
                BinaryReader reader = new BinaryReader(tcpClient.GetStream());
                while (true)
                {
                    string[] frame = new string[reader.ReadInt32()];
                    for (int i = 0; i < frame.Length; i++)
                    {
                        frame[i] = reader.ReadString();
                    }
                    Client.GetType().GetMethod(frame[0]).Invoke(Client, frame.Skip(1).ToArray());
                }
            }
            catch (Exception)
            {
                Connected = false;
            }
        }
    }
}
