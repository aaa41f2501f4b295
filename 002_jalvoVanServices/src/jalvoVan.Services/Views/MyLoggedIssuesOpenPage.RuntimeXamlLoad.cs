using jalvoVan.Core.Views;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views {
    [XamlFilePath("Views/MyLoggedIssuesOpenPage.xaml")]
    public partial class MyLoggedIssuesOpenPage : ContentPage {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ContentPage OpenListIssuePage;
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml((global::Xamarin.Forms.BindableObject)this, typeof(global::jalvoVan.Services.Views.MyLoggedIssuesOpenPage));
            OpenListIssuePage = this.FindByName<global::Xamarin.Forms.ContentPage>("OpenListIssuePage");
        }
    }
}
