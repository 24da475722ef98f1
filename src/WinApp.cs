using System;
using System.Diagnostics;
using System.IO;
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

        }

        public static string decodeToUtf8(string str)
		{
            return "";
		}
        public static string decodeHTML(string jsonString)
        {
            return "";
        }

        public static int GetNetworkType()
        {
            return 0;
        }


        public static Stream GetFileStream(string fileName)
        {
            return null;
        }

		public static void CreateFile(string path)
		{

        }

        public static void DeleteFile(string path)
		{

		}
        public static void CopyFileWithOverwrite(string from, string to)
        {

        }

        public int MemoryUsageLimit()
        {
            return 0;
        }

        public static long GetFileSize(string path)
        {
            return 0;
        }

        public static bool isFileExist(string path)
        {
            return true;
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
                return null;
			}
        }

        public class MetroBinaryReader
        {
            public MetroBinaryReader(string path)
            {
                
            }
            public int getBaseStreamLenght()
            {
                return 0;
            }

            public int ReadInt32()
            {
                return 0;
            }

            public long ReadInt64()
            {
                return 0;
            }

            public bool ReadBoolean()
            {
                return false;
            }

            public float ReadSingle()
            {
                return 0;
            }

            public byte ReadByte()
            {
                return 0;
            }

            public sbyte ReadSByte()
            {
                return 0;
            }

            public byte[] ReadBytes(int count)
            {
                return new byte[0];
            }
            public TimeSpan ReadTimeSpan()
            {
                return TimeSpan.Zero;
            }

            public DateTime ReadDateTime()
            {
                return DateTime.Now;
            }
            
            public void Close()
            {

            }
        }

        public class MetroBinaryWriter
        {
            public static Action onDiskIsFullException;
            public MetroBinaryWriter(string path)
            {

            }

            public void WriteInt32(int value)
            {

            }

            public void WriteInt64(int value)
            {

            }

            public void WriteBoolean(bool value)
            {

            }

            public void WriteSingle(float value)
            {

            }

            public void WriteByte(byte value)
            {

            }

            public void WriteSByte(sbyte value)
            {

            }

            public void WriteBytes(byte[] value)
            {

            }

            public void WriteDateTime(DateTime value)
            {

            }

            public void WriteTimeSpan(TimeSpan value)
            {

            }

            public void Close()
            {

            }
        }
		
		public delegate bool IsUnityDebugBuild ();
    }
}
