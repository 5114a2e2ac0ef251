/*
 * Decrypting variant: Init installs a Rijndael decryptor, then the base wraps the target stream so
 * that ciphertext written in comes out as plaintext.
 */
using System.IO;

namespace SELive.Service.Logic.Controllers
{
    public class FileTransferControllerDecryption : FileTransferControllerEncryptDecryptBase
    {
        public FileTransferControllerDecryption(string password) : base(password)
        {
        }

        /// <summary>
        /// The decryptor must be set before base.Init, because the CryptoStream takes its transform
        /// when it is built.
        /// </summary>
        public virtual void Init(Stream streamToStoreData)
        {
            _encryptor = _rijndael.CreateDecryptor();
            base.Init(streamToStoreData);
        }
    }
}
