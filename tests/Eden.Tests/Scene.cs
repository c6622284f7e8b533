using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eden.Tests
{
	/// A fresh scene for each test: the player loop emptied, the console captured.
	public abstract class Scene : IDisposable
	{
		readonly TextWriter m_console = Console.Out;
		protected readonly StringWriter output = new StringWriter();

		protected Scene()
		{
			PlayerLoop.Reset();
			Console.SetOut(output);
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
