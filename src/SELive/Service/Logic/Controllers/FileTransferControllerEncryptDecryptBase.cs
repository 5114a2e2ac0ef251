/*
 * Shared Rijndael stream transform for file transfers. The constructor fixes CBC with PKCS7 and
 * derives key and IV from a 32-character password, and a subclass Init then chooses encryptor or
 * decryptor. Calls go: constructor, Init, DoEncryptDecryptChunk as often as needed,
 * EndEncryptDecryptChunk once, then DeInit.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SELive.Service.Logic.Controllers
{
    public abstract class FileTransferControllerEncryptDecryptBase
    {
        public static readonly int KeySize = 256;
        public static readonly int BlockSize = 128;

        /// <summary>
        /// 16-byte blocks times 30000 gives 480000 bytes, a whole number of cipher blocks.
        /// </summary>
        public static readonly int ChunkSize = BlockSize / 8 * 30000;

        protected Rijndael _rijndael;
        protected CryptoStream _cryptoStream;
        protected ICryptoTransform _encryptor;
        protected Stream _outputStream;

        public FileTransferControllerEncryptDecryptBase(string password)
        {
            _rijndael = Rijndael.Create();
            _rijndael.KeySize = KeySize;
            _rijndael.BlockSize = BlockSize;
            _rijndael.Mode = CipherMode.CBC;
            _rijndael.Padding = PaddingMode.PKCS7;

            // Any other length, or null, throws ArgumentException before a key is set.
            if (String.IsNullOrEmpty(password) || password.Length != 32)
            {
                throw new ArgumentException("Password must be 32 characters long!");
            }

            // Code page 1252 maps each character to one byte, so 32 characters give the 32-byte
            // 256-bit key and the first 16 give the 16-byte IV that the 128-bit block needs.
            _rijndael.Key = Encoding.GetEncoding(1252).GetBytes(password.Substring(0, 32));
            _rijndael.IV = Encoding.GetEncoding(1252).GetBytes(password.Substring(0, 16));
        }

        public virtual void Init(Stream streamToStoreData)
        {
            _cryptoStream = new CryptoStream(streamToStoreData, _encryptor, CryptoStreamMode.Write);
        }

        public virtual void DeInit()
        {
            _cryptoStream.Dispose();
            _encryptor.Dispose();
        }

        /// <summary>
        /// Writes the final padded block, so no chunk may follow it.
        /// </summary>
        public virtual void EndEncryptDecryptChunk()
        {
            _cryptoStream.FlushFinalBlock();
        }

        /// <summary>
        /// Flush does not push out a partial block; such bytes wait for more data or for the final
        /// block.
        /// </summary>
        public virtual void DoEncryptDecryptChunk(byte[] data)
        {
            _cryptoStream.Write(data, 0, data.Length);
            _cryptoStream.Flush();
        }
    }
}
