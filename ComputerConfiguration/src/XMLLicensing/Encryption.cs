using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Diagnostics;
namespace XMLLicensing
{
    public static class Encryption
    {
        /// <summary>
        /// Password variant: key and IV come from PasswordDeriveBytes over the password and a fixed
        /// salt, so the same password and text always give the same output. DecryptString(string,
        /// string) must derive them the same way.
        /// </summary>
        public static string EncryptString(string clearText, string Password)
        {
            // First we need to turn the input string into a byte array. 
            byte[] clearBytes =
              new UnicodeEncoding().GetBytes(clearText);

            // Then, we need to turn the password into Key and IV 
            // We are using salt to make it harder to guess our key 
            // using a dictionary attack - 
            // trying to guess a password by enumerating all possible words. 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

            // Using PasswordDeriveBytes object we are first getting 32 bytes for the Key 
            // and then 16 bytes for the IV. 
            byte[] encryptedData = EncryptString(clearBytes,
                pdb.GetBytes(32), pdb.GetBytes(16));

            // Base64 is used because not all byte values can be represented by characters. 
            return Convert.ToBase64String(encryptedData);
        }

        // Encrypt a byte array into a byte array using a key and an IV 
        private static byte[] EncryptString(byte[] clearText, byte[] Key, byte[] IV)
        {
            // Create a MemoryStream that is going to accept the 
            // encrypted bytes 
            MemoryStream ms = new MemoryStream();

            // A 32-byte key selects 256-bit Rijndael; the 16-byte IV matches the default 128-bit
            // block size.
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            // Create a CryptoStream through which we are going to be 
            // pumping our data. 
            CryptoStream cs = new CryptoStream(ms,
                alg.CreateEncryptor(), CryptoStreamMode.Write);

            // Write the data and make it do the encryption 
            cs.Write(clearText, 0, clearText.Length);

            // Close the crypto stream to apply the padding and 
            // finalize the encryption process. 
            cs.Close();

            // ToArray still works after the CryptoStream has closed the MemoryStream.
            byte[] encryptedData = ms.ToArray();

            return encryptedData;
        }

        /// <summary>
        /// Non-Base64 input throws FormatException; a wrong password may fail padding removal and
        /// throw CryptographicException.
        /// </summary>
        public static string DecryptString(string cipherText, string Password)
        {
            // First we need to turn the input string into a byte array. 
            // We presume that Base64 encoding was used 
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            // Then, we need to turn the password into Key and IV 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

            // Using PasswordDeriveBytes object we are first 
            // getting 32 bytes for the Key 
            // and then 16 bytes for the IV. 
            byte[] decryptedData = DecryptString(cipherBytes,
                pdb.GetBytes(32), pdb.GetBytes(16));

            // UnicodeEncoding is UTF-16 little-endian, two bytes per character, matching
            // EncryptString.
            return new UnicodeEncoding().GetString(decryptedData);
        }

        // Decrypt a byte array into a byte array using a key and an IV 
        private static byte[] DecryptString(byte[] cipherData,
                                    byte[] Key, byte[] IV)
        {
            // Create a MemoryStream that is going to accept the 
            // decrypted bytes 
            MemoryStream ms = new MemoryStream();

            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            // Create a CryptoStream through which we are going to be 
            // pumping our data. 
            CryptoStream cs = new CryptoStream(ms,
                alg.CreateDecryptor(), CryptoStreamMode.Write);

            // Write the data and make it do the decryption 
            cs.Write(cipherData, 0, cipherData.Length);

            // Close the crypto stream to remove the padding 
            // and finalize the decryption process. 
            cs.Close();

            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }

        /// <summary>
        /// Encrypts a file's text with TripleDES under the fixed CryptKeys key and IV. The input is
        /// decoded as text and rewritten by StreamWriter, so the ciphertext holds the UTF-8 form of
        /// that text, not the raw input bytes. Any error is traced and gives false.
        /// </summary>
        public static bool EncryptFile(string inputFileName, string outputFileName)
        {
            try
            {
                // Create the streams used for encryption. 
                FileStream outFileStream = File.OpenRead(inputFileName);
                FileStream fsOut = File.Create(outputFileName);
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.Key = CryptKeys.Key;
                TDES.IV = CryptKeys.IV;

                ICryptoTransform desencrypt = TDES.CreateEncryptor();
                CryptoStream cryptostream = new CryptoStream(fsOut, desencrypt, CryptoStreamMode.Write);
                StreamReader sr = new StreamReader(outFileStream);
                StreamWriter sw = new StreamWriter(cryptostream);
                sw.Write(sr.ReadToEnd());
                sw.Flush();
                // Closing the writer also closes the CryptoStream, which writes the final padded
                // block, and that closes fsOut.
                sw.Close();
                sr.Close();
                fsOut.Close();
                outFileStream.Close();
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Inverse of EncryptFile: needs the same key, IV and TripleDES defaults (CBC, PKCS7). The
        /// output is the decrypted text rewritten as UTF-8. A wrong key or damaged input throws
        /// inside the try and gives false.
        /// </summary>
        public static bool DecryptFile(string inputFileName, string outputFileName)
        {
            try
            {
                // Create the file streams to handle the input and output files. 
                FileStream fin = File.OpenRead(inputFileName);
                // File.Create truncates an existing output file before decryption starts, so a
                // failed decryption can leave it empty or partly written.
                FileStream fout = File.Create(outputFileName);

                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.Key = CryptKeys.Key;
                TDES.IV = CryptKeys.IV;

                ICryptoTransform desdecrypt = TDES.CreateDecryptor();
                CryptoStream cryptostream = new CryptoStream(fin, desdecrypt, CryptoStreamMode.Read);
                StreamReader sr = new StreamReader(cryptostream);
                StreamWriter sw = new StreamWriter(fout);
                sw.Write(sr.ReadToEnd());
                sw.Flush();
                sw.Close();
                sr.Close();
                fout.Close();
                cryptostream.Close();
                fin.Close();
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// TripleDES variant keyed by CryptKeys rather than a password. Empty input returns empty
        /// output without encryption, and DecryptString(string) mirrors that. Null input throws.
        /// </summary>
        public static string EncryptString(string clearText)
        {
            if (clearText == "")
                return "";
            // First we need to turn the input string into a byte array. 
            byte[] clearBytes = new UnicodeEncoding().GetBytes(clearText);

            // Create a MemoryStream that is going to accept the 
            // encrypted bytes 
            MemoryStream ms = new MemoryStream();

            TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
            TDES.Key = CryptKeys.Key;
            TDES.IV = CryptKeys.IV;

            // Create a CryptoStream through which we are going to be 
            // pumping our data. 
            CryptoStream cs = new CryptoStream(ms,
                TDES.CreateEncryptor(), CryptoStreamMode.Write);

            // Write the data and make it do the encryption 
            cs.Write(clearBytes, 0, clearBytes.Length);

            // Close the crypto stream to apply the padding and 
            // finalize the encryption process. 
            cs.Close();

            byte[] encryptedData = ms.ToArray();
            ms.Close();
            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Expects output of EncryptString(string); text from the password overload will not
        /// decrypt with these keys.
        /// </summary>
        public static string DecryptString(string cipherText)
        {
            if (cipherText == "")
                return "";
            // First we need to turn the input string into a byte array. 
            // We presume that Base64 encoding was used 
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            // Create a MemoryStream that is going to accept the 
            // decrypted bytes 
            MemoryStream ms = new MemoryStream();

            TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
            TDES.Key = CryptKeys.Key;
            TDES.IV = CryptKeys.IV;

            CryptoStream cs = new CryptoStream(ms,
                TDES.CreateDecryptor(), CryptoStreamMode.Write);

            // Write the data and make it do the decryption 
            cs.Write(cipherBytes, 0, cipherBytes.Length);

            // Close the crypto stream to remove the padding 
            // and finalize the decryption process. 
            cs.Close();

            byte[] decryptedData = ms.ToArray();

            return new UnicodeEncoding().GetString(decryptedData);
        }

    }

    /// <summary>
    /// TripleDES accepts only a 16- or 24-byte key and an 8-byte IV. ASCII gives one byte per
    /// character, so these strings must keep those lengths. Each getter returns a new array, so
    /// callers cannot change the stored values.
    /// </summary>
    public static class CryptKeys
    {
        public static byte[] Key
        {
            get
            {
                return Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_24_BYTES");
            }
        }

        public static byte[] IV
        {
            get
            {
                return Encoding.ASCII.GetBytes("IV_PLHDR");
            }
        }
    }
}
