/*
 * Abstract base for a TCP message layer. Each incoming message passes through DataReceived, which
 * picks a handler from a 256-entry table using the message's second byte. The constructor fills
 * every slot with a no-op, then installs the Ack parser at type 1 and NAck at type 2. Subclasses
 * register other types through the protected ParseMethods array. Results reach listeners through
 * events fired by the Rise helpers. SerialNumber hands out a byte counter that advances on every
 * read.
 */
using Assets.Scripts.Utilities;
using strange.extensions.signal.impl;

namespace Assets.Scripts.TCP
{
    public abstract class BasicMessageLogic
    {
       

        #region - Types -

        #region - Delegates

        public delegate void AckNAckReceived(TCPBasic.GeneralResponseEnum ackNAck, byte serialNumber);

        public delegate void DelegateOnFatalError(string message);

        public delegate void Disconected(string reason);

        public delegate void EmptyDelegate();

        protected delegate void ParseMethodsDelegate(byte[] message);

        #endregion

        #endregion

        #region - Events -

        public event AckNAckReceived OnAckNAckReceived;

        public event Disconected OnDisconect;

        public event EmptyDelegate OnConnected;

        public event DelegateOnFatalError OnFatalError;

        #endregion

        #region - Constructors -

        protected BasicMessageLogic()
        {
            _SerialNumber = 0;
            // Every slot gets a no-op first, so any type byte from 0 to 255 finds a handler rather
            // than a null delegate.
            for (var i = 0; i < MAXMESSAGES; i++)
            {
                ParseMethods[i] = UnknownMessage;
            }

            ParseMethods[1] = AckParser;
            ParseMethods[2] = NAckParser;
        }

        #endregion

        #region - Attributes -

        private const int MAXMESSAGES = 256;

        private byte _SerialNumber;

        protected int Port;

        protected ParseMethodsDelegate[] ParseMethods = new ParseMethodsDelegate[MAXMESSAGES];

        #endregion

        #region - Properties -

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        protected void RiseOnAckNAckReceived(TCPBasic.GeneralResponseEnum ackNAck, byte serialNumber)
        {
            // Copying the event to a local before the null check prevents a listener that
            // unsubscribes in between from causing a null call.
            var handler = OnAckNAckReceived;
            if (handler != null) handler(ackNAck, serialNumber);
        }


        protected void RiseOnDisconnect(string reason)
        {
            var handler = OnDisconect;
            if (handler != null) handler(reason);
        }

        protected void RiseOnConnected()
        {
            var handler = OnConnected;
            if (handler != null) handler();
        }

        protected void RiseOnFatalError(string message)
        {
            var handler = OnFatalError;
            if (handler != null) handler(message);
        }

        #endregion

        #region - ReadOnly Properties -

        protected byte SerialNumber
        {
            get
            {
                // Each read returns the current value and then increments it; after 255 the byte
                // wraps to 0.
                var result = _SerialNumber;
                _SerialNumber++;
                return result;
            }
        }

        #endregion

        #region - Methods -

        private void AckParser(byte[] data)
        {
            // data[2] carries the serial number of the message being acknowledged.
            RiseOnAckNAckReceived(TCPBasic.GeneralResponseEnum.Ack, data[2]);
        }

        private void NAckParser(byte[] data)
        {
            RiseOnAckNAckReceived(TCPBasic.GeneralResponseEnum.NAck, data[2]);
        }

        private static void UnknownMessage(byte[] data)
        {
        }

        protected void DataReceived(byte[] data)
        {
            // data[1] is a byte, so the index always fits the 256-slot table; data shorter than
            // two bytes throws.
            ParseMethods[data[1]](data);
        }

        #endregion
    }
}
