/*
 * Contract for a byte-message transport. It frames payloads with FrameMessage, sends them,
 * connects, reconnects and disconnects, and reports received data, disconnects, fatal errors,
 * connections and timer resets through events. Callers report elapsed timeouts through the two
 * elapsed methods.
 */
using System;

namespace Assets.Scripts.TCP
{
    public interface ITCP
    {
        void Initialize(Guid userGuid, int portalId, int playerGroupId);
        void SendData(byte[] message);
        void Connect(string url, bool reconnect = false);
        void Disconnect();
        void ConnectTimeOutOnElapsed();
        void SendTimeOutOnElapsed();
        byte[] FrameMessage(byte messageId, TCPBasic.MessageDescriptionData messageDescription, byte[] data);

        event TCPBasic.DataReceived OnDataReceived;
        event TCPBasic.Disconnected OnDisconnect;
        event TCPBasic.DelegateOnFatalError OnFatalError;
        event TCPBasic.DelegateOnConnected OnConnected;
        event TCPBasic.ResetConnectTimer OnResetConnectTimer;
        event TCPBasic.ResetResendTimer OnResetResendTimer;
    }
}
