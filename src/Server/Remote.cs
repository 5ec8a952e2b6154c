/*
 * Looks up the services that talk to the game server in one shared container. Request runs an
 * action against a registered service. If the service is missing and a failure callback was
 * passed, that callback runs instead. If the action throws, the exception is logged and the
 * callback runs, if there is one.
 */
using System;
using UnityEngine;

namespace Server
{
    /// <summary>
    ///     Gives access to the services that talk to the game server.
    /// </summary>
    public static class Remote
    {
        public static readonly ServiceContainer<IRemoteService> Services = new ServiceContainer<IRemoteService>();

        public delegate void ServerResponseDelegate<in T>(T serverAction) where T : IRemoteService;

        public static T Service<T>() where T : IRemoteService
        {
            // Returns default, which is null for reference types, when no service of type T is
            // registered.
            return Services.Get<T>();
        }

        public static void Request<T>(Action<T> serverAction, Action failReponse) where T : IRemoteService
        {
            try
            {
                T service;
                if (!Services.Find(out service) && failReponse != null)
                {
                    failReponse();
                    return;
                }

                serverAction(service);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                if (failReponse != null)
                {
                    failReponse();
                }
            }
        }
    }
}
