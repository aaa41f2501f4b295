// Stand-in for Prism.Core: Prism.Mvvm.ViewModelLocationProvider (explicit view/view-model pairs first, then the Views.X -> ViewModels.XViewModel convention).
using System;
using System.Collections.Generic;

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        static readonly Dictionary<string, Type> _typeFactories = new Dictionary<string, Type>();
        static Func<object, Type, object> _defaultViewModelFactory = (view, type) => Activator.CreateInstance(type);

        /// <summary>
        /// Prism lets SetDefaultViewTypeToViewModelTypeResolver replace this convention; this stub
        /// offers no such setter, so only Register can override it.
        /// </summary>
        static Func<Type, Type> _defaultViewTypeToViewModelTypeResolver = viewType =>
        {
            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return Type.GetType($"{viewName}{suffix}, {viewType.Assembly.FullName}");
        };

        public static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory) => _defaultViewModelFactory = viewModelFactory;

        public static void Register(string viewTypeName, Type viewModelType) => _typeFactories[viewTypeName] = viewModelType;

        public static void Register<T, VM>() => Register(typeof(T).ToString(), typeof(VM));

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewType = view.GetType();
            if (!_typeFactories.TryGetValue(viewType.ToString(), out var viewModelType))
                viewModelType = _defaultViewTypeToViewModelTypeResolver(viewType);
            if (viewModelType == null) return;
            setDataContextCallback(view, _defaultViewModelFactory(view, viewModelType));
        }
    }
}
