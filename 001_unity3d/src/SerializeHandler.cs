/*
 * Saves and loads objects with BinaryFormatter under a SerializeFolder directory in
 * Application.persistentDataPath, and deletes files or subfolders there. One lazily created
 * instance is shared through Instance. Serialize can write into a named subfolder and creates it
 * if needed. Deserialize takes no folder argument and reads the given name relative to the root
 * folder. The delete methods build their paths the same way and report the outcome as a bool.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


/// <summary>
/// 序列化处理类----提供方法
/// </summary>
public class SerializeHandler
{
	#region[单例SerializeHandler]

	private static SerializeHandler instance;

	/// <summary>
	/// 构造方法
	/// </summary>
	private SerializeHandler()
	{
	}
    
	private static readonly object lockObj = new object();

	/// <summary>
	/// 单例模式
	/// </summary>
	public static SerializeHandler Instance
	{
		// Double-checked locking: the outer test skips the lock once the instance exists, and the
		// inner test keeps two threads from both constructing it.
		get
		{
			if (instance == null)
			{
				lock (lockObj)
				{
					if (instance == null)
					{
						instance = new SerializeHandler();
					}
				}
			}
			return instance;
		}
	}

	#endregion

	#region 公共属性

	/// <summary>
	/// Instance field, so Application.persistentDataPath is read when the singleton is first
	/// constructed.
	/// </summary>
	private readonly string serializePath = Application.persistentDataPath + "/SerializeFolder";

	#endregion

	#region 公共方法

	/// <summary>
	///     反序列化
	/// </summary>
	/// <typeparam name="T">具体数据类型</typeparam>
	/// <param name="fileName">数据名称</param>
	/// <returns>泛型实例</returns>
	public T Deserialize<T>(string fileName)
	{
		// A null or empty name returns default(T) without touching the disk.
		T serialData = default(T);
		if (!string.IsNullOrEmpty(fileName))
		{
			// Trim strips surrounding spaces, so " save.dat " and "save.dat" address the same
			// file.
			fileName = fileName.Trim();
			try
			{
				var serializer = new BinaryFormatter();
				using (System.IO.Stream streamDeSerializer = new FileStream(serializePath + "/" + fileName, FileMode.Open,
					FileAccess.Read, FileShare.Read))
				{
					serialData = (T)serializer.Deserialize(streamDeSerializer);
				}
			}
			catch (Exception)
			{
				// Any failure, such as a missing file, unreadable data or a cast to the wrong T,
				// yields default(T), which looks the same as a stored default value.
				return default(T);
			}
		}
		return serialData;
	}

	/// <summary>
	///     序列化
	/// </summary>
	/// <typeparam name="T">具体数据类型</typeparam>
	/// <param name="objectToSerialize">需要序列化的实例</param>
	/// <param name="fileName">数据名称</param>
	/// <param name="folder">序列化的文件根目录</param>
	/// <returns>是否序列化成功</returns>
	public bool Serialize<T>(T objectToSerialize, string fileName, string folder = "")
	{
		if (objectToSerialize != null && !string.IsNullOrEmpty(fileName))
		{
			fileName = fileName.Trim();
			// A null folder throws here; the parameter defaults to an empty string.
			folder = folder.Trim();
			var serializeDirectory = serializePath;
			// 根据传入的文件夹目录修改存放目录
			if (!string.IsNullOrEmpty(folder))
			{
				serializeDirectory = serializeDirectory + "/" + folder;
			}

			// 验证需要序列化的目录是否存在
			if (!Directory.Exists(serializeDirectory))
			{
				// Also creates missing parent directories. This runs outside the try, so a failure
				// here reaches the caller.
				Directory.CreateDirectory(serializeDirectory);
			}

			try
			{
				var serializer = new BinaryFormatter();
				// FileMode.Create overwrites an existing file, and FileShare.None blocks other
				// access while writing.
				System.IO.Stream streamSerializer = new FileStream(serializeDirectory + "/" + fileName,
					FileMode.Create, FileAccess.Write, FileShare.None);

				serializer.Serialize(streamSerializer, objectToSerialize);
				streamSerializer.Close();
			}
			catch (Exception e)
			{
				string tt = e.Message;
				Debug.Log(e.Message);
				// Errors are logged and reported as false.
				return false;
			}
			return true;

		}
		return false;
	}

	/// <summary>
	///     删除文件夹
	/// </summary>
	/// <param name="folderName">要删除的文件夹名</param>
	/// <returns>是否删除成功 true-删除成功，false-删除失败</returns>
	public bool DeleteFolder(string folderName)
	{
		if (!string.IsNullOrEmpty(folderName))
		{
			folderName = folderName.Trim();
		}
		// A null or empty folderName gives serializePath plus "/", which is the SerializeFolder
		// root itself, so the whole store is deleted recursively.
		var deleteFolder = serializePath + "/" + folderName;
		if (!Directory.Exists(deleteFolder))
		{
			return false;
		}
		try
		{
			var directoryInfo = new DirectoryInfo(deleteFolder);
			// true deletes all contents recursively.
			directoryInfo.Delete(true);
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	///     删除文件
	/// </summary>
	/// <param name="fileName">文件名称</param>
	/// <param name="folderName">文件夹名称</param>
	/// <returns>是否删除成功 true-删除成功，false-删除失败</returns>
	public bool DeleteFile(string fileName, string folderName = "")
	{
		// Name parts are appended only when non-empty: DeleteFile("a.dat", "saves") targets
		// SerializeFolder/saves/a.dat. With an empty fileName the path is a directory, so
		// File.Exists fails and false is returned.
		var deleteFolder = serializePath;
		if (!string.IsNullOrEmpty(folderName))
		{
			folderName = folderName.Trim();
			deleteFolder = deleteFolder + "/" + folderName;
		}
		if (!string.IsNullOrEmpty(fileName))
		{
			fileName = fileName.Trim();
			deleteFolder = deleteFolder + "/" + fileName;
		}
		if (!File.Exists(deleteFolder))
		{
			return false;
		}
		try
		{
			File.Delete(deleteFolder);
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	#endregion
}
