/*
 * Runs page scripts in an Android WebView and hands their results back to the app. Initialize
 * enables JavaScript, takes the user agent from the IMobileDevice in TinyIoC, installs a
 * WebControlClient whose page events the control's own events forward to, and exposes a
 * JSInterface to pages. A script runs as a javascript: URL that calls back into JSInterface.result
 * with a numeric id, and that id selects the stored callback. Detaching tears this down, so events
 * and EvaluateJavascript are used before detach.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Webkit;
using Consortium.Client.Core;
using Java.Interop;
using Java.Lang;
using WString = Java.Lang.String;
using WInteger = Java.Lang.Integer;

namespace Consortium.Controls.Droid
{
	public class WebJSControl : WebView
	{
		/// <summary>
		/// Handlers live on m_client, which OnDetachedFromWindow sets to null.
		/// </summary>
		public event Action<string> OnStart
		{
			add
			{
				m_client.OnStart += value;
			}
			remove
			{
				m_client.OnStart -= value;
			}
		}

		public event Action<string> OnFinish
		{
			add
			{
				m_client.OnFinish += value;
			}
			remove
			{
				m_client.OnFinish -= value;
			}
		}
		
		public event Action<ErrorInfo> OnError 		
		{
			add
			{
				m_client.OnError += value;
			}
			remove
			{
				m_client.OnError -= value;
			}
		}
	
		public event Action<string> BeforeNext
		{
			add
			{
				m_client.BeforeNext += value;
			}
			remove
			{
				m_client.BeforeNext -= value;
			}
		}

		private JSInterface m_interface;
		private WebControlClient m_client;

		public WebJSControl(Context context, IAttributeSet attrs) 
			: base(context, attrs)
		{
			Initialize(attrs, 0);
		}
		
		public WebJSControl(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize(attrs, defStyle);
		}
		
		private void Initialize(IAttributeSet attrs, int defStyle)
		{
			Settings.JavaScriptEnabled = true;
            Settings.UserAgentString = TinyIoC.TinyIoCContainer.Current.Resolve<IMobileDevice>().UserAgentString;
			
			m_client = new WebControlClient();
		 	SetWebViewClient(m_client);
			
			m_interface = new JSInterface(this);
			// Pages reach the bridge under the class name, the same name the script wrapper calls.
			AddJavascriptInterface(m_interface, JSInterface.Name);
			
		}
		
		protected override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();
			
			if(m_client != null)
			{
				// The client is unhooked from the WebView before it is disposed, so later page
				// events do not call into a disposed object.
				SetWebViewClient(null);
				m_client.Dispose();
				m_client = null;
			}
			if(m_interface != null)
			{
				RemoveJavascriptInterface(JSInterface.Name);
				m_interface.Dispose();
				m_interface = null;
			}
			
			LoadUrl("about:blank");
		}
		
		public void EvaluateJavascript(string js)
		{
			EvaluateJavascript(js, null);
		}
		
		public void EvaluateJavascript(string js, Action<string, string> onComplete)
		{
			m_interface.EvaluateJavascript(js, onComplete);
		}
	}
	
	class JSInterface : Java.Lang.Object
    {
        public static string Name { 
            get {
                return typeof(JSInterface).Name;
            }
        }

        public JSInterface(WebView webview) 
        {
            m_webview = webview;
        }

        public JSInterface(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        private WebView m_webview;
        /// <summary>
        /// This counter is static, so ids stay unique across every control, and each call
        /// increments it whether or not it has a callback.
        /// </summary>
        private static int counter = 0;
        /// <summary>
        /// Nothing is stored under this id, so FireEvent drops results sent with it.
        /// </summary>
        private const int ANONYMOUS_EXECUTION_ID = -1;
        /// <summary>
        /// Passes the expression's value, or an empty string if it throws, to result with the id.
        /// Doubled braces are literal for string.Format, and the script must be an expression.
        /// </summary>
        private const string JS_EXECUTION_FORMAT = "javascript:( function () {{ var result = ''; try{{ result = {0}; }} catch(js_eval_err) {{result =''; }} JSInterface.result({1},result);}} ) ();";
        private Dictionary<int, string> PendingOperations = new Dictionary<int, string>();
        private Dictionary<int, Action<string, string>> OperationEventHandlers = new Dictionary<int, Action<string, string>>();
       
        /// <summary>
        /// For example, with counter 4 and a callback, entries go in under 4, the page calls
        /// JSInterface.result(4, value), and counter becomes 5. With no callback, the id sent is
        /// -1.
        /// </summary>
        public void EvaluateJavascript(string js, Action<string, string> callbackResult)
        {
           
            var callbackId = JSInterface.counter;

            if (callbackResult == null) {
                callbackId = ANONYMOUS_EXECUTION_ID;
            }
            else {
                PendingOperations.Add(JSInterface.counter, js);
                OperationEventHandlers.Add(JSInterface.counter, callbackResult);
            }

            var selfInvokingJS = string.Format(JS_EXECUTION_FORMAT, js, callbackId.ToString());

            m_webview.LoadUrl(selfInvokingJS);
            JSInterface.counter++;
        }

        [Export("result")]
        public void Result(WString id, WString message)
        {
            int opId = -1;
            int.TryParse(id.ToString(), out opId);

            var text = message == null ? null : message.ToString();
            m_webview.Post(() => FireEvent(opId, text));
        }

        [Export("error")]
        public void OnError(WInteger id)
        {
            var opId = id.IntValue();
            m_webview.Post(() => FireEvent(opId, null));
        }
        /// <summary>
        /// Calls the handler with the original script and the result, then removes both entries, so
        /// each callback fires at most once and unknown ids are ignored.
        /// </summary>
        private void FireEvent(int opID, string message)
        {
            if (PendingOperations.ContainsKey(opID)) {
                var js = PendingOperations[opID];
                Action<string, string> handler = null;
                if (OperationEventHandlers.TryGetValue(opID, out handler)) {
                    if (handler != null)
                        handler(js, message);

                    OperationEventHandlers.Remove(opID);
                }

                PendingOperations.Remove(opID);
            }
        }
    }
	
	class WebControlClient : WebViewClient
	{
		public event System.Action<string> OnStart;
		public event System.Action<string> OnFinish;

		public event System.Action<ErrorInfo> OnError;

		public event System.Action<string> BeforeNext;
		
		/// <summary>
		/// Raises BeforeNext, then loads the link in this same view and returns true, so navigation
		/// stays inside the control.
		/// </summary>
		public override bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			if(BeforeNext != null)
			{
				BeforeNext(url);
			}
			
			view.LoadUrl(url);
			return true;
		}
		
		public override void OnPageStarted (WebView view, string url, Bitmap favicon)
		{
			base.OnPageStarted (view, url, favicon);
			
			if (OnStart != null)
			{
				OnStart(url);
			}
		}
		
		public override void OnPageFinished (WebView view, string url)
		{
			base.OnPageFinished (view, url);
			
			if(OnFinish != null)
			{
				OnFinish(url);
			}
		}
		
		public override void OnReceivedError (WebView view, ClientError errorCode, string description, string failingUrl)
		{
			base.OnReceivedError (view, errorCode, description, failingUrl);
			
			if(OnError != null)
			{
				OnError(new ErrorInfo() { Code = (int)errorCode, Message = description});
			}
		}
	}
}
