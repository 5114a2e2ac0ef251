/*
 * Imitates a subset of the Azure Blob REST calls over local dictation files. PUT with a block id
 * writes one chunk file per block. PUT with comp=blocklist first checks that every listed block
 * file exists, then saves the block list XML. HEAD encrypts the dictation's info JSON into an
 * encrypted file and reports its length. GET returns a byte range of that encrypted file. Chunks
 * must be uploaded before commit, and HEAD must run before GET, because GET reads the file HEAD
 * writes.
 */
using EMS.Impl.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using System.Xml;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace EMS.Impl.RegionalService
{
    // Check https://azure.microsoft.com/en-us/documentation/articles/storage-rest-api-auth/ for guidance/key word intpretation about Azure Blob API.
    public class AzureBlobStorageControllerImpl : ApiController
    {
        /// <summary>
        /// This field is intended to store encrypted file length
        /// from AzureBlobStorageController.GetEncryptedBlobSize function,
        /// and use it in AzureBlobStorageController class for property assignment
        /// </summary>
        public const string AzureBlobStorageControllerEncryptedFileLengthKey = "AzureBlobStorageController_EncryptedFileLength";

        /// <summary>
        /// Stores one uploaded block as its own file, at a path built from fileBlobRef and blockid;
        /// comp and timeout are only logged. Because the lambda returns null,
        /// DoActionWithReadRequestStream answers 200.
        /// </summary>
        [HttpPut]
        public HttpResponseMessage UploadBlobChunk(string fileBlobRef, string accessSignature, string comp, string blockid, string timeout)
        {
            Trace.LogEnter("AzureBlobStorageControllerImpl", "UploadBlobChunk", "fileBlobRef: {0}, comp: {1}, blockid: {2}, timeout: {3}", fileBlobRef, comp, blockid, timeout);
            // A request whose signature StringHelper.compare rejects against fileBlobRef gets 400
            // before its body is read; the other three actions apply the same check.
            if (!StringHelper.compare(accessSignature, fileBlobRef))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
            // We assume the chunk string is made up of alphabets and numbers. If it includes % or other characters, filename could not be directly used in file system operations.
            return DoActionWithReadRequestStream(requestStream =>
                {
                    string dictationBlockFilePath = new DictationFileNameHelper().GetDictationChunkFilePath(fileBlobRef, blockid);
                    FileChunkHelper.SaveDictationChunk(requestStream, dictationBlockFilePath);
                    // return null means action has been done successfully.
                    return null;
                }
            );
        }

        /// <summary>
        /// Accepts only comp "blocklist". The body is XML listing block ids; every listed block
        /// must already have been stored by UploadBlobChunk.
        /// </summary>
        [HttpPut]
        public HttpResponseMessage CommitBlob(string fileBlobRef, string accessSignature, string comp, string timeout)
        {
            Trace.LogEnter("AzureBlobStorageControllerImpl", "CommitBlob", "fileBlobRef: {0}, comp: {1}, timeout: {2}", fileBlobRef, comp, timeout);
            if (!StringHelper.compare(accessSignature, fileBlobRef))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
            if (!StringHelper.compare(comp, "blocklist"))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            return DoActionWithReadRequestStream(requestStream =>
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities referenced
                    // by the request body.
                    document.XmlResolver = null;
                    document.Load(requestStream);
                    IList<string> blockIDList = XmlHelper.ReadBlockIDList(document);
                    foreach (var blockID in blockIDList)
                    {
                        bool isExisted = DirectoryHelper.CommonFastFileExists(new DictationFileNameHelper().GetDictationChunkFilePath(fileBlobRef, blockID));
                        // The first missing block ends the commit with 410 Gone and nothing is
                        // saved; an empty id list skips the loop and is saved as is.
                        if (!isExisted)
                        {
                            return new HttpResponseMessage(HttpStatusCode.Gone);
                        }
                    }
                    // The block list file is written only after all blocks were found, so its
                    // presence marks a complete commit.
                    string dictationBlockListFilePath = new DictationFileNameHelper().GetDictationBlockListFilePath(fileBlobRef);
                    document.Save(dictationBlockListFilePath);
                    // above action has been done successfully.
                    return null;
                }
            );
        }

        /// <summary>
        /// Encrypts the dictation info for fileBlobRef into its encrypted file path and returns
        /// that file's length. A client must call this before DownloadBlobChunk, which reads the
        /// same file.
        /// </summary>
        [HttpHead]
        public HttpResponseMessage GetEncryptedBlobSize(string fileBlobRef, string accessSignature, string timeout)
        {
            Trace.LogEnter("AzureBlobStorageControllerImpl", "GetEncryptedBlobSize", "fileBlobRef: {0}, timeout: {1}", fileBlobRef, timeout);
            if (!StringHelper.compare(accessSignature, fileBlobRef))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
            long length = 0;
            try
            {
                DictationFileNameHelper helper = new DictationFileNameHelper();
                string fileContentJson = FileHelper.ReadAllTextWithRetry(helper.GetDictationInfoFilePath(fileBlobRef));
                string encryptedFilePath = helper.GetDictationEncryptedFilePath(fileBlobRef);
                length = FileChunkHelper.EncryptFileAndGetLength(fileContentJson, encryptedFilePath);
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                // On failure no length property is added, so the HEAD handler leaves
                // Content-Length untouched.
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
            // The HEAD handler reads this property after the controller returns and overwrites
            // Content-Length with it.
            Request.Properties.Add(AzureBlobStorageControllerEncryptedFileLengthKey, length);
            // The one-byte body gives the response a Content object whose headers the HEAD handler
            // can set; its real length is replaced by the encrypted length.
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(new byte[] { 0 }) };
        }

        /// <summary>
        /// Serves the byte range named in x-ms-range from the encrypted file produced by
        /// GetEncryptedBlobSize.
        /// </summary>
        [HttpGet]
        public HttpResponseMessage DownloadBlobChunk(string fileBlobRef, string accessSignature, string timeout)
        {
            Trace.LogEnter("AzureBlobStorageControllerImpl", "DownloadBlobChunk", "fileBlobRef: {0}, timeout: {1}", fileBlobRef, timeout);
            if (!StringHelper.compare(accessSignature, fileBlobRef))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            RangeItemHeaderValue rangeItemHeader = null;
            try
            {
                rangeItemHeader = GetRequestHeaderRange();
            }
            catch(Exception exc)
            {
                Trace.LogError(exc);
                // A missing, open-ended or non-numeric x-ms-range header throws inside
                // GetRequestHeaderRange and becomes 400, while read errors below become 500.
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
            byte[] rangeContent;
            try
            {
                // The header's end is inclusive, so one is added: "bytes=0-511" gives From 0 and
                // To 511, and 0 and 512 are passed, covering 512 bytes.
                rangeContent = FileChunkHelper.GetEncryptedFileChunk(
                        new DictationFileNameHelper().GetDictationEncryptedFilePath(fileBlobRef),
                        rangeItemHeader.From.Value,
                        rangeItemHeader.To.Value + 1);
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(rangeContent) };
        }

        /// <summary>
        /// Takes the first x-ms-range value, drops everything through '=', and splits the rest on
        /// '-'. For example, "bytes=1024-2047" gives 1024 and 2047. Without '=', IndexOf returns -1
        /// and the whole value is split. "bytes=100-" leaves an empty end, which long.Parse
        /// rejects.
        /// </summary>
        private RangeItemHeaderValue GetRequestHeaderRange()
        {
            Trace.LogEnter("AzureBlobStorageControllerImpl", "GetRequestHeaderRange");
            string rangeValue = Request.Headers.GetValues("x-ms-range").ToArray()[0];
            var results = rangeValue.Substring(rangeValue.IndexOf('=') + 1).Split(new char[] { '-' });
            long start = long.Parse(results[0]);
            long end = long.Parse(results[1]);
            return new RangeItemHeaderValue(start, end);
        }

        /// <summary>
        /// Reads the request body and runs action on it. The action returns null for success, which
        /// yields 200, or returns a response that is passed back unchanged. A failed body read
        /// yields 500 without running the action, and an exception thrown by the action also yields
        /// 500.
        /// </summary>
        private HttpResponseMessage DoActionWithReadRequestStream(Func<Stream, HttpResponseMessage> action)
        {
            Trace.LogEnter("AzureBlobStorageControllerImpl", "DoActionWithReadRequestStream");
            Stream requestStream;
            try
            {
                Task<Stream> task = Request.Content.ReadAsStreamAsync();
                // Blocks until the body stream is available; a failed read surfaces here wrapped
                // in AggregateException and is caught below.
                task.Wait();
                requestStream = task.Result;
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
            try
            {
                HttpResponseMessage errorMessage = action(requestStream);
                if (errorMessage != null)
                {
                    return errorMessage;
                }
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }
            finally
            {
                // Runs after every action outcome, so the body stream is closed whether the action
                // succeeded, returned an error or threw.
                requestStream.Close();
                requestStream.Dispose();
            }
            return new HttpResponseMessage(HttpStatusCode.OK);
        }
    }
}
