/*
 * Builds a TcpClient entirely through reflection and exposes connecting and the underlying socket.
 * The constructor resolves the TcpClient constructor, ConnectAsync(string, int) and the Client
 * property once, then creates the client object. u starts a connection. Client wraps the socket on
 * first read.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace __livexaml
{
    internal class ac
    {
        private MethodInfo connectAsyncMethod;

        private PropertyInfo clientProperty;

        private ab client;

        private object TcpClientObject
        {
            get;
        }

        public ab Client
        {
            get
            {
                if (TcpClientObject == null)
                {
                    throw new InvalidOperationException("Object is not initialized yet");
                }
                // Passes the socket to ab.FromObject only on the first read and caches the result,
                // so later reads return the same ab.
                return client ?? (client = ab.FromObject(clientProperty.GetValue(TcpClientObject)));
            }
        }

        public ac()
        {
            Type type = W.FindType("System.Net.Sockets.TcpClient");
            if (type == null)
            {
                S.r("Couldn't find TcpClient type. Please make sure linking is disabled for iOS/Android project.");
            }
            ConstructorInfo constructor = W.GetConstructor(type);
            connectAsyncMethod = a1.GetMethod(type, "ConnectAsync", isPublic: true, typeof(string), typeof(int));
            clientProperty = type.GetRuntimeProperty("Client");
            TcpClientObject = constructor.Invoke(new object[0]);
        }

        internal Task u(string host, int port)
        {
            // Callers await this Task to learn when the connection completes or fails.
            return (Task)connectAsyncMethod.Invoke(TcpClientObject, new object[2] { host, port });
        }
    }
}
