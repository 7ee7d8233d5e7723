/*
 * Hands the first command-line argument and a browser to a result collector, prints its log
 * messages, and pumps messages until a loaded page leaves the browser idle.
 */
namespace GoogleSearchCollector {
	using System;
	using System.Windows.Forms;

	class Example {
		[STAThread]
		static void Main(string[] args) {
			var webSearch = new WebBrowser();
			var collector = new GoogleResultCollectClass(args[0], ref webSearch);
			collector.SearchLog += (msg, msgtype) => Console.WriteLine(msg);
			collector.StartCollect();
			webSearch.DocumentCompleted += (sender, e) => {
				if (!webSearch.IsBusy) {
					Application.Exit();
				}
			};
			Application.Run();
		}
	}
}
