using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EMS.Impl.RegionalService
{
    /// <summary>
    /// For HEAD requests, sets Content-Length to the encrypted size recorded by
    /// GetEncryptedBlobSize, although the body itself is one byte.
    /// </summary>
    public class HeadHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // We should call server first, this Handler would handle response only.
            // Otherwise, if we create file stream on server side, this handler need to
            // close file stream, since we need to use this stream as part of response.
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
            if (request.Method == HttpMethod.Head && 
                request.Properties.ContainsKey(AzureBlobStorageControllerImpl.AzureBlobStorageControllerEncryptedFileLengthKey))
            {
                long length = (long)(request.Properties[AzureBlobStorageControllerImpl.AzureBlobStorageControllerEncryptedFileLengthKey]);
                // Content is non-null here because GetEncryptedBlobSize adds the property only on
                // the path that also sets a body.
                response.Content.Headers.ContentLength = length;
            }
            return response;
        }
    }
}
