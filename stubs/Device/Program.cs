// The device program: starts the app, then reads one command a line from standard input (scan, tap,
// type, pick, swipe, back, yes, no, camera, file, show) and prints what the device shows as it happens.
using System;
using System.Text;

namespace TELROTRA.Device
{
    public static class Program
    {
        public static int Main()
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.InputEncoding = new UTF8Encoding(false);
            var device = new Device();
            device.Printed += line => Console.WriteLine(line);
            device.Start();
            device.Settle();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                try { device.Execute(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
                device.Settle();
            }
            return 0;
        }
    }
}
