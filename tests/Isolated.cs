using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// Runs a test's scenario in a fresh copy of the game and of the engine stand-in: the game keeps its
/// state in statics and boots once, so each scenario gets its own assembly load context.
/// </summary>
public static class Isolated
{
	public static void Run(Type type, string scenario)
	{
		var context = new GameContext(Path.GetDirectoryName(type.Assembly.Location));
		try
		{
			using (context.EnterContextualReflection())
			{
				Type copy = context.LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
				try
				{
					copy.GetMethod(scenario, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
		finally
		{
			context.Unload();
		}
	}

	private class GameContext : AssemblyLoadContext
	{
		private readonly string _folder;

		public GameContext(string folder) : base(isCollectible: true)
		{
			_folder = folder;
		}

		protected override Assembly Load(AssemblyName name)
		{
			// xunit stays shared, so a failed assertion reaches the runner as its own exception.
			string path = Path.Combine(_folder, name.Name + ".dll");
			if (name.Name.StartsWith("xunit") || !File.Exists(path))
			{
				return null;
			}
			return LoadFromAssemblyPath(path);
		}
	}
}
