/*
 * A worker loop that alternates a sleep of ACTIVE_USERS_CLEANUP_TIMEOUT with one sweep of
 * ActiveUsers, done under that dictionary's lock, until _Terminating is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using LorsaZo.Utils;

namespace LorsaZo.Windows.Forms
{
    public partial class MideLia
    {
        /// <summary>
        /// Server side revision of the active users: every ACTIVE_USERS_CLEANUP_TIMEOUT the users
        /// whose last verification is older than that timeout are dropped from ActiveUsers.
        /// </summary>
        private static void ActiveUsersWorker_EventDoWork(BackgroundWorkerEx aSender, DoWorkEventArgs aEventArgs)
        {
            while (!_Terminating)
            {
                // Because the sleep comes before each sweep, a user can stay listed for almost two
                // timeouts after their last verification, and termination is noticed only after a
                // full sleep.
                System.Threading.Thread.Sleep(LorsaZoDefs.ACTIVE_USERS_CLEANUP_TIMEOUT);
                Dictionary<int, UserAppInfo> users = ActiveUsers;
                lock (users)
                {
                    // Keys are gathered first and removed after the scan, because removing from a
                    // Dictionary while enumerating it throws.
                    List<int> expired = new List<int>();
                    foreach (KeyValuePair<int, UserAppInfo> user in users)
                        if (DateTime.Now - user.Value.VerifiedOn > LorsaZoDefs.ACTIVE_USERS_CLEANUP_TIMEOUT)
                            expired.Add(user.Key);
                    foreach (int userID in expired)
                    {
                        Tracer.DebugWrite("Server: Removing inactive user: " + userID);
                        users.Remove(userID);
                    }
                }
            }
        }
    }
}
