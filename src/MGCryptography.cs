using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;



/// <summary>
/// Base64 AES wrapper with one key and IV pair, decoded once. Encrypt and Decrypt must share that
/// pair or stored data cannot be read back.
/// </summary>
public class MGCryptography : MonoBehaviour
{
    static string cKey = "UExBQ0VIT0xERVJfS0VZXw==";
    static string cIV = "UExBQ0VIT0xERVJfSVZfXw==";

    static byte[] bKey;
    static byte[] bIV;

    static bool inited = false;
    static void Init()
    {
        if (inited) return;
        inited = true;

        // The decoded key must be 16, 24 or 32 bytes and the IV 16 bytes. Otherwise, setting Key
        // or IV in the helpers throws.
        bKey = System.Convert.FromBase64String(cKey);
        bIV = System.Convert.FromBase64String(cIV);
    }
    public static string Encrypt(string plainText)
    {
        Init();

        return Convert.ToBase64String(EncryptStringToBytes_Aes(plainText, bKey, bIV));
    }

    //Static method for decrypting a string
    public static string Decrypt(string cipherText, bool resetOnError = true)
    {
        Init();

        // Every failure ends in the catch and returns null: bad Base64, null or empty input, or
        // wrong padding. With resetOnError set, the stored encrypted data is also wiped through
        // ResetToEncrypt.
        try { 
            return DecryptStringFromBytes_Aes(Convert.FromBase64String(cipherText), bKey, bIV);
        }
        catch (Exception)
        {
            if (resetOnError)
            {
                MGEncryptedData.ResetToEncrypt();
            }
        }
        return null;
    }


    //Starts with encrpyption
    private static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
    {
        // An empty string is rejected as well, so Encrypt("") throws instead of returning a
        // ciphertext.
        if (plainText == null || plainText.Length <= 0)
        {
            throw new ArgumentNullException("plainText");
        }
        if (Key == null || Key.Length == 0)
        {
            throw new ArgumentNullException("Key");
        }
        if (IV == null || IV.Length == 0)
        {
            throw new ArgumentNullException("IV");
        }

        // Declare the stream used to encrypt to an in memory
        // array of bytes.
        byte[] encrypted;

        // Create an Aes object
        // with the specified key and IV.
        using (var rijAlg = Aes.Create())
        {
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Create an encryptor to perform the stream transform.
            var encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);


            // Create the streams used for encryption.
            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Writer wraps encryption stream 
                        swEncrypt.Write(plainText);
                    }
                    // Runs after the writer is disposed, which flushes the final padded block into
                    // msEncrypt. ToArray still works on the closed MemoryStream. Reading it inside
                    // the writer's using would lose that last block.
                    encrypted = msEncrypt.ToArray();
                }

            }
        }

        return encrypted;
    }

    //Ends with decryption
    private static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
    {

        if (cipherText == null || cipherText.Length == 0)
        {
            throw new ArgumentNullException("cipherText");
        }
        if (Key == null || Key.Length == 0)
        {
            throw new ArgumentNullException("Key");
        }
        if (IV == null || IV.Length == 0)
        {
            throw new ArgumentNullException("IV");
        }


        string plaintext = null;

        using (var rijAlg = Aes.Create())
        {
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Create a decrytor to perform the stream transform.
            var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for decryption.
            using (var msDecrypt = new MemoryStream(cipherText))
            {
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    //read decrypted bytes from the decrypting stream
                    //and place in a string.
                    using (var srDecrypt = new StreamReader(csDecrypt))
                    {
                        // StreamReader defaults to UTF-8, which matches the StreamWriter in the
                        // encrypt path. A wrong key or corrupted bytes usually fails the padding
                        // check and throws here.
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
        }

        return plaintext;
    }
}
