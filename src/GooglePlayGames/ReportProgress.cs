/*
 * Declares a delegate that takes an id, a double progress value and an Action<bool> callback.
 */
namespace GooglePlayGames
{
        using System;

        internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
