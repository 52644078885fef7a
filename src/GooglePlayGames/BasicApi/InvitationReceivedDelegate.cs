using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Delegate used when an invitation is received and you need to
  /// determine if you should automatically accept it.
  /// </summary>
  public delegate void InvitationReceivedDelegate(Invitation invitation,
                                                  bool shouldAutoAccept);
}
