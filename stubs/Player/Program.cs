// The start: runs the Unity part as the Unity player and the native app would (see Host), one command a line from stdin.
using System;
using System.Text;
using UnityEngine;

namespace Player {

    static class Program {

        static int Main(string[] args) {
            Console.OutputEncoding = new UTF8Encoding(false);
            string url = null;
            bool carrier = false;
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == "--url" && i + 1 < args.Length) { url = args[++i]; }
                else if (args[i] == "--carrier-download") { carrier = true; }
                else if (args[i] == "--gyroscope") { EngineHost.supportsGyroscope = true; }
                else { Console.Error.WriteLine("usage: Player.exe [--url URL] [--carrier-download] [--gyroscope]"); return 2; }
            }
            using (Host host = new Host(url, carrier)) {
                host.output = Console.Out;
                Console.WriteLine("server: " + host.url);
                host.Start();
                Console.WriteLine("started; commands: " + Host.Commands);
                string line;
                while (!EngineHost.quit && (line = Console.ReadLine()) != null) {
                    string answer = host.Execute(line);
                    if (answer.Length > 0) { Console.WriteLine("> " + line.Trim() + "\n" + answer); }
                }
            }
            return 0;
        }
    }
}
