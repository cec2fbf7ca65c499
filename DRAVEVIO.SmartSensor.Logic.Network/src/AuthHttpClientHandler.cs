/*
 * HttpClientHandler that sits under the shared HttpClient, fills in auth tokens and logs traffic.
 * A request whose Authorization header has a scheme but an empty parameter gets the current token
 * from the session store, while headers that already carry a parameter are left alone. After each
 * response, the request and response lines are logged, with text-like bodies appended unless the
 * request carries a DoNotLogContent header. A cancellation while sending is rethrown as
 * HttpRequestTimeOutException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Network
{
    public class AuthHttpClientHandler : HttpClientHandler
    {
        private readonly ISessionStore _sessionStore;

        /// <summary>
        /// Matched as substrings against the lowercased Content-Type, so "application/json;
        /// charset=utf-8" counts as text through "json".
        /// </summary>
        private readonly string[] types = new[] { "html", "text", "xml", "json", "txt", "x-www-form-urlencoded" };

        private static readonly ILogger _logger = DependencyService.Get<ILogger>();

        public AuthHttpClientHandler(ISessionStore sessionStore)
        {
            _sessionStore = sessionStore;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Example: a header with the scheme "Bearer" and no value gets the stored token; if no
            // session is stored, the token is null and the header keeps only its scheme.
            var auth = request.Headers.Authorization;
            if (auth != null && string.IsNullOrEmpty(auth.Parameter))
            {
                var token = GetAuthToken();
                request.Headers.Authorization = new AuthenticationHeaderValue(auth.Scheme, token);
            }

            // Turns a cancelled request into a timeout exception
            try
            {
                var response = await base.SendAsync(request, cancellationToken);
                // Logging runs only once a response has arrived; a thrown exception skips it.
                await LogInformationsAsync(request, response);
                return response;
            }
            catch (OperationCanceledException ex)
            {
                // HttpClient's timeout also reaches the handler as a cancellation, so an expired
                // timeout and an explicit cancel both end up as this exception.
                throw new HttpRequestTimeOutException(request, ex);
            }
        }

        private string GetAuthToken()
        {
            return _sessionStore?.AuthSession?.AuthToken;
        }

        private async Task LogInformationsAsync(HttpRequestMessage req, HttpResponseMessage resp)
        {
            // The marker is checked on the request alone, yet it suppresses both the request and
            // the response bodies; the header is still sent to the server.
            var logContent = !req.Headers.Any(p => p.Key == "DoNotLogContent");
            var requestMessage = await GetLogMessageForRequestAsync(req, logContent);
            var responseMessage = await GetLogMessageForResponseAsync(resp, logContent);

            _logger.Log($"\n{requestMessage}\n{responseMessage}");
        }

        private async Task<string> GetLogMessageForResponseAsync(HttpResponseMessage resp, bool logContent)
        {
            var msg = "[Response]";
            // Produces lines such as "[Response] HTTPS/1.1 200 OK"; the "HTTPS" prefix is literal
            // text, whatever scheme was used.
            var json = string.Format("{0} HTTPS/{1} {2} {3}", msg, resp.Version, (int)resp.StatusCode, resp.ReasonPhrase);

            if (logContent && resp.Content != null)
            {
                // StringContent always counts as text; other content is logged only when a
                // Content-Type header on the message or on its content matches one of the types.
                if (resp.Content is StringContent || IsTextBasedContentType(resp.Headers) || IsTextBasedContentType(resp.Content.Headers))
                {
                    var content = await ReadContentSafeAsync(resp.Content);
                    json += $"\n{msg} Content: {content}";
                }
            }

            return json;
        }

        private async Task<string> GetLogMessageForRequestAsync(HttpRequestMessage req, bool logContent)
        {
            var msg = "[Request]";
            // Produces lines such as "[Request] POST /Feedback https/1.1", with the scheme in
            // lower case as Uri reports it.
            var json = $"{msg} {req.Method} {req.RequestUri.PathAndQuery} {req.RequestUri.Scheme}/{req.Version}";
            if (logContent && req.Content != null)
            {
                if (req.Content is StringContent || IsTextBasedContentType(req.Headers) || IsTextBasedContentType(req.Content.Headers))
                {
                    var content = await ReadContentSafeAsync(req.Content);
                    json += $"\n{msg} Content: {content}";
                }
            }

            return json;
        }

        private bool IsTextBasedContentType(HttpHeaders headers)
        {
            IEnumerable<string> values;
            // Content without a Content-Type header is treated as non-text, and its body is not
            // logged.
            if (!headers.TryGetValues("Content-Type", out values))
                return false;

            var header = string.Join(" ", values).ToLowerInvariant();
            return types.Any(t => header.Contains(t));
        }

        private async Task<string> ReadContentSafeAsync(HttpContent content)
        {
            return await content.ReadAsStringAsync();
        }
    }
}
