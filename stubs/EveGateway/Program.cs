// Stand-in for the Eve/Eden gateway (home-automation server): the program.
//   EveGateway [--port N] [--input-port N] [--http-port N] [--project FILE] [--db DIR]
// serves the project (default: project.json beside the program) on 127.0.0.1, TCP and UDP on the
// port (default 18000), building its database in DIR (default: eve-gateway in the temp folder),
// takes the device input (DeviceInput.cs) on the input port (default 19000) and serves the IP
// camera and the resolve service (Http.cs) on the http port (default 18080).
// Standard output gets "<uid> <value>" for each value a client writes and "<uid> <cmd> <args>" for
// each logic message; standard error the logins and the HTTP requests. Commands on standard
// input, one a line:
//   set UID VALUE   a device changed in the field (VALUE as Value.Parse reads it)
//   alert TEXT      a broadcast message at level Alert
//   shell CMD [JSON] a command to the clients' shell (UID 999), with its JSON arguments
//   reload          the project changed (CmdSystemReload): clients may ask for its parameters again
//   quit
// Without standard input it serves until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace EveGateway
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 18000, inputPort = 19000, httpPort = 18080;
			string projectFile = Path.Combine(AppContext.BaseDirectory, "project.json");
			string dbDirectory = Path.Combine(Path.GetTempPath(), "eve-gateway");
			for (int i = 0; i < args.Length; i += 2)
			{
				string option = args[i], value = i + 1 < args.Length ? args[i + 1] : null;
				if (option == "--port" && value != null && int.TryParse(value, out port)) continue;
				if (option == "--input-port" && value != null && int.TryParse(value, out inputPort)) continue;
				if (option == "--http-port" && value != null && int.TryParse(value, out httpPort)) continue;
				if (option == "--project" && value != null) { projectFile = value; continue; }
				if (option == "--db" && value != null) { dbDirectory = value; continue; }
				Console.Error.WriteLine("usage: EveGateway [--port N] [--input-port N] [--http-port N] [--project FILE] [--db DIR]");
				return 2;
			}

			Gateway gateway;
			try
			{
				Project project = Project.Load(projectFile, dbDirectory);
				gateway = new Gateway(project);
				gateway.Start(port);
				new DeviceInput().Start(inputPort);
				new Http().Start(httpPort);
				Console.Error.WriteLine("Eve gateway " + Gateway.SERIAL + " on 127.0.0.1:" + port + " (tcp, udp), device input on " + inputPort + ", camera on http://127.0.0.1:" + httpPort + Http.PATH + ", project " + projectFile + ", database " + project.dbFile + " (md5 " + project.md5 + ")");
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 3);
				uint uid;
				if (words[0] == "quit")
				{
					break;
				}
				else if (words[0] == "set" && words.Length == 3 && uint.TryParse(words[1], out uid))
				{
					try
					{
						if (!gateway.Set(uid, words[2]))
						{
							Console.Error.WriteLine("no value " + uid + " in the project");
						}
					}
					catch (Exception e)
					{
						Console.Error.WriteLine(e.Message);
					}
				}
				else if (words[0] == "shell" && words.Length > 1)
				{
					gateway.Shell(999, words[1], words.Length > 2 ? words[2] : "{}");
				}
				else if (words[0] == "reload")
				{
					gateway.Reload();
				}
				else if (words[0] == "alert" && words.Length > 1)
				{
					gateway.Alert(line.Trim().Substring(6));
				}
				else if (words[0].Length > 0)
				{
					Console.Error.WriteLine("commands: set UID VALUE, alert TEXT, shell CMD [JSON], reload, quit");
				}
			}
			if (line == null)
			{
				Thread.Sleep(Timeout.Infinite);
			}
			gateway.Stop();
			return 0;
		}
	}
}
