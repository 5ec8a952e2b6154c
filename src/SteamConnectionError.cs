/*
 * A UserError with no data of its own, which SteamworksDotNet reports when its Steam client check
 * fails.
 */
using System.Runtime.CompilerServices;

public class SteamConnectionError: UserError
{
	public SteamConnectionError()
	{
	}
}
