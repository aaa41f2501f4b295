/*
 * WebView carrying a settable callback that takes an X509 certificate and returns a bool.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;

namespace jalvoVan.Core.CustomRenderers
{
    public class AuthenticatingWebView : WebView
    {
        public Func<X509Certificate, bool> ShouldTrustUnknownCertificate { get; set; }
    }
}
