/*
 * Encrypts and decrypts with AES in the CBC mode and PKCS7 padding that AesCryptoServiceProvider
 * uses by default, moving data between files, byte arrays, strings and Base64 text through
 * CryptoStream. Each method that builds a provider gets its key and IV from
 * Utils.ConvertKeyAndIvToBytes. The key string is hashed with SHA-256 to 32 bytes and the IV
 * string is taken as UTF-8 bytes, so the IV string must encode to exactly 16 bytes or
 * CreateEncryptor and CreateDecryptor throw. The methods pair up by format: the file-to-file
 * encrypts with the DecryptFile methods, EncryptMemory with DecryptMemory, and EncryptTextFile
 * with DecryptTextFile and DecryptTextFileToMemoryBytes. Strings are written and read as UTF-8
 * through the StreamWriter and StreamReader defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Transformation.Encryption
{
    public static class FileCryptoAPI
    {
        #region private methods
        /// <summary>
        /// Used only by DecryptFileToMemoryBytes, as a read buffer length in bytes. The other
        /// stream loops use myAes.BlockSize, which is also 128 for AES.
        /// </summary>
        private const int AES_BLOCK_SIZE = 128;


        #region private: File Delete Methods


        /// <summary>
        /// Setting Normal clears every attribute, not just read-only. File.Delete fails on a
        /// read-only file, which is why this runs first.
        /// </summary>
        private static void RemoveReadOnlyAttribute(string filePath)
        {
            File.SetAttributes(filePath, FileAttributes.Normal);
        }


        /// <summary>
        /// Removes any previous output so the FileMode.Create that follows starts fresh even if the
        /// old file was read-only. A missing file is skipped.
        /// </summary>
        private static void DeleteExistingOutputFile(string outputFile)
        {
            if (File.Exists(outputFile))
            {
                RemoveReadOnlyAttribute(outputFile);
                File.Delete(outputFile);
            }
        }


        #endregion


        #endregion

        #region public methods

        public static void EncryptFileToFile(string inputFile, string outputFile, string symmetricKey,
            string initializationVector)
        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);
                DeleteExistingOutputFile(outputFile);


                // Stream order matters: the CryptoStream wraps the output file, and disposing it
                // writes the final padded block before the file closes.
                using (var fsEncrypted = new FileStream(outputFile, FileMode.Create))
                {
                    using (var encryptor = myAes.CreateEncryptor(keyBytes, ivBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fsEncrypted, encryptor, CryptoStreamMode.Write))
                        {
                            using (var plainTextReader = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
                            {
                                var bytesRead = 0;
                                // BlockSize is 128 and is used here as a byte count, so plaintext
                                // moves in 128-byte chunks. CryptoStream buffers partial blocks,
                                // so any chunk size gives the same ciphertext.
                                var blockSizeBytes = myAes.BlockSize; // could also be 128 
                                var fileBuffer = new byte[blockSizeBytes];
                                do
                                {
                                    bytesRead = plainTextReader.Read(fileBuffer, 0, blockSizeBytes);
                                    // The last pass reads 0 bytes and writes nothing, which ends
                                    // the loop. Padding is added only when cryptoStream is
                                    // disposed, so a 20-byte file becomes 32 bytes and an empty
                                    // file becomes 16.
                                    cryptoStream.Write(fileBuffer, 0, bytesRead);
                                } while (bytesRead > 0);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Works like EncryptFileToFile but reads from binaryData; a null array makes the
        /// MemoryStream constructor throw ArgumentNullException.
        /// </summary>
        public static void EncryptMemoryToFileBinary(string outputFile, byte[] binaryData, string symmetricKey,
            string initializationVector)
        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);
                DeleteExistingOutputFile(outputFile);


                using (var fsEncrypted = new FileStream(outputFile, FileMode.Create))
                {
                    using (var encryptor = myAes.CreateEncryptor(keyBytes, ivBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fsEncrypted, encryptor, CryptoStreamMode.Write))
                        {
                            using (var plainTextReader = new MemoryStream(binaryData))
                            {
                                var bytesRead = 0;
                                var blockSizeBytes = myAes.BlockSize; // could also be 128 
                                var fileBuffer = new byte[blockSizeBytes];
                                do
                                {
                                    bytesRead = plainTextReader.Read(fileBuffer, 0, blockSizeBytes);
                                    cryptoStream.Write(fileBuffer, 0, bytesRead);
                                } while (bytesRead > 0);
                            }
                        }
                    }
                }
            }
        }


        //you can pass a file and it will encrypt its text to an encrypted string
        //NOTE: If you pass an already encrypted file, it will simply encrypt it again
        public static string EncryptFileToMemory(string inputFile, string symmetricKey, string initializationVector)
        {
            // ReadAllText detects the file's encoding from its byte order mark. The text is then
            // re-encoded as UTF-8 for encryption, so the file's original encoding is not recorded.
            var plainText = File.ReadAllText(inputFile);
            var encryptedMemoryStream = EncryptMemoryToByteArray(plainText, symmetricKey, initializationVector);
            return Convert.ToBase64String(encryptedMemoryStream);
        }


        public static void EncryptTextFile(string inputFile, string outputFile, string symmetricKey, string initializationVector)
        {
            // The ASCII starting value is always replaced through the out parameter.
            var fileEncoding = Encoding.ASCII;
            string plainText = GetTextFromFileWithEncoding(inputFile,out fileEncoding);
       
            var encryptedMemoryStream = EncryptMemoryToByteArray(plainText, symmetricKey, initializationVector);
            var encryptedText = Convert.ToBase64String(encryptedMemoryStream);

            // The Base64 text is written in the encoding detected for the input, so a UTF-16
            // source gives a UTF-16 encrypted file and a mark-less UTF-8 source gives mark-less
            // output.
            File.WriteAllText(outputFile, encryptedText, fileEncoding);
        }



        public static void DecryptTextFile(string inputFile, string outputFile, string symmetricKey, string initializationVector)
        {
            var fileEncoding = Encoding.ASCII;
            string encryptedText = GetTextFromFileWithEncoding(inputFile, out fileEncoding);
            // Convert.FromBase64String throws FormatException on text that is not Base64, such as
            // a file that was never encrypted.
            var bytesToBeDecrypted = Convert.FromBase64String(encryptedText);

            var principalText = DecryptMemoryBytes(bytesToBeDecrypted, symmetricKey, initializationVector);
            
            // Writes the plaintext in the encoding the encrypted file was saved in, which
            // EncryptTextFile took from the original file.
            File.WriteAllText(outputFile, principalText, fileEncoding);
        }



        public static byte[] DecryptTextFileToMemoryBytes(string inputFile, string symmetricKey, string initializationVector)
        {
            var fileEncoding = Encoding.ASCII;
            string encryptedText = GetTextFromFileWithEncoding(inputFile, out fileEncoding);

            // The preamble is the byte order mark of the detected encoding: EF BB BF for UTF-8
            // with a mark, 2 bytes for UTF-16, and none for the default mark-less UTF-8.
            var preamble = fileEncoding.GetPreamble();

            var bytesToBeDecrypted = Convert.FromBase64String(encryptedText);

            // The plaintext is decoded as UTF-8 text and re-encoded in fileEncoding. The mark is
            // then put in front, giving the same byte layout DecryptTextFile writes to disk.
            var returnBytes = DecryptBytesToReturnBytesInMemory(bytesToBeDecrypted, symmetricKey, initializationVector, fileEncoding);
            var dataStream = new byte[preamble.Length + returnBytes.Length];
            Buffer.BlockCopy(preamble, 0, dataStream, 0, preamble.Length);
            Buffer.BlockCopy(returnBytes, 0, dataStream, preamble.Length, returnBytes.Length);

            return dataStream;
        }


        /// <summary>
        /// Returns the whole text and, through typeOfEncoding, the encoding the reader settled on.
        /// </summary>
        public static string GetTextFromFileWithEncoding(string inputFile, out Encoding typeOfEncoding)
        {
            string fileContents;

            // Assume file is UTF-8 without a byte order mark unless the .ReadToEnd() function below determines otherwise
            var fileEncoding = new UTF8Encoding(false);

            using (var fileStream = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
            using (var plainTextReader = new StreamReader(fileStream, fileEncoding, true))
            {
                // retrieve all the plain text of the file
                fileContents = plainTextReader.ReadToEnd();
                // Read after ReadToEnd because the reader only detects a byte order mark once it
                // has read. Without a mark this stays the mark-less UTF-8 passed in.
                typeOfEncoding = plainTextReader.CurrentEncoding;
            }

            return fileContents;
        }


        //you can pass a string and it will encrypt it and return the encrypted bytes
        //NOTE: If you pass an already encrypted string, it will simply encrypt it again
        public static byte[] EncryptMemoryToByteArray(string inputText, string symmetricKey, string initializationVector)
        {
            // Data flows from string to StreamWriter (UTF-8, no mark) to CryptoStream to
            // MemoryStream. Empty input still yields one 16-byte padding block, and "abc" also
            // gives 16 bytes.
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);


                using (var fsEncrypted = new MemoryStream())
                {
                    using (var encryptor = myAes.CreateEncryptor(keyBytes, ivBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fsEncrypted, encryptor, CryptoStreamMode.Write))
                        {
                            using (var binaryWriter = new StreamWriter(cryptoStream))
                            {
                                binaryWriter.Write(inputText);
                            }


                            // Called after the writer is disposed: disposing it closes
                            // cryptoStream, which flushes the final padded block, so reading
                            // earlier would miss that block. ToArray still works on the closed
                            // MemoryStream.
                            return fsEncrypted.ToArray();
                        }
                    }
                }
            }
        }




        //you can pass a memory string and it will encrypt it to an ecrypted string
        //NOTE: If you pass an already encrypted string, it will simply encrypt it again
        public static string EncryptMemory(string inputText, string symmetricKey, string initializationVector)
        {
            var encryptedMemoryStream = EncryptMemoryToByteArray(inputText, symmetricKey, initializationVector);
            // Base64 of the ciphertext, so 16 bytes give 24 characters. DecryptMemory reverses
            // both steps.
            var encryptedText = Convert.ToBase64String(encryptedMemoryStream);
            return encryptedText;
        }


        public static void DecryptFileToFile(string inputFile, string outputFile, string symmetricKey,
            string initializationVector)

        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);
                // The output is deleted before the input is opened. Passing the same path for both
                // therefore removes the input, and the open below throws FileNotFoundException.
                DeleteExistingOutputFile(outputFile);


                using (var fsEncrypted = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
                {
                    using (var fsDecrypted = new FileStream(outputFile, FileMode.Create))
                    {
                        // Create a decrytor
                        using (var decryptor = myAes.CreateDecryptor(keyBytes, ivBytes))
                        {
                            // Read mode pulls ciphertext from the file and strips the padding at
                            // the end of the stream. A wrong key or IV usually fails the padding
                            // check with CryptographicException.
                            using (var cryptoStream = new CryptoStream(fsEncrypted, decryptor, CryptoStreamMode.Read))
                            {
                                var bytesRead = 0;
                                var blockSizeBytes = myAes.BlockSize; // could also be 128 
                                var fileBuffer = new byte[blockSizeBytes];
                                do
                                {
                                    bytesRead = cryptoStream.Read(fileBuffer, 0, blockSizeBytes);
                                    // The output gets only what decryption yields; the final
                                    // 0-byte read ends the loop.
                                    fsDecrypted.Write(fileBuffer, 0, bytesRead);
                                } while (bytesRead > 0);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Decrypts the whole file and reads the plaintext as UTF-8 text, for files whose plaintext
        /// was text.
        /// </summary>
        public static string DecryptFileToMemoryString(string inputFile, string symmetricKey,
            string initializationVector)

        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);


                using (var fsEncrypted = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
                {
                    // Create a decrytor
                    using (var decryptor = myAes.CreateDecryptor(keyBytes, ivBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fsEncrypted, decryptor, CryptoStreamMode.Read))
                        {
                            using (var plainTextReader = new StreamReader(cryptoStream))
                            {
                                return plainTextReader.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }


        public static byte[] DecryptFileToMemoryBytes(string inputFile, string symmetricKey,
            string initializationVector)

        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);
                // Collects the plaintext. It outlives the crypto streams, so ToArray sees every
                // byte, including the last block released at end of stream.
                using (var ms = new MemoryStream())
                {
                    using (var fsEncrypted = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
                    {
                        // Create a decrytor
                        using (var decryptor = myAes.CreateDecryptor(keyBytes, ivBytes))
                        {
                            using (var cryptoStream = new CryptoStream(fsEncrypted, decryptor, CryptoStreamMode.Read))
                            {
                                var bytesRead = 0;

                                var blockSizeBytes = AES_BLOCK_SIZE; // could also be 128 
                                var fileBuffer = new byte[blockSizeBytes];

                                do
                                {
                                    bytesRead = cryptoStream.Read(fileBuffer, 0, blockSizeBytes);
                                    ms.Write(fileBuffer, 0, bytesRead);
                                } while (bytesRead > 0);
                            }
                        }
                    }

                    using (var fsReopened = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
                    {
                        fsReopened.Seek(0, SeekOrigin.Begin);
                    }

                    return ms.ToArray();
                }
            }
        }


        /// <summary>
        /// Decrypts ciphertext bytes and decodes the plaintext as UTF-8. The reader honours a byte
        /// order mark if one was part of the plaintext.
        /// </summary>
        public static string DecryptMemoryBytes(byte[] cipherBytes, string symmetricKey,
            string initializationVector)

        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);


                using (var fsEncrypted = new MemoryStream(cipherBytes))
                {
                    // Create a decrytor
                    using (var decryptor = myAes.CreateDecryptor(keyBytes, ivBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fsEncrypted, decryptor, CryptoStreamMode.Read))
                        {
                            using (var plainTextReader = new StreamReader(cryptoStream))
                            {
                                return plainTextReader.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// fileEncoding only affects the returned bytes; the text itself is decoded as UTF-8. For
        /// example, "é" comes back as C3 A9 for UTF-8 or E9 00 for UTF-16.
        /// </summary>
        public static byte[] DecryptBytesToReturnBytesInMemory(byte[] cipherBytes, string symmetricKey,
            string initializationVector, Encoding fileEncoding)

        {
            using (var myAes = new AesCryptoServiceProvider())
            {
                var (keyBytes, ivBytes) = Utils.ConvertKeyAndIvToBytes(symmetricKey, initializationVector);

                using (var fsEncrypted = new MemoryStream(cipherBytes))
                {
                    // Create a decrytor
                    using (var decryptor = myAes.CreateDecryptor(keyBytes, ivBytes))
                    {
                        using (var cryptoStream = new CryptoStream(fsEncrypted, decryptor, CryptoStreamMode.Read))
                        {
                            using (var plainTextReader = new StreamReader(cryptoStream))
                            {

                                var fileText = plainTextReader.ReadToEnd();

                                var plainBytes = fileEncoding.GetBytes(fileText);
                                return plainBytes;

                            }
                        }
                    }
                }
            }
        }







        /// <summary>
        /// Inverse of EncryptMemory: Base64 decode, then AES decrypt to a UTF-8 string.
        /// </summary>
        public static string DecryptMemory(string cipherText, string symmetricKey, string initializationVector)
        {
            var cipherTextAsArray = Convert.FromBase64String(cipherText);
            return DecryptMemoryBytes(cipherTextAsArray, symmetricKey, initializationVector);
        }

        #endregion
    }
}
