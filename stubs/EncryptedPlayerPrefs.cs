// Stand-in for the EncryptedPlayerPrefs helper the game uses to keep scores and currency out of
// reach of hand edits. It is not that product's code: values are stored through
// UnityEngine.PlayerPrefs, AES-encrypted under a hashed key with a keyed check, and anything
// missing, edited or garbled reads back as the caller's default.
#nullable disable
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

public static class EncryptedPlayerPrefs
{
	// Fixed secret of this stand-in; the AES key and the check key are both derived from it.
	private static readonly byte[] Secret = SHA256.HashData(Encoding.UTF8.GetBytes("stand-in prefs secret v1"));

	/// <summary>Nothing to set up: the cipher key is fixed in this file.</summary>
	public static void Init()
	{
	}

	public static int GetInt(string key, int defaultValue)
	{
		string text = Read(key, "i");
		return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Write(key, "i", value.ToString(CultureInfo.InvariantCulture));
	}

	public static string GetString(string key, string defaultValue)
	{
		return Read(key, "s") ?? defaultValue;
	}

	public static void SetString(string key, string value)
	{
		Write(key, "s", value ?? string.Empty);
	}

	// Stored as "<base64 of IV + AES-CBC ciphertext>:<check>" under "epp_<hash of key>".
	private static void Write(string key, string type, string value)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Secret;
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv);
			byte[] blob = new byte[iv.Length + cipher.Length];
			iv.CopyTo(blob, 0);
			cipher.CopyTo(blob, iv.Length);
			UnityEngine.PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(blob) + ":" + Check(key, type, value));
		}
	}

	// Returns null when the entry is missing, cannot be decrypted or fails its check.
	private static string Read(string key, string type)
	{
		string storedKey = StoredKey(key);
		if (!UnityEngine.PlayerPrefs.HasKey(storedKey))
			return null;
		string stored = UnityEngine.PlayerPrefs.GetString(storedKey, string.Empty);
		int colon = stored.LastIndexOf(':');
		if (colon < 0)
			return null;
		try
		{
			byte[] blob = Convert.FromBase64String(stored.Substring(0, colon));
			if (blob.Length < 32)
				return null;
			using (Aes aes = Aes.Create())
			{
				aes.Key = Secret;
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(blob, 16, blob.Length - 16), new ReadOnlySpan<byte>(blob, 0, 16));
				string value = Encoding.UTF8.GetString(plain);
				return stored.Substring(colon + 1) == Check(key, type, value) ? value : null;
			}
		}
		catch (FormatException)
		{
			return null;
		}
		catch (CryptographicException)
		{
			return null;
		}
	}

	private static string StoredKey(string key)
	{
		return "epp_" + Hex(HMACSHA256.HashData(Secret, Encoding.UTF8.GetBytes("key\n" + key)), 16);
	}

	private static string Check(string key, string type, string value)
	{
		return Hex(HMACSHA256.HashData(Secret, Encoding.UTF8.GetBytes("value\n" + type + "\n" + key + "\n" + value)), 8);
	}

	private static string Hex(byte[] bytes, int count)
	{
		return Convert.ToHexString(bytes, 0, count).ToLowerInvariant();
	}
}
