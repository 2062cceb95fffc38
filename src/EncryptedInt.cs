/*
 * Wrappers that keep a number or string only in a serializable encrypted text field, passing it
 * through CaesarCipher on every write and read. Each Value read decrypts and parses afresh and
 * each write replaces the stored text, so no plain value is cached in the object. The double and
 * decimal wrappers write and parse with the invariant culture, so a stored 1.5 reads back the same
 * under any locale. BigInteger goes through its own ToString and string constructor.
 */
using System.Globalization;
using ScottGarland;

    [System.Serializable]
    public class EncryptedDouble
    {
        /// <summary>
        /// The only state, so a serializer saves this text and never the plain number.
        /// </summary>
        public string EncryptedValue;
        
        public EncryptedDouble(double value) 
        {
            EncryptedValue = CaesarCipher.Encrypt(value.ToString(CultureInfo.InvariantCulture));
        }

        public EncryptedDouble()
        {
            // A default instance starts from CaesarCipher.Zero instead of encrypting a value.
            EncryptedValue = CaesarCipher.Zero;
        }
        
        public double Value
        {
            get
            {
                return Decrypt(EncryptedValue);
            }
            set
            {
                EncryptedValue = Encrypt(value);
            }
        }

        private string Encrypt(double value)
        {
            return CaesarCipher.Encrypt(value.ToString(CultureInfo.InvariantCulture));
        }

        private double Decrypt(string encryptedValue)
        {
            // double.Parse throws a FormatException when the decrypted text is not a number.
            return double.Parse(CaesarCipher.Decrypt(encryptedValue), CultureInfo.InvariantCulture);
        }
    }
    
    [System.Serializable]
    public class EncryptedDecimal
    {
        public string EncryptedValue;
        
        public EncryptedDecimal(decimal value) 
        {
            EncryptedValue = CaesarCipher.Encrypt(value.ToString(CultureInfo.InvariantCulture));
        }

        public EncryptedDecimal()
        {
            EncryptedValue = CaesarCipher.Zero;
        }
        
        public decimal Value
        {
            get
            {
                return Decrypt(EncryptedValue);
            }
            set
            {
                EncryptedValue = Encrypt(value);
            }
        }

        private string Encrypt(decimal value)
        {
            return CaesarCipher.Encrypt(value.ToString(CultureInfo.InvariantCulture));
        }

        private decimal Decrypt(string encryptedValue)
        {
            return decimal.Parse(CaesarCipher.Decrypt(encryptedValue), CultureInfo.InvariantCulture);
        }
    }
    
    [System.Serializable]
    public class EncryptedBigInteger
    {
        public string EncryptedValue;
        
        public EncryptedBigInteger(BigInteger value) 
        {
            EncryptedValue = CaesarCipher.Encrypt(value.ToString());
        }

        public EncryptedBigInteger()
        {
            EncryptedValue = CaesarCipher.Zero;
        }
        
        public BigInteger Value
        {
            get
            {
                return Decrypt(EncryptedValue);
            }
            set
            {
                EncryptedValue = Encrypt(value);
            }
        }

        private string Encrypt(BigInteger value)
        {
            return CaesarCipher.Encrypt(value.ToString());
        }

        private BigInteger Decrypt(string encryptedValue)
        {
            // Rebuilds the value from the text that Encrypt produced.
            return new BigInteger(CaesarCipher.Decrypt(encryptedValue));
        }
    }
    
    [System.Serializable]
    public class EncryptedInt
    {
        /// <summary>
        /// The field initializer runs before either constructor, so the parameterless one leaves
        /// this starting value.
        /// </summary>
        public string EncryptedValue = CaesarCipher.Zero;

        public EncryptedInt()
        {

        }

        public EncryptedInt(int value)
        {
            // Routing through the setter stores the invariant-culture text.
            Value = value;
        }

        public int Value
        {
            get
            {
                string decryptedString = CaesarCipher.Decrypt(EncryptedValue);
                // Parses with the current culture, unlike the invariant-culture write in the setter.
                return int.Parse(decryptedString);
            }

            set
            {
                EncryptedValue = CaesarCipher.Encrypt(value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }

    [System.Serializable]
    public class EncryptedString
    {
        /// <summary>
        /// Starts empty, and the constructor then stores the encrypted input through the setter.
        /// </summary>
        public string EncryptedValue = string.Empty;

        public EncryptedString(string value)
        {
            Value = value;
        }

        public string Value
        {
            get
            {
                return CaesarCipher.Decrypt(EncryptedValue);
            }

            set
            {
                EncryptedValue = CaesarCipher.Encrypt(value);
            }
        }
    }
