/*
 * Stores numbers in PlayerPrefs as Base64 of AES-encrypted invariant text. Ints and doubles share
 * one text format, so a key written by either setter can be read by either getter. The setters
 * change only PlayerPrefs; Save writes them to disk.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Saved values, kept in PlayerPrefs encrypted with AES; Save writes them to the device.
/// </summary>
public static class EncryptionManager
{
    /// <summary>
    /// One Aes instance serves every call; its key is a SHA-256 hash, so it is 32 bytes long.
    /// </summary>
    static readonly Aes aes = CreateAes();

    static Aes CreateAes()
    {
        var created = Aes.Create();
        created.Key = SHA256.HashData(Encoding.UTF8.GetBytes("GALLATEC.EncryptionManager"));
        return created;
    }

    static double Get(string key, double defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        // The stored string is Base64-decoded, decrypted with PKCS7 padding and parsed as
        // invariant text.
        var plain = aes.DecryptEcb(Convert.FromBase64String(PlayerPrefs.GetString(key)), PaddingMode.PKCS7);
        return double.Parse(Encoding.UTF8.GetString(plain), CultureInfo.InvariantCulture);
    }

    static void Set(string key, double value)
    {
        // The "R" format makes parsing give back exactly the same double.
        var plain = Encoding.UTF8.GetBytes(value.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.SetString(key, Convert.ToBase64String(aes.EncryptEcb(plain, PaddingMode.PKCS7)));
    }

    public static int GetInt(string key, int defaultValue)
    {
        // The cast truncates toward zero: a stored 2.9 reads as 2.
        return (int)Get(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        Set(key, value);
    }

    public static double GetDouble(string key, double defaultValue)
    {
        return Get(key, defaultValue);
    }

    public static void SetDouble(string key, double value)
    {
        Set(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
