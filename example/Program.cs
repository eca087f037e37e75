using System;

namespace GoogleConnect.Example
{
    // Does the COM host's part: one GoogleConnector, and each line of standard input, "Name request",
    // passed to InvokeGoogle; each response is printed.
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var connector = new GoogleConnector();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(new[] { ' ' }, 2);
                Console.WriteLine(connector.InvokeGoogle(parts[0], parts.Length > 1 ? parts[1] : ""));
            }
        }
    }
}
