/*
 * Covers the chunked transfer encryption and decryption pair, file paths under the EMS temp root,
 * upload ordering, user-name cleaning and the telemetry user-name hash. Transform drives a
 * controller in the order its calls need: Init with the output stream, one DoEncryptDecryptChunk
 * per slice, EndEncryptDecryptChunk to flush, then DeInit before the stream is read. Because
 * decryption is fed slices of a different size from those used to encrypt, the round-trip test
 * shows the output does not depend on how input is split.
 */
using System;
using System.IO;
using System.Linq;
using EMS.Impl.Authentication;
using EMS.Impl.Helpers;
using SELive.Service.Logic.Controllers;
using SpExec.WebDrive.WebRole.Service;
using Xunit;

namespace EMS.Impl.Tests
{
    /// <summary>
    /// Transfer encryption, file names in the temp root, and the small helpers the jobs use.
    /// </summary>
    public class HelperTests : StartedServiceTests
    {
        /// <summary>
        /// 32 characters; the same string less one character is rejected.
        /// </summary>
        private const string Password = "0123456789abcdef0123456789abcdef";

        /// <summary>
        /// Slices the data into chunkSize pieces, with the last one shorter; for ChunkSize*2+1234
        /// bytes with chunkSize ChunkSize, that is three calls, the last of 1234 bytes.
        /// </summary>
        private static byte[] Transform(FileTransferControllerEncryptDecryptBase controller, Action<Stream> init, byte[] data, int chunkSize)
        {
            var output = new MemoryStream();
            init(output);
            for (int offset = 0; offset < data.Length; offset += chunkSize)
            {
                controller.DoEncryptDecryptChunk(data.Skip(offset).Take(chunkSize).ToArray());
            }
            controller.EndEncryptDecryptChunk();
            controller.DeInit();
            return output.ToArray();
        }

        [Fact]
        public void TransferEncryption_DecryptsBackAcrossChunks_AndNeedsA32CharacterPassword()
        {
            // The bytes run 0 to 250 and repeat, so the input spans several chunks plus a partial
            // one.
            var data = Enumerable.Range(0, FileTransferControllerEncryptDecryptBase.ChunkSize * 2 + 1234).Select(i => (byte)(i % 251)).ToArray();
            var encryption = new FileTransferControllerEncryption(Password);
            var encrypted = Transform(encryption, encryption.Init, data, FileTransferControllerEncryptDecryptBase.ChunkSize);
            var decryption = new FileTransferControllerDecryption(Password);

            // The first 64 bytes differ, so the output is not a plain copy of the input.
            Assert.NotEqual(data.Take(64), encrypted.Take(64));
            // Decrypting in 100000-byte slices, unrelated to ChunkSize, still restores every byte.
            Assert.Equal(data, Transform(decryption, decryption.Init, encrypted, 100000));
            Assert.Throws<ArgumentException>(() => new FileTransferControllerEncryption(Password.Substring(1)));
        }

        [Fact]
        public void TransferFileNames_StayInsideTheTempRoot()
        {
            var helper = new DictationFileNameHelper();
            // The root follows the Custom temp root setting written by TestSEERoot.
            string root = helper.GetEMSTempRootPath();

            // Chunk files go to root/<ref>/<blockid>.tmp and the encrypted file to
            // root/<ref>/<ref>.encrypted.
            Assert.Equal(Path.Combine(root, "ref1", "0001.tmp"), helper.GetDictationChunkFilePath("ref1", "0001"));
            Assert.Equal(Path.Combine(root, "ref1", "ref1.encrypted"), helper.GetDictationEncryptedFilePath("ref1"));
            // A block id or reference that would climb out of the root raises ArgumentException
            // instead of giving a path.
            Assert.Throws<ArgumentException>(() => helper.GetDictationChunkFilePath("ref1", "../../x"));
            Assert.Throws<ArgumentException>(() => helper.GetDictationInfoFilePath(".."));
        }

        [Fact]
        public void SortEndUploadFiles_PutsXmlFilesFirst()
        {
            // Twenty names alternate, with odd i giving ".dss" and even i giving ".dss.xml", so
            // exactly ten are xml and all ten must come first.
            var files = Enumerable.Range(1, 20).Select(i => i % 2 == 0 ? "rec" + i + ".dss.xml" : "rec" + i + ".dss")
                .Select(name => new WebDriveFileClientStatusForUploadWithToken { CurrentFile = new WebDriveFileInfoWithHash { Name = name } }).ToList();
            var sorted = new DictationFileNameHelper().SortEndUploadFiles(files);
            Assert.All(sorted.Take(10), file => Assert.EndsWith(".xml", file.CurrentFile.Name));
        }

        [Fact]
        public void UserNameCleaner_StripsDomainPrefixAndSuffix()
        {
            var cleaner = new UserNameCleaner();
            // Surrounding spaces and a "DOMAIN\" prefix are removed.
            Assert.Equal("alice", cleaner.CleanUserName(" CORP\\alice "));
            // An "@domain" suffix is removed, as is the tab inside the name.
            Assert.Equal("alice", cleaner.CleanUserName("al\tice@corp.example"));
        }

        [Fact]
        public void TelemetryUserName_IsAStable44CharacterHash()
        {
            string hash = TelemetryHelper.GetDomainUserNameForTelemetry("CORP", "alice");
            // 44 is the Base64 length of 32 bytes: eleven groups of four characters, the last one
            // padded.
            Assert.Equal(44, hash.Length);
            // The same domain and user give the same value each time, while another user gives a
            // different one.
            Assert.Equal(hash, TelemetryHelper.GetDomainUserNameForTelemetry("CORP", "alice"));
            Assert.NotEqual(hash, TelemetryHelper.GetDomainUserNameForTelemetry("CORP", "bob"));
        }
    }
}
