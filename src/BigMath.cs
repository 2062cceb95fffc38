/*
 * Turns ScottGarland BigInteger and decimal values into short display strings, and does scaled
 * arithmetic between BigInteger and float. The formatters count the digits of the integer part and
 * split them into groups of three. Long numbers show the leading group plus two more digits and a
 * letter suffix from the suffixes table; short numbers print every digit in spaced groups. The
 * float helpers scale factors by 10000 so they can multiply BigInteger values using integer math.
 * BigPercentFromNumber keeps intermediate results in two static fields that every call shares.
 */
using System.Collections.Generic;
using ScottGarland;
using UnityEngine;

public static class BigMath
{
    #region Suffixes

    /// <summary>
    /// Index i is the suffix for 3·i digits beyond the leading group. With 28 entries, indices 0 to
    /// 27 are valid, which covers integer parts of up to 84 digits.
    /// </summary>
    static List<string> suffixes = new List<string>
    {
        string.Empty, "K", "M", "AA", "AB", "AC", "AD", "AE", "AF", "AG", "AH", "AI", "AJ", "AK", "AL", "AM", "AN", "AO",
        "AP", "AQ", "AR", "AS", "AT", "AU", "AW", "AX", "AY", "AZ"
    };

    /// <summary>
    /// The List indexer throws ArgumentOutOfRangeException for a negative index or one of 28 and
    /// above.
    /// </summary>
    private static string GetSuffix(int numberOfThousands)
    {
        return suffixes[numberOfThousands];
    }

    #endregion

    /// <summary>
    /// Copies characters up to the first '.', so the fraction is dropped rather than rounded:
    /// "1234.99" gives "1234". An empty string, or one starting with '.', returns null because
    /// nothing is ever appended.
    /// </summary>
    private static string RoundString(string text)
    {
        string dollars = null;

        foreach (char c in text)
        {
            if (c == '.')
            {
                break;
            }

            dollars += c;
        }

        return dollars;
    }

    public static string BigNumber(decimal number, int minNumberOfZeros = 6, string sign = "$")
    {
        // InvariantCulture makes the separator '.' on every device locale, which is the character
        // RoundString cuts at.
        string numberText = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string finalSigns = RoundString(numberText);

        string toShow = null;
        int count = 0;

        // Trace for 1234567: n = 7, k = 2, x = 1, so the suffix is "M". Since 7 > 6 the method
        // keeps "123" and places a dot after the first x digits, giving "$1.23M".
        double n = finalSigns.Length;
        double k = System.Math.Floor(n / 3);
        double x = n - 3 * k;

        // When the digit count is a multiple of three, the leading group is a full three digits
        // and takes the suffix one step lower. For 123456: n = 6, k = 2, x = 0, which becomes x =
        // 3, k = 1, "K".
        if (x == 0)
        {
            x = 3;
            k = k - 1;
        }

        string suff = GetSuffix((int)k);

        if (n > minNumberOfZeros)
        {
            // Needs x + 2 digits. Any number with at least four digits has them, so a
            // minNumberOfZeros below 3 can make Substring throw for short numbers.
            string shownPart = finalSigns.Substring(0, (int)x + 2);

            foreach (char s in shownPart)
            {
                count++;
                toShow += s;

                if (count == x)
                {
                    toShow += ".";
                }
            }

            return sign + toShow + suff;
        }

        int toCount = (int)x;

        // Below the threshold every digit is printed: first the x-digit leading group, then groups
        // of three. Each group is followed by a space, the last one included, so 12345 gives "$12
        // 345 ".
        foreach (char s in finalSigns)
        {
            count++;
            toShow += s;

            if (count == toCount)
            {
                toShow += " ";
                toCount = 3;
                count = 0;
            }
        }

        return sign + toShow;
    }

    /// <summary>
    /// Uses the same suffix rule as BigNumber but with integer math: r = n / 3 and k = n % 3, with
    /// the suffix one step lower when n divides by three. For 1234567, r = 2 and k = 1, giving
    /// "$1.23M". Short numbers are grouped without a trailing space, so 12345 gives "$12 345".
    /// </summary>
    public static string BigNumber2(BigInteger number, int minNumberOfZeros = 6, string sign = "$")
    {
        string suff = null;
        string numberText = number.ToString();
        string shownPart;
        string hidePart;
        string hidePart2;

        int n = numberText.Length;
        int r = n / 3;
        int k = n - 3 * r;

        if (n % 3 == 0)
        {
            suff = GetSuffix(r - 1);
        }
        else
        {
            suff = GetSuffix(r);
        }

        if (k == 0)
        {
            k = 3;
        }

        if (numberText.Length > minNumberOfZeros)
        {
            shownPart = numberText.Substring(0, k);
            hidePart = numberText.Substring(k, 2);

            return sign + shownPart + "." + hidePart + suff;
        }

        // Reached only when minNumberOfZeros is above 6. It splits off one group of three after
        // the leading digits and leaves everything after that in a single final group.
        if (n > 6)
        {
            shownPart = numberText.Substring(0, k);
            hidePart = numberText.Substring(k, 3);
            hidePart2 = numberText.Substring(k + 3);

            return sign + shownPart + " " + hidePart + " " + hidePart2;
        }

        shownPart = numberText.Substring(0, k);
        hidePart = numberText.Substring(k);

        return sign + shownPart + " " + hidePart;
    }

    /// <summary>
    /// Same steps as the decimal overload, applied to the BigInteger's digit string.
    /// </summary>
    public static string BigNumber(BigInteger number, int minNumberOfZeros = 6, string sign = "$")
    {
        string numberText = number.ToString();
        string finalSigns = RoundString(numberText);

        string toShow = null;
        int count = 0;

        double n = finalSigns.Length;
        double k = System.Math.Floor(n / 3);
        double x = n - 3 * k;

        if (x == 0)
        {
            x = 3;
            k = k - 1;
        }

        string suff = GetSuffix((int)k);

        if (n > minNumberOfZeros)
        {
            string shownPart = finalSigns.Substring(0, (int)x + 2);

            foreach (char s in shownPart)
            {
                count++;
                toShow += s;

                if (count == x)
                {
                    toShow += ".";
                }
            }

            return sign + toShow + suff;
        }

        int toCount = (int)x;

        foreach (char s in finalSigns)
        {
            count++;
            toShow += s;

            if (count == toCount)
            {
                toShow += " ";
                toCount = 3;
                count = 0;
            }
        }

        return sign + toShow;
    }

    /// <summary>
    /// Returns main / divide as a fraction from 0 to 1, capped at 1 when main exceeds divide. The
    /// BigInteger division truncates the percent, so 2 of 3 gives 66 and then 0.66. The string
    /// round trip moves the value from BigInteger into float.
    /// </summary>
    public static float BigFloatPercent(BigInteger main, BigInteger divide)
    {
        float number = 0;

        if (main > divide)
        {
            number = 1f;
        }
        else
        {
            string percentText = (main * 100 / divide).ToString();
            float percent = float.Parse(percentText);
            number = percent / 100;
        }

        return number;
    }

    /// <summary>
    /// Computes 1 / timeMultiplier, truncated toward zero: 0.25 gives 4 and 0.3 gives 3.
    /// BigTimeMultiplyToInt does the same with a long intermediate, so results above int's range
    /// survive the cast.
    /// </summary>
    public static BigInteger BigTimeMultiplyToBigInteger(float timeMultiplier)
    {
        int floattoint =
            (int)(10000 /
                  (timeMultiplier * 10000));
        return new BigInteger(floattoint);
    }

    public static BigInteger BigTimeMultiplyToInt(float timeMultiplier)
    {
        long floattoint =
            (long)(10000 / (timeMultiplier * 10000));
        return new BigInteger(floattoint);
    }

    public static BigInteger BigFloatDivide(BigInteger number, float divide)
    {
        // Divides by a float through a four-decimal reciprocal. A divide of 2 gives multint 5000,
        // so the result is number * 5000 / 10000. A divide of 3 gives 3333, so the result lands
        // slightly under number / 3, and the final division truncates.
        float multiply = 10000 / (divide * 10000);
        int multint = (int)Mathf.Round(multiply * 10000);
        return new BigInteger((number * multint / 10000).ToString());
    }

    /// <summary>
    /// Multiplies number by percent, which acts as a factor rather than a percentage: 200 with 1.5
    /// gives 300.
    /// </summary>
    public static BigInteger BigPercentFromNumber(BigInteger number, float percent)
    {
        BigInteger t;
        float temp = 0;

        // Small values go through double with rounding. Larger values or percents use truncated
        // four-decimal fixed point, so 1.5 becomes 15000/10000.
        if (number < MAX_NUMBER_FOR_ROUNDING && percent <= MAX_PERCENT_FOR_ROUNDING)
        {
            // A double holds every integer below 10^9 exactly, so the parse loses nothing.
            // Math.Round uses banker's rounding by default, so 7 with 1.5 gives 10.5, which rounds
            // to 10.
            double resultFloatNumber = double.Parse(number.ToString());
            double resultOfPercent = resultFloatNumber * percent;
            numberForBigInteger = System.Math.Round(resultOfPercent).ToString();
            t = new BigInteger(numberForBigInteger);
        }
        else
        {
            if (percent == 1f)
            {
                t = number;
            }
            else if (percent > 1)
            {
                temp = percent * 10000;
                percent_ = (long)temp;
                t = new BigInteger((number * percent_ / 10000).ToString());
            }
            else
            {
                // For percent 0.25 and number 2000000000, percent_ is 2500 and the result is
                // 500000000. The cast to long drops anything past the fourth decimal.
                temp = percent * 10000;
                percent_ = (long)temp;
                t = new BigInteger((number * percent_ / 10000).ToString());
            }
        }

        return t;
    }

    const long MAX_NUMBER_FOR_ROUNDING = 1000000000;
    const float MAX_PERCENT_FOR_ROUNDING = 100;
    /// <summary>
    /// Scratch fields written by BigPercentFromNumber. They hold only the values from the most
    /// recent call.
    /// </summary>
    static long percent_;
    static string numberForBigInteger;

    /// <summary>
    /// Cuts the number's text at the first '.', as RoundString does, and parses the rest back.
    /// BigFloorString does the same on a given string, so "12.9" gives 12 and "-1.5" gives -1.
    /// </summary>
    public static BigInteger BigFloor(BigInteger number)
    {
        string s = number.ToString();
        string t = null;

        foreach (char c in s)
        {
            if (c == '.')
            {
                break;
            }

            t += c;
        }

        return new BigInteger(t);
    }

    public static BigInteger BigFloorString(string number)
    {
        string t = null;

        foreach (char c in number)
        {
            if (c == '.')
            {
                break;
            }

            t += c;
        }

        return new BigInteger(t);
    }
}
