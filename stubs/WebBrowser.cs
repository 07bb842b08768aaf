// Stand-in for the browser engine of Mono's WebBrowser control (Gecko), which Debian doesn't ship.
// It renders nothing: Go requests the page over HTTP and reports the load.
using System;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit {
    public class WebBrowser : IWebBrowser, INavigation {
        string url;

        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick,
            MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadStartedEventHandler LoadStarted;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;

        public bool Load(IntPtr handle, int width, int height) => true;
        public bool Initialized => true;
        public INavigation Navigation => this;
        public IDocument Document => (IDocument)new Doc(url).GetTransparentProxy();

        public void Go(string url) {
            this.url = url;
            // An error status or a refused connection ends the load too, as an error page would.
            try {
                WebRequest.Create(url).GetResponse().Close();
            } catch (WebException) {
            }
            // Reported from the message loop, which the caller starts after Navigate.
            var timer = new System.Windows.Forms.Timer { Interval = 1 };
            timer.Tick += (s, e) => {
                timer.Stop();
                LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url));
            };
            timer.Start();
        }

        // Answers every call on the document with the address; the control reads only Url.
        class Doc : RealProxy {
            string url;
            public Doc(string url) : base(typeof(IDocument)) { this.url = url; }
            public override IMessage Invoke(IMessage msg) =>
                new ReturnMessage(url, null, 0, null, (IMethodCallMessage)msg);
        }

        public void Go(string url, LoadFlags flags) => Go(url);
        public void Go(int index) { }
        public void Go(int index, bool relative) { }
        public bool Back() => false;
        public bool Forward() => false;
        public void Home() { }
        public void Reload() { }
        public void Reload(ReloadOption option) { }
        public void Stop() { }
        public bool CanGoBack => false;
        public bool CanGoForward => false;
        public int HistoryCount => 0;
        public bool Offline { get; set; }
        public IWindow Window => null;
        public void Activate() { }
        public void Deactivate() { }
        public void ExecuteScript(string script) { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Render(byte[] data) { }
        public void Render(string html) { }
        public void Render(string html, string uri, string contentType) { }
        public void Resize(int width, int height) { }
        public void Shutdown() { }
    }
}
