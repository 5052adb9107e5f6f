/*
 * Keeps one settings object per type and stores each as a BinaryFormatter file in a
 * TELREBEX.Client folder under the user's application data. Get loads or creates the instance on
 * first use and records it as handed out; callers change that object and then call Save. dic is
 * public so a caller can replace the instance before saving, as
 * ElectronicBalanceSerialPort.SaveAndInit does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELREBEX.Client.Utils
{
    /// <summary>
    /// 本地设置: 每个类型一个缓存实例, 每个类型一个文件
    /// </summary>
    public static class SerializeUtils
    {
        public static Dictionary<Type, object> dic = new Dictionary<Type, object>();
        /// <summary>
        /// The last instance Get returned for each type, so Save can still write it after the dic
        /// entry is removed or set to null.
        /// </summary>
        private static readonly Dictionary<Type, object> handedOut = new Dictionary<Type, object>();

        private static string FileOf(Type type)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELREBEX.Client");
            // Runs on every call; CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, type.Name + ".dat");
        }

        /// <summary>
        /// 缓存中的实例; 缓存为空时从文件读取, 没有文件时新建
        /// </summary>
        public static T Get<T>() where T : new()
        {
            object value;
            // A null dic entry counts as missing and is reloaded from the file.
            if (!dic.TryGetValue(typeof(T), out value) || value == null)
            {
                string file = FileOf(typeof(T));
                if (File.Exists(file))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        value = new BinaryFormatter().Deserialize(stream);
                    }
                }
                else
                {
                    value = new T();
                }
                dic[typeof(T)] = value;
            }
            handedOut[typeof(T)] = value;
            return (T)value;
        }

        /// <summary>
        /// 保存缓存中的实例; 缓存项已被清空时, 保存 Get 最后交出的实例
        /// </summary>
        public static void Save<T>()
        {
            object value;
            if ((dic.TryGetValue(typeof(T), out value) && value != null) || handedOut.TryGetValue(typeof(T), out value))
            {
                using (FileStream stream = File.Create(FileOf(typeof(T))))
                {
                    new BinaryFormatter().Serialize(stream, value);
                }
            }
        }
    }
}
