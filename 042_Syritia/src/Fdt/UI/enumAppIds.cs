/*
 * Declares a set of application identifiers, numbered implicitly from zero in declaration order.
 */
namespace Syritia.Fdt.UI
{
    public enum enumAppIds
    {
       
         /// <summary>
         /// Has the value 0, so default(enumAppIds) is this member and not fdtUnkown.
         /// </summary>
         fdtAdjustSetValue,
        fdtAssetManagement,
        fdtAuditTrail,
        fdtManagement,
         fdtCalibration,
        fdtConfiguration,
        fdtDiagnosis,
        fdtForce,
        fdtIdentify,
        fdtMainOperation,
        fdtNetWorkManagement,
        fdtObserve,
        fdtOfflineCompare,
        fdtOfflineParametrize,
        fdtOnlineCompare,
        fdtOnlineParametrize,
        /// <summary>
        /// Has the value 16; adding or reordering members above it shifts the numeric value of
        /// every later member.
        /// </summary>
        fdtUnkown

    }
}
