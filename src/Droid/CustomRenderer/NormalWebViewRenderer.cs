/*
 * Hosts NormalWebView in an Android WebView with JavaScript enabled and a bridge object named
 * jsBridge, so page script can call into C#. The JavascriptWebViewClient is given a javascript:
 * URL that defines invokeCSharpAction(data), which forwards data to jsBridge.invokeAction.
 */
using System;
using Android.Content;
using Android.Webkit;
using TelviVia.Droid.UtilityClasses;
using TelviVia.NativeControls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NormalWebView), typeof(TelviVia.Droid.CustomRenderer.NormalWebViewRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NormalWebViewRenderer : ViewRenderer<NormalWebView, WebView>
	{
		/// <summary>
		/// Page script calls invokeCSharpAction(data), which passes the data to the object
		/// registered under the name jsBridge.
		/// </summary>
		const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";
		Context _context;

		public NormalWebViewRenderer(Context context) : base(context)
		{
			_context = context;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<NormalWebView> e)
		{
			base.OnElementChanged(e);

			// The native WebView is created only once; a later element change reuses it.
			if (Control == null)
			{
				var webView = new WebView(_context);
				webView.SetWebChromeClient(new WebChromeClient());
				webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;
				webView.LoadUrl(Element.Uri ?? "");
				webView.Settings.JavaScriptEnabled = true;
				webView.SetWebViewClient(new JavascriptWebViewClient($"javascript: {JavascriptFunction}"));

				SetNativeControl(webView);
			}
			// The old element's bridge is removed and its Cleanup called before the new element's
			// bridge is added, so only one jsBridge is bound at a time.
			if (e.OldElement != null)
			{
				Control.RemoveJavascriptInterface("jsBridge");
				var hybridWebView = e.OldElement as NormalWebView;
				hybridWebView.Cleanup();
			}
			if (e.NewElement != null)
			{
				// The clients and settings are set again before loading, so the page for a
				// replacement element loads with the same setup as the first one.
				Control.AddJavascriptInterface(new JSBridgeNormal(this), "jsBridge");
				Control.SetWebChromeClient(new WebChromeClient());
				Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;
				Control.Settings.JavaScriptEnabled = true;
				Control.SetWebViewClient(new JavascriptWebViewClient($"javascript: {JavascriptFunction}"));
				Control.LoadUrl(Element.Uri ?? "");
			}
		}
	}
}
