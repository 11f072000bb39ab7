// Stands in for RawLog of Simple DNS Plus's SDNSFileLib.dll, which can't be had here.
// It reads its own layout, not a real .sdraw file: records back to back, each as a BinaryWriter
// writes: seconds since midnight (Int32), address length (Byte, 4 or 16), the address bytes,
// OpCode (Byte), RD (Boolean), QName (String), QType (UInt16), QClass (UInt16).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using DnsClient;

namespace JHSoftware.SimpleDNS.SDNSFileLib
{
    public class RawLog : IEnumerable<RawLog.Request>
    {
        string FileName;

        public RawLog(string fileName)
        {
            FileName = fileName;
        }

        public IEnumerator<Request> GetEnumerator()
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(FileName)))
            {
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    Request r = new Request();
                    r.Time = TimeSpan.FromSeconds(br.ReadInt32());
                    r.FromIP = new IPAddress(br.ReadBytes(br.ReadByte()));
                    r.OpCode = br.ReadByte();
                    r.RD = br.ReadBoolean();
                    r.QName = br.ReadString();
                    r.QTypeName = ((QueryType)br.ReadUInt16()).ToString();
                    r.QClassName = ((QueryClass)br.ReadUInt16()).ToString();
                    yield return r;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class Request
        {
            public TimeSpan Time;
            public IPAddress FromIP;
            public string QName;
            public byte OpCode;
            public bool RD;
            public string QTypeName;
            public string QClassName;
        }
    }
}
