/*
 * Platform stub for the game-center service. Every status property reports false, LocalPlayerId
 * returns an empty string, and the remaining actions do nothing. Authenticate is the only member
 * with an effect: it logs an error and reports failure.
 */
using System;

public class GameCenterService : Singleton<GameCenterService>
{
    public bool IsAuthenticated
    {
        get
        {
            return false;
        }
    }

    public void Authenticate( System.Action<bool> callback )
    {
        // The error is logged first, then the callback is called right away with false. A null
        // callback is skipped.
        Debug.LogError( "GameCenterService do not work with this platform !" );
        
        if( callback != null )
        {
            callback( false );
        }
    }

        public void InitializeGameCenter( Action<bool> callback )
        {
        }

        public void Synchronize()
        {
        }

        public void ReportScore( string identifier, int score )
        {
        }

        public void ReportAchievement( string identifier, double percentComplete )
        {
        }

        public void ShowLeaderboard()
        {
        }

        public void ShowAchievements()
        {
        }

        public void ResetAchievements()
        {
        }

        public string LocalPlayerId()
        {
            return string.Empty;
        }

        public bool IsInternetAvailable
        {
            get
            {
                return false;
            }
        }

        public bool IsGameCenterAvailable
        {
            get
            {
                return false;
            }
        }
}
