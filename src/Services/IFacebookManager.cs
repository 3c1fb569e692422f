/*
 * Contract to log in, passing a FacebookUser and a string to a completion callback, and to log
 * out.
 */
using System;
using TelviVia.Models;

namespace TelviVia.Services
{
    public interface IFacebookManager
    {
        void Login(Action<FacebookUser, string> onLoginComplete);
        void Logout();
    }
}
