/*
 * Converts objects to and from XML strings with DataContractSerializer. Both directions log any
 * exception and return null or default(T) instead of throwing.
 */
using System;
using System.Text;
using System.IO;
using TWS_Logger;
using System.Xml.Serialization;

namespace ValnoVia
{
    public class CUtils
    {
        public static string XmlSerialize<T>(T data)
        {
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                    serializer.WriteObject(memoryStream, data);
                    // WriteObject leaves the stream at its end, so it is rewound before reading
                    // the text back.
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    StreamReader streamReader = new StreamReader(memoryStream);
                    return streamReader.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                return null;
            }
        }

        public static T XmlDeserialize<T>(string xml)
        {
            try
            {
                // The XML string is encoded as UTF-8 bytes for the serializer to read.
                using (MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
                {
                    System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                    return (T)serializer.ReadObject(memoryStream);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                // For reference types this is null, which receiveMessage checks to skip bad input.
                return default(T);
            }
        }
    }
}
