/*
 * Drives a supplied WebBrowser through Google result pages and reports through the SearchLog
 * event. StartCollect loads the first page, and each DocumentCompleted handled while BStatus is
 * Loading logs that page's links, then moves to the next page when the page holds ten list items.
 * Message type 1 is a link, 2 a status line and 3 the result-count text.
 */
namespace GoogleSearchCollector {
	using System;
	using System.Windows.Forms;

	public class GoogleResultCollectClass {
	
		private enum BrowserStatus{
			None,
			Loading,
			Loaded,
			End
		}
		private WebBrowser webSearch = new WebBrowser();
		private int nowpage = 1;
		private string SearchCommand = String.Empty;
		/// <summary>
		/// Only a completion that arrives while this is Loading is processed; it is set back to
		/// Loading just before each next-page navigation.
		/// </summary>
		private BrowserStatus BStatus = BrowserStatus.None;
		public delegate void SearchLogHandler(string msg,int msgtype);
		public event SearchLogHandler SearchLog;

		public GoogleResultCollectClass(string SearchCmd,ref WebBrowser webSearchArg) {
			webSearch = webSearchArg;
			SearchCommand = SearchCmd;
		}

		public void StartCollect() {
			BStatus = BrowserStatus.Loading;
			SearchLog("Load Page:http://www.google.com/search?q=" + SearchCommand, 2);
			webSearch.Navigate("http://www.google.com/search?q=" + SearchCommand);
			webSearch.DocumentCompleted +=new WebBrowserDocumentCompletedEventHandler( BrowserComplete);
		}

		private delegate void BrowserCompleteInvoke(object sender, WebBrowserDocumentCompletedEventArgs e);
		private void BrowserComplete(object sender, WebBrowserDocumentCompletedEventArgs e) {
			if (BStatus == BrowserStatus.Loading) {
				// Re-enters on the control's thread through Invoke, because the document must be
				// read there.
				if (webSearch.InvokeRequired) {
					BrowserCompleteInvoke bci = new BrowserCompleteInvoke(BrowserComplete);
					webSearch.Invoke(bci, sender, e);
				} else {
					BStatus = BrowserStatus.Loaded;
					SearchLog("Collect :  http://www.google.com/search?q=" + SearchCommand + "&start=" + nowpage * 10, 2);
					if (nowpage == 1) {
						HtmlElement Result = webSearch.Document.GetElementById("resultStats");
						if (Result != null) {
							SearchLog(Result.InnerText, 3);
						} else {
							// With no result count, handling stops and BStatus stays Loaded, so
							// later completions are ignored.
							return;
						}
					}
					HtmlElement ires = webSearch.Document.GetElementById("ires");
					if (ires != null) {
						HtmlElementCollection Hlc = ires.GetElementsByTagName("li");
						foreach (HtmlElement h in Hlc) {
							HtmlElementCollection links = h.GetElementsByTagName("a");
							if (links.Count > 0) {
								SearchLog(links[0].GetAttribute("href"), 1);
							}

						}
						// Ten items counts as a full page. With nowpage 1 the request uses
						// start=10, and nowpage then becomes 2, so the next request uses start=20.
						if (Hlc.Count == 10) {
							webSearch.Navigate("http://www.google.com/search?q=" + SearchCommand + "&start=" + nowpage * 10);
							nowpage++;
							BStatus = BrowserStatus.Loading;
						} 
					} else {
						SearchLog("Collect Complete:http://www.google.com/search?q=" + SearchCommand + "&start=" + nowpage * 10, 2);

					}
				}
			}
		}
	}
}
