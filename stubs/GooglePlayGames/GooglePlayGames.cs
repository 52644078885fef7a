// Stand-in for the Google Play Games plug-in (a sign-in service): only the types that the game's
// plug-in interfaces in src/ name, empty, since nothing here calls into them. Sign-in itself runs
// through UnityEngine.Social's local platform.
namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameMetadata
	{
	}
}
