// Stand-in for Prism.Core: Prism.Modularity (IModule, IModuleInfo, IModuleCatalog, IModuleManager, InitializationMode, ModuleState).
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode { WhenAvailable, OnDemand }

    /// <summary>
    /// Prism's ModuleState also has LoadingTypes and ReadyForInitialization, which this stub lacks.
    /// </summary>
    public enum ModuleState { NotStarted, Initializing, Initialized }

    public interface IModuleInfo
    {
        string ModuleName { get; set; }
        Type ModuleType { get; set; }
        InitializationMode InitializationMode { get; set; }
        ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<IModuleInfo> Modules { get; }
        IModuleCatalog AddModule(IModuleInfo moduleInfo);
    }

    public interface IModuleManager
    {
        void Run();
        void LoadModule(string moduleName);
    }
}
