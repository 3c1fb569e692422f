using System;
using TelviVia.Models;
using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// The payment gateway's web view: the platform renderer posts the gateway details to
    /// objPayGatewayDetails.Param4 and hands the gateway's answer back through InvokeAction.
    /// </summary>
    public class HybridWebView : View
    {
        Action<string> action;
        public string hash_string;
        public PayGatewayDetails objPayGatewayDetails { get; set; } = new PayGatewayDetails();

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            action = null;
        }

        public void InvokeAction(string data)
        {
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
