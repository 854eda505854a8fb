/*
 * Runs the verifier on one topology and routes its progress callbacks to console lines. It then
 * prints the error and warning counts, hands the results to the topology, and lists each
 * component's error messages. The component loop runs after SetErrors, so it reads the messages as
 * left by these results.
 */
using System;
using UPVerify;

namespace UPTData.Example
{
    /// <summary>
    /// Verifies a topology as a host does: hands in a progress callback that prints each result,
    /// then prints the counts and puts the errors onto the topology's components.
    /// </summary>
    internal static class Verify
    {
        public static void Run(Topo topo)
        {
            UPTVerify verify = new UPTVerify(new ConsoleCallback());
            bool done = verify.DoVerify(topo);
            // When DoVerify returns false, "(stopped)" is printed, yet the counts of what was
            // found so far are still printed.
            Console.WriteLine("  verified{0}: {1} error(s), {2} warning(s)", done ? "" : " (stopped)", verify.CountErrors, verify.CountWarnings);
            topo.SetErrors(verify.VerifyResults);
            foreach (Component comp in topo.GetComps())
                foreach (string err in comp.ErrorMsgs)
                    Console.WriteLine("  marked {0}: {1}", comp.Name, err);
        }

        private class ConsoleCallback : IVerifyProgressCallback
        {
            public bool IsAborting
            {
                // Always false, so this host never asks the verifier to abort.
                get { return false; }
            }

            public void Begin()
            {
                Console.WriteLine("  verify started");
            }

            public void End(bool stopped)
            {
                Console.WriteLine(stopped ? "  verify stopped" : "  verify ended");
            }

            public void AddResult(string group, VerifyResult result)
            {
                // The group argument is not printed.
                Console.WriteLine("  {0} {1}: {2} - {3}", result.Level, result.Code, result.ShortDesc, result.LongDesc);
            }

            public void UpdateResult(VerifyResult result)
            {
                Console.WriteLine("  {0}: {1}", result.Level, result.ShortDesc);
            }

            public void SetDescription(string text)
            {
                Console.WriteLine("  " + text);
            }
        }
    }
}
