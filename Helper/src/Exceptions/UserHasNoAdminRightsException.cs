/*
 * Exception with a fixed message, thrown by OS.Shutdown for non-admin users.
 */
using System;

namespace Helper.Exceptions
{
    public class UserHasNoAdminRightsException : Exception
    {
        public UserHasNoAdminRightsException() : base("User has no admin rights.")
        {

        }
    }
}
