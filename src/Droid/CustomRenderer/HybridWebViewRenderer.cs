/*
 * Hosts a payment checkout in a native web view. On first render, getPostString builds a
 * form-encoded body signed with a SHA-512 hash of pipe-joined fields, and the view posts it to the
 * URL in Param4. The generated transaction id, Udf1 and hash reach the element through
 * InvokeAction before the page loads. The page's script later reports the outcome through
 * PayUJavaScriptInterface, which also calls InvokeAction. The hybridWebView field must be set
 * before the control is built, because both the interface and the post body read it.
 */
using System;
using System.Text;
using Android.Content;
using Android.Graphics;
using TelviVia.Droid.CustomRenderer;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class HybridWebViewRenderer : ViewRenderer<HybridWebView, WebView>
	{
		HybridWebView hybridWebView;
		Context _context;
		Android.Webkit.WebViewClient webViewClient = new MyWebViewClient();

		public HybridWebViewRenderer(Context context) : base(context)
		{
			_context = context;
		}


		protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
		{
			base.OnElementChanged(e);
			try
			{
				// A later element change only replaces this field; the existing web view and its
				// posted request are kept.
				if (e.NewElement != null)
					hybridWebView = e.NewElement;

				if (Control == null)
				{
					var webView = new WebView(_context);
					// Script, DOM storage and script-opened windows are enabled, and caching is
					// off so every load goes to the network.
					webView.Settings.JavaScriptEnabled = true;
					webView.Settings.SetSupportZoom(true);
					webView.Settings.DomStorageEnabled = true;
					webView.Settings.LoadWithOverviewMode = true;
					webView.Settings.UseWideViewPort = true;
					webView.Settings.CacheMode = Android.Webkit.CacheModes.NoCache;
					webView.Settings.SetSupportMultipleWindows(true);
					webView.Settings.JavaScriptCanOpenWindowsAutomatically = true;

					// Registered before PostUrl so the object already exists when the posted
					// page's scripts run; page script reaches it under the name given here.
					webView.AddJavascriptInterface(new PayUJavaScriptInterface(hybridWebView), "PayUMoney");
					var url = new Java.Lang.StringBuilder();
					url.Append(hybridWebView.objPayGatewayDetails.Param4);
					// Building the body also stores Hash1 on the element and fires InvokeAction,
					// so these side effects happen before the view is attached. The body is sent
					// as UTF-8.
					webView.PostUrl(url.ToString(), Encoding.UTF8.GetBytes(getPostString()));
					webView.SetWebViewClient(webViewClient);

					SetNativeControl(webView);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error HybridWebViewRenderer - OnElementChanged" + ex.Message.ToString() + ex.StackTrace);
			}

		}


		/// <summary>
		/// On any exception the error is logged and whatever had been appended so far is returned,
		/// so an empty or partial body gets posted.
		/// </summary>
		private string getPostString()
		{
			Java.Lang.StringBuilder result = new Java.Lang.StringBuilder();
			try
			{
				// The hash input follows this fixed field order; udf3 to udf10 have no value here
				// and add only separators.
				var hashVarsSeq = "key|txnid|amount|productinfo|firstname|email|udf1|udf2|udf3|udf4|udf5|udf6|udf7|udf8|udf9|udf10".Split('|');

				var rnd = new Random();
				// Takes the first 20 hex characters of the SHA-512 of a GUID, a random number and
				// the local time. If hashing returns an empty string, Substring throws and the
				// whole body stays empty.
				var txnId = Generatehash512(String.Concat(Guid.NewGuid().ToString(), rnd.Next().ToString(), DateTime.Now.ToString())).ToString().Substring(0,20);

				hybridWebView.hash_string = "";
				foreach (string hash_var in hashVarsSeq)
				{
					if (hash_var == "key")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.Param1;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "txnid")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + txnId;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "amount")
					{
						// "g29" prints the decimal without trailing zeros, so 100.50 becomes
						// "100.5" and 100.00 becomes "100". The post body uses the same format, so
						// the hashed and posted amounts match.
						hybridWebView.hash_string = hybridWebView.hash_string + Convert.ToDecimal(hybridWebView.objPayGatewayDetails.TotalAmount).ToString("g29");
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "productinfo")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.ProductInfo;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "firstname")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.Firstname;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "email")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.Email;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "udf1")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.Udf1;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else if (hash_var == "udf2")
					{
						hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.Udf2;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
					else
					{
						hybridWebView.hash_string = (hybridWebView.hash_string == null) ? "" : hybridWebView.hash_string;
						hybridWebView.hash_string = hybridWebView.hash_string + ("|");
					}
				}
				// Example: key K, txnid T, amount 100, product P, name F, email E, udf1 U1, udf2
				// U2 and Param2 S give "K|T|100|P|F|E|U1|U2|||||||||S". The SHA-512 of that string
				// becomes Hash1.
				hybridWebView.hash_string = hybridWebView.hash_string + hybridWebView.objPayGatewayDetails.Param2;
				hybridWebView.objPayGatewayDetails.Hash1 = Generatehash512(hybridWebView.hash_string).ToLower();
				hybridWebView.objPayGatewayDetails.Param3 = "PAYMENT_SECRET_PLACEHOLDER";
				// Sends "TransID|<txnid>|<udf1>|<hash>" to the element, which receives it before
				// the page has loaded.
				hybridWebView.InvokeAction("TransID" + "|" + txnId + "|" +hybridWebView.objPayGatewayDetails.Udf1 + "|" +hybridWebView.objPayGatewayDetails.Hash1);

				result.Append("hash=");
                result.Append(hybridWebView.objPayGatewayDetails.Hash1);
				result.Append("&");
				result.Append("txnid=");
				result.Append(txnId);
				result.Append("&");
				result.Append("key=");
				result.Append(hybridWebView.objPayGatewayDetails.Param1);
				result.Append("&");
				result.Append("amount=");
				result.Append(Convert.ToDecimal(hybridWebView.objPayGatewayDetails.TotalAmount).ToString("g29"));
				result.Append("&");
				result.Append("firstname=");
				// Name, email, phone and product info are URL-escaped, with null sent as empty;
				// the other values are appended as they are.
				result.Append(Uri.EscapeDataString(hybridWebView.objPayGatewayDetails.Firstname ?? ""));
				result.Append("&");
				result.Append("email=");
                result.Append(Uri.EscapeDataString(hybridWebView.objPayGatewayDetails.Email ?? ""));
				result.Append("&");
				result.Append("phone=");
                result.Append(Uri.EscapeDataString(hybridWebView.objPayGatewayDetails.Mobile ?? ""));

				result.Append("&");
				result.Append("productinfo=");
                result.Append(Uri.EscapeDataString(hybridWebView.objPayGatewayDetails.ProductInfo ?? ""));
				result.Append("&");
				result.Append("surl=");
				result.Append(hybridWebView.objPayGatewayDetails.SUCCESS_URL);//surl
				result.Append("&");
				result.Append("furl=");
				result.Append(hybridWebView.objPayGatewayDetails.FAILED_URL);//furl
				result.Append("&");
				// The cancel URL is the failure URL, so a cancelled payment returns there too.
				result.Append("curl=");
				result.Append(hybridWebView.objPayGatewayDetails.FAILED_URL);
				result.Append("&");
				result.Append("udf1=");
				result.Append(hybridWebView.objPayGatewayDetails.Udf1);
				result.Append("&");
				result.Append("udf2=");
				result.Append(hybridWebView.objPayGatewayDetails.Udf2);
				result.Append("&");
				result.Append("service_provider=");
				result.Append("payu_paisa");
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error HybridWebViewRenderer - getPostString" + ex.Message.ToString() + ex.StackTrace);
			}
			return result.ToString();
		}
		/// <summary>
		/// Produces lowercase two-digit hex for each byte. Masking with 0xFF turns a negative byte
		/// into 0 to 255, and a single digit gets a leading zero, so byte 10 gives "0a".
		/// </summary>
		private static String bytesToHexString(byte[] bytes)
		{
			Java.Lang.StringBuffer buf = new Java.Lang.StringBuffer();
			try
			{
				for (int i = 0; i < bytes.Length; i++)
				{
					String hex = Java.Lang.Integer.ToHexString(0xFF & bytes[i]);
					if (hex.Length == 1)
						buf.Append('0');
					buf.Append(hex);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error HybridWebViewRenderer - bytesToHexString" + ex.Message.ToString() + ex.StackTrace);
			}
			return buf.ToString();
		}
		/// <summary>
		/// Uses the same hex encoding on a digest chosen by algorithm name, computed over the ASCII
		/// bytes of str. An unknown algorithm yields an empty string.
		/// </summary>
		public String hashCal(String type, String str)
		{
			Java.Lang.StringBuffer hexString = new Java.Lang.StringBuffer();
			try
			{

				Java.Security.MessageDigest crypt = Java.Security.MessageDigest.GetInstance(type);
				crypt.Reset();
				crypt.Update(Encoding.ASCII.GetBytes(str.ToString()));
				byte[] messageDigest = crypt.Digest();

				for (int i = 0; i < messageDigest.Length; i++)
				{
					String hex = Java.Lang.Integer.ToHexString(0xFF & messageDigest[i]);
					if (hex.Length == 1)
						hexString.Append("0");
					hexString.Append(hex);
				}

			}
			catch (Java.Security.NoSuchAlgorithmException nsae)
			{
			}
			return hexString.ToString();
		}

		/// <summary>
		/// Returns the 128-character lowercase hex SHA-512 of the UTF-8 text, or an empty string
		/// after logging if hashing fails.
		/// </summary>
		public string Generatehash512(string text)
		{

			string hashString = string.Empty;
			try
			{
				byte[] message = Encoding.UTF8.GetBytes(text);
				byte[] hashValue;
				System.Security.Cryptography.SHA512Managed sha512hasher = new System.Security.Cryptography.SHA512Managed();
				hashValue = sha512hasher.ComputeHash(message);
				foreach (byte x in hashValue)
				{
					hashString += String.Format("{0:x2}", x);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error HybridWebViewRenderer - Generatehash512" + ex.Message.ToString() + ex.StackTrace);
			}
			return hashString;
		}

		/// <summary>
		/// The object the page's script calls to report the payment result.
		/// </summary>
		public class PayUJavaScriptInterface : Java.Lang.Object
		{
			HybridWebView hybridWebView;
			string orderID;
			public PayUJavaScriptInterface(HybridWebView objWebView)
			{
				hybridWebView = objWebView;
			}

			/// <summary>
			/// Both success and failure pass on only paymentId, and id is not used, so the element
			/// gets the same kind of call for either outcome.
			/// </summary>
			[Android.Webkit.JavascriptInterface, Java.Interop.Export]
			public void success(long id, string paymentId)
			{
				hybridWebView.InvokeAction(paymentId);
			}

			[Android.Webkit.JavascriptInterface, Java.Interop.Export]
			public void failure(long id, string paymentId)
			{
				hybridWebView.InvokeAction(paymentId);
			}

		}
		class MyWebViewClient : Android.Webkit.WebViewClient
		{
			public override void OnPageStarted(WebView view, string url, Bitmap favicon)
			{
				base.OnPageStarted(view, url, favicon);
			}

			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);
			}

			/// <summary>
			/// Cancelling stops the load on any certificate error instead of proceeding.
			/// </summary>
			public override void OnReceivedSslError(WebView view, Android.Webkit.SslErrorHandler handler, Android.Net.Http.SslError error)
			{
				handler.Cancel();
			}
		}
	}
}
