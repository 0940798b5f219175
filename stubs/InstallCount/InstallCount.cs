// Stand-in for the install-count server: listens on 127.0.0.1 at the port given, prints each reported gamesid and answers 200.
// The game's URL stays; running it with http_proxy=http://127.0.0.1:PORT sends the report here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Web;

static class InstallCount {
	static void Main (string[] args) {
		TcpListener listener = new TcpListener (IPAddress.Loopback, int.Parse (args [0]));
		listener.Start ();
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient ()) {
				StreamReader reader = new StreamReader (client.GetStream ());
				Uri url = new Uri (reader.ReadLine ().Split (' ') [1]);
				while (!string.IsNullOrEmpty (reader.ReadLine ())) {
				}
				Console.WriteLine ("install counted: " + HttpUtility.ParseQueryString (url.Query) ["gamesid"]);
				client.GetStream ().Write ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
			}
		}
	}
}
