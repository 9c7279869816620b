// A small working replacement of the update server that LibRENRABEX's update check asks, which
// can't be had here: it serves the files of apps/ beside it, for any host name, on the port given.
// Requests reach it through a proxy setting (http_proxy), so the library's addresses stay.
using System;
using System.IO;
using System.Net;

static class UpdateServer {
	static void Main(string[] args) {
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://+:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("Update server on port " + args[0]);
		while (true) {
			HttpListenerContext context = listener.GetContext();
			string file = Path.Combine(AppContext.BaseDirectory, context.Request.Url.AbsolutePath.TrimStart('/'));
			Console.WriteLine(context.Request.Url);
			if (File.Exists(file))
				context.Response.OutputStream.Write(File.ReadAllBytes(file));
			else
				context.Response.StatusCode = 404;
			context.Response.Close();
		}
	}
}
