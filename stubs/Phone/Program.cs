// The text-mode phone's entry point: boots the app in this folder and reads commands from standard input.
using System;
using Android.Host;
using TextPhone;

var data = Environment.GetEnvironmentVariable("PHONE_DATA");
int at = Array.IndexOf(args, "--data");
data ??= at >= 0 && at + 1 < args.Length ? args[at + 1] : "phone-data";
var phone = new Phone(new Device(data));
Console.Write(phone.Boot(Phone.FindApp(AppContext.BaseDirectory)));
for (string line; (line = Console.ReadLine()) != null;)
{
    line = line.Trim();
    if (line == "" || line.StartsWith("#")) continue;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    if (line == "quit") break;
    Console.Write(phone.Run(line));
}
