/*
 * Encrypts strings into AES-128 CBC bytes with PKCS7 padding and decrypts them back, using one
 * shared AesManaged instance that is set up on the first Encrypt or Decrypt call. The key is
 * derived with PBKDF2 from the static password and salt, and the IV is fixed, so equal plaintexts
 * always give equal ciphertexts.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class MGCryptoMessage
{
    static byte[] salt = new byte[17];
    static string pw = "PASSWORD_PLACEHOLDER";
    static byte[] iv = { 0x26, 0x28, 0xb5, 0x15, 0x82, 0xe0, 0x5e, 0x0a, 0x74, 0x51, 0x85, 0xdc, 0xe2, 0xf9, 0x26, 0xc1 };

    static AesManaged aesCipher;
    /// <summary>
    /// Asks PBKDF2 (1024 iterations) for 16 bytes; with fixed inputs every call returns the same
    /// key.
    /// </summary>
    static byte[] CreateKey()
    {
        int iterations = 1024;
        var keyGenerator = new Rfc2898DeriveBytes(pw, salt, iterations);
        return (keyGenerator.GetBytes(128 / 8)); // 16 bytes in length
    }

    static bool inited = false;
    static void Init()
    {
        // The flag is set before setup, so only the first call builds the cipher.
        if (inited) return;
        inited = true;

        aesCipher = new AesManaged();
        aesCipher.KeySize = 128;
        aesCipher.BlockSize = 128;
        aesCipher.Mode = CipherMode.CBC;
        aesCipher.Padding = PaddingMode.PKCS7;

        aesCipher.Key = CreateKey();
        aesCipher.IV = iv;
    }
    public static byte[] Encrypt(string plainText)
    {
        Init();

        byte[] bytes = Encoding.UTF8.GetBytes(plainText);

        // Each call makes a new encryptor; padding always adds bytes, e.g. 5 UTF-8 bytes give 16
        // and 16 bytes give 32.
        return aesCipher.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
    }

    public static string Decrypt(byte[] cipherText)//Data that is encrypted without the IV
    {
        Init();
        // The IV is set again before each decryptor is created, so the decryptor always uses the
        // fixed IV.
        aesCipher.IV = iv;
        byte[] decryptedText = aesCipher.CreateDecryptor().TransformFinalBlock(cipherText, 0, cipherText.Length);
        return Encoding.UTF8.GetString(decryptedText);
    }
}
