/*
 * Encrypts by adding 17 to every character code and decrypts by subtracting 17. For example, "A"
 * (65) becomes "R" (82). Zero holds the encrypted form of "0".
 */
using System.Linq;
using UnityEngine.Serialization;

public static class CaesarCipher
{
    private const int ShiftValue = 17;

    public static string Encrypt(string inputString)
    {
        return Shift(inputString, ShiftValue);
    }

    public static string Decrypt(string inputString)
    {
        return Shift(inputString, -ShiftValue);
    }

    private static string Shift(string inputString, int shiftBy)
    {
        return inputString.Aggregate(string.Empty, (current, c) => current + (char)(c + shiftBy));
    }

    public static string Zero = Encrypt("0");
}
