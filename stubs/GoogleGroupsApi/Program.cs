// Stand-in for the Google Groups web service: starts it on --urls (https://127.0.0.1:5443 by
// default), prints the address it listens on and runs until stopped.
var url = new ConfigurationBuilder().AddCommandLine(args).Build()["urls"] ?? "https://127.0.0.1:5443";
var (app, address) = await GoogleGroupsApi.StandIn.StartAsync(url);
Console.WriteLine($"Google Groups stand-in listening on {address}");
await app.WaitForShutdownAsync();
