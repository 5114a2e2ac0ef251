/*
 * Reasons UserValidator gives when a validator refuses a user.
 */
namespace EMS.Impl.Exceptions
{
    public enum ValidationErrorReason
    {
        LicenseNotFound,
        AuthenticationError,
        AuthorizationError
    }
};
