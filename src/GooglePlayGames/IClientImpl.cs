namespace GooglePlayGames
{
        using System;
        using GooglePlayGames.BasicApi;
        using GooglePlayGames.BasicApi.Multiplayer;
#if (UNITY_ANDROID && !UNITY_EDITOR) || (UNITY_IOS && !UNITY_EDITOR) 
        using GooglePlayGames.Native.PInvoke;
        using GooglePlayGames.Native;
#endif
        using UnityEngine;
        using Types = GooglePlayGames.Native.Types;

        internal interface IClientImpl
        {
                GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

                TokenClient CreateTokenClient();
                
                void GetPlayerStats(System.IntPtr apiClient, Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
                
        }
}
