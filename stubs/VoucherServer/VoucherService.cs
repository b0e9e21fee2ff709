// Stands in for the voucher web service (bunny_santa/voucher.php): a known, unused code answers
// its coins once; an unknown code answers 404, a used one 409.
// Run: dotnet run --project stubs/VoucherServer -- PORT FILE   (FILE: lines of "CODE COINS")
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class VoucherService
{
	readonly Dictionary<string, string> coins = new Dictionary<string, string>();
	readonly HashSet<string> used = new HashSet<string>();
	HttpListener listener;

	public VoucherService(string file)
	{
		foreach (string line in File.ReadAllLines(file)) {
			string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2)
				coins[parts[0]] = parts[1];
		}
	}

	public void Start(int port)
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			string body = Answer(context.Request, out int status);
			context.Response.StatusCode = status;
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	string Answer(HttpListenerRequest request, out int status)
	{
		string code = request.QueryString["voucher"];
		if (request.Url.AbsolutePath != "/bunny_santa/voucher.php" || code == null || !coins.ContainsKey(code)) {
			status = 404;
			return "unknown voucher";
		}
		if (!used.Add(code)) {
			status = 409;
			return "voucher already used";
		}
		status = 200;
		return coins[code];
	}

	static void Main(string[] args)
	{
		int port = int.Parse(args[0]);
		new VoucherService(args[1]).Start(port);
		Console.WriteLine("[vouchers] listening on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
