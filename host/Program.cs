// The start: reads one command a line from standard input and runs it through a Session.
using System;

public static class Program
{
	public static void Main()
	{
		Session session = new Session();
		string strLine;
		while (!session.bQuit && (strLine = Console.ReadLine()) != null)
		{
			string strOut = session.Run(strLine);
			if (strOut.Length > 0)
				Console.WriteLine(strOut);
		}
	}
}
