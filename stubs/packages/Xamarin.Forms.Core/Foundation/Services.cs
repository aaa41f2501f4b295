// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Device, IPlatformServices, DependencyService, DependencyAttribute, MessagingCenter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        // Set by the platform (the console screen). Without one, work runs at once and timers use System.Threading.Timer.
        public static IPlatformServices PlatformServices { get; set; }

        /// <summary>
        /// Without platform services the stub reports Android and never throws. In Xamarin.Forms,
        /// reading the platform services before Forms.Init throws an InvalidOperationException
        /// instead.
        /// </summary>
        public static string RuntimePlatform => PlatformServices?.RuntimePlatform ?? Android;
        public static TargetIdiom Idiom { get; internal set; } = TargetIdiom.Phone;
        public static FlowDirection FlowDirection { get; internal set; } = FlowDirection.LeftToRight;
        public static bool IsInvokeRequired => PlatformServices?.IsInvokeRequired ?? false;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (PlatformServices != null) PlatformServices.BeginInvokeOnMainThread(action);
            else action();
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            if (PlatformServices != null) { PlatformServices.StartTimer(interval, callback); return; }
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback()) timer.Dispose();
            }, null, interval, interval);
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType) => GetNamedSize(size, targetElementType, false);

        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            if (PlatformServices != null) return PlatformServices.GetNamedSize(size, targetElementType, useOldSizes);
            // Without platform services the stub returns fixed sizes: Micro 10, Small 14, Medium
            // 17, Large 22, and 14 for every other NamedSize. Xamarin.Forms always asks the
            // platform for the size.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType() ?? typeof(View));

        /// <summary>
        /// With no platform services set, the stub opens nothing and returns quietly. In
        /// Xamarin.Forms the same call throws because Forms.Init has not run.
        /// </summary>
        public static void OpenUri(Uri uri) => PlatformServices?.OpenUriAction(uri);
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        internal Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly object gate = new object();
        static readonly List<Type> types = new List<Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        public static void Register<T>() where T : class => Register(typeof(T));

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (gate)
            {
                types.Remove(typeof(TImpl));
                types.Insert(0, typeof(TImpl));
                instances.Remove(typeof(T));
            }
        }

        static void Register(Type type)
        {
            lock (gate) if (!types.Contains(type)) types.Add(type);
        }

        // The registered implementation of T (explicit registrations, then [assembly: Dependency] types of the loaded assemblies), created once for GlobalInstance.
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (gate)
            {
                if (fetchTarget == DependencyFetchTarget.GlobalInstance && instances.TryGetValue(typeof(T), out var existing)) return (T)existing;
                var type = Find(typeof(T));
                if (type == null)
                {
                    ScanAssemblies();
                    type = Find(typeof(T));
                }
                if (type == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(type);
                var instance = (T)Activator.CreateInstance(type);
                instances[typeof(T)] = instance;
                return instance;
            }
        }

        static Type Find(Type target) => types.FirstOrDefault(t => target.IsAssignableFrom(t));

        static void ScanAssemblies()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(assembly) || assembly.IsDynamic) continue;
                foreach (var attribute in assembly.GetCustomAttributes<DependencyAttribute>())
                    if (!types.Contains(attribute.Implementor)) types.Add(attribute.Implementor);
            }
        }
    }

    public interface IMessagingCenter
    {
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
        void Send<TSender>(TSender sender, string message) where TSender : class;
        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
        void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
        void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
    }

    // Subscriptions keyed by (message, TSender, TArgs). The subscriber is held weakly (and the callback too when it is the subscriber's own method), as in XF.
    public class MessagingCenter : IMessagingCenter
    {
        sealed class Subscription
        {
            readonly WeakReference subscriber;
            readonly WeakReference source;
            readonly MethodInfo method;
            readonly Delegate strongCallback;

            public Subscription(object subscriber, object source, Delegate callback)
            {
                this.subscriber = new WeakReference(subscriber);
                this.source = source == null ? null : new WeakReference(source);
                if (callback.Target == subscriber) method = callback.GetMethodInfo();
                else strongCallback = callback;
            }

            public object Subscriber => subscriber.Target;
            public bool IsAlive => subscriber.IsAlive;

            public void Invoke(object sender, object[] args)
            {
                var target = subscriber.Target;
                if (target == null) return;
                if (source != null && source.Target != sender) return;
                if (method != null) method.Invoke(method.IsStatic ? null : target, args);
                else strongCallback.DynamicInvoke(args);
            }
        }

        public static IMessagingCenter Instance { get; } = new MessagingCenter();

        readonly Dictionary<Tuple<string, Type, Type>, List<Subscription>> subscriptions = new Dictionary<Tuple<string, Type, Type>, List<Subscription>>();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Instance.Send(sender, message, args);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Instance.Send(sender, message);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Instance.Subscribe(subscriber, message, callback, source);

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Instance.Subscribe(subscriber, message, callback, source);

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Instance.Unsubscribe<TSender, TArgs>(subscriber, message);

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Instance.Unsubscribe<TSender>(subscriber, message);

        void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            InnerSend(message, typeof(TSender), typeof(TArgs), sender, new object[] { sender, args });
        }

        void IMessagingCenter.Send<TSender>(TSender sender, string message)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            InnerSend(message, typeof(TSender), null, sender, new object[] { sender });
        }

        void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
            => InnerSubscribe(subscriber, message, typeof(TSender), typeof(TArgs), source, callback);

        void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source)
            => InnerSubscribe(subscriber, message, typeof(TSender), null, source, callback);

        void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message) => InnerUnsubscribe(message, typeof(TSender), typeof(TArgs), subscriber);

        void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message) => InnerUnsubscribe(message, typeof(TSender), null, subscriber);

        void InnerSubscribe(object subscriber, string message, Type senderType, Type argType, object source, Delegate callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            var key = Tuple.Create(message, senderType, argType);
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(key, out var list)) subscriptions[key] = list = new List<Subscription>();
                list.Add(new Subscription(subscriber, source, callback));
            }
        }

        void InnerUnsubscribe(string message, Type senderType, Type argType, object subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            var key = Tuple.Create(message, senderType, argType);
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(key, out var list)) return;
                list.RemoveAll(s => !s.IsAlive || s.Subscriber == subscriber);
                if (list.Count == 0) subscriptions.Remove(key);
            }
        }

        // Dispatches over a copy, skipping any subscription removed by an earlier handler of the same message.
        void InnerSend(string message, Type senderType, Type argType, object sender, object[] args)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            var key = Tuple.Create(message, senderType, argType);
            List<Subscription> copy;
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(key, out var list)) return;
                list.RemoveAll(s => !s.IsAlive);
                copy = list.ToList();
            }
            foreach (var subscription in copy)
            {
                bool stillSubscribed;
                lock (subscriptions) stillSubscribed = subscriptions.TryGetValue(key, out var current) && current.Contains(subscription);
                if (!stillSubscribed) continue;
                try { subscription.Invoke(sender, args); }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface IPlatformServices
    {
        bool IsInvokeRequired { get; }
        string RuntimePlatform { get; }
        void BeginInvokeOnMainThread(Action action);
        void StartTimer(TimeSpan interval, Func<bool> callback);
        double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes);
        void OpenUriAction(Uri uri);
    }
}
