// Stand-in for BestHTTP: one request sent with HttpClient, its callback posted to the game thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public enum HTTPMethods
    {
        Get,
        Post
    }

    public enum HTTPRequestStates
    {
        Initial,
        Finished,
        Error,
        TimedOut
    }

    public class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly Uri _uri;
        private readonly HTTPMethods _method;
        private readonly OnRequestFinishedDelegate _callback;
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();

        // The whole request is given up after this time.
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public byte[] RawData { get; set; }

        // Finished when the server answered (the callback gets its response), else why not (the callback gets null).
        public HTTPRequestStates State { get; private set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            _uri = uri;
            _method = method;
            _callback = callback;
        }

        public void SetHeader(string name, string value)
        {
            // Each call appends another value, so a name set twice is sent twice, whereas
            // BestHTTP's SetHeader replaces earlier values of that name.
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            Task.Run(Run);
            return this;
        }

        private async Task Run()
        {
            HTTPResponse response = null;
            try
            {
                var message = new HttpRequestMessage(_method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, _uri);
                if (RawData != null) message.Content = new ByteArrayContent(RawData);
                foreach (var header in _headers)
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using (var cts = new CancellationTokenSource(ConnectTimeout))
                using (var answer = await Client.SendAsync(message, cts.Token))
                    response = new HTTPResponse(answer.IsSuccessStatusCode, answer.ReasonPhrase);
                State = HTTPRequestStates.Finished;
            }
            catch (OperationCanceledException)
            {
                // A timeout here always ends as TimedOut; BestHTTP reports an overrun of
                // ConnectTimeout as ConnectionTimedOut instead.
                State = HTTPRequestStates.TimedOut;
            }
            catch (Exception)
            {
                State = HTTPRequestStates.Error;
            }
            EngineHost.Post(() => _callback?.Invoke(this, response));
        }
    }
}
