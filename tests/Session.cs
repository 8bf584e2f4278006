// Runs the game as the start joins it (Game.Build, Game.Command): each test in a fresh working directory, so with
// its own PlayerPrefs file, and with the statics of the game and of the stand-in set back to their first values.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Session
{
	readonly StringWriter output = new StringWriter();

	public Session(string remoteSettings = null)
	{
		// A fresh directory per session, so PlayerPrefs and RemoteSettings.json, both resolved
		// from the working directory, never carry over between tests.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		if (remoteSettings != null) File.WriteAllText("RemoteSettings.json", remoteSettings);
		Console.SetOut(output);
		Start();
	}

	// also the second start, which continues from the PlayerPrefs file
	public void Start()
	{
		foreach (Assembly assembly in new[] { typeof(MainProcessCode).Assembly, typeof(UnityEngine.Object).Assembly })
			foreach (Type type in assembly.GetTypes().Where(t => !t.Name.StartsWith("<") && !t.IsGenericTypeDefinition))
			{
				// Constants and readonly fields are left to the initializer. Setting null gives
				// value-type fields their default, so fields without an initializer also start
				// over.
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
					field.SetValue(null, null);
				if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
			}
		// Build only after every static is back to its first value.
		Game.Build();
	}

	// the field initializers again (TypeInitializer.Invoke does nothing once a type is initialized)
	static void Rerun(ConstructorInfo initializer)
	{
		// Owned by the initializer's module and skipping visibility checks, so the private static
		// constructor can be called directly.
		DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, initializer.Module, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, initializer);
		il.Emit(OpCodes.Ret);
		rerun.Invoke(null, null);
	}

	// typed commands, one a string; returns what the last `show` printed
	public string Do(params string[] commands)
	{
		string screen = "";
		foreach (string command in commands)
			if (command == "show") screen = Game.Command(command); else Game.Command(command);
		return screen;
	}

	public string Output => output.ToString();

	public Session Title() { Do("wait 4"); return this; }

	public Session Play() { Do("wait 4", "tap INPUT_BUTTON_CONTINUE", "wait 1", "tap INPUT_BUTTON_NO"); return this; }
}
