/*
 * Checks that module uninitializer handlers run when their application domain unloads, and in
 * which order.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ModuleUninitializerTests
{
	/// <summary>
	/// Derives from MarshalByRefObject so that calls from the created domain reach this one
	/// instance in the test's domain.
	/// </summary>
	public class Recorder : MarshalByRefObject
	{
		public readonly List<string> Calls = new List<string>();

		public void Add(string call)
		{
			this.Calls.Add(call);
		}
	}

	private static void Record(string call)
	{
		((Recorder)AppDomain.CurrentDomain.GetData("recorder")).Add(call);
	}

	private static void AddHandlers()
	{
		b.ModuleUninitializer._ModuleUninitializer.AddHandler((source, arguments) => Record("first"));
		b.ModuleUninitializer._ModuleUninitializer.AddHandler((source, arguments) => Record("second"));
	}

	[Fact]
	public void HandlersRunNewestFirstWhenTheDomainUnloads()
	{
		Recorder recorder = new Recorder();
		AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
		AppDomain domain = AppDomain.CreateDomain("unload", null, setup);
		domain.SetData("recorder", recorder);
		domain.DoCallBack(AddHandlers);
		// Unloading the domain runs the handlers that AddHandlers registered there. The assertion
		// expects the later-added handler first.
		AppDomain.Unload(domain);
		Assert.Equal(new[] { "second", "first" }, recorder.Calls);
	}
}
