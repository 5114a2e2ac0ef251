/*
 * Encrypting variant: Init installs a Rijndael encryptor, then the base wraps the target stream so
 * that plaintext written in is stored encrypted.
 */
using System.IO;

namespace SELive.Service.Logic.Controllers
{
    public class FileTransferControllerEncryption : FileTransferControllerEncryptDecryptBase
    {
        public FileTransferControllerEncryption(string password) : base(password)
        {
        }

        /// <summary>
        /// The encryptor must be set before base.Init, because the CryptoStream takes its transform
        /// when it is built.
        /// </summary>
        public virtual void Init(Stream streamToStoreData)
        {
            _encryptor = _rijndael.CreateEncryptor();
            base.Init(streamToStoreData);
        }
    }
}
