/*
 * Internal enumeration; BURN_MEDIA_TASK_FILE_SYSTEM is 0 and BURN_MEDIA_TASK_WRITING is 1 by
 * declaration order.
 */
namespace Zendania.A03.Framework.IO.BurnInternal.Interop;

internal enum BURN_MEDIA_TASK
{
    BURN_MEDIA_TASK_FILE_SYSTEM,
    BURN_MEDIA_TASK_WRITING
}
