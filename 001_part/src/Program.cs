using System;
using System.Diagnostics;
class ProcessDemo
{
    public static void Main()
    {
        killftibtwsexe("FTIBTWS");
        killftibtwsexe("IBORDER");
        killftibtwsexe("FTSERVER");
        killftibtwsexe("FTDTNIQ");
        killftibtwsexe("FTDTNIQHIST");
    }
    private static void killftibtwsexe(string filetokill)
    {
        int run1 = 0;
        Process[] ftibtwcCollection = Process.GetProcessesByName(filetokill);
        int programcounter = ftibtwcCollection.Length;
        while (programcounter > 0)
        {
            run1 = ftibtwcCollection[programcounter - 1].Id;
		   programcounter = programcounter - 1;
            try
            {
                using (Process exeToKill = Process.GetProcessById(run1))
                {
                    if (exeToKill.ProcessName == filetokill)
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
