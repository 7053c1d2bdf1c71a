/*
 * Tries to end every running process with each of five fixed names, name by name, waiting for each
 * kill to finish.
 */
using System;
using System.Diagnostics;
class ProcessDemo
{
    public static void Main()
    {
        KillProcesses("FTIBTWS");
        KillProcesses("IBORDER");
        KillProcesses("FTSERVER");
        KillProcesses("FTDTNIQ");
        KillProcesses("FTDTNIQHIST");
    }
    private static void KillProcesses(string processName)
    {
        int processId = 0;
        Process[] processes = Process.GetProcessesByName(processName);
        int remaining = processes.Length;
        while (remaining > 0)
        {
            // Walks the snapshot backwards; reopening by id throws if the process has gone, and
            // the empty catch skips it.
            processId = processes[remaining - 1].Id;
            remaining = remaining - 1;
            try
            {
                using (Process exeToKill = Process.GetProcessById(processId))
                {
                    // Guards against the id now belonging to a differently named process.
                    if (exeToKill.ProcessName == processName)
                    {
                        exeToKill.Kill();
                        exeToKill.WaitForExit();
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
