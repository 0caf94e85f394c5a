// Stand-in for the game's gift server: it listens on this machine's loopback, on the port given
// first, and answers the gift check (/tool/choujiang/getValue.jsp) with the number given second
// (0: a gift waits); it prints each request's query. The player reaches it as its HTTP proxy
// (http_proxy=http://127.0.0.1:PORT), so the game keeps its own address.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GiftServer
{
	static void Main(string[] args)
	{
		Start(int.Parse(args[0]), int.Parse(args[1])).WaitForShutdown();
	}

	public static WebApplication Start(int port, int answer)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.Urls.Add("http://127.0.0.1:" + port);
		app.MapGet("/tool/choujiang/getValue.jsp", (HttpRequest request) =>
		{
			Console.WriteLine("gift check " + request.QueryString);
			return answer.ToString();
		});
		app.Start();
		return app;
	}
}
