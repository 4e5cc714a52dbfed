/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock and then the single
 * instance, and that instance's constructor subscribes one method to both events. AddHandler
 * pushes under the lock, and the unload method walks the stack under the same lock. Handlers
 * therefore run newest first, in reverse order of registration, and they stay on the stack after
 * running.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace b
{
	internal class ModuleUninitializer : Stack
	{
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(global::b.ModuleUninitializer.@lock, ref lockTaken);
				// Prepares the handler ahead of time so it can be called during unload without
				// further preparation.
				RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(global::b.ModuleUninitializer.@lock);
				}
			}
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
			// The lock is created before the instance, so it exists before the handler that takes
			// it is subscribed.
			global::b.ModuleUninitializer.@lock = new object();
			global::b.ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler value = this.SingletonDomainUnload;
			AppDomain.CurrentDomain.DomainUnload += value;
			AppDomain.CurrentDomain.ProcessExit += value;
		}

		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);
				IEnumerator enumerator = this.GetEnumerator();
				IDisposable disposable;
				try
				{
					// Stack enumeration yields the most recently pushed handler first.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current)(source, arguments);
					}
				}
				finally
				{
					disposable = (enumerator as IDisposable);
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(global::b.ModuleUninitializer.@lock);
				}
			}
		}

		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;
	}
}
