// Stand-in for ZXing.Net.Mobile.Forms (not served here): the camera's scanner view. The phone's
// camera calls RaiseScanResult when it reads a code.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        public void RaiseScanResult(Result result)
        {
            OnScanResult?.Invoke(result);
        }
    }
}
