/*
 * Runs a console process that starts the mobile service, then serves the WCF broker and a Web API
 * blob route under one base address until Ctrl+C. Each HttpListener request is turned into an
 * HttpRequestMessage and passed through an in-process Web API HttpServer, and the reply is copied
 * back onto the listener's response. Shutdown runs in reverse order: listener, broker host, then
 * ServiceHelper.Stop.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using EMS.Impl.Broker;
using EMS.Impl.Helpers;
using EMS.Impl.RegionalService;
using SELive.SELiveBroker.Service;

namespace EMS.Host
{
    /// <summary>
    /// The blob storage API's controller; Web API finds only classes named ...Controller.
    /// </summary>
    public class AzureBlobStorageController : AzureBlobStorageControllerImpl
    {
    }

    /// <summary>
    /// Does the part of the web application that hosted this library: starts the services, hosts
    /// the broker (WCF) and the blob storage API (Web API) on one address, and stops them.
    /// </summary>
    public static class BackEndHost
    {
        public static int Main()
        {
            // The default is used when ListenAddress is missing; both endpoints build their paths
            // from this address after trimming any trailing slash.
            string address = ConfigurationManager.AppSettings["ListenAddress"] ?? "http://127.0.0.1:8080";
            try
            {
                // The services start before any endpoint opens. A configuration error here ends
                // the process with exit code 1 and opens nothing.
                ServiceHelper.Start(ServiceType.MobileService);
            }
            catch (ConfigurationErrorsException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            var broker = StartBroker(address);
            var webApi = StartWebApi(address, CreateWebApiConfiguration());
            var stopped = new ManualResetEventSlim();
            // Setting e.Cancel stops the runtime from ending the process on Ctrl+C, so the wait
            // below returns and the orderly shutdown runs.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            Console.WriteLine("Listening on {0} (SELiveBroker.svc, seeazstorage/); Ctrl+C stops.", address);
            stopped.Wait();

            // The listener closes first so no new requests arrive, then the broker, then the
            // services they rely on.
            webApi.Close();
            broker.Close();
            ServiceHelper.Stop();
            Console.WriteLine("Stopped.");
            return 0;
        }

        /// <summary>
        /// SELiveBroker at &lt;address&gt;/SELiveBroker.svc over BasicHttpBinding.
        /// </summary>
        public static ServiceHost StartBroker(string address)
        {
            var host = new ServiceHost(typeof(SELiveBroker));
            // Mono shares the port with the Web API listener only for an exact host name.
            var binding = new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact };
            host.AddServiceEndpoint(typeof(ISELiveBroker), binding, address.TrimEnd('/') + "/SELiveBroker.svc");
            host.Open();
            return host;
        }

        public static HttpConfiguration CreateWebApiConfiguration()
        {
            var config = new HttpConfiguration();
            // The action follows the HTTP method and the query parameters that come.
            config.Routes.MapHttpRoute("AzureBlobStorage", "seeazstorage/{fileBlobRef}", new { controller = "AzureBlobStorage" });
            // Message handlers run for every request before routing and the controller.
            config.MessageHandlers.Add(new HeadHandler());
            return config;
        }

        /// <summary>
        /// Feeds the requests of an HttpListener on &lt;address&gt;/seeazstorage/ to Web API.
        /// </summary>
        public static HttpListener StartWebApi(string address, HttpConfiguration config)
        {
            var listener = new HttpListener();
            // HttpListener prefixes must end in a slash. Only paths under /seeazstorage/ reach
            // this listener, and the rest of the address is left to the broker.
            listener.Prefixes.Add(address.TrimEnd('/') + "/seeazstorage/");
            listener.Start();
            var server = new HttpMessageInvoker(new HttpServer(config));
            // The accept loop runs in the background, so StartWebApi returns the started listener
            // at once. Each request gets its own task, so a slow one does not hold up accepting.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                        // Closing the listener makes GetContextAsync throw, and with IsListening
                        // false the loop ends quietly. An exception while still listening is not
                        // caught and ends the loop's task.
                        return;
                    }
                    _ = Task.Run(() => Respond(context, server));
                }
            });
            return listener;
        }

        private static async Task Respond(HttpListenerContext context, HttpMessageInvoker server)
        {
            var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url)
            {
                Content = new StreamContent(context.Request.InputStream)
            };
            foreach (string name in context.Request.Headers)
            {
                var values = context.Request.Headers.GetValues(name);
                // HttpRequestMessage refuses content headers such as Content-Type, so those are
                // added to the content instead.
                if (!request.Headers.TryAddWithoutValidation(name, values))
                {
                    request.Content.Headers.TryAddWithoutValidation(name, values);
                }
            }

            using (var response = await server.SendAsync(request, CancellationToken.None))
            {
                context.Response.StatusCode = (int)response.StatusCode;
                if (response.Content != null)
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    // The body is buffered whole so its length is known. A Content-Length from the
                    // response wins over the buffered size, which lets a HEAD reply state the
                    // length of the body it leaves out.
                    context.Response.ContentLength64 = response.Content.Headers.ContentLength ?? body.Length;
                    // HEAD replies carry the length but never the body bytes.
                    if (request.Method != HttpMethod.Head)
                    {
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                }
                context.Response.Close();
            }
        }
    }
}
