// Stand-in for the product's chat-room server (the rooms at rtmp://localhost:2500/TWS_VideoChat/...),
// another program of the product that is not here. It speaks the plain framing of the FluorineFx
// stand-in (not RTMP) and keeps the rooms: "startChat" joins the caller to the room its connect
// path names, "sendMessage(text)" calls "receiveMessage(text, sender)" on the room's other
// connections, and when a connection leaves the others get "leaveRoom(sender, "")".
// Usage: mono ChatRoomServer.exe [port]   (default 2500)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ChatRoomServer
{
    public class Program
    {
        private static readonly Dictionary<string, List<Program>> rooms = new Dictionary<string, List<Program>>();
        private readonly TcpClient tcpClient;
        private readonly BinaryWriter writer;
        private readonly string id = Guid.NewGuid().ToString();
        private string room;

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? int.Parse(args[0]) : 2500);
            Thread.Sleep(Timeout.Infinite);
        }

        public static TcpListener Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Chat rooms on port {0}", port);
            new Thread(() =>
            {
                while (true)
                {
                    Program connection = new Program(listener.AcceptTcpClient());
                    new Thread(connection.Serve) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private Program(TcpClient tcpClient)
        {
            this.tcpClient = tcpClient;
            writer = new BinaryWriter(tcpClient.GetStream());
        }

        private void Serve()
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
                    if (frame[0] == "connect")
                    {
                        room = frame[1];
                    }
                    else if (frame[0] == "startChat")
                    {
                        lock (rooms)
                        {
                            if (!rooms.ContainsKey(room))
                            {
                                rooms[room] = new List<Program>();
                            }
                            rooms[room].Add(this);
                        }
                        Console.WriteLine("{0} joins {1}", id, room);
                    }
                    else if (frame[0] == "sendMessage")
                    {
                        Console.WriteLine("{0} in {1}: {2}", id, room, frame[1]);
                        SendToOthers("receiveMessage", frame[1], id);
                    }
                }
            }
            catch (Exception)
            {
            }
            tcpClient.Close();
            lock (rooms)
            {
                if (room != null && rooms.ContainsKey(room))
                {
                    rooms[room].Remove(this);
                }
            }
            Console.WriteLine("{0} leaves {1}", id, room);
            SendToOthers("leaveRoom", id, "");
        }

        private void SendToOthers(params string[] frame)
        {
            List<Program> others;
            lock (rooms)
            {
                others = room != null && rooms.ContainsKey(room) ? rooms[room].Where(c => c != this).ToList() : new List<Program>();
            }
            foreach (Program other in others)
            {
                try
                {
                    lock (other.writer)
                    {
                        other.writer.Write(frame.Length);
                        foreach (string part in frame)
                        {
                            other.writer.Write(part);
                        }
                        other.writer.Flush();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
