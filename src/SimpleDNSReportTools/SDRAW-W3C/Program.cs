/*
 * Converts a DNS raw log into a W3C extended log text file from the command line. Main first has
 * GetParams check the three arguments and set the shared LogDate, then writes four header lines
 * and one space-separated line per request read from RawLog. Each request holds only a time
 * offset, so every row's timestamp depends on LogDate being set first.
 */
using System;
using System.Text;
using System.IO;
using JHSoftware.SimpleDNS.SDNSFileLib;
using System.Reflection;


namespace sdraw_w3c
{
    class Program
    {
        /// <summary>
        /// Set by GetParams from the first argument and stays MinValue until then.
        /// </summary>
        static DateTime LogDate = DateTime.MinValue;

        static void Main(string[] args)
        {
            if (!GetParams(args))
            {
                WriteHelp();
                // GetParams has already printed the specific error; exit code 1 lets calling
                // scripts detect failure.
                Environment.ExitCode = 1;
                return;
            }

            RawLog rl = new RawLog(args[1]);
            // Append is false, so an existing output file is overwritten.
            StreamWriter sw = new StreamWriter(args[2], false, Encoding.ASCII);

            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            sw.WriteLine("#Software: " + assemblyName.Name + " " + assemblyName.Version.ToString());
            sw.WriteLine("#Version: 1.0");
            sw.WriteLine("#Date: " + LogDate.ToString("yyyy-MM-dd") + " 00:00:00");
            sw.WriteLine("#Fields: date time c-ip cs-host x-qtype x-qclass x-rd x-opcode");

            foreach (RawLog.Request r in rl)
            {
                // Adding the request's offset to the log date fills both the date and time fields;
                // 12:30:05 on 2024-03-05 prints "2024-03-05 12:30:05".
                sw.Write(LogDate.Add(r.Time).ToString("yyyy-MM-dd HH:mm:ss"));
                sw.Write(" ");
                sw.Write(r.FromIP.ToString());
                sw.Write(" ");
                sw.Write(r.QName.ToString());
                sw.Write(" ");
                sw.Write(r.QTypeName);
                sw.Write(" ");
                sw.Write(r.QClassName);
                sw.Write(" ");
                sw.Write(r.RD ? "1" : "0");
                sw.Write(" ");
                sw.Write(r.OpCode.ToString());
                sw.WriteLine();
            }

            sw.Close();
        }

        static bool GetParams(string[] args)
        {
            if (args.Length != 3)
            {
                System.Console.WriteLine("*** Wrong number of arguments (<>3)");
                return false;
            }

            string d = args[0];
            // Only length and dash positions are checked here; digits and ranges are left to the
            // parse below.
            if ((d.Length != 10) || (d[4] != '-') || (d[7] != '-'))
            {
                System.Console.WriteLine("*** Invalid log date argument (YYYY-MM-DD)");
                return false;
            }
            try
            {
                // For "2024-03-05" this builds year 2024, month 3, day 5; a non-numeric part or an
                // impossible date such as 2023-02-30 throws and lands in the catch.
                LogDate = new DateTime(Int32.Parse(d.Substring(0, 4)), Int32.Parse(d.Substring(5, 2)), Int32.Parse(d.Substring(8)));
            }
            catch
            {
                System.Console.WriteLine("*** Invalid log date argument (YYYY-MM-DD)");
                return false;
            }

            return true;
        }

        static void WriteHelp()
        {
            Console.WriteLine();
            Console.WriteLine("Converts a Simple DNS Plus raw log file (.sdraw) into a W3C Extended Log File format file");
            Console.WriteLine();
            Console.WriteLine("SDRAW-W3C <log-date> <raw-log-file> <w3c-log-file>");
            Console.WriteLine("  <log-date>      Date that the raw log file was recorded (YYYY-MM-DD format)");
            Console.WriteLine("  <raw-log-file>  Path/file name for the .sdraw file to convert (input)");
            Console.WriteLine("  <w3c-log-file>  Path/file name for the W3C log file (output)");
        }
    }
}
