// Stands in for the phone's screen and touch: prints the app's current page, then reads one command a line
// (tap, hold, type, select, back, scan, show, quit) and prints the page again after each.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            // The screen is written straight to the output: the console itself is watched for the app's toasts.
            var screen = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            var phone = new Phone();
            phone.Start();
            screen.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    screen.WriteLine(phone.Do(line));
                }
            }
            phone.Stop();
        }
    }
}
