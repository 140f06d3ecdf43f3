// Stand-in for the platform's SteamManager: always initialized, no sign-in, no network (see README.md).
public class SteamManager
{
	public static bool Initialized { get { return true; } }
}
