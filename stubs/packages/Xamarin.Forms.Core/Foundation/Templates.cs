// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): ElementTemplate, DataTemplate, DataTemplateSelector, Internals.IDataTemplate.
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class ElementTemplate : IDataTemplate
    {
        Func<object> loadTemplate;

        internal ElementTemplate() { }
        internal ElementTemplate(Type type) { if (type == null) throw new ArgumentNullException(nameof(type)); loadTemplate = () => Activator.CreateInstance(type); }
        internal ElementTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        Func<object> IDataTemplate.LoadTemplate { get => loadTemplate; set => loadTemplate = value; }

        public object CreateContent()
        {
            if (loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
            if (this is DataTemplateSelector) throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            var item = loadTemplate();
            SetupContent(item);
            return item;
        }

        internal virtual void SetupContent(object item) { }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
        public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

        public void SetBinding(BindableProperty property, BindingBase binding)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            Values.Remove(property);
            Bindings[property] = binding ?? throw new ArgumentNullException(nameof(binding));
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            Bindings.Remove(property);
            Values[property] = value;
        }

        internal override void SetupContent(object item)
        {
            if (!(item is BindableObject bindable)) return;
            foreach (var pair in Bindings) bindable.SetBinding(pair.Key, pair.Value);
            foreach (var pair in Values) bindable.SetValue(pair.Key, pair.Value);
        }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var result = OnSelectTemplate(item, container);
            if (result is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return result;
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }
}

namespace Xamarin.Forms.Internals
{
    public interface IDataTemplate
    {
        Func<object> LoadTemplate { get; set; }
    }
}
