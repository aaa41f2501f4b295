/*
 * Wraps a UdpClient bound to the given port, created and called only through reflection, to
 * receive datagrams with the Begin/End asynchronous pattern. The constructor resolves BeginReceive
 * and EndReceive, the latter with a by-reference IPEndPoint parameter, and then builds the client.
 * Callers call BeginReceive, then call EndReceive from the callback with the IAsyncResult it
 * receives.
 */
using System;
using System.Net;
using System.Reflection;

namespace __livexaml
{
    internal class ad
    {
        private MethodInfo beginReceiveMethod;

        private MethodInfo endReceiveMethod;

        public object Object
        {
            get; private set;
        }

        public ad(int port)
        {
            Type type = W.FindType("System.Net.Sockets.UdpClient");
            ConstructorInfo constructor = W.GetConstructor(type, typeof(int));
            Type type2 = W.FindType("System.Net.IPEndPoint");
            MethodInfo method = a1.GetMethod(type, "BeginReceive", isPublic: true, typeof(AsyncCallback), typeof(object));
            // MakeByRefType matches EndReceive's ref IPEndPoint parameter, which a plain
            // IPEndPoint type would not match.
            MethodInfo method2 = a1.GetMethod(type, "EndReceive", isPublic: true, typeof(IAsyncResult), type2.MakeByRefType());
            beginReceiveMethod = method;
            endReceiveMethod = method2;
            Object = constructor.Invoke(new object[1] { port });
        }

        public void BeginReceive(AsyncCallback callback, object state)
        {
            beginReceiveMethod.Invoke(Object, new object[2] { callback, state });
        }

        public byte[] EndReceive(IAsyncResult asyncResult, ref object remoteEP)
        {
            object[] args = new object[2] { asyncResult, remoteEP };
            byte[] data = (byte[])endReceiveMethod.Invoke(Object, args);
            // Reflection writes the by-reference argument back into args, so copying args[1] hands
            // the sender's endpoint back through remoteEP.
            remoteEP = args[1];
            return data;
        }
    }
}
