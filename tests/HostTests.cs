/*
 * Starts the broker as the host program does, on a free loopback port, and calls it through a WCF
 * channel. It also drives the blob storage Web API in-process through an HttpClient wrapped around
 * an HttpServer built from BackEndHost's configuration. Each broker test expects one fault detail
 * type for a given sign-in case. The blob tests upload blocks and commit a block list, checking
 * the files written under the temp root, then download by sending a HEAD for the encrypted length
 * and ranged GETs whose bytes decrypt back to the source file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.ServiceModel;
using EMS.Host;
using EMS.Impl.Helpers;
using SELive.Service.Logic.Controllers;
using SELive.SELiveBroker.Service;
using SELive.SELiveBroker.Service.Faults;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace EMS.Impl.Tests
{
    /// <summary>
    /// The broker and the blob storage API as the host program sets them up.
    /// </summary>
    public sealed class HostTests : StartedServiceTests
    {
        private const string Password = "0123456789abcdef0123456789abcdef";
        /// <summary>
        /// Requests are handled by the in-memory HttpServer, so no socket is opened and the
        /// "localhost" host name is never resolved.
        /// </summary>
        private readonly HttpClient _BlobApi = new HttpClient(new System.Web.Http.HttpServer(BackEndHost.CreateWebApiConfiguration()));

        private static TFault CallBroker<TFault>(string email, string password)
        {
            // Port 0 makes the system pick a free port; it is read and released so the broker can
            // bind that address.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var host = BackEndHost.StartBroker(address);
            // The endpoint is the broker's base address plus "/SELiveBroker.svc".
            var factory = new ChannelFactory<ISELiveBroker>(new BasicHttpBinding(), address + "/SELiveBroker.svc");
            try
            {
                // The assertion fails unless the fault detail has exactly the expected type, and
                // the detail is returned for further checks.
                return Assert.Throws<FaultException<TFault>>(() => factory.CreateChannel().GetAssociatedSubscriptionList(email, password, 1, "1.0")).Detail;
            }
            finally
            {
                // Runs even when the assertion fails, so neither the channel factory nor the
                // broker host stays open into the next test.
                factory.Abort();
                host.Close();
            }
        }

        [Fact]
        public void Broker_WrongPassword_GivesAuthenticationFaultWithoutCode()
        {
            // users.txt gives alice the password "secret", so "wrong" is refused and the fault
            // carries no code.
            Assert.Null(CallBroker<AuthenticationFault>(@"DOMAIN\alice", "wrong").AuthenticationFaultCode);
        }

        [Fact]
        public void Broker_UserPassingDirectoryAndSEERoot_GivesLicenceFaultCode()
        {
            // The e-mail form resolves to alice, who passes the directory and SEERoot checks but
            // not the licence check.
            Assert.Equal("AUTH_1000_SEE_EMS_USER_LICENSE_NOT_FOUND", CallBroker<AuthenticationFault>("alice@example.org", "secret").AuthenticationFaultCode);
        }

        [Fact]
        public void Broker_UnusableSEERoot_GivesNoSuitableServiceFoundFault()
        {
            // Registers a ConfigurationHelper given 50 and 100 millisecond spans before the root
            // is moved away and the broker is called.
            ObjectFactory.RegisterInstance(new ConfigurationHelper(ServiceType.MobileService, TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(100)));
            Directory.Move(SEERoot.Root, SEERoot.Root + ".gone");
            try
            {
                CallBroker<NoSuitableServiceFoundFault>("alice", "secret");
            }
            finally
            {
                // Moving the root back lets the test's Dispose delete it.
                Directory.Move(SEERoot.Root + ".gone", SEERoot.Root);
            }
        }

        private HttpResponseMessage Send(HttpMethod method, string query, string body = null, string range = null)
        {
            // The accessSignature has to match the blob name "blob1"; a different value is
            // refused.
            var request = new HttpRequestMessage(method, "http://localhost/seeazstorage/blob1?" + query);
            if (body != null)
            {
                request.Content = new StringContent(body);
            }
            if (range != null)
            {
                // x-ms-range takes an inclusive "bytes=from-to" range.
                request.Headers.Add("x-ms-range", range);
            }
            return _BlobApi.SendAsync(request).Result;
        }

        [Fact]
        public void BlobApi_Upload_StoresChunksAndBlockList()
        {
            // Each block is stored as its own chunk file under its block id, and committing the
            // list writes the block list XML to its own file.
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "accessSignature=blob1&comp=block&blockid=0001&timeout=30", "hello ").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "accessSignature=blob1&comp=block&blockid=0002&timeout=30", "world").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "accessSignature=blob1&comp=blocklist&timeout=30", "<BlockList><Latest>0001</Latest><Latest>0002</Latest></BlockList>").StatusCode);

            var helper = new DictationFileNameHelper();
            Assert.Equal("world", File.ReadAllText(helper.GetDictationChunkFilePath("blob1", "0002")));
            Assert.Contains("<Latest>0002</Latest>", File.ReadAllText(helper.GetDictationBlockListFilePath("blob1")));
        }

        [Fact]
        public void BlobApi_WrongSignatureOrMissingBlock_IsRefused()
        {
            // A signature not matching the blob gives 400.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, "accessSignature=other&comp=block&blockid=0001&timeout=30", "x").StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "accessSignature=blob1&comp=block&blockid=0001&timeout=30", "x").StatusCode);
            // A block list naming 0009, which was never uploaded, gives 410 Gone.
            Assert.Equal(HttpStatusCode.Gone, Send(HttpMethod.Put, "accessSignature=blob1&comp=blocklist&timeout=30", "<BlockList><Latest>0001</Latest><Latest>0009</Latest></BlockList>").StatusCode);
        }

        [Fact]
        public void BlobApi_Download_HeadGivesEncryptedLengthAndRangesDecryptToTheFile()
        {
            var original = Enumerable.Range(0, 1000000).Select(i => (byte)(i * 7)).ToArray();
            string sourcePath = Path.Combine(SEERoot.Root, "source.dss");
            File.WriteAllBytes(sourcePath, original);
            var helper = new DictationFileNameHelper();
            Directory.CreateDirectory(helper.GetDictationChunkFileDir("blob1"));
            // The info file gives the source path and the password, which the download side needs.
            File.WriteAllText(helper.GetDictationInfoFilePath("blob1"), "{\"FilePath\":\"" + sourcePath + "\",\"Password\":\"" + Password + "\"}");

            var head = Send(HttpMethod.Head, "accessSignature=blob1&timeout=30");
            long length = head.Content.Headers.ContentLength.Value;
            // After the HEAD, the encrypted file exists and its size is the Content-Length
            // reported.
            Assert.Equal(new FileInfo(helper.GetDictationEncryptedFilePath("blob1")).Length, length);

            var decrypted = new MemoryStream();
            var decryption = new FileTransferControllerDecryption(Password);
            decryption.Init(decrypted);
            // Ranges are inclusive, 300000 bytes each, with the last one cut at length-1; for a
            // length of 1000100 they would be 0-299999, 300000-599999, 600000-899999 and
            // 900000-1000099.
            for (long from = 0; from < length; from += 300000)
            {
                var range = Send(HttpMethod.Get, "accessSignature=blob1&timeout=30", range: "bytes=" + from + "-" + Math.Min(from + 299999, length - 1));
                // The ranges are fed in order and need not line up with ChunkSize.
                decryption.DoEncryptDecryptChunk(range.Content.ReadAsByteArrayAsync().Result);
            }
            decryption.EndEncryptDecryptChunk();
            decryption.DeInit();
            Assert.Equal(original, decrypted.ToArray());
        }
    }
}
