/*
 * Wraps TcpClient and UdpClient by finding their types by name at runtime and calling them through
 * reflection, so nothing here names those types at compile time. Each proxy looks up its
 * constructor and methods once in its own constructor and creates the underlying object there;
 * after that it only invokes the cached MethodInfo objects on that object.
 */
namespace __livexaml
{
    using System;
    using System.Reflection;
    using System.Threading.Tasks;

    class TcpClientProxy
    {
        MethodInfo connectAsyncMethodInfo;
        PropertyInfo tcpClientProp;

        SocketProxy client;
        object _obj { get; }

        /// <summary>
        /// Built lazily from the wrapped client's Client property on first read and cached; reading
        /// it before the object exists throws InvalidOperationException.
        /// </summary>
        public SocketProxy Client
        {
            get
            {
                if (_obj == null)
                    throw new InvalidOperationException("Object is not initialized yet");

                if (client == null)
                {
                    var c = tcpClientProp.GetValue(_obj);
                    client = SocketProxy.FromObject(c);
                }
                return client;
            }
        }

        public TcpClientProxy()
        {
            var tcpClientType = TypeResolver.FindType("System.Net.Sockets.TcpClient");
            // A missing type only logs a warning here and does not stop the constructor.
            if (tcpClientType == null)
                Log.Warning("Couldn't find TcpClient type. Please make sure linking is disabled for iOS/Android project.");

            var tcpClientCstr = TypeResolver.GetConstructor(tcpClientType);
            connectAsyncMethodInfo = Helper.GetMethod(tcpClientType, "ConnectAsync", true, new Type[] { typeof(string), typeof(int) });
            tcpClientProp = tcpClientType.GetRuntimeProperty("Client");
            _obj = tcpClientCstr.Invoke(new object[0]);
        }

        /// <summary>
        /// Returns the Task produced by the wrapped ConnectAsync, so callers can await the real
        /// connection.
        /// </summary>
        internal Task ConnectAsync(string host, int port)
        {
            // returns Task
            return (Task)connectAsyncMethodInfo.Invoke(_obj, new object[] { host, port });
        }
    }

    class UdpClientProxy
    {
        MethodInfo BeginReceiveMethodInfo;
        MethodInfo EndReceiveMethodInfo;

        public object Object { get; private set; }

        public UdpClientProxy(int port)
        {
            var udpClientType = TypeResolver.FindType("System.Net.Sockets.UdpClient");
            var udpClientCstr = TypeResolver.GetConstructor(udpClientType, typeof(int));
            var IPEndPointType = TypeResolver.FindType("System.Net.IPEndPoint");
            BeginReceiveMethodInfo = Helper.GetMethod(udpClientType, "BeginReceive", true, new Type[] { typeof(AsyncCallback), typeof(object) });
            EndReceiveMethodInfo = Helper.GetMethod(udpClientType, "EndReceive", true, new Type[] { typeof(IAsyncResult), IPEndPointType.MakeByRefType() });

            Object = udpClientCstr.Invoke(new object[] { port });
        }

        /// <summary>
        /// The IAsyncResult from the wrapped call is discarded; callers learn of completion only
        /// through requestCallback.
        /// </summary>
        public void BeginReceive(AsyncCallback requestCallback, object state)
        {
            // returns IAsyncResult
            BeginReceiveMethodInfo.Invoke(Object, new object[] { requestCallback, state });
        }

        /// <summary>
        /// Reflection writes the ref argument back into args, so copying args[1] out returns the
        /// sender's endpoint to the caller.
        /// </summary>
        public byte[] EndReceive(IAsyncResult asyncResult, ref object remoteEP)
        {
            var args = new object[] { asyncResult, remoteEP };
            var data = (byte[])EndReceiveMethodInfo.Invoke(Object, args);
            remoteEP = args[1];
            return data;
        }
    }
}
