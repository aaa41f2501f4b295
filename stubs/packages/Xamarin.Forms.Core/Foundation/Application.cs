// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Application (Current, MainPage, modal stack, Properties, Resources, lifecycle) and IDeserializer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class ModalPushedEventArgs : EventArgs
    {
        public ModalPushedEventArgs(Page modal) { Modal = modal; }
        public Page Modal { get; }
    }

    public class ModalPoppedEventArgs : ModalPushedEventArgs
    {
        public ModalPoppedEventArgs(Page modal) : base(modal) { }
    }

    public class Application : Element, IResourcesProvider, IElementConfiguration<Application>
    {
        static Application current;
        readonly List<Page> modalStack = new List<Page>();
        IDictionary<string, object> properties;
        ResourceDictionary resources;
        Page mainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current
        {
            get => current;
            set => current = value;
        }

        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (mainPage == value) return;
                var old = mainPage;
                OnPropertyChanging();
                // A new main page replaces the whole shown stack, modal pages included, as the Android platform does.
                foreach (var modal in modalStack.AsEnumerable().Reverse().ToList())
                {
                    modal.SendDisappearing();
                    if (modal.Parent == this) modal.Parent = null;
                }
                modalStack.Clear();
                old?.SendDisappearing();
                mainPage = value;
                ReplaceLogicalChild(old, value);
                OnPropertyChanged();
                value.SendAppearing();
            }
        }

        // As in Xamarin.Forms, read through the platform's IDeserializer the first time they are asked for (kept from the last start).
        public IDictionary<string, object> Properties
            => properties ?? (properties = DependencyService.Get<Internals.IDeserializer>()?.DeserializePropertiesAsync().Result ?? new Dictionary<string, object>(4));

        public bool IsResourcesCreated => resources != null;

        public ResourceDictionary Resources
        {
            get => resources ?? (resources = new ResourceDictionary());
            set
            {
                if (resources == value) return;
                OnPropertyChanging();
                resources = value;
                OnPropertyChanged();
                RefreshResourcesTree();
            }
        }

        /// <summary>
        /// In Xamarin.Forms this reports the device theme, or UserAppTheme when one is set; this
        /// stub always gives Light, and setting UserAppTheme only stores the value.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public OSAppTheme UserAppTheme { get; set; }

        public event EventHandler<ModalPushedEventArgs> ModalPushing;
        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        /// <summary>
        /// In Xamarin.Forms ModalPopping carries a ModalPoppingEventArgs whose Cancel can stop the
        /// pop; this stub passes ModalPoppedEventArgs, so a handler cannot cancel PopModal.
        /// </summary>
        public event EventHandler<ModalPoppedEventArgs> ModalPopping;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;

        internal IReadOnlyList<Page> ModalStackInternal => modalStack;

        internal override IReadOnlyList<Element> LogicalChildrenInternal
            => mainPage == null && modalStack.Count == 0 ? base.LogicalChildrenInternal : base.LogicalChildrenInternal.Concat(modalStack).ToList();

        Page TopPage => modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : mainPage;

        internal Task PushModal(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            ModalPushing?.Invoke(this, new ModalPushedEventArgs(page));
            TopPage?.SendDisappearing();
            modalStack.Add(page);
            page.Parent = this;
            page.SendAppearing();
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            if (modalStack.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = modalStack[modalStack.Count - 1];
            ModalPopping?.Invoke(this, new ModalPoppedEventArgs(page));
            modalStack.RemoveAt(modalStack.Count - 1);
            page.SendDisappearing();
            if (page.Parent == this) page.Parent = null;
            TopPage?.SendAppearing();
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            return Task.FromResult(page);
        }

        public Task SavePropertiesAsync() => DependencyService.Get<Internals.IDeserializer>()?.SerializePropertiesAsync(Properties) ?? Task.CompletedTask;

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        // Called by the platform (the Android head's activity) as the app starts, goes to the background and comes back.
        public void SendStart() => OnStart();
        public void SendSleep()
        {
            OnSleep();
            // As Xamarin.Forms does, going to sleep saves the Properties.
            SavePropertiesAsync();
        }
        public void SendResume() => OnResume();

        public IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform => PlatformConfigurationRegistry<Application>.For<T>(this);
    }
}

namespace Xamarin.Forms.Internals
{
    // The platform's store of Application.Properties between starts.
    public interface IDeserializer
    {
        Task<IDictionary<string, object>> DeserializePropertiesAsync();
        Task SerializePropertiesAsync(IDictionary<string, object> properties);
    }
}
