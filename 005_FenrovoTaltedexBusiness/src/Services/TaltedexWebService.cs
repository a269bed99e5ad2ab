/*
 * Sends requests to the web server whose base address comes from the urlTaltedexWeb setting, and
 * prefixes relative routes with server/api. Each public method first checks that the setting is a
 * well-formed absolute URI. If it is not, the method returns without sending anything: it does
 * nothing, returns false, or returns null. The callback-style RestSharp calls are bridged to tasks
 * through a TaskCompletionSource, while the upload runs without anything to await.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RestSharp;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.IO;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Business.Services
{
    /// <summary>
    /// Singleton wrapper over one RestClient whose base address is read from the "urlTaltedexWeb"
    /// setting on each call, so a changed setting takes effect without restarting.
    /// </summary>
    internal class TaltedexWebService
    {
        private RestClient _client;
        private const string WebApiPrefix = "server/api";

        /// <summary>
        /// ExecutionAndPublication makes the private constructor run at most once, even when
        /// several threads first read Instance at the same time.
        /// </summary>
        private static readonly Lazy<TaltedexWebService> _instance = new Lazy<TaltedexWebService>(() => { return new TaltedexWebService(); }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        public static TaltedexWebService Instance => _instance.Value;

        private TaltedexWebService()
        { }

        /// <summary>
        /// The setting is read fresh on every call, so an empty or relative address makes callers
        /// exit before Client would build a Uri from it.
        /// </summary>
        private bool HasValidAddress
        {
            get
            {
                var address = ApplicationContext.Current.GetSetting<string>("urlTaltedexWeb", false);
                return Uri.IsWellFormedUriString(address, UriKind.Absolute);
            }
        }

        /// <summary>
        /// One client is kept for the lifetime of the singleton, and only its BaseUrl is replaced
        /// when the setting text no longer matches.
        /// </summary>
        private RestClient Client
        {
            get
            {
                var address = ApplicationContext.Current.GetSetting<string>("urlTaltedexWeb", false);
                if (_client != null)
                {
                    if (_client.BaseUrl.ToString() != address)
                        _client.BaseUrl = new Uri(address);
                    return _client;
                }

                _client = new RestClient(address);
                return _client;
            }
        }

        /// <summary>
        /// The response is ignored, so failures go unnoticed by the caller. A null or empty
        /// dictionary sends the POST with no parameters.
        /// </summary>
        public void ExecutePostMethod(string route, Dictionary<string, object> parameters)
        {
            Guard.ArgumentNullOrEmpty(route, nameof(route));
            if (!HasValidAddress)
            {
                return;
            }

            var request = new RestRequest(PrepareRoute(route), Method.POST);

            if (!parameters.IsNullOrEmpty())
                foreach (var parameter in parameters)
                {
                    request.AddParameter(parameter.Key, parameter.Value);
                }

            Client.Execute(request);
        }

        public Task<bool> ExecutePostMethodAsync(string route, string jsonData)
        {
            Guard.ArgumentNullOrEmpty(route, nameof(route));
            if (!HasValidAddress)
            {
                return Task.FromResult(false);
            }

            var tcs = new TaskCompletionSource<bool>();

            var r = new RestRequest(PrepareRoute(route), Method.POST);
            r.AddHeader("Accept", "application/json");
            r.Parameters.Clear();
            // The JSON string becomes the raw request body with content type application/json.
            r.AddParameter("application/json", jsonData, ParameterType.RequestBody);

            // Only a 200 reply gives true, and any other status gives false. The task completes
            // with a result and does not fault, so callers cannot tell a server error from another
            // non-OK reply.
            Client.ExecuteAsync(r, response =>
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    tcs.SetResult(true);
                }
                else
                {
                    tcs.SetResult(false);
                }
            });

            return tcs.Task;
        }

        public async Task<bool> DownloadFileAsync(string route, string jsonData, string filePath)
        {
            Guard.ArgumentNullOrEmpty(route, nameof(route));
            if (!HasValidAddress)
            {
                return false;
            }

            var r = new RestRequest(PrepareRoute(route), Method.POST);
            r.AddHeader("Accept", "application/json");
            r.Parameters.Clear();
            r.AddParameter("application/json", jsonData, ParameterType.RequestBody);

            // This awaits the whole response in memory before anything is written.
            var response = await Client.ExecuteTaskAsync(r);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The file at filePath is created or overwritten with the raw response bytes.
                // Nothing is written for a non-200 reply.
                System.IO.File.WriteAllBytes(filePath, response.RawBytes);
                return true;
            }

            return false;
        }

        /// <summary>
        /// This resolves to the response body text on a 200 reply, and to null otherwise. Without a
        /// valid address it also resolves to null. For a GET, the parameters are sent in the query
        /// string.
        /// </summary>
        public Task<string> ExecuteGetMethodAsync(string route, Dictionary<string, object> parameters)
        {
            Guard.ArgumentNullOrEmpty(route, nameof(route));
            if (!HasValidAddress)
            {
                return Task.FromResult((string)null);
            }

            var tcs = new TaskCompletionSource<string>();
            var request = new RestRequest(PrepareRoute(route), Method.GET);

            if (!parameters.IsNullOrEmpty())
                foreach (var parameter in parameters)
                {
                    request.AddParameter(parameter.Key, parameter.Value);
                }

            Client.ExecuteAsync(request, response =>
            {
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    tcs.SetResult(response.Content);
                }
                else
                {
                    tcs.SetResult(null);
                }
            });

            return tcs.Task;
        }

        public void UploadDataFile(string fileName, bool deleteWhenDone = true)
        {
            Guard.ArgumentNullOrEmpty(fileName, nameof(fileName));
            if (!HasValidAddress)
            {
                return;
            }

            var employee = ApplicationContext.Current.CurrentEmployeeInfo;
            // The fixed upload route is already prefixed, so PrepareRoute is not needed here.
            var request = new RestRequest(WebApiPrefix + "/operation/upload", Method.POST);
            request.AddParameter("employeeId", employee.ID);
            request.AddParameter("userId", employee.UserID);
            // Sent as a multipart form: employee and user IDs from the current context, plus the
            // file under the field name "data".
            request.AddFile("data", fileName);

            Client.ExecuteAsync(request, response =>
            {
                // The local file is removed only after a 200 reply and only when deleteWhenDone is
                // set. On any other outcome the file stays in place.
                if (response.StatusCode == System.Net.HttpStatusCode.OK && deleteWhenDone)
                {
                    FileHelper.SafeDelete(fileName);
                }
            });
        }

        /// <summary>
        /// Routes map as follows: "orders" and "/orders" both become "server/api/orders", while
        /// "server/api/orders" is returned unchanged.
        /// </summary>
        private static string PrepareRoute(string route)
        {
            if (route.StartsWith(WebApiPrefix))
            {
                return route;
            }

            return WebApiPrefix + (route.StartsWith("/") ? string.Empty : "/") + route;
        }
    }
}
