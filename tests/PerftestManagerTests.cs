/*
 * Captures console output while each PerftestManager.J overload runs, and checks that the printed
 * text names the matching call with its arguments.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// Console.Out is process-wide, so tests in this collection run one at a time and their output
/// cannot mix.
/// </summary>
[CollectionDefinition("Console", DisableParallelization = true)]
public class ConsoleCollection
{}

[Collection("Console")]
public class PerftestManagerTests
{
	static string Printed(Action call)
	{
		TextWriter console = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(captured);
		try
		{
			call();
		}
		finally
		{
			// Restored in finally, so a throwing call cannot leave the console redirected.
			Console.SetOut(console);
		}
		return captured.ToString();
	}

	[Fact]
	public void EveryOverloadCallsTheJavaPerftestApi()
	{
		PerftestManager perftest = PerftestManager.GetInstance();
		Assert.Contains("com.nhnent.perftest.perftestAPI.j(77, user, game, 1.0)", Printed(() => perftest.J(77L, "user", "game", "1.0")));
		Assert.Contains("com.nhnent.perftest.perftestAPI.j(user, game, 1.0)", Printed(() => perftest.J("user", "game", "1.0")));
		Assert.Contains("com.nhnent.perftest.perftestAPI.j(77, game, 1.0)", Printed(() => perftest.J(77L, "game", "1.0")));
	}
}
