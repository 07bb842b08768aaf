using System;
using System.Threading;

namespace CALLEVEL {
    class BrowserThread {
        public delegate void AsyncMethodCaller(Uri url);

        public void runBrowserThread(Uri url) {
            Thread thread = new Thread(() => {
                var br = new System.Windows.Forms.WebBrowser();
                br.DocumentCompleted += br_DocumentCompleted;
                br.Navigate(url);
                System.Windows.Forms.Application.Run();
            });
            // WebBrowser needs a single-threaded apartment. The thread is foreground, so it keeps
            // the process alive until ExitThread ends its message loop.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        void br_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e) {
            var br = sender as System.Windows.Forms.WebBrowser;
            // Acts only when the top-level page, not a frame, completes.
            if (br.Url == e.Url) {
                Console.WriteLine("Document completed on {0}", e.Url);
                Thread.Sleep(2000);
                Console.WriteLine("Sleep 2 seconds");
                System.Windows.Forms.Application.ExitThread();
            }
        }
    }
}
