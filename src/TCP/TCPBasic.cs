/*
 * Provides the framing, checksum and receive-buffer handling shared by the game's socket clients,
 * together with the connection events that subclasses raise. A frame is game id, message type and
 * serial byte, then a 16-byte session Guid, a 2-byte payload length at offset 19, the payload from
 * offset 21, and a trailing checksum. Subclasses append incoming bytes to ReceivedBuffer and
 * advance ReceivedBufferLength. ExtractOneMessage then copies the first complete frame, and
 * DeleteOneMessage shifts it out. Timers are not run here: the Rise methods only notify
 * subscribers that a connect or resend timer should start or stop.
 */
using System.Net.Sockets;
using SmartLocalization.DynamicText;

namespace Assets.Scripts.TCP
{
    using System;

    using UnityEngine;

    public abstract class TCPBasic
    {
        protected int Port;

        private const int RECONNECT_PAUSE_MAX = 5000;

        protected const int RECONNECT_PAUSE_NORMAL = 10000;
        /// <summary>
        /// Starts at RECONNECT_PAUSE_MAX in the constructor and is switched to
        /// RECONNECT_PAUSE_NORMAL by a subclass once a connection opens.
        /// </summary>
        protected int ReconnectPause;
        //recieve buffer size
        protected const int RECEIVE_BUFFER_SIZE = 2048;

        /// <summary>
        /// The tcp socket.
        /// </summary>
        protected Socket TCPSocket;

        /// <summary>
        /// Unparsed received bytes, valid from index 0 up to ReceivedBufferLength; its capacity
        /// stays at RECEIVE_BUFFER_SIZE because DeleteOneMessage reallocates at that size.
        /// </summary>
        protected byte[] ReceivedBuffer = new byte[RECEIVE_BUFFER_SIZE];

        /// <summary>
        /// A subclass may replace this with the most recent incoming chunk, so its length is not
        /// necessarily RECEIVE_BUFFER_SIZE.
        /// </summary>
        protected byte[] ReceivedData = new byte[RECEIVE_BUFFER_SIZE];

        protected int ReceivedBufferLength = 0;

        public delegate void Disconnected(string reason);

        public event Disconnected OnDisconnect;

        public delegate void DelegateOnConnected(bool reconnect);

        public event DelegateOnConnected OnConnected;

        public delegate void EmptyDelegate();

        public delegate void DataReceived(byte[] data);

        public event DataReceived OnDataReceived;

        public delegate void ResetConnectTimer(bool enable, float time);

        public event ResetConnectTimer OnResetConnectTimer;

        public delegate void ResetResendTimer(bool enable, float time);

        public event ResetResendTimer OnResetResendTimer;

        public delegate void DelegateOnFatalError(string message);

        public event DelegateOnFatalError OnFatalError;

        protected TCPBasic()
        {
            ReconnectPause = RECONNECT_PAUSE_MAX;
        }

        /// <summary>
        /// Each Rise method copies the event to a local before the null check, so an unsubscribe
        /// between the check and the call cannot leave a null delegate being invoked.
        /// </summary>
        public void RiseOnResetConnectTimer(bool enable, float time)
        {
            var handler = OnResetConnectTimer;
            if (handler != null) handler(enable, time);
        }

        public void RiseResetResendTimer(bool enable, float time)
        {
            var handler = OnResetResendTimer;
            if (handler != null) handler(enable, time);
        }

        protected void RiseOnDataReceived(byte[] data)
        {
            var handler = OnDataReceived;
            if (handler != null) handler(data);
        }

        /// <summary>
        /// The Clear methods drop every subscriber of one event at once, not a single handler.
        /// </summary>
        public void ClearOnDataReceived()
        {
            OnDataReceived = null;
        }

        protected void RiseOnDisconect(string reason)
        {
            var handler = OnDisconnect;
            if (handler != null) handler(reason);
        }

        public void ClearOnDisconnect()
        {
            OnDisconnect = null;
        }

        public void RiseOnConnect(bool reconnect)
        {
            var handler = OnConnected;
            if (handler != null) handler(reconnect);
        }

        public void ClearOnConnect()
        {
            OnConnected = null;
        }



        protected void RiseOnFatalError(string message)
        {
            var handler = OnFatalError;
            if (handler != null) handler(message);
        }

        public void ClearOnFatalError()
        {
            OnFatalError = null;
        }

        /// <summary>
        /// These values are compared against byte 1 of a frame, the message type field.
        /// </summary>
        public enum GeneralResponseEnum
        {
            Ack = 0x01,
            NAck = 0x02
        }


        /// <summary>
        /// The check sum.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="start">
        /// The start.
        /// </param>
        /// <param name="size">
        /// The size.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/>.
        /// </returns>
        public static byte CheckSum(byte[] message, int start, int size)
        {
            byte result = 0x00; // CheckSum initial value

            // The sum is byte arithmetic and wraps modulo 256, e.g. bytes 0xF0 and 0x20 give 0x10.
            for (int i = start; i < start + size; i++)
            {
                result += message[i];
            }
            return result;
        }

        public class MessageDescriptionData
        {
            public MessageDescriptionData(byte gameID, byte serialNumber, Guid userGuid)
            {
                GameID = gameID;
                SerialNumber = serialNumber;
                UserGuid = userGuid;
            }

            public byte GameID { get; set; }

            public byte SerialNumber { get; set; }

            public Guid UserGuid { get; set; }
        }


        /// <summary>
        /// Returns null for a payload longer than 65535 bytes, since the length field is 16 bits;
        /// null data yields a bare 22-byte frame with length 0.
        /// </summary>
        public byte[] FrameMessage(byte messageId, MessageDescriptionData messageDescription, byte[] data)
        {
            ushort messageLen = 0;
            if (data != null)
            {
                if (data.Length > ushort.MaxValue)
                {
                    return null;
                }
                messageLen = (ushort)data.Length;

            }

            // The 22 extra bytes are 1 game id, 1 type, 1 serial, 16 Guid, 2 length and 1
            // checksum.
            var message = new byte[messageLen + 22];

            // Game id 1 byte
            message[0] = messageDescription.GameID;

            /// Message type 1 byte
            message[1] = messageId;

            /// sequence 1 byte
            message[2] = messageDescription.SerialNumber;

            /// session Guid 16 byte 
            Array.Copy(messageDescription.UserGuid.ToByteArray(), 0, message, 3, 16);

            // The byte order of the length field is whatever DataConverters uses, and
            // ExtractOneMessage reads it back with the matching ArrayToUInt16.
            DataConverters.UInt16ToBytes(ref message, messageLen, 19);

            if (data != null)
            {
                for (int index = 0; index < messageLen; index++)
                {
                    message[index + 21] = data[index];
                }
            }

            // The checksum covers the header and the payload; with a 3-byte payload it sums bytes
            // 0 to 23 and is stored at index 24.
            message[21 + messageLen] = CheckSum(message, 0, messageLen + 21);
            return message;
        }



        /// <summary>
        /// Succeeds when the last byte equals the wrapped sum of all bytes before it.
        /// </summary>
        protected static bool CheckMessage(byte[] message)
        {
            if (message[message.Length - 1] == CheckSum(message, 0, message.Length - 1))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs 21 bytes before the length field at offsets 19 and 20 can be read, then 22 plus
        /// that length for a whole frame; a length of 5 needs 27 buffered bytes. The frame is
        /// copied and stays in the buffer.
        /// </summary>
        protected byte[] ExtractOneMessage()
        {
            if (ReceivedBufferLength < 21)
            {
                return null;
            }

            if (ReceivedBufferLength < (22 + DataConverters.ArrayToUInt16(ReceivedBuffer, 19)))
            {
                return null;
            }

            return DataConverters.ArraySubRange(ReceivedBuffer, 0, 22 + DataConverters.ArrayToUInt16(ReceivedBuffer, 19));
        }

        /// <summary>
        /// Re-extracts the first frame to learn its length and moves the remaining bytes to the
        /// front of a fresh buffer; nothing changes when no complete frame is buffered.
        /// </summary>
        protected void DeleteOneMessage()
        {
            var message = ExtractOneMessage();
            if (message != null)
            {
                var tmp = new byte[RECEIVE_BUFFER_SIZE];

                Array.Copy(ReceivedBuffer, message.Length, tmp, 0, ReceivedBufferLength - message.Length);
                ReceivedBuffer = tmp;
                ReceivedBufferLength = ReceivedBufferLength - message.Length;
            }
        }

    }
}
