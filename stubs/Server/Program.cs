// Stand-in for the app's back end: runs it alone, on the port given as the first argument (else a free one).
using System;

namespace StubServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var backEnd = BackEnd.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine(backEnd.Url);
            backEnd.WaitForShutdown();
        }
    }
}
