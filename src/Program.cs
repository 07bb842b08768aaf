using System;
using System.Net;
using System.Globalization;
using System.Net.NetworkInformation;

namespace CALLEVEL {
    class Program {

        static void Main(string[] args) {
            string countryCode = null;
            String currentCult = CultureInfo.CurrentCulture.Name;
            // "en-US" yields "US"; a culture name without a hyphen is sent whole.
            if (currentCult.IndexOf('-') > -1) {
                String[] cult = currentCult.Split('-');
                countryCode = cult[cult.Length - 1];
            } else {
                countryCode = currentCult;
            }
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            String macAddress = String.Empty;
            // Only the first adapter that is up supplies the address; with none up it stays empty.
            foreach (NetworkInterface adapter in interfaces) {
                if (adapter.OperationalStatus == OperationalStatus.Up) {
                    if (macAddress == String.Empty) {
                        macAddress = adapter.GetPhysicalAddress().ToString();
                    }
                }
            }
            HttpWebRequest request = null;
            HttpWebResponse response = null;

            // A missing argument throws, and the empty catch swallows it, so nothing is reported.
            try {
                if (args[0].Equals("analytics")) {
                    BrowserThread bt = new BrowserThread();
                    String googleurl = args[1] + "&MAC=" + macAddress + "&category=MainApp&action=Automatic&label=" + args[2];
                    BrowserThread.AsyncMethodCaller caller = new BrowserThread.AsyncMethodCaller(bt.runBrowserThread);

                    IAsyncResult result = caller.BeginInvoke(new Uri(googleurl), null, null);
                    // Returns once the browser thread has started, not when the page has loaded.
                    caller.EndInvoke(result);
                } else {
                    // Parameters are appended with '&', so args[0] must already carry a query
                    // string.
                    request = (HttpWebRequest)WebRequest.Create(args[0] + "&mac=" + macAddress + "&country=" + countryCode);
                    response = (HttpWebResponse)request.GetResponse();
                    response.Close();
                }
            } catch (System.Exception) {
            }
        }
    }
}
