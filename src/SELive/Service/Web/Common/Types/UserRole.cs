/*
 * User roles with fixed numeric values: Author is 1 and Transcriptionist is 2.
 */
namespace SELive.Service.Web.Common.Types
{
    public enum UserRole
    {
        Author = 1,
        Transcriptionist = 2,
    }
}
