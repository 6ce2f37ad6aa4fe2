// Stand-in for the desktop client that starts ClientHelper: reads commands from standard input and prints the replies.
using System;
using System.Collections.Generic;

namespace ClientHelperParent
{
    /// <summary>
    /// Usage: ClientHelperParent.exe PATH/ClientHelper.exe. Each command is a line with its name, then
    /// one "key=value" line per option, then an empty line. "Wait" polls the last operation until it is
    /// done; "%OperationID%" in a value stands for the last operation's id. Replies print the same way.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            using (var helper = new HelperConnection(args[0]))
            {
                string operationId = "";
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string command = line.Trim();
                    if (command.Length == 0)
                        continue;
                    var options = new Dictionary<string, string>();
                    while (!string.IsNullOrEmpty(line = Console.ReadLine()))
                    {
                        int eq = line.IndexOf('=');
                        options[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("%OperationID%", operationId);
                    }
                    var reply = command == "Wait" ? helper.Wait(operationId) : helper.Send(command, options);
                    if (reply.ContainsKey("OperationID"))
                        operationId = reply["OperationID"];
                    Console.WriteLine("> " + command);
                    foreach (var kv in reply)
                        Console.WriteLine(kv.Key + "=" + kv.Value);
                    Console.WriteLine();
                    if (command == "Exit")
                        break;
                }
            }
        }
    }
}
