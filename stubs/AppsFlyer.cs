// Stand-in for the AppsFlyer SDK: records nothing, prints a line.
using System;

public static class AppsFlyer
{
	public static void setIsDebug(bool debug)
	{
	}
	
	public static void init(string devKey)
	{
		Console.WriteLine("AppsFlyer: init (stand-in, records nothing)");
	}
	
	public static void loadConversionData(string callbackObject)
	{
	}
}
