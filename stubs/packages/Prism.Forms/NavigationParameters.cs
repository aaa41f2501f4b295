// Stand-in for Prism.Forms: Prism.Navigation parameters, results and the navigation-aware interfaces.
using System;
using System.Collections.Generic;
using Prism.Common;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string key] { get; }
        int Count { get; }
        IEnumerable<string> Keys { get; }
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        public NavigationParameters() { }

        public NavigationParameters(string query) : base(query) { }
    }

    public static class KnownNavigationParameters
    {
        public const string SelectedTab = "selectedTab";
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    // Prism 7.0 form (NavigationParameters), which the app's ViewModelBase implements.
    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    // Marker: a class naming it may implement OnNavigatedFrom/OnNavigatedTo/OnNavigatingTo in either the 7.0 form
    // (through INavigatedAware/INavigatingAware) or the INavigationParameters form of later Prism versions;
    // the navigation service calls the latter by signature (netstandard2.0 has no default interface members to offer both).
    public interface INavigationAware { }
}
