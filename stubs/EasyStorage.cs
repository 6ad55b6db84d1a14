// Stand-in for EasyStorage (a save-device library for XNA's Xbox storage), which no package registry
// serves. It really saves, checks and loads the named files: container/file under
// <local application data>/EasyStorage. The device is ready as soon as it is prompted for, and the
// "async" save runs at once on the calling thread.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
	public enum Language
	{
		English
	}

	public static class EasyStorageSettings
	{
		/// <summary>Nothing here is shown to the player, so nothing is localized.</summary>
		public static void SetSupportedLanguages(params Language[] languages)
		{
		}
	}

	public delegate void FileAction(Stream stream);

	public enum SaveDeviceEventResponse
	{
		Nothing,
		Force
	}

	public class SaveDeviceEventArgs : EventArgs
	{
		public SaveDeviceEventResponse Response { get; set; }
	}

	public interface ISaveDevice
	{
		bool IsReady { get; }
		bool FileExists(string containerName, string fileName);
		void Load(string containerName, string fileName, FileAction loadAction);
	}

	public interface IAsyncSaveDevice : ISaveDevice
	{
		void SaveAsync(string containerName, string fileName, FileAction saveAction);
	}

	public abstract class SaveDevice : IGameComponent, IAsyncSaveDevice
	{
		// A folder on disk is never cancelled or unplugged, so these two are never raised.
#pragma warning disable 67
		public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
		public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;
#pragma warning restore 67
		public event EventHandler DeviceSelected;

		public bool IsReady { get; private set; }

		protected abstract string RootFolder { get; }

		public void Initialize()
		{
		}

		/// <summary>Chooses the folder at once.</summary>
		public void PromptForDevice()
		{
			Directory.CreateDirectory(RootFolder);
			IsReady = true;
			DeviceSelected?.Invoke(this, EventArgs.Empty);
		}

		public bool FileExists(string containerName, string fileName)
		{
			return File.Exists(GetPath(containerName, fileName));
		}

		/// <summary>Runs loadAction on the open file before returning.</summary>
		public void Load(string containerName, string fileName, FileAction loadAction)
		{
			loadAction(File.OpenRead(GetPath(containerName, fileName)));
		}

		/// <summary>
		/// Writes at once. As with a background save, a failure is reported to the debug output and not
		/// to the caller.
		/// </summary>
		public void SaveAsync(string containerName, string fileName, FileAction saveAction)
		{
			try
			{
				var path = GetPath(containerName, fileName);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				saveAction(File.Create(path));
			}
			catch (Exception exception)
			{
				Debug.WriteLine("Save of " + fileName + " failed: " + exception);
			}
		}

		private string GetPath(string containerName, string fileName)
		{
			return Path.Combine(RootFolder, containerName, fileName);
		}
	}

	/// <summary>One save folder shared by every player of the machine's user account.</summary>
	public class SharedSaveDevice : SaveDevice
	{
		protected override string RootFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "EasyStorage"); }
		}
	}
}
