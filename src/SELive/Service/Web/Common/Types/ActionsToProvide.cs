/*
 * A flag set of actions in which None is zero and the members combine bitwise.
 */
using System;

namespace SELive.Service.Web.Common.Types
{
  [Flags]
  public enum ActionsToProvide
  {
    None = 0,
    ExportLocally = 0x1,
    TakeServerVerion = 0x2,
  }
};
