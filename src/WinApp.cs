using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
#if NETFX_CORE
using Windows.Storage;
#endif

namespace WinPlugin
{
    /// <summary>
    /// WinApp module.
    /// </summary>
    public class WinApp
    {
        public static IsUnityDebugBuild WinPluginDebugMode;
		public static Action<Action, bool> ExecuteOnUIThread;
		public static Action<Action, bool> ExecuteOnAppThread;
		
        public WinApp()
        {
            Debug.WriteLine("WinPlugin Fake DLL Started");
        }
		
		public static void SetCurrentThreadCulture(string culture)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture);

        }

        public static string decodeToUtf8(string str)
		{
            return System.Text.RegularExpressions.Regex.Replace(str, @"\\u([0-9a-fA-F]{4})", match => ((char)Convert.ToInt32(match.Groups[1].Value, 16)).ToString());
		}
        public static string decodeHTML(string jsonString)
        {
            return WebUtility.HtmlDecode(jsonString);
        }

        public static int GetNetworkType()
        {
            var network = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return network == null ? 0 : (int)network.NetworkInterfaceType;
        }


        public static Stream GetFileStream(string fileName)
        {
            return File.OpenRead(fileName);
        }

		public static void CreateFile(string path)
		{
            File.Create(path).Close();

        }

        public static void DeleteFile(string path)
		{
            File.Delete(path);

		}
        public static void CopyFileWithOverwrite(string from, string to)
        {
            File.Copy(from, to, true);

        }

        public int MemoryUsageLimit()
        {
            return (int)(new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory / 1048576);
        }

        public static long GetFileSize(string path)
        {
            return new FileInfo(path).Length;
        }

        public static bool isFileExist(string path)
        {
            return File.Exists(path);
        }
        public class Filestream_metro
        {
            public enum FileAccess {
                Read = 1,
                Write = 2,
                ReadWrite = 3,
            }
            public enum FileMode {
                CreateNew = 1,
                Create = 2,
                Open = 3,
                OpenOrCreate = 4,
                Truncate = 5,
                Append = 6,
            }
			public static System.IO.Stream getStream(string path, FileMode mode, FileAccess access)
			{
                return new FileStream(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access);
			}
        }

        public class MetroBinaryReader
        {
            BinaryReader reader;
            public MetroBinaryReader(string path)
            {
                reader = new BinaryReader(File.OpenRead(path));
                
            }
            public int getBaseStreamLenght()
            {
                return (int)reader.BaseStream.Length;
            }

            public int ReadInt32()
            {
                return reader.ReadInt32();
            }

            public long ReadInt64()
            {
                return reader.ReadInt64();
            }

            public bool ReadBoolean()
            {
                return reader.ReadBoolean();
            }

            public float ReadSingle()
            {
                return reader.ReadSingle();
            }

            public byte ReadByte()
            {
                return reader.ReadByte();
            }

            public sbyte ReadSByte()
            {
                return reader.ReadSByte();
            }

            public byte[] ReadBytes(int count)
            {
                return reader.ReadBytes(count);
            }
            public TimeSpan ReadTimeSpan()
            {
                return new TimeSpan(reader.ReadInt64());
            }

            public DateTime ReadDateTime()
            {
                return DateTime.FromBinary(reader.ReadInt64());
            }
            
            public void Close()
            {
                reader.Close();

            }
        }

        public class MetroBinaryWriter
        {
            public static Action onDiskIsFullException;
            BinaryWriter writer;
            public MetroBinaryWriter(string path)
            {
                writer = new BinaryWriter(File.Create(path));

            }

            public void WriteInt32(int value)
            {
                write(() => writer.Write(value));

            }

            public void WriteInt64(long value)
            {
                write(() => writer.Write(value));

            }

            public void WriteBoolean(bool value)
            {
                write(() => writer.Write(value));

            }

            public void WriteSingle(float value)
            {
                write(() => writer.Write(value));

            }

            public void WriteByte(byte value)
            {
                write(() => writer.Write(value));

            }

            public void WriteSByte(sbyte value)
            {
                write(() => writer.Write(value));

            }

            public void WriteBytes(byte[] value)
            {
                write(() => writer.Write(value));

            }

            public void WriteDateTime(DateTime value)
            {
                write(() => writer.Write(value.ToBinary()));

            }

            public void WriteTimeSpan(TimeSpan value)
            {
                write(() => writer.Write(value.Ticks));

            }

            public void Close()
            {
                write(writer.Close);

            }

            // A full disk goes to onDiskIsFullException when it is set.
            void write(Action action)
            {
                try
                {
                    action();
                }
                catch (IOException e) when (onDiskIsFullException != null && ((e.HResult & 0xFFFF) == 39 || (e.HResult & 0xFFFF) == 112))
                {
                    onDiskIsFullException();
                }
            }
        }
		
		public delegate bool IsUnityDebugBuild ();
    }
}
