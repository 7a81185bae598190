/*
 * Implements ITCP over a BestHTTP WebSocket as a stop-and-wait channel. SendData queues a framed
 * message. BeginSend sends only the queue head and asks the owner to start the resend timer.
 * Incoming binary chunks go into the shared receive buffer, and Parse looks for a valid reply
 * carrying the head's serial byte. An accepted reply removes the head and is raised through
 * OnDataReceived, after which the next queued message is sent. The owner must run the connect and
 * resend timers this class requests and call ConnectTimeOutOnElapsed and SendTimeOutOnElapsed when
 * they expire. Connecting gives up after four timed-out attempts and a message after three
 * resends.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts._Models;
using Assets.Scripts.Utilities;
using SmartLocalization.DynamicText;
using Assets.Scripts.Enums;
using UnityEngine;
using BestHTTP.WebSocket;
using BestHTTP.WebSocket.Extensions;
using DynamicText;

namespace Assets.Scripts.TCP
{
    public class TCPClient : TCPBasic, ITCP
    {
        /// <summary>
        /// Only the initial capacity of the queue; the list grows past it.
        /// </summary>
        private const int SEND_BUFFER_SIZE = 10;
        /// <summary>
        /// Both timeouts are in seconds, the unit passed to the timer events.
        /// </summary>
        private const float SEND_TIME_OUT = 2.5f;
        private const float CONNECTION_TIME_OUT = 5.0f;

        private const int MAX_RECONNECTS = 4;
        private const int MAX_RESENDS = 3;

        private string _serverIp;
        /// <summary>
        /// Outgoing frames in order; index 0 is the one awaiting a reply and is removed only when
        /// Parse accepts an answer for it.
        /// </summary>
        private readonly List<byte[]> _sendBuffer = new List<byte[]>(SEND_BUFFER_SIZE);

        private int _retransmitionCount;
        /// <summary>
        /// True from sending the head until a reply, a resend, a disconnect or an error clears it;
        /// while set, BeginSend sends nothing.
        /// </summary>
        private bool _sendingInProgress;
        private int _reconnects;

        private Guid _userGuid;

        private string _url;
        private int _portalId;
        private bool _reconnect;
        /// <summary>
        /// The last reply accepted for a new serial; NewMessage compares against it to spot
        /// duplicates.
        /// </summary>
        private byte[] _lastReceivedMessage;
        private byte[] _lastSentMessage;
        private int _playerGroupId;

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebSocket WebSocket { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Handlers are nulled before adding, so calling this again does not stack duplicate
        /// callbacks. The ids stored here go into the connection URL, so this must run before
        /// Connect.
        /// </summary>
        public void Initialize(Guid userGuid, int portalId, int playerGroupId)
        {
            WebSocket.OnOpen = null;
            WebSocket.OnOpen += OnConnect;

            WebSocket.OnClosed = null;
            WebSocket.OnClosed += OnSocketClose;

            WebSocket.OnError = null;
            WebSocket.OnError += OnError;

            _userGuid = userGuid;
            _portalId = portalId;
            _playerGroupId = playerGroupId;
        }

        /// <summary>
        /// Queues the frame and tries to send it; if another frame awaits its reply or the socket
        /// is closed, it waits in the queue until OnConnect or the next reply.
        /// </summary>
        public void SendData(byte[] message)
        {
            try
            {
                UnityLogger.LogCommunication(LoggingLevels.Tcp, Port + " SendData " + BitConverter.ToString(message));
                _sendBuffer.Add(message);
                BeginSend();
            }
            catch (System.Net.Sockets.SocketException exp)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "Error in SendData Socket Exception:" + exp.StackTrace);
                RiseOnDisconect(string.Empty + " SendData");
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "Error in SendData Exception:" + ex.StackTrace);
                RiseOnFatalError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends directly, outside the queue, with no reply matching, resend timer or retry.
        /// </summary>
        public void RawSendData(byte[] message)
        {
            try
            {
                WebSocket.Send(message);
            }
            catch (System.Net.Sockets.SocketException exp)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "Error in RawSendData Socket Exception:" + exp.StackTrace);
                RiseOnDisconect(string.Empty + " RawSendData");
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "Error in RawSendData Exception:" + ex.StackTrace);
                RiseOnFatalError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing while the socket is open. It resets the attempt counter and keeps the URL
        /// and reconnect flag for the retries that BeginConnect makes later.
        /// </summary>
        public void Connect(string url, bool reconnect = false)
        {
            try
            {
                if (WebSocket.IsOpen) return;

                _url = url;
                _reconnect = reconnect;

                UnityLogger.LogCommunication(LoggingLevels.Tcp, "Connect");
                _reconnects = 0;

                BeginConnect();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  94 ||   Connect: " + ex.StackTrace);
                RiseOnFatalError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Stops both timers and closes with status 1000, normal closure; clearing the sending flag
        /// lets the still-queued messages go out after the next connection opens.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                UnityLogger.LogCommunication(LoggingLevels.Tcp, Port + " Disconnect ");
                RiseOnResetConnectTimer(false, 0f);
                UnityEngine.Debug.Log("Disconnect");
                RiseResetResendTimer(false, 0f);

                WebSocket.Close(1000, string.Empty);

                EndSending();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  94 ||   Connect: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Called by the owner when the connect timer fires; Connect sets the counter to 0, so the
        /// first three timeouts retry and the fourth disconnects, four attempts in all.
        /// </summary>
        public void ConnectTimeOutOnElapsed()
        {
            _reconnects++;
            if (_reconnects >= MAX_RECONNECTS)
            {
                Disconnect();
                RiseOnDisconect(@"timeout");
            }
            else
            {
                Debug.Log("reconnecting");
                BeginConnect();
            }
        }

        /// <summary>
        /// Called by the owner when the resend timer fires; each call counts one retransmission
        /// toward MAX_RESENDS.
        /// </summary>
        public void SendTimeOutOnElapsed()
        {
            try
            {
                ReSend();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, Port + " TCPClient  146 ||   SendTimeOutOnElapsed: " + ex.StackTrace);
                RiseOnFatalError(ex.StackTrace);
            }
        }

        /// <summary>
        /// A reply is a repeat when its serial (byte 2) matches the last accepted reply and that
        /// reply was not a NAck; e.g. after accepting serial 7, another serial 7 returns false.
        /// </summary>
        private bool NewMessage(byte[] message)
        {
            if (_lastReceivedMessage == null) return true;
            if (_lastReceivedMessage[2] == message[2] && _lastReceivedMessage[1] != (byte)GeneralResponseEnum.NAck) return false;

            return true;
        }

        /// <summary>
        /// Leaves the queue untouched. The resend timer stops when nothing is queued, and nothing
        /// is sent while the socket is closed or a reply is pending. Receive-buffer bytes left from
        /// the previous exchange are discarded before the new request goes out.
        /// </summary>
        private void BeginSend()
        {
            if (_sendBuffer.Count == 0)
            {
                RiseResetResendTimer(false, 0);
                return;
            }

            if (!WebSocket.IsOpen)
            {
                return;
            }

            if (_sendingInProgress)
            {
                return;
            }

            _sendingInProgress = true;
            ReceivedBufferLength = 0;

            /// sending the first message from the buffer
            UnityLogger.LogData(LoggingLevels.Tcp, "Sending message - " + DateTime.Now);

            WebSocket.Send(_sendBuffer[0]);

            // Parse compares this copy with the queue head before removing the head for a repeated
            // reply.
            _lastSentMessage = _sendBuffer[0];

            RiseResetResendTimer(true, SEND_TIME_OUT);
        }

        private void EndSending()
        {
            _sendingInProgress = false;
        }

        /// <summary>
        /// Raises a "timeout" disconnect instead of connecting when 30 seconds or more have passed
        /// since LastKeepAliveSent, which Parse refreshes on each accepted reply. The connect timer
        /// is armed before opening so that a hung attempt comes back through
        /// ConnectTimeOutOnElapsed. Exceptions here are only logged.
        /// </summary>
        private void BeginConnect()
        {
            try
            {
                var diff = DateTime.Now - GameModel.LastKeepAliveSent;

                if (diff >= TimeSpan.FromSeconds(30))
                {
                    RiseOnDisconect("timeout");

                    return;
                }

                RiseOnResetConnectTimer(true, CONNECTION_TIME_OUT);

                // The query string carries the user Guid, portal id, reconnect flag and player
                // group id set in Initialize and Connect.
                WebSocket.Connect(new Uri(_url + "?userGuid=" + _userGuid + "&portalId=" + _portalId + "&reconnect=" + _reconnect + "&groupId=" + _playerGroupId), string.Empty, string.Empty, new IExtension[0]);

                WebSocket.Open();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  206 ||   BeginConnect: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Binary messages are handled only after the socket opens. Stopping the connect timer ends
        /// the retry cycle, and resending the queue head delivers frames queued while disconnected.
        /// </summary>
        private void OnConnect(WebSocket ws)
        {
            try
            {
                Debug.Log("connected");

                WebSocket.OnBinary = null;
                WebSocket.OnBinary += OnMessageRecieved;

                RiseOnResetConnectTimer(false, CONNECTION_TIME_OUT);

                EndSending();
                BeginSend();

                ReconnectPause = RECONNECT_PAUSE_NORMAL;

                RiseOnConnect(_reconnect);
            }
            catch (System.Net.Sockets.SocketException exp)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  237 ||   OnConnect SocketException  " + exp.StackTrace);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  243 ||   OnConnect Exception: " + ex.StackTrace);
                RiseOnFatalError(ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends the chunk after any buffered bytes; a chunk that would pass the 2048-byte buffer
        /// makes Array.Copy throw and ends in the general catch as a fatal error.
        /// </summary>
        private void OnMessageRecieved(WebSocket ws, byte[] receivedData)
        {
            try
            {
                int receivedNo = receivedData.Length;
                ReceivedData = receivedData;
                Array.Copy(ReceivedData, 0, ReceivedBuffer, ReceivedBufferLength, receivedNo);
                ReceivedBufferLength += receivedNo;
                var sameMessage = false;
                var mess = Parse(ref sameMessage);
                // A repeated reply delivers nothing to subscribers, but the next queued frame is
                // still sent.
                if (mess == null && sameMessage)
                {
                    EndSending();
                    BeginSend();
                }

                // Subscribers get the accepted reply before the next queued frame is sent.
                if (mess != null)
                {
                    RiseOnDataReceived(mess);
                    EndSending();
                    BeginSend();
                }
            }
            catch (System.Net.Sockets.SocketException exp)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  269 || OnReceive Error receiving data OnReceive Socket Exception: " + exp.StackTrace);
                RiseOnDisconect(string.Empty + " OnMessageRecieved");
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Tcp, "TCPClient  276 || OnReceive Error parsing data OnReceive Exception: " + ex.StackTrace);
                RiseOnFatalError(ex.StackTrace);
            }
        }

        /// <summary>
        /// The queue is kept on close and on error; only the sending flag is cleared, so pending
        /// frames can be sent after reconnecting.
        /// </summary>
        private void OnSocketClose(WebSocket ws, UInt16 code, string message)
        {
            UnityLogger.LogGameError(LoggingLevels.Tcp, string.Format("-WebSocket closed! Code: {0} Message: {1}\n", code, message));
            RiseOnDisconect(string.Empty + " Socket Closed");
            EndSending();
        }

        public void OnError(WebSocket ws, System.Exception ex)
        {
            string errorMsg = string.Empty;

            UnityLogger.LogGameError(LoggingLevels.Tcp, string.Format("-An error occured: {0}\n", (ex != null ? ex.Message : "Unknown Error " + errorMsg)));
            RiseOnDisconect(string.Empty + " Socket Error");
            EndSending();
        }

        public void OnErrorEx(System.Exception ex)
        {
            UnityLogger.LogGameError(LoggingLevels.Tcp, string.Format("hmmmmmmmmmmmmmmmmmmmmmmmmmmmm"));
        }

        /// <summary>
        /// Answers only the queue head, matched by serial byte; with an empty queue every received
        /// byte is discarded. Complete frames are taken one at a time. A valid frame with another
        /// serial is dropped and the loop continues. A frame with a bad checksum discards the whole
        /// buffer and counts as a resend.
        /// </summary>
        private byte[] Parse(ref bool sameMessage)
        {
            if (_sendBuffer.Count == 0)
            {
                ReceivedBufferLength = 0;
                return null;
            }

            var messageSerial = _sendBuffer[0][2];

            while (true)
            {
                var message = ExtractOneMessage();
                if (message == null)
                {
                    ReceivedBufferLength = 0;
                    return null;
                }

                DeleteOneMessage();

                // A matching valid reply stops the resend timer before it is sorted into new,
                // repeated or NAck.
                if (CheckMessage(message) && messageSerial == message[2])
                {
                    RiseResetResendTimer(false, 0);

                    // Example: head serial 5, last accepted serial 4, reply type 0x01 with a good
                    // checksum; it is recorded, the head is removed and the reply is returned.
                    if (NewMessage(message))
                    {
                        _lastReceivedMessage = message;
                    }
                    else
                    {
                        // For a repeated non-NAck reply, the head is removed only if it is still
                        // the frame last sent, compared over _lastSentMessage's length; either way
                        // the retry count resets.
                        if (message[1] != (byte)GeneralResponseEnum.NAck)
                        {
                            sameMessage = true;
                            if (_lastSentMessage != null && DataConverters.AreArraysEqual(_lastSentMessage, _sendBuffer[0], _lastSentMessage.Length))
                            {
                                GameModel.LastKeepAliveSent = DateTime.Now;
                                _sendBuffer.RemoveAt(0);
                            }
                            _retransmitionCount = 0;
                            return null;
                        }
                    }
                    // Any type other than NAck accepts the reply; a NAck triggers ReSend and the
                    // loop continues, still looking for the same serial.
                    if (message[1] != (byte)GeneralResponseEnum.NAck)
                    {
                        GameModel.LastKeepAliveSent = DateTime.Now;
                        _sendBuffer.RemoveAt(0);

                        _retransmitionCount = 0;

                        return message;
                    }
                    ReSend();
                }

                // A corrupted frame means later buffered bytes cannot be trusted, so the buffer is
                // emptied and the head resent.
                if (!CheckMessage(message))
                {
                    ReceivedBufferLength = 0;
                    ReSend();
                    return null;
                }
            }
        }

        /// <summary>
        /// The count resets only when a reply is accepted or the limit is hit; with MAX_RESENDS 3,
        /// the first two calls resend the head and the third closes the socket and raises a
        /// "timeout" disconnect.
        /// </summary>
        private void ReSend()
        {
            _retransmitionCount++;
            if (_retransmitionCount >= MAX_RESENDS)
            {
                UnityEngine.Debug.Log("Max resends");
                RiseResetResendTimer(false, 0);
                _retransmitionCount = 0;

                UnityEngine.Debug.Log("max resends");

                if (WebSocket.IsOpen)
                    WebSocket.Close();

                RiseOnDisconect(@"timeout");
            }
            else
            {
                UnityEngine.Debug.Log("resending");

                EndSending();
                BeginSend();
            }
        }

        /// <summary>
        /// The explicit ITCP members forward to the base framing and events, so subscribers through
        /// the interface receive everything the Rise methods raise.
        /// </summary>
        byte[] ITCP.FrameMessage(byte messageId, MessageDescriptionData messageDescription, byte[] data)
        {
            return FrameMessage(messageId, messageDescription, data);
        }

        event DataReceived ITCP.OnDataReceived
        {
            add
            {
                OnDataReceived += value;
            }
            remove
            {
                OnDataReceived -= value;
            }
        }

        event Disconnected ITCP.OnDisconnect
        {
            add
            {
                OnDisconnect += value;
            }
            remove
            {
                OnDisconnect -= value;
            }
        }

        event DelegateOnFatalError ITCP.OnFatalError
        {
            add
            {
                OnFatalError += value;
            }
            remove
            {
                OnFatalError -= value;
            }
        }

        event DelegateOnConnected ITCP.OnConnected
        {
            add
            {
                OnConnected += value;
            }
            remove
            {
                OnConnected -= value;
            }
        }
    }
}
