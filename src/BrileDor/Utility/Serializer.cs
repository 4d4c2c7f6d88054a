/*
 * Saves objects to files and loads them back in three formats: plain BinaryFormatter streams,
 * BinaryFormatter streams passed through a DES CryptoStream keyed from
 * GlobalObjects.ENCRYPTION_KEY, and XmlSerializer documents. Every public method catches all
 * exceptions and logs them through GlobalObjects.AppLogger. Each one reports success as a bool,
 * except DeserializeObjectFromXMLColl, which returns a sequence that is empty on failure, so
 * callers must check results rather than expect exceptions. Loaded objects come back through ref
 * parameters, which keep their old value when a read fails before assignment. A file must be read
 * with the method of the same format that wrote it. Dictionaries go to XML by way of
 * SerializableDictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using BrileDor.Base;
using System.Xml;
using System.Xml.Serialization;

namespace BrileDor.Utility
{
   public class Serializer
    {
        /// <summary>
        /// Extension of the lists a junk or privacy scan saves its found paths in (see
        /// cJunkPrivacyScanner), so those files can be told apart from the junk itself.
        /// </summary>
        public string GetScanResultExtension()
        {
            return ".plist";
        }

        /// <summary>
        /// Serialize data
        /// </summary>
        public bool  SerializeBinData<T>(List<T> oList, string sFileName="")
        {
            bool bFlag = false;
            try
            {
                // An empty or omitted file name falls back to
                // GlobalObjects.GetAppPathSettingsPath(). FileMode.Create truncates an existing
                // file as soon as it opens, so its old contents are gone even if serialization
                // then throws.
                using (Stream objStream = File.Open((string.IsNullOrEmpty(sFileName) ? (GlobalObjects.GetAppPathSettingsPath()) : sFileName), FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite))
                {
                    BinaryFormatter bFormatter = new BinaryFormatter();
                    // BinaryFormatter needs every element type in the list to be marked
                    // serializable; otherwise it throws SerializationException, which the catch
                    // turns into false.
                    bFormatter.Serialize(objStream, (object)oList);
                    bFlag = true;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeBinData", e);
                bFlag = false;
            }

            return bFlag;
        }

        /// <summary>
        /// Writes the list through a DES encryptor and never reassigns the ref argument. Reading it
        /// back with the ICollection overload of DeserializeDataEnc yields a fresh List&lt;T&gt;.
        /// </summary>
        public bool SerializeDataEnc< T>(ref List<T> oList, string sFileName = "")
        {
            bool bFlag = false;
            try
            {
                using (var oCryptoProvider = new DESCryptoServiceProvider())
                {
                    // Key and IV are both the ASCII bytes of the same constant. DES accepts only
                    // 8-byte keys and IVs, so a constant of any other length throws here, before
                    // File.Open, and the method returns false without touching the file.
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);

                    using (Stream objStream = File.Open((string.IsNullOrEmpty(sFileName) ? (GlobalObjects.GetAppPathSettingsPath()) : sFileName), FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite))
                    {
                        // The nested usings dispose the CryptoStream before the file stream, so
                        // the final padded block is written before the file closes.
                        using (var oCryptoStream = new CryptoStream(objStream, oCryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            BinaryFormatter bFormatter = new BinaryFormatter();
                            bFormatter.Serialize(oCryptoStream, oList);
                            // The flag is set before the CryptoStream is disposed. If flushing the
                            // final block throws during disposal, the catch still resets the
                            // result to false.
                            bFlag = true;
                        }
                    }
                    // Clear runs only on the success path; when an exception skips it, the
                    // enclosing using still releases the provider.
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeDataEnc", e);
                bFlag = false;
            }

            return bFlag;
        }

        /// <summary>
        /// Same encrypted write as the list overload, but the runtime collection type (for example
        /// a HashSet&lt;T&gt;) is stored as is. The ICollection read overload hands that type back
        /// unchanged.
        /// </summary>
        public bool SerializeDataEnc<T>(ref ICollection<T> oHashSet, string sFileName = "")
        {
            bool bFlag = false;
            try
            {
                using (var oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);

                    using (Stream objStream = File.Open((string.IsNullOrEmpty(sFileName) ? (GlobalObjects.GetAppPathSettingsPath()) : sFileName), FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite))
                    {
                        
                        using (var oCryptoStream = new CryptoStream(objStream, oCryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            BinaryFormatter bFormatter = new BinaryFormatter();
                            bFormatter.Serialize(oCryptoStream, oHashSet);
                            bFlag = true;
                        }
                    }
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeDataEnc", e);
                bFlag = false;
            }

            return bFlag;
        }

        /// <summary>
        /// Unlike the collection overloads, an empty path returns false here instead of falling
        /// back to the settings path.
        /// </summary>
        public bool SerializeDataEnc<T>(ref T oInput, string sFilePath = "")
        {
            bool bFlag = false;
            try
            {
                if (string.IsNullOrEmpty(sFilePath))
                {
                    return false;
                }

                using (var oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);

                    using (Stream objStream = File.Open(sFilePath, FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite))
                    {
                        using (var oCryptoStream = new CryptoStream(objStream, oCryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            BinaryFormatter bFormatter = new BinaryFormatter();
                            bFormatter.Serialize(oCryptoStream, oInput);
                            bFlag = true;
                        }
                    }
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeDataEnc", e);
                bFlag = false;
            }

            return bFlag;
        }

        /// <summary>
        /// Unencrypted binary write of a dictionary; DeserializeData reads it back.
        /// </summary>
        public bool SerializeData<TKey, TValue>(ref Dictionary<TKey, TValue> oDictionary, string sFileName="")
        {
            bool bFlag = false;
            try
            {
                using (Stream objStream = File.Open((string.IsNullOrEmpty(sFileName) ? (GlobalObjects.GetAppPathSettingsPath()) : sFileName), FileMode.Create, System.IO.FileAccess.Write, FileShare.ReadWrite))
                {
                    BinaryFormatter bFormatter = new BinaryFormatter();
                    bFormatter.Serialize(objStream, oDictionary);
                    bFlag = true;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeData", e);
                bFlag = false;
            }

            return bFlag;
        }

        /// <summary>
        /// DeSerialize data from file
        /// </summary>
        public bool DeserializeDataEnc<T>(ref ICollection<T> oICollection, string sFileName)
        {
            bool bFlag = false;
            try
            {
                using (var oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);

                    // This overload has no File.Exists check, so a missing file raises
                    // FileNotFoundException, which is logged and returns false.
                    using (Stream objStream = File.Open(sFileName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    {
                        lock (objStream)
                        {
                            using (var oCryptoStream = new CryptoStream(objStream, oCryptoProvider.CreateDecryptor(), CryptoStreamMode.Read))
                            {
                                BinaryFormatter bFormatter = new BinaryFormatter();
                                // The cast throws InvalidCastException when the file holds
                                // something other than an ICollection<T>, so oICollection keeps
                                // its old value.
                                var tempCollection = (ICollection<T>)bFormatter.Deserialize(oCryptoStream);
                                // Only an exact List<T> is copied, not a subclass. For example, a
                                // stored List<string> of 3 items becomes a new 3-item list. Any
                                // other collection, such as a HashSet<T>, is returned as
                                // deserialized.
                                if (tempCollection.GetType().Equals(typeof(List<T>)))
                                {
                                    oICollection = new List<T>(tempCollection);
                                    // The copy is taken first, so clearing the deserialized list
                                    // leaves the returned list intact.
                                    tempCollection.Clear();
                                    tempCollection = null;
                                }
                                else
                                {
                                    oICollection = tempCollection;
                                }
                            }
                        }
                        objStream.Dispose();
                    }
                    // Success is recorded only after the streams have closed, so a failure while
                    // closing them still yields false.
                    bFlag = true;
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("DeserializeDataEnc", e);
                bFlag = false;
            }
            // Runs on both the success and failure paths, after every stream has been released.
            GC.Collect();
            return bFlag;
        }

        public bool DeserializeDataEnc<T>(ref T oInput, string sFilePath="")
        {
            bool bFlag = false;
            try
            {
                // An empty path or a missing file returns false before any key setup, leaving
                // oInput unchanged, and nothing is logged.
                if (string.IsNullOrEmpty(sFilePath) || !File.Exists(sFilePath))
                {
                    return false;
                }
                using (var oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(GlobalObjects.ENCRYPTION_KEY);

                    using (Stream objStream = File.Open(sFilePath, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    {
                        lock (objStream)
                        {
                            using (var oCryptoStream = new CryptoStream(objStream, oCryptoProvider.CreateDecryptor(), CryptoStreamMode.Read))
                            {
                                BinaryFormatter bFormatter = new BinaryFormatter();
                                // A stored type that does not match T throws InvalidCastException
                                // before assignment, so oInput keeps its previous value.
                                oInput = (T)bFormatter.Deserialize(oCryptoStream);
                            }
                        }
                        objStream.Dispose();
                    }
                    bFlag = true;
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("DeserializeDataEnc", e);
                bFlag = false;
            }
            GC.Collect();
            return bFlag;
        }

        public bool DeserializeBinData<T>(ref T oObject, string sFileName)
        {
            bool bFlag = false;
            try
            {
                // A missing file returns false without logging and leaves oObject unchanged,
                // unlike a corrupt file, which is logged.
                if (File.Exists(sFileName))
                {
                    using (Stream objStream = File.Open(sFileName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryFormatter bFormatter = new BinaryFormatter();
                         oObject = (T)bFormatter.Deserialize(objStream);

                    }
                    bFlag = true;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("DeserializeData", e);
                bFlag = false;
            }

            return bFlag;
        }

        public bool DeserializeData<TKey, TValue>(ref Dictionary<TKey, TValue> oDictionary, string sFileName)
        {
            bool bFlag = false;
            try
            {
                if (File.Exists(sFileName))
                {
                    using (Stream objStream = File.Open(sFileName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryFormatter bFormatter = new BinaryFormatter();
                        // Reads only files in the unencrypted layout written by SerializeData; an
                        // encrypted file fails to deserialize and returns false.
                        oDictionary = (Dictionary<TKey, TValue>)bFormatter.Deserialize(objStream);
                        
                    }
                    bFlag = true;
                }
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("DeserializeData",e);
                bFlag = false;
            }

            return bFlag;
        }

        private static T DeserializeFromXmlString<T>(string sXml)
        {
            // With CheckCharacters off, the reader accepts characters that XML normally forbids,
            // matching files written with checking disabled.
            XmlReaderSettings settings = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
            using (StringReader rdr = new StringReader(sXml))
            using (XmlReader reader = XmlReader.Create(rdr, settings))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public bool SerializeObjToXML2<T>(IEnumerable<T> oSerialzeObject, string sFileName, bool Append=false)
        {
            bool bFlag = false;
            try
            {
                // The existing file is read completely before StreamWriter truncates it. If it is
                // missing or cannot be parsed, DeserializeObjectFromXMLColl returns an empty
                // array, and the rewrite keeps only the new items.
                if (Append)
                {
                    var oTemp = DeserializeObjectFromXMLColl<T>(sFileName);
                    // New items come first. Existing [a, b] appended with [c] becomes [c, a, b].
                    // ToArray makes the written type T[], which is the type
                    // DeserializeObjectFromXMLColl builds its serializer for.
                    oSerialzeObject = oSerialzeObject.Concat<T>(oTemp).ToArray<T>();
                    oTemp = null;
                }
                // The serializer is built from the runtime type of the sequence, so that type
                // decides the XML root. When Append is true it is always T[].
                XmlSerializer serializer = new XmlSerializer(oSerialzeObject.GetType());
                using (StreamWriter sw = new StreamWriter(sFileName))
                using (XmlWriter xmlwriter = XmlWriter.Create(sw,new XmlWriterSettings(){Indent=false,NewLineOnAttributes=false,CheckCharacters=false}))
                {
                    
                    serializer.Serialize(xmlwriter, oSerialzeObject);
                }
                bFlag = true;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeObjToXML", e);
                
            }

            return bFlag;
        }
        
        public bool SerializeObjToXML<T>(T oSerialzeObject, string sFileName, bool bCompress = true)
        {
            bool bFlag = false;
            try
            {
                // A null object throws NullReferenceException here, which the catch turns into
                // false.
                XmlSerializer serializer = new XmlSerializer(oSerialzeObject.GetType());
                using (StreamWriter sw = new StreamWriter(sFileName))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    // With the default bCompress of true, output has no indentation, no newlines
                    // between attributes and no character checking. With false it is indented, and
                    // characters that XML forbids make serialization throw.
                    settings.Indent = !bCompress;
                    settings.NewLineOnAttributes = !bCompress;
                    settings.CheckCharacters = !bCompress;
                    using (XmlWriter xmlwriter = XmlWriter.Create(sw,settings))
                    {
                        serializer.Serialize(xmlwriter, oSerialzeObject);
                    }

                }
                bFlag = true;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeObjToXML", e);

            }

            return bFlag;
        }
        /// <summary>
        /// Use for multiple Object Type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public IEnumerable<T> DeserializeObjectFromXMLColl<T>(string sFileName)
        {
            // Starts as an empty T[], and its type also selects the serializer. The file therefore
            // must hold a T[] document, such as one written by SerializeObjToXML2. A missing file
            // or a parse error yields this empty array.
            IEnumerable<T> oIcollect = Enumerable.Empty<T>().ToArray<T>();
            try
            {
                if (!File.Exists(sFileName))
                {
                    return oIcollect;
                }
                {
                    var readerSetting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
                    using (TextReader rdr = new StreamReader(sFileName))
                    using (XmlReader reader = XmlReader.Create(rdr, readerSetting))
                    {
                        System.Xml.Serialization.XmlSerializer xmlSerializer = new XmlSerializer(oIcollect.GetType());
                        oIcollect = (IEnumerable<T>)xmlSerializer.Deserialize(reader);
                    }
                }
            }
            catch (Exception e)
            {
                // The file name is prefixed to the logged label so the failing file can be
                // identified.
                GlobalObjects.AppLogger.LogException(string.Format("{0} DeserializeObjectFromXMLColl",sFileName), e);

            }

            return oIcollect;
        }

        public bool DeserializeObjectFromXML<T>(ref T oDictObject, string sFileName)
        {
            bool bFlag = false;
            try
            {
                // A missing file returns false without logging and leaves the ref argument
                // unchanged.
                if (!File.Exists(sFileName))
                {
                    return bFlag;
                }
                
                {
                    var readerSetting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
                    using (TextReader rdr = new StreamReader(sFileName))
                    using (XmlReader reader = XmlReader.Create(rdr, readerSetting))
                    {
                        // Unlike DeserializeObjectFromXMLColl, the serializer is built from the
                        // static type T, so the XML root must match T itself.
                        System.Xml.Serialization.XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                        oDictObject = (T)xmlSerializer.Deserialize(reader);
                    }
                }
                bFlag = true;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException(string.Format("{0} DeserializeObjectFromXML", sFileName), e);
                bFlag = false;
            }
            return bFlag;
        }


        public bool SerializeToXML<TKey, TValue>(Dictionary<TKey, TValue> oSerialzeObject, string sFileName)
        {
            // XmlSerializer cannot serialize Dictionary<TKey, TValue> directly, so the entries are
            // first wrapped in a SerializableDictionary.
            SerializableDictionary<TKey, TValue> tempDict = new SerializableDictionary<TKey, TValue>(oSerialzeObject);
            return SerializeToXML<TKey, TValue>(tempDict, sFileName);
        }

        public bool SerializeToXML<TKey, TValue>(SerializableDictionary<TKey, TValue> oSerialzeObject, string sFileName)
        {
            bool bFlag = false;
            try
            {
                string anUrl =sFileName;
                XmlSerializer xmlSer =
                     new XmlSerializer(typeof(SerializableDictionary<TKey, TValue>));
                
                using (TextWriter writer = new StreamWriter(anUrl))
                {
                    // Use the XmlSerializer object to serialize the object and 
                    //  write the object to the file.
                    xmlSer.Serialize(writer, oSerialzeObject);
                    writer.Close();
                    writer.Dispose();
                }

                bFlag = true;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("SerializeObjToXML", e);

            }

            return bFlag;
        }


        public bool DeserializeFromXML<TKey, TValue>(ref Dictionary<TKey, TValue> oSerialzeObject, string sFileName)
        {
            SerializableDictionary<TKey, TValue> tempDict = null;
            if (DeserializeFromXML<TKey, TValue>(ref tempDict, sFileName))
            {
                // The result is copied into a plain Dictionary only on success; on failure the
                // caller's dictionary is left as it was.
                oSerialzeObject = new Dictionary<TKey, TValue>(tempDict);
                return true;
            }
            return false;
        }

        public bool DeserializeFromXML<TKey,TValue>(ref SerializableDictionary<TKey,TValue> oDictObject, string sFileName)
        {
            bool bFlag = false;
            try
            {
                string anUrl =sFileName;
                var readerSetting = new System.Xml.XmlReaderSettings() { CheckCharacters = false };
                // There is no File.Exists check, so a missing file throws from the StreamReader.
                // It is logged under the DeserializeObjectFromXMLColl label, and the method
                // returns false.
                using (TextReader rdr = new StreamReader(anUrl))
                using (XmlReader reader = XmlReader.Create(rdr, readerSetting))
                {
                    XmlSerializer xmlSer =
                      new XmlSerializer(typeof(SerializableDictionary<TKey, TValue>));
                    // Use the Deserialize method to restore the object's state with data from the XML document.
                    oDictObject = (SerializableDictionary<TKey, TValue>)xmlSer.Deserialize(reader);
                }

                bFlag = true;
            }
            catch(Exception e) 
            {
                GlobalObjects.AppLogger.LogException("DeserializeObjectFromXMLColl", e);
            }
            return bFlag;
        }


    }
}
