/*
 * Drives the built example as a separate dotnet process, as a player would. The commands are
 * joined with newlines and written to standard input, which is then closed. The result is
 * everything the game printed, with the error stream appended after standard output. The day
 * constants each carry the game from one day's start through that day's missions. Tests therefore
 * use them in order, after "button start".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests
{
    // Starts the built example as a player does, types the commands and returns what it printed.
    internal static class Game
    {
        // Each finishes its day's missions from where the day starts; Day0 follows "button start".
        internal const string Day0 = "wait 3.5\ntalk\nwait 8\nwalk -10 17\nlook tv\nclick\nwalk -6 17\nlook radio\nclick\nwait 6.5";
        internal const string AnswerPhone = "walk -4 23.5\nlook phone\nclick";
        internal const string LightFire = "walk 3 20\nlook front-door\nclick\nwait 1.2\nwalk 10 20\nlook firewood\nclick\nwalk -18 20\nlook fireplace\nclick\nwait 12";
        internal const string Day2 = "walk -14 23.5\nlook picture\nclick\nwait 5\nwalk -2 26.5\nlook coat\nclick\nwait 10";
        internal const string Day3 = "walk -10 23\nlook calendar\nclick\nwalk -16 18\nlook cat\nclick\nwalk 3 20\nlook front-door\nclick\nwait 1\nwalk -8 25\nlook trash-bag\nclick\nwalk 10 26\nlook dumpster\nclick\ntalk\nwait 2";

        internal static string Play(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            using var process = Process.Start(start);
            // Starting the asynchronous read of standard error before writing input and draining
            // standard output keeps a full error pipe from stalling the child while the test
            // blocks on standard output.
            var log = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing input marks the end of the commands; ReadToEnd then returns only once the
            // process closes its output.
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Error lines such as exceptions come after all standard output, so in Shows they fall
            // inside the last dump.
            return output + log.Result;
        }

        // What each 'show' printed, in order.
        internal static string[] Shows(string output)
        {
            // Skip(1) drops the text before the first marker; each element runs from one marker to
            // the next or to the end of the output.
            return output.Split("== scene: ").Skip(1).ToArray();
        }
    }
}
