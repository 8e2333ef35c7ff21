/*
 * Reads and writes an object of any class as XML held in an encrypted file, using a temporary
 * plain-text file between the XmlSerializer and Encryption.DecryptFile or EncryptFile. Errors are
 * traced rather than thrown, and a failed read comes back as null.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Xml;

namespace XMLLicensing
{
    public static class CryptIO
    {
        public static T ReadClass<T>(string filePath)
            where T : class
        {
            // GetTempFileName creates an empty file on disk, which DecryptFile then overwrites
            // with the plain XML.
            string tempFile = Path.GetTempFileName();
            // Null here means the file could not be decrypted; the license checkers map it to
            // DecryptionError.
            if (!Encryption.DecryptFile(filePath, tempFile))
                return null;
            XmlSerializer fileReader = new XmlSerializer(typeof(T));
            TextReader textReader = new StreamReader(tempFile);
            XmlReader xmlReader = XmlReader.Create(textReader);
            T obj = null;
            try
            {
                obj = (T)fileReader.Deserialize(xmlReader);
            } catch (Exception ex) {
                // Malformed or wrong-type XML is only traced, so the method returns null.
                Trace.TraceError(ex.ToString());
            }
            // The readers must close before File.Delete, because the still-open temp file cannot
            // be deleted.
            xmlReader.Close();
            textReader.Close();
            File.Delete(tempFile);
            return obj;
        }

        public static void WriteClass<T>(string filePath, T obj, bool reportError)
            where T : class
        {
            string tempFile = Path.GetTempFileName();
            XmlSerializer fileWriter = new XmlSerializer(typeof(T));
            using (TextWriter textWriter = new StreamWriter(tempFile))
            {
                try
                {
                    // If serializing fails, the half-written temp file is still encrypted to
                    // filePath.
                    fileWriter.Serialize(textWriter, obj);
                } catch (Exception ex) {
                    Trace.TraceError(ex.ToString());
                }
                // Closing flushes the XML to disk before EncryptFile reads the temp file; without
                // it the output could be empty or cut short.
                textWriter.Close();
                // With reportError false, an encryption failure is silent apart from the trace.
                if (!Encryption.EncryptFile(tempFile, filePath) && reportError)
                    System.Windows.Forms.MessageBox.Show("An Error occured when trying to create license");
                File.Delete(tempFile);
            }
        }
    }
}
