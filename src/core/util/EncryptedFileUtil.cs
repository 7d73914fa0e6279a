using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Assets.Plugins.privevel.core.util;

namespace mastermind.core.util
{
	/// <summary>
	/// Local files kept encrypted beside their plain path, under a key made once per folder.
	/// </summary>
	public static class EncryptedFileUtil
	{
		private const string KeyFilename = ".settings_key";

		public static string EncryptedPath(string path)
		{
			return path + ".enc";
		}

		/// <summary>
		/// Reads the encrypted file, or the plain one where only that exists; empty when neither
		/// does.
		/// </summary>
		public static string ReadEncrypted(string path)
		{
			if (!File.Exists(EncryptedPath(path)))
			{
				return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
			}
			byte[] data = File.ReadAllBytes(EncryptedPath(path));
			return Encoding.UTF8.GetString(CryptoUtil.Decrypt(data, Key(path)));
		}

		public static void WriteEncrypted(string path, string contents)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(EncryptedPath(path), CryptoUtil.Encrypt(Encoding.UTF8.GetBytes(contents), Key(path)));
		}

		private static string Key(string path)
		{
			string keyPath = Path.Combine(Path.GetDirectoryName(path), KeyFilename);
			if (!File.Exists(keyPath))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(keyPath));
				File.WriteAllText(keyPath, Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
			}
			return File.ReadAllText(keyPath);
		}
	}
}
