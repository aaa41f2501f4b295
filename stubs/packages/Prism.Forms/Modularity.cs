// Stand-in for Prism.Forms: Prism.Modularity.ModuleInfo, ModuleCatalog and ModuleManager (modules loaded when available or on demand by name).
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;

namespace Prism.Modularity
{
    public class ModuleInfo : IModuleInfo
    {
        public ModuleInfo() { }

        public ModuleInfo(Type moduleType)
        {
            ModuleType = moduleType;
            ModuleName = moduleType.Name;
        }

        public string ModuleName { get; set; }
        public Type ModuleType { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public ModuleState State { get; set; }
    }

    public class ModuleCatalog : IModuleCatalog
    {
        readonly List<IModuleInfo> _modules = new List<IModuleInfo>();

        public IEnumerable<IModuleInfo> Modules => _modules;

        public IModuleCatalog AddModule(IModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            return this;
        }
    }

    public class ModuleManager : IModuleManager
    {
        readonly IModuleCatalog _moduleCatalog;
        readonly IContainerExtension _container;

        public ModuleManager(IModuleCatalog moduleCatalog, IContainerExtension container)
        {
            _moduleCatalog = moduleCatalog;
            _container = container;
        }

        public void Run()
        {
            foreach (var module in _moduleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable).ToList()) Initialize(module);
        }

        public void LoadModule(string moduleName)
        {
            // Prism throws ModuleNotFoundException for an unknown name; this stub throws
            // InvalidOperationException.
            var module = _moduleCatalog.Modules.FirstOrDefault(m => m.ModuleName == moduleName) ?? throw new InvalidOperationException($"Module {moduleName} was not found in the module catalog.");
            Initialize(module);
        }

        void Initialize(IModuleInfo moduleInfo)
        {
            if (moduleInfo.State != ModuleState.NotStarted) return;
            moduleInfo.State = ModuleState.Initializing;
            // A failure below escapes unchanged and leaves State at Initializing, so later calls
            // skip the module; Prism wraps it in ModuleInitializeException.
            var module = (IModule)_container.Resolve(moduleInfo.ModuleType);
            module.RegisterTypes(_container);
            module.OnInitialized(_container);
            moduleInfo.State = ModuleState.Initialized;
        }
    }
}
