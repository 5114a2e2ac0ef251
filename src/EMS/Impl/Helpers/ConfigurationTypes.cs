/*
 * Configuration choices for the service type and the temporary root folder location.
 */
namespace EMS.Impl.Helpers
{
  public enum ServiceType
  {
    MobileService,
    EnterpriseAppInterface
  }

  public enum TempRootFolderType
  {
    UserProfile,
    ProgramData,
    Custom
  }
}
