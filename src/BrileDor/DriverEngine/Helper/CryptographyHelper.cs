/*
 * Encrypts and decrypts files and strings with Rijndael in CBC mode, using a 256-bit block and a
 * key taken from the UTF-8 bytes of the constructor string. Each encryptor writes a header of a
 * 4-byte IV length followed by the IV, then the ciphertext. The decryptors read that header back
 * to rebuild the IV before decrypting the rest. File methods write to a sibling file, while text
 * methods carry the same byte layout as a Base64 string. EncryptFile pairs with DecryptFile and
 * EncryptText with DecryptText, and both sides need the same key.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace BrileDor.DriverEngine.Helper
{
    public class CryptographyHelper
    {

        /// <summary>
        /// Key text; its UTF-8 encoding must be 16, 24 or 32 bytes, because RijndaelManaged rejects
        /// other key lengths with a CryptographicException when a method assigns it.
        /// </summary>
        private string cryptKey;



        public CryptographyHelper(String key)
        {
            cryptKey = key;
        }
        /// <summary>
        /// Writes the encrypted copy to inFile + ".enc", replacing any existing file of that name;
        /// the input file is left in place.
        /// </summary>
        public void EncryptFile(string inFile)
        {
           
            RijndaelManaged rDel = new RijndaelManaged();
            
            //Set key  and ciphermode
            rDel.Key = Encoding.UTF8.GetBytes(cryptKey);
            // With a 256-bit block the IV is 32 bytes rather than the 16 of standard AES, so the
            // output can only be read back by a Rijndael setup with the same block size.
            rDel.BlockSize = 256;
            rDel.Mode = CipherMode.CBC;;
            
            var cTransformEn = rDel.CreateEncryptor();
            
            //Grab the  IV length and put it into a byte array
            byte[] LenIV = new byte[4];


            // lenK is the IV length, 32 bytes for the 256-bit block; GetBytes turns it into four
            // bytes in the machine's byte order.
            int lenK = rDel.IV.Length;
            LenIV = System.BitConverter.GetBytes(lenK);

            //create outputFile
            using (var outputFile = new FileStream(inFile + @".enc", FileMode.Create))
            {
                //Write the following to the FileStream for the encrypted file (outputFile):
                // - length of the IV
                // - the IV
                outputFile.Write(LenIV, 0, 4);
                // The header is 4 + 32 = 36 bytes, and the ciphertext follows it because the
                // CryptoStream below writes into the same outputFile stream.
                outputFile.Write(rDel.IV, 0, lenK);

                int count = 0;
                int offset = 0;
                int blockSize = rDel.BlockSize / 8;
                byte[] data = new byte[blockSize];
                int bytesRead = 0;


                // Disposing the CryptoStream also closes outputFile underneath it.
                using (CryptoStream cs = new CryptoStream(outputFile, cTransformEn, CryptoStreamMode.Write))
                {
                    
                    //open the inputFile
                    using (FileStream inputFile = new System.IO.FileStream(inFile, FileMode.Open))
                    {
                        // Reads at most 32 bytes per pass, and the CryptoStream buffers partial
                        // blocks, so short reads need no handling. The last pass reads 0 bytes,
                        // writes nothing and ends the loop.
                        do
                        {
                            count = inputFile.Read(data, 0, blockSize);
                            offset += count;

                            cs.Write(data, 0, count);
                            bytesRead += blockSize;
                        }
                        while (count > 0);
                        inputFile.Close();
                    }
                    // Pads and emits the last block; with the default PKCS7 padding, a 70-byte
                    // file becomes 96 bytes of ciphertext, and an empty file still yields one
                    // 32-byte block.
                    cs.FlushFinalBlock();
                    cs.Close();

                }
                outputFile.Close();

            }
        }
        /// <summary>
        /// The output path is inFile with its last extension removed, e.g. data.txt.enc becomes
        /// data.txt; a name with no dot makes Substring throw, and an existing file at that path is
        /// overwritten.
        /// </summary>
        public void DecryptFile(string inFile)
        {

           
            
            //create instance of Rijndael
            RijndaelManaged rDel = new RijndaelManaged();
            
            //Set key  and ciphermode
            rDel.Key = Encoding.UTF8.GetBytes(cryptKey);
            rDel.BlockSize = 256;
            rDel.Mode = CipherMode.CBC;
            
          
            //Grab the outputFile and create the inputFile from it            
           var outputFile = (inFile.Substring(0, inFile.LastIndexOf(@".")));
            
            using (FileStream inputFile = new System.IO.FileStream(inFile, FileMode.Open))
            {
                inputFile.Seek(0, System.IO.SeekOrigin.Begin);
                inputFile.Seek(0, System.IO.SeekOrigin.Begin);

                //grab the first four bytes of the file
                //This holds the length of the IV
                byte[] LenIV = new byte[4];
                inputFile.Read(LenIV, 0, 3);

                // lenK is the IV length from the header, 32 for files written by EncryptFile;
                // lenIV is where the ciphertext starts, 32 + 4 = 36.
                int lenK = BitConverter.ToInt32(LenIV, 0);
                int lenIV = lenK + 4;
                long lenFile = inputFile.Length;
          
                //grab the IV at the position after the first 4 bytes        
                byte[] concIV = new byte[lenK];
                // The IV starts right after the 4-byte length prefix.
                inputFile.Seek(4, System.IO.SeekOrigin.Begin);

                inputFile.Read(concIV, 0, lenK);

                // The IV length must match the 32-byte block size, otherwise the assignment
                // throws.
                rDel.IV = concIV;

                //Create the CryptoStranDecryptor and decrypt the remainder of the block
                ICryptoTransform transform = rDel.CreateDecryptor();

                using (FileStream outputStream = new FileStream(outputFile, FileMode.Create))
                {
                    
                    int count = 0;
                    int offset = 0;
                    int blockSize = rDel.BlockSize / 8;
                    byte[] data = new byte[blockSize];
                    // Skips the header so that only ciphertext reaches the decryptor.
                    inputFile.Seek(lenIV, SeekOrigin.Begin);


                    using (CryptoStream cs = new CryptoStream(outputStream, transform, CryptoStreamMode.Write))
                    {
                        do
                        {
                            count = inputFile.Read(data, 0, blockSize);
                            offset += count;

                            cs.Write(data, 0, count);
                        }
                        while (count > 0);
                        // Removes the padding; a wrong key or damaged data usually surfaces here
                        // as a CryptographicException.
                        cs.FlushFinalBlock();
                        cs.Close();

                    }

                    outputStream.Close();
                }

                inputFile.Close();
            }
        }
        /// <summary>
        /// Uses the same layout as EncryptFile, built in memory from the UTF-8 bytes of plainText
        /// and returned as Base64. For example, 5 bytes of text pad to one 32-byte block, giving 4
        /// + 32 + 32 = 68 bytes and a 92-character string.
        /// </summary>
        public string EncryptText(string plainText)
        {
            RijndaelManaged rDel = new RijndaelManaged();

            //Set key  and ciphermode
            rDel.Key = Encoding.UTF8.GetBytes(cryptKey);
            rDel.BlockSize = 256;
            rDel.Mode = CipherMode.CBC; ;
            
            var cTransformEn = rDel.CreateEncryptor();
            
            //Grab the  IV length and put it into a byte array
            byte[] LenIV = new byte[4];


            int lenK = rDel.IV.Length;
            LenIV = System.BitConverter.GetBytes(lenK);
            string cText = null;

            //create outputFile
            using (var outputMemory = new MemoryStream())
            {
                //Write the following to the Memory for the encrypted text (outputMemory):
                // - length of the IV
                // - the IV
                outputMemory.Write(LenIV, 0, 4);
                outputMemory.Write(rDel.IV, 0, lenK);

                int count = 0;
                int offset = 0;
                int blockSize = rDel.BlockSize / 8;
                byte[] data = new byte[blockSize];
                int bytesRead = 0;


                using (CryptoStream cs = new CryptoStream(outputMemory, cTransformEn, CryptoStreamMode.Write))
                {
                    
                    //open the inputMemory
                    using (MemoryStream inputMemory = new MemoryStream(Encoding.UTF8.GetBytes(plainText)))
                    {
                        do
                        {
                            count = inputMemory.Read(data, 0, blockSize);
                            offset += count;

                            cs.Write(data, 0, count);
                            bytesRead += blockSize;
                        }
                        while (count > 0);
                        inputMemory.Close();
                    }
                    cs.FlushFinalBlock();
                    cs.Close();

                }
                 // ToArray still works after the CryptoStream has closed outputMemory, which is
                 // why the bytes are read only after that block.
                 cText = ByteArrToString(outputMemory.ToArray());

                outputMemory.Close();

            }
            return cText;
        }
        /// <summary>
        /// Reverses EncryptText: it decodes the Base64 input, takes the IV from the header,
        /// decrypts the rest and returns it as UTF-8 text.
        /// </summary>
        public string DecryptText(string cipherText)
        {

            //create instance of Rijndael
            RijndaelManaged rDel = new RijndaelManaged();

            //Set key and ciphermode
            rDel.Key = Encoding.UTF8.GetBytes(cryptKey);
            rDel.BlockSize = 256;
            rDel.Mode = CipherMode.CBC; 

            string cText = null;
            //Grab the input and create the output from it            
            using (var inputMemory = new MemoryStream(StrToByteArray(cipherText)))
            {
                inputMemory.Seek(0, System.IO.SeekOrigin.Begin);
                inputMemory.Seek(0, System.IO.SeekOrigin.Begin);

                //grab the first four bytes of the input
                //This holds the length of the IV
                byte[] LenIV = new byte[4];
                inputMemory.Read(LenIV, 0, 3);

                // lenIV marks the first ciphertext byte, 36 for a 32-byte IV.
                int lenK = BitConverter.ToInt32(LenIV, 0);
                int lenIV = lenK + 4;
                long lenFile = inputMemory.Length;

                //grab the IV at the position after the first 4 bytes        
                byte[] concIV = new byte[lenK];
                inputMemory.Seek(4, System.IO.SeekOrigin.Begin);

                inputMemory.Read(concIV, 0, lenK);

                rDel.IV = concIV;

                //Create the CryptoStranDecryptor and decrypt the remainder of the block
                ICryptoTransform transform = rDel.CreateDecryptor();

                using (var outputText = new MemoryStream())
                {

                    int count = 0;
                    int offset = 0;
                    int blockSize = rDel.BlockSize / 8;
                    byte[] data = new byte[blockSize];
                    inputMemory.Seek(lenIV, SeekOrigin.Begin);


                    using (CryptoStream cs = new CryptoStream(outputText, transform, CryptoStreamMode.Write))
                    {
                        do
                        {
                            count = inputMemory.Read(data, 0, blockSize);
                            offset += count;

                            cs.Write(data, 0, count);
                        }
                        while (count > 0);
                        cs.FlushFinalBlock();
                        cs.Close();

                    }
                 
                    // outputText is already closed by the CryptoStream here, but ToArray still
                    // returns the decrypted bytes.
                    cText = Encoding.UTF8.GetString(outputText.ToArray());
                    outputText.Close();
                }

                inputMemory.Close();
            }
            return cText;
        }
        /// <summary>
        /// Base64 decoding used by DecryptText; input that is not Base64 throws a FormatException.
        /// </summary>
        public byte[] StrToByteArray(string str)
        {
            
            return System.Convert.FromBase64String(str);
        }
     
        /// <summary>
        /// Base64 encoding used to return EncryptText's result.
        /// </summary>
        public String ByteArrToString(byte[] byteArr)
        {        
               return (System.Convert.ToBase64String(byteArr));
            
        }
    }
}
