// Stand-in for the two SMS gateways the back end calls, which can't be reached here: the ecoSms SOAP
// service (operations smsSend and smsStatus, reached through the ecoSms app setting) and the HTTP
// API that SendSmsTest calls at a fixed host (GET /sms/sendSMS.xml, reached by starting the back end
// with http_proxy=http://localhost:PORT). Each SMS gets a new id and is recorded and printed with its
// number, text and account code. Codes: W0 accepted (a number of "+" and digits), D0 delivered (an
// accepted SMS when its state is asked), E0 refused number, E1 unknown id.
// Usage: mono SmsGateway.exe [port]   (default 8090)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace SmsGateway
{
    public class Program
    {
        private static readonly Dictionary<int, string> states = new Dictionary<int, string>();

        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? int.Parse(args[0]) : 8090);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Console.WriteLine("SMS gateway on port {0}", port);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string answer;
                    lock (states)
                    {
                        answer = context.Request.Url.AbsolutePath.EndsWith("/sms/sendSMS.xml") ? SendSms(context.Request) : Soap(context.Request);
                    }
                    byte[] data = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static int Record(string number, string text, string code)
        {
            int id = states.Count + 1;
            states[id] = Regex.IsMatch(number ?? "", @"^\+\d+$") ? "W0" : "E0";
            Console.WriteLine("SMS {0} to {1} [{2}] account {3}: {4}", id, number, states[id], code, text);
            return id;
        }

        private static string SendSms(HttpListenerRequest request)
        {
            string to = request.QueryString["to"];
            string content = request.QueryString["content"];
            if (string.IsNullOrEmpty(to) || string.IsNullOrEmpty(content))
            {
                return "<response><status><status_code>400</status_code><status_msg>to and content are required</status_msg></status></response>";
            }
            int id = Record(to, content, request.QueryString["id"]);
            return "<response><status><status_code>200</status_code><status_msg>SMS " + id + " " + states[id] + "</status_msg></status></response>";
        }

        private static string Soap(HttpListenerRequest request)
        {
            XElement call = XDocument.Load(request.InputStream).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
            Func<string, IEnumerable<string>> values = name => call.Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value);
            string code = values("code").FirstOrDefault();
            IEnumerable<int> ids = call.Name.LocalName == "smsSend"
                ? values("mobile").Select(m => Record(m, values("sms").FirstOrDefault(), code)).ToList()
                : values("sms_id").Select(int.Parse).ToList();
            XElement response = new XElement("smsStatusResponse");
            foreach (int id in ids)
            {
                string state = !states.ContainsKey(id) ? "E1" : call.Name.LocalName == "smsStatus" && states[id] == "W0" ? "D0" : states[id];
                response.Add(new XElement("smsStatus", new XElement("sms_id", id), new XElement("status", new XAttribute("code", state))));
            }
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace ecoSms = "http://www.ecosms.fr";
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", new XElement(ecoSms + (call.Name.LocalName + "Response"), response))).ToString();
        }
    }
}
