/*
 * Writes an object to a file with BinaryFormatter, replacing any existing file, and reads one back
 * as type T. Neither method throws to the caller.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

namespace Tools
{
    public class SerializHelp
    {
        public static void SerializeFile<T>(T classObj, string filePath) where T : class
        {
            try
            {
                //创建或打开文件，FileMode属性为Create表示重新创建此文件
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                {
                    //创建对象二进制格式化器，用它来序列化对象
                    BinaryFormatter bf = new BinaryFormatter();

                    //序列化对象，并将其当成二进制格式写入文件流
                    bf.Serialize(fs, classObj);

                    fs.Close();

                    fs.Dispose();
                }
            }
            catch (Exception e)
            {
                // Failures such as a bad path or a type not marked Serializable are only logged,
                // so the caller gets no signal that the write failed.
                Debug.LogException(e);
            }
        }

        public static T DeserializeFileToObj<T>(string filePath) where T : class
        {
            try
            {
                using (FileStream fs = File.OpenRead(filePath))
                {
                    BinaryFormatter bf = new BinaryFormatter();

                    return bf.Deserialize(fs) as T;
                }
            }
            catch (Exception)
            {
                // A missing file, unreadable data or a result of another type all yield null.
                return null;
            }

        }
    }
}
