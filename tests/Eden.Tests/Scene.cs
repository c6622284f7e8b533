using System;
using System.IO;
using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eden.Tests
{
	/// A fresh scene for each test: the player loop emptied, the console captured, the screen not yet
	/// seen by syvelinSystem (its first frame reports a screen change, as in a new process).
	public abstract class Scene : IDisposable
	{
		readonly TextWriter m_console = Console.Out;
		protected readonly StringWriter output = new StringWriter();

		protected Scene()
		{
			PlayerLoop.Reset();
			Console.SetOut(output);
			typeof(syvelin.Unity.syvelinSystem).GetField("_lastW", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		}

		public virtual void Dispose()
		{
			Console.SetOut(m_console);
			PlayerLoop.Reset();
			// the screen callbacks of the objects destroyed with the scene
			syvelin.Unity.syvelinSystem.onScreenChangedCallback = null;
		}
	}
}
