// Stand-in for the Android main looper (Xamarin.Forms.Platform.Android's platform services): the screen's main thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.ConsoleRenderer
{
    // Work posted to the main thread runs when the loop pumps. Timers run on a clock that moves only while `wait` pumps,
    // so a scripted run fires the same timers each time. HTTP requests in flight (seen through the HttpClient's
    // diagnostic events) keep the loop pumping, so the continuations of UI code awaiting them run before the screen is printed.
    sealed class MainLoop : SynchronizationContext, IPlatformServices
    {
        sealed class Timer { public TimeSpan Due, Interval; public Func<bool> Callback; public long Order; }
        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) => this.next = next;
            public void OnNext(T value) => next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        readonly Queue<(SendOrPostCallback callback, object state)> work = new();
        readonly List<Timer> timers = new();
        readonly Thread thread = Thread.CurrentThread;
        readonly Action<Exception> report;
        TimeSpan clock;
        long order;
        int httpInFlight;
        long lastResponse; // the reply's body is still read and handled after its headers arrive: give that a second


        public MainLoop(Action<Exception> report)
        {
            this.report = report;
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref httpInFlight);
                        else if (e.Key == "System.Net.Http.Response") { Interlocked.Decrement(ref httpInFlight); Volatile.Write(ref lastResponse, Environment.TickCount64); Post(_ => { }, null); }
                    }), name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }));
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (work) { work.Enqueue((d, state)); Monitor.PulseAll(work); }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) throw error;
        }

        public override SynchronizationContext CreateCopy() => this;

        // Runs queued work and due timers until nothing has happened for `quiet` (no HTTP request is in flight and no work waits for a pool thread);
        // the timer clock advances by `advance`, following real time while it pumps.
        const long AfterResponse = 1000;

        public void Pump(TimeSpan quiet, TimeSpan advance)
        {
            var watch = Stopwatch.StartNew();
            var start = clock;
            var lastBusy = TimeSpan.Zero;
            while (watch.Elapsed < advance + TimeSpan.FromSeconds(30))
            {
                var now = start + (watch.Elapsed < advance ? watch.Elapsed : advance);
                if (RunOne() || RunTimer(now)) { lastBusy = watch.Elapsed; continue; }
                clock = now;
                if (watch.Elapsed >= advance && watch.Elapsed - lastBusy >= quiet && Volatile.Read(ref httpInFlight) <= 0 && ThreadPool.PendingWorkItemCount == 0
                    && Environment.TickCount64 - Volatile.Read(ref lastResponse) >= AfterResponse) break;
                lock (work) if (work.Count == 0) Monitor.Wait(work, 10);
            }
            clock = start + advance;
        }

        bool RunOne()
        {
            (SendOrPostCallback callback, object state) item;
            lock (work) { if (work.Count == 0) return false; item = work.Dequeue(); }
            Run(() => item.callback(item.state));
            return true;
        }

        bool RunTimer(TimeSpan now)
        {
            Timer due = null;
            lock (timers)
                foreach (var t in timers)
                    if (t.Due <= now && (due == null || t.Due < due.Due || t.Due == due.Due && t.Order < due.Order)) due = t;
            if (due == null) return false;
            clock = due.Due;
            var again = false;
            Run(() => again = due.Callback());
            lock (timers)
                if (again) { due.Due += due.Interval; due.Order = order++; }
                else timers.Remove(due);
            return true;
        }

        void Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try { action(); }
            catch (Exception e) { report(e); }
            finally { SetSynchronizationContext(previous); }
        }

        public bool IsInvokeRequired => Thread.CurrentThread != thread;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (timers) timers.Add(new Timer { Due = clock + interval, Interval = interval, Callback = callback, Order = order++ });
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            _ => 14,
        };

        /// <summary>
        /// Unlike Android, which starts an activity to open the URI, this only prints it on the
        /// current screen, and does nothing when no screen is current.
        /// </summary>
        public void OpenUriAction(Uri uri) => ConsoleScreen.Current?.Print("[browser] " + uri);
    }
}
