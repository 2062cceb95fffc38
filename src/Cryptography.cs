/*
 * Encrypts and decrypts byte arrays with Rijndael in CBC mode with PKCS7 padding. Each call
 * derives the same key from the password and salt through GetKeyBytes and builds the same cipher
 * through GetSymmetricKey. The IV comes from VIKey. Output from Encrypt therefore round-trips
 * through Decrypt only while the password, salt, IV and KeyLength stay unchanged.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Serialization;

public static class Cryptography
{
    private const string SaltKey = "SALT_PLACEHOLDER";
    private const string VIKey = "VI_PLACEHOLDER16";
    /// <summary>
    /// Key size in bits: GetKeyBytes takes KeyLength/8 bytes, so 128 gives a 16-byte key. Only 128,
    /// 192 or 256 are valid Rijndael key sizes.
    /// </summary>
    public static int KeyLength = 128;

    private static readonly EncryptedString password = new EncryptedString("PASSWORD_PLACEHOLDER");

    public static byte[] Encrypt(byte[] value)
    {
        byte[] keyBytes = GetKeyBytes();

        RijndaelManaged symmetricKey = GetSymmetricKey();

        // The IV is the UTF-8 bytes of VIKey. It must be exactly 16 bytes to match Rijndael's
        // default 128-bit block.
        ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.UTF8.GetBytes(VIKey));
        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(value, 0, value.Length);
                // Writes the final padded block before the bytes are taken. PKCS7 rounds up to the
                // next multiple of 16, so 20 input bytes give 32, and 16 give 32.
                cryptoStream.FlushFinalBlock();
                return memoryStream.ToArray();
            }
        }
    }

    public static byte[] Decrypt(byte[] cipherTextBytes)
    {
        byte[] keyBytes = GetKeyBytes();

        RijndaelManaged symmetricKey = GetSymmetricKey();

        ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.UTF8.GetBytes(VIKey));
        using (var memoryStream = new MemoryStream(cipherTextBytes))
        {
            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
                // The buffer is as long as the ciphertext, longer than the plaintext. A single Read
                // may return fewer bytes, so it reads until the end and keeps only the bytes read.
                var plainTextBytes = new byte[cipherTextBytes.Length];
                int read = 0, n;
                while ((n = cryptoStream.Read(plainTextBytes, read, plainTextBytes.Length - read)) > 0)
                {
                    read += n;
                }
                System.Array.Resize(ref plainTextBytes, read);
                return plainTextBytes;
            }
        }
    }

    private static byte[] GetKeyBytes()
    {
        // Uses PBKDF2 with the library's default iteration count, so the same password and salt
        // always yield the same key. The salt must be at least 8 bytes, or the constructor throws.
        var bytes = new Rfc2898DeriveBytes(password.Value, Encoding.UTF8.GetBytes(SaltKey));
        return bytes.GetBytes(KeyLength/8);
    }

    private static RijndaelManaged GetSymmetricKey()
    {
        return new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
    }
}
