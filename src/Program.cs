/*
 * Entry point that logs a start message, creates the PandaPanic game and calls Run on it.
 */
using System;

namespace PandaPanic
{
    static class Program
    {
        static PandaPanic game;
        [STAThread]
        static void Main()
        {
            Console.WriteLine("Started!");
            game = new PandaPanic();
            game.Run();
        }
    }
}
