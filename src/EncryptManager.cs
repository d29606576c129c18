/*
 * Encodes strings with a repeating-key XOR wrapped in Base64. encode XORs each character with KEY,
 * trims the result and Base64-encodes its UTF-8 bytes; decode reverses these steps. XOR with the
 * same key undoes itself, so one routine serves both directions.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Random = System.Random;

public class EncryptManager
{
    private static EncryptManager instance;

    public const string KEY = "YOUR_ENCRYPTION_KEY";

    public static string decode(string text)
    {
        byte[] bytes = Convert.FromBase64String(text);
        return xorMessage(Encoding.UTF8.GetString(bytes)).Trim();
    }

    public static string encode(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(xorMessage(text).Trim()));
    }

    private static string xorMessage(string message)
    {
        try
        {
            // Null input, or any exception inside the loop, yields null.
            if (message == null)
            {
                return null;
            }

            char[] key = KEY.ToCharArray();
            char[] msgArray = message.ToCharArray();
            int msgLength = msgArray.Length;
            int keyLength = key.Length;
            char[] newMsg = new char[msgLength];
            for (int i = 0; i < msgLength; i++)
            {
                // The key repeats cyclically: with a 3-character key, message character 4 is XORed
                // with key character 1.
                newMsg[i] = (char)(msgArray[i] ^ key[i % keyLength]);
            }

            msgArray = null;
            key = null;
            return new string(newMsg);
        }
        catch (Exception e)
        {
            return null;
        }
    }
}
