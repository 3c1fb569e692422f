/*
 * Contract to log in, passing a GoogleUser and a string to a completion callback, and to log out.
 */
using System;
using TelviVia.Models;

namespace TelviVia.Services
{
    public interface IGoogleManager
    {
        void Login(Action<GoogleUser, string> OnLoginComplete);
        void Logout();
    }
}
