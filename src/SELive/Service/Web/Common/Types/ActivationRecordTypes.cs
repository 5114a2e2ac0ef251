/*
 * Record kinds with fixed values 1 to 3; without [Flags], the value 3 is a kind of its own.
 */
namespace SELive.Service.Web.Common.Types
{
  public enum ActivationRecordTypes
  {
    Activation = 0x1,
    RequestPassword = 0x2,
    ActivatedViaWebButNotViaClient = 0x3,
  }
}
