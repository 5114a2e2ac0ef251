/*
 * The single access check that the EMS user validators share.
 */
namespace EMS.Impl.Authentication
{
    internal interface IUserValidator
    {
        bool CanUserAccessEMS(string userName, string password);
    }
}
