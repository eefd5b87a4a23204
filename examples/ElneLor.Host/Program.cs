using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace ElneLor.Host {
  /// <summary>
  /// Renders one page of the web example in-process and writes the HTML to standard output.
  /// Usage: ElneLor.Host.exe &lt;page path&gt; [query]
  /// </summary>
  public class Program : MarshalByRefObject {

    public static int Main(string[] args) {
      if (args.Length == 0) {
        Console.Error.WriteLine("usage: ElneLor.Host.exe <page path> [query]");
        return 2;
      }
      // This program runs from the web application's bin/ folder.
      string webDir = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
      Console.Out.Write(Render(webDir, args[0], args.Length > 1 ? args[1] : ""));
      return 0;
    }

    public static string Render(string webDir, string page, string query) {
      Program host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", webDir);
      return host.ProcessRequest(page, query);
    }

    public string ProcessRequest(string page, string query) {
      StringWriter output = new StringWriter();
      HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page.TrimStart('/'), query, output));
      return output.ToString();
    }
  }
}
