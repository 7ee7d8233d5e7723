// Stand-in for Mono's WebBrowser engine and for Google, answering from GOOGLE_CORPUS.
namespace Mono.WebKit {
	using System;
	using System.IO;
	using System.Linq;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Activation;
	using System.Runtime.Remoting.Messaging;
	using System.Runtime.Remoting.Proxies;
	using System.Web;
	using System.Xml;
	using Mono.WebBrowser;

	[Engine]
	public class WebBrowser : ContextBoundObject {
	}

	public class EngineAttribute : ProxyAttribute {
		public override MarshalByRefObject CreateInstance(Type serverType) {
			return (MarshalByRefObject)new Engine(null).GetTransparentProxy();
		}
	}

	public class Engine : RealProxy, IRemotingTypeInfo {
		private object node;
		private LoadFinishedEventHandler loadFinished;
		public string TypeName { get; set; }

		public Engine(object node) : base(typeof(IWebBrowser)) {
			this.node = node;
		}

		public bool CanCastTo(Type fromType, object o) {
			return true;
		}

		public override IMessage Invoke(IMessage msg) {
			var call = (IMethodCallMessage)msg;
			if (call is IConstructionCallMessage construction) {
				return System.Runtime.Remoting.Services.EnterpriseServicesHelper.CreateConstructionReturnMessage(construction, (MarshalByRefObject)GetTransparentProxy());
			}
			var xml = node as XmlNode;
			object value = null;
			switch (call.MethodName) {
			case "Load": value = true; break;
			case "add_LoadFinished": loadFinished = (LoadFinishedEventHandler)call.Args[0]; break;
			case "get_Navigation":
			case "get_Document": value = GetTransparentProxy(); break;
			case "Go": System.Threading.SynchronizationContext.Current.Post(Load, call.Args[0]); break;
			case "GetElementById": value = xml.SelectSingleNode("//*[@id='" + call.Args[0] + "']"); break;
			case "GetElementsByTagName": value = xml.SelectNodes(".//" + call.Args[0]); break;
			case "GetEnumerator": value = ((XmlNodeList)node).Cast<XmlNode>().Select(n => new Engine(n).GetTransparentProxy()).GetEnumerator(); break;
			case "get_InnerText": value = xml.InnerText; break;
			case "GetAttribute": value = ((XmlElement)node).GetAttribute((string)call.Args[0]); break;
			}
			if (value is XmlNode || value is XmlNodeList) {
				value = new Engine(value).GetTransparentProxy();
			}
			return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
		}

		private void Load(object url) {
			var query = HttpUtility.ParseQueryString(new Uri((string)url).Query);
			// Unlike Google, hits are lines of the GOOGLE_CORPUS file containing every
			// space-separated word of q; start, or 0 when absent, skips that many before ten are
			// taken.
			var hits = File.ReadAllLines(Environment.GetEnvironmentVariable("GOOGLE_CORPUS")).Where(u => query["q"].Split(' ').All(u.Contains));
			var results = hits.Skip(Convert.ToInt32(query["start"])).Take(10);
			node = new XmlDocument();
			((XmlDocument)node).LoadXml(results.Any() ? "<body><div id='resultStats'>About " + hits.Count() + " results</div><ol id='ires'>" + String.Concat(results.Select(u => "<li><a href=\"" + HttpUtility.HtmlAttributeEncode(u) + "\"/></li>")) + "</ol></body>" : "<body/>");
			loadFinished(this, new LoadFinishedEventArgs((string)url));
		}
	}
}
