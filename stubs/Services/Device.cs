// Plain stand-ins for two services: GA, the analytics SDK, which records each design event instead
// of sending it; and ImmersiveMode, the Android full-screen plug-in, which records that it was asked.
using System.Collections.Generic;

public static class GA
{
	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Design
{
	public readonly List<string> events = new List<string>();
	public void NewEvent(string eventName) { events.Add(eventName); }
}

public static class ImmersiveMode
{
	public static int requests { get; private set; }
	public static void AddCurrentActivity() { requests++; }
}
