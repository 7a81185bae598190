// Stand-in for BestHTTP: System.Net.WebSockets.ClientWebSocket with callbacks posted to the game thread.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        private Uri _uri;
        private ClientWebSocket _ws;
        private readonly object _sending = new object();
        private int _resets;   // the engine state the socket was opened in (EngineHost.Resets)

        public bool IsOpen { get { var ws = _ws; return ws != null && ws.State == WebSocketState.Open; } }

        public void Connect(Uri uri, string origin, string protocol, params Extensions.IExtension[] extensions)
        {
            _uri = uri;
        }

        // Starts a new connection (a pending one is dropped); events of a dropped socket, or of one opened before the host
        // reset the engine (a new process), are not delivered.
        public void Open()
        {
            _ws?.Abort();
            _resets = EngineHost.Resets;
            var ws = _ws = new ClientWebSocket();
            Task.Run(() => Run(ws, _uri));
        }

        private async Task Run(ClientWebSocket ws, Uri uri)
        {
            try
            {
                await ws.ConnectAsync(uri, CancellationToken.None);
                Post(ws, () => OnOpen?.Invoke(this));
                var buffer = new byte[8192];
                var message = new MemoryStream();
                while (true)
                {
                    var result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        var code = (UInt16)(result.CloseStatus ?? WebSocketCloseStatus.Empty);
                        var text = result.CloseStatusDescription ?? string.Empty;
                        if (ws.State == WebSocketState.CloseReceived)
                            await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                        Post(ws, () => OnClosed?.Invoke(this, code, text));
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage) continue;
                    var data = message.ToArray();
                    message.SetLength(0);
                    // Text messages are dropped; BestHTTP hands them to OnMessage, which this stub
                    // does not have.
                    if (result.MessageType == WebSocketMessageType.Binary)
                        Post(ws, () => OnBinary?.Invoke(this, data));
                }
            }
            catch (Exception ex)
            {
                Post(ws, () => OnError?.Invoke(this, ex));
            }
        }

        private void Post(ClientWebSocket ws, Action action)
        {
            EngineHost.Post(() => { if (ws == _ws && _resets == EngineHost.Resets) action(); });
        }

        // One send at a time, whichever thread calls (ClientWebSocket takes no concurrent sends).
        public void Send(byte[] data)
        {
            // Blocks until the frame is sent; BestHTTP's Send queues the frame and returns.
            lock (_sending) _ws.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult();
        }

        public void Close()
        {
            Close(1000, string.Empty);
        }

        // An open socket sends its close frame (OnClosed follows the server's answer); a connecting one is dropped.
        public void Close(UInt16 code, string message)
        {
            var ws = _ws;
            if (ws == null) return;
            if (ws.State == WebSocketState.Open)
                _ = ws.CloseOutputAsync((WebSocketCloseStatus)code, message, CancellationToken.None);
            else
                ws.Abort();
        }
    }
}
